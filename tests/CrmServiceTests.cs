/*
 * Exercises CrmService end to end by calling it over HTTP against a CrmServer running in the same
 * process, so every call goes through SOAP serialization both ways and server errors arrive as
 * SoapException. xUnit builds a new class instance for each test, so the constructor starts a
 * fresh server with no records and no test sees another's data. The Entity and Get helpers build
 * and read DynamicEntity property lists by name. The listener threads are background threads, so
 * they end with the test process.
 */
namespace CrmTest_dotNet1_1.com.obravan.crm {
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Web.Services.Protocols;
    using System.Xml.Linq;
    using Xunit;

    // Each test starts its own stand-in server on a free loopback port.
    public class CrmServiceTests {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own client, pointed
        /// at its own server by the constructor.
        /// </summary>
        CrmService service = new CrmService();

        public CrmServiceTests() {
            // Port 0 lets the system choose a free port. The probe is stopped right after, to
            // release that port for the HttpListener that CrmServer.Start opens on it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            CrmServer.Start("http://127.0.0.1:" + port + "/");
            // CrmServer serves any path under its prefix, so this path only mirrors the usual
            // service address.
            service.Url = "http://127.0.0.1:" + port + "/mscrmservices/2006/crmservice.asmx";
        }

        /// <summary>
        /// Arguments alternate between a name and a value, so 5 arguments give 2 properties and the
        /// odd last one is dropped. A name that is not a string makes the cast throw.
        /// </summary>
        static DynamicEntity Entity(string name, params object[] pairs) {
            return new DynamicEntity { Name = name, Properties = Enumerable.Range(0, pairs.Length / 2).Select(i => new Property { Name = (string)pairs[2 * i], Value = pairs[2 * i + 1] }).ToArray() };
        }

        /// <summary>
        /// Gives null both for a property that is absent and for one whose value is null.
        /// </summary>
        static object Get(BusinessEntity entity, string name) {
            return ((DynamicEntity)entity).Properties.FirstOrDefault(p => p.Name == name)?.Value;
        }

        [Fact]
        public void RetrieveReturnsTheColumnsAsked() {
            Guid parent = service.Create(Entity("account", "name", "Parent"));
            Guid id = service.Create(Entity("account", "name", "Acme", "employees", 12, "parentaccountid", new CrmReference { Id = parent, Name = "account" }, "city", "Oslo"));
            DynamicEntity found = (DynamicEntity)service.Retrieve("account", id, new ColumnSet { Attributes = new[] { "name", "employees", "parentaccountid" } });
            // Only the requested columns come back, in the order they are stored: city and
            // accountid are left out even though the record has them.
            Assert.Equal(new[] { "name", "employees", "parentaccountid" }, found.Properties.Select(p => p.Name));
            Assert.Equal("Acme", Get(found, "name"));
            // The value comes back as the int 12, not as text, because the property keeps its type
            // through the round trip.
            Assert.Equal(12, Get(found, "employees"));
            Assert.Equal(parent, ((CrmReference)Get(found, "parentaccountid")).Id);
        }

        [Fact]
        public void UpdateChangesAProperty() {
            Guid id = service.Create(Entity("account", "name", "Acme", "city", "Oslo"));
            service.Update(Entity("account", "accountid", id, "name", "Acme Ltd"));
            DynamicEntity found = (DynamicEntity)service.Retrieve("account", id, new AllColumns());
            Assert.Equal("Acme Ltd", Get(found, "name"));
            // Update replaces only the properties it is sent, so city keeps its old value and
            // accountid keeps the id.
            Assert.Equal("Oslo", Get(found, "city"));
            Assert.Equal(id, Get(found, "accountid"));
        }

        [Fact]
        public void DeleteRemovesTheRecord() {
            Guid id = service.Create(Entity("account", "name", "Acme"));
            service.Delete("account", id);
            Assert.Throws<SoapException>(() => service.Retrieve("account", id, new AllColumns()));
            // The second Delete fails because the record is gone, and the fault message carries
            // the missing id.
            Assert.Contains(id.ToString(), Assert.Throws<SoapException>(() => service.Delete("account", id)).Message);
            Assert.Throws<SoapException>(() => service.Update(Entity("account", "accountid", id)));
        }

        [Fact]
        public void CallerIdNamesTheCreator() {
            Guid user = Guid.NewGuid();
            service.CallerIdValue = new CallerId { CallerGuid = user };
            // The CallerIdValue header is what the server reads as the caller, and it becomes
            // createdby as a systemuser reference. Setting it to null sends no caller, so no
            // createdby is stored.
            CrmReference creator = (CrmReference)Get(service.Retrieve("account", service.Create(Entity("account")), new AllColumns()), "createdby");
            Assert.Equal(user, creator.Id);
            Assert.Equal("systemuser", creator.Name);
            service.CallerIdValue = null;
            Assert.Null(Get(service.Retrieve("account", service.Create(Entity("account")), new AllColumns()), "createdby"));
        }

