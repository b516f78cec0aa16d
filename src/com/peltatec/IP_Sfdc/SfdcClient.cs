using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NetCoreForce.Client;
using NetCoreForce.Client.Models;
using com.peltatec.IP_Sfdc.Models;

namespace com.peltatec.IP_Sfdc
{
    /// <summary>
    /// Salesforce REST client under SfdcAdapter: OAuth token from the login host, then the data
    /// API (newest version the org offers) at the token's instance URL. A refused call throws
    /// ForceAuthException with the service's error code and message.
    /// </summary>
    public class SfdcClient : IDisposable
    {
        public const string URL_LOGIN = "https://login.salesforce.com";
        public const string URL_SANDBOX = "https://test.salesforce.com";

        private string m_consumerKey;
        private string m_consumerSecret;
        private string m_loginUrl;
        private HttpClient m_http = new HttpClient();
        private AuthToken m_token;
        private string m_apiPath;       // e.g. /services/data/v59.0

        /// <summary>
        /// loginUrl: the login host; when empty, Salesforce's own (or its sandbox's).
        /// </summary>
        public SfdcClient(string consumerKey, string consumerSecret, bool useSandbox, string loginUrl = null)
        {
            m_consumerKey = consumerKey;
            m_consumerSecret = consumerSecret;
            m_loginUrl = !String.IsNullOrEmpty(loginUrl) ? loginUrl.TrimEnd('/') : (useSandbox ? URL_SANDBOX : URL_LOGIN);
        }

        public void Dispose()
        {
            m_http.Dispose();
        }

