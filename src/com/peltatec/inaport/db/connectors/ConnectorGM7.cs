/*
 * Subclass whose constructor marks both the GMBase and contact-set stores as SQL Server, so every
 * inherited connection string and factory takes the SqlClient branch. It adds a boolean "useXML"
 * parameter that is created on demand with a default of false, and reports its own type id and
 * descriptions.
 */
using com.peltatec.utils.config;
namespace com.peltatec.inaport.db.connectors{
  public class ConnectorGM7 : ConnectorGM{
    public ConnectorGM7() : base(){
		base.setIsGMBaseSQL(true);
		base.setIsContactSetSQL(true);			
	 }
        public void setUseXML(bool val){
			ConnectorParam cp = (ConnectorParam)m_conParams.get("useXML");
			if (cp == null){
				cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "useXML", "Use XML for source", "Use XML API");
				m_conParams.put(cp.getKey(), cp);	
			}

			cp.setValue(val);
		
		}

        /// <summary>
        /// If "useXML" was never set, it is created with false and stored, so later reads return
        /// the same object.
        /// </summary>
        public bool getUseXML(){
			ConnectorParam cp = (ConnectorParam)m_conParams.get("useXML");

			if (cp == null){
				cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "useXML", "Use XML for source", "Use XML API");
				cp.setValue(false);
				m_conParams.put(cp);	
			}

			return cp.getBoolValue();
			
		}
		public override int getID(){
			return Connector.TYPE_GOLDMINE_7;
		}

		public override string getTypeDesc(){
			return "GoldMine 7.x, 8.x";
		}

		public override string getTypeNotes(){
			return "GoldMine 7.x, 8.x";
		}
	};
}
