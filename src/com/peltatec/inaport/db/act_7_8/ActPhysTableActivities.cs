/*
 * Maps ACT activities onto the generic record and table layer. The schema adds four CHAR fields to
 * the base schema: company, contact and opportunity id lists and an attachment file name.
 * getDataFor fills these fields and turns framework enum values into strings, while setDataFor
 * coerces incoming values for certain named fields and passes the rest to the base. An insert
 * needs a contact ancestor: it creates a template of the requested type or the default type, links
 * the contact and its company, saves, reloads the instance, applies the record and indexes it.
 */
using System;
using System.Text;

using com.peltatec.inaport.db;
using com.peltatec.inaport.db.indexes;
using com.peltatec.inaport.profile;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;

using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Activities;
using Act.Framework.Opportunities;
using Act.Framework.SupplementalFiles;

using Act.Shared.Collections;

using log4net;


namespace com.peltatec.inaport.db.act_7_8
{

	public class ActPhysTableActivities : ActPhysTableBase
	{
		/// <summary>
		/// Set only by the node constructor, and at most one of them is non-null: a contact
		/// ancestor takes precedence, and a company ancestor is looked up only when there is no
		/// contact ancestor.
		/// </summary>
		private ActPhysTableCompany m_parentComp;
		private ActPhysTableContact m_parentCont;
		private Act.Framework.Activities.ActivityManager m_actActivityMgr;

		public const String ACT_COMPANYLIST = "ActCompanyList";
		public const String ACT_CONTACTLIST = "ActContactList";
		public const String ACT_OPPLIST = "ActOpportunityList";
		public const String ACT_ATTACHFILENAME = "AttachmentFileName";

		/// <summary>
		/// Filled on the first call to getActivityTypeFor and reused for all later name lookups.
		/// </summary>
		private ActivityType[] m_types;

		public ActPhysTableActivities(Act.Framework.ActFramework fw) : base(fw)
		{
			dlog.Debug("ActPhysTableActivities: ctor about to create ActManagerActivities");
			m_mgr = new ActManagerActivities(fw);
			m_actActivityMgr = (Act.Framework.Activities.ActivityManager)m_mgr.getActManager();
			dlog.Debug("ActPhysTableActivities: ctor back from create ActManagerActivities");
		}


		public ActPhysTableActivities(Act.Framework.ActFramework fw, IPTableNode node, ConnectorBase con) : base(fw, node, con)
		{
			m_mgr = new ActManagerActivities(fw);
			m_actActivityMgr = (Act.Framework.Activities.ActivityManager)m_mgr.getActManager();

			//look up my ancestors 'contact' or 'company', as appropriate
			m_parentCont = null;
			m_parentComp = null;
			IPTableNode ipTab;
			if((ipTab = node.getAncestor("CONTACT")) != null)
			{
			    m_parentCont = (ActPhysTableContact)ipTab.getLogTable().getPhysTable();
			}

			if(m_parentCont == null)
			{
				if((ipTab = node.getAncestor("COMPANY")) != null)
				{
					m_parentComp = (ActPhysTableCompany)ipTab.getLogTable().getPhysTable();
				}
			}
		}


		public override ITRecordSchema getRecordSchema()
		{
			// Built once and then cached. The extra fields take ids after the base schema's
			// highest id: if the maximum is 20, the company list gets 21, the contact list 22, the
			// opportunity list 23 and the attachment name 24.
			if(m_recSchema == null)
			{
				ITRecordSchema recSchema = base.getRecordSchema();
				ITFieldSchema fs;
				int nextId = recSchema.getMaxFieldId();
				nextId++;
				fs = new ITFieldSchema(nextId, 0, nextId, ACT_COMPANYLIST, ACT_COMPANYLIST, DBEnums.DataType.CHAR, 1);
				recSchema.addFieldSchema(fs);

				nextId++;
				fs = new ITFieldSchema(nextId, 0, nextId, ACT_CONTACTLIST, ACT_CONTACTLIST, DBEnums.DataType.CHAR, 1);
				recSchema.addFieldSchema(fs);

				nextId++;
				fs = new ITFieldSchema(nextId, 0, nextId, ACT_OPPLIST, ACT_OPPLIST, DBEnums.DataType.CHAR, 1);
				recSchema.addFieldSchema(fs);

				nextId++;
				fs = new ITFieldSchema(nextId, 0, nextId, ACT_ATTACHFILENAME, ACT_ATTACHFILENAME, DBEnums.DataType.CHAR, 1);
				recSchema.addFieldSchema(fs);

				m_recSchema = recSchema;
			}
			return m_recSchema;
		}



