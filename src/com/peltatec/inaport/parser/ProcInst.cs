/*
 * Stores a name, a parameter array and a value, and hands them back unchanged through its getters;
 * the public string constants supply fixed names for callers to pass as the name.
 */
using System;

namespace com.peltatec.inaport.parser
{
	public class ProcInst: com.peltatec.inaport.db.IProcInst
	{

        public const string PI_SKIPFLD = "skipFld";
        public const string PI_RECSPLIT = "recSplit";
        public const string PI_RECSPLITEND = "recSplitEnd";
		public const string PI_WRITEMIME = "writeMime";
		public const string PI_ADDTOGRP = "addToGrp";
		public const string PI_CLEARGRP = "clearGrp";
		public const string PI_ATTACHAP = "attachAP";
		public const string PI_MAKEGRP = "makeGrp";
        public const string PI_REMOVEGRP = "removeGrp";
		public const string PI_REMOVEFRMGRP = "removeFromGrp";
		public const string PI_ADDLINKEDDOC = "addlinkeddoc";
		public const string PI_DELRECORDS = "deleterecords";
        public const string PI_DELORPHANEDRECS = "deleteOrpahnedRecs";
		public const string PI_REBUILDGRPS = "rebuildgroups";
		public const string PI_NOTESHDR = "notesHdr";
		public const string PI_REPNOTE = "repNote";
        public const string PI_CREATECAL = "createCal";
        public const string PI_SLXGLOBID = "slxGlobID";
        public const string PI_SLXSETOWNER = "slxSetOwner";
		public const string PI_SLXSETUSER = "slxSetAcntMgr";

		public const string PI_ACPSETUSER = "setaccpacuser";
		public const string PI_ACPSETUSERID = "setcrmuserbyid";
		public const string PI_ACPSETPRIMARYCONTACT = "setaccpacprimecontact";
		public const string PI_CRMSETTERRITORY = "setcrmterritory";
		public const string PI_MSSETOWNER = "msSetOwner";
		public const string PI_MSSETTERRITORY = "msSetTerr";
		public const string PI_MSSETPRIMCONTACT = "msSetPrimContact";
		public const string PI_ACTSETRECMGR = "actSetRecMgr";

		/// <summary>
		/// Set once by a constructor and never changed afterwards.
		/// </summary>
		private string name;
        private Object[] m_params;
        private object val;

        /// <summary>
        /// When no value is given, the name itself serves as the value, so getVal returns the same
        /// string as getName.
        /// </summary>
        public ProcInst(string name, Object[] piParams)
        {
            this.name = name;
            m_params = piParams;
            val = name;
        }

        /// <summary>
        /// Takes an explicit value, which may differ from the name or be null.
        /// </summary>
        public ProcInst(string name, Object[] piParams, object val)
        {
            this.name = name;
            m_params = piParams;
            this.val = val;
        }

        public string getName()
		{
			return name;
		}

		public object getVal()
		{
			return val;
		}

		/// <summary>
		/// Returns the same array passed to the constructor, not a copy, so changes to its elements
		/// are seen by every holder of this instance.
		/// </summary>
		public Object[] getParams()
		{
			return m_params;
		}
	}
}
