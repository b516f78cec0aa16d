/*
 * Exception carrying an error code and, optionally, the names of affected fields, with the
 * description as its message.
 */
using System;

namespace com.peltatec.IP_Sfdc.Exceptions
{
    public class SfdcException : Exception
    {
        public string ErrorCode { get; private set; }
        /// <summary>
        /// Stays null when the two-argument constructor is used.
        /// </summary>
        public string[] Fields { get; private set; }

        public SfdcException(string error, string description)
            : base(description)
        {
            ErrorCode = error;
        }

        public SfdcException(string error, string description, string[] fields)
            : this(error, description)
        {
            Fields = fields;
        }
    }
}
