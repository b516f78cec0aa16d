// Stand-in for a SalesLogix SData web service (SData 2.0 over HTTP and JSON), which can't be had here; records are
// kept in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace InaPort.Tests
{
	/// <summary>
	/// Stand-in for an SData service on 127.0.0.1, records kept in memory: GET $schema (the JSON
	/// given), GET of a collection (startIndex, count, where "Field eq 'value'"), POST (new key
	/// K1, K2, ...), PUT of collection('key'). It serves at most maxRequests requests and stops by
	/// itself after lifetime.
	/// </summary>
	public sealed class SDataServer : LocalServer
	{
		private readonly string m_schema;
		private int m_nextKey = 1;

		/// <summary>Records by collection (plural name), in insertion order.</summary>
		public readonly Dictionary<string, List<JObject>> Data = new Dictionary<string, List<JObject>>();
		/// <summary>"METHOD path?query" of each request served.</summary>
		public readonly List<string> Requests = new List<string>();
		/// <summary>Host and port, as the connector's server name.</summary>
		public readonly string Server;

		public SDataServer(string schemaJson, int maxRequests = 200, int lifetimeMs = 60000, int port = 0)
			: base("/sdata/", "application/json", maxRequests, lifetimeMs, port)
		{
			m_schema = schemaJson;
			Server = Url.Substring("http://".Length);
		}

		protected override string respond(HttpListenerRequest req, out int status)
		{
			try { return answer(req, out status); }
			catch (Exception e) { status = 500; return new JObject { ["$message"] = e.Message }.ToString(); }
		}

		private string answer(HttpListenerRequest req, out int status)
		{
			status = 200;
			// /sdata/app/contract/dataset/resource
			string[] parts = req.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			string resource = Uri.UnescapeDataString(parts[parts.Length - 1]);
			lock (Requests) Requests.Add(req.HttpMethod + " " + resource + req.Url.Query);

			if (resource == "$schema")
				return m_schema;

			string key = null;
			int paren = resource.IndexOf("('");
			if (paren > 0)
			{
				key = resource.Substring(paren + 2, resource.Length - paren - 4).Replace("''", "'");
				resource = resource.Substring(0, paren);
			}
			List<JObject> rows;
			if (!Data.TryGetValue(resource, out rows))
				Data[resource] = rows = new List<JObject>();

			switch (req.HttpMethod)
			{
				case "GET":
					{
						IEnumerable<JObject> found = rows;
						string where = req.QueryString["where"];
						if (!string.IsNullOrEmpty(where))
						{
							string[] w = where.Split(new[] { " eq " }, 2, StringSplitOptions.None);
							string fld = w[0].Trim(), val = w[1].Trim().Trim('\'');
							found = rows.Where(r => r[fld] != null && (string)r[fld] == val);
						}
						List<JObject> all = found.ToList();
						int start = int.Parse(req.QueryString["startIndex"] ?? "1");
						int count = int.Parse(req.QueryString["count"] ?? "100");
						return new JObject
						{
							["$totalResults"] = all.Count,
							["$startIndex"] = start,
							["$resources"] = new JArray(all.Skip(start - 1).Take(count))
						}.ToString();
					}
				case "POST":
					{
						JObject rec = JObject.Parse(new StreamReader(req.InputStream).ReadToEnd());
						rec["$key"] = "K" + m_nextKey++;
						rows.Add(rec);
						status = 201;
						return rec.ToString();
					}
				case "PUT":
					{
						JObject rec = rows.FirstOrDefault(r => (string)r["$key"] == key);
						if (rec == null)
						{
							status = 404;
							return "{}";
						}
						rec.Merge(JObject.Parse(new StreamReader(req.InputStream).ReadToEnd()));
						return rec.ToString();
					}
			}
			status = 405;
			return "{}";
		}
	}
}
