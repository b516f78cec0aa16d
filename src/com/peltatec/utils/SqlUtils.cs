using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.peltatec.inaport.db;
using com.peltatec.inaport.exceptions;

namespace com.peltatec.utils
{
    /// <summary>
    /// Utility to perform minor parsing tasks for SQL.
    /// </summary>
    public static class SqlUtils
    {
         // No logger object wanted by calling class -- create an internal one.
        private static readonly log4net.ILog dlog = log4net.LogManager.GetLogger ("debug."+typeof(SqlUtils).FullName);

        /// <summary>
        /// Groups: 2 is the field list, 4 the table name with any brackets, 6 a bracketed table
        /// name without its brackets, 9 the text after WHERE. The pattern is not anchored, so text
        /// before SELECT is allowed.
        /// </summary>
        private static Regex m_qryRegex = new Regex(
            "\\s*(SELECT)([\\w ,*\\[\\]]+)(FROM)\\s+((\\w+)|\\[([\\w\\s\\-]+)\\])"
            +"(\\s+(WHERE)(.*$))?",RegexOptions.IgnoreCase);
        /// <summary>
        /// THIS IS THE WHERE CLAUSE
        /// </summary>
        private static Regex m_whereClause = new Regex(
            "\\s*\\w+\\s*(=|<>|like|<|>)\\s*"
            +"(('')|('([^']|'')+')|(\\w+))|(and|or)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Group 1 is the field, 2 the operator, 3 the whole value and 6 the text inside the quotes
        /// when the value is a non-empty quoted string.
        /// </summary>
        private static Regex m_whereTerm = new Regex(
            "\\s*(\\w+)\\s*(=|<>|like|<|>)\\s*"
            +"(('')|('(([^']|'')+)')|(\\w+))", RegexOptions.IgnoreCase);
        /// <summary>
        /// This class is returned by the ParseSQLToElts method when the user
        /// indicates that a SQL string should be parsed into its elements.
        /// </summary>
        public class SqlElements
        {
            /// <summary>
            /// The name of the table specified in the <c>FROM</c> clause.
            /// </summary>
            public string TableName { get; set; }

            public List<string> Fields { get; set; }
            public List<WhereTerm> WhereClause { get; set; }

            public SqlElements()
            {
                Fields = new List<string>();
                WhereClause = new List<WhereTerm>();
            }

        }

        /// <summary>
        /// This class represents a SQL Where term (assuming only one criterion;
        /// there will be two terms and a "and" or "or" if two criteria).
        /// </summary>
        public class WhereTerm
        {
            /// <summary>
            /// This may be "<c>and</c>" or "<c>or</c>"
            /// </summary>
            public string LogicalTerm { get; set; }
            /// <summary>
            /// The first term in the "where" clause that represents a value
            /// being compared to field2.
            /// </summary>
            public string Field1 { get; set; }
            /// <summary>
            /// The operator in a where clause is usually <c>=</c>, but may
            /// also be some other comparator such as "<c>&lt;&gt;</c>" or "<c>&lt;</c>".
            /// </summary>
            public string Op { get; set; }
            /// <summary>
            /// The value of this entity is the field or value being compared
            /// to field one.
            /// </summary>
            public string Field2 { get; set; }

            public override string ToString()
            {
                // The parts are joined without spaces. A term that holds only LogicalTerm yields
                // an empty string.
                return Field1 + Op + Field2;
            }
        }

        /// <summary>
        /// Takes a SQL string and parses it into its element parts.
        /// </summary>
        /// <remarks>
        /// THIS ONLY WORKS FOR SELECT, FROM, AND WHERE CLAUSES AT THIS TIME.
        /// </remarks>
        /// <param name="sql">The SQL string to parse.</param>
        /// <returns></returns>
        public static SqlElements ParseSQLToElts(string sql)
        {
            SqlElements sqlElts = new SqlElements();

            string selectClause ="";
            string fromClause ="";
            string whereClause="";
            /// SQL pat:  `select  val1, val2, ... [..] FROM tableName [WHERE clause[' and '|' or 'cond2 ...]]
            Match m = m_qryRegex.Match(sql);
            if (!m.Success)
                throw new DBRowException(MVErrors.MSCRM_PARSESQL_FAIL,sql);

            GroupCollection gc = m.Groups;
            if (gc.Count >= 2)
                selectClause = gc[2].Value;
            if (gc.Count >= 4) {
                // Group 6 wins over group 4 because group 4 keeps the brackets: "[Sales Data]"
                // gives "sales data".
                if (!string.IsNullOrEmpty(gc[6].Value))
                    fromClause = gc[6].Value.ToLowerInvariant();
                else
                    fromClause = gc[4].Value.ToLowerInvariant();
            }
            if (gc.Count >= 9)
                whereClause = gc[9].Value;

            // Brackets become spaces and are trimmed away, so " [First Name] , ID" gives "first
            // name" and "id".
            string[] selVals = selectClause.Split(new char[] {','},999);
            List<string> al = new List<string>();
            for (int jj = 0; jj < selVals.Length; jj++) {
                string val = selVals[jj].Replace('[',' ');
                    val = val.Replace(']',' ');
                val = val.Trim().ToLowerInvariant();
                al.Add(val);
            }
            // When there is no WHERE text, the returned WhereClause is null, not an empty list.
            List<WhereTerm> whereClauseElts = null;
            if (!string.IsNullOrEmpty (whereClause)) {
                whereClauseElts = new List<WhereTerm>();
                // Each match is either a comparison or a bare and/or. Text that fits neither is
                // skipped between matches.
                Match mm = m_whereClause.Match(whereClause);
                while (mm.Success) {
                    string val = mm.Value;
                    if (val.Equals("and",StringComparison.OrdinalIgnoreCase)
                            || val.Equals("or",StringComparison.OrdinalIgnoreCase)) {
                        whereClauseElts.Add(new WhereTerm {LogicalTerm = val});
                    } else {
                        Match mt = m_whereTerm.Match(val);
                        if (!mt.Success)
                                throw new DBRowException(MVErrors.MSCRM_PARSESQL_FAIL,whereClause);
                        gc = mt.Groups;
                        WhereTerm wt = new WhereTerm();
                        wt.Field1 = gc[1].Value.ToLowerInvariant();
                        wt.Op = gc[2].Value;
                        // Group 6 is set only for a non-empty quoted value, and its doubled quotes
                        // are collapsed: 'O''Brien' becomes O'Brien. Otherwise the raw value is
                        // kept, including an empty '' pair. Field1 is lower-cased, but Op and
                        // Field2 keep their case.
                        if (string.IsNullOrEmpty(gc[6].Value))
                            wt.Field2 = gc[3].Value;
                        else
                            wt.Field2 = Regex.Replace(gc[6].Value,"''","'");
                        whereClauseElts.Add(wt);
                    }
                    mm = mm.NextMatch();
                }
            }
            return new SqlElements {TableName = fromClause, Fields =  al, WhereClause = whereClauseElts};
        }
    }
}
