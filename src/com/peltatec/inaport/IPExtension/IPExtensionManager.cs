using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace com.peltatec.inaport.IPExtension
{
	/// <summary>
	/// Finds the plug-in functions: every public IPFunctionBase class in the assemblies of the
	/// Extensions folder beside the program. With no such folder there are none.
	/// </summary>
	public class IPExtensionManager
	{
		public const string EXTENSION_DIR = "Extensions";

		private static log4net.ILog dlog = log4net.LogManager.GetLogger("debug." + typeof(IPExtensionManager).FullName);
		private static IPExtensionManager m_handle;

		private Hashtable m_funcs = new Hashtable();

		private IPExtensionManager()
		{
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, EXTENSION_DIR);
			if (!Directory.Exists(dir))
				return;
			foreach (string file in Directory.GetFiles(dir, "*.dll"))
			{
				try
				{
					foreach (Type t in Assembly.LoadFrom(file).GetExportedTypes())
					{
						if (t.IsSubclassOf(typeof(IPFunctionBase)) && !t.IsAbstract)
						{
							IPFunctionBase f = (IPFunctionBase) Activator.CreateInstance(t);
							m_funcs[f.Name.ToLower()] = f;
						}
					}
				}
				catch (Exception e)
				{
					dlog.Error("IPExtensionManager: cannot load " + file, e);
				}
			}
		}

		public static IPExtensionManager GetIPExtensionManager()
		{
			if (m_handle == null)
			{
				m_handle = new IPExtensionManager();
			}
			return m_handle;
		}

		/// <summary>
		/// Takes the name as the parser passes it ("myfunc(") in any case; null when unknown.
		/// </summary>
		public IPFunctionBase GetFunc(string name)
		{
			return (IPFunctionBase) m_funcs[name.TrimEnd('(').ToLower()];
		}
	}
}
