/*
 * Acts as the logical table for text output and offers only the insert operation. doOp takes its
 * schema from the first source record it sees and runs the pre-operation hooks. It then maps the
 * record, inserts it and counts the insert, and runs the post-operation hooks.
 */
using log4net;
using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.indexes;


namespace com.peltatec.inaport.db.text
{
	public class TextLogTable :DBLogTable
	{
		private static ILog dlog = LogManager.GetLogger( "debug." + typeof(TextLogTable).FullName);

		public static readonly IntToStr[] TEXT_TABLEOPS = new IntToStr[]{
													new IntToStr(DBEnums.ROW_INSERT, "Create new record always")};

		public ITRecordSchema myTextRecSchema;


		public TextLogTable(IPTableNode tblNode, ITablePhysical physTable, com.peltatec.inaport.db.connectors.ConnectorBase conn):base(tblNode, physTable, conn)
		{
		}
		public override IntToStr[] getTableOps()
		{
			return TEXT_TABLEOPS;
		}
		public override ITRecordSchema getRecordSchema()
		{
			return myTextRecSchema;
		}
		public override TablePrimaryKey[] doOp(ITRecord srcRec, TablePrimaryKey parentKey, TablePrimaryKey currentMatch)
		{
			// The schema comes from the first source record and is kept for every later call.
			if(myTextRecSchema == null)
				myTextRecSchema = srcRec.getRecSchema();
			preOpPI(srcRec, parentKey, currentMatch);
			PreOpExpr(srcRec);
			clearRowCache();
			ITRecord targRec = newRecord();
			TablePrimaryKey[] returnVal = null;
			// For any other operation nothing is mapped or inserted and null is returned, yet the
			// pre- and post-operation hooks still run.
			if(myTblNode.getOp() == DBEnums.ROW_INSERT){
				returnVal = new TablePrimaryKey[1];
				doMap(srcRec, targRec, myTblNode.getInsertMap());
				returnVal[0] = insertRec(srcRec, targRec, parentKey);
				myTblNode.TableOpResult = DBEnums.TableOpResult.Inserted;
				myTblNode.incInserts();
			}

			PostOpExpr(srcRec);
			postOpPI(srcRec, parentKey, m_currentPrimaryKey);
			return returnVal;
		}
	}
}
