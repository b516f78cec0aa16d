using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace com.peltatec.inaport.db.mscrm
{
    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum phonecall_statuscode
    {
        [EnumMember]
        Open = 1,
        [EnumMember]
        Made = 2,
        [EnumMember]
        Canceled = 3,
        [EnumMember]
        Received = 4,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum picklistmapping_statuscode
    {
        [EnumMember]
        Active = 0,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum pricelevel_statuscode
    {
        [EnumMember]
        Active = 100001,
        [EnumMember]
        Inactive = 100002,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum processsession_statuscode
    {
        [EnumMember]
        NotStarted = 1,
        [EnumMember]
        InProgress = 2,
        [EnumMember]
        Paused = 3,
        [EnumMember]
        Completed = 4,
        [EnumMember]
        Canceled = 5,
        [EnumMember]
        Failed = 6,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum product_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum qooi_pricingerrorcode
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        DetailError = 1,
        [EnumMember]
        MissingPriceLevel = 2,
        [EnumMember]
        InactivePriceLevel = 3,
        [EnumMember]
        MissingQuantity = 4,
        [EnumMember]
        MissingUnitPrice = 5,
        [EnumMember]
        MissingProduct = 6,
        [EnumMember]
        InvalidProduct = 7,
        [EnumMember]
        MissingPricingCode = 8,
        [EnumMember]
        InvalidPricingCode = 9,
        [EnumMember]
        MissingUOM = 10,
        [EnumMember]
        ProductNotInPriceLevel = 11,
        [EnumMember]
        MissingPriceLevelAmount = 12,
        [EnumMember]
        MissingPriceLevelPercentage = 13,
        [EnumMember]
        MissingPrice = 14,
        [EnumMember]
        MissingCurrentCost = 15,
        [EnumMember]
        MissingStandardCost = 16,
        [EnumMember]
        InvalidPriceLevelAmount = 17,
        [EnumMember]
        InvalidPriceLevelPercentage = 18,
        [EnumMember]
        InvalidPrice = 19,
        [EnumMember]
        InvalidCurrentCost = 20,
        [EnumMember]
        InvalidStandardCost = 21,
        [EnumMember]
        InvalidRoundingPolicy = 22,
        [EnumMember]
        InvalidRoundingOption = 23,
        [EnumMember]
        InvalidRoundingAmount = 24,
        [EnumMember]
        PriceCalculationError = 25,
        [EnumMember]
        InvalidDiscountType = 26,
        [EnumMember]
        DiscountTypeInvalidState = 27,
        [EnumMember]
        InvalidDiscount = 28,
        [EnumMember]
        InvalidQuantity = 29,
        [EnumMember]
        InvalidPricingPrecision = 30,
        [EnumMember]
        MissingProductDefaultUOM = 31,
        [EnumMember]
        MissingProductUOMSchedule = 32,
        [EnumMember]
        InactiveDiscountType = 33,
        [EnumMember]
        InvalidPriceLevelCurrency = 34,
        [EnumMember]
        PriceAttributeOutOfRange = 35,
        [EnumMember]
        BaseCurrencyAttributeOverflow = 36,
        [EnumMember]
        BaseCurrencyAttributeUnderflow = 37,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum queue_statuscode
    {
        [EnumMember]
        Inactive = 2,
        [EnumMember]
        Active = 1,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum queueitem_statuscode
    {
        [EnumMember]
        Inactive = 2,
        [EnumMember]
        Active = 1,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum quote_statuscode
    {
        [EnumMember]
        InProgress = 2,
        [EnumMember]
        Open = 3,
        [EnumMember]
        Won = 4,
        [EnumMember]
        Lost = 5,
        [EnumMember]
        Canceled = 6,
        [EnumMember]
        Revised = 7,
        [EnumMember]
        InProgress_2 = 1,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum quoteclose_statuscode
    {
        [EnumMember]
        Open = 1,
        [EnumMember]
        Completed = 2,
        [EnumMember]
        Canceled = 3,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum recurrencerule_monthofyear
    {
        [EnumMember]
        InvalidMonthOfYear = 0,
        [EnumMember]
        January = 1,
        [EnumMember]
        February = 2,
        [EnumMember]
        March = 3,
        [EnumMember]
        April = 4,
        [EnumMember]
        May = 5,
        [EnumMember]
        June = 6,
        [EnumMember]
        July = 7,
        [EnumMember]
        August = 8,
        [EnumMember]
        September = 9,
        [EnumMember]
        October = 10,
        [EnumMember]
        November = 11,
        [EnumMember]
        December = 12,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum recurringappointmentmaster_statuscode
    {
        [EnumMember]
        Free = 1,
        [EnumMember]
        Tentative = 2,
        [EnumMember]
        Completed = 3,
        [EnumMember]
        Canceled = 4,
        [EnumMember]
        Busy = 5,
        [EnumMember]
        OutofOffice = 6,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum relationshiprole_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum salesorder_statuscode
    {
        [EnumMember]
        InProgress = 3,
        [EnumMember]
        NoMoney = 4,
        [EnumMember]
        New = 1,
        [EnumMember]
        Pending = 2,
        [EnumMember]
        Complete = 100001,
        [EnumMember]
        Partial = 100002,
        [EnumMember]
        Invoiced = 100003,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum savedquery_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum sdkmessageprocessingstep_statuscode
    {
        [EnumMember]
        Enabled = 1,
        [EnumMember]
        Disabled = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum service_initialstatuscode
    {
        [EnumMember]
        Requested = 1,
        [EnumMember]
        Tentative = 2,
        [EnumMember]
        Pending = 3,
        [EnumMember]
        Reserved = 4,
        [EnumMember]
        InProgress = 6,
        [EnumMember]
        Arrived = 7,
        [EnumMember]
        Completed = 8,
        [EnumMember]
        Canceled = 9,
        [EnumMember]
        NoShow = 10,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum serviceappointment_statuscode
    {
        [EnumMember]
        Requested = 1,
        [EnumMember]
        Tentative = 2,
        [EnumMember]
        Pending = 3,
        [EnumMember]
        Reserved = 4,
        [EnumMember]
        InProgress = 6,
        [EnumMember]
        Arrived = 7,
        [EnumMember]
        Completed = 8,
        [EnumMember]
        Canceled = 9,
        [EnumMember]
        NoShow = 10,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum sharepoint_validationstatus
    {
        [EnumMember]
        NotValidated = 1,
        [EnumMember]
        InProgress = 2,
        [EnumMember]
        Invalid = 3,
        [EnumMember]
        Valid = 4,
        [EnumMember]
        Couldnotvalidate = 5,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum sharepoint_validationstatusreason
    {
        [EnumMember]
        ThisrecordsURLhasnotbeenvalidated = 1,
        [EnumMember]
        ThisrecordsURLisvalid = 2,
        [EnumMember]
        ThisrecordsURLisnotvalid = 3,
        [EnumMember]
        TheURLschemesofMicrosoftDynamicsCRMandSharePointaredifferent = 4,
        [EnumMember]
        TheURLcouldnotbeaccessedbecauseofInternetExplorersecuritysettings = 5,
        [EnumMember]
        Authenticationfailure = 6,
        [EnumMember]
        Invalidcertificates = 7,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum sharepointdocumentlocation_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum sharepointsite_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum task_statuscode
    {
        [EnumMember]
        NotStarted = 2,
        [EnumMember]
        InProgress = 3,
        [EnumMember]
        Waitingonsomeoneelse = 4,
        [EnumMember]
        Completed = 5,
        [EnumMember]
        Canceled = 6,
        [EnumMember]
        Deferred = 7,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum transactioncurrency_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum transformationmapping_statuscode
    {
        [EnumMember]
        Active = 0,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum uomschedule_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum userquery_statuscode
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        All = 3,
        [EnumMember]
        Inactive = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum workflow_statuscode
    {
        [EnumMember]
        Draft = 1,
        [EnumMember]
        Activated = 2,
    }

    [DataContract]
    [GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
    public enum workflowlog_objecttypecode
    {
        [EnumMember]
        SystemJob = 4700,
        [EnumMember]
        WorkflowSession = 4710,
    }
}
