// Stand-in for the first Visual Studio data designer API: the service ids under which the shell
// hands out the Server Explorer's connection manager and the data connection manager (a service
// type needs a fixed GUID; Mono gives classes without one an empty GUID).
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Data
{
    [Guid("29d73c07-4466-4d6a-84f2-12648094e44b")]
    public partial class DataExplorerConnectionManager
    {
    }

    [Guid("639667fc-16aa-4cc6-8863-57fb5f437b86")]
    public abstract partial class DataConnectionManager
    {
    }
}
