// Stand-ins for the Salesforce and HubSpot REST services, which can't be had here (SfdcServer, HubspotServer),
// and the HTTP server on 127.0.0.1 that they and the SData and Sage CRM stand-ins are built on (LocalServer).
// Records are kept in memory only. Program.cs starts one with no limit; the tests start them on a free port, each
// serving at most 200 requests for 60 s.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace InaPort.Tests
{
	/// <summary>
	/// An HTTP stand-in on 127.0.0.1 (the port given, else a free one), listening under the path
	/// given: serves at most maxRequests requests and stops by itself after lifetimeMs.
	/// </summary>
	public abstract class LocalServer : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		private readonly Timer m_stopTimer;
		private readonly string m_contentType;
		private int m_left;
		/// <summary>http://127.0.0.1:port</summary>
		public readonly string Url;

		protected LocalServer(string path, string contentType, int maxRequests, int lifetimeMs, int port)
		{
			m_contentType = contentType;
			m_left = maxRequests;
			var probe = new TcpListener(IPAddress.Loopback, port);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port;
			m_listener.Prefixes.Add(Url + path);
			m_listener.Start();
			new Thread(serve) { IsBackground = true }.Start();
			m_stopTimer = new Timer(_ => Dispose(), null, lifetimeMs, Timeout.Infinite);
		}

		public void Dispose()
		{
			m_stopTimer?.Dispose();
			try { m_listener.Close(); } catch (ObjectDisposedException) { }
		}

		private void serve()
		{
			while (m_left-- > 0)
			{
				HttpListenerContext ctx;
				try { ctx = m_listener.GetContext(); }
				catch (Exception) { return; }
				int status;
				byte[] data = Encoding.UTF8.GetBytes(respond(ctx.Request, out status) ?? "");
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = m_contentType;
				ctx.Response.ContentLength64 = data.Length;
				ctx.Response.OutputStream.Write(data, 0, data.Length);
				ctx.Response.Close();
			}
			Dispose();
		}

		/// <summary>The reply's body to the request, and its status.</summary>
		protected abstract string respond(HttpListenerRequest req, out int status);
	}

	/// <summary>
	/// A REST stand-in: calls without the token it hands out get 401.
	/// </summary>
	public abstract class RestServer : LocalServer
	{
		/// <summary>"METHOD path?query" of each request served.</summary>
		public readonly List<string> Requests = new List<string>();
		protected readonly string Token;

		protected RestServer(string token, int maxRequests = 200, int lifetimeMs = 60000, int port = 0)
			: base("/", "application/json", maxRequests, lifetimeMs, port)
		{
			Token = token;
		}

		protected override string respond(HttpListenerRequest req, out int status)
		{
			string body = new StreamReader(req.InputStream).ReadToEnd();
			string path = req.Url.AbsolutePath;
			lock (Requests) Requests.Add(req.HttpMethod + " " + path + req.Url.Query);
			status = 200;
			try
			{
				if (path.EndsWith("/token"))
					return token(ParseForm(body), out status);
				if (req.Headers["Authorization"] != "Bearer " + Token)
				{
					status = 401;
					return refused("INVALID_SESSION_ID", "Session expired or invalid");
				}
				return answer(req.HttpMethod, path, req.QueryString, body, out status);
			}
			catch (Exception e) { status = 500; return refused("SERVER_ERROR", e.Message); }
		}

		static Dictionary<string, string> ParseForm(string body)
		{
			return body.Split('&').Where(p => p.Contains("=")).Select(p => p.Split(new[] { '=' }, 2))
				.ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
		}

		protected abstract string token(Dictionary<string, string> form, out int status);
		protected abstract string refused(string code, string message);
		protected abstract string answer(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, out int status);
	}

	/// <summary>
	/// Salesforce REST stand-in: password login (user "admin", password + security token
	/// "pw" + "TOK"), one API version, global and object describe of the objects given, SOQL
	/// "select f1, f2 from X" (no where), create, update (PATCH) and delete of records.
	/// </summary>
	public sealed class SfdcServer : RestServer
	{
		private readonly Dictionary<string, JObject> m_describe;
		private int m_nextId = 1;
		/// <summary>Records by object name, in insertion order.</summary>
		public readonly Dictionary<string, List<JObject>> Data = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>describes: object describe JSON (name, createable, updateable, queryable, fields)</summary>
		public SfdcServer(params JObject[] describes) : this(200, 60000, 0, describes) { }

		public SfdcServer(int maxRequests, int lifetimeMs, int port, JObject[] describes) : base("sf-token", maxRequests, lifetimeMs, port)
		{
			m_describe = describes.ToDictionary(d => (string)d["name"], StringComparer.OrdinalIgnoreCase);
			foreach (string name in m_describe.Keys)
				Data[name] = new List<JObject>();
		}

		protected override string token(Dictionary<string, string> form, out int status)
		{
			status = 200;
			if (form["grant_type"] != "password" || form["username"] != "admin" || form["password"] != "pwTOK")
			{
				status = 400;
				return new JObject { ["error"] = "invalid_grant", ["error_description"] = "authentication failure" }.ToString();
			}
			return new JObject { ["id"] = Url + "/id/00Dorg0001/005user0001", ["issued_at"] = "1700000000000",
				["instance_url"] = Url, ["access_token"] = Token, ["signature"] = "sig" }.ToString();
		}

		protected override string refused(string code, string message)
		{
			return new JArray(new JObject { ["errorCode"] = code, ["message"] = message }).ToString();
		}

		protected override string answer(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, out int status)
		{
			status = 200;
			if (path == "/services/data")
				return new JArray(new JObject { ["version"] = "59.0", ["label"] = "Winter '24", ["url"] = "/services/data/v59.0" }).ToString();
			string[] parts = path.Substring("/services/data/v59.0/".Length).Split('/');
			if (parts[0] == "query")
			{
				Match m = Regex.Match(query["q"], @"^select\s+(.+?)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);
				string[] fields = m.Groups[1].Value.Split(',').Select(f => f.Trim()).ToArray();
				JObject desc = m_describe[m.Groups[2].Value];
				var records = new JArray();
				foreach (JObject row in Data[m.Groups[2].Value])
				{
					var rec = new JObject { ["attributes"] = new JObject { ["type"] = desc["name"] } };
					foreach (string f in fields)
					{
						string name = (string)desc["fields"].First(d => string.Equals((string)d["name"], f, StringComparison.OrdinalIgnoreCase))["name"];
						rec[name] = row[name] ?? JValue.CreateNull();
					}
					records.Add(rec);
				}
				return new JObject { ["totalSize"] = records.Count, ["done"] = true, ["records"] = records }.ToString();
			}
			if (parts.Length == 1)
				return new JObject { ["encoding"] = "UTF-8", ["maxBatchSize"] = 200, ["sobjects"] = new JArray(m_describe.Values) }.ToString();
			List<JObject> rows = Data[parts[1]];
			if (parts.Length == 3 && parts[2] == "describe")
				return m_describe[parts[1]].ToString();
			if (method == "POST")
			{
				JObject rec = JObject.Parse(body);
				var unknown = rec.Properties().FirstOrDefault(p => !m_describe[parts[1]]["fields"].Any(d => (string)d["name"] == p.Name));
				if (unknown != null)
				{
					status = 400;
					return refused("INVALID_FIELD", "No such column '" + unknown.Name + "' on sobject of type " + parts[1]);
				}
				rec["Id"] = "001" + (m_nextId++).ToString("D15");
				rows.Add(rec);
				status = 201;
				return new JObject { ["id"] = rec["Id"], ["success"] = true, ["errors"] = new JArray() }.ToString();
			}
			JObject found = rows.FirstOrDefault(r => (string)r["Id"] == parts[2]);
			if (found == null)
			{
				status = 404;
				return refused("NOT_FOUND", "The requested resource does not exist");
			}
			if (method == "PATCH")
				found.Merge(JObject.Parse(body), new JsonMergeSettings { MergeNullValueHandling = MergeNullValueHandling.Merge });
			else
				rows.Remove(found);
			status = 204;
			return "";
		}
	}

	/// <summary>
	/// HubSpot REST stand-in: the OAuth code "hs-code" gets the token; contact properties
	/// (email, firstname, lastname), contact lists (one static list), all contacts and search
	/// (q in any property), create (409 for a known email) and update of a contact by vid, and
	/// adding (by vid or email) and removing (by vid) members of the list.
	/// </summary>
	public sealed class HubspotServer : RestServer
	{
		private int m_nextVid = 101;
		/// <summary>Contacts by vid, properties by name.</summary>
		public readonly SortedDictionary<int, Dictionary<string, string>> Contacts = new SortedDictionary<int, Dictionary<string, string>>();
		/// <summary>The vids of the one list's members.</summary>
		public readonly SortedSet<int> Newsletter = new SortedSet<int>();

		public HubspotServer(int maxRequests = 200, int lifetimeMs = 60000, int port = 0) : base("hs-token", maxRequests, lifetimeMs, port) { }

		public int Add(Dictionary<string, string> props)
		{
			int vid = m_nextVid++;
			Contacts[vid] = props;
			return vid;
		}

		protected override string token(Dictionary<string, string> form, out int status)
		{
			status = 200;
			if (form["grant_type"] != "authorization_code" || form["code"] != "hs-code")
			{
				status = 400;
				return refused("BAD_AUTH_CODE", "missing or unknown auth code");
			}
			return new JObject { ["access_token"] = Token, ["refresh_token"] = "hs-refresh", ["expires_in"] = 21600 }.ToString();
		}

		protected override string refused(string code, string message)
		{
			return new JObject { ["status"] = "error", ["error"] = code, ["message"] = message }.ToString();
		}

		JObject contact(int vid, string[] props)
		{
			var p = new JObject();
			foreach (var kv in Contacts[vid].Where(kv => props.Contains(kv.Key)))
				p[kv.Key] = new JObject { ["value"] = kv.Value };
			return new JObject { ["vid"] = vid, ["properties"] = p };
		}

		protected override string answer(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, out int status)
		{
			status = 200;
			string[] props = query.GetValues("property") ?? new string[0];
			if (path == "/properties/v1/contacts/properties")
				return new JArray(new[] { "email", "firstname", "lastname" }.Select(n => new JObject { ["name"] = n, ["label"] = n, ["type"] = "string" })).ToString();
			if (path == "/contacts/v1/lists")
				return new JObject { ["lists"] = new JArray(new JObject { ["listId"] = 1, ["name"] = "Newsletter", ["dynamic"] = false, ["deleted"] = false }),
					["has-more"] = false, ["offset"] = 1 }.ToString();
			if (path == "/contacts/v1/lists/all/contacts/all" || path == "/contacts/v1/search/query")
			{
				string q = query["q"];
				var found = Contacts.Keys.Where(v => q == null || Contacts[v].Values.Any(val => val != null && val.Contains(q)));
				return new JObject { ["contacts"] = new JArray(found.Select(v => contact(v, props))), ["has-more"] = false, ["vid-offset"] = 0, ["offset"] = 0 }.ToString();
			}
			Match list = Regex.Match(path, @"^/contacts/v1/lists/1/(add|remove)$");
			if (method == "POST" && list.Success)
			{
				JObject req = JObject.Parse(body);
				var vids = (req["vids"] ?? new JArray()).Select(v => (int)v).Concat((req["emails"] ?? new JArray())
					.SelectMany(e => Contacts.Keys.Where(v => Contacts[v].ContainsKey("email") && Contacts[v]["email"] == (string)e))).ToList();
				foreach (int vid in vids)
					if (list.Groups[1].Value == "add") Newsletter.Add(vid); else Newsletter.Remove(vid);
				return new JObject { ["updated"] = new JArray(vids) }.ToString();
			}
			if (method == "POST")
			{
				var set = JObject.Parse(body)["properties"].ToDictionary(p => (string)p["property"], p => (string)p["value"]);
				Match m = Regex.Match(path, @"^/contacts/v1/contact/vid/(\d+)/profile$");
				if (m.Success)
				{
					int vid = int.Parse(m.Groups[1].Value);
					if (!Contacts.ContainsKey(vid))
					{
						status = 404;
						return refused("NOT_FOUND", "contact does not exist");
					}
					foreach (var kv in set)
						Contacts[vid][kv.Key] = kv.Value;
					status = 204;
					return "";
				}
				if (path == "/contacts/v1/contact")
				{
					if (Contacts.Values.Any(c => c.ContainsKey("email") && set.ContainsKey("email") && c["email"] == set["email"]))
					{
						status = 409;
						return refused("CONTACT_EXISTS", "Contact already exists");
					}
					return contact(Add(set), set.Keys.ToArray()).ToString();
				}
			}
			status = 404;
			return refused("NOT_FOUND", path);
		}
	}
}
