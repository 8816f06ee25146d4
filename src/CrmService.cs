/*
 * Client-side SOAP proxy for a CRM web service, together with the XML-serializable types its
 * messages carry. CrmService offers seven operations, each as a blocking call plus a Begin/End
 * pair. Every one goes through the base class's Invoke, BeginInvoke or EndInvoke, passing the
 * operation name and an argument array in parameter order. The shared CallerIdValue field is
 * attached as a SOAP header to all seven operations. The other classes are plain field holders:
 * their XmlType namespaces and XmlInclude lists decide how XmlSerializer writes and reads them,
 * including which derived types may stand in for the abstract bases.
 */
namespace CrmTest_dotNet1_1.com.obravan.crm {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System;
    
    /// <summary>
    /// The XmlInclude here registers CrmReference with the serializer, so an object-typed member
    /// such as Property.Value or an entry of ConditionExpression.Values can hold a CrmReference and
    /// still be written with its xsi:type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="CrmServiceSoap", Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmReference))]
    public class CrmService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Every operation below names this field in its SoapHeader attribute, so its value is read
        /// at call time. Set it once before calling and it applies to all later calls on this
        /// instance, including asynchronous calls started afterwards.
        /// </summary>
        public CallerId CallerIdValue;
        
        public CrmService() {
            // Default endpoint only; Url can be reassigned after construction, because each Invoke
            // or BeginInvoke reads it when the call is made.
            this.Url = "http://crm.obravan.example/mscrmservices/2006/crmservice.asmx";
        }

        /// <summary>
        /// The request's runtime type decides the xsi:type written inside the wrapped Execute
        /// element. Only subclasses registered by XmlInclude on Request, here AppointmentRequest,
        /// can be serialized. The reply is declared as the abstract Response, so callers downcast
        /// to the concrete type that comes back, e.g. SearchResults.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("CallerIdValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2006/WebServices/Execute",
            Use=System.Web.Services.Description.SoapBindingUse.Literal, 
            ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Response", Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
        public Response Execute(
            [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] Request Request)  {
            // Invoke returns the return value and any out values in order, so the operation's
            // result sits at index 0. A SOAP fault is thrown as an exception from Invoke, so the
            // cast is never reached in that case.
            object[] results = this.Invoke("Execute", new object[] { Request });
            return ((Response)(results[0]));
        }