        [Fact]
        public void BeginAndEndCallsWork() {
            // The Begin and End pair makes the same SOAP call; a server fault surfaces at
            // EndDelete, not at BeginDelete.
            Guid id = service.EndCreate(service.BeginCreate(Entity("account", "name", "Acme"), null, null));
            Assert.Equal("Acme", Get(service.Retrieve("account", id, new AllColumns()), "name"));
            IAsyncResult deleting = service.BeginDelete("account", Guid.NewGuid(), null, null);
            Assert.Throws<SoapException>(() => service.EndDelete(deleting));
        }

        [Fact]
        public void RetrieveMultipleFiltersLinksOrdersAndPages() {
            Guid owner = Guid.NewGuid();
            // Each row is name, city, employees and rating. Only Beta gets the owner, and Echo is
            // the only account with no contact pointing at it.
            foreach (object[] account in new[] { new object[] { "Acme", "Oslo", 50, 2 }, new object[] { "Beta", "oslo", 10, 1 }, new object[] { "Corp", "Oslo", 30, 2 }, new object[] { "Delta", "Bergen", 40, 1 }, new object[] { "Echo", "Oslo", 60, 1 }, new object[] { "Fox", "Oslo", 20, 1 } }) {
                Guid id = service.Create(Entity("account", "name", account[0], "city", account[1], "employees", account[2], "rating", account[3], "ownerid", account[0].Equals("Beta") ? new CrmReference { Id = owner } : null));
                if (!account[0].Equals("Echo")) service.Create(Entity("contact", "parentcustomerid", new CrmReference { Id = id, Name = "account" }));
            }
            QueryExpression query = new QueryExpression { EntityName = "account", ColumnSet = new ColumnSet { Attributes = new[] { "name" } } };
            FilterExpression either = new FilterExpression { FilterOperator = LogicalOperator.Or, Conditions = new[] { new ConditionExpression { AttributeName = "employees", Operator = ConditionOperator.GreaterThan, Values = new object[] { 25 } }, new ConditionExpression { AttributeName = "ownerid", Operator = ConditionOperator.Equal, Values = new object[] { new CrmReference { Id = owner } } } } };
            // The match on OSLO is case-insensitive, so this drops only Delta. The either filter
            // then keeps Acme 50, Corp 30 and Echo 60 by employees, and Beta by its owner, while
            // Fox with 20 fails both.
            query.Criteria = new FilterExpression { Conditions = new[] { new ConditionExpression { AttributeName = "city", Operator = ConditionOperator.Equal, Values = new object[] { "OSLO" } }, null }, Filters = new[] { either } };
            // The contact link removes Echo, which has no contact, leaving Acme, Beta and Corp.
            query.LinkEntities = new[] { new LinkEntity { LinkFromAttributeName = "accountid", LinkToEntityName = "contact", LinkToAttributeName = "parentcustomerid" } };
            // Sorting by rating ascending and then employees descending gives Beta (1), Acme (2,
            // 50), Corp (2, 30).
            query.Orders = new[] { new OrderExpression { AttributeName = "rating" }, new OrderExpression { AttributeName = "employees", OrderType = OrderType.Descending } };
            query.PageInfo = new PagingInfo { PageNumber = 1, Count = 2 };
            BusinessEntityCollection page = service.RetrieveMultiple(query);
            Assert.Equal(new object[] { "Beta", "Acme" }, page.BusinessEntities.Select(e => Get(e, "name")));
            // With 3 matches and 2 per page, page 1 reports more because 3 > 1 * 2. Page 2 holds
            // only Corp and reports no more because 3 > 2 * 2 is false.
            Assert.True(page.MoreRecords);
            query.PageInfo.PageNumber = 2;
            page = service.RetrieveMultiple(query);
            Assert.Equal(new object[] { "Corp" }, page.BusinessEntities.Select(e => Get(e, "name")));
            Assert.False(page.MoreRecords);
        }

        [Fact]
        public void FetchReturnsTheResultSet() {
            service.Create(Entity("account", "name", "Acme", "city", "Oslo", "employees", 50));
            service.Create(Entity("account", "name", "Beta", "city", "Bergen", "employees", 10));
            service.Create(Entity("account", "name", "Corp", "city", "Oslo", "employees", 9));
            service.Create(Entity("account", "name", "Delta", "city", "Oslo", "employees", 10));
            string fetch = "<fetch><entity name='account'><attribute name='name'/><filter><condition attribute='city' operator='eq' value='Oslo'/><condition attribute='employees' operator='ge' value='10'/></filter><order attribute='employees' descending='false'/></entity></fetch>";
            // The comparisons are numeric, so Corp's 9 fails ge 10, where comparing as text would
            // rank "9" above "10". Delta (10) and Acme (50) remain and sort ascending by
            // employees.
            Assert.Equal("<resultset><result><name>Delta</name></result><result><name>Acme</name></result></resultset>", service.Fetch(fetch));
            // The truncated XML fails to load on the server and comes back as a fault.
            Assert.Throws<SoapException>(() => service.Fetch("<fetch><entity name='account'>"));
        }

