/*
 * Local COM interop declarations for Visual Studio shell types: three IUnknown-based interfaces
 * for project retargeting, framework update callbacks and build manager access, plus a hierarchy
 * property ID enum, an outcome enum and a resolved assembly path struct. Each type carries
 * TypeIdentifier with a GUID or type library identity, so the runtime can treat it as equivalent
 * to the same type from the interop assembly.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

// Interface definitions

namespace Microsoft.VisualStudio.Shell.Interop
{
    /// <summary>
    /// Method order defines the vtable slots after IUnknown's three, so reordering or inserting
    /// members would send calls to the wrong native methods.
    /// </summary>
    [ComImport,
    Guid("D991BC9B-9C68-447F-A3A7-95962AD75DD2"),
    TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVsTrackProjectRetargeting
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT as int instead of throwing, so callers must check
        /// it; the strings marshal as null-terminated UTF-16.
        /// </summary>
        [PreserveSig]
        int OnSetTargetFramework([In, MarshalAs(UnmanagedType.Interface)] IVsHierarchy pHier, [In, MarshalAs(UnmanagedType.LPWStr)] string currentTargetFramework, [In, MarshalAs(UnmanagedType.LPWStr)] string newTargetFramework, [In, MarshalAs(UnmanagedType.Interface)] IVsSetTargetFrameworkWorkerCallback pWorkerCallback, [In] bool ReloadProject);
        [PreserveSig]
        int BeginRetargetingBatch();
        [PreserveSig]
        int BatchRetargetProject([In, MarshalAs(UnmanagedType.Interface)] IVsHierarchy pHier, [In, MarshalAs(UnmanagedType.LPWStr)] string newTargetFramework, [In] bool unloadProjectIfErrorOrCancel);
        [PreserveSig]
        int EndRetargetingBatch();
    }

    [ComImport,
    Guid("52B20422-91B2-4FB9-97FE-90D6FA334741"),
    TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVsSetTargetFrameworkWorkerCallback
    {
        [PreserveSig]
        int UpdateTargetFramework([In, MarshalAs(UnmanagedType.Interface)] IVsHierarchy pHier, [In, MarshalAs(UnmanagedType.LPWStr)] string currentTargetFramework, [In, MarshalAs(UnmanagedType.LPWStr)] string newTargetFramework);
    }

    [ComImport,
    Guid("C580A81B-9FFC-41EB-B8D7-5DCAD29601B7"),
    TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVsBuildManagerAccessor
    {
        /// <summary>
        /// punkLogger is marshaled as a plain IUnknown, so any COM-callable object can be passed.
        /// </summary>
        [PreserveSig]
        int RegisterLogger([In] int submissionId, [In, MarshalAs(UnmanagedType.IUnknown)] object punkLogger);
        [PreserveSig]
        int UnregisterLoggers([In] int submissionId);
        [PreserveSig]
        int ClaimUIThreadForBuild();
        [PreserveSig]
        int ReleaseUIThreadForBuild();
        [PreserveSig]
        int BeginDesignTimeBuild();
        [PreserveSig]
        int EndDesignTimeBuild();
    }

    /// <summary>
    /// Property IDs run from -2102 down to -2109, below earlier ranges.
    /// </summary>
    [TypeIdentifier("2D19180A-E07A-4AB3-8E9A-D71A217CEC78", "Microsoft.VisualStudio.Shell.Interop.__VSHPROPID4")]
    public enum __VSHPROPID4
    {
        VSHPROPID_TargetFrameworkMoniker = -2102,
        VSHPROPID_ExternalItem = -2103,
        VSHPROPID_SupportsAspNetIntegration = -2104,
        VSHPROPID_DesignTimeDependencies = -2105,
        VSHPROPID_BuildDependencies = -2106,
        VSHPROPID_BuildAction = -2107,
        VSHPROPID_DescriptiveName = -2108,
        VSHPROPID_AlwaysBuildOnDebugLaunch = -2109,
        /// <summary>
        /// Shares -2109 with VSHPROPID_AlwaysBuildOnDebugLaunch, so Enum.GetName may return either
        /// name for that value.
        /// </summary>
        VSHPROPID_FIRST4 = -2109
    }

/// <summary>
/// Outcomes start at 1; default(__FRD_OUTCOME) is 0, which names no member.
/// </summary>
[TypeIdentifier("2D19180A-E07A-4AB3-8E9A-D71A217CEC78", "Microsoft.VisualStudio.Shell.Interop.__FRD_OUTCOME")]
public enum __FRD_OUTCOME
{
    FRDO_RETARGET_TO_40 = 1,
    FRDO_LEAVE_UNLOADED = 2,
    FRDO_GOTO_DOWNLOAD_SITE = 3,
}

/// <summary>
/// Sequential layout with 8-byte packing; both strings cross as BSTRs, which the marshaler
/// allocates and frees.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 8)]
[TypeIdentifier("2D19180A-E07A-4AB3-8E9A-D71A217CEC78", "Microsoft.VisualStudio.Shell.Interop.VsResolvedAssemblyPath")]
public struct VsResolvedAssemblyPath
{
    [MarshalAs(UnmanagedType.BStr)]
    public string bstrOrigAssemblySpec;
    [MarshalAs(UnmanagedType.BStr)]
    public string bstrResolvedAssemblyPath;
}
}
