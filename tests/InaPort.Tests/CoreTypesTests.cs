/*
 * Tests core data types without a database. It covers Tables written to XML and read back, and how
 * MVException and DBRowException build their messages from an error number and its values. It also
 * covers how ITRecord holds fields against an ITRecordSchema. The record tests share the
 * three-field schema that Schema() builds, and the last test checks which of those fields
 * toFlxString and getNoFields count.
 */
using System;
using System.Xml;
using com.peltatec.inaport.config;
using com.peltatec.inaport.db;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils.config;
using Xunit;

namespace InaPort.Tests
{
    public class CoreTypesTests
    {
        /// <summary>
        /// Saves into a fresh document and loads into a new Tables, so whatever comes back can only
        /// have come through the XML.
        /// </summary>
        private static Tables SaveAndLoad(Tables t)
        {
            var doc = new XmlDocument();
            XmlElement e = t.save(doc, "tables");
            doc.AppendChild(e);
            var back = new Tables();
            back.load(doc.DocumentElement);
            return back;
        }

        [Fact]
        public void TablesKeepVectorAndHashtableThroughXml()
        {
            var t = new Tables();
            t.NamePref.Add(new NameTableEntry("Mr"));
            t.NamePref.Add(new NameTableEntry("Dr"));
            t.ExprSnips.Add("left(#[Name],3)");
            var gv = new GlobalVar("region", GlobalVar.STRING, "North");
            t.getGloVars().put(gv);
            gv.setName("area");      // re-filed under the new key

            Tables back = SaveAndLoad(t);

            Assert.Equal(2, back.NamePref.Count);
            // NamePref keeps its order through the XML: index 0 is still the first entry added.
            Assert.Equal("Mr", ((NameTableEntry)back.NamePref.getElt(0)).lookFor);
            Assert.Equal("Dr", ((NameTableEntry)back.NamePref.getElt(1)).lookFor);
            Assert.Equal("left(#[Name],3)", back.ExprSnips.getElt(0));
            // The old key must be gone after the round trip, so the rename left no second entry
            // under "region".
            Assert.Null(back.getGloVars().get("region"));
            var loaded = (GlobalVar)back.getGloVars().get("area");
            Assert.Equal("area", loaded.getName());
            Assert.Equal("North", loaded.getValAsStr());
        }

        [Fact]
        public void MVExceptionMessageComesFromMVErrorsWithItsValues()
        {
            var ex = Assert.Throws<MVException>(() => new GlobalVar("d", GlobalVar.DATE_STR, "no date"));
            Assert.Equal(MVErrors.F_GVAR_PARSEDATE, ex.getErrNo());
            // The message is the error number's text with the offending value put in, and
            // getErrMsgStr returns the same string as Message.
            Assert.StartsWith("The text no date could not be recognised as a date", ex.Message);
            Assert.Equal(ex.getErrMsgStr(), ex.Message);

            // The field name and the bad value fill the two places in the IFLD_NOTBOOLTYPE text,
            // in that order, as the expected message shows.
            var row = new DBRowException(MVErrors.IFLD_NOTBOOLTYPE, "Active", "maybe");
            Assert.Equal("Field Active does not have a valid boolean value (true/false); value supplied was: maybe", row.Message);
        }

        private static ITRecordSchema Schema()
        {
            var s = new ITRecordSchema();
            s.addFieldSchema(new ITFieldSchema(0, 10, 1, "Name", "Name", DBEnums.DataType.VARCHAR, 17));
            s.addFieldSchema(new ITFieldSchema(1, 10, 2, "City", "City", DBEnums.DataType.VARCHAR, 17));
            s.addFieldSchema(new ITFieldSchema(2, 10, 3, "vf_Type", "vf_Type", DBEnums.DataType.VARCHAR, 1));
            return s;
        }

        [Fact]
        public void RecordFieldsFollowTheSchema()
        {
            var rec = new ITRecord(Schema());
            rec.addField("Name", "Smith", false);
            // The third argument is the dirty flag: a field added with false starts clean, and
            // adding with true marks it dirty.
            Assert.False(rec.getField("Name").isDirty());
            rec.addField("Name", "Jones", true);        // replaces, does not add a second field
            // Name is added twice, yet the count stays at 1.
            Assert.Equal(1, rec.getNoFields());
            Assert.Equal("Jones", rec.getFieldVal("Name"));
            Assert.True(rec.getField("Name").isDirty());
            rec.getField("Name").clearDirty();
            rec.getField("Name").setValAsStr("Brown");
            // Setting a value through the field itself marks it dirty again after clearDirty.
            Assert.True(rec.getField("Name").isDirty());

            // A field that is in the schema but was never added gives null from both getField and
            // getFieldVal, not an empty value.
            Assert.Null(rec.getField("City"));
            Assert.Null(rec.getFieldVal("City"));
            rec.addField("City", null);
            // A null value is stored as an empty string, not as null.
            Assert.Equal("", rec.getField("City").getValAsStr());

            // Phone is not in the schema, so the record refuses it with IREC_NOFLDSCHEMA instead
            // of adding it.
            var ex = Assert.Throws<MVException>(() => rec.addField("Phone", "123"));
            Assert.Equal(MVErrors.IREC_NOFLDSCHEMA, ex.getErrNo());
            // A second field schema named City is refused even with a new id, so field names must
            // be unique within a schema.
            Assert.Throws<MVException>(() => rec.getRecSchema().addFieldSchema(
                new ITFieldSchema(9, 10, 9, "City", "City", DBEnums.DataType.VARCHAR, 17)));
        }

        [Fact]
        public void FlxStringHasOneColumnPerCountedField()
        {
            var rec = new ITRecord(Schema());
            rec.addField("City", "Leeds");
            rec.addField("vf_Type", "x");
            // With the arguments (1, false) only two of the three fields are counted, so vf_Type
            // is left out; with (-1, true) all three are counted.
            Assert.Equal(2, rec.getRecSchema().getNoFields(1, false));
            // Name was never added yet still takes a column, empty before the tab, while vf_Type,
            // which was added, is not written.
            Assert.Equal("\tLeeds", rec.toFlxString(1, false));
            Assert.Equal(3, rec.getRecSchema().getNoFields(-1, true));
        }
    }
}
