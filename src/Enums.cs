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
}
