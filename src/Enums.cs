/*
 * Defines the enumerations that the XML serializer uses for enum values in the service's messages.
 * Each enum's XmlType attribute places it in one of four schema namespaces: scheduling, web
 * services, query or core types. That namespace has to match the one the service's schema
 * declares. The serializer writes and reads each value by its member name rather than its number,
 * so renaming a member changes the text sent over the wire.
 */
namespace CrmTest_dotNet1_1.com.obravan.crm {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public enum TimeCode {

        Available,

        Busy,

        Unavailable,

        Filter,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum UserQueryState {

        Active,

        Inactive,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum WFProcessInstanceState {

        Initial,

        Active,

        Waiting,

        Paused,

        Completed,

        Aborted,

        Failure,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public enum WFProcessState {

        Active,

        Inactive,

        Disabled,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public enum SearchDirection {

        Forward,

        Backward,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    public enum SubCode {

        Unspecified,

        Schedulable,

        Committed,

        Uncommitted,

        Break,

        Holiday,

        Vacation,

        Appointment,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public enum OrderType {

        Ascending,

        Descending,
    }

    /// <summary>
    /// Serialized by member name, so the spelling of each member is the exact operator text the
    /// query schema expects.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public enum ConditionOperator {

        Equal,

        NotEqual,

        GreaterThan,

        GreaterEqual,

        LessThan,

        LessEqual,

        Like,

        NotLike,

        In,

        NotIn,

        Null,

        NotNull,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public enum LogicalOperator {

        And,

        Or,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public enum JoinOperator {

        Inner,

        LeftOuter,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public enum SecurityPrincipalType {

        User,

        Team,
    }

    /// <summary>
    /// Flags lets one field hold several rights at once, for example ReadAccess plus WriteAccess
    /// gives 3. The serializer writes such a combination as space-separated names: "ReadAccess
    /// WriteAccess".
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    [System.FlagsAttribute()]
    public enum AccessRights {

        /// <summary>
        /// Each value must stay a distinct power of two. A value such as 3 would overlap ReadAccess
        /// and WriteAccess and make combinations ambiguous.
        /// </summary>
        ReadAccess = 1,

        WriteAccess = 2,

        AppendAccess = 4,

        AppendToAccess = 8,

        CreateAccess = 16,

        DeleteAccess = 32,

        ShareAccess = 64,

        AssignAccess = 128,
    }
}