        /// <summary>
        /// pwd is the password with the security token appended.
        /// </summary>
        public async Task LoginUserPW(string userName, string pwd)
        {
            AuthToken token = await RequestToken(new Dictionary<string, string> {
                { "grant_type", "password" }, { "client_id", m_consumerKey }, { "client_secret", m_consumerSecret },
                { "username", userName }, { "password", pwd } }).ConfigureAwait(false);
            await LoginWithToken(token).ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the token for every later call; the versions read here check it and pick the API
        /// version.
        /// </summary>
        public async Task LoginWithToken(AuthToken token)
        {
            m_token = token;
            List<ApiVersion> versions = await GetVersions().ConfigureAwait(false);
            m_apiPath = versions.Last().Url;
        }

        public Task<AuthToken> GetToken(string redirectUrl, string code)
        {
            return RequestToken(new Dictionary<string, string> {
                { "grant_type", "authorization_code" }, { "client_id", m_consumerKey }, { "client_secret", m_consumerSecret },
                { "redirect_uri", redirectUrl }, { "code", code } });
        }

        public async Task<List<ApiVersion>> GetVersions()
        {
            List<SalesforceVersion> versions = await Send<List<SalesforceVersion>>(HttpMethod.Get, "/services/data", null).ConfigureAwait(false);
            return versions.Select(v => new ApiVersion(v)).ToList();
        }

        /// <summary>
        /// The org id is the next to last part of the token's identity URL (.../id/{org}/{user}).
        /// </summary>
        public Task<string> GetOrgId()
        {
            string[] parts = m_token.Id.Split('/');
            return Task.FromResult(parts[parts.Length - 2]);
        }

        public async Task<List<SfdcEntityGlobalMetadata>> GetAllEntities()
        {
            DescribeGlobalResult<SObjectDescribeBasic> res =
                await Send<DescribeGlobalResult<SObjectDescribeBasic>>(HttpMethod.Get, m_apiPath + "/sobjects", null).ConfigureAwait(false);
            return res.SObjects.Select(so => new SfdcEntityGlobalMetadata(so)).ToList();
        }

        public async Task<SfdcEntityMetadata> GetEntitySchema(string entityName)
        {
            SObjectDescribeFull so = await Send<SObjectDescribeFull>(HttpMethod.Get, m_apiPath + "/sobjects/" + entityName + "/describe", null).ConfigureAwait(false);
            return new SfdcEntityMetadata(so);
        }

        /// <summary>
        /// All pages are read (nextRecordsUrl) and returned as one result; allRows also returns
        /// deleted and archived records.
        /// </summary>
        public async Task<IPQueryResult<QueryRecord>> Query(string soql, bool allRows)
        {
            IPQueryResult<QueryRecord> res = new IPQueryResult<QueryRecord>() { Records = new List<QueryRecord>(), Done = true };
            string path = m_apiPath + (allRows ? "/queryAll?q=" : "/query?q=") + Uri.EscapeDataString(soql);
            while (path != null)
            {
                IPQueryResult<QueryRecordSerializer> page = await Send<IPQueryResult<QueryRecordSerializer>>(HttpMethod.Get, path, null).ConfigureAwait(false);
                res.TotalSize = page.TotalSize;
                res.Records.AddRange(page.Records.Select(r => r.ConvertToQueryRecord()));
                path = page.Done ? null : page.NextRecordsUrl;
            }
            return res;
        }

        public Task<SfdcOpResponse> Insert(string tableName, SfdcRecordSerializer rec)
        {
            return Send<SfdcOpResponse>(HttpMethod.Post, m_apiPath + "/sobjects/" + tableName + "/", rec);
        }

        /// <summary>
        /// The service answers an update or delete with no content; success is then reported here.
        /// </summary>
        public async Task<SfdcOpResponse> Update(string tableName, string id, SfdcRecordSerializer rec)
        {
            await Send<object>(new HttpMethod("PATCH"), m_apiPath + "/sobjects/" + tableName + "/" + id, rec).ConfigureAwait(false);
            return new SfdcOpResponse() { Id = id, Success = true };
        }

        public async Task<SfdcOpResponse> Delete(string tableName, string id)
        {
            await Send<object>(HttpMethod.Delete, m_apiPath + "/sobjects/" + tableName + "/" + id, null).ConfigureAwait(false);
            return new SfdcOpResponse() { Id = id, Success = true };
        }

        private async Task<AuthToken> RequestToken(Dictionary<string, string> form)
        {
            using (HttpResponseMessage resp = await m_http.PostAsync(m_loginUrl + "/services/oauth2/token", new FormUrlEncodedContent(form)).ConfigureAwait(false))
            {
                string text = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!resp.IsSuccessStatusCode)
                {
                    AuthErrorResponse err = ReadError<AuthErrorResponse>(text);
                    throw new ForceAuthException(err?.Error ?? ((int)resp.StatusCode).ToString(), err?.ErrorDescription ?? resp.ReasonPhrase);
                }
                return JsonConvert.DeserializeObject<AuthToken>(text);
            }
        }

        /// <summary>
        /// A call to the instance with the token; the reply is read as T (default for no content).
        /// </summary>
        private async Task<T> Send<T>(HttpMethod method, string path, object body)
        {
            HttpRequestMessage req = new HttpRequestMessage(method, m_token.InstanceUrl.TrimEnd('/') + path);
            req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", m_token.AccessToken);
            if (body != null)
                req.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using (HttpResponseMessage resp = await m_http.SendAsync(req).ConfigureAwait(false))
            {
                string text = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!resp.IsSuccessStatusCode)
                {
                    ErrorResponses errs = ReadError<ErrorResponses>(text);
                    if (errs != null && errs.Count > 0)
                        throw new ForceAuthException(errs[0].ErrorCode, errs[0].Message);
                    throw new ForceAuthException(((int)resp.StatusCode).ToString(), resp.ReasonPhrase);
                }
                return String.IsNullOrEmpty(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);
            }
        }

        private static T ReadError<T>(string text) where T : class
        {
            try
            {   return JsonConvert.DeserializeObject<T>(text);
            }
            catch (JsonException)
            {   return null;
            }
        }
    }
}
