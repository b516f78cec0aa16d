/*
 * Writes address data for accounts and contacts into ADDRESS rows. A parent record carries virtual
 * fields named vfPrimary_<label> and vfShipping_<label>, which addStdAdrsFields adds to a schema
 * and data dictionary. buildAdrsRec collects the dirty ones of each type into an address record.
 * insertStdAdrsFields inserts those records, or a blank account address, or a copy of the
 * account's primary address for a contact. It then writes the resulting ADDRESSID and SHIPPINGID
 * back into the parent record. updateStdAdrsFields reads the parent's stored IDs and updates or
 * inserts each address to match. insertRec handles ADDRESS rows mapped directly, tying them to the
 * contact or account ancestor.
 */
namespace com.peltatec.inaport.db.saleslogix {
    using System;
    using System.Collections;

    using log4net;

    using com.peltatec.inaport.db;
    using com.peltatec.inaport.db.datadict;
    using com.peltatec.inaport.db.connectors;
    using com.peltatec.inaport.profile;
    using com.peltatec.inaport.db.indexes;
    using com.peltatec.inaport.exceptions;

	/// <summary>
	/// Class <c>SLXLogTableAddress</c>
	/// </summary>
    [Serializable()]
	public class SLXLogTableAddress : DBLogTable {
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(SLXLogTableAddress).FullName);
    	/// <summary>
    	/// The order Primary then Shipping sets the order of the virtual field blocks and their
    	/// field IDs in addStdAdrsFields.
    	/// </summary>
    	public static String[] stdAdrsTypes = new String[] {"Primary", "Shipping"};
    	public const String PRIMARY = "Primary";
    	public const String SHIPPING = "Shipping";
    	/// <summary>
    	/// Column positions within each mapStdFields row.
    	/// </summary>
    	private const int STD_FLDLABEL = 0, STD_FLDNAME = 1, STD_TYPE = 2, STD_LEN = 3;

    	/// <summary>
    	/// Each row holds the virtual-field label suffix, the ADDRESS column it maps to, the data
    	/// type and the length. There are twelve rows, so the two address types yield 24 virtual
    	/// fields.
    	/// </summary>
    	public static object[][] mapStdFields = {
         	new object[] {"Description", "DESCRIPTION", DBEnums.DataType.CHAR, 64},
       		new object[] {"Salutation", "SALUTATION", DBEnums.DataType.CHAR, 64},
          	new object[] {"Address1", "ADDRESS1", DBEnums.DataType.CHAR, 64},
          	new object[] {"Address2", "ADDRESS2", DBEnums.DataType.CHAR, 64},
       		new object[] {"Address3", "ADDRESS3", DBEnums.DataType.CHAR, 64},
       		new object[] {"Address4", "ADDRESS4", DBEnums.DataType.CHAR, 64},
          	new object[] {"City", "CITY", DBEnums.DataType.CHAR, 32},
          	new object[] {"State", "STATE", DBEnums.DataType.CHAR, 32},
       		new object[] {"County", "COUNTY", DBEnums.DataType.CHAR, 32},
          	new object[] {"Country", "COUNTRY", DBEnums.DataType.CHAR, 32},
          	new object[] {"PostalCode", "POSTALCODE", DBEnums.DataType.CHAR, 24},
          	new object[] {"TimeZone", "TIMEZONE", DBEnums.DataType.CHAR, 64}
         };

		private ArrayList customAdrsTypes;
		private ITRecordSchema physSchema;
        private PhysDB physDB;
        /// <summary>
        /// These are null without a matching ancestor. setParentAcntTbl can replace the account
        /// table after construction.
        /// </summary>
        SLXLogTableAccount parentAcntTbl;
        SLXLogTableContact parentContactTbl;

