/*
 * Wraps an SfdcClient built from consumer credentials and exposes asynchronous login, metadata and
 * record operations over it. Query rewrites the SOQL text before sending it: it turns a trailing
 * ALL ROWS clause into a flag, expands '*' into the entity's field names, and checks each selected
 * field against the entity schema. Entity schemas come through GetEntitySchema, which caches them
 * in a dictionary for the life of the adapter. ForceAuthException from the client is logged and
 * rethrown as SfdcException; Query wraps its errors further in AggregateException, while Insert,
 * Update and Delete do not. Dispose releases the client.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using Newtonsoft.Json;
using log4net;
using NetCoreForce.Client;
using com.peltatec.IP_Sfdc.Models;
using com.peltatec.IP_Sfdc.Exceptions;

namespace com.peltatec.IP_Sfdc
{
    public class SfdcAdapter : IDisposable
    { 
        /// <summary>
        /// Created in the constructor and released in Dispose; every remote call in this class
        /// delegates to it.
        /// </summary>
        private SfdcClient m_sfdcClient;

        /// <summary>
        /// Keyed by the entity name exactly as passed to GetEntitySchema; entries are added on
        /// first use and never removed or refreshed.
        /// </summary>
        private        Dictionary<string, SfdcEntityMetadata> m_EntitySchemas = new Dictionary<string, SfdcEntityMetadata>();
        
        public SfdcAdapter(string consumerKey, string consumerSecret, bool useSandbox = false, string loginUrl = null)
        {
            if (dlog.IsDebugEnabled)
                dlog.DebugFormat("SfdcAdapter: UseSandbox is {0}", useSandbox);

            // Uses TLS 1.2 for connections.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // setup a SFDC client
            m_sfdcClient = new SfdcClient(consumerKey, consumerSecret, useSandbox, loginUrl);
        }

        /// <summary>
        /// IDisposeable implemeneation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does any work; with disposing false nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_sfdcClient != null)
                    m_sfdcClient.Dispose();
            }
        }
        public async Task LoginUserPW(string userName, string pwd, string secToken)
        {
            // The security token is appended to the password, as Salesforce's username-password
            // login expects.
            try
            { await m_sfdcClient.LoginUserPW(userName, pwd + secToken).ConfigureAwait(false);
            }
            catch (NetCoreForce.Client.ForceAuthException skf)
            {
                if (dlog.IsDebugEnabled)
                    dlog.DebugFormat("LoginUserPW: authentication fail: {0}", skf.Message);
                
                // The caught exception's message reaches only the debug log; the thrown
                // SfdcException carries a fixed code and the user name.
                throw new SfdcException("Authentication Failure", "Failed logging into Salesforce with user name " + userName);
            }
        }

        public async Task LoginWithToken(AuthToken token)
        {
            // A null token is rejected before the client is called.
            if (token == null)
            {
                throw new SfdcException("No Token", "No token provided when logging in.");
            }

            try
            {   await m_sfdcClient.LoginWithToken(token).ConfigureAwait(false);
            }
            catch (NetCoreForce.Client.ForceAuthException )
            {
                if (dlog.IsDebugEnabled)
                    dlog.DebugFormat("LoginWithToken: authentication fail for token issued at {0}", token.IssuedAt);
                throw new SfdcException("Authentication Failure", "Failed logging into Salesforce with OAuth Token");
            }
        }

        public async Task<AuthToken> GetToken(string redirectUrl, string code)
        {   return await m_sfdcClient.GetToken(redirectUrl, code).ConfigureAwait(false);
        }

        public async Task<List<ApiVersion>> GetVersions()
        {   return await m_sfdcClient.GetVersions().ConfigureAwait(false);
        }

        public async Task<string> getOrgId()
        {   return await m_sfdcClient.GetOrgId().ConfigureAwait(false);
        }

        public async Task<List<SfdcEntityGlobalMetadata>> GetAllEntities()
        {   return await m_sfdcClient.GetAllEntities().ConfigureAwait(false);
        }

        public async Task<SfdcEntityMetadata> GetEntitySchema(string entityName)
        {   if (!m_EntitySchemas.ContainsKey(entityName))
            {
                SfdcEntityMetadata schema = await m_sfdcClient.GetEntitySchema(entityName).ConfigureAwait(false);
                m_EntitySchemas.Add(entityName, schema);
            }
            return m_EntitySchemas[entityName];
        }

        /// <summary>
        /// Logger name is prefixed with "debug." so its level can be configured apart from other
        /// loggers of this type.
        /// </summary>
        private static ILog dlog  = LogManager.GetLogger("debug."+typeof(SfdcAdapter).FullName);

        /// <summary>
        /// Used to put the stack trace on its own line in debug messages.
        /// </summary>
        public static string NL = System.Environment.NewLine;
        /// <summary>
        /// Matches "ALL", whitespace, "ROWS" only at the end of the text, optionally followed by
        /// whitespace, ignoring case.
        /// </summary>
        private static Regex m_allRowsRegex = new Regex(@"(ALL\s+ROWS)\s*$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Group 2 captures the select list (word characters, spaces, commas, '*', brackets) and
        /// group 4 the entity name after FROM; the pattern is unanchored, so the first SELECT ...
        /// FROM match is used.
        /// </summary>
        private static Regex m_qryRegex = new Regex(@"\s*(SELECT)([\w ,*\[\]]+)(FROM)\s+(\w+)", RegexOptions.IgnoreCase);

        public async Task<QueryResult> Query(string osql)
        {   bool pAllRows = false;

            if (dlog.IsDebugEnabled)
                dlog.Debug("Query: sql: " + osql);
            try
            {   GroupCollection matches = m_allRowsRegex.Match(osql).Groups;
                if ( !String.IsNullOrEmpty(matches[0].Value))
                {   pAllRows = matches[0].Value.Trim().Equals("all rows", StringComparison.InvariantCultureIgnoreCase);
                    // Cuts the text at the match, e.g. "SELECT Id FROM Account ALL ROWS" becomes
                    // "SELECT Id FROM Account " with pAllRows true.
                    int i = osql.IndexOf(matches[0].Value);
                    osql = osql.Substring(0, i);
                }
                // If the text does not match, the groups are empty strings, so fldList and
                // tableName are both empty.
                matches = m_qryRegex.Match(osql).Groups;
                string fldList = matches[2].Value;
                // Lower-cased so it serves as the schema cache key and matches how Query always
                // looks up schemas.
                string tableName = matches[4].Value.ToLowerInvariant();

                SfdcEntityMetadata ent_md = await GetEntitySchema(tableName).ConfigureAwait(false);
                // Any '*' in the text triggers expansion, and Replace substitutes every '*'
                // occurrence with the full field list.
                if (osql.Contains("*"))
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (SfdcFieldMetadata fld_md in ent_md.fields)
                    {
                        // Fields whose type is "address" are left out of the expansion.
                        if ( !fld_md.type.Equals("address"))
                            sb.Append(fld_md.name + ", ");
                    }
                    // Drops the trailing ", ": "Id, Name, " becomes "Id, Name"; if no field
                    // qualifies the builder is empty and Remove(-2, 2) throws
                    // ArgumentOutOfRangeException.
                    fldList = sb.Remove(sb.Length -2, 2).ToString();
                    osql = osql.Replace("*", fldList);
                }

                // Each name is trimmed and lower-cased before lookup, and fldSchemas keeps
                // select-list order, including duplicates.
                string[] list = fldList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<SfdcFieldMetadata> fldSchemas = new List<SfdcFieldMetadata>();
                foreach (string fld in list)
                {
                    string fld_name = fld.Trim().ToLower();
                    if ( ent_md.FieldsByName.ContainsKey(fld_name) )
                        fldSchemas.Add(ent_md.FieldsByName[fld_name]);
                    else 
                    {
                        dlog.DebugFormat("   ****  Query Error:  entity schema does not contain field: {0}", fld_name);
                        SfdcException se = new SfdcException("Query Error", 
                            string.Format("Schema for entity: {0} does not contain field: {1}", tableName, fld_name));
                         // Wrapped in AggregateException like the authentication path below, so
                         // callers see both Query failures the same way.
                         throw new System.AggregateException(se);
                    }
                }

                // Sends the rewritten text, with ALL ROWS removed and '*' expanded, together with
                // the flag.
                IPQueryResult<QueryRecord> qry_result = await m_sfdcClient.Query(osql, pAllRows).ConfigureAwait(false);
                QueryResult res = new QueryResult();
                res.FieldSchemas = fldSchemas;
                res.Records = qry_result.Records;

                if(dlog.IsDebugEnabled)
                    dlog.Debug("Query: returning record count: " + res.Records.Count.ToString());

                return res;
            }
            catch(ForceAuthException fae)
            {
                if (dlog.IsDebugEnabled)
                {   string fmsg= "Salesforce Exception: Code: " + fae.ErrorCode.ToString() + "  Msg: " + fae.Message;
                    fmsg += NL + fae.StackTrace;
                    dlog.Debug("Query: " + fmsg);
                }
                var se = new SfdcException(fae.ErrorCode.ToString(), fae.Message);
                throw new System.AggregateException(se);
            }
        }

        public async Task<SfdcOpResponse> Insert(string tableName, SfdcRecord rec, byte[] data = null, string headerName = null, string fileName = null)
        {   try
            {
                // Non-null data is rejected; this SfdcException is not a ForceAuthException, so it
                // passes through the catch below untouched.
                if (data != null)
                    throw new SfdcException("NoBinaryInsert", "Insert Binary not currently supported");
                // The record is wrapped in SfdcRecordSerializer before being handed to the client.
                return await m_sfdcClient.Insert(tableName, new SfdcRecordSerializer(rec)).ConfigureAwait(false);
            }
            catch (ForceAuthException fae)
            {
                if (dlog.IsDebugEnabled)
                {
                    string fmsg= "Salesforce Exception: Code: " + fae.ErrorCode + "  Msg: " + fae.Message;
                    fmsg += NL + fae.StackTrace;
                    dlog.Debug("Insert: " + fmsg);
                }
                // Unlike Query, the SfdcException is thrown directly rather than inside an
                // AggregateException.
                throw new SfdcException(fae.ErrorCode, fae.Message);
            }
        }

        public async Task<SfdcOpResponse> Update(string tableName, string id, SfdcRecord rec)
        {   try
            {   return await m_sfdcClient.Update(tableName, id, new SfdcRecordSerializer(rec)).ConfigureAwait(false);
            }
            catch (ForceAuthException fae)
            {
                if (dlog.IsDebugEnabled)
                {   string fmsg= "Salesforce Exception: Code: " + fae.ErrorCode + "  Msg: " + fae.Message;
                    fmsg += NL + fae.StackTrace;
                    dlog.Debug("Update: " + fmsg);
                }
                throw new SfdcException(fae.ErrorCode, fae.Message);
            }
        }
        
        public async Task<SfdcOpResponse> Delete(string tableName, string id)
        {   try
            {   return await m_sfdcClient.Delete(tableName, id).ConfigureAwait(false);
            }
            catch (ForceAuthException fae)
            {
                if (dlog.IsDebugEnabled)
                {   string fmsg= "Salesforce Exception: Code: " + fae.ErrorCode + "  Msg: " + fae.Message;
                    fmsg += NL + fae.StackTrace;
                    dlog.Debug("Delete: " + fmsg);
                }
                throw new SfdcException(fae.ErrorCode, fae.Message);
            }
        }

    }
}
