using System;
using System.Collections;
using Microsoft.Win32;
using com.peltatec.inaport.db.act_7_8;
using com.peltatec.inaport.exceptions;
using Act.Shared.Licensing;

using log4net;
using ssLogging=com.peltatec.utils.Logging;

namespace com.peltatec.inaport.db.connectors
{
  /// <summary>
  /// Connector for desktop contact-manager databases opened from a .PAD file. Licence entries are
  /// checked against the serial numbers the installed product reports.
  /// </summary>
  public class ConnectorACT_7_8 : ConnectorBase
  {
    private const string ACTprodTypeKey = "SOFTWARE\\Act\\Install";
    private const string ACTprodTypeValueName = "Type";
    private const string PRODTYPE_VALUE = "Workgroup";
    // Each top level ACT! key has two value names where the actual serial number may be.
    // Establish the the 3-element arrays, first element is the key name, 2nd element
    // is the first value name to check, 3rd element is the 2nd value name to check
    private static string[][] ACTKeys =  { new string[]{"SOFTWARE\\Act", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\8.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\9.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\10.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\11.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\12.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\13.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\14.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\15.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"},
											new string[]{"SOFTWARE\\Act\\16.0", "SerialNumberWORKGROUP", "SerialNumberBASIC"}};

    // ==================================================================
    //  Class Constructor
    // ==================================================================
    public ConnectorACT_7_8()
    {
      setKey ("ACT_7_8");
      myDataDic = new Act_7_8_DDDatabase();
    }

	public override void validateLicEntry(string keyCode)
    {
      if ( dlog.IsDebugEnabled )
        dlog.Debug("validateLicEntry: keyCode = " + keyCode);

      // The licence manager comes from the physical database, so getPhysDB creates that database
      // first if it does not exist yet.
      LicenseManager Act_LicMgr = ((Act_7_8_PhysDB)getPhysDB()).getACTLicenseManager();

      if ( dlog.IsDebugEnabled )
      {
        // This branch runs only when debug logging is on. It throws the same error as the check
        // after it, and otherwise just logs each serial number.
        if ( Act_LicMgr == null )
        {
          dlog.Debug("validateLicEntry: ACT LicenseManager is NULL");
          throw new MVException(33532);
        }
        else
        {
          dlog.Debug("validateLicEntry: License Manager found");
          dlog.Debug("    ProductTier: " + Act_LicMgr.ProductTier.ToString() + "  serNo: " + Act_LicMgr.SerialNumber);
          string[] sNums = Act_LicMgr.GetSerialNumbers();
          for (int i=0; i<sNums.Length; i++)
          {
            dlog.Debug("    SerNo:  " + sNums[i]);
          }
        }
      }    

      // This is the check that applies when debug logging is off.
      if ( Act_LicMgr == null )
        throw new MVException(33532);
    
      // get a list of ACT serial numbers from the registry
      string[] sNumbers = Act_LicMgr.GetSerialNumbers();

      // A manager that reports no serial numbers at all gets its own error, separate from a
      // mismatch.
      if (sNumbers == null || sNumbers.Length == 0)
      {
        throw new MVException (33533);
      }

      // compare the given serial number with the ones that are in the list
      // if there is no match, then it is an error.  Since this function is
      // called as part of the "Confirm" process on the connectionInformation
      // window, the given serial number MUST match a valid serial number.
      if (Array.IndexOf (sNumbers, keyCode.ToUpper()) == -1)
      {
        throw new MVException (33534, 
                                new object[]{keyCode} );
      }

    }	// end validateLicEntry()


    
    /// <summary>
    /// This checks every key in ACTKeys and drops any that return null or empty. Because of that,
    /// the result has no gaps and may be empty.
    /// </summary>
    private static string[] GetAllACTSerialNumbers()
    {
      ArrayList returnList = new ArrayList();
      // 2nd dimension of ACTKeys has 3 elements... see above.  
      string tkSerNo;       // theKeySerialNumber

      for (int i=0; i<ACTKeys.Length; i++)
      {
        tkSerNo = GetACTSerialNumber (ACTKeys[i][0], ACTKeys[i][1], ACTKeys[i][2]);
        if (!String.IsNullOrEmpty(tkSerNo))
        {
          returnList.Add(tkSerNo);
        }
      }

      string[] returnValue = new string[returnList.Count];
      for (int i=0; i<returnList.Count; i++)
      {
        returnValue[i] = (string)returnList[i];
      }

      return returnValue;
    }


    /// <summary>
    /// Reads the registry and returns the an ACT! serial number.
    /// </summary>
    /// <returns>ACT! serial number</returns>
    private static string GetACTSerialNumber (string keyName, string val1Name, string val2Name)
    {
      string act_serNo = string.Empty;

      try
      {
        dlog.Debug ("GetACTSerialNumber: keyName = " + keyName + "  val1Name = " + val1Name +
                              "  val2Name = " + val2Name);
        
        RegistryKey sNoKey;
        // A missing key makes sNoKey null, and a missing value in both names makes sNoObject null.
        // Either way the dereference throws, the catch logs it, and an empty string is returned.
        sNoKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey (keyName);

        object sNoObject = sNoKey.GetValue(val1Name);

        // If the serial number is not found in the first value, look in 2nd value

        if (sNoObject == null)  
          sNoObject = sNoKey.GetValue(val2Name);

        act_serNo = sNoObject.ToString();
        // The serial is upper-cased so it compares the same way as the entered key in
        // validateLicEntry.
        act_serNo = act_serNo.ToUpper();

        dlog.Debug ("GetACTSerialNumber: returns  " + act_serNo);        
      }
      catch (Exception e)
      {
        dlog.Fatal("GetACTSerialNumber: Exception: " + ssLogging.BuildExceptionMsg(e));
      }

      return act_serNo;

    }  // end GetACTSerialNumber()

    // ==========================================================
    // Overrides
    // ==========================================================

    public override object deepCopy()
    {
      // The cast makes sure the base copy really is this connector type. Otherwise it throws
      // InvalidCastException.
      return (ConnectorACT_7_8)base.deepCopy();
    }	// end deepCopy()

    // ***************** Abstract Methods to Override ***********************

    public override PhysDB getPhysDB()
    {
      if ( m_physDB == null )
      {
        // The physical database is created lazily and cached. The licence check and testConnector
        // both go through this.
        m_physDB = new Act_7_8_PhysDB(this);
      }
      return m_physDB;
    }	// end getPhysDB()
     

    public override int getID() 
    {
    	return 1110;
    }	// end getID()
    
    public override string getTypeDesc() 
    {
    	return "ACT! V7 and V8 databases";
    }	// end getTypeDesc()
    
    	
    public override string getTypeNotes()
    {
    	return "ACT! V7 and V8 Database information.";
    }	// end getTypeNotes()
    	
    	
    public override int getDSType() {
    	return 141;
    }	// end getDSType()

    public override utils.IntToStr[] getDSList()
    {
    	// Listing data sources is not supported. The file path is entered directly, as getDSDesc
    	// asks.
    	throw new MVException (MVErrors.NOTIMPLEMENTED);
    }	// end getDSList()
    	
    	
    public override String getDefaultFileExt() 
    {
    	return "PAD";
    }	// end getDefaultFileExt()

    
    public override String getDefaultFileFilter() 
    {
    	return "ACT! PAD files (*.pad)|*.pad|All files (*.*)|*.*";
    }	// end getDefaultFileFilter()
    	
    	
    public override String getDSDesc() 
    {
    return "Enter the full path to the ACT! database definition file (.PAD) containing the required data";
  }	// end getDSDesc()
    	
    public String getDBDesc() 
    {
    	return "ACT! V7 and V8 databases";
    }	// end getDBDesc()
    
    	
    public override bool supportsMovePrevious()
    {
    	return true;
    }	// end supportsMovePrevious()

	
	public override bool supportsSQLInterface() 
	{
		return false;
	}	// end supportsSQLInterface()
	

  public override bool supportsTransactions() 
  {
    return false;
  }	// end supportsTransactions()

    public override bool supportsGetUserInfo()
    {
      	return true;
    }	// end supportsGetUserInfo()

    public override bool testConnector()
    {
      return getPhysDB().testConnection();
    }	// end testConnector()

    public override TableFactory getTableFactory()
    {
      // A new table factory is returned on each call rather than a cached one.
      return new ActTableFactory();
    }	// end getTableFactory()

    public override datadict.DDDatabase getDatabaseDef()
    {
    	return myDataDic;
    }	// end getDatabaseDef()


    // ******************* data items *********************
    private datadict.DDDatabase myDataDic;
  }   // end class definition

}   // end namespace
