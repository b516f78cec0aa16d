using System.Reflection;
using System.Runtime.CompilerServices;

// Company, product and version name the default configuration folder (Application.CommonAppDataPath,
// .../PeltaTec/Inaport/9.2.0.0), whose "9.2" IPConfigData replaces to find an earlier version's file.
[assembly: AssemblyTitle("Inaport")]
[assembly: AssemblyCompany("PeltaTec")]
[assembly: AssemblyProduct("Inaport")]
[assembly: AssemblyVersion("9.2.0.0")]
[assembly: InternalsVisibleTo("InaPort.Tests")]
