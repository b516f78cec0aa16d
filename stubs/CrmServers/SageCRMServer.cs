// Stand-in for the Sage CRM SOAP web service (eware.dll/webservice), which can't be had here; records are kept
// in memory only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace InaPort.Tests
{
	/// <summary>
	/// Stand-in for the Sage CRM SOAP web service on 127.0.0.1, records kept in memory: logon,
	/// logoff, getmetadata (the fields given per entity, the first being the id), queryrecord
	/// (queryString "F = 'v' AND ..."), addrecord (new ids 1, 2, ... across entities), updaterecord
	/// (by the id field), addresource. It serves at most maxRequests requests and stops by itself
	/// after lifetime.
	/// </summary>
	public sealed class SageCRMServer : LocalServer
	{
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly XNamespace T = "http://tempuri.org/type";

		private readonly Dictionary<string, string[]> m_fields;
		private int m_nextId = 1;

		/// <summary>Rows by entity (lower case), in insertion order.</summary>
		public readonly Dictionary<string, List<Dictionary<string, string>>> Data = new Dictionary<string, List<Dictionary<string, string>>>();
		/// <summary>"operation entity" of each call served.</summary>
		public readonly List<string> Calls = new List<string>();
		/// <summary>The service URL, as the connector's URL.</summary>
		public readonly string Wsdl;

		public SageCRMServer(Dictionary<string, string[]> fields, int maxRequests = 200, int lifetimeMs = 60000, int port = 0)
			: base("/crm/", "text/xml; charset=utf-8", maxRequests, lifetimeMs, port)
		{
			m_fields = fields;
			Wsdl = Url + "/crm/eware.dll/webservice/webservice.wsdl";
		}

		/// <summary>Adds a row as if it were in the CRM already; returns its id.</summary>
		public string Add(string entity, params string[] nameVals)
		{
			var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < nameVals.Length; i += 2)
				row[nameVals[i]] = nameVals[i + 1];
			return insert(entity, row);
		}

		public List<Dictionary<string, string>> Rows(string entity)
		{
			List<Dictionary<string, string>> rows;
			if (!Data.TryGetValue(entity.ToLower(), out rows))
				Data[entity.ToLower()] = rows = new List<Dictionary<string, string>>();
			return rows;
		}

		private string insert(string entity, Dictionary<string, string> row)
		{
			string id = (m_nextId++).ToString();
			row[m_fields[entity.ToLower()][0]] = id;
			Rows(entity).Add(row);
			return id;
		}

		protected override string respond(HttpListenerRequest req, out int status)
		{
			status = 200;
			XElement result;
			string op = "?";
			try
			{
				XElement call = XDocument.Load(req.InputStream).Root.Element(Soap + "Body").Elements().First();
				op = call.Name.LocalName;
				result = answer(op, call);
			}
			catch (Exception e)
			{
				status = 500;
				result = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
			}
			XElement body = status == 200 ? new XElement(T + (op + "Response"), result) : result;
			return new XDocument(new XElement(Soap + "Envelope",
				new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString();
		}

		private XElement answer(string op, XElement call)
		{
			Func<string, string> arg = n => (string)call.Element(T + n);
			string entity = (arg("entityname") ?? "").ToLower();
			lock (Calls) Calls.Add((op + " " + entity).Trim());
			switch (op)
			{
				case "logon":
					return new XElement(T + "result", new XElement(T + "sessionid", "S-" + arg("username")));
				case "logoff":
				case "addresource":
					return new XElement(T + "result", new XElement(T + "success", true));
				case "getmetadata":
					return new XElement(T + "result", m_fields[entity].Select(f =>
						new XElement(T + "records", new XElement(T + "name", f), new XElement(T + "type", "string"))));
				case "queryrecord":
					{
						string[] fields = arg("fieldlist").Split(',');
						var conds = (arg("queryString") ?? "").Split(new[] { " AND " }, StringSplitOptions.RemoveEmptyEntries)
							.Select(c => c.Split(new[] { '=' }, 2)).Select(c => new { f = c[0].Trim(), v = c[1].Trim().Trim('\'') });
						var found = Rows(entity).Where(r => conds.All(c => r.ContainsKey(c.f) && r[c.f] == c.v));
						return new XElement(T + "result", found.Select(r => record(entity, r, fields)));
					}
				case "addrecord":
					{
						var added = new List<XElement>();
						foreach (XElement rec in call.Elements(T + "records"))
						{
							var row = fieldsOf(rec);
							insert(entity, row);
							added.Add(record(entity, row, row.Keys));
						}
						return new XElement(T + "result", added);
					}
				case "updaterecord":
					{
						string idFld = m_fields[entity][0];
						foreach (XElement rec in call.Elements(T + "records"))
						{
							var upd = fieldsOf(rec);
							var row = Rows(entity).First(r => r[idFld] == upd[idFld]);
							foreach (var kv in upd)
								row[kv.Key] = kv.Value;
						}
						return new XElement(T + "result", new XElement(T + "updatesuccess", true));
					}
			}
			throw new InvalidOperationException("no operation " + op);
		}

		private static Dictionary<string, string> fieldsOf(XElement rec)
		{
			var row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (XElement f in rec.Elements(T + "records"))
				row[(string)f.Element(T + "name")] = (string)f.Element(T + "value");
			return row;
		}

		private static XElement record(string entity, Dictionary<string, string> row, IEnumerable<string> fields)
		{
			return new XElement(T + "records", new XElement(T + "entityname", entity),
				fields.Where(row.ContainsKey).Select(f => new XElement(T + "records",
					new XElement(T + "name", f), row[f] == null ? null : new XElement(T + "value", row[f]), new XElement(T + "type", "string"))));
		}
	}
}
