// Stand-in for the part of the NetCoreForce client library (not served here) that IP_Sfdc's SfdcAdapter and
// models use, written from those callers: the describe, version and pick-list shapes of the Salesforce REST
// JSON, and the exception the client raises when the service refuses a call. src/NetCoreForce keeps the library's
// DisplayTypes.cs beside it. The REST calls themselves are in com.peltatec.IP_Sfdc.SfdcClient.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NetCoreForce.Client
{
	/// <summary>
	/// A refused login or REST call: ErrorCode is the service's error code (e.g. INVALID_FIELD,
	/// invalid_grant), Message its description.
	/// </summary>
	public class ForceAuthException : Exception
	{
		public string ErrorCode { get; private set; }

		public ForceAuthException(string errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}
	}
}

namespace NetCoreForce.Client.Models
{
	/// <summary>One entry of GET /services/data.</summary>
	public class SalesforceVersion
	{
		[JsonProperty("version")]
		public string Version { get; set; }
		[JsonProperty("label")]
		public string Label { get; set; }
		[JsonProperty("url")]
		public string Url { get; set; }
	}

	public class PickListValue
	{
		[JsonProperty("label")]
		public string Label { get; set; }
		[JsonProperty("value")]
		public string Value { get; set; }
		[JsonProperty("active")]
		public bool Active { get; set; }
		[JsonProperty("defaultValue")]
		public bool DefaultValue { get; set; }
	}

	/// <summary>One object of the global describe (GET sobjects).</summary>
	public class SObjectDescribeBasic
	{
		[JsonProperty("name")]
		public string Name { get; set; }
		[JsonProperty("label")]
		public string Label { get; set; }
		[JsonProperty("labelPlural")]
		public string LabelPlural { get; set; }
		[JsonProperty("keyPrefix")]
		public string KeyPrefix { get; set; }
		[JsonProperty("custom")]
		public bool Custom { get; set; }
		[JsonProperty("layoutable")]
		public bool layoutable { get; set; }
		[JsonProperty("activateable")]
		public bool Activateable { get; set; }
		[JsonProperty("createable")]
		public bool Creatable { get; set; }
		[JsonProperty("updateable")]
		public bool Updateable { get; set; }
		[JsonProperty("queryable")]
		public bool Queryable { get; set; }
		[JsonProperty("searchable")]
		public bool Searchable { get; set; }
		[JsonProperty("deletable")]
		public bool Deletable { get; set; }
		[JsonProperty("undeletable")]
		public bool Undeletable { get; set; }
	}

	/// <summary>The describe of one object (GET sobjects/{name}/describe) with its fields.</summary>
	public class SObjectDescribeFull : SObjectDescribeBasic
	{
		[JsonProperty("fields")]
		public List<SObjectFieldMetadata> Fields { get; set; }
	}

	public class SObjectFieldMetadata
	{
		[JsonProperty("name")]
		public string Name { get; set; }
		[JsonProperty("label")]
		public string Label { get; set; }
		[JsonProperty("length")]
		public int Length { get; set; }
		[JsonProperty("type")]
		public string Type { get; set; }
		[JsonProperty("unique")]
		public bool Unique { get; set; }
		[JsonProperty("createable")]
		public bool Creatable { get; set; }
		[JsonProperty("updateable")]
		public bool Updateable { get; set; }
		[JsonProperty("nillable")]
		public bool Nillable { get; set; }
		[JsonProperty("custom")]
		public bool Custom { get; set; }
		[JsonProperty("idLookup")]
		public bool IdLookup { get; set; }
		[JsonProperty("picklistValues")]
		public List<PickListValue> PicklistValues { get; set; }
	}
}