		public SLXLogTableAddress(IPTableNode tblNode, ITablePhysical physTable, ConnectorBase conn)
			: base(tblNode, (SLXPhysTable)physTable, conn) {

			physDB = conn.getPhysDB();
	        customAdrsTypes = new ArrayList();
	        customAdrsTypes.Add("New");

            IPTableNode pNode = tblNode.getAncestor("ACCOUNT");

            if (pNode != null) {
                parentAcntTbl =(SLXLogTableAccount)pNode.getLogTable();
            }

            pNode = tblNode.getAncestor("CONTACT");

            if (pNode != null) {
                parentContactTbl = (SLXLogTableContact) pNode.getLogTable();
            }
        }

        public void setParentAcntTbl(SLXLogTableAccount acntTbl) {
            parentAcntTbl = acntTbl;
        }

		/// <summary>
		/// Returns the <c>ITRecordSchema</c> for the table.
		/// </summary>
		/// <returns></returns>
		public override ITRecordSchema getRecordSchema() {
			// Cached on first use. Unlike the activity table, no virtual fields are added to this
			// schema.
			if (physSchema == null) {
				physSchema = ((SLXPhysTable)physTable).getRecordSchema();
			}

			return physSchema;
		}

		public override TablePrimaryKey insertRec(ITRecord srcRec, ITRecord adrsRec, TablePrimaryKey parentKey) {

             // A contact ancestor takes precedence over an account ancestor as ENTITYID. With
             // neither, ENTITYID is not passed to chkFld at all.
             if (parentContactTbl != null) {
                chkFld(adrsRec, "ENTITYID", parentContactTbl.getCacheVal("CONTACTID"));
            }
            else if (parentAcntTbl != null) {
                chkFld(adrsRec, "ENTITYID", parentAcntTbl.getCacheVal("ACCOUNTID"));
            }

			// The flags and DESCRIPTION are passed to chkFld before the insert is delegated to the
			// base class.
			chkFld(adrsRec, "ISPRIMARY", "F");
			chkFld(adrsRec, "ISMAILING", "F");
			chkFld(adrsRec, "DESCRIPTION", "Mailing");

			return base.insertRec(srcRec, adrsRec, parentKey);
		}

		/// <summary>
		/// Updates the address record.
		/// </summary>
		/// <param name="srcRec"></param>
		/// <param name="adrsRec"></param>
        /// <param name="adrsPK"></param>
        /// <param name="parentKey"></param>
        /// <returns></returns>
		public override TablePrimaryKey updateRec(ITRecord srcRec, ITRecord adrsRec, TablePrimaryKey adrsPK, TablePrimaryKey parentKey) {
			return base.updateRec(srcRec, adrsRec, adrsPK, parentKey);
		}

        /// <summary>
        /// Field IDs continue after the schema's current maximum. With a maximum of 40,
        /// vfPrimary_Description gets 41 and vfPrimary_TimeZone 52, then vfShipping_Description 53
        /// through vfShipping_TimeZone 64. A dictionary field is added only when the table has none
        /// of that name.
        /// </summary>
        public static ITRecordSchema addStdAdrsFields(ITRecordSchema recSchema, DDTable ddTable) {
           ITFieldSchema newFieldSchema;
           string adrsType, tStr, adrsFldName;
           int lenType;
           DBEnums.DataType dataType;
            int nextFldId = recSchema.getMaxFieldId() + 1;
            DDField nDDField;

            for (int adrsTypeCnt = 0; adrsTypeCnt < stdAdrsTypes.Length; adrsTypeCnt++) {
                adrsType = stdAdrsTypes[adrsTypeCnt];
                tStr = "vf" + adrsType + "_";

                for (int fldMapIdx = 0; fldMapIdx < mapStdFields.Length; fldMapIdx++) {
                    adrsFldName = tStr + mapStdFields[fldMapIdx][STD_FLDLABEL];
                    lenType = (int) mapStdFields[fldMapIdx][STD_LEN];
                    dataType = (DBEnums.DataType)mapStdFields[fldMapIdx][STD_TYPE];
                    newFieldSchema = new ITFieldSchema(nextFldId, lenType, nextFldId,
                            adrsFldName, adrsFldName, dataType, 1);
                    recSchema.addFieldSchema(newFieldSchema);

                    //Add to DD if needed
                    nDDField = ddTable.getField(adrsFldName);

                    if (nDDField == null) {
                        nDDField = new DDField(adrsFldName, adrsFldName, "", dataType, lenType);
                        ddTable.addField(nDDField);
                    }

                    nextFldId++;
                }
            } // end for

            return recSchema;
        }

