using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("OracleDataAccess.Tests")]
// RegAndConfigRdr is read by OMO and the Visual Studio package.
[assembly: InternalsVisibleTo("Oracle.Management.Omo")]
[assembly: InternalsVisibleTo("Oracle.VsDevTools")]
// ODTSettings is set by the developer tools' database providers.
[assembly: InternalsVisibleTo("Oracle.Management.Omo.DbProviders")]
// The extproc context calls of OracleConnection are made by the .NET external procedure host.
[assembly: InternalsVisibleTo("AlnoDex")]
