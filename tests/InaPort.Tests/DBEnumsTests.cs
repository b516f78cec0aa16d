/*
 * Checks how DBEnums maps PostgreSQL column type names, in both naming styles, to DataType values,
 * and that an unmapped type throws MVException.
 */
using com.peltatec.inaport.db;
using com.peltatec.inaport.exceptions;
using Xunit;

namespace InaPort.Tests
{
    public class DBEnumsTests
    {
        // Npgsql 6 reports the SQL names of information_schema.columns.data_type, Npgsql 4 the PG names.
        [Fact]
        public void PostgreSQLToDataTypeKnowsNpgsql6AndPgNames()
        {
            Assert.Equal(DBEnums.DataType.VARCHAR, DBEnums.PostgreSQLToDataType("character varying", 40));
            Assert.Equal(DBEnums.DataType.BOOLEAN, DBEnums.PostgreSQLToDataType("boolean", 0));
            Assert.Equal(DBEnums.DataType.INT32, DBEnums.PostgreSQLToDataType("integer", 0));
            // The type name with a trailing space still maps to DATETIME.
            Assert.Equal(DBEnums.DataType.DATETIME, DBEnums.PostgreSQLToDataType("timestamp without time zone ", 0));
            Assert.Equal(DBEnums.DataType.CHAR, DBEnums.PostgreSQLToDataType("bpchar", 10));
            // tsvector has no DataType, so the mapping throws instead of returning a default.
            Assert.Throws<MVException>(() => DBEnums.PostgreSQLToDataType("tsvector", 0));
        }
    }
}