        /// <summary>
		/// Inserts the mailing and primary address fields for the parent table.
		/// </summary>
		/// <param name="parentRec"></param>
        /// <param name="parentKey"></param>
        /// <param name="isAcnt"></param>
        /// <param name="acntKey"></param>
		public void insertStdAdrsFields(ITRecord parentRec, TablePrimaryKey parentKey, bool isAcnt, TablePrimaryKey acntKey) {
            ITRecord primRec, shipRec = null;
            string newId, primAdrsId, shipId;
            TablePrimaryKey primKey = null, shipKey = null;

            // Each builder returns null when the parent record has no dirty field of that type, so
            // either record may be null here.
            primRec = buildAdrsRec(PRIMARY, parentRec, isAcnt);
            addInsertFields(primRec, parentRec, parentKey);

            shipRec = buildAdrsRec(SHIPPING, parentRec, isAcnt);
            addInsertFields(shipRec, parentRec, parentKey);

            if (dlog.IsDebugEnabled) {
                dlog.Debug("insertStdAdrsFields: isAcnt = " + isAcnt + "  parentKey = " + parentKey.getMatchVal());
            }

            // When both records exist, primary gets ISMAILING "F" and shipping gets ISPRIMARY "F",
            // so each row holds one role. A lone record keeps the flags passed through
            // addInsertFields.
            if (primRec != null) {
                if (dlog.IsDebugEnabled) {
                    dlog.Debug("insertStdAdrsFields: primRec is not null, setting up the flags");
                }

                if (shipRec != null) {
                    primRec.getField("ISMAILING").setVal("F");
                }

                primKey = ((SLXPhysTable)physTable).insertRec(primRec, parentKey);
            }

            if (shipRec != null) {
                if (dlog.IsDebugEnabled) {
                    dlog.Debug("insertStdAdrsFields: shipRec is not null, setting up the flags");
                }

                if (primRec != null) {
                    shipRec.getField("ISPRIMARY").setVal("F");
                }

                shipKey = ((SLXPhysTable)physTable).insertRec(shipRec, parentKey);

                // When only shipping data exists, its key also serves as the primary key, so
                // ADDRESSID and SHIPPINGID both point at that row.
                if (primRec == null) {
                    primKey = shipKey;
                }
            }

            // This path runs with no address data at all: an account gets a blank mailing row, and
            // a contact gets a copy of its account's primary address.
            if ((primRec == null) && (shipRec == null)) {
                if (dlog.IsDebugEnabled) {
                  dlog.Debug("insertStdAdrsFields: shipRec and primRec are null");
                }

                if (isAcnt) {
                    if (dlog.IsDebugEnabled) {
                        dlog.Debug("insertStdAdrsFields: isAcnt is true, so we are inserting a blank address");
                    }
                    //just insert a row in the address table
                    primRec = new ITRecord(this.getRecordSchema());
                    newId = ((SLXPhysTable)physTable).getNewSLXID();
                    primRec.addField("ADDRESSID", newId, true);
                    primRec.addField("ENTITYID", parentKey.getMatchVal().ToString(), true);
                    primRec.addField("DESCRIPTION", "Mailing", true);
                    primRec.addField("ISPRIMARY", "T", true);
                    primRec.addField("ISMAILING", "T", true);
                    chkFld(primRec, "DESCRIPTION", "Mailing");

                    if (dlog.IsDebugEnabled) {
                        dlog.Debug("insertStdAdrsFields: about to insert an address rec now");
                    }

                    primKey = ((SLXPhysTable)physTable).insertRec(primRec, parentKey);

                    if (dlog.IsDebugEnabled) {
                         dlog.Debug("insertStdAdrsFields: address record inserted");
                    }
                }
                else {
                    //contact without address: copy the primary address of the account
                    if (dlog.IsDebugEnabled) {
                        dlog.Debug("insertStdAdrsFields: parent is a contact");
                    }

                    // The selected column order matches the indexes 0 to 13 read below. sqlQuote
                    // doubles any single quotes in the account key.
                    String qStr = "SELECT type, description, address1, address2, address3, address4, city, state, county, country, postalcode, salutation, routing, timezone FROM address WHERE entityid = '" +
                            sqlQuote(acntKey.getMatchVal()) + "' AND isPrimary = 'T'";
            	    String[][] ret = physDB.query(qStr);

                     if (dlog.IsDebugEnabled) {
                         dlog.Debug("insertStdAdrsFields: queried the db and have the address info record for the account ");
                     }

                     primRec = new ITRecord(this.getRecordSchema());

            		// Only the first returned row is used, and null columns are skipped. With no
            		// primary address on the account, an MVException carrying the account key is
            		// thrown.
            		if (ret.Length != 0) {
                        if (ret[0][0] != null) {
                              primRec.addField("TYPE", ret[0][0], true);
            		    }

           		        if (ret[0][1] != null) {
                              primRec.addField("DESCRIPTION", ret[0][1], true);
           		        }

           		        if (ret[0][2] != null) {
                              primRec.addField("ADDRESS1", ret[0][2], true);
           		        }

           		        if (ret[0][3] != null) {
                              primRec.addField("ADDRESS2", ret[0][3], true);
           		        }

           		        if (ret[0][4] != null) {
                              primRec.addField("ADDRESS3", ret[0][4], true);
           		        }

           		        if (ret[0][5] != null) {
                              primRec.addField("ADDRESS4", ret[0][5], true);
           		        }

           		        if (ret[0][6] != null) {
                              primRec.addField("CITY", ret[0][6], true);
           		        }

           		        if (ret[0][7] != null) {
                              primRec.addField("STATE", ret[0][7], true);
           		        }

           		        if (ret[0][8] != null) {
                              primRec.addField("COUNTY", ret[0][8], true);
           		        }

           	            if (ret[0][9] != null) {
                              primRec.addField("COUNTRY", ret[0][9], true);
           		        }

           		        if (ret[0][10] != null) {
                              primRec.addField("POSTALCODE", ret[0][10], true);
           		        }

           		        if (ret[0][11] != null) {
                              primRec.addField("SALUTATION", ret[0][11], true);
           		        }

           		        if (ret[0][12] != null) {
                              primRec.addField("ROUTING", ret[0][12], true);
           		        }

           		        if (ret[0][13] != null) {
                              primRec.addField("TIMEZONE", ret[0][13], true);
           		        }

                        primRec.addField("ISPRIMARY", "T", true);
                        primRec.addField("ISMAILING", "T", true);

                        newId = ((SLXPhysTable)physTable).getNewSLXID();
                        primRec.addField("ADDRESSID", newId, true);
                        // The copy gets its own new ID and is tied to the contact's key, not the
                        // account's.
                        primRec.addField("ENTITYID", parentKey.getMatchVal().ToString(), true);

                        if (dlog.IsDebugEnabled) {
                            dlog.Debug("insertStdAdrsFields: about to insert the record");
                        }

                        primKey = ((SLXPhysTable)physTable).insertRec(primRec, parentKey);

                        if (dlog.IsDebugEnabled) {
                            dlog.Debug("insertStdAdrsFields: record inserted");
                        }
            	    }
            	    else {
            	        throw new MVException(MVErrors.SLX_NOPRIMARYACCADD, new object[] { acntKey.getMatchVal() });
            	    }
                }
            }

            // Every path that reaches this line has either set primKey or thrown.
            primAdrsId = primKey.getValFor("ADDRESSID");
            ITField fld = parentRec.getField("ADDRESSID");

            if (fld == null) {
                parentRec.addField("ADDRESSID", primAdrsId, true);
            }
            else {
                fld.setValAsStr(primAdrsId);
            }

            // Without a separate shipping row, SHIPPINGID falls back to the primary ID, so a
            // parent with one address points both fields at it.
            if (shipKey != null) {
                shipId = shipKey.getValFor("ADDRESSID");
            }
            else {
                shipId = primAdrsId;
            }

            fld = parentRec.getField("SHIPPINGID");

            if (fld == null) {
                parentRec.addField("SHIPPINGID", shipId, true);
            }
            else {
                fld.setValAsStr(shipId);
            }

            if (dlog.IsDebugEnabled) {
                dlog.Debug("insertStdAdrsFields: primAdrsID = " + primAdrsId + "  shipAdrsID = " + shipId);
            }
        }