        [Fact]
        public void ExecuteProposesSlotsInTheWindow() {
            Guid user = service.Create(Entity("systemuser", "name", "Ann"));
            AppointmentRequest request = new AppointmentRequest { RequiredResources = new[] { new RequiredResource { ResourceId = user } }, Duration = 45, NumberOfResults = 5 };
            request.SearchWindowStart = new CrmDateTime { Value = "2026-01-05T09:00:00" };
            request.SearchWindowEnd = new CrmDateTime { Value = "2026-01-05T11:00:00" };
            SearchResults forward = (SearchResults)service.Execute(request);
            // With 45-minute slots in a 09:00 to 11:00 window, the third forward slot would end at
            // 11:15, past the window end, so the search stops at two of the five requested.
            Assert.Equal(new[] { "09:00:00-09:45:00", "09:45:00-10:30:00" }, forward.Proposals.Select(p => p.Start.Value.Substring(11) + "-" + p.End.Value.Substring(11)));
            Assert.Equal("Ann", forward.Proposals[0].ProposalParties.Single().DisplayName);
            Assert.Equal("systemuser", forward.Proposals[0].ProposalParties.Single().EntityName);
            request.Direction = SearchDirection.Backward;
            SearchResults backward = (SearchResults)service.Execute(request);
            // Backward slots count back from the window end, 10:15 to 11:00 and then 09:30 to
            // 10:15. The third would start at 08:45, before 09:00, so it stops.
            Assert.Equal(new[] { "10:15:00-11:00:00", "09:30:00-10:15:00" }, backward.Proposals.Select(p => p.Start.Value.Substring(11) + "-" + p.End.Value.Substring(11)));
            Guid unknown = Guid.NewGuid();
            request.RequiredResources = new[] { new RequiredResource { ResourceId = unknown } };
            // A resource with no stored record gives no proposals and a ResourceNotFound error
            // that lists the unknown id.
            SearchResults missing = (SearchResults)service.Execute(request);
            Assert.Empty(missing.Proposals);
            Assert.Equal("ResourceNotFound", missing.TraceInfo.ErrorInfoList.Single().ErrorCode);
            Assert.Equal(unknown, missing.TraceInfo.ErrorInfoList.Single().ResourceList.Single().Id);
        }

        [Theory]
        [InlineData("<condition attribute='city' operator='like' value='o_l%'/>", "Acme")]
        [InlineData("<condition attribute='city' operator='not-like' value='o%'/>", "Corp")]
        [InlineData("<condition attribute='city' operator='in'><value>Rome</value><value>bergen</value></condition>", "Corp")]
        [InlineData("<condition attribute='city' operator='not-in'><value>Bergen</value></condition>", "Acme")]
        [InlineData("<condition attribute='city' operator='null'/>", "Beta")]
        [InlineData("<condition attribute='city' operator='not-null'/>", "Acme,Corp")]
        [InlineData("<condition attribute='employees' operator='lt' value='10'/>", "Corp")]
        [InlineData("<condition attribute='employees' operator='ne' value='10'/>", "Acme,Corp")]
        [InlineData("<filter type='or'><condition attribute='city' operator='eq' value='Bergen'/><condition attribute='employees' operator='gt' value='40'/></filter>", "Acme,Corp")]
        public void ConditionsSelectTheirRecords(string filter, string names) {
            // Beta has no city, so a city condition sees null for it. That is why the not-like and
            // not-in cases exclude Beta as well: only the null operator matches a missing value.
            service.Create(Entity("account", "name", "Acme", "city", "Oslo", "employees", 50));
            service.Create(Entity("account", "name", "Beta", "employees", 10));
            service.Create(Entity("account", "name", "Corp", "city", "Bergen", "employees", 9));
            // Ordering by name makes the joined result list deterministic.
            string results = service.Fetch("<fetch><entity name='account'><attribute name='name'/><filter>" + filter + "</filter><order attribute='name'/></entity></fetch>");
            Assert.Equal(names, string.Join(",", XElement.Parse(results).Elements().Select(r => (string)r.Element("name"))));
        }

        [Fact]
        public void FaultsNameTheirCause() {
            // Each fault's message carries the server exception's text. An empty
            // AppointmentRequest has no search window, which fails before its missing resources
            // are looked at.
            Assert.Contains("Unknown operator", Assert.Throws<SoapException>(() => service.Fetch("<fetch><entity name='account'><filter><condition attribute='a' operator='near'/></filter></entity></fetch>")).Message);
            Assert.Contains("no entity", Assert.Throws<SoapException>(() => service.Fetch("<fetch/>")).Message);
            Assert.Contains("search window", Assert.Throws<SoapException>(() => service.Execute(new AppointmentRequest())).Message);
        }
    }
}
