// A stand-in for the CRM web service, for tests and the example: it answers the SOAP calls of
// CrmService from records kept in memory. Start it with the prefix to listen on, e.g.
// http://127.0.0.1:5555/ (any path is served).
namespace CrmTest_dotNet1_1.com.obravan.crm {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Records live only in the records list, so each Start begins empty and everything is lost
    /// when the process ends, whereas the CRM service keeps records in its database.
    /// </summary>
    public class CrmServer {
        const string WebServices = "http://schemas.microsoft.com/crm/2006/WebServices";

        const string CoreTypes = "http://schemas.microsoft.com/crm/2006/CoreTypes";

        static readonly Type[] ValueTypes = { typeof(CrmReference), typeof(CrmDateTime) };

        // The fetch operators, in the order of ConditionOperator.
        static readonly string[] Operators = { "eq", "ne", "gt", "ge", "lt", "le", "like", "not-like", "in", "not-in", "null", "not-null" };

        List<DynamicEntity> records = new List<DynamicEntity>();

        Guid? caller;

        public static void Main(string[] args) {
            Start(args[0]);
            Console.WriteLine("Listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string prefix) {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            CrmServer server = new CrmServer();
            Thread thread = new Thread(() => { while (true) server.Handle(listener.GetContext()); });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Answers any request without checking credentials, whereas the CRM web service requires
        /// an authenticated caller.
        /// </summary>
        void Handle(HttpListenerContext context) {
            StringBuilder answer = new StringBuilder();
            try {
                Answer(context.Request.InputStream, answer);
            } catch (Exception e) {
                while (e.InnerException != null) e = e.InnerException;
                context.Response.StatusCode = 500;
                // The detail element is left empty, whereas the CRM service puts an error code in
                // the fault detail.
                answer.Clear().Append("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(e.Message) + "</faultstring><detail/></soap:Fault>");
            }
            byte[] body = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + answer + "</soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // Calls the method of this class that the body's first element names, with the parameters
        // read into the library's classes, and writes its XResponse element.
        void Answer(Stream input, StringBuilder answer) {
            XmlReader reader = XmlReader.Create(input);
            caller = null;
            while (reader.Read() && reader.LocalName != "Body") {
                if (reader.LocalName == "CallerGuid" && reader.NamespaceURI == CoreTypes) caller = new Guid(reader.ReadElementContentAsString());
            }
            reader.Read();
            reader.MoveToContent();
            string name = reader.LocalName;
            MethodInfo method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) ?? throw new Exception("Unknown operation: " + name);
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            reader.Read();
            while (reader.MoveToContent() == XmlNodeType.Element) {
                ParameterInfo parameter = parameters.First(p => p.Name == reader.LocalName);
                arguments[parameter.Position] = Serializer(parameter.ParameterType, parameter.Name).Deserialize(reader);
            }
            object result = method.Invoke(this, arguments);
            XmlWriter writer = XmlWriter.Create(answer, new XmlWriterSettings { OmitXmlDeclaration = true });
            writer.WriteStartElement(name + "Response", WebServices);
            if (method.ReturnType != typeof(void)) Serializer(method.ReturnType, name == "Execute" ? "Response" : name + "Result").Serialize(writer, result);
            writer.WriteEndElement();
            writer.Flush();
        }

        static XmlSerializer Serializer(Type type, string element) {
            return new XmlSerializer(type, null, ValueTypes, new XmlRootAttribute(element) { Namespace = WebServices }, null);
        }

        /// <summary>
        /// Sets only the id and, when a caller was sent, createdby. The CRM service also fills
        /// system attributes such as createdon and ownerid.
        /// </summary>
        public Guid Create(BusinessEntity entity) {
            DynamicEntity record = (DynamicEntity)entity;
            Guid id = Guid.NewGuid();
            Set(record, record.Name + "id", id);
            if (caller != null) Set(record, "createdby", new CrmReference { Id = caller.Value, Name = "systemuser" });
            records.Add(record);
            return id;
        }

        public BusinessEntity Retrieve(string entityName, Guid id, ColumnSetBase columnSet) {
            return Pick(Existing(entityName, id), columnSet);
        }

        public void Update(BusinessEntity entity) {
            DynamicEntity given = (DynamicEntity)entity;
            DynamicEntity record = Existing(given.Name, Get(given, given.Name + "id"));
            foreach (Property property in given.Properties) Set(record, property.Name, property.Value);
        }

        public void Delete(string entityName, Guid id) {
            records.Remove(Existing(entityName, id));
        }

        public BusinessEntityCollection RetrieveMultiple(QueryBase query) {
            // The cast accepts only QueryExpression, so a QueryByAttribute, which the CRM service
            // answers, comes back as a fault.
            QueryExpression expression = (QueryExpression)query;
            List<DynamicEntity> found = Select(expression);
            PagingInfo page = expression.PageInfo;
            bool more = false;
            if (page != null && page.Count > 0) {
                more = found.Count > page.PageNumber * page.Count;
                found = found.Skip((page.PageNumber - 1) * page.Count).Take(page.Count).ToList();
            }
            return new BusinessEntityCollection { BusinessEntities = found.Select(r => (BusinessEntity)Pick(r, expression.ColumnSet)).ToArray(), MoreRecords = more };
        }

        /// <summary>
        /// Reads only the attribute, all-attributes, filter, condition and order elements of the
        /// first entity. Link-entity elements, which FetchXML supports, are ignored.
        /// </summary>
        public string Fetch(string fetchXml) {
            XmlDocument document = new XmlDocument();
            document.LoadXml(fetchXml);
            XmlElement entity = document.SelectSingleNode("fetch/entity") as XmlElement ?? throw new Exception("The fetch names no entity");
            QueryExpression query = new QueryExpression();
            query.EntityName = entity.GetAttribute("name");
            query.ColumnSet = entity["all-attributes"] != null ? (ColumnSetBase)new AllColumns() : new ColumnSet { Attributes = entity.SelectNodes("attribute/@name").Cast<XmlNode>().Select(a => a.Value).ToArray() };
            query.Criteria = Filter(entity);
            query.Orders = entity.SelectNodes("order").Cast<XmlElement>().Select(o => new OrderExpression { AttributeName = o.GetAttribute("attribute"), OrderType = o.GetAttribute("descending") == "true" ? OrderType.Descending : OrderType.Ascending }).ToArray();
            return new XElement("resultset", Select(query).Select(r => new XElement("result", Pick(r, query.ColumnSet).Properties.Select(p => new XElement(p.Name, Text(p.Value)))))).ToString(SaveOptions.DisableFormatting);
        }

        // Proposes back-to-back slots in the search window, for resources that are stored records.
        public Response Execute(Request Request) {
            // Only AppointmentRequest is handled. Any other request, such as WhoAmIRequest, fails
            // here with an invalid cast fault, whereas the CRM service runs it.
            AppointmentRequest search = (AppointmentRequest)Request;
            DateTime start = When(search.SearchWindowStart), end = When(search.SearchWindowEnd);
            SearchResults results = new SearchResults { Proposals = new AppointmentProposal[0] };
            ResourceInfo[] missing = search.RequiredResources.Where(r => Find(null, r.ResourceId) == null).Select(r => new ResourceInfo { Id = r.ResourceId }).ToArray();
            if (missing.Length > 0) {
                results.TraceInfo = new TraceInfo { ErrorInfoList = new[] { new ErrorInfo { ErrorCode = "ResourceNotFound", ResourceList = missing } } };
                return results;
            }
            List<AppointmentProposal> proposals = new List<AppointmentProposal>();
            // Slots are laid out without looking at calendars or existing appointments, which the
            // CRM service's search takes into account.
            for (int i = 0; i < search.NumberOfResults; i++) {
                DateTime from = search.Direction == SearchDirection.Forward ? start.AddMinutes(i * search.Duration) : end.AddMinutes(-(i + 1) * search.Duration);
                DateTime to = from.AddMinutes(search.Duration);
                if (from < start || to > end) break;
                proposals.Add(new AppointmentProposal { Start = Time(from), End = Time(to), ProposalParties = search.RequiredResources.Select(Party).ToArray() });
            }
            results.Proposals = proposals.ToArray();
            return results;
        }

        ProposalParty Party(RequiredResource resource) {
            DynamicEntity record = Find(null, resource.ResourceId);
            return new ProposalParty { ResourceId = resource.ResourceId, ResourceSpecId = resource.ResourceSpecId, EntityName = record.Name, DisplayName = Get(record, "name") as string, EffortRequired = 1 };
        }

        static DateTime When(CrmDateTime time) {
            DateTime value;
            if (time == null || !DateTime.TryParse(time.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)) throw new Exception("The search window is missing or unreadable");
            return value;
        }

        static CrmDateTime Time(DateTime value) {
            return new CrmDateTime { Value = value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) };
        }

        // A record of any entity when name is null.
        DynamicEntity Find(string name, object id) {
            return records.Find(r => (name == null || r.Name == name) && Text(Get(r, r.Name + "id")) == Text(id));
        }

        DynamicEntity Existing(string name, object id) {
            return Find(name, id) ?? throw new Exception("No " + name + " record has the id " + Text(id));
        }

        static object Get(DynamicEntity record, string name) {
            return record.Properties?.FirstOrDefault(p => p.Name == name)?.Value;
        }

        static void Set(DynamicEntity record, string name, object value) {
            record.Properties = (record.Properties ?? new Property[0]).Where(p => p.Name != name).Concat(new[] { new Property { Name = name, Value = value } }).ToArray();
        }

        static DynamicEntity Pick(DynamicEntity record, ColumnSetBase columnSet) {
            ColumnSet columns = columnSet as ColumnSet;
            return new DynamicEntity { Name = record.Name, Properties = record.Properties.Where(p => columns == null || columns.Attributes != null && columns.Attributes.Contains(p.Name)).ToArray() };
        }

        List<DynamicEntity> Select(QueryExpression query) {
            IEnumerable<DynamicEntity> found = records.Where(r => r.Name == query.EntityName && Meets(r, query.Criteria) && Linked(r, query.LinkEntities));
            // Sorting is stable, so sorting by the last order first leaves the first order ruling.
            foreach (OrderExpression order in (query.Orders ?? new OrderExpression[0]).Reverse()) {
                int sign = order.OrderType == OrderType.Descending ? -1 : 1;
                found = found.OrderBy(r => Get(r, order.AttributeName), Comparer<object>.Create((a, b) => sign * Compare(a, b)));
            }
            return found.ToList();
        }

        bool Linked(DynamicEntity record, LinkEntity[] links) {
            foreach (LinkEntity link in links ?? new LinkEntity[0]) {
                object key = Get(record, link.LinkFromAttributeName);
                if (link.JoinOperator == JoinOperator.Inner && !records.Any(other => other.Name == link.LinkToEntityName && key != null && Compare(Get(other, link.LinkToAttributeName), key) == 0 && Meets(other, link.LinkCriteria) && Linked(other, link.LinkEntities))) return false;
            }
            return true;
        }

        static bool Meets(DynamicEntity record, FilterExpression filter) {
            if (filter == null) return true;
            List<bool> tests = (filter.Conditions ?? new ConditionExpression[0]).Select(c => Meets(record, c)).Concat((filter.Filters ?? new FilterExpression[0]).Select(f => Meets(record, f))).ToList();
            return tests.Count == 0 || (filter.FilterOperator == LogicalOperator.And ? tests.All(t => t) : tests.Contains(true));
        }

        static bool Meets(DynamicEntity record, ConditionExpression condition) {
            object value = Get(record, condition.AttributeName);
            if (value == null) return condition.Operator == ConditionOperator.Null;
            switch (condition.Operator) {
                case ConditionOperator.Null: return false;
                case ConditionOperator.NotNull: return true;
                case ConditionOperator.In: return condition.Values.Any(v => Compare(value, v) == 0);
                case ConditionOperator.NotIn: return !condition.Values.Any(v => Compare(value, v) == 0);
                case ConditionOperator.Like: return Like(value, condition.Values[0]);
                case ConditionOperator.NotLike: return !Like(value, condition.Values[0]);
            }
            int order = Compare(value, condition.Values[0]);
            switch (condition.Operator) {
                case ConditionOperator.Equal: return order == 0;
                case ConditionOperator.NotEqual: return order != 0;
                case ConditionOperator.GreaterThan: return order > 0;
                case ConditionOperator.GreaterEqual: return order >= 0;
                case ConditionOperator.LessThan: return order < 0;
                default: return order <= 0;
            }
        }

        static bool Like(object value, object pattern) {
            return Regex.IsMatch(Text(value), "^" + Regex.Escape(Text(pattern)).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        static string Text(object value) {
            if (value is Moniker) return ((Moniker)value).Id.ToString();
            if (value is CrmDateTime) return ((CrmDateTime)value).Value;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // As numbers when both sides are numbers, else as text ignoring case.
        static int Compare(object a, object b) {
            double x, y;
            string left = Text(a), right = Text(b);
            if (double.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return x.CompareTo(y);
            return string.Compare(left, right, StringComparison.OrdinalIgnoreCase);
        }

        static FilterExpression Filter(XmlElement element) {
            FilterExpression filter = new FilterExpression();
            filter.FilterOperator = element.GetAttribute("type") == "or" ? LogicalOperator.Or : LogicalOperator.And;
            filter.Conditions = element.SelectNodes("condition").Cast<XmlElement>().Select(Condition).ToArray();
            filter.Filters = element.SelectNodes("filter").Cast<XmlElement>().Select(Filter).ToArray();
            return filter;
        }

        static ConditionExpression Condition(XmlElement element) {
            int index = Array.IndexOf(Operators, element.GetAttribute("operator"));
            if (index < 0) throw new Exception("Unknown operator: " + element.GetAttribute("operator"));
            object[] values = element.HasAttribute("value") ? new object[] { element.GetAttribute("value") } : element.SelectNodes("value").Cast<XmlNode>().Select(v => (object)v.InnerText).ToArray();
            return new ConditionExpression { AttributeName = element.GetAttribute("attribute"), Operator = (ConditionOperator)index, Values = values };
        }
    }
}
