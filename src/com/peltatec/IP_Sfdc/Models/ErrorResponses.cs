/*
 * A JSON array of error entries deserializes directly into this list.
 */
using System.Collections.Generic;

namespace com.peltatec.IP_Sfdc.Models
{
    public class ErrorResponses : List<ErrorResponse>
    { }
}
