/*
 * Wraps log4net setup and hands out named loggers for debug, IO, user and system-event output,
 * along with builders that turn exceptions into readable multi-line text. Init loads an XML
 * configuration and watches the file for changes. Each set method attaches a named FileAppender to
 * one logger and raises its level to Debug; the matching remove method finds that appender by
 * name, closes it and sets the logger to Off. The BuildExceptionMsg overloads are picked by the
 * argument's static type. Static fields hold the event-logging switch and the start time shared by
 * the elapsed-time pair.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Net;
using System.Web.Services.Protocols;
using System.ServiceModel;
using System.Reflection;
using System.Threading;

using log4net;
using log4net.Core;
using log4net.Plugin;
using log4net.Config;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Layout;
using log4net.Appender;

namespace com.peltatec.utils
{	
	/// <summary>
	/// Useful static methods for logging, DebugLog, and IOLog
	/// </summary>
	public class Logging
	{
		private const string EVENTLOG			= "Inaport";
		
		/// <summary>
		/// Logger names used by the getters and the appender setup below. Settings in the
		/// configuration file reach these loggers only when they use the same names.
		/// </summary>
		public const string DEBUG_LOG			= "debug";
		public const string IO_LOG				= "io";
		public const string USER_LOG			= "user";
        public const string SYSEVENT_LOG        = "sysevent";

		/// <summary>
		/// Separates lines in every message this class builds.
		/// </summary>
		private static readonly string NL = System.Environment.NewLine;
		/// <summary>
		/// Shared by startElapsedLog and stopElapsedlog, so only one timing can be open at a time:
		/// a second start overwrites the first.
		/// </summary>
		private static DateTime m_logStart, m_logStop;
        /// <summary>
        /// Read by both WriteEventLog methods. It is true by default, so system events are written
        /// until EnableEventLogging(false) is called.
        /// </summary>
        private static bool m_enableEventLogging = true;

		//
		//
		// Constructors
		//
		public Logging()
		{
			
		}
		//
		//
		// Public methods
		//

		public static void Init(string logConfigFile)
		{
            // Newlines, quotes and surrounding spaces are stripped; spaces inside the path are kept.
            logConfigFile = logConfigFile.Replace("\n", "").Replace("\r", "").Replace("\"", "").Trim();
            // An empty path, or the literal "NoValue", falls back to LoggingConfig.xml in the
            // application base directory. A null argument throws at the first Replace above,
            // before this check is reached.
            if ( string.IsNullOrEmpty(logConfigFile) || (logConfigFile =="NoValue") )
            {
                logConfigFile = System.AppDomain.CurrentDomain.BaseDirectory + "LoggingConfig.xml";
            }

            // ConfigureAndWatch reloads the configuration whenever the file changes, so edits take
            // effect while the program runs. A relative path is resolved against the current
            // directory.
            XmlConfigurator.ConfigureAndWatch( new FileInfo(logConfigFile) );
		}

        /// <summary>
        /// log4net returns the same logger object for the same name, so callers may fetch a logger
        /// on each use instead of keeping a reference.
        /// </summary>
        public static ILog getUserLog()
        {
            return LogManager.GetLogger(USER_LOG);
        }

        public static ILog getDebugLog()
        {
            return LogManager.GetLogger(DEBUG_LOG);
        }

        /// <summary>
        /// Gives access to loggers beyond the four named ones; the name is passed through
        /// unchanged.
        /// </summary>
        public static ILog getLogger(string logName)
        {
            return LogManager.GetLogger(logName);
        }

        public static ILog getSysEventLog()
        {
            return LogManager.GetLogger(SYSEVENT_LOG);
        }

        public static void EnableEventLogging(bool enable)
        {
            // The cast to Logger relies on the default hierarchy repository, whose loggers are of
            // that type.
            Logger log = (Logger)LogManager.GetRepository().GetLogger(SYSEVENT_LOG);
            // The level is set to All whether enable is true or false. Events are switched off
            // only through the flag, which the WriteEventLog methods check before writing.
            log.Level = Level.All;
            m_enableEventLogging = enable;
        }

        /// <summary>
        /// Errors go out at Fatal, the highest ordinary level, so they pass any threshold short of
        /// Off.
        /// </summary>
        public static void WriteEventLogError(string msg)
        {
            if (m_enableEventLogging)
            {
                getSysEventLog().Fatal(msg);
            }
        }
        
        /// <summary>
        /// Informational events share the same flag as errors; the two cannot be switched
        /// separately.
        /// </summary>
        public static void WriteEventLogInfo(string msg)
        {
            if (m_enableEventLogging)
            {
                getSysEventLog().Info(msg);
            }
        }
        
        //////////////////// 
        //
        // EXCEPTION MESSAGE BUILDERS
        //
        ////////////////////

        public static string BuildThreadExceptionMsg(ThreadExceptionEventArgs t) 
        {
            // The name reported is that of the thread running this builder. An unnamed thread
            // shows as empty, because a null name concatenates as an empty string.
            Exception ex = t.Exception;

            return "Unhandled Thread Exception in thread: " + Thread.CurrentThread.Name + NL + BuildExceptionMsg(ex);
        }
        
        public static string BuildUnhandledExceptionMsg(UnhandledExceptionEventArgs u) 
        {
            // ExceptionObject is typed as object because the runtime can report a thrown object
            // that is not an Exception. In that case the type name and ToString are written
            // instead of the exception details.
            if (u.ExceptionObject is Exception)
            {
                Exception ex = (Exception)u.ExceptionObject;

                return "Unhandled Exception in thread: " + Thread.CurrentThread.Name + NL
                    + "CLR Runtime is terminating: " + u.IsTerminating.ToString() + NL
                    + BuildExceptionMsg(ex);
            }
            else
            {
                return "Unhandled Exception in thread: " + Thread.CurrentThread.Name + NL
                    + "CLR Runtime is terminating: " + u.IsTerminating.ToString() + NL
                    + "The exception object is not of type Exception" + NL
                    + "Exception object type: " + u.ExceptionObject.GetType().FullName + NL
                    + "Exception object ToString: " + u.ExceptionObject.ToString();
            }

        }
        	
		// standard exception message builder
        public static string BuildExceptionMsg(Exception ex) 
        {
            // Delegates with the stack trace included.
            return Logging.BuildExceptionMsg(ex, true);
        }

        // standard exception message builder
        public static string BuildExceptionMsg(Exception ex, bool showStack) 
        {
            // Prints only one level of InnerException. When an inner exception exists, its stack
            // is shown and the outer stack is not; without one, the outer stack is shown. For
            // example, an outer exception wrapping an IOException, with showStack true, yields the
            // outer type and message, the inner header, the IOException type and message, and then
            // the inner stack only.
            string strMsg = "Exception: " + ex.GetType().FullName;
            strMsg += NL + "Message: " + ex.Message;
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + NL + "--------  Inner Exception";
                strMsg += NL + "         " + inner.GetType().FullName;
                strMsg += NL + "         " + inner.Message;
                if (showStack == true) 
                {
                    strMsg += NL + inner.StackTrace;
                }
            } 
            else if (showStack == true) 
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }


        // standard exception message builder
        public static string BuildExceptionMsgForUser(Exception ex) 
        {
            // Omits the outer type name and every stack trace. The result starts with a newline so
            // it can follow the caller's own text.
            string strMsg = NL + "Message: " + ex.Message;
            if (ex.InnerException != null) 
            {
                strMsg += NL + NL + "--------  Inner Exception";
                Exception inner = ex.InnerException;
                strMsg += NL + "         " + inner.GetType().FullName;
                strMsg += NL + "         " + inner.Message;
            }
            return strMsg;
        }


        // standard exception message builder
        public static string BuildExceptionMsg(com.peltatec.inaport.exceptions.MVException ex) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // standard exception message builder
        public static string BuildExceptionMsg(com.peltatec.inaport.exceptions.MVException ex, bool showStack) 
        {
            // Starts with the bare message and no type name. The inner stack is added whenever an
            // inner exception exists, whatever showStack says; showStack controls only the outer
            // stack.
            string strMsg = ex.Message;
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + "Inner exception: " + inner.GetType().FullName;
                strMsg += NL + inner.Message;
                strMsg += NL + inner.StackTrace;
            }
            if (showStack == true) 
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        // Hook for exceptions from System.Data or its subsystems.
        public static string BuildExceptionMsg(DataException ex) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.Data or its subsystems.
        public static string BuildExceptionMsg(DataException ex, bool showStack) 
        {
            // showStack is not consulted here, so the outer stack is always appended.
            string strMsg = "DataException Message: " + ex.Message;
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
            }

            if (ex.Data != null) 
            {
                IDictionaryEnumerator dataEnum = ex.Data.GetEnumerator();
                // The header line is written even when Data is empty. Each entry then becomes one
                // indented "key  :  value" line, converted with ToString.
                strMsg += NL + "Provider specific information: ";
                while (dataEnum.MoveNext()) 
                {
                    string key = dataEnum.Key.ToString();
                    string val = dataEnum.Value.ToString();

                    strMsg += NL + "    " + key + "  :  " + val;
                }
            }
            strMsg += NL + "Stack: ------------------------------------";
            strMsg += NL + ex.StackTrace;
            return strMsg;
        }

        // Hook for exceptions from System.Data.Common or its subsystems.
        public static string BuildExceptionMsg(DbException ex) 
        {
            // Has no showStack form and always ends with the stack. Overload resolution prefers
            // the SqlException, OdbcException, OracleException and OleDbException overloads when
            // the static type is one of those, so this one serves other providers or values typed
            // as DbException.
            string strMsg = "DbException Message: " + ex.Message;
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
            }

            if (ex.Data != null) 
            {
                IDictionaryEnumerator dataEnum = ex.Data.GetEnumerator();
                strMsg += NL + "Provider specific information: ";
                while (dataEnum.MoveNext()) 
                {
                    string key = dataEnum.Key.ToString();
                    string val = dataEnum.Value.ToString();

                    strMsg += NL + "    " + key + "  :  " + val;
                }
            }
            strMsg += NL + "Stack: ------------------------------------";
            strMsg += NL + ex.StackTrace;
            return strMsg;
        }

        // Hook for exceptions from System.Data.SqlClient or any of its subsystems.
        public static string BuildExceptionMsg(SqlException ex) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.Data.SqlClient or any of its subsystems.
        public static string BuildExceptionMsg(SqlException ex, bool showStack) 
        {
            string strMsg = "SqlException Message: " + ex.Message;
            // Adds the server name and the error number reported by the exception.
            strMsg += NL + "    SQL Server: " + ex.Server + "  SQL Error Number: " + ex.Number.ToString();
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
                if (showStack == true) 
                {
                    strMsg += NL + "  Stack: ------------------------------------";
                    strMsg += NL + ex.StackTrace;
                }
            }
            if (showStack == true) 
            {
                strMsg += NL + "  Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        // Hook for exceptions from System.Data.ODBC or any of its subsystems.
        public static string BuildExceptionMsg(OdbcException ex)
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.Data.ODBC or any of its subsystems.
        public static string BuildExceptionMsg(OdbcException ex, bool showStack)
        {
            // Source and ErrorCode come from the exception itself; the per-error details follow in
            // the loop below.
            string strMsg = "OdbcException Message: " + ex.Message;
            strMsg += NL + "    ODBC Source: " + ex.Source + "  SQL Error Number: " + ex.ErrorCode.ToString();
            if (ex.InnerException != null)
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
                if (showStack == true)
                {
                    strMsg += NL + "  Stack: ------------------------------------";
                    strMsg += NL + ex.StackTrace;
                }
            }

            if (ex.Errors != null)
            {
                // Each OdbcError in the collection adds message, native error, source and SQLSTATE
                // lines. Each line also ends in "\n", so with NL between fields the output has an
                // extra line break after each one.
                IEnumerator e = ex.Errors.GetEnumerator();
                strMsg += NL + "  ODBC Errors: ";
                while (e.MoveNext())
                {
                    OdbcError odbc = (OdbcError)e.Current;

                    strMsg += NL + "    Message: " + odbc.Message + "\n";
                    strMsg += NL + "    Native: " + odbc.NativeError.ToString() + "\n";
                    strMsg += NL + "    Source: " + odbc.Source + "\n";
                    strMsg += NL + "    SQL: " + odbc.SQLState + "\n";
                }
            }

            if (showStack == true)
            {
                strMsg += NL + "  Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        // Hook for exceptions from System.Data.OracleClient or any of its subsystems.
        public static string BuildExceptionMsg(System.Data.OracleClient.OracleException ex)
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.Data.OracleClient or any of its subsystems.
        public static string BuildExceptionMsg(System.Data.OracleClient.OracleException ex, bool showStack)
        {
            string strMsg = "OracleException Message: " + ex.Message;
            // Unlike the SQL Server and ODBC forms, the inner exception here gets its message only
            // and never a stack; showStack affects only the outer stack.
            strMsg += NL + "    Error Code: " + ex.ErrorCode.ToString();
            if (ex.InnerException != null)
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
            }

            if (ex.Data != null)
            {
                IDictionaryEnumerator dataEnum = ex.Data.GetEnumerator();
                strMsg += NL + "  Provider specific information: ";
                while (dataEnum.MoveNext())
                {
                    string key = dataEnum.Key.ToString();
                    string val = dataEnum.Value.ToString();

                    strMsg += NL + "    " + key + "  :  " + val;
                }
            }

            if (showStack == true)
            {
                strMsg += NL + "  Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        // Hook for exceptions from System.Data.OleDb or any of its subsystems.
        public static string BuildExceptionMsg(OleDbException ex)
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.Data.OleDb or any of its subsystems.
        public static string BuildExceptionMsg(OleDbException ex, bool showStack)
        {
            // Uses the same layout as the DataException form but, unlike it, honours showStack.
            string strMsg = "OleDbException Message: " + ex.Message;
            if (ex.InnerException != null)
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
            }

            if (ex.Data != null)
            {
                IDictionaryEnumerator dataEnum = ex.Data.GetEnumerator();
                strMsg += NL + "Provider specific information: ";
                while (dataEnum.MoveNext())
                {
                    string key = dataEnum.Key.ToString();
                    string val = dataEnum.Value.ToString();

                    strMsg += NL + "    " + key + "  :  " + val;
                }
            }

            if (showStack == true)
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        // Hook for exceptions from System.Net.WebException
        public static string BuildExceptionMsg(WebException ex) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.Net.WebException
        public static string BuildExceptionMsg(WebException ex, bool showStack) 
        {
            string strMsg = "WebException Message: " + ex.Message;
            // Status prints as the WebExceptionStatus name, e.g. ProtocolError or Timeout.
            strMsg += NL + "  Status Code: " + ex.Status.ToString();

            if (ex.Response != null) 
            {
                WebResponse response = ex.Response;
                // Only HTTP responses are expanded, with status code, description and the full
                // body between two marker lines.
                if (response is HttpWebResponse) 
                {
                    strMsg += NL + "  HttpWebResponse.StatusCode: " + ((HttpWebResponse)response).StatusCode.ToString();
                    strMsg += NL + "  HttpWebResponse.StatusDescription: " + ((HttpWebResponse)response).StatusDescription;
                    strMsg += NL + "  Response text: --------------------------------------------";
                    // The using block disposes the response stream once the body is read, so call
                    // this after any other code that needs the body.
                    using (Stream ws = response.GetResponseStream()) 
                    {
                        // If the stream cannot be read, the two marker lines still appear with
                        // nothing between them.
                        if (ws.CanRead) 
                        {
                            // StreamReader decodes as UTF-8 unless a byte-order mark says
                            // otherwise. It is not disposed on its own; the using block disposes
                            // the stream it wraps.
                            StreamReader reader = new StreamReader(ws);

                            strMsg += NL + reader.ReadToEnd();
                        }
                    }
                    strMsg += NL + "  End Response text: --------------------------------------------";
                }
            }

            // Here the outer stack comes before the inner exception, the reverse of most builders
            // in this class.
            if (showStack == true) 
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + "Inner exception: " + inner.GetType().FullName;
                strMsg += NL + inner.Message;
                // A SocketException inner exception also adds its numeric ErrorCode, which is the
                // native socket error.
                if (inner is System.Net.Sockets.SocketException) 
                {
                    strMsg += NL + "  SocketException error code: " + 
                        ((System.Net.Sockets.SocketException)inner).ErrorCode.ToString();
                }
                if (showStack == true) 
                {
                    strMsg += NL + "Stack: ------------------------------------";
                    strMsg += NL + inner.StackTrace;
                }
            }
            return strMsg;
        }

        // Hook for exceptions from System.Web.Services.Protocols.SOAPException
        public static string BuildExceptionMsg(SoapException ex) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.Web.Services.Protocols.SOAPException
        public static string BuildExceptionMsg(SoapException ex, bool showStack) 
        {
            string strMsg = "SoapException Message: " + ex.Message;
            // Actor and Detail are optional parts of a SOAP fault and are written only when
            // present. Detail is written as raw XML through OuterXml.
            if (ex.Actor != null) 
            {
                strMsg += NL + "  Actor: " + ex.Actor;
            }
            if (ex.Detail != null) 
            {
                strMsg += NL + " Detail: " + ex.Detail.OuterXml;
            }
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
                if (showStack == true) 
                {
                    strMsg += NL + "Stack: ------------------------------------";
                    strMsg += NL + ex.StackTrace;
                }
            }
            if (ex.Data != null) 
            {
                IDictionaryEnumerator dataEnum = ex.Data.GetEnumerator();
                strMsg += NL + "Provider specific information: ";
                while (dataEnum.MoveNext()) 
                {
                    string key = dataEnum.Key.ToString();
                    string val = dataEnum.Value.ToString();

                    strMsg += NL + "    " + key + "  :  " + val;
                }
            }
            if (showStack == true) 
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }
        
        // Hook for exceptions from System.ServiceModel.FaultException
        public static string BuildExceptionMsg(FaultException ex) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.ServiceModel.FaultException
        public static string BuildExceptionMsg(FaultException ex, bool showStack) 
        {
            // Reason, Action and Code are each written only when present. Code and Reason are
            // written through ToString.
            string strMsg = "ServiceModel.FaultException Message: " + ex.Message;
            if (ex.Reason != null) 
            {
                strMsg += NL + " Reason: " + ex.Reason.ToString();
            }
            if (ex.Action != null) 
            {
                strMsg += NL + " Action: " + ex.Action;
            }
            if (ex.Code != null) 
            {
                strMsg += NL + " Code: " + ex.Code.ToString();
            }
            if (ex.InnerException != null) 
            {
                Exception inner = ex.InnerException;
                strMsg += NL + " Inner exception: " + inner.Message;
                if (showStack == true) 
                {
                    strMsg += NL + " Inner exception Stack: ------------------------------------";
                    strMsg += NL + ex.StackTrace;
                }
            }
            if (ex.Data != null) 
            {
                IDictionaryEnumerator dataEnum = ex.Data.GetEnumerator();
                strMsg += NL + "Provider specific information: ";
                while (dataEnum.MoveNext()) 
                {
                    string key = dataEnum.Key.ToString();
                    string val = dataEnum.Value.ToString();

                    strMsg += NL + "    " + key + "  :  " + val;
                }
            }
            if (showStack == true) 
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        // Hook for exceptions from System.ServiceModel.ProtocolException
        public static string BuildExceptionMsg(ProtocolException ex) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.ServiceModel.ProtocolException
        public static string BuildExceptionMsg(ProtocolException ex, bool showStack) 
        {
            // Only a WebException inner exception whose response stream is a MemoryStream
            // contributes text. Other inner exceptions add nothing, not even their message.
            string strMsg = "Protocol Exception: " + ex.Message;

            if (ex.InnerException != null) 
            {
                // The response body can only be read back when it is held in a MemoryStream
                WebException webEx = ex.InnerException as WebException;
                MemoryStream	stream = (webEx != null && webEx.Response != null)
                    ? webEx.Response.GetResponseStream() as MemoryStream
                    : null;
                // Any other stream type, or no response at all, leaves just the header line.
                if (stream != null)
                {
                    // Copy the stream to an array
                    byte[] streamArray = stream.ToArray();
                    // Translate and print the array
                    string message = Encoding.UTF8.GetString(streamArray);

                    // The body was decoded as UTF-8 whatever charset the response declares.
                    // ToArray copies the whole buffer regardless of the stream's position.
                    strMsg += NL + "-------------------------------------------------------------------------------------------";
                    strMsg += NL + message;
                    strMsg += NL + "-------------------------------------------------------------------------------------------";
                }
            } 
            else 
            {
                // An absent inner exception is stated explicitly rather than left silent.
                strMsg += NL + "    Inner exception is null";
            }

            if (showStack == true) 
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        // Hook for exceptions from System.IO.FileLoadException
        public static string BuildExceptionMsg( System.IO.FileLoadException ex ) 
        {
            return Logging.BuildExceptionMsg(ex, true);
        }

        // Hook for exceptions from System.IO.FileLoadException
        public static string BuildExceptionMsg( System.IO.FileLoadException ex, bool showStack ) 
        {
            // The first line is fixed text. FusionLog can be null or empty, which leaves the Log
            // line blank after the label.
            string strMsg = "System.IO.FileLoadException Message: You might need to UNBLOCK the file using Windows Explorer";
            strMsg += NL + "    Msg:    " + ex.Message;
            strMsg += NL + "    File:   " + ex.FileName;
            strMsg += NL + "    Log:    " + ex.FusionLog;

            if (showStack == true) 
            {
                strMsg += NL + "Stack: ------------------------------------";
                strMsg += NL + ex.StackTrace;
            }
            return strMsg;
        }

        public static string BuildExceptionMsg( System.AggregateException ex )
        {
            return Logging.BuildExceptionMsg( ex, true );
        }

        public static string BuildExceptionMsg( System.AggregateException ex, bool showStack ) 
        {
            string strMsg = "AggregateException caught:";

            // Flatten unwraps nested AggregateExceptions, so every leaf exception is listed at one
            // level.
            foreach (var iex in ex.Flatten().InnerExceptions) 
            {
                strMsg += "  Inner Ex: " + iex.GetType().FullName;
                strMsg += NL + "        " + iex.Message;
                strMsg += NL + iex.Message;
                if (showStack == true) 
                {
                    strMsg += NL + "Stack: ------------------------------------";
                    strMsg += NL + ex.StackTrace;
                }
            }
            return strMsg;
        }


        //////////////////// 
        //
        // EXTRAS
        //
        ////////////////////

        // to be sent to Debug and IO logs as they start
        public static string BuildLogStartMsg(string logType, bool includeAssemblies)
        {
            // Uses the assembly that contains this class, whereas BuildLogStartMsgNoIPConfig uses
            // the entry assembly; the two differ when this class lives in a library.
            Version AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            string strVersion = AssemblyVersion.Major.ToString() 
                + "." + AssemblyVersion.Minor.ToString() 
                + "." + AssemblyVersion.Build.ToString()
                + "." + AssemblyVersion.Revision.ToString();

            // The first line is the log type upper-cased plus the local time, e.g. "DEBUG logging
            // started at ..." when given "debug".
            StringBuilder strMsg = new StringBuilder(logType.ToUpper() + " logging started at " + DateTime.Now.ToString());

            strMsg.Append(NL + "  Inaport version   = " + strVersion);
            // The null-conditional guard leaves the value empty if OSVersion is null, since a null
            // concatenates as empty.
            strMsg.Append(NL + "  OS Version        = " + Environment.OSVersion?.ToString());
            strMsg.Append(NL + "  .NET Version      = " + Environment.Version?.ToString());
            strMsg.Append(NL + "  Machine Name      = " + Environment.MachineName);
            strMsg.Append(NL + "  Current directory = " + Environment.CurrentDirectory);
            strMsg.Append(NL + "  UserName          = " + Environment.UserDomainName + "\\" + Environment.UserName);
            strMsg.Append(NL + "  UserInteractive   = " + Environment.UserInteractive.ToString());
            // CommonAppDataPath and LocalUserAppDataPath come from Windows Forms and create their
            // folders if they do not exist, so building this message can write to the file system.
            strMsg.Append(NL + "  CommonAppData     = " + System.Windows.Forms.Application.CommonAppDataPath);
            strMsg.Append(NL + "  LocalUserAppData  = " + System.Windows.Forms.Application.LocalUserAppDataPath);

            if (includeAssemblies == true) 
            {
                strMsg.Append(NL + "  Loaded assemblies:");
                // Lists every assembly loaded so far, which depends on how far startup has run
                // when this is called.
                Assembly [] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (int i = 0; i < assemblies.Length; i++)
                {
                    strMsg.Append(NL + "      " + assemblies[i].FullName);
                }
            }

            return strMsg.ToString();
        }

        // to be sent to Debug and IO logs as they start
        public static string BuildLogStartMsgNoIPConfig(string logType, bool includeAssemblies)
        {
            // GetEntryAssembly returns null when there is no managed entry point, for example when
            // called from unmanaged code, and GetName would then throw.
            Version AssemblyVersion = Assembly.GetEntryAssembly().GetName().Version;
            string strVersion = AssemblyVersion.Major.ToString() 
                + "." + AssemblyVersion.Minor.ToString() 
                + "." + AssemblyVersion.Build.ToString()
                + "." + AssemblyVersion.Revision.ToString();

            StringBuilder strMsg = new StringBuilder(logType.ToUpper() + " logging started at " + DateTime.Now.ToString());

            strMsg.Append(NL + "  Inaport version   = " + strVersion);
            strMsg.Append(NL + "  OS Version        = " + Environment.OSVersion?.ToString());
            strMsg.Append(NL + "  CLR Version       = " + Environment.Version?.ToString());
            strMsg.Append(NL + "  Machine Name      = " + Environment.MachineName);
            strMsg.Append(NL + "  Current directory = " + Environment.CurrentDirectory);
            strMsg.Append(NL + "  UserName          = " + Environment.UserDomainName + "\\" + Environment.UserName);
            strMsg.Append(NL + "  UserInteractive   = " + Environment.UserInteractive.ToString());
            strMsg.Append(NL + "  CommonAppData     = " + System.Windows.Forms.Application.CommonAppDataPath);
            strMsg.Append(NL + "  LocalUserAppData  = " + System.Windows.Forms.Application.LocalUserAppDataPath);

            if ( includeAssemblies == true ) 
            {
                strMsg.Append(NL + "  Loaded assemblies:");
                Assembly [] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (int i = 0; i < assemblies.Length; i++)
                {
                    strMsg.Append(NL + "      " + assemblies[i].FullName);
                }
            }

            // output the name and description of data providers
            System.Data.DataTable providers = System.Data.Common.DbProviderFactories.GetFactoryClasses();
            // GetFactoryClasses returns one row per registered provider. Columns 0 to 2 are read
            // by position as name, description and invariant name.
            strMsg.Append(NL + "  Available Data Providers:");
            foreach (System.Data.DataRow row in providers.Rows)
            {
                strMsg.AppendFormat( NL + "    Name: {0}   Desc: {1}   InvariantName: {2}", row[0], row[1], row[2] );
            }

            return strMsg.ToString();
        }
        
        // configuring the IO Log
        public static void setIOLogFile(string logFilePath) 
        {
            try 
            {
                // Each call adds another appender named IOFile. removeIOLogFile detaches one by
                // that name, so pair every set with a remove.
                Logger l = (Logger)LogManager.GetRepository().GetLogger(IO_LOG);

                // %-8timestamp is milliseconds since startup, left-aligned in eight characters.
                // %logger{2} keeps the last two dot-separated name parts, which here is the whole
                // name.
                PatternLayout patternLayout = new PatternLayout("%-8timestamp [%thread] %logger{2}:  %message%newline");

                FileAppender fileAppender;
                fileAppender = new FileAppender();
                fileAppender.Layout = patternLayout;
                // AppendToFile is not set here, unlike the debug and user logs, so it keeps its default.
                fileAppender.File = logFilePath;
                fileAppender.Name = "IOFile";
                fileAppender.Encoding = System.Text.Encoding.UTF8;
                // ActivateOptions must follow the property settings, because it opens the file
                // using the values set up to that point.
                fileAppender.ActivateOptions();
                l.AddAppender(fileAppender);

                // Raising the level after attaching turns the logger on; the remove method sets it
                // back to Off.
                l.Level = Level.Debug;
            } 
            catch (Exception ex) 
            {
                // only here to put a breakpoint in while debugging
                throw ex;
            }
        }

        public static void removeIOLogFile()
        {
            Logger l = (Logger)LogManager.GetRepository().GetLogger(IO_LOG);

            // RemoveAppender returns null when no appender of that name is attached, so a second
            // remove only sets the level. The cast expects the appender named IOFile to be a
            // FileAppender.
            FileAppender fileAppender = (FileAppender)l.RemoveAppender("IOFile");

            // Close releases the file handle.
            if(fileAppender != null) fileAppender.Close();

            // Off silences this logger entirely, including any appenders the configuration file
            // attached to it.
            l.Level = Level.Off;
        }

        public static void setDebugLogFile(string logFilePath) 
        {
            try 
            {
                // configure the debugging log
                Logger l = (Logger)LogManager.GetRepository().GetLogger(Logging.DEBUG_LOG);

                // Uses the same layout as the IO log, so both files can be lined up by timestamp.
                PatternLayout patternLayout = new PatternLayout("%-8timestamp [%thread] %logger{2}:  %message%newline");

                FileAppender fileAppender;
                fileAppender = new FileAppender();
                fileAppender.File = logFilePath;
                // With AppendToFile false, ActivateOptions truncates any existing file, so each
                // set call starts the debug log afresh.
                fileAppender.AppendToFile = false;
                fileAppender.Layout = patternLayout;
                fileAppender.Name = "DebugFile";
                fileAppender.Encoding = System.Text.Encoding.UTF8;
                fileAppender.ActivateOptions();
                l.AddAppender(fileAppender);

                l.Level = Level.Debug;
            } 
            catch (Exception ex) 
            {
                // Rethrowing with throw ex makes the stack trace start at this method.
                throw ex;
            }
        }

        public static void removeDebugLogFile()
        {
            Logger l = (Logger)LogManager.GetRepository().GetLogger(DEBUG_LOG);

            // Looks up the appender by the name given in setDebugLogFile; the two strings must
            // stay equal.
            FileAppender fileAppender = (FileAppender)l.RemoveAppender("DebugFile");

            if(fileAppender != null) fileAppender.Close();

            l.Level = Level.Off;
        }

        public static void setUserLogFile(string logFilePath, bool append)
        {
            try 
            {
                // configure the user log
                Logger l = (Logger)LogManager.GetRepository().GetLogger(USER_LOG);

                // Writes the message text only, with no timestamp, thread or logger name.
                PatternLayout patternLayout = new PatternLayout("%message%newline");

                FileAppender fileAppender;
                fileAppender = new FileAppender();
                fileAppender.File = logFilePath;
                // When append is true, output continues an existing file; when false, the file is
                // truncated on activation.
                fileAppender.AppendToFile = append;
                fileAppender.Layout = patternLayout;
                fileAppender.Name = "UserFile";
                fileAppender.Encoding = System.Text.Encoding.UTF8;
                fileAppender.ActivateOptions();
                l.AddAppender(fileAppender);

                l.Level = Level.Debug;
            } 
            catch (Exception ex) 
            {
                throw ex;
            }
        }

        public static void removeUserLogFile()
        {
            Logger l = (Logger)LogManager.GetRepository().GetLogger(USER_LOG);

            // Looks up the appender by the name given in setUserLogFile.
            FileAppender fileAppender = (FileAppender)l.RemoveAppender("UserFile");

            if(fileAppender != null) fileAppender.Close();

            l.Level = Level.Off;
        }

        // logging elapsed time in debug window
        public static void startElapsedLog(ILog logger, string title) 
        {
            // Records the start in the shared field. The format "ddd HH:mm:ss.fff" prints, for
            // example, "Mon 14:03:07.250".
            m_logStart = DateTime.Now;
            logger.Info(title);
            logger.Info("\tStart:\t\t" + m_logStart.ToString("ddd HH:mm:ss.fff"));
        }
        public static void stopElapsedlog(ILog logger) 
        {
            m_logStop = DateTime.Now;
            // For example, a start at 10:00:00.000 and a stop at 10:00:01.500 differ by 15,000,000
            // ticks, shown as 00:00:01.5000000. Without an earlier start, m_logStart is
            // DateTime.MinValue, so the span covers all time since year 1.
            TimeSpan ts = new TimeSpan(m_logStop.Ticks - m_logStart.Ticks);
            logger.Info("\tStop:\t\t" + m_logStop.ToString("ddd HH:mm:ss.fff"));
            logger.Info("\tElapsed:\t" + ts.ToString());
        }
	}
}