        /// <summary>
        /// A null record passes through unchanged. Each non-null call fetches a fresh ID, so the
        /// primary and shipping records get different ADDRESSIDs.
        /// </summary>
        private ITRecord addInsertFields(ITRecord adrsRec, ITRecord parentRec, TablePrimaryKey parentKey) {
            //builds the fields necessary to insert an address record

            String newId;

            if (adrsRec != null) {
                newId = ((SLXPhysTable)physTable).getNewSLXID();

                chkFld(adrsRec, "ADDRESSID", newId);
                chkFld(adrsRec, "ENTITYID", parentKey.getMatchVal().ToString());
                chkFld(adrsRec, "ISPRIMARY",  "T");
                chkFld(adrsRec, "ISMAILING", "T");
                chkFld(adrsRec, "DESCRIPTION", "Mailing");
            }
            return adrsRec;
        }

        /// <summary>
        /// The record is created only on the first dirty match, so the result is null when nothing
        /// of this type is dirty. For example, a dirty vfPrimary_City holding "Oslo" becomes CITY
        /// "Oslo", with the source field's FieldMapOptions copied. The source field's dirty flag is
        /// then cleared, so a second call on the same parent record would not pick it up again.
        /// </summary>
        private ITRecord buildAdrsRec(String adrsType, ITRecord parentRec, bool isAcnt) {
            ITRecord newAdrsRec = null;
            String adrsFldName, tStr;
            ITField tFld;
            String fName = "vf" + adrsType + "_";

            for (int fldMapIdx = 0; fldMapIdx < mapStdFields.Length; fldMapIdx++) {
                adrsFldName = fName + mapStdFields[fldMapIdx][STD_FLDLABEL];
                tFld = parentRec.getField(adrsFldName);

                if ((tFld != null) && tFld.isDirty()) {
                    if (newAdrsRec == null) {
                        newAdrsRec = new ITRecord(getRecordSchema());
                    }

                    tStr = (String) mapStdFields[fldMapIdx][STD_FLDNAME];

                    newAdrsRec.addField(tStr, tFld.getVal(), true).FieldMapOptions = tFld.FieldMapOptions;
                    tFld.clearDirty();
                }
            }

            return newAdrsRec;
        }

