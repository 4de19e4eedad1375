// Stand-in for the Visual Studio data designer API (Microsoft.VisualStudio.Data.Services):
// the connection a data explorer node holds. Called members only.
using System;

namespace Microsoft.VisualStudio.Data.Services
{
    public enum DataConnectionState
    {
        Closed = 0,
        Open = 1,
        Broken = 2
    }

    public partial interface IVsDataConnection : IServiceProvider, IDisposable
    {
        string DisplayConnectionString { get; }
        string EncryptedConnectionString { get; set; }
        string SafeConnectionString { get; }
        DataConnectionState State { get; }
        DataConnectionState Open();
        void Close();
        object GetLockedProviderObject();
        void UnlockProviderObject();
    }
}
