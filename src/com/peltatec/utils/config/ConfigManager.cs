using System;
using System.Xml;
using log4net;

namespace com.peltatec.utils.config
{
	/// <summary>
	/// Reads and writes a ConfigBase object tree as an XML file (profiles, IPConfigData).
	/// </summary>
	public class ConfigManager
	{
		private static ILog dlog = LogManager.GetLogger("debug." + typeof(ConfigManager).FullName);

		/// <summary>
		/// Loads the file and returns an object of the class its root element names (className),
		/// which need not be expectedType: a profile file can hold an IPProfileData or an
		/// OrgChartProfile. expectedType is used only when the root names no class.
		/// </summary>
		public static object load(string fileName, Type expectedType)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			XmlElement root = doc.DocumentElement;

			Type objType = expectedType;
			string cName = root.GetAttribute("className");
			if (!String.IsNullOrEmpty(cName))
				objType = ConfigBase.m_assy.GetType(cName, true);
			if (dlog.IsDebugEnabled)
				dlog.Debug("load: " + fileName + "  type: " + objType.FullName);

			ConfigBase obj = (ConfigBase)Activator.CreateInstance(objType);
			return obj.load(root);
		}

		public static void save(ConfigBase obj, string fileName)
		{
			save(obj, obj.GetType().Name, fileName);
		}

		/// <summary>
		/// Writes obj under a root element named rootName. The save stamp is renewed first, as
		/// the password fields are encrypted with it.
		/// </summary>
		public static void save(ConfigBase obj, string rootName, string fileName)
		{
			ConfigBase.resetSaved();
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
			doc.AppendChild(obj.save(doc, rootName));
			doc.Save(fileName);
			if (dlog.IsDebugEnabled)
				dlog.Debug("save: " + fileName + "  type: " + obj.GetType().FullName);
		}
	}
}
