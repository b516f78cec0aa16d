namespace com.peltatec.inaport.db.saleslogix
{
	using com.peltatec.inaport.db.connectors;
	using com.peltatec.inaport.db.datadict;
	using com.peltatec.inaport.db.indexes;
	using com.peltatec.inaport.exceptions;
	using com.peltatec.inaport.profile;

	using System;

	using log4net;

	/// <summary>
	/// Logical table for ACCOUNT. It allocates the account id, writes the account's primary and
	/// shipping addresses through its ADDRESS helper, and keeps ACCOUNTID, ACCOUNT and SECCODEID in
	/// the row cache for the child tables (contacts, addresses, opportunities, activities).
	/// </summary>
	public class SLXLogTableAccount : DBLogTable
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(SLXLogTableAccount).FullName);

		public const string F_ACCOUNTID = "ACCOUNTID";
		public const string F_ACCOUNT = "ACCOUNT";
		public const string F_SECCODEID = "SECCODEID";

		private SLXLogTableAddress myAdrsTbl;
		private SLXPhysTable m_physTable;
		private SLXTableFactory myTableFac;

		/// <summary>
		/// Sets up the account table and its address helper, creating a default ADDRESS profile
		/// node when the profile has none.
		/// </summary>
		public SLXLogTableAccount(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			: base(tblNode, physTable, conn)
		{
			myTableFac = (SLXTableFactory)conn.getTableFactory();
			m_physTable = (SLXPhysTable)physTable;
			String defUserId = myTblNode.getDefaultUserId();
			if (defUserId == null || defUserId.Equals(""))
			{
				defUserId = ((ConnectorSLXBase)conBase).getDefSLXUserId();
			}

			// The cache entries exist before the address helper is built, so it can read them.
			m_currentRowCache.Add(F_ACCOUNTID, new DBLogTable.RowCacheEntry(null));
			m_currentRowCache.Add(F_ACCOUNT, new DBLogTable.RowCacheEntry(null));
			m_currentRowCache.Add(F_SECCODEID, new DBLogTable.RowCacheEntry(null));

			IPTableNode adrsNode = tblNode.getDescendent("ADDRESS");
			if (adrsNode != null)
			{
				myAdrsTbl = (SLXLogTableAddress)myTableFac.getLogicalTable(adrsNode, conn);
			}
			else
			{
				adrsNode = new IPTableNode("ADDRESS", tblNode);
				adrsNode.setOp(10);
				adrsNode.setDefaultUserId(defUserId);
				adrsNode.setOwnerSecCode(myTblNode.getOwnerSecCode());

				DDTable addressTbl = conn.getDatabaseDef().getTable("ADDRESS");
				IPTableIndexes keys = new IPTableIndexes();
				keys.setPKExpr(addressTbl.getPrimKey().getKeyExpr());
				keys.setFKMap(new IPIndexMap(tblNode.getIndexSetup().getPKExpr(), addressTbl.getForeignKeyFor(F_ACCOUNT).getKeyExpr()));
				adrsNode.setIndexSetup(keys);
				adrsNode.setCheckTargetDifferent(tblNode.getCheckTargetDifferent());
				adrsNode.setTruncateFlds(tblNode.getTruncateFlds());
				myAdrsTbl = (SLXLogTableAddress)myTableFac.getLogicalTable(adrsNode, conBase);
			}
			myAdrsTbl.setParentAcntTbl(this);
		}

		public override void init(IUpdateCallback caller)
		{
			m_physTable.initIndexes(caller);
			myAdrsTbl.init(caller);
		}

		/// <summary>
		/// The ACCOUNT columns plus the virtual Primary and Shipping address fields.
		/// </summary>
		public override ITRecordSchema getRecordSchema()
		{
			if (this.myRecSchema == null)
			{
				this.myRecSchema = m_physTable.getRecordSchema();
				SLXLogTableAddress.addStdAdrsFields(this.myRecSchema, this.myDDTable);
			}
			return myRecSchema;
		}

		/// <summary>
		/// An account must have a name (error 85008). It gets a new id, its upper-case name, the
		/// node's account manager and owner, and its addresses, which are written first so that
		/// ADDRESSID and SHIPPINGID can be set on the account row.
		/// </summary>
		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord acntRec, TablePrimaryKey parentKey)
		{
			ITField fld = acntRec.getField(F_ACCOUNT);
			if (fld == null || fld.isNull() || fld.getValAsStr().Trim().Equals(""))
			{
				throw new MVException(MVErrors.SLX_MUSTHAVEACCOUNTFIELD);
			}
			chkFld(acntRec, "ACCOUNT_UC", fld.getValAsStr().ToUpper());

			String newAcntID = chkFld(acntRec, F_ACCOUNTID, m_physTable.getNewSLXID()).getValAsStr();
			TablePrimaryKey key = new TablePrimaryKey(m_physTable.getTableIndexManager(), newAcntID);

			chkFld(acntRec, "ACCOUNTMANAGERID", myTblNode.getCurrentSLXUserId());
			chkFld(acntRec, F_SECCODEID, myTblNode.getCurrentSLXOwnerId());

			if (dlog.IsDebugEnabled)
			{
				dlog.Debug("insertRec: ACCOUNTID = " + newAcntID);
			}

			myAdrsTbl.insertStdAdrsFields(acntRec, key, true, key);

			// The row cache is updated before the physical insert so children see this account's
			// values.
			this.m_currentPrimaryKey = key;
			this.updateRowCache(acntRec);
			key = m_physTable.insertRec(acntRec, parentKey);

			return key;
		}

		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord acntRec, TablePrimaryKey acntKey, TablePrimaryKey parentKey)
		{
			ITField fld = acntRec.getField(F_ACCOUNT);
			if (fld != null && fld.isDirty())
			{
				chkFld(acntRec, "ACCOUNT_UC", fld.getValAsStr().ToUpper());
			}

			myAdrsTbl.updateStdAdrsFields(acntRec, acntKey, true, acntKey);

			acntKey = m_physTable.updateRec(acntRec, acntKey, parentKey);

			this.m_currentPrimaryKey = acntKey;
			this.updateRowCache(acntRec);

			return acntKey;
		}
	}
}
