using System;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.db
{
	/// <summary>
	/// Error codes PhysDB throws, each one an MVErrors code whose message takes the values
	/// PhysDB passes with it.
	/// </summary>
	public class ErrDefs
	{
		public const int M_BAD_CON_STR = MVErrors.ADO_CONNECTIONFAIL;                   // no values
		public const int M_CONNECTION_ERR = MVErrors.ADO_CONNECTIONOPENFAIL;            // error, connection string
		public const int M_NOT_IMPLEMENTED = MVErrors.NOTIMPLEMENTED;                   // method name
		public const int M_BEGIN_TRANS_FAILED = MVErrors.ADO_FAIL_START_TRANS;          // error
		public const int M_COMMIT_TRANS_FAILED = MVErrors.ADO_FAIL_COMMIT_TRANS;        // error
		public const int M_ROLLBACK_TRANS_FAILED = MVErrors.ADO_FAIL_ROLLBACK_TRANS;    // error
		public const int M_DB_SCHEMA_TABLE_NOT_FOUND = MVErrors.ADO_NO_SCHEMA;          // table, connection string
		public const int M_GET_RECORD_SCHEMA_ERR = MVErrors.ISINK_RECSCHEMA;            // table, error
		public const int M_QUERY_DISALLOWED = MVErrors.ADO_DOSQLFAIL;                   // sql, error
		public const int M_GLOINSQL_UNDEFVAL = MVErrors.F_NOKEYINHASHTBLE;              // variable name
		public const int M_READ_REC_ERR = MVErrors.SRC_GETRECORD;                       // error
	}
}
