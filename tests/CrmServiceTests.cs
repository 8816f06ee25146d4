namespace CrmTest_dotNet1_1.com.obravan.crm {
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Web.Services.Protocols;
    using Xunit;

    // Each test starts its own stand-in server on a free loopback port.
    public class CrmServiceTests {
        CrmService service = new CrmService();

        public CrmServiceTests() {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            CrmServer.Start("http://127.0.0.1:" + port + "/");
            service.Url = "http://127.0.0.1:" + port + "/mscrmservices/2006/crmservice.asmx";
        }

        static DynamicEntity Entity(string name, params object[] pairs) {
            return new DynamicEntity { Name = name, Properties = Enumerable.Range(0, pairs.Length / 2).Select(i => new Property { Name = (string)pairs[2 * i], Value = pairs[2 * i + 1] }).ToArray() };
        }

        static object Get(BusinessEntity entity, string name) {
            return ((DynamicEntity)entity).Properties.FirstOrDefault(p => p.Name == name)?.Value;
        }

        [Fact]
        public void RetrieveReturnsTheColumnsAsked() {
            Guid parent = service.Create(Entity("account", "name", "Parent"));
            Guid id = service.Create(Entity("account", "name", "Acme", "employees", 12, "parentaccountid", new CrmReference { Id = parent, Name = "account" }, "city", "Oslo"));
            DynamicEntity found = (DynamicEntity)service.Retrieve("account", id, new ColumnSet { Attributes = new[] { "name", "employees", "parentaccountid" } });
            Assert.Equal(new[] { "name", "employees", "parentaccountid" }, found.Properties.Select(p => p.Name));
            Assert.Equal("Acme", Get(found, "name"));
            Assert.Equal(12, Get(found, "employees"));
            Assert.Equal(parent, ((CrmReference)Get(found, "parentaccountid")).Id);
        }

        [Fact]
        public void UpdateChangesAProperty() {
            Guid id = service.Create(Entity("account", "name", "Acme", "city", "Oslo"));
            service.Update(Entity("account", "accountid", id, "name", "Acme Ltd"));
            DynamicEntity found = (DynamicEntity)service.Retrieve("account", id, new AllColumns());
            Assert.Equal("Acme Ltd", Get(found, "name"));
            Assert.Equal("Oslo", Get(found, "city"));
            Assert.Equal(id, Get(found, "accountid"));
        }

        [Fact]
        public void DeleteRemovesTheRecord() {
            Guid id = service.Create(Entity("account", "name", "Acme"));
            service.Delete("account", id);
            Assert.Throws<SoapException>(() => service.Retrieve("account", id, new AllColumns()));
            Assert.Contains(id.ToString(), Assert.Throws<SoapException>(() => service.Delete("account", id)).Message);
            Assert.Throws<SoapException>(() => service.Update(Entity("account", "accountid", id)));
        }

        [Fact]
        public void CallerIdNamesTheCreator() {
            Guid user = Guid.NewGuid();
            service.CallerIdValue = new CallerId { CallerGuid = user };
            CrmReference creator = (CrmReference)Get(service.Retrieve("account", service.Create(Entity("account")), new AllColumns()), "createdby");
            Assert.Equal(user, creator.Id);
            Assert.Equal("systemuser", creator.Name);
            service.CallerIdValue = null;
            Assert.Null(Get(service.Retrieve("account", service.Create(Entity("account")), new AllColumns()), "createdby"));
        }

        [Fact]
        public void BeginAndEndCallsWork() {
            Guid id = service.EndCreate(service.BeginCreate(Entity("account", "name", "Acme"), null, null));
            Assert.Equal("Acme", Get(service.Retrieve("account", id, new AllColumns()), "name"));
            IAsyncResult deleting = service.BeginDelete("account", Guid.NewGuid(), null, null);
            Assert.Throws<SoapException>(() => service.EndDelete(deleting));
        }
    }
}
