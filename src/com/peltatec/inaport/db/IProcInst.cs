/*
 * Declares a contract exposing a name, an object value and an object array.
 */
using System;

namespace com.peltatec.inaport.db
{
    public interface IProcInst
    {
        String getName();

        Object getVal();

        Object[] getParams();
    }
}
