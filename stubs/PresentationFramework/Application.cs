// Stand-in for System.Windows.Application of WPF (not in Mono): there is no running WPF
// application here, so Current is null and the shell's thread helper finds no UI dispatcher.
using System.Reflection;
using System.Windows.Threading;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        public static Application Current
        {
            get { return null; }
        }
    }
}
