/*
 * Defines a configuration section with one required fileName property that defaults to
 * IPConfigData.xml and must be 1 to 60 characters with no spaces or listed punctuation.
 */
using System;
using System.Configuration;

namespace com.peltatec.inaport.config
{
	public sealed class IPConfigUserSection : ConfigurationSection
	{
		public IPConfigUserSection()
		{
			// Each construction replaces the static collection with a new one holding only
			// fileName, and Properties hands that collection to the configuration system.
			m_Properties = new ConfigurationPropertyCollection();
			m_Properties.Add(m_FileName);
		}
		
		
		
		protected override ConfigurationPropertyCollection Properties
		{
			get { return m_Properties; }
		}
		
		
		
		protected override object GetRuntimeObject()
		{
			return base.GetRuntimeObject();
		}
		
		
		
		[StringValidatorAttribute(InvalidCharacters = " ~!@#$%^&*()[]{}/;'\"|\\", MinLength = 1, MaxLength = 60)]
		public System.String FileName
		{
			get { return (string) base["fileName"]; }
			set { base["fileName"] = value; }
		}
		
		private static readonly ConfigurationProperty m_FileName = new ConfigurationProperty("fileName", typeof(System.String), "IPConfigData.xml", ConfigurationPropertyOptions.IsRequired);
		
		private static ConfigurationPropertyCollection m_Properties = null;
	}
}
