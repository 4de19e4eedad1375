// Stand-in for the Visual Studio data designer API (DDEX 2.0): the service id under which the
// shell hands out the data host service (a service type needs a fixed GUID; Mono gives interfaces
// without one an empty GUID).
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.Data.Services
{
    [Guid("ebb4661e-ab60-4d3a-8f73-8de121098c87")]
    public partial interface IVsDataHostService
    {
    }
}