		protected override object getDataFor(ITFieldSchema fs, Object actRec)
		{
			object theData;
			String fieldName = fs.getProgFieldName();
			// ActivityId is returned as a string, while the instance id, the creator id and the
			// Outlook flag are reported as null.
			if(fieldName.Equals("ActivityId", StringComparison.OrdinalIgnoreCase))
			{
				theData = ((Activity)actRec).ActivityId.ToString();
			}
			else if(fieldName.Equals("ActivityInstanceId", StringComparison.OrdinalIgnoreCase))
			{
				theData = null;
			}
			else if(fieldName.Equals("CreateUserId", StringComparison.OrdinalIgnoreCase))
			{
				theData = null;
			}
			else if(fieldName.Equals("Is Outlook", StringComparison.OrdinalIgnoreCase))
			{
				theData = null;
			}
			else if(fieldName.Equals(ACT_CONTACTLIST))
			{
				// Each key is followed by " // ", so two contacts give "k1 // k2 // ". A null
				// collection gives the literal NULL_VALUE, and an empty one gives an empty string.
				ActivityContactCollection acc  = ((Activity)actRec).GetActivityContactsFromDB();
				if(acc != null)
				{
					StringBuilder coln = new StringBuilder();
					foreach(ActivityContact co in acc)
					{
					  coln.Append(co.Key.ToString() + " // ");
					}
					theData = coln.ToString();
				}
				else
				{
					theData = "NULL_VALUE";
				}
			}
			else if(fieldName.Equals(ACT_COMPANYLIST))
			{
				CompanyList cList = ((Activity)actRec).GetCompaniesFromDB();
				if(cList != null)
				{
				    StringBuilder comp = new StringBuilder();
					foreach(Company co in cList)
					{
					  comp.Append(co.ID.ToString() + " // ");
					}
					theData = comp.ToString();
				}
				else
				{
					theData = "NULL_VALUE";
				}
			}
			else if(fieldName.Equals(ACT_OPPLIST))
			{
				OpportunityList clist = null;
				if(clist != null)
				{
					StringBuilder opp = new StringBuilder();
					foreach(Opportunity op in clist)
					{
						opp.Append(op.ID.ToString() + " // ");
					}
					theData = opp.ToString();
				}
				else
				{
					theData = "NULL_VALUE";
				}
			}
			else if(fieldName.Equals(ACT_ATTACHFILENAME))
			{
				// An attachment is reported by its file name, and a missing attachment is reported
				// as null.
				theData = ((Activity)actRec).Attachment;
				if(theData != null)
				{
				  theData = ((Attachment)theData).FileName;
				}
				else
				{
					theData = null;
				}
			}
			else
			{
				theData = base.getDataFor(fs, actRec);
			}

			// Values from the base lookup that are framework enums are replaced by their names, so
			// callers receive plain strings.
			if(theData is Act.Framework.CalendarDelegates.CalendarAccessLevel)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityInvitationStatus)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityPriority)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityRecurDayType)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityRecurModifier)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityRecurPeriod)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityRecurSpec)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityRecordSource)
			{
				theData = theData.ToString();
			}
			else if(theData is Act.Framework.Activities.ActivityType)
			{
				theData = theData.ToString();
			}

			return theData;
		}
		

		protected override void setDataFor(ITFieldSchema fs, object actRec, Object data)
		{
            // Null data is ignored, and the field keeps its current value.
            if(data != null)
			{
				Activity acty = (Activity)actRec;

				string fieldName = fs.getProgFieldName();

				// For now we will skip "TypeID", since there is not an easy way to go from it to Activity.Type
				//  We have the more logical "Type" field, so don't concern ourselves about setting a TypeId
				//  field
				if(fieldName.Equals("TypeID") || fieldName.Equals("EventName"))
				{
					return;
				}
				else if (fieldName.Equals("Type")) 
				{
					// If data is not a string, or the name matches no known type, control leaves
					// the if-chain and nothing is set; the base setter is not called either.
					if(data is string)
					{
						ActivityType at = getActivityTypeFor((string)data);
						if(at != null)
						{
							acty.Type = at;
							return;
						}
					}
				}
				
				// Have to coerce attachment into an Attachment
				else if (fieldName.Equals("Attachment")) 
				{
					if(data is string)
					{
						// The same string is passed for both string arguments of CreateAttachment.
						Attachment att = m_fw.SupplementalFileManager.CreateAttachment(AttachmentMate.Activity, (string) data, (string) data, false);
						acty.Attachment = att;
						return;
					}
				} 
				
				else if (fieldName.Equals("LeadMinutes"))
				{
					// convert to int
					if (Utils.IsNum(data))
					{
						int intVal = Convert.ToInt32(data);
						acty.LeadMinutes = intVal;
						return;
					} 
					else if (data is string)
					{
						int intVal = int.Parse((string) data);
						acty.LeadMinutes = intVal;
						return;
					}
				}
				
				else if (fieldName.Equals("IsAlarmed"))
				{
					// convert to bool
					bool b = bool.Parse(data.ToString());
					acty.IsAlarmed = b;
					return;
				}
				else if (fieldName.Equals("OrganizeUserId"))
				{
					// new Guid throws FormatException for text that is not in a GUID format.
					Guid orgId = new Guid(data.ToString());
					acty.OrganizeUserId = orgId;
					return;
				}
				else if (fieldName.Equals("ScheduledFor"))
				{
					// convert to Guid
					Guid myId = new Guid(data.ToString());
					acty.OrganizeUserId = myId;
					return;
				}
				else if (fieldName.Equals("ScheduledBy"))
				{
					// convert to Guid
					Guid myId = new Guid(data.ToString());
					acty.SetCreateUserID(myId);	
					return;
				}
				else if (fieldName.Equals("ScheduledWith"))
				{
					// convert to Guid
					Guid myId = new Guid(data.ToString());
					// The GUID is turned back into a string so the contact manager can look it up,
					// and the contact is then added to the activity's contact collection.
					ActivityContactCollection acc = acty.ActivityContacts;
					Contact ctt = (Contact)m_contMgr.findEntity(myId.ToString());
					acc.Add(ctt);
					return;
				}
				else
				{
					base.setDataFor(fs, actRec, data);
					return;
				}
			}
		}

		public override TablePrimaryKey insertRec(ITRecord rec, TablePrimaryKey parentKey)
		{
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("insertRec: parentKey: " + parentKey.getMatchVal());
			}

			// An insert needs a contact ancestor; without one, it fails with an error that names
			// Activities.
			if(m_parentCont == null)
			{
				throw new MVException(MVErrors.ACT_MUSTHAVECONTACT, new String[]{"Activities"});
			}

			ActivityType at = null;
			ITField fld = rec.getField("Type");
			if(fld != null)
			{
				// A Type value is used only when the field is dirty, and the field is then marked
				// clean.
				if(fld.isDirty())
				{
					String typeName = fld.getValAsStr();
					at = getActivityTypeFor(typeName);
					fld.setDirty(false);
				}
			}

			// A missing or unrecognised type name falls back to the type named To-do.
			if(at == null)
			{
				at = getActivityTypeFor("To-do");
			}

			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("insertRec: activityType = " + at.Name);
			}

			ActivityTemplate aty = m_actActivityMgr.CreateActivity(at);
			
			if(m_parentCont != null)
			{
				// Contact parent
				String contId = m_parentCont.getLastId();
				Contact ctt = (Contact)m_contMgr.findEntity(contId);
				if(ctt == null)
				{
					throw new DBRowException(MVErrors.ACT_FINDCONTACTFAIL, new string[]{contId, "Activities", "Not created"});
				}

				aty.ActivityContacts.Add(ctt);

				// The contact's linked company, if it has one, is attached as the activity's
				// company list.
				Company ctComp = ((ContactManager)m_contMgr.getActManager()).GetLinkedCompany(ctt);
				if(ctComp != null)
				{
				    CompanyList cl = m_compMgr.getCompanyList(ctComp.ID.ToString());
				    aty.SetCompanies(cl);
				}
			}
			else if(m_parentComp != null)
			{
				// Company parent
				string compId = m_parentComp.getLastId();
				CompanyList cl = m_compMgr.getCompanyList(compId);
				aty.SetCompanies(cl);
			}

			// The template is saved first, because the activity instance is then fetched by the
			// template's ActivityId.
			aty.Update();

			
			
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("insertRec: actTemplate.ActivityId: " + aty.ActivityId.ToString());
			}
			ActivityList l = m_actActivityMgr.GetActivityInstancesByActivityId(new Guid[]{aty.ActivityId});
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("insertRec: GetActivityInstancesByActivityId returned: " + l.Count.ToString());
			}

			// The first instance returned for the new id is treated as the created activity, and
			// the record's field values are applied to it and saved.
			Activity newAct = l[0];
			string newActId = newAct.ActivityId.ToString();

			
			updateEntity(newAct, rec);
			newAct.Update();
			// The new id is written into the record so the index entry carries the real key.
			chkFld(rec, "ActivityId", newActId);
			return indexManager.add(rec);
		}


		/// <summary>
		/// Compares names case-insensitively against the cached types, so "to-do" matches "To-do";
		/// returns null when no name matches.
		/// </summary>
		private ActivityType getActivityTypeFor(string typeName)
		{
			if(m_types == null)
			{
				 m_types = m_actActivityMgr.GetActivityTypes(true);
				if(dlog.IsDebugEnabled)
				{
					dlog.Debug("getActivityTypeFor: ActivityTypes  -------------------------------------------------");
					for(int i=0; i < m_types.Length; i++)
					{
						dlog.Debug("ActivityType: " + m_types[i].Name + "  Desc: " + m_types[i].Description);
					}
					dlog.Debug("getActivityTypeFor: ActivityTypes  -------------------------------------------------");
				}
			}

			// Find our type by its name
			for(int i=0; i < m_types.Length; i++)
			{
				if(m_types[i].Name.Equals(typeName, StringComparison.OrdinalIgnoreCase))
				{
					return m_types[i];
				}
			}
			return null;
		}


		public override TablePrimaryKey updateRec(ITRecord rec, TablePrimaryKey pkRec, TablePrimaryKey parentKey)
		{
			String idStr = pkRec.getMatchVal();
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("updateRec: id = " + pkRec.getMatchVal());
			}

			// If no activity exists with this id, a row error is raised.
			Activity actyRec = (Activity)((ActManagerActivities)m_mgr).findEntity(idStr);
			if(actyRec == null)
			{
				Object[] partArr = { "Activity.update", idStr };
				throw new DBRowException(MVErrors.ACT_FINDENTITYFAIL, partArr);
			}

			// The record's fields are copied onto the loaded activity and saved, and the key
			// returned by the index manager's update is passed back to the caller.
			updateEntity(actyRec, rec);
			actyRec.Update();

			pkRec = indexManager.update(rec, pkRec, parentKey);
			return pkRec;
		}


		public  TablePrimaryKey delRec(TablePrimaryKey pkRec, TablePrimaryKey parentKey)
		{
			String idStr = pkRec.getMatchVal();
			if(dlog.IsDebugEnabled)
			{
				dlog.Debug("delRec: id = " + pkRec.getMatchVal());
			}

			// The activity is deleted from ACT first, and its index entry is removed afterwards.
			Activity actyRec = (Activity)((ActManagerActivities)m_mgr).findEntity(idStr);
			m_mgr.deleteEntity(actyRec);


			indexManager.del(pkRec);

			return pkRec;
		}

		/// <summary>
		/// The "debug." prefix puts this class's debug output under a logger category separate from
		/// its plain type name.
		/// </summary>
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(ActPhysTableActivities).FullName);

	}

}
