// Start of the tools package: Visual Studio can't be had, so this host does the shell's part and
// no more. A plain stand-in service provider answers the services the package asks for while it
// sites itself (the proffer service and the component manager); the package then shows one of
// its WinForms windows, which closes itself after a moment.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools;

namespace VsPackage
{
    /// <summary>Stand-in for the shell's service provider, proffer service and component manager.</summary>
    public class HostServices : Microsoft.VisualStudio.OLE.Interop.IServiceProvider, IProfferService, IOleComponentManager
    {
        public readonly Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider> Proffered = new Dictionary<Guid, Microsoft.VisualStudio.OLE.Interop.IServiceProvider>();
        public readonly List<IOleComponent> Components = new List<IOleComponent>();
        private readonly List<Guid> m_cookies = new List<Guid>();

        public int QueryService(ref Guid guidService, ref Guid riid, out IntPtr ppvObject)
        {
            ppvObject = IntPtr.Zero;
            object service = null;
            if (guidService == typeof(SProfferService).GUID)
                service = this;
            else if (guidService == typeof(SOleComponentManager).GUID)
                service = this;
            else if (guidService == typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider).GUID)
                service = this;
            else if (Proffered.ContainsKey(guidService))
                return Proffered[guidService].QueryService(ref guidService, ref riid, out ppvObject);
            if (service == null)
                return unchecked((int)0x80004002); // E_NOINTERFACE
            // The caller turns the pointer back into the object (Marshal.GetObjectForIUnknown), so
            // the object's IUnknown serves every interface it implements.
            ppvObject = Marshal.GetIUnknownForObject(service);
            return 0;
        }

        public int ProfferService(ref Guid rguidService, Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp, out uint pdwCookie)
        {
            Proffered[rguidService] = psp;
            m_cookies.Add(rguidService);
            pdwCookie = (uint)m_cookies.Count;
            return 0;
        }

        public int RevokeService(uint dwCookie)
        {
            Proffered.Remove(m_cookies[(int)dwCookie - 1]);
            return 0;
        }

        void IOleComponentManager.QueryService(ref Guid guidService, ref Guid iid, out IntPtr ppvObj)
        {
            Marshal.ThrowExceptionForHR(QueryService(ref guidService, ref iid, out ppvObj));
        }

        public int FRegisterComponent(IOleComponent piComponent, OLECRINFO[] pcrinfo, out uint pdwComponentID)
        {
            Components.Add(piComponent);
            pdwComponentID = (uint)Components.Count;
            return 1;
        }

        public int FRevokeComponent(uint dwComponentID) { return 1; }
        public int FReserved1(uint dwReserved, uint message, IntPtr wParam, IntPtr lParam) { return 0; }
        public int FUpdateComponentRegistration(uint dwComponentID, OLECRINFO[] pcrinfo) { return 1; }
        public int FOnComponentActivate(uint dwComponentID) { return 1; }
        public int FSetTrackingComponent(uint dwComponentID, int fTrack) { return 1; }
        public void OnComponentEnterState(uint dwComponentID, uint uStateID, uint uContext, uint cpicmExclude, IOleComponentManager[] rgpicmExclude, uint dwReserved) { }
        public int FOnComponentExitState(uint dwComponentID, uint uStateID, uint uContext, uint cpicmExclude, IOleComponentManager[] rgpicmExclude) { return 0; }
        public int FInState(uint uStateID, IntPtr pvoid) { return 0; }
        public int FContinueIdle() { return 1; }
        public int FPushMessageLoop(uint dwComponentID, uint uReason, IntPtr pvLoopData) { return 0; }
        public int FCreateSubComponentManager(object piunkOuter, object piunkServProv, ref Guid riid, out IntPtr ppvObj) { ppvObj = IntPtr.Zero; return 0; }
        public int FGetParentComponentManager(out IOleComponentManager ppicm) { ppicm = null; return 0; }
        public int FGetActiveComponent(uint dwgac, out IOleComponent ppic, OLECRINFO[] pcrinfo, uint dwReserved) { ppic = null; return 0; }
    }

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            HostServices host = new HostServices();
            OracleVSGPkg package = new OracleVSGPkg();

            // The shell sites a package through IVsPackage.SetSite; Microsoft.VisualStudio.Shell's
            // part of that call needs WPF, which Mono lacks, so the host hands the stand-in to the
            // package's own site step, which that call leads to.
            object hr = typeof(OracleVSGPkg).GetMethod("IVsPackageSetSite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(package, new object[] { host });
            Console.WriteLine("SetSite: {0}", hr);
            foreach (Guid service in host.Proffered.Keys)
                Console.WriteLine("proffered service {0}", service);
            Console.WriteLine("idle components: {0}", host.Components.Count);

            // One of the package's WinForms windows, closed again after two seconds.
            using (OracleUIVMsgBox window = new OracleUIVMsgBox())
            {
                Timer timer = new Timer();
                timer.Interval = 2000;
                timer.Tick += (sender, e) => { timer.Stop(); window.Close(); };
                window.Shown += (sender, e) => { Console.WriteLine("shown: {0}", window.GetType().Name); timer.Start(); };
                Application.Run(window);
            }
            return (int)hr == 0 && host.Proffered.Count > 0 ? 0 : 1;
        }
    }
}
