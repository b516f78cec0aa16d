/*
 * Reads HubSpot portal data into the inaport record types and writes contact changes back, using
 * one HttpClient that every adapter instance shares. Every request goes through Send, which
 * authorizes it (running CheckToken first when a token object was given) and sends any body as
 * JSON. Check then reads the reply and turns a non-success status into an exception, and Get joins
 * the two with JSON decoding. The list, contact and engagement reads loop page by page until the
 * service reports no more, so each returns everything at once. ToRows and ToRecords map contacts
 * through Value to plain string rows or to schema records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using com.peltatec.IP_Hubspot.Models;
using com.peltatec.inaport.db;
using com.peltatec.inaport.profile;

namespace com.peltatec.IP_Hubspot
{
    /// <summary>
    /// HubSpot REST client for HSPhysDB: contacts, contact lists, owners and engagements. With an
    /// OAuth token the calls carry its access token, which is fetched for the code (or renewed with
    /// the refresh token) when missing or expired, in the same token object; without one the API
    /// key goes in the query. A refused read throws HubspotException.
    /// </summary>
    public class Hubspot_Adapter
    {
        /// <summary>
        /// Held by reference and changed in place by CheckToken, so a renewed access and refresh
        /// token reach whoever else holds this object; null selects API-key mode.
        /// </summary>
        private HSOAuthToken m_token;
        /// <summary>
        /// Used only when m_token is null; a null key is sent as an empty hapikey value.
        /// </summary>
        private string m_apiKey;
        private string m_baseUrl;
        /// <summary>
        /// Static, so all adapters share it; authorization is set on each request message and never
        /// on this client.
        /// </summary>
        private static HttpClient m_http = new HttpClient();

        public Hubspot_Adapter(HSOAuthToken token, string apiKey, string baseUrl = "https://api.hubapi.com")
        {
            m_token = token;
            m_apiKey = apiKey;
            m_baseUrl = baseUrl.TrimEnd('/');
        }

        // ---------------- schemas ----------------

        /// <summary>
        /// Every contact (and so every list) has the portal's contact properties, after the
        /// contact id vid; listName does not change it. Numbers and booleans keep their type,
        /// everything else (dates as HubSpot's millisecond stamps) is text.
        /// </summary>
        public async Task<ITRecordSchema> GetContactSchemaAsync(string listName)
        {
            List<ContactProperty> props = await Get<List<ContactProperty>>("/properties/v1/contacts/properties").ConfigureAwait(false);
            ITRecordSchema rs = new ITRecordSchema();
            // The id field takes position 0, so the properties are numbered from 1 in the order
            // HubSpot returns them.
            rs.addFieldSchema(new ITFieldSchema(0, 0, "Contact Id", "vid", DBEnums.DataType.INT32, 0));
            int fpos = 1;
            foreach (ContactProperty p in props)
            {
                // Only the exact type strings "number" and "bool" are matched; any other value,
                // null included, maps to VARWCHAR.
                DBEnums.DataType t = p.Type == "number" ? DBEnums.DataType.DOUBLE
                                   : p.Type == "bool" ? DBEnums.DataType.BOOLEAN : DBEnums.DataType.VARWCHAR;
                rs.addFieldSchema(new ITFieldSchema(fpos, fpos, p.Label, p.Name, t, 0));
                fpos++;
            }
            return rs;
        }

        public Task<ITRecordSchema> GetEngagementSchemaAsync()
        {
            ITRecordSchema rs = new ITRecordSchema();
            // These names are the keys GetAllEngagementsAsync puts in its value dictionary; a name
            // that differs there reads as null.
            string[] names = { "id", "type", "ownerId", "active", "createdAt", "lastUpdated", "contactIds", "companyIds", "dealIds", "body", "durationMilliseconds" };
            for (int i = 0; i < names.Length; i++)
                rs.addFieldSchema(new ITFieldSchema(i, i, names[i], names[i],
                    names[i] == "createdAt" || names[i] == "lastUpdated" ? DBEnums.DataType.DATETIME : DBEnums.DataType.VARWCHAR, 0));
            // Nothing is fetched, so the schema comes back as an already completed task.
            return Task.FromResult(rs);
        }

        // ---------------- reads ----------------

        public async Task<List<ContactList>> GetAllContactListsAsync()
        {
            List<ContactList> lists = new List<ContactList>();
            ContactListQueryResponse page = null;
            do
            {
                // The first request has no offset; each later one continues from the Offset of the
                // page before, 250 lists at a time, until HasMore is false.
                page = await Get<ContactListQueryResponse>("/contacts/v1/lists?count=250" + (page == null ? "" : "&offset=" + page.Offset)).ConfigureAwait(false);
                lists.AddRange(page.Lists);
            } while (page.HasMore);
            return lists;
        }

        public Task<List<Owner>> GetAllOwnersAsync()
        {
            // Owners come back in a single response; no paging is done.
            return Get<List<Owner>>("/owners/v2/owners");
        }

        /// <summary>
        /// All contacts, or those the search term finds (in email, names, phone and company), with
        /// the properties named.
        /// </summary>
        public Task<List<Contact>> GetContactsAsync(List<string> recFields, string searchTerm = null)
        {
            // A null or empty term reads every contact; otherwise the term is escaped into the
            // query, e.g. "a b" becomes q=a%20b.
            if (String.IsNullOrEmpty(searchTerm))
                return ReadContacts("/contacts/v1/lists/all/contacts/all", recFields);
            return ReadContacts("/contacts/v1/search/query?q=" + Uri.EscapeDataString(searchTerm), recFields);
        }

        public async Task<List<ITRecord>> GetContactsAsync(ITRecordSchema schema, string searchTerm)
        {
            // The schema's program field names become the requested properties, and the same
            // schema then maps each contact to a record.
            return ToRecords(await GetContactsAsync(FieldNames(schema), searchTerm).ConfigureAwait(false), schema);
        }

        public async Task<List<ITRecord>> GetContactsInListAsync(int listId, ITRecordSchema schema)
        {
            return ToRecords(await ReadContacts("/contacts/v1/lists/" + listId + "/contacts/all", FieldNames(schema)).ConfigureAwait(false), schema);
        }

        /// <summary>
        /// Rows of the named fields' values (vid for "vid", null for a property the contact lacks)
        /// of all contacts, or of the list named tableName.
        /// </summary>
        public async Task<List<List<string>>> GetAllContactsAsync(string tableName, List<string> fields)
        {
            List<Contact> contacts;
            // The name AllContacts, in any letter case, means every contact rather than a list.
            if (tableName.Equals("AllContacts", StringComparison.InvariantCultureIgnoreCase))
                contacts = await GetContactsAsync(fields).ConfigureAwait(false);
            else
            {
                // All lists are read to find the first whose name matches in any case; First
                // throws when none matches, so an unknown table name fails before any contact is
                // read.
                ContactList list = (await GetAllContactListsAsync().ConfigureAwait(false))
                    .First(l => l.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));
                contacts = await ReadContacts("/contacts/v1/lists/" + list.ListId + "/contacts/all", fields).ConfigureAwait(false);
            }
            return ToRows(contacts, fields);
        }

        public async Task<List<List<string>>> SearchContactsAsync(string searchTerm, List<string> fields)
        {
            return ToRows(await GetContactsAsync(fields, searchTerm).ConfigureAwait(false), fields);
        }

        public async Task<List<ITRecord>> GetAllEngagementsAsync(ITRecordSchema schema)
        {
            List<ITRecord> recs = new List<ITRecord>();
            EngagementQueryResponse page = null;
            do
            {
                // Same paging as the list read: 250 per page, continuing from the previous page's
                // Offset.
                page = await Get<EngagementQueryResponse>("/engagements/v1/engagements/paged?limit=250" + (page == null ? "" : "&offset=" + page.Offset)).ConfigureAwait(false);
                foreach (Engagement e in page.Engagements)
                {
                    // The keys match GetEngagementSchemaAsync's names; the ?. on Associations and
                    // Metadata leaves those entries null when that part is absent, and the two
                    // dates go in as CreatedAtDT and UpdatedAtDT give them.
                    Dictionary<string, object> vals = new Dictionary<string, object> {
                        { "id", e.Header.Id.ToString() }, { "type", e.Header.EngagementType }, { "ownerId", e.Header.OwnerId.ToString() },
                        { "active", e.Header.IsActive.ToString() }, { "createdAt", e.Header.CreatedAtDT }, { "lastUpdated", e.Header.UpdatedAtDT },
                        { "contactIds", Join(e.Associations?.ContactIds) }, { "companyIds", Join(e.Associations?.CompanyIds) },
                        { "dealIds", Join(e.Associations?.DealIds) }, { "body", e.Metadata?.Body },
                        { "durationMilliseconds", e.Metadata?.DurationMilliseconds.ToString() } };
                    ITRecord rec = new ITRecord(schema);
                    // A schema field whose program name is not a key gets null, so the schema may
                    // hold a subset of these fields or extra ones.
                    foreach (ITFieldSchema fs in schema)
                        rec.addField(fs.getFieldId(), vals.ContainsKey(fs.getProgFieldName()) ? vals[fs.getProgFieldName()] : null, fs);
                    recs.Add(rec);
                }
            } while (page.HasMore);
            return recs;
        }

        // ---------------- writes ----------------

        /// <summary>
        /// Creates the contact from the record's properties; returns the new contact's id (vid).
        /// </summary>
        public async Task<int> CreateContact(HSRecord rec)
        {
            // The body is {"properties": ...} holding whatever GetPropertyVals returns, serialized
            // by Send.
            HttpResponseMessage resp = await Send(HttpMethod.Post, "/contacts/v1/contact", new { properties = rec.GetPropertyVals() }).ConfigureAwait(false);
            // Check throws on a refused create, so a returned vid comes from a successful reply.
            return JsonConvert.DeserializeObject<Contact>(await Check(resp).ConfigureAwait(false)).Vid;
        }

        /// <summary>
        /// Updates the properties of the contact whose id is the record's vid; returns the HTTP
        /// status (204 when done).
        /// </summary>
        public async Task<int> UpdateContact(HSRecord rec)
        {
            // The vid field's Value goes into the path as it stands; the reply is not passed to
            // Check, so a refusal comes back as its status code, not as an exception.
            HttpResponseMessage resp = await Send(HttpMethod.Post, "/contacts/v1/contact/vid/" + rec.Fields["vid"].Value + "/profile",
                new { properties = rec.GetPropertyVals() }).ConfigureAwait(false);
            return (int)resp.StatusCode;
        }

        /// <summary>
        /// Adds the contact given by id or else by email to a static list; returns the HTTP status.
        /// </summary>
        public async Task<int> AddContactToList(int? vid, string email, int listId)
        {
            object body = vid != null ? (object)new { vids = new[] { vid.Value } } : new { emails = new[] { email } };
            HttpResponseMessage resp = await Send(HttpMethod.Post, "/contacts/v1/lists/" + listId + "/add", body).ConfigureAwait(false);
            // Unlike UpdateContact, a refusal throws here, so only success statuses are returned.
            await Check(resp).ConfigureAwait(false);
            return (int)resp.StatusCode;
        }

        public async Task<int> DelContactFromList(int vid, int listId)
        {
            // Same form as the add call, but always by id.
            HttpResponseMessage resp = await Send(HttpMethod.Post, "/contacts/v1/lists/" + listId + "/remove", new { vids = new[] { vid } }).ConfigureAwait(false);
            await Check(resp).ConfigureAwait(false);
            return (int)resp.StatusCode;
        }

        // ---------------- helpers ----------------

        /// <summary>A property of the contact property list (only what the schema needs).</summary>
        private class ContactProperty
        {
            [JsonProperty("name")]
            public string Name { get; set; }
            [JsonProperty("label")]
            public string Label { get; set; }
            [JsonProperty("type")]
            public string Type { get; set; }
        }

        private async Task<List<Contact>> ReadContacts(string path, List<string> fields)
        {
            // vid is not a HubSpot property and * is skipped; every other name adds one escaped
            // &property=, e.g. ["vid","email"] gives "&property=email".
            string props = String.Concat(fields.Where(f => f != "vid" && f != "*").Select(f => "&property=" + Uri.EscapeDataString(f)));
            // The search path already holds ?q=, so the count follows an &; the list paths get a
            // ?.
            string sep = path.Contains("?") ? "&" : "?";
            List<Contact> contacts = new List<Contact>();
            ContactQueryResponse page = null;
            do
            {
                // Search pages continue from offset, the all-contacts and list pages from
                // vidOffset; the first request sends neither.
                string from = page == null ? "" : path.Contains("/search/") ? "&offset=" + page.Offset : "&vidOffset=" + page.VidOffset;
                // 100 contacts per page, with the same properties on every page.
                page = await Get<ContactQueryResponse>(path + sep + "count=100" + props + from).ConfigureAwait(false);
                contacts.AddRange(page.Contacts);
            } while (page.HasMore);
            return contacts;
        }

        private static List<string> FieldNames(ITRecordSchema schema)
        {
            List<string> names = new List<string>();
            foreach (ITFieldSchema fs in schema)
                names.Add(fs.getProgFieldName());
            return names;
        }

        private static string Value(Contact c, string field)
        {
            // vid is read from the contact itself, since it is not among its properties; a missing
            // property or Properties dictionary yields null.
            if (field == "vid")
                return c.Vid.ToString();
            Property p;
            return c.Properties != null && c.Properties.TryGetValue(field, out p) ? p.Value : null;
        }

        private static List<List<string>> ToRows(List<Contact> contacts, List<string> fields)
        {
            // One inner list per contact, in the order of fields, so the columns line up with the
            // names asked for.
            return contacts.Select(c => fields.Select(f => Value(c, f)).ToList()).ToList();
        }

        private static List<ITRecord> ToRecords(List<Contact> contacts, ITRecordSchema schema)
        {
            List<ITRecord> recs = new List<ITRecord>();
            foreach (Contact c in contacts)
            {
                ITRecord rec = new ITRecord(schema);
                foreach (ITFieldSchema fs in schema)
                    rec.addField(fs.getFieldId(), Value(c, fs.getProgFieldName()), fs);
                recs.Add(rec);
            }
            return recs;
        }

        private static string Join(int[] ids)
        {
            // Null stays null rather than becoming "", and e.g. [3,7] gives "3,7".
            return ids == null ? null : String.Join(",", ids);
        }

        private async Task<T> Get<T>(string path)
        {
            HttpResponseMessage resp = await Send(HttpMethod.Get, path, null).ConfigureAwait(false);
            // Check runs before decoding, so a refused call throws instead of its error body being
            // decoded as T.
            return JsonConvert.DeserializeObject<T>(await Check(resp).ConfigureAwait(false));
        }

        /// <summary>The reply text; a refused call throws HubspotException.</summary>
        private static async Task<string> Check(HttpResponseMessage resp)
        {
            // The body is read first so it can serve both as the result and as the error text.
            string text = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!resp.IsSuccessStatusCode)
            {
                ErrorResponse err = null;
                // The error body may not be JSON; then err stays null and the raw text becomes the
                // message.
                try { err = JsonConvert.DeserializeObject<ErrorResponse>(text); }
                catch (JsonException) { }
                // e.g. a 404 gives "Error code: NotFound  Message: " followed by the service's
                // message or the raw body.
                throw new HubspotException("Error code: " + resp.StatusCode + "  Message: " + (err?.Message ?? text));
            }
            return text;
        }

        private async Task<HttpResponseMessage> Send(HttpMethod method, string path, object body)
        {
            string url = m_baseUrl + path;
            HttpRequestMessage req;
            // CheckToken runs before every token-authorized request, so an expired token is
            // renewed just before use; without a token the key is appended after ? or &, depending
            // on whether the path already has a query.
            if (m_token != null)
            {
                await CheckToken().ConfigureAwait(false);
                req = new HttpRequestMessage(method, url);
                req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", m_token.AccessToken);
            }
            else
                req = new HttpRequestMessage(method, url + (path.Contains("?") ? "&" : "?") + "hapikey=" + Uri.EscapeDataString(m_apiKey ?? ""));
            if (body != null)
                req.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            // The response is returned undisposed, and the caller reads its content through Check.
            return await m_http.SendAsync(req).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets an access token for the code, or renews it with the refresh token, when there is
        /// none or it has expired.
        /// </summary>
        private async Task CheckToken()
        {
            // Returns early while an access token is set and Expires is still ahead in local time.
            if (!String.IsNullOrEmpty(m_token.AccessToken) && m_token.Expires > DateTime.Now)
                return;
            // client_id and the refresh grant type come from the OAuthRefreshRequest object's own
            // values; only its refresh_token is set here.
            OAuthRefreshRequest refresh = new OAuthRefreshRequest() { refresh_token = m_token.RefreshToken };
            Dictionary<string, string> form = new Dictionary<string, string> { { "client_id", refresh.client_id } };
            // With no refresh token the authorization code is exchanged; once a refresh token
            // exists, it is used instead of the code.
            if (String.IsNullOrEmpty(m_token.RefreshToken))
            {   form.Add("grant_type", "authorization_code");
                form.Add("code", m_token.Code);
            }
            else
            {   form.Add("grant_type", refresh.grant_type);
                form.Add("refresh_token", refresh.refresh_token);
            }
            // Posted with the shared client directly rather than through Send, which would run
            // CheckToken again.
            HttpResponseMessage resp = await m_http.PostAsync(m_baseUrl + "/oauth/v1/token", new FormUrlEncodedContent(form)).ConfigureAwait(false);
            TokenResponse tok = JsonConvert.DeserializeObject<TokenResponse>(await Check(resp).ConfigureAwait(false));
            // Written into the caller's token object, so later calls and the caller both see the
            // new tokens.
            m_token.AccessToken = tok.AccessToken;
            m_token.RefreshToken = tok.RefreshToken;
            // Expires is counted from when the reply is handled, e.g. expires_in 21600 sets it six
            // hours from now.
            m_token.Expires = DateTime.Now.AddSeconds(tok.ExpiresIn);
        }

        /// <summary>
        /// Only the three fields that CheckToken uses are mapped from the token reply.
        /// </summary>
        private class TokenResponse
        {
            [JsonProperty("access_token")]
            public string AccessToken { get; set; }
            [JsonProperty("refresh_token")]
            public string RefreshToken { get; set; }
            [JsonProperty("expires_in")]
            public int ExpiresIn { get; set; }
        }
    }
}