        /// <summary>
        /// Unlike the insert path, nothing is done when no address field is dirty, and no account
        /// copy is made; acntKey is not read.
        /// </summary>
        public void updateStdAdrsFields(ITRecord parentRec, TablePrimaryKey parentKey, bool isAcnt, TablePrimaryKey acntKey) {
            ITRecord primRec = null, shipRec = null;
            string primId = null, shipId = null;
            TablePrimaryKey primKey, shipKey;

            primRec = buildAdrsRec(PRIMARY, parentRec, isAcnt);
            shipRec = buildAdrsRec(SHIPPING, parentRec, isAcnt);

            if ((primRec == null) && (shipRec == null)) {
                return;
            }

            //Get the current address ids of the parent
            String[][] ret;

            // The parent's stored address IDs are used only when exactly one row comes back.
            // Otherwise both IDs stay null, and each record present is inserted as new.
            if (isAcnt) {
                ret = physDB.query("SELECT addressid, shippingid FROM account WHERE accountid = '" +
            	   sqlQuote(parentKey.getMatchVal()) + "'");
            }
            else {
                ret = physDB.query("SELECT addressid, shippingid FROM contact WHERE contactid = '" +
            	   sqlQuote(parentKey.getMatchVal()) + "'");
            }

            int primIdx = 0;
            int shipIdx = 1;

            if (ret.Length == 1) {
                dlog.Debug("updateStdAdrsFields: row 0: addressid = " + ret[0][primIdx] + "  shipId = " + ret[0][shipIdx]);

                if (ret[0][primIdx] != null) {
                    primId = ret[0][primIdx];
                }

                if (ret[0][shipIdx] != null) {
                    shipId = ret[0][shipIdx];
                }
            }

            // True when the parent points ADDRESSID and SHIPPINGID at the same row, meaning one
            // address holds both roles.
            bool idsMatch = ((primId != null) && primId.Equals(shipId));

            if (primRec != null) {
                //mark Primary address access field flags
                chkFld(primRec, "ISPRIMARY", "T");
                chkFld(primRec, "ISMAILING", "F");
            }

            if (shipRec != null) {
                //mark mailing address access field flags
                chkFld(shipRec, "ISPRIMARY", "F");
                chkFld(shipRec, "ISMAILING", "T");
            }

            // With a shared row and both records present, shipId is cleared so shipping gets a new
            // row while the shared row keeps the primary role, with ISMAILING "F" marked as
            // mapped. A lone primary record keeps the mailing role. A lone shipping record is
            // written to the shared row as both primary and mailing.
            if (idsMatch) {
                if (primRec != null) {
                    if (shipRec != null) {
                        shipId = null;
                        chkFld(primRec, "ISMAILING", "F").FieldMapOptions.IsMapped = true;
                    }
                    else {
                        setFld(primRec, "ISMAILING", "T");
                    }
                }
                else {
                    primRec = shipRec;
                    shipRec = null;
                    setFld(primRec, "ISPRIMARY", "T");
                    setFld(primRec, "ISMAILING", "T");
                }
            }

            if (primRec != null) {
                // With no stored primary ID, the record is inserted and the new ADDRESSID is
                // written back into the parent record, marked as mapped.
                if (primId == null) {
                    addInsertFields(primRec, parentRec, parentKey);
                    primKey = ((SLXPhysTable)physTable).insertRec(primRec, parentKey);
                    chkFld(parentRec, "ADDRESSID", primKey.getValFor("ADDRESSID")).FieldMapOptions.IsMapped = true;
                }
                else {
                    // The key is rebuilt from the stored ID through the table's index manager, so
                    // the existing row is updated in place.
                    primKey = new TablePrimaryKey(((SLXPhysTable)physTable).getTableIndexManager(), primId);
                    primKey = ((SLXPhysTable)physTable).updateRec(primRec, primKey, parentKey);
                }
            }

            if (shipRec != null) {
                if (shipId != null) {
		            shipKey = new TablePrimaryKey(((SLXPhysTable)physTable).getTableIndexManager(), shipId);
                    shipKey = ((SLXPhysTable)physTable).updateRec(shipRec, shipKey, parentKey);
                }
                else {
                    addInsertFields(shipRec, parentRec, parentKey);
                    shipKey = ((SLXPhysTable)physTable).insertRec(shipRec, parentKey);
                    chkFld(parentRec, "SHIPPINGID", shipKey.getValFor("ADDRESSID")).FieldMapOptions.IsMapped = true;
                }
            }
        }

        /// <summary>
        /// A null value yields an empty string, and each single quote is doubled. For example,
        /// O'Neil becomes O''Neil inside the quoted SQL literal.
        /// </summary>
        private static string sqlQuote(object val) {
            return (val == null) ? "" : val.ToString().Replace("'", "''");
        }
	}
}
