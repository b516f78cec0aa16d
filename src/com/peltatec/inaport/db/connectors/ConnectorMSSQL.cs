using System;
using System.Data.Common;
using System.Data.SqlClient;
using com.peltatec.utils.config;
using com.peltatec.inaport.exceptions;
using com.peltatec.utils;
using com.peltatec.inaport.db.datadict;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// Connector for Microsoft SQL Server databases.
	/// </summary>
	public class ConnectorMSSQL : ConnectorBase
	{
		/// <summary>
		/// The cast fails with InvalidCastException if the base copy is not of this runtime type,
		/// so subclasses rely on the base creating an instance of the most derived type.
		/// </summary>
		public override object deepCopy()
		{
			return (ConnectorMSSQL)base.deepCopy();
		}

        private DDDatabase myDataDic;

        public ConnectorMSSQL()
		{
            // Registers the default parameters so that saved XML and the config dialog see all
            // four keys even before any setter runs.
            for (int i = 0; i < initParams.Length; i++)
            {
                m_conParams.put(initParams[i]);
            }
            setKey("MSSQL");
            myDataDic = new DDDatabase();
        }

		/// <summary>
		/// Field initializers run before the constructor body, so this array is already populated
		/// when the constructor loop reads it.
		/// </summary>
		private ConnectorParam[] initParams = {	
											   new ConnectorParam(ConnectorParam.TYPE_BOOL, 
											      "useWinAuth",
											      "Use Windows Authentication", 
											      "Use Windows Authentication."),
												  new ConnectorParam(ConnectorParam.TYPE_BOOL, 
													"useStaticCursor",
													"Use Static Cursor", 
													"Use Static Cursor"),
												  new ConnectorParam(ConnectorParam.TYPE_INT, 
													"netlib",
													"Choose network library for connection", 
													"Choose network library for connection"),
												  new ConnectorParam(ConnectorParam.TYPE_BOOL, 
													"UseTableSchemaInName",
													"Use table schema in name",
													"Use table schema in name")};

        /// <summary>
        /// Set fTrue if you want to use integrated Windows Authentication
        /// </summary>
        public void setUseWinAuth(bool val)
        {
            // If the parameter was dropped from the map, for example by a load that left it out,
            // it is recreated here before the value is set.
            ConnectorParam cp = (ConnectorParam)m_conParams.get("useWinAuth");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "useWinAuth",
                    "Use Windows Authentication", "Use Windows Authentication.");
				m_conParams.put(cp.getKey(), cp);
            }
            cp.setValue(val);
        }
        /// <summary>
        /// Returns true if we're to use integrated Windows Authentication
        /// </summary>
        public bool getUseWinAuth()
        {
            // Reading an unset flag adds it to the map as a side effect, so a later save writes it
            // out.
            ConnectorParam cp = (ConnectorParam)m_conParams.get("useWinAuth");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "useWinAuth",
                    "Use Windows Authentication", "Use Windows Authentication.");
                m_conParams.put(cp);
            }
            // A missing or empty value reads as false and is stored back as "False".
            return cp.getBoolValue();
        }

		/// <summary>
		/// Set the network library to use.
		/// </summary>
		/// <param name="val"></param>
		public void setNetLib(int val)
		{
			ConnectorParam cp = (ConnectorParam)m_conParams.get("netlib");
			if (cp == null)
			{
				cp = new ConnectorParam(ConnectorParam.TYPE_INT, "netlib",
					"Choose network library for connection", "Choose network library for connection");
				m_conParams.put(cp.getKey(), cp);
			}
			cp.setValue(val);
		}
		/// <summary>
		/// Returns the network library in use. Returns 0 if netlib not set.
		/// </summary>
		/// <returns></returns>
		public int getNetLib()
		{
			ConnectorParam cp = (ConnectorParam)m_conParams.get("netlib");
			if (cp == null)
			{
				cp = new ConnectorParam(ConnectorParam.TYPE_INT, "netlib",
					"Choose network library for connection", "Choose network library for connection");
				m_conParams.put(cp);
			}
			// A missing or empty value reads as 0 and is stored back as "0", so an unset netlib
			// leaves the provider default in place.
			return cp.getIntValue();
		}

        public void setUseTableSchemaInName(bool val)
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("UseTableSchemaInName");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "UseTableSchemaInName",
                    "Use table schema in name", "Use table schema in name");
                m_conParams.put(cp.getKey(), cp);
            }
            cp.setValue(val);
        }
        /// <summary>
        /// Returns true if the table schema is to be used in the table name. Returns false if not set.
        /// </summary>
        /// <returns></returns>
        public override bool getUseTableSchemaInName()
        {
            ConnectorParam cp = (ConnectorParam)m_conParams.get("UseTableSchemaInName");
            if (cp == null)
            {
                cp = new ConnectorParam(ConnectorParam.TYPE_BOOL, "UseTableSchemaInName",
                    "Use table schema in name", "Use table schema in name");
				// Sets an explicit false so the stored value is "False" rather than empty.
				cp.setValue(false);
                m_conParams.put(cp);
            }
            return cp.getBoolValue();
        }


        /// <summary>Get the distinct ID for this type of connector.</summary>
        public override int getID()
        {
            return 600;
        }

        /// <summary>Get a text description for this Connector. Not shown to the user.</summary>
        public override string getTypeDesc()
        {
            return "Microsoft SQL Server";
        }

        /// <summary>Get a text description for this Connector. Not shown to the user.</summary>
        public override string getTypeNotes()
        {
            return "Microsoft SQL Server 2000";
        }

        /// <summary>Get the data source type identifier.
        /// Used by the screen to decide what types of editor controls etc. it needs to present.</summary>
        public override int getDSType()
        {
            return DSO_SERVER;
        }

        /// <summary>Return a predefined list for the data source.
        /// For example, for PathList the data source is a list of folders to search.
        /// Throws an MVException if no list exists for this connector.</summary>
        public override IntToStr[] getDSList()
        {
            throw new MVException(MVErrors.NOTIMPLEMENTED);
        }

        /// <summary>
        /// Get a text description to help the user understand what the Data Source is.
        /// For example, the data source for Access Connectors is a file. 
        /// The description would help the user understand that he needs to choose an
        /// appropriate database file.
        /// </summary>
        public override string getDSDesc()
        {
            return "Enter the name of the server holding the required database";
        }
        /// <summary>
        /// Get a text description to help the user understand what the Database field is for.
        /// </summary>
        public string getDBDesc()
        {
            // Not required for SQL Server.
            return "";
        }

        /// <summary> Indicates whether or not the connector supports retrieving the database user list. </summary>
        /// <returns> true if supported.
        /// </returns>
        public override bool supportsGetUserInfo()
        {
            return true;
        }
        /// <summary> Indicates whether or not the connector supports unicode. </summary>
        /// <returns> true if supported.
        /// </returns>
        public override bool supportsSQLUnicode()
        {
            return true;
        }
        /// <summary> Indicates whether or not the connector supports the use of a data
        /// reader instead of a recordset (for faster read-only data access).
        /// </summary>
        /// <returns> true if supported.
        /// </returns>
        public override bool supportsUseDataReader()
        {
            return true;
        }

        /// <summary> Gets the DbProviderFactory to be used by the connector</summary>
        public override DbProviderFactory getProviderFactory()
        {
            if (m_providerFactory == null)
            {
                // The factory is cached after the first call and reused for every later call.
                m_providerFactory = DbProviderFactories.GetFactory("System.Data.SqlClient");
            }
            return m_providerFactory;
        }

        /// <summary>
        /// Get a String containing the server level database connection parameters.
        /// This is used when the engine is working with server based objects such as
        /// user lists, server info, or database name lists etc.
        /// </summary>
        public override string getServerSchemaConStr()
        {
            string retConStr;
            // Builds the string by plain concatenation, so a ';' inside the server name, login or
            // password would split into extra keywords; getDataConStr uses the builder, which
            // quotes such values.
            if (getUseWinAuth())
                retConStr = "Data Source=" + getBaseServerName() + ";Integrated Security=SSPI;"
                    + "Application Name=Inaport;Connect Timeout="
                    + getConnectionTimeout().ToString();
            else
                retConStr = "Data Source=" + getBaseServerName() + ";User Id="
                    + getBaseLoginName()
                    + ";Password=" + getBasePassword() + ";" + "Application Name=Inaport;Connect Timeout="
                    + getConnectionTimeout().ToString();
            return retConStr;
        }

        /// <summary>
        /// Get a String containing the database connection parameters.
        /// </summary>
        public override string getDatabaseSchemaConStr()
        {
            // Not required for SQL Server.
            return getDataConStr();
        }

        /// <summary>
        /// Get a String containing the database connection parameters.
        /// </summary>
        public override string getDataConStr()
        {
            string CatName = getBaseDatabaseName();
            // A null database name becomes "" so the catalog is left to the login's default
            // database.
            if (CatName == null)
                CatName = "";

            // initialise the connection string builder with our server and database
            SqlConnectionStringBuilder SQLConnStrBuilder = new SqlConnectionStringBuilder();
            SQLConnStrBuilder.DataSource = getBaseServerName();
            SQLConnStrBuilder.InitialCatalog = CatName;
            SQLConnStrBuilder.ApplicationName = "Inaport";
            SQLConnStrBuilder.ConnectTimeout = getConnectionTimeout();

			// Values 2 and 3 both choose the TCP/IP library, and any value outside 0 to 3 is
			// ignored like 0.
			switch (getNetLib())
			{
				case 1:
					SQLConnStrBuilder.NetworkLibrary = "dbnmpntw";
					break;

				case 2:
					SQLConnStrBuilder.NetworkLibrary = "dbmssocn";
					break;

				case 3:
					SQLConnStrBuilder.NetworkLibrary = "dbmssocn";
					break;

				case 0:
					// Just leave this at the default, which is what we have above.
					break;
			}

			// With integrated security on, no user ID or password is written into the string.
			if (getUseWinAuth())
			{
				// use integrated Windows security
				SQLConnStrBuilder.IntegratedSecurity = true;
			}
			else
			{
				// use the user id and password
				SQLConnStrBuilder.IntegratedSecurity = false;
				SQLConnStrBuilder.UserID = getBaseLoginName();
				SQLConnStrBuilder.Password = getBasePassword();
			}

			return SQLConnStrBuilder.ConnectionString;
		}

		/// <summary>
		/// Get the database definition.
		/// </summary>
		public override DDDatabase getDatabaseDef()
		{
			return myDataDic;
		}

		/// <summary>
		/// Indicates whether or not the connection includes system tables.
		/// </summary>
		/// <returns> true if connection includes system tables.
		/// </returns>
		public override bool includeSystemTables()
		{
			return false;
		}

		/// <summary>
		/// Indicates whether or not the connection is valid.
		/// </summary>
		/// <returns> true if connection details are complete enough to use.
		/// </returns>
		public override bool readyToConnect()
        {
            // This is an MS SQL Server connector
            bool fWinAuth = getUseWinAuth(); 	// Windows authentication (rather than UID / pass to DB)

            string userName = getBaseLoginName();
            string serverName = getBaseServerName();
            // The server name is always required; a login name is required only when Windows
            // authentication is off. An empty password is allowed.
            if (serverName == null || serverName.Equals("")
                || ( !fWinAuth && (userName == null || userName.Equals("") ) ) )
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Indicates whether or not the connection is SQL Server based.
		/// </summary>
		/// <returns> true if connection provider is 'SQL Server'</returns>
		public override bool isConSQLServerBased()
		{
			return true;
		}

		/// <summary>
		/// Overriding this to return FALSE because we don't want identity fields inserted
		/// because they were propagated when the database was created.
		/// </summary>
		/// <returns>false always</returns>
		public override bool isSQLIdenityType(string tableName, string fieldName)
		{
			// Returning false means no column is treated as an identity column for this connector.
			return false;
		}
	}
}
