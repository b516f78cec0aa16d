namespace com.peltatec.inaport.Properties
{
	/// <summary>
	/// Application settings read from InaPort.exe.config; LogConfigLocation names the log4net
	/// file, and "NoValue" means LoggingConfig.xml beside the executable.
	/// </summary>
	internal sealed class Settings : System.Configuration.ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[System.Configuration.ApplicationScopedSetting()]
		[System.Configuration.DefaultSettingValue("NoValue")]
		public string LogConfigLocation
		{
			get { return ((string)(this["LogConfigLocation"])); }
		}
	}
}