        /// <summary>
        /// Starts the same Execute exchange without blocking. The callback runs on completion, and
        /// asyncState comes back through the returned IAsyncResult's AsyncState. That IAsyncResult
        /// must be passed to EndExecute.
        /// </summary>
        public System.IAsyncResult BeginExecute(Request Request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Execute", new object[] { Request }, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks if the call has not finished yet; a fault from the call is thrown here rather
        /// than from BeginExecute.
        /// </summary>
        public Response EndExecute(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Response)(results[0]));
        }
        
        /// <summary>
        /// Both the query and the reply are plain strings, so nothing here parses or checks them;
        /// any XML handling of the result is up to the caller.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2006/WebServices/Fetch",
            Use=System.Web.Services.Description.SoapBindingUse.Literal, 
            ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("CallerIdValue")]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
        public string Fetch([System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] string fetchXml)  {
            object[] results = this.Invoke("Fetch", new object[] { fetchXml });
            return ((string)(results[0]));
        }

        public System.IAsyncResult BeginFetch(string fetchXml, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Fetch", new object[] { fetchXml }, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginFetch; the IAsyncResult passed in must be the one BeginFetch returned.
        /// </summary>
        public string EndFetch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The entity parameter is declared as the abstract BusinessEntity, so a concrete subclass
        /// such as DynamicEntity is sent with its xsi:type.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2006/WebServices/Create",
            Use=System.Web.Services.Description.SoapBindingUse.Literal, 
            ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("CallerIdValue")]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
        public System.Guid Create([System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] BusinessEntity entity)  {
            object[] results = this.Invoke("Create", new object[] { entity });
            // Unboxing needs results[0] to be a boxed Guid; any other type raises
            // InvalidCastException.
            return ((System.Guid)(results[0]));
        }

        public System.IAsyncResult BeginCreate(BusinessEntity entity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Create", new object[] { entity }, callback, asyncState);
        }
        
        public System.Guid EndCreate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Guid)(results[0]));
        }
        
        /// <summary>
        /// Void operation, so there is no value to read: the call succeeded if Invoke returns
        /// without throwing.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2006/WebServices/Delete",
            Use=System.Web.Services.Description.SoapBindingUse.Literal, 
            ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("CallerIdValue")]
        public void Delete(
            [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] string entityName, 
            [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] System.Guid id)  {
            // The runtime maps the array to parameters by position, so the order entityName, id
            // must match the method signature.
            this.Invoke("Delete", new object[] { entityName, id });
        }

        public System.IAsyncResult BeginDelete(string entityName, System.Guid id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Delete", new object[] { entityName, id }, callback, asyncState);
        }
        
        /// <summary>
        /// Exists only to finish the call and surface any fault; nothing is returned.
        /// </summary>
        public void EndDelete(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// columnSet is typed as the abstract ColumnSetBase, so pass either a ColumnSet listing
        /// attribute names or an AllColumns, which carries no fields and is conveyed by its type
        /// alone. The returned BusinessEntity's runtime type depends on the reply, so callers
        /// downcast it.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("CallerIdValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2006/WebServices/Retrieve",
            Use=System.Web.Services.Description.SoapBindingUse.Literal, 
            ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
        public BusinessEntity Retrieve(
            [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] string entityName, 
            [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] System.Guid id, 
            [System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] ColumnSetBase columnSet)  {
            object[] results = this.Invoke("Retrieve", new object[] { entityName, id, columnSet });
            return ((BusinessEntity)(results[0]));
        }

        public System.IAsyncResult BeginRetrieve(string entityName, System.Guid id, ColumnSetBase columnSet, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Retrieve", new object[] { entityName, id, columnSet }, callback, asyncState);
        }
        
        public BusinessEntity EndRetrieve(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BusinessEntity)(results[0]));
        }
        
        /// <summary>
        /// The query is typed QueryBase, and QueryExpression is the only subclass registered on it.
        /// The returned collection's MoreRecords flag tells the caller whether to ask for another
        /// page through QueryExpression.PageInfo.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("CallerIdValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2006/WebServices/RetrieveMultiple",
            Use=System.Web.Services.Description.SoapBindingUse.Literal, 
            ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
        public BusinessEntityCollection RetrieveMultiple([System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] QueryBase query)  {
            object[] results = this.Invoke("RetrieveMultiple", new object[] { query });
            return ((BusinessEntityCollection)(results[0]));
        }

        public System.IAsyncResult BeginRetrieveMultiple(QueryBase query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetrieveMultiple", new object[] { query }, callback, asyncState);
        }
        
        public BusinessEntityCollection EndRetrieveMultiple(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BusinessEntityCollection)(results[0]));
        }
        
        /// <summary>
        /// Like Delete, this returns nothing; success is the absence of an exception. The whole
        /// entity object is serialized as given.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("CallerIdValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2006/WebServices/Update",
            Use=System.Web.Services.Description.SoapBindingUse.Literal, 
            ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Update([System.Xml.Serialization.XmlElementAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")] BusinessEntity entity)  {
            this.Invoke("Update", new object[] { entity });
        }

        public System.IAsyncResult BeginUpdate(BusinessEntity entity, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] { entity }, callback, asyncState);
        }
        
        public void EndUpdate(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }

    /// <summary>
    /// Sent as a SOAP header rather than in the body. CallerGuid is a value type, so it is always
    /// written: Guid.Empty if never assigned.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices", IsNullable=true)]
    public class CallerId : System.Web.Services.Protocols.SoapHeader {
        public System.Guid CallerGuid;
    }

    /// <summary>
    /// Both members are passed through as they are; nothing here interprets the expression string.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ObjectiveRelation {
        public System.Guid ResourceSpecId;
        
        public string ObjectiveExpression;
    }

    /// <summary>
    /// ConstraintType and Constraints are free strings that the proxy does not check.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ConstraintRelation {
        public System.Guid ObjectId;
        
        public string ConstraintType;
        
        public string Constraints;
    }

    /// <summary>
    /// Sent through Execute; it serializes only because Request lists it in XmlInclude. Its int and
    /// Guid fields are value types, so XmlSerializer always writes them: an unset NumberOfResults
    /// goes out as 0. The reference fields (arrays, strings, CrmDateTime) are left out when null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class AppointmentRequest : Request {
        public System.Guid ServiceId;
        
        public int AnchorOffset;
        
        public int UserTimeZoneCode;
        
        public int RecurrenceDuration;
        
        public int RecurrenceTimeZoneCode;
        
        /// <summary>
        /// Each array is written as a wrapper element with one child element per item.
        /// </summary>
        public AppointmentsToIgnore[] AppointmentsToIgnore;
        
        public RequiredResource[] RequiredResources;
        
        public CrmDateTime SearchWindowStart;
        
        public CrmDateTime SearchWindowEnd;
        
        public CrmDateTime SearchRecurrenceStart;
        
        public string SearchRecurrenceRule;
        
        public int Duration;
        
        public ConstraintRelation[] Constraints;
        
        public ObjectiveRelation[] Objectives;
        
        public SearchDirection Direction;
        
        public int NumberOfResults;
        
        /// <summary>
        /// A list of bare Guids; none of these values is checked on the client.
        /// </summary>
        public System.Guid[] Sites;
    }

    /// <summary>
    /// Groups the appointment Guids to ignore under a single ResourceId.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class AppointmentsToIgnore {
        public System.Guid[] Appointments;
        
        public System.Guid ResourceId;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class RequiredResource {
        public System.Guid ResourceId;
        
        public System.Guid ResourceSpecId;
    }

    /// <summary>
    /// date and time become XML attributes and Value becomes the element's text. All three are
    /// strings and are never parsed here, so keeping them in a format the service accepts is the
    /// caller's job.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class CrmDateTime {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string date;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string time;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    /// <summary>
    /// CrmReference derives from this type without adding fields.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public class Moniker {
        public System.Guid Id;
        
        public string Name;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class OrderExpression {
        public string AttributeName;
        
        public OrderType OrderType;
    }

    /// <summary>
    /// Each entry of Values is written as a Value element carrying its own xsi:type. Entries must
    /// be types XmlSerializer knows, such as primitives or registered classes; otherwise
    /// serialization throws.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class ConditionExpression {
        public string AttributeName;
        
        public ConditionOperator Operator;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Value")]
        public object[] Values;
    }

    /// <summary>
    /// Can nest: Filters holds child FilterExpression objects, so conditions and sub-filters can be
    /// mixed at any depth. With IsNullable=false, null array entries are skipped rather than
    /// written as nil elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class FilterExpression {
        public LogicalOperator FilterOperator;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Condition", IsNullable=false)]
        public ConditionExpression[] Conditions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Filter", IsNullable=false)]
        public FilterExpression[] Filters;
    }

    /// <summary>
    /// Recursive as well: LinkEntities nests further links, and each link can carry its own
    /// LinkCriteria filter.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class LinkEntity {
        public string LinkFromAttributeName;
        
        public string LinkFromEntityName;
        
        public string LinkToEntityName;
        
        public string LinkToAttributeName;
        
        public JoinOperator JoinOperator;
        
        public FilterExpression LinkCriteria;
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public LinkEntity[] LinkEntities;
    }

    /// <summary>
    /// PageNumber and Count are ints, so they are always sent (0 when unset). PagingCookie is
    /// omitted when null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class PagingInfo {
        public int PageNumber;
        
        public int Count;
        
        public string PagingCookie;
    }

    /// <summary>
    /// Type is a value-type field, so it is always serialized, even when never set.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public class SecurityPrincipal {
        public System.Guid PrincipalId;
        
        public SecurityPrincipalType Type;
    }

    /// <summary>
    /// Combines a principal with an AccessMask value.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public class PrincipalAccess {
        public SecurityPrincipal Principal;
        
        public AccessRights AccessMask;
    }

    /// <summary>
    /// Part of an AppointmentProposal returned inside SearchResults; EffortRequired is a double
    /// sent as it stands.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ProposalParty {
        public System.Guid ResourceId;
        
        public System.Guid ResourceSpecId;
        
        public string DisplayName;
        
        public string EntityName;
        
        public double EffortRequired;
    }

    /// <summary>
    /// Start and End use the same string-based CrmDateTime as requests, so callers parse them
    /// themselves.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class AppointmentProposal {
        public CrmDateTime Start;
        
        public CrmDateTime End;
        
        public System.Guid SiteId;
        
        public string SiteName;
        
        public ProposalParty[] ProposalParties;
    }

    /// <summary>
    /// The Response subtype that Execute can return; it deserializes only because Response lists it
    /// in XmlInclude.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class SearchResults : Response {
        public AppointmentProposal[] Proposals;
        
        public TraceInfo TraceInfo;
    }

    /// <summary>
    /// Holds only ErrorInfoList; a null list means no error entries came back.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class TraceInfo {
        public ErrorInfo[] ErrorInfoList;
    }

    /// <summary>
    /// Each entry pairs an ErrorCode string with the resources it concerns.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ErrorInfo {
        public ResourceInfo[] ResourceList;
        
        public string ErrorCode;
    }

    /// <summary>
    /// Identifies a resource by Id, with DisplayName and EntityName for display.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ResourceInfo {
        public System.Guid Id;
        
        public string DisplayName;
        
        public string EntityName;
    }

    /// <summary>
    /// Start and End are CrmDateTime strings; the remaining fields are value types and are always
    /// serialized.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class TimeInfo {
        public CrmDateTime Start;
        
        public CrmDateTime End;
        
        public TimeCode TimeCode;
        
        public SubCode SubCode;
        
        public System.Guid SourceId;
        
        public System.Guid CalendarId;
        
        public int SourceTypeCode;
        
        public bool IsActivity;
        
        public int ActivityStatusCode;
        
        public double Effort;
        
        public string DisplayText;
    }

    /// <summary>
    /// ValidationSuccess is a bool, so false is also the default when the element is absent.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public class ValidationResult {
        public bool ValidationSuccess;
        
        public TraceInfo TraceInfo;
        
        public System.Guid ActivityId;
    }

    /// <summary>
    /// Empty base for Execute requests. XmlInclude lists every subtype the serializer will accept,
    /// so a new request class must be added there before Execute can send it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AppointmentRequest))]
    public abstract class Request {
    }

    /// <summary>
    /// Empty base for Execute replies. A reply of a subtype not listed in XmlInclude cannot be
    /// deserialized.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SearchResults))]
    public abstract class Response {
    }

    /// <summary>
    /// Empty base used by Create, Retrieve, Update and BusinessEntityCollection; DynamicEntity is
    /// its only registered subtype.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DynamicEntity))]
    public abstract class BusinessEntity {
    }

    /// <summary>
    /// Name is written as an attribute, and each Properties entry becomes a Property element inside
    /// the array wrapper.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class DynamicEntity : BusinessEntity {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;

        [System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable=false)]
        public Property[] Properties;
    }

    /// <summary>
    /// Name is an attribute, while Value is object-typed and is written with its xsi:type, so it
    /// must hold a type the serializer knows, such as a primitive or CrmReference.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class Property {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;

        public object Value;
    }

    /// <summary>
    /// The entities array is typed with the abstract base, so items come back as registered
    /// subclasses. MoreRecords signals that further pages exist.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public class BusinessEntityCollection {
        public BusinessEntity[] BusinessEntities;

        public bool MoreRecords;
    }

    /// <summary>
    /// Adds nothing to Moniker; it is registered on CrmService so it can appear in object-typed
    /// members.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public class CrmReference : Moniker {
    }

    /// <summary>
    /// Abstract selector for columns; ColumnSet and AllColumns are the two registered choices.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ColumnSet))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AllColumns))]
    public abstract class ColumnSetBase {
    }

    /// <summary>
    /// Each attribute name is written as an Attribute element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class ColumnSet : ColumnSetBase {
        [System.Xml.Serialization.XmlArrayItemAttribute("Attribute")]
        public string[] Attributes;
    }

    /// <summary>
    /// Has no members: the xsi:type written for it is the whole message.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class AllColumns : ColumnSetBase {
    }

    /// <summary>
    /// Shared by every query subtype: the target EntityName and the columns to return.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QueryExpression))]
    public abstract class QueryBase {
        public string EntityName;

        public ColumnSetBase ColumnSet;
    }

    /// <summary>
    /// Criteria, Orders and LinkEntities are each left out when null, and PageInfo controls which
    /// page RetrieveMultiple returns.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public class QueryExpression : QueryBase {
        public FilterExpression Criteria;

        public OrderExpression[] Orders;

        public LinkEntity[] LinkEntities;

        public PagingInfo PageInfo;
    }
}
