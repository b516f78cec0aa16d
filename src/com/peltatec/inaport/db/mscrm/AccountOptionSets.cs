using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace com.peltatec.inaport.db.mscrm
{
	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAccountCategoryCode
	{
		[EnumMember]
		PreferredCustomer = 1,
		[EnumMember]
		Standard = 2,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAccountClassificationCode
	{
		[EnumMember]
		DefaultValue = 1,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAccountRatingCode
	{
		[EnumMember]
		DefaultValue = 1,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAddress1_AddressTypeCode
	{
		[EnumMember]
		BillTo = 1,
		[EnumMember]
		ShipTo = 2,
		[EnumMember]
		Primary = 3,
		[EnumMember]
		Other = 4,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAddress1_FreightTermsCode
	{
		[EnumMember]
		FOB = 1,
		[EnumMember]
		NoCharge = 2,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAddress1_ShippingMethodCode
	{
		[EnumMember]
		Airborne = 1,
		[EnumMember]
		DHL = 2,
		[EnumMember]
		FedEx = 3,
		[EnumMember]
		UPS = 4,
		[EnumMember]
		PostalMail = 5,
		[EnumMember]
		FullLoad = 6,
		[EnumMember]
		WillCall = 7,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAddress2_AddressTypeCode
	{
		[EnumMember]
		DefaultValue = 1,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAddress2_FreightTermsCode
	{
		[EnumMember]
		DefaultValue = 1,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountAddress2_ShippingMethodCode
	{
		[EnumMember]
		DefaultValue = 1,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountBusinessTypeCode
	{
		[EnumMember]
		DefaultValue = 1,
	}

	[DataContract]
	[GeneratedCode("CrmSvcUtil", "5.0.9690.2153")]
	public enum AccountCustomerSizeCode
	{
		[EnumMember]
		DefaultValue = 1,
	}
}
