/*
 * Reads and writes string values in the Windows registry through private helpers for the
 * local-machine and current-user hives, and the public static getters and setter pass them fixed
 * key and value names. Local-machine reads throw MVException with REG_BADKEY when the key is
 * missing, while the current-user read returns null. Both writers create the key first when it
 * does not exist. On the normal path every helper closes the key it opened before returning.
 */
using System;

using log4net;

using Microsoft.Win32;

using com.peltatec.inaport.exceptions;

namespace com.peltatec.inaport.config
{
	/// <summary>
	/// IPRegistry wraps the windows registry functionality
	/// </summary>
	public class IPRegistry
	{
		
		
		public const bool READONLY  = false;
		public const bool READWRITE = true;

		public const bool FLUSH   = true;
		public const bool NOFLUSH = false;
		
		static private ILog dlog = LogManager.GetLogger("debug." + typeof(IPRegistry).FullName);

		static private class Keys
		{
			public const System.String PRODUCT = @"Software\PeltaTec\Inaport72\";
			public const System.String MS_BASE = @"Software\Microsoft";
			public const System.String MS_WIN = @"Software\Microsoft\Windows";
			public const System.String MS_CURRENTVER = @"Software\Microsoft\Windows\CurrentVersion";
			public const System.String MS_ODBC_DSN = @"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources";
		}
		
		static private class Vals
		{
			public const System.String MS_PROGDIR = "ProgramFilesDir";
			public const System.String INSTALL_DIR = "InstallDir";
			public const System.String CONFIG_DATAFILE = "ConfigFile";
		}

        static private System.Security.Permissions.RegistryPermission regPerm = new System.Security.Permissions.RegistryPermission(System.Security.Permissions.RegistryPermissionAccess.AllAccess, @"HKEY_LOCAL_MACHINE\" + Keys.PRODUCT);

        /// <summary>
        /// Private so the type is used only through its static members.
        /// </summary>
        private IPRegistry()
		{
		}
		
		private static System.String readLMKey(System.String keyName, System.String val)
		{
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName, false);
			if (rk == null)
			{
				throw new exceptions.MVException(MVErrors.REG_BADKEY, new System.String[]{keyName});
			}
			// GetValue yields null when the value name is absent, so callers get null rather than
			// an error; a value that is not a string makes the cast throw.
			System.String str = (System.String) rk.GetValue(val);
			rk.Close();
			return str;
		}
		
		private static System.String[] readLMKeyVals(System.String keyName)
		{
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName, false);
			if (rk == null)
			{
				throw new exceptions.MVException(MVErrors.REG_BADKEY, new System.String[]{keyName});
			}
			System.String[] str = rk.GetValueNames();
			rk.Close();
			return str;
		}
		
		private static void  writeLMKey(System.String keyName, System.String val, System.String data)
		{
			// Opened writable because SetValue needs write access; CreateSubKey creates every
			// missing level of the path.
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName, true);
			if (rk == null)
				rk = Registry.LocalMachine.CreateSubKey(keyName);
			rk.SetValue(val, data);
			rk.Close();
		}
		
		
		
		private static System.String readCUKey(System.String keyName, System.String val)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(keyName, false);
			
			System.String str = null;
			if (rk != null)
			{
				str = (System.String) rk.GetValue(val);
				rk.Close();
			}
			return str;
		}
		
		private static void  writeCUKey(System.String keyName, System.String val, System.String data)
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(keyName, true);
			if (rk == null)
				rk = Registry.CurrentUser.CreateSubKey(keyName);
			rk.SetValue(val, data);
			rk.Close();
		}
		
		
		public static System.String[] getSystemDSNs()
		{
			// Returns only the value names under the ODBC data sources key, which are the DSN
			// names; the values themselves are not read.
			return readLMKeyVals(Keys.MS_ODBC_DSN);
		}
		
		public static System.String getProgramFilesDir()
		{
			return readLMKey(Keys.MS_CURRENTVER, Vals.MS_PROGDIR);
		}
		
		public static System.String getConfigDataFile()
		{
			return readLMKey(Keys.PRODUCT, Vals.CONFIG_DATAFILE);
		}
		
		public static void  setConfigDataFile(System.String path)
		{
			writeLMKey(Keys.PRODUCT, Vals.CONFIG_DATAFILE, path);
		}
		
		/// <summary>
		/// Reads the same InstallDir value as getInstallDir, so both return the same path.
		/// </summary>
		public static System.String getHelpDir()
		{
			return readLMKey(Keys.PRODUCT, Vals.INSTALL_DIR);
		}
		
		public static System.String getInstallDir()
		{
			return readLMKey(Keys.PRODUCT, Vals.INSTALL_DIR);
		}
	}
}
