// Starts one of the server stand-ins of this folder on 127.0.0.1, with no limit on requests or time:
//   mono CrmServers.exe sdata|sagecrm|sfdc|hubspot [port]
// It prints what to put in the connector's service setting and serves until it is stopped (Ctrl+C). Each starts
// empty with the few tables below; records are kept in memory only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace InaPort.Tests
{
	public static class Program
	{
		/// <summary>An SData resource of text fields, with a Parent relationship to another when given.</summary>
		static JObject Resource(string name, string plural, string parent, params string[] fields)
		{
			return new JObject { ["ElementName"] = name, ["PluralName"] = plural, ["CanGet"] = true, ["CanPost"] = true,
				["ValueProperties"] = new JArray(fields.Select(f => new JObject { ["Name"] = f, ["Label"] = f, ["MaxLength"] = 64,
					["Type"] = new JObject { ["Code"] = "String" } })),
				["RelationshipProperties"] = new JArray(new[] { parent }.Where(p => p != null).Select(p => new JObject { ["Name"] = p,
					["Label"] = p, ["Relationship"] = "Parent", ["Type"] = new JObject { ["SchemaType"] = p } })) };
		}

		/// <summary>A Salesforce object describe: the first field is its id, a field named ...Id a reference, the others text.</summary>
		static JObject Describe(string name, string keyPrefix, params string[] fields)
		{
			return new JObject { ["name"] = name, ["label"] = name, ["keyPrefix"] = keyPrefix, ["createable"] = true,
				["updateable"] = true, ["queryable"] = true, ["fields"] = new JArray(fields.Select((f, i) => new JObject { ["name"] = f,
					["label"] = f, ["type"] = i == 0 ? "id" : f.EndsWith("Id") ? "reference" : "string", ["length"] = 80,
					["createable"] = i > 0, ["updateable"] = i > 0, ["idLookup"] = i == 0, ["nillable"] = true, ["picklistValues"] = new JArray() })) };
		}

		public static int Main(string[] args)
		{
			int port = args.Length > 1 ? int.Parse(args[1]) : 0;
			string setting;
			switch (args.Length > 0 ? args[0] : "")
			{
				case "sdata":
					setting = new SDataServer(new JObject { ["ResourceTypes"] = new JArray(
						Resource("account", "accounts", null, "AccountName", "Type", "MainPhone"),
						Resource("contact", "contacts", "Account", "FirstName", "LastName", "Email"),
						Resource("address", "addresses", null, "EntityId", "Address1", "City", "PostalCode")) }.ToString(),
						int.MaxValue, Timeout.Infinite, port).Server;
					Console.WriteLine("SalesLogix SData, server name (servername): " + setting);
					break;
				case "sagecrm":
					setting = new SageCRMServer(new Dictionary<string, string[]>
					{
						["company"] = new[] { "Comp_CompanyId", "Comp_Name" },
						["person"] = new[] { "Pers_PersonId", "Pers_CompanyId", "Pers_FirstName", "Pers_LastName", "Pers_Title" },
						["address"] = new[] { "Addr_AddressId", "Addr_Address1", "Addr_City", "Addr_PostCode", "Addr_CreatedBy", "Addr_UpdatedBy" },
						["address_link"] = new[] { "AdLi_AddressLinkId", "AdLi_AddressId", "AdLi_CompanyID", "AdLi_PersonID", "AdLi_Type" },
						["phone"] = new[] { "Phon_PhoneId", "Phon_CompanyID", "Phon_PersonID", "Phon_Type", "Phon_Number" },
						["email"] = new[] { "Emai_EmailId", "Emai_CompanyID", "Emai_PersonID", "Emai_Type", "Emai_EmailAddress" },
					}, int.MaxValue, Timeout.Infinite, port).Wsdl;
					Console.WriteLine("Sage CRM web service, URL (serverName): " + setting);
					break;
				case "sfdc":
					setting = new SfdcServer(int.MaxValue, Timeout.Infinite, port, new[] {
						Describe("Account", "001", "Id", "Name", "Industry", "Phone"),
						Describe("Contact", "003", "Id", "FirstName", "LastName", "Email", "AccountId") }).Url;
					Console.WriteLine("Salesforce, login URL (serverName): " + setting + "  login admin, password pw, security token TOK");
					break;
				case "hubspot":
					setting = new HubspotServer(int.MaxValue, Timeout.Infinite, port).Url;
					Console.WriteLine("HubSpot, API address (serverName): " + setting + "  OAuth code hs-code");
					break;
				default:
					Console.Error.WriteLine("usage: mono CrmServers.exe sdata|sagecrm|sfdc|hubspot [port]");
					return 2;
			}
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
