// Stand-in for the Saleslogix.SData.Client library (SData client and its Metadata schema types), which can't
// be had here. Only the members db/sdata/PhysDB_SData.cs calls, written from that caller: requests go over
// HTTP with JSON (SData 2.0 JSON: $resources, $key, $totalResults; format=json), user and password as Basic
// authentication. "$schema" is read as JSON shaped like the Metadata classes below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Saleslogix.SData.Client.Metadata;

namespace Saleslogix.SData.Client
{
	public class SDataParameters
	{
		public string Path { get; set; }
		public int? StartIndex { get; set; }
		public int? Count { get; set; }
		public string Where { get; set; }
		public string Select { get; set; }
	}

	/// <summary>
	/// SDataPayloadOptions has no members in this stub, and Post and Put accept it but never read
	/// it, unlike the library, whose payload options carry settings such as which properties to
	/// include or select in the payload it returns.
	/// </summary>
	public class SDataPayloadOptions
	{
	}

	public interface ISDataResults<T>
	{
		T Content { get; }
	}

	/// <summary>A resource: its key and its properties by name (a missing name reads null).</summary>
	public class SDataResource : Dictionary<string, object>
	{
		public string Key { get; set; }

		public new object this[string name]
		{
			get { object val; return TryGetValue(name, out val) ? val : null; }
			set { base[name] = value; }
		}
	}

	public class SDataCollection<T> : List<T>
	{
		public int? TotalResults { get; set; }
	}

	public class SDataClient
	{
		private class Results<T> : ISDataResults<T>
		{
			public T Content { get; set; }
		}

		public SDataClient(string uri)
		{
			Uri = uri;
		}

		public string Uri { get; private set; }
		public string UserName { get; set; }
		public string Password { get; set; }

		/// <summary>GET of Path: "$schema" gives an SDataSchema, a collection path a page of resources.</summary>
		public ISDataResults<T> Execute<T>(SDataParameters parms)
		{
			var query = new StringBuilder("format=json");
			if (parms.StartIndex != null) query.Append("&startIndex=" + parms.StartIndex);
			if (parms.Count != null) query.Append("&count=" + parms.Count);
			if (!string.IsNullOrEmpty(parms.Where)) query.Append("&where=" + System.Uri.EscapeDataString(parms.Where));
			if (!string.IsNullOrEmpty(parms.Select)) query.Append("&select=" + System.Uri.EscapeDataString(parms.Select));
			string json = send("GET", parms.Path + "?" + query, null);

			object content;
			if (typeof(T) == typeof(SDataCollection<SDataResource>))
			{
				JObject feed = JObject.Parse(json);
				var coll = new SDataCollection<SDataResource>();
				coll.TotalResults = (int?)feed["$totalResults"];
				foreach (JObject entry in (JArray)feed["$resources"] ?? new JArray())
				{
					coll.Add(toResource(entry));
				}
				content = coll;
			}
			else
			{
				content = JsonConvert.DeserializeObject<T>(json);
			}
			return new Results<T> { Content = (T)content };
		}

		/// <summary>Creates a resource in the collection at path; returns it as the server stored it (with its key).</summary>
		public SDataResource Post(SDataResource content, string path, SDataPayloadOptions options)
		{
			return toResource(JObject.Parse(send("POST", path + "?format=json", toJson(content).ToString())));
		}

		/// <summary>Updates the resource of content's key in the collection at path.</summary>
		public SDataResource Put(SDataResource content, string path, SDataPayloadOptions options)
		{
			string url = path + "('" + System.Uri.EscapeDataString(content.Key.Replace("'", "''")) + "')?format=json";
			return toResource(JObject.Parse(send("PUT", url, toJson(content).ToString())));
		}

		private string send(string method, string relUrl, string body)
		{
			var req = (HttpWebRequest)WebRequest.Create(Uri + relUrl);
			req.Method = method;
			req.Accept = "application/json";
			if (UserName != null)
			{
				string cred = Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password));
				req.Headers[HttpRequestHeader.Authorization] = "Basic " + cred;
			}
			if (body != null)
			{
				byte[] data = Encoding.UTF8.GetBytes(body);
				req.ContentType = "application/json";
				req.ContentLength = data.Length;
				using (Stream s = req.GetRequestStream())
				{
					s.Write(data, 0, data.Length);
				}
			}
			using (var resp = (HttpWebResponse)req.GetResponse())
			using (var rd = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
			{
				return rd.ReadToEnd();
			}
		}

		private static SDataResource toResource(JObject obj)
		{
			var res = new SDataResource();
			foreach (JProperty p in obj.Properties())
			{
				if (p.Name == "$key")
					res.Key = (string)p.Value;
				else if (p.Name.StartsWith("$"))
					continue;
				else if (p.Value is JObject)
					res.Add(p.Name, toResource((JObject)p.Value));
				else
					res.Add(p.Name, p.Value.Type == JTokenType.Null ? null : ((JValue)p.Value).Value);
			}
			return res;
		}

		private static JObject toJson(SDataResource res)
		{
			var obj = new JObject();
			if (res.Key != null)
				obj["$key"] = res.Key;
			foreach (KeyValuePair<string, object> p in res)
			{
				obj[p.Key] = p.Value is SDataResource ? toJson((SDataResource)p.Value) : new JValue(p.Value);
			}
			return obj;
		}
	}
}

namespace Saleslogix.SData.Client.Metadata
{
	public enum RelationshipType { Parent, Child, Reference, Association }

	public class SDataSchemaType
	{
		public string Name { get; set; }
		public XmlTypeCode? Code { get; set; }
		public string QualifiedName { get; set; }
		public string SchemaType { get; set; }
	}

	/// <summary>Properties of a resource type; a name that is not there reads null.</summary>
	public class SDataSchemaPropertyCollection<T> : List<T> where T : SDataSchemaProperty
	{
		public T this[string name]
		{
			get { return Find(p => p.Name == name); }
		}
	}

	public abstract class SDataSchemaProperty
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public SDataSchemaType Type { get; set; }
		public bool IsMandatory { get; set; }
		public bool IsNillable { get; set; }
	}

	public class SDataSchemaValueProperty : SDataSchemaProperty
	{
		public int MaxLength { get; set; }
	}

	public class SDataSchemaRelationshipProperty : SDataSchemaProperty
	{
		public RelationshipType Relationship { get; set; }
	}

	public class SDataSchemaResourceType
	{
		public string ElementName { get; set; }
		public string Label { get; set; }
		public string PluralName { get; set; }
		public bool CanGet { get; set; }
		public bool CanPost { get; set; }
		public SDataSchemaPropertyCollection<SDataSchemaValueProperty> ValueProperties { get; set; } = new SDataSchemaPropertyCollection<SDataSchemaValueProperty>();
		public SDataSchemaPropertyCollection<SDataSchemaRelationshipProperty> RelationshipProperties { get; set; } = new SDataSchemaPropertyCollection<SDataSchemaRelationshipProperty>();
	}

	public class SDataSchema
	{
		public List<SDataSchemaResourceType> ResourceTypes { get; set; } = new List<SDataSchemaResourceType>();
	}
}
