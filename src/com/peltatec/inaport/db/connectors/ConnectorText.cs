using System;
using System.Collections;
using System.IO;
using System.Data.Common;
using com.peltatec.utils;
using com.peltatec.inaport.exceptions;
using com.peltatec.inaport.db.datadict;
using com.peltatec.inaport.db.text;
using com.peltatec.inaport.profile;
using log4net;

namespace com.peltatec.inaport.db.connectors
{
	/// <summary>
	/// ConnectorText provides an object to hold information about connections to
	/// text files.
	/// </summary>
	public class ConnectorText : ConnectorBase
	{
		/// <summary>
		/// Text files carry no schema catalogue, so the dictionary starts empty.
		/// </summary>
		DDDatabase myDataDic;

		//Order of these parameters is important, it corresponds to the array
		//of labels defined in getParamLabels()
		private ConnectorParam[] initParams=
			{ 
				new ConnectorParam( ConnectorParam.TYPE_INT,"recDelim","Record Delimiter",
									"Which character to use as the record delimiter"),
				new ConnectorParam( ConnectorParam.TYPE_INT,"fldDelim","Field Delimiter",
									"Which character to use as the field delimiter"),
				new ConnectorParam( ConnectorParam.TYPE_INT,"textDelim","Text Delimiter",
									"Which character to use as the text delimiter"),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"firstRowFldNames","First Row Field Names", 
									"Defines if the first row has field names "),
				new ConnectorParam( ConnectorParam.TYPE_INT,"charEncoding","Character Encoding",
									"The character set the text file is encoded in."),
				new ConnectorParam( ConnectorParam.TYPE_STR,"dirFileMoveName","Folder to Move File to",
									"The folder to move the file to after use."),
				new ConnectorParam( ConnectorParam.TYPE_STR,"changeExtName","Extension to Change to",
									"The file extension to change the file to after use."),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"dirFileMove","Move File After Use Flag",
									"Flag to indicate whether to move the file after use"),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"changeExt","Change File Ext Flag",
									"Flag to indicate whether to change the file extension after use."),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"allowRecDelimInTextField","Allow record delimiter in text field",
									"Allow record delimiter in text field."),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"allowShortRecs","Allow records shorter than schema",
									"Allow records shorter than schema."),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"appendTarget","Append to target file",
									"Append to target file if it exists."),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"addTimestamp","Add time stamp to file name",
									"Add time stamp to file name when WRITING file."),
				new ConnectorParam( ConnectorParam.TYPE_BOOL,"writeFileName","Write source file name to User Log",
									"Write source file name to User Log")
			};


		/// <summary>
		/// Constructor
		/// </summary>
		public ConnectorText()
		{
			// Here the key is set before the parameters are registered; the text connector does
			// not rely on the order used in the SLX connector.
			setKey("TEXT");
			//initialize the parameter names and values that are on the connection GUI
			for (int i=0;i<initParams.Length;i++)
			{
				m_conParams.put(initParams[i].getKey (),initParams[i]);
			}
			myDataDic = new DDDatabase();
		}

		/// <summary>
		/// deepCopy - copy our object
		/// </summary>
		/// <returns>a new copy of our object</returns>
		public override Object deepCopy()
		{
			ConnectorText version = (ConnectorText) base.deepCopy();
			return version;
		}// deepCopy

		/// <summary>
		/// getID
		/// </summary>
		/// <returns>the id</returns>
		public override int getID()
		{
			return 1000;
		}

		/// <summary>
		/// getTypeDesc
		/// </summary>
		/// <returns>the type description</returns>
		public override String getTypeDesc()
		{
			return "Connect to Text files";
		}

		/// <summary>
		/// getTypeNotes
		/// </summary>
		/// <returns>a string of the type notes</returns>
		public override String getTypeNotes()
		{
			return "";
		}

		/// <summary>
		/// Get appropriate list of DS for this DB Type from map or from DS if its not there
		/// </summary>
		public override int getDSType()
		{
			return DSO_FILE;
		}

		/// <summary>
		/// getDSList - obtain a list of strings representing the available DSN
		/// </summary> 
		public override IntToStr[] getDSList()
		{
			throw new MVException( MVErrors.NOTIMPLEMENTED, "ConnectorText.getDSList" );
		}

		/// <summary>
		/// getDSDesc
		/// </summary>
		public override String getDSDesc()
		{
			return "Enter the full path to the text file containing the required data";
		}

		/// <summary>
		/// getDefaultFileExt
		/// </summary>
		public override String getDefaultFileExt()
		{
			return "csv";
		}

		/// <summary>
		/// getDefaultFileFilter
		/// </summary>
		public override String getDefaultFileFilter()
		{
			return "CSV Files (*.csv)|*.csv|Text files (*.txt)|*.txt|All files (*.*)|*.*";
		}

		/// <summary>
		/// getDBDesc
		/// </summary>
		public String getDBDesc()
		{
			return "No database information required for Text files";
		}

		/// <summary>
		/// supportsTransactions
		/// </summary>
		public override bool supportsTransactions ()
		{
			return false;
		}

		/// <summary>
		/// setRecordDelimeter
		/// </summary>
		public void setRecordDelimeter(int val)
		{
			((ConnectorParam) m_conParams.get("recDelim")).setValue(val);
		}

		/// <summary>
		/// getRecordDelimeter
		/// </summary>
		public int getRecordDelimeter()
		{
			// Delimiters are stored as numeric character codes. An empty value returns -1, and
			// text that is not a number throws from Convert.ToInt32.
			String val = ((ConnectorParam) m_conParams.get("recDelim")).getValue();
			if(val != null && val.Length > 0 )
				return(Convert.ToInt32( val ));
			else
				return(-1);
		}

		/// <summary>
		/// setAllowRecDelimInFld
		/// </summary>
		public void setAllowRecDelimInFld(bool val)
		{
			((ConnectorParam) m_conParams.get("allowRecDelimInTextField")).setValue(val.ToString());
		}

		/// <summary>
		/// getAllowRecDelimInFld
		/// </summary>
		public bool getAllowRecDelimInFld()
		{
			String allowStr = ((ConnectorParam) m_conParams.get("allowRecDelimInTextField")).getValue();
			// Flags are stored with bool.ToString, as "True" or "False"; Boolean.Parse accepts
			// either regardless of case and throws on anything else.
			if((allowStr != null) && (allowStr.Length > 0))
				return(Boolean.Parse(allowStr));
			else
				return(false);
		}

		/// <summary>
		/// setAllowShortRecs
		/// </summary>
		public void setAllowShortRecs(bool val)
		{
			((ConnectorParam) m_conParams.get("allowShortRecs")).setValue(val.ToString());
		}

		/// <summary>
		/// getAllowShortRecs
		/// </summary>
		public bool getAllowShortRecs()
		{
			String allowStr = ((ConnectorParam) m_conParams.get("allowShortRecs")).getValue();
			if((allowStr != null) && (allowStr.Length > 0))
				return(Boolean.Parse(allowStr));
			else
				return(false);
		}


		/// <summary>
		/// setWriteFileName
		/// </summary>
		public void setWriteFileName(bool val)
		{
			((ConnectorParam) m_conParams.get("writeFileName")).setValue(val.ToString());
		}

		/// <summary>
		/// getWriteFileName
		/// </summary>
		public bool getWriteFileName()
		{
			String allowStr = ((ConnectorParam) m_conParams.get("writeFileName")).getValue();
			if((allowStr != null) && (allowStr.Length > 0))
				return(Boolean.Parse(allowStr));
			else
				return(false);
		}

		/// <summary>
		/// setFieldDelimeter
		/// </summary>
		public void setFieldDelimeter(int val)
		{
			((ConnectorParam) m_conParams.get("fldDelim")).setValue(val);
		}

		/// <summary>
		/// getFieldDelimeter
		/// </summary>
		public int getFieldDelimeter()
		{
			String val = ((ConnectorParam) m_conParams.get("fldDelim")).getValue();
			if(val != null && val.Length > 0 )
				return(Convert.ToInt32( val ));
			else
				return(-1);
		}

		/// <summary>
		/// setTextDelimeter
		/// </summary>
		public void setTextDelimeter(int val)
		{
			((ConnectorParam) m_conParams.get("textDelim")).setValue(val.ToString());
		}

		/// <summary>
		/// getTextDelimeter
		/// </summary>
		public int getTextDelimeter()
		{
			String val = ((ConnectorParam) m_conParams.get("textDelim")).getValue();
			if(val != null && val.Length > 0 )
				return(Convert.ToInt32( val ));
			else
				return(-1);
		}

		/// <summary>
		/// setFirstRowFldNames
		/// </summary>
		public void setFirstRowFldNames(bool val)
		{
			((ConnectorParam) m_conParams.get("firstRowFldNames")).setValue(val.ToString());
		}

		/// <summary>
		/// getFirstRowFldNames
		/// </summary>
		public bool getFirstRowFldNames()
		{
			String charVal = ((ConnectorParam) m_conParams.get("firstRowFldNames")).getValue();
			// Unlike the other flags, an unset value here defaults to true, meaning the first row
			// is assumed to hold field names.
			if((charVal == null) || (charVal.Length <= 0))
				return(true);
			else
				return(Boolean.Parse( charVal ));
		}

		/// <summary>
		/// setCharEncoding
		/// </summary>
		public void setCharEncoding(int val)
		{
			((ConnectorParam) m_conParams.get("charEncoding")).setValue(val.ToString());
		}

		/// <summary>
		/// getCharEncoding
		/// </summary>
		public int getCharEncoding()
		{
			// The encoding is stored as a number; -1 means it has not been set.
			String val = ((ConnectorParam) m_conParams.get("charEncoding")).getValue();
			if(val != null && val.Length > 0 )
				return(Convert.ToInt32( val ));
			else
				return(-1);
		}

		/// <summary>
		/// setDirFileMoveName
		/// </summary>
		public void setDirFileMoveName(String val)
		{
			((ConnectorParam) m_conParams.get("dirFileMoveName")).setValue(val);
		}

		/// <summary>
		/// getDirFileMoveName
		/// </summary>
		public String getDirFileMoveName()
		{
			return(((ConnectorParam) m_conParams.get ("dirFileMoveName")).getValue());
		}

		/// <summary>
		/// setChangeExtName
		/// </summary>
		public void setChangeExtName(String val)
		{
			((ConnectorParam) m_conParams.get("changeExtName")).setValue(val);
		}

		/// <summary>
		/// getChangeExtName
		/// </summary>
		public String getChangeExtName()
		{
			return(((ConnectorParam) m_conParams.get ("changeExtName")).getValue());
		}

		/// <summary>
		/// setDirFileMove
		/// </summary>
		public void setDirFileMove(bool val)
		{
			((ConnectorParam) m_conParams.get("dirFileMove")).setValue(val.ToString());
		}

		/// <summary>
		/// getDirFileMove
		/// </summary>
		public bool getDirFileMove()
		{
			String charVal = ((ConnectorParam) m_conParams.get("dirFileMove" )).getValue();
			if((charVal != null) && (charVal.Length > 0))
				return(Boolean.Parse( charVal ));
			else
				return(false);
		}

		/// <summary>
		/// setChangeExt
		/// </summary>
		public void setChangeExt(bool val)
		{
			((ConnectorParam) m_conParams.get("changeExt")).setValue(val.ToString());
		}

		/// <summary>
		/// getChangeExt
		/// </summary>
		public bool getChangeExt()
		{
			String charVal = ((ConnectorParam) m_conParams.get("changeExt" )).getValue();
			if((charVal != null) && (charVal.Length > 0))
				return(Boolean.Parse( charVal ));
			else
				return(false);
		}

		/// <summary>
		/// setAppendTarget
		/// </summary>
		public void setAppendTarget(bool val)
		{
			((ConnectorParam) m_conParams.get("appendTarget")).setValue(val.ToString());
		}

		/// <summary>
		/// getAppendTarget
		/// </summary>
		public bool getAppendTarget()
		{
			String charVal = ((ConnectorParam) m_conParams.get("appendTarget" )).getValue();
			if((charVal != null) && (charVal.Length > 0))
				return(Boolean.Parse( charVal ));
			else
				return(false);
		}

		/// <summary>
		/// setAddTimestamp
		/// </summary>
		public void setAddTimestamp(bool val)
		{
			((ConnectorParam) m_conParams.get("addTimestamp")).setValue(val.ToString());
		}

		/// <summary>
		/// getAddTimestamp
		/// </summary>
		public bool getAddTimestamp()
		{
			String charVal = ((ConnectorParam) m_conParams.get("addTimestamp" )).getValue();
			if((charVal != null) && (charVal.Length > 0))
				return(Boolean.Parse( charVal ));
			else
				return(false);
		}

		/// <summary> 
		/// methods from the ConnectorBase
		/// </summary>
		public override String getServerSchemaConStr()
		{
			// A text file has no server to query, so the server schema and data connection strings
			// are not supported.
			throw new MVException( MVErrors.NOTIMPLEMENTED );
		}

		public override String getDatabaseSchemaConStr()
		{
			return(getDataConStr());
		}
		public override String getDataConStr()
		{
			throw new MVException( MVErrors.NOTIMPLEMENTED );
		}


		public override DDDatabase getDatabaseDef()
		{
			return(myDataDic);
		}


		public override Boolean includeSystemTables()
		{
			// Text sources have no system tables to hide, so everything is shown.
			return(true);
		}


		public override String formatTableName(String tableName)
		{
			return(tableName);
		}

		/// <summary>
		/// readyToConnect - are server and database set in this connector
		/// </summary> 
		public override Boolean readyToConnect()
		{
			// The server name field holds the file path; an empty path means the connector is not
			// ready.
			if (!getBaseServerName().Equals(""))
			{
				return(true);
			}
			return(false);
		}


		public override PhysDB getPhysDB()
		{
			if(m_physDB == null)
			{
				m_physDB = new PhysDBText(this);
			}
			return m_physDB;
		}

		/// <summary>
		/// supportsSQLInterface - Text DB Connectors do not support SQL Servers
		/// </summary>
		public override Boolean supportsSQLInterface()
		{
			return (false);
		}

		/// <summary>
		/// initTree
		/// </summary>
		protected override void initTree(IPTableNode node)
		{
			// Every node in the tree gets its own logical table from a new TextTableFactory, and
			// the child nodes are filled depth-first.
			if(dlog.IsDebugEnabled)
				dlog.Debug("initTree:");
			IPTableNode cn;
			ITableLogical logTable = getTableFactory().getLogicalTable(node, this);

			node.setLogTable(logTable);
			IEnumerator myEnum = node.getKids();
			while(myEnum.MoveNext())
			{
				cn = (IPTableNode) myEnum.Current;
				initTree(cn);
			}
		}// initTree

		public override TableFactory getTableFactory()
		{
			return new TextTableFactory();
		}
	}
}
