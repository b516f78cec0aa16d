/*
 * Builds the whole ACCPAC dictionary inside the constructor, so a constructed object already holds
 * all sixteen tables. Each block calls the inherited addTable and then configures the DDTable it
 * returns. The deleted-row filter comes from an AccPacLogTable constant, the single id column is
 * added with addField, and DDKey objects are built, flagged and attached as primary or foreign
 * keys. A foreign key carries only the related table's name as a string and a #[...] expression
 * over a column of the table being defined, so keys are tied to tables only by matching those
 * names. Link tables hold one key back to their detail table and one key per parent table.
 */
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.accpac
{
    /// <summary>
    /// Data dictionary for the ACCPAC CRM schema: registers each table with its id field, primary
    /// key, deleted-record index filter and the foreign keys that link it to other tables.
    /// </summary>
    public class AccPacDDDatabase : DDDatabase
    {
        /// <summary>
        /// is_71 changes only the PHONE and EMAIL foreign keys; every other table is registered the
        /// same way for both values.
        /// </summary>
        public AccPacDDDatabase (bool is_71)            
            : base("ACCPAC", "ACCPAC CRM", "")
        {
            // Declared without a value; every later use follows an assignment from addTable, and
            // each assignment replaces the table being configured.
            DDTable table;
            // Reused for every foreign key. Each new DDKey replaces the reference, so
            // addForeignKey must run before the next assignment or the previous key is dropped
            // unregistered.
            DDKey fk;
            
            // Each table follows the same order: add the table, set its index filter, add the id
            // field, set the primary key, then add foreign keys. The table variable is reused, so
            // each block must finish before the next addTable.
            table = addTable("COMPANY", "Company", "Inaport will create the links between this table and the Person table");
            // The filter is a fixed string with a leading space, so appending it to the table name
            // gives "COMPANY where Comp_Deleted is null". Each table in this constructor uses its
            // own constant.
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_COMPANY);
            // The id column is the only field each table registers here. Its mixed-case spelling
            // is the one the primary key passes as its field and inside its #[...] expression, so
            // keep the two matching when adding a table.
            table.addField("COMP_COMPANYID", "Comp_CompanyId", "");
            // The key notes tell users not to map the id field when creating records, since ids
            // are created automatically.
            DDKey primKey = new DDKey("COMP_COMPANYID", "Primary Key", "Comp_CompanyId", "#[Comp_CompanyId]");
            primKey.setKeyNotes("Do NOT map to Comp_CompanyId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // The last argument is the expression used to look up the related record, written as
            // #[FieldName].
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Person table - Comp_PrimaryPersonId", "#[Comp_PrimaryPersonId]");
            // The same DDKey constructor builds primary and foreign keys alike. The flag set here,
            // together with the related table name below, is what separates a foreign key from a
            // primary key.
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            // COMPANY points to PERSON here and PERSON points back to COMPANY below, so foreign
            // keys refer to related tables by name rather than needing them to be added first.
            table.addForeignKey(fk);
            
            // ACCOUNT follows the COMPANY pattern: one foreign key to PERSON, read from the
            // account's primary person column.
            table = addTable("ACCOUNT", "Account", "Inaport will create the links between this table and the Person table");
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_ACCOUNT);
            table.addField("ACC_ACCOUNTID", "Acc_AccountId", "");
            primKey = new DDKey("ACC_ACCOUNTID", "Primary Key", "Acc_AccountId", "#[Acc_AccountId]");
            primKey.setKeyNotes("Do NOT map to Acc_AccountId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // Key names such as FK_Person recur across several tables; each instance is a separate
            // DDKey added to a different table.
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Person table - Acc_PrimaryPersonId", "#[Acc_PrimaryPersonId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);

            // PERSON carries two foreign keys, to COMPANY and ACCOUNT, so a person can be linked
            // to either parent.
            table = addTable("PERSON", "Person", "Inaport will create the links between this table and the Company table");
            // PERSON's filter and id are set the same way as the parent tables above before its
            // two outgoing keys are added.
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_PERSON);
            table.addField("PERS_PERSONID", "Pers_PersonId", "");
            primKey = new DDKey("PERS_PERSONID", "Primary Key", "Pers_PersonId", "#[Pers_PersonId]");
            primKey.setKeyNotes("Do NOT map to Pers_PersonId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // For a foreign key the second argument holds the related table's name, while a
            // primary key passes "Primary Key" in that position.
            fk = new DDKey("FK_Company", "COMPANY", "Foreign key Company table - Pers_CompanyId", "#[Pers_CompanyId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMPANY");
            table.addForeignKey(fk);
            // Each of the two keys reads its own column, Pers_CompanyId or Pers_AccountId, so a
            // person row can carry a value for either parent independently.
            fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Account table - Pers_AccountId", "#[Pers_AccountId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ACCOUNT");
            table.addForeignKey(fk);

            // Link tables join records to each other; the table's own notes say users should not
            // normally map to them.
            table = addTable("PERSON_LINK", "Person_Link", "You should NOT normally map to this table");
            // PERSON_LINK carries three foreign keys, to COMPANY, ACCOUNT and PERSON, each read
            // from its own PeLi_ column.
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_PERSON_LINK);
            table.addField("PELI_PERSONLINKID", "PeLi_PersonLinkId", "");
            primKey = new DDKey("PELI_PERSONLINKID", "Primary Key", "PeLi_PersonLinkId", "#[PeLi_PersonLinkId]");
            primKey.setKeyNotes("Do NOT map to PeLi_PersonLinkId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // The expressions spell the prefix PeLi_, matching the table's id field, while the
            // description text spells it Peli_. Only the expression holds the column reference.
            fk = new DDKey("FK_Company", "COMPANY", "Foreign key Company table - Peli_CompanyId", "#[PeLi_CompanyId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMPANY");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Account table - Peli_AccountId", "#[PeLi_AccountId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ACCOUNT");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - Peli_PersonId", "#[PeLi_PersonId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);

            // USERCONTACTS pairs a USERS row with a PERSON row through two foreign keys.
            table = addTable("USERCONTACTS", "UserContacts", "You should NOT normally map to this table");
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_USERCONACTS);
            table.addField("UCNT_ID", "UCnt_Id", "");
            primKey = new DDKey("UCNT_ID", "Primary Key", "UCnt_Id", "#[UCnt_Id]");
            primKey.setKeyNotes("Do NOT map to UCnt_Id field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // The related name USERS is passed as a string only; no check here ties it to a table
            // added in this constructor.
            fk = new DDKey("FK_Users", "USERS", "Foreign key Users table - ucnt_UserID", "#[ucnt_UserID]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("USERS");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Person", "PERSON", "Foreign key person table - ucnt_PersonID", "#[ucnt_PersonID]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);

            // ADDRESS has a primary key but no foreign keys; its links to company, account and
            // person are held in ADDRESS_LINK.
            table = addTable("ADDRESS", "Address", "Inaport will create the links between this table and the Person or Contact table");
            // ADDRESS is the only table between ACCOUNT and OPPORTUNITY here whose block ends
            // right after setPrimKey.
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_ADDRESS);
            table.addField("ADDR_ADDRESS_ID", "Addr_AddressId", "");
            // The key name passed here is UCNT_ID, the same name used for the USERCONTACTS key,
            // while the field and expression are the address id.
            primKey = new DDKey("UCNT_ID", "Primary Key", "Addr_AddressId", "#[Addr_AddressId]");
            primKey.setKeyNotes("Do NOT map to Addr_AddressId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);


            // ADDRESS_LINK carries four foreign keys, one back to ADDRESS and one each to COMPANY,
            // ACCOUNT and PERSON, each read from its own AdLi_ column.
            table = addTable("ADDRESS_LINK", "Address_Link", "You should NOT normally map to this table");
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_ADDRESS_LINK);
            table.addField("ADLI_ADDRESSLINKID", "AdLi_AddressLinkId", "");
            // ADDRESS_LINK, PHONELINK, EMAILLINK and COMM_LINK also pass UCNT_ID as the key name.
            // Each of these keys is set on its own table.
            primKey = new DDKey("UCNT_ID", "Primary Key", "AdLi_AddressLinkId", "#[AdLi_AddressLinkId]");
            primKey.setKeyNotes("Do NOT map to AdLi_AddressLinkId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // This key is added first, ahead of the parent keys. Each key in this block is built
            // from a separate DDKey, so reordering the blocks does not change which column each
            // key reads.
            fk = new DDKey("FK_Address", "ADDRESS", "Foreign key Address table - AdLi_AddressId", "#[AdLi_AddressId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ADDRESS");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Company", "COMPANY", "Foreign key Users table - AdLi_CompanyID", "#[AdLi_CompanyID]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMPANY");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Users table - AdLi_AccountID", "#[AdLi_AccountID]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ACCOUNT");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - AdLi_PersonID", "#[AdLi_PersonID]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);


            // The primary key is set before the is_71 branch, so both branches share the same id
            // column and key notes.
            table = addTable("PHONE", "Phone Table", "Inaport will create the links between this table and the Person or Contact table");
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_PHONE);
            table.addField("PHON_PHONEID", "Phon_PhoneId", "");
            primKey = new DDKey("PHON_PHONEID", "Primary Key", "Phon_PhoneId", "#[Phon_PhoneId]");
            primKey.setKeyNotes("Do NOT map to Phon_PhoneId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // When is_71 is true, all three PHONE foreign keys use the phone's own id expression
            // #[Phon_PhoneId] instead of separate company, account and person id fields.
            if (is_71)
            {
                // As an example, with is_71 true a PHONE row whose Phon_PhoneId is 12 supplies 12
                // to the COMPANY, ACCOUNT and PERSON keys alike.
                fk = new DDKey("FK_Company", "COMPANY", "Foreign key Users table - Phon_CompanyID", "#[Phon_PhoneId]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("COMPANY");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Users table - Phon_AccountID", "#[Phon_PhoneId]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("ACCOUNT");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - Phon_PersonID", "#[Phon_PhoneId]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("PERSON");
                table.addForeignKey(fk);
            }
            else
            {
                // With is_71 false, each key reads its own column. A row with Phon_CompanyID 5 and
                // Phon_PersonID 9 supplies 5 to the COMPANY key and 9 to the PERSON key.
                fk = new DDKey("FK_Company", "COMPANY", "Foreign key Users table - Phon_CompanyID", "#[Phon_CompanyID]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("COMPANY");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Users table - Phon_AccountID", "#[Phon_AccountID]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("ACCOUNT");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - Phon_PersonID", "#[Phon_PersonID]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("PERSON");
                table.addForeignKey(fk);
            }

            // PHONELINK uses the single PLink_RecordId expression for the company, account and
            // person keys, so one column is shared by all three parent tables.
            table = addTable("PHONELINK", "PHONELINK", "You should NOT normally map to this table");
            // PHONELINK sits between PHONE and its parents: one key to PHONE and three parent
            // keys.
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_PHONELINK);
            table.addField("PLink_LINKID", "PLink_LinkId", "");
            primKey = new DDKey("UCNT_ID", "Primary Key", "PLink_LinkId", "#[PLink_LinkId]");
            primKey.setKeyNotes("Do NOT map to PLink_LinkId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // As an example, a link row with PLink_PHONEId 12 and PLink_RecordId 40 supplies 12 to
            // the PHONE key and 40 to each of the COMPANY, ACCOUNT and PERSON keys.
            fk = new DDKey("FK_PHONE", "PHONE", "Foreign key PHONE table - PLink_PHONEId", "#[PLink_PHONEId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PHONE");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Company", "COMPANY", "Foreign key Company table - PLink_RecordId", "#[PLink_RecordId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMPANY");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Account table - PLink_EntityId", "#[PLink_RecordId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ACCOUNT");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Person table - PLink_EntityId", "#[PLink_RecordId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);


            // EMAIL mirrors PHONE, except that its ACCOUNT key is added before its COMPANY key in
            // both branches.
            table = addTable("EMAIL", "Email Table", "Inaport will create the links between this table and the Person or Contact table");
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_EMAIL);
            table.addField("EMAI_EMAILID", "Emai_EmailId", "");
            primKey = new DDKey("EMAI_EMAILID", "Primary Key", "Emai_EmailId", "#[Emai_EmailId]");
            primKey.setKeyNotes("Do NOT map to Emai_EmailId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // Same split as PHONE: when is_71 is true, all three EMAIL keys use #[Emai_EmailId].
            if (is_71)
            {
                // With is_71 true, an EMAIL row whose Emai_EmailId is 7 supplies 7 to all three
                // parent keys.
                fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Users table - Emai_AccountID", "#[Emai_EmailId]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("ACCOUNT");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Company", "COMPANY", "Foreign key Users table - Emai_CompanyID", "#[Emai_EmailId]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("COMPANY");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - Emai_PersonID", "#[Emai_EmailId]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("PERSON");
                table.addForeignKey(fk);
            }
            else
            {
                // With is_71 false, Emai_AccountID, Emai_CompanyID and Emai_PersonID each feed
                // only their own key.
                fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Users table - Emai_AccountID", "#[Emai_AccountID]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("ACCOUNT");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Company", "COMPANY", "Foreign key Users table - Emai_CompanyID", "#[Emai_CompanyID]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("COMPANY");
                table.addForeignKey(fk);
                fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - Emai_PersonID", "#[Emai_PersonID]");
                fk.setIsForeignKey(true);
                fk.setRelatedTblName("PERSON");
                table.addForeignKey(fk);
            }



            // Like PHONELINK, EMAILLINK uses ELink_RecordId for all three parent keys.
            table = addTable("EMAILLINK", "EMAILLINK", "You should NOT normally map to this table");
            // EMAILLINK has the same shape as PHONELINK, with one key back to EMAIL and three
            // parent keys.
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_EMAILLINK);
            table.addField("ELINK_LINKID", "ELink_LinkId", "");
            primKey = new DDKey("UCNT_ID", "Primary Key", "ELink_LinkId", "#[ELink_LinkId]");
            primKey.setKeyNotes("Do NOT map to ELink_LinkId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // The key back to EMAIL reads ELink_EmailId, while the three parent keys below all
            // read the same ELink_RecordId value.
            fk = new DDKey("FK_Email", "EMAIL", "Foreign key Email table - ELink_EmailId", "#[ELink_EmailId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("EMAIL");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Company", "COMPANY", "Foreign key Company table - ELink_RecordId", "#[ELink_RecordId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMPANY");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Account table - ELink_EntityId", "#[ELink_RecordId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ACCOUNT");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Person table - ELink_EntityId", "#[ELink_RecordId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);


            // COMMUNICATION's keys are added unconditionally; unlike PHONE and EMAIL, nothing here
            // depends on is_71.
            table = addTable("COMMUNICATION", "Communication", "Inaport will create the links between this table and the Person table");
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_COMMUNICATION);
            table.addField("COMM_COMMUNICATIONID", "Comm_CommunicationId", "");
            primKey = new DDKey("COMM_COMMUNICATIONID", "Primary Key", "Comm_CommunicationId", "#[Comm_CommunicationId]");
            primKey.setKeyNotes("Do NOT map to Comm_CommunicationId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
            // All three COMMUNICATION foreign keys use the communication's own id expression; the
            // parent links are held in COMM_LINK.
            fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Users table - Comm_CommunicationId", "#[Comm_CommunicationId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ACCOUNT");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Company", "COMPANY", "Foreign key Users table - Comm_CommunicationId", "#[Comm_CommunicationId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMPANY");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - Comm_CommunicationId", "#[Comm_CommunicationId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);



            // COMM_LINK carries four foreign keys, one to COMMUNICATION and one each to COMPANY,
            // ACCOUNT and PERSON. Each is read from its own CmLi_Comm_ column, unlike PHONELINK
            // and EMAILLINK, which share one record column.
            table = addTable("COMM_LINK", "Comm_Link", "You should NOT normally map to this table");
            table.setIndexFilter(AccPacLogTable.INDEX_FIL_COMMUNICATION_LINK);
            table.addField("CMLI_COMMLINKID", "CmLi_CommLinkId", "");
            primKey = new DDKey("UCNT_ID", "Primary Key", "CmLi_CommLinkId", "#[CmLi_CommLinkId]");
            primKey.setKeyNotes("Do NOT map to CmLi_CommLinkId field when creating records.  These are automatically created.");
            table.setPrimKey(primKey);
            // Despite its key name, this key relates to COMMUNICATION through both its second
            // argument and setRelatedTblName.
            fk = new DDKey("FK_Address", "COMMUNICATION", "Foreign key Address table - CmLi_Comm_CommunicationId", "#[CmLi_Comm_CommunicationId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMMUNICATION");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Company", "COMPANY", "Foreign key Users table - CmLi_Comm_CompanyId", "#[CmLi_Comm_CompanyId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("COMPANY");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Users table - CmLi_Comm_AccountId", "#[CmLi_Comm_AccountId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("ACCOUNT");
            table.addForeignKey(fk);
            fk = new DDKey("FK_Person", "PERSON", "Foreign key Company table - CmLi_Comm_PersonId", "#[CmLi_Comm_PersonId]");
            fk.setIsForeignKey(true);
            fk.setRelatedTblName("PERSON");
            table.addForeignKey(fk);


			// LIBRARY is the only table with five foreign keys, including COMMUNICATION and
			// OPPORTUNITY.
			table = addTable("LIBRARY", "Communication", "Inaport will create the links between this table and the Person table");
			// LIBRARY's block is built in the same order as the others.
			table.setIndexFilter(AccPacLogTable.INDEX_FIL_LIBRARY);
			table.addField("LIBR_LIBRARYID", "Libr_LibraryId", "");
            primKey = new DDKey("LIBR_LIBRARYID", "Primary Key", "Libr_LibraryId", "#[Libr_LibraryId]");
            primKey.setKeyNotes("Do NOT map to Libr_LibraryId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
			// The first three LIBRARY keys each read their own Libr_ column, so a library row can
			// point at a company, an account and a person at once.
			fk = new DDKey("FK_Company", "COMPANY", "Foreign key Company table - Libr_CompanyId", "#[Libr_CompanyId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("COMPANY");
			table.addForeignKey(fk);
			fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Account table - Libr_AccountId", "#[Libr_AccountId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("ACCOUNT");
			table.addForeignKey(fk);
			fk = new DDKey("FK_Person", "PERSON", "Foreign key Person table - Libr_PersonId", "#[Libr_PersonId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("PERSON");
			table.addForeignKey(fk);
			// The second argument here is in mixed case, but the related table name is set in
			// upper case to match the registered table name.
			fk = new DDKey("FK_Communication", "Communication", "Foreign key Communication table - Libr_CommunicationId", "#[Libr_CommunicationId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("COMMUNICATION");
			table.addForeignKey(fk);
			// OPPORTUNITY is added only after this block, so this key refers by name to a table
			// that does not yet exist at this point in the constructor.
			fk = new DDKey("FK_Opportunity", "OPPORTUNITY", "Foreign key Opportunity table - Libr_OpportunityId", "#[Libr_OpportunityId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("OPPORTUNITY");
			table.addForeignKey(fk);	
		

			// OPPORTUNITY carries three foreign keys to its primary company, account and person,
			// each read from its own Oppo_Primary column.
			table = addTable("OPPORTUNITY", "Opprtunity", "Inaport will create the links between this table and the Person/Company table");
			table.setIndexFilter(AccPacLogTable.INDEX_FIL_OPPORTUNITY);
			table.addField("OPPO_OPPORTUNITYID", "Oppo_OpportunityId", "");
            primKey = new DDKey("OPPO_OPPORTUNITYID", "Primary Key", "Oppo_OpportunityId", "#[Oppo_OpportunityId]");
            primKey.setKeyNotes("Do NOT map to Oppo_OppoaryId field when creating records. These are automatically created.");
            table.setPrimKey(primKey);
			// Each key reads its own column, so an opportunity row with Oppo_PrimaryCompanyId 3
			// and Oppo_PrimaryPersonId 8 supplies 3 to the COMPANY key and 8 to the PERSON key.
			fk = new DDKey("FK_Company", "COMPANY", "Foreign key Company table - Oppo_PrimaryCompanyId", "#[Oppo_PrimaryCompanyId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("COMPANY");
			table.addForeignKey(fk);
			fk = new DDKey("FK_Account", "ACCOUNT", "Foreign key Account table - Oppo_PrimaryAccountId", "#[Oppo_PrimaryAccountId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("ACCOUNT");
			table.addForeignKey(fk);
			fk = new DDKey("FK_Person", "PERSON", "Foreign key Person table - Oppo_PrimaryPersonId", "#[Oppo_PrimaryPersonId]");
			fk.setIsForeignKey(true);
			fk.setRelatedTblName("PERSON");
			table.addForeignKey(fk);
			

			// LEAD is added with no foreign keys; only its primary key and deleted-record filter
			// are set.
			table = addTable("LEAD", "Lead", "");
			// LEAD's filter follows the same rule as the other tables: only rows whose
			// Lead_Deleted is null pass.
			table.setIndexFilter(AccPacLogTable.INDEX_FIL_LEAD);
			table.addField("LEAD_LEADID", "Lead_LeadID", "");
			// Here the key name is passed in the same mixed case as the field, where the other
			// tables pass the key name in upper case.
			primKey = new DDKey("Lead_LeadID", "Primary Key", "Lead_LeadID", "#[Lead_LeadID]");
            primKey.setKeyNotes("Do NOT map to Lead_LeadID field when creating records. These are automatically created.");
            // LEAD is the last table registered. A new table goes in its own block after this one,
            // following the same order of calls.
            table.setPrimKey(primKey);

        }
   }
}
