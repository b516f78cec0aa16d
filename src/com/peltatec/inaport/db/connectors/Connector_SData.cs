/*
 * Holds the settings for an SData web service source and builds its base URL. The constructor
 * registers five string parameters: protocol, server name, application name, contract and dataset.
 * They are exposed as properties whose getters recreate a missing entry with its default value.
 * Url joins them into the service address, and getLicenseStr uses the protocol plus the server.
 * Saving, loading and copying are handled by the base class, and data access goes through a lazily
 * created PhysDB_SData. The table factory and the data dictionary are returned as null.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using log4net;
using po = System.Xml.Serialization;

using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.connectors;
using com.peltatec.inaport.db.sdata;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.profile;
using com.peltatec.utils;
using com.peltatec.utils.config;


namespace com.peltatec.inaport.db.connectors
{
    public class Connector_SData : ConnectorBase
    {

        /// <summary>
        /// Init the 5params (protocol, servername, appname, contract, dataset)
        /// </summary>
        private ConnectorParam[] initParams = 
            {
                new ConnectorParam(ConnectorParam.TYPE_STR,
                    "http:",
                    "protocol",
                    "Protocol - default http:",
                    "Protocol - default http:"),
                new ConnectorParam(ConnectorParam.TYPE_STR,
                    "",
                    "servername",
                    "Server name - base url",
                    "Server name - base url"),
                new ConnectorParam(ConnectorParam.TYPE_STR,
                    "slx",
                    "appname",
                    "Application Name",
                    "Application Name"),
                new ConnectorParam(ConnectorParam.TYPE_STR,
                    "dynamic",
                    "contract",
                    "Contract Name",
                    "Contract Name"),
                new ConnectorParam(ConnectorParam.TYPE_STR,
                    "-",
                    "dataset",
                    "DataSet",
                    "DataSet")
            };


        public Connector_SData()
            : base()
        {

            setKey("SDATA");

            for (int i = 0; i < initParams.Length; i++)
            {
                // The one-argument put keys each entry by the parameter itself.
                m_conParams.put(initParams[i]);
            }
        }

        public override object deepCopy()
        {
            // The base class makes the copy, and the cast checks the type.
            return (Connector_SData)base.deepCopy();
        }

        /// <summary>
        /// Save this object to XML
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="objName"></param>
        /// <returns></returns>
        public override XmlElement save(XmlDocument doc, string objName)
        {
            // Adds nothing to the base save.
            return base.save(doc, objName);
        }

        public override object load(XmlNode root)
        {
            // Routes through the typed overload, which hands this instance to the base loader.
            return this.load(this, root);
        }

        public object load(Connector_SData cb, XmlNode root)
        {
            return base.load(cb, root);
        }
        /// <summary>
        /// Return an actual PhysDB connection instance
        /// </summary>
        /// <returns></returns>
        public override PhysDB getPhysDB()
        {
            if (m_physDB == null)
            {
                m_physDB = new PhysDB_SData(this);
            }
            return m_physDB;
        }

        //===============================================================================
        //===============================================================================
        //FROM HERE - NOT IMPLEMENTED - BUT NEED TO KNOW WHAT TO RETURN TO AVOID CRASHING
        //WHEN CALLED BY THE SCHEMA SELECTION FACTORY USER INTERFACE
        //===============================================================================
        //===============================================================================

        public override TableFactory getTableFactory()
        {
            // Returns null here and in getDatabaseDef, so callers of either method have to cope
            // with a null result.
            return null;
        }

        public override DDDatabase getDatabaseDef()
        {
            return null;
        }

        public override bool supportsTransactions()
        {
            return false;
        }

        //===============================================================================
        //===============================================================================

        public override int getID()
        {
            return 1460;
        }

        public override int getDSType()
        {
            // Server based, unlike the file connectors.
            return DSO_SERVER;
        }

        public override string getTypeDesc()
        {
            return "SData";
        }

        public override string getTypeNotes()
        {
            return "SData";
        }

        public override bool includeSystemTables()
        {
            return false;
        }


        #region My local db vars

        public override string getLicenseStr()
        {
            return Protocol + "//" + ServerName;
        }


        public String Protocol
        {
            set
            {
                // Stores the text as given. If this setter creates the entry, the getter's http:
                // default is not applied.
                ConnectorParam cp = (ConnectorParam)m_conParams.get("protocol");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "protocol", "Protocol - default http:", "Protocol - default http:");
                    m_conParams.put(cp);
                }
                cp.setValue(value.ToString());

            }



            get
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("protocol");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "protocol", "Protocol - default http:", "Protocol - default http:");
                    // A missing entry is created, defaulted to http: and registered before it is
                    // read.
                    cp.setValue("http:");
                    m_conParams.put(cp);
                }

                return cp.getValue();

            }
        }//method SData Protocol

        public string ServerName
        {
            set
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("servername");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "servername", "Server name - base url", "Server name - base url");
                    m_conParams.put(cp);
                }
                if (value.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
                {
                    value = value.Remove(0, 7);
                }
                else if (value.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
                {
                    value = value.Remove(0, 8);
                    // Going through the Protocol setter also creates the protocol entry if it was
                    // missing.
                    Protocol = "https:";
                }

                // Only the scheme is removed, so any path after the host stays in the stored value
                // and ends up inside Url.
                cp.setValue(value.ToString());

            }


            get
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("servername");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "servername", "Server name - base url", "Server name - base url");
                    // A missing server name becomes an empty string, which leaves nothing between
                    // // and /sdata/ in Url.
                    cp.setValue("");
                    m_conParams.put(cp);
                }

                return cp.getValue();

            }
        }//method SData Server name

        public string ApplicationName
        {
            set
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("appname");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "appname", "Application Name", "Application Name");
                    m_conParams.put(cp);
                }
                cp.setValue(value.ToString());

            }


            get
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("appname");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "appname", "Application Name", "Application Name");
                    // A recreated entry defaults to slx, the same value the constructor's entry
                    // carries.
                    cp.setValue("slx");
                    m_conParams.put(cp);
                }

                return cp.getValue();

            }
        }//method SData Application name

        public string Contract
        {
            set
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("contract");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "contract", "Contract Name", "Contract Name");
                    m_conParams.put(cp);
                }
                cp.setValue(value.ToString());

            }


            get
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("contract");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "contract", "Contract Name", "Contract Name");
                    // A recreated entry defaults to dynamic.
                    cp.setValue("dynamic");
                    m_conParams.put(cp);
                }

                return cp.getValue();

            }
        }//method SData Contract

        public string Dataset
        {
            set
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("dataset");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "dataset", "DataSet", "DataSet");
                    m_conParams.put(cp);
                }
                cp.setValue(value.ToString());

            }


            get
            {
                ConnectorParam cp = (ConnectorParam)m_conParams.get("dataset");
                if (cp == null)
                {
                    cp = new ConnectorParam(ConnectorParam.TYPE_STR, "dataset", "DataSet", "DataSet");
                    // A recreated entry defaults to -, which appears in Url as the dataset
                    // segment.
                    cp.setValue("-");
                    m_conParams.put(cp);
                }

                return cp.getValue();

            }
        }//method SData Dataset

        public string Url
        {
            get
            {
                return Protocol + "//" + ServerName + "/sdata/" + ApplicationName + "/" + Contract + "/" + Dataset + "/";
            }
        }

        // Logger
        private static readonly ILog dlog = LogManager.GetLogger("debug." + typeof(Connector_SData).FullName);

        #endregion My local db vars
    }//class Connector_SData
}
