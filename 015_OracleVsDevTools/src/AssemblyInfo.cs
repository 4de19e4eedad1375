using System;
using System.Reflection;

[assembly: AssemblyTitle("")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
#if OLESAMPLE10_PFX
[assembly: System.Reflection.AssemblyKeyFile(@"../OLESample10.pfx")]
[assembly: System.Reflection.AssemblyKeyName("")]
#elif OLESAMPLE100_PFX
[assembly: System.Reflection.AssemblyKeyFile(@"../OLESample100.pfx")]
[assembly: System.Reflection.AssemblyKeyName("")]
#else
[assembly: System.Reflection.AssemblyDelaySign(true)]
#endif

[assembly: System.Runtime.InteropServices.ComVisible(false)]

[assembly: System.Runtime.InteropServices.Guid("a543700e-94b6-4456-9954-6fea346def7b")]
