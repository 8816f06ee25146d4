// Runs each job of CrmService once against the service whose address it is given.
namespace CrmTest_dotNet1_1.com.obravan.crm {
    using System;
    using System.Linq;

    public class Program {
        public static void Main(string[] args) {
            CrmService service = new CrmService();
            // Without an argument, args[0] throws IndexOutOfRangeException before any call is
            // made; the address can be any URL the service answers on, such as a CrmServer prefix.
            service.Url = args[0];
            DynamicEntity account = new DynamicEntity { Name = "account", Properties = new[] { new Property { Name = "name", Value = "Acme" }, new Property { Name = "city", Value = "Oslo" } } };
            Guid accountId = service.Create(account);
            Console.WriteLine("Created account " + accountId);
            // The same reference becomes the contact's parent and is later the value the contact
            // query matches on, so both carry the account's new id.
            CrmReference parent = new CrmReference { Id = accountId, Name = "account" };
            Guid contactId = service.Create(new DynamicEntity { Name = "contact", Properties = new[] { new Property { Name = "lastname", Value = "Smith" }, new Property { Name = "parentcustomerid", Value = parent } } });
            Console.WriteLine("Created contact " + contactId);
            Show("Retrieved", service.Retrieve("account", accountId, new ColumnSet { Attributes = new[] { "name", "city" } }));
            // The accountid property picks the record to change and only the listed properties are
            // sent, so city stays Oslo when CrmServer answers.
            service.Update(new DynamicEntity { Name = "account", Properties = new[] { new Property { Name = "accountid", Value = accountId }, new Property { Name = "name", Value = "Acme Ltd" } } });
            Show("Updated", service.Retrieve("account", accountId, new ColumnSet { Attributes = new[] { "name" } }));
            QueryExpression query = new QueryExpression { EntityName = "contact", ColumnSet = new AllColumns() };
            query.Criteria = new FilterExpression { Conditions = new[] { new ConditionExpression { AttributeName = "parentcustomerid", Operator = ConditionOperator.Equal, Values = new object[] { parent } } } };
            foreach (BusinessEntity contact in service.RetrieveMultiple(query).BusinessEntities) {
                Show("Found", contact);
            }
            Console.WriteLine("Fetched " + service.Fetch("<fetch><entity name='account'><attribute name='name'/><filter><condition attribute='city' operator='eq' value='Oslo'/></filter></entity></fetch>"));
            // Duration counts minutes. Against CrmServer, a forward search in this window gives
            // 09:00 to 10:00 and 10:00 to 11:00, and the party's display name is the account's
            // name property.
            AppointmentRequest request = new AppointmentRequest { RequiredResources = new[] { new RequiredResource { ResourceId = accountId } }, Duration = 60, NumberOfResults = 2 };
            request.SearchWindowStart = new CrmDateTime { Value = "2026-01-05T09:00:00" };
            request.SearchWindowEnd = new CrmDateTime { Value = "2026-01-05T17:00:00" };
            // Execute returns the Response base type, so the cast throws InvalidCastException if
            // another kind comes back. ProposalParties[0] is the party for the single required
            // resource, which prints as Acme Ltd after the update.
            foreach (AppointmentProposal proposal in ((SearchResults)service.Execute(request)).Proposals) {
                Console.WriteLine("Proposed " + proposal.Start.Value + " to " + proposal.End.Value + " for " + proposal.ProposalParties[0].DisplayName);
            }
            service.Delete("contact", contactId);
            service.Delete("account", accountId);
            Console.WriteLine("Deleted the contact and the account");
        }

        static void Show(string what, BusinessEntity entity) {
            DynamicEntity record = (DynamicEntity)entity;
            // A Moniker value prints as its Id, and other values go through string concatenation,
            // where null prints as nothing. The cast throws for an entity that is not a
            // DynamicEntity, and null Properties make Select throw.
            Console.WriteLine(what + " " + record.Name + ": " + string.Join(", ", record.Properties.Select(p => p.Name + "=" + (p.Value is Moniker ? ((Moniker)p.Value).Id : p.Value))));
        }
    }
}
