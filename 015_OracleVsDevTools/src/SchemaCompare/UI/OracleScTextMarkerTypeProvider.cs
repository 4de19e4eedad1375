using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    /// <summary>
    /// One instance per marker kind; the kind chosen at construction selects the names, description
    /// and background colour it reports.
    /// </summary>
    public class OracleScTextMarkerType : IVsPackageDefinedTextMarkerType, IVsMergeableUIItem, IVsHiColorItem
    {
        //These Arbitrary values are simply a guidance suggested by VS
        //Both of these values have quite a bit of leeway on either end
        private const int s_cOracleMarkerPriorityIndex = 500;
        /// <summary>
        /// Negative merging priority paired with a priority index above 100, which the priority
        /// method notes is the required minimum.
        /// </summary>
        private const int s_cOracleMarkerMergingPriority = -20;

        //Information regarding which kind of text marker is this (diff, onlyinsource, onlyintarget)
        OracleScTextMarkerTypeKind m_vMarkerKind;

        /// <summary>
        /// Constructor to set the kind of text marker
        /// </summary>
        /// <param name="markerKind"></param>
        public OracleScTextMarkerType(OracleScTextMarkerTypeKind markerKind)
        {
            m_vMarkerKind = markerKind;
        }

        #region IVsPackageDefinedTextMarkerType Members
        /// <summary>
        /// Do nothing to draw the glyph as we are not drawing any glpyh for our markers
        /// but instead forcing the background to be colored. Note that since our marker is
        /// a color background one, the glyph drawn will be on top of it anyway.
        /// </summary>
        /// <param name="hdc"></param>
        /// <param name="pRect"></param>
        /// <param name="iMarkerType"></param>
        /// <param name="pMarkerColors"></param>
        /// <param name="dwGlyphDrawFlags"></param>
        /// <param name="iLineHeight"></param>
        /// <returns></returns>
        public int DrawGlyphWithColors(IntPtr hdc, RECT[] pRect, int iMarkerType, IVsTextMarkerColorSet pMarkerColors, uint dwGlyphDrawFlags, int iLineHeight)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Indicate that the MB_INHERIT_BACKGROUND flag is on
        /// </summary>
        /// <param name="pdwFlags"></param>
        /// <returns></returns>
        public int GetBehaviorFlags(out uint pdwFlags)
        {
            // Inherit background lets the colour from GetColorData be used in place of the default
            // colours.
            pdwFlags = (uint)MARKERBEHAVIORFLAGS2.MB_INHERIT_BACKGROUND;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This is not needed as the behavior flag is set so the marker's color is defined differently
        /// </summary>
        /// <param name="piForeground"></param>
        /// <param name="piBackground"></param>
        /// <returns></returns>
        public int GetDefaultColors(COLORINDEX[] piForeground, COLORINDEX[] piBackground)
        {
            // Returns success without filling the arrays, since the colour comes from GetColorData
            // instead.
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Let the default flags rule
        /// </summary>
        /// <param name="pdwFontFlags"></param>
        /// <returns></returns>
        public int GetDefaultFontFlags(out uint pdwFontFlags)
        {
            //bold makes it stand out more, but we've been asked to make all otherwise identical
            pdwFontFlags = 0;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Using the default color defined for the marker. What this does is that if there were 
        /// a need to make this marker look different than the text (e.g. a slightly different color
        /// than some underline), this method can be used to define it. Since we've already defined a
        /// default background color, this method need not be used
        /// </summary>
        /// <param name="piLineColor"></param>
        /// <param name="piLineIndex"></param>
        /// <returns></returns>
        public int GetDefaultLineStyle(COLORINDEX[] piLineColor, LINESTYLE[] piLineIndex)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Each marker needs to have a priority index. This is typically used to pick a certain
        /// color in scenarios where multiple markers must be overlapping at the same point.
        /// This must be a value greater than 100 (COLUMN_SELECTION_PRIORITYINDEX).
        /// </summary>
        /// <param name="piPriorityIndex"></param>
        /// <returns></returns>
        public int GetPriorityIndex(out int piPriorityIndex)
        {
            piPriorityIndex = s_cOracleMarkerPriorityIndex;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Define the visual flags of the marker. The marker always colors the lines it owns
        /// and does not allow its background color to be changed.
        /// </summary>
        /// <param name="pdwVisualFlags"></param>
        /// <returns></returns>
        public int GetVisualStyle(out uint pdwVisualFlags)
        {
            // Always coloured, and its background cannot be changed by other markers over the same
            // text.
            pdwVisualFlags = (uint)((uint)MARKERVISUAL.MV_COLOR_ALWAYS | (uint)MARKERVISUAL2.MV_DISALLOWBGCHANGE);
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Give the NonLocalized Name as a string which will be used for identifying
        /// </summary>
        /// <param name="pbstrNonLocalizeName"></param>
        /// <returns></returns>
        public int GetCanonicalName(out string pbstrNonLocalizeName)
        {
            // An unknown kind leaves the name empty but still reports success.
            pbstrNonLocalizeName = string.Empty;
            switch (m_vMarkerKind)
            {
                case OracleScTextMarkerTypeKind.DifferentLine:
                    // The canonical name comes from a resource string and is the same string as
                    // the display name.
                    pbstrNonLocalizeName = OracleSVCRes.GetString(OracleRESStr.DescSCDifferenceMarker);
                    break;
                case OracleScTextMarkerTypeKind.OnlyInSource:
                    pbstrNonLocalizeName = OracleSVCRes.GetString(OracleRESStr.DescSCOnlyInSourceMarker);
                    break;
                case OracleScTextMarkerTypeKind.OnlyInTarget:
                    pbstrNonLocalizeName = OracleSVCRes.GetString(OracleRESStr.DescSCOnlyInTargetMarker);
                    break;
            }
            return VSConstants.S_OK;

        }

        /// <summary>
        /// This is the definition of the marker type displayed in the VS interface when the markers
        /// are enumerated in the Add Bookmark dialog. 
        /// </summary>
        /// <param name="pbstrDesc"></param>
        /// <returns></returns>
        public int GetDescription(out string pbstrDesc)
        {
            pbstrDesc = string.Empty;
            switch (m_vMarkerKind)
            {
                case OracleScTextMarkerTypeKind.DifferentLine:
                    pbstrDesc = OracleSVCRes.GetString(OracleRESStr.LongDescSCDifferenceMarker);
                    break;
                case OracleScTextMarkerTypeKind.OnlyInSource:
                    pbstrDesc = OracleSVCRes.GetString(OracleRESStr.LongDescSCOnlyInSourceMarker);
                    break;
                case OracleScTextMarkerTypeKind.OnlyInTarget:
                    pbstrDesc = OracleSVCRes.GetString(OracleRESStr.LongDescSCOnlyInTargetMarker);
                    break;
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This is the string that is the user facing display name of the marker
        /// </summary>
        /// <param name="pbstrDisplayName"></param>
        /// <returns></returns>
        public int GetDisplayName(out string pbstrDisplayName)
        {
            pbstrDisplayName = string.Empty;
            switch (m_vMarkerKind)
            {
                case OracleScTextMarkerTypeKind.DifferentLine:
                    pbstrDisplayName = OracleSVCRes.GetString(OracleRESStr.DescSCDifferenceMarker);
                    break;
                case OracleScTextMarkerTypeKind.OnlyInSource:
                    pbstrDisplayName = OracleSVCRes.GetString(OracleRESStr.DescSCOnlyInSourceMarker);
                    break;
                case OracleScTextMarkerTypeKind.OnlyInTarget:
                    pbstrDisplayName = OracleSVCRes.GetString(OracleRESStr.DescSCOnlyInTargetMarker);
                    break;
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// This merging priority is used in all kinds of situations where multiple markers overlap.
        /// This controls the priority between our different markers themselves. This is an arbitrary
        /// value, with the only constraint being that it must be unique.
        /// </summary>
        /// <param name="piMergingPriority"></param>
        /// <returns></returns>
        public int GetMergingPriority(out int piMergingPriority)
        {
            piMergingPriority = s_cOracleMarkerMergingPriority;
            return VSConstants.S_OK;
        }

        #endregion

        #region IVsHiColorItem Members

        /// <summary>
        /// Method used to indicate that the color the text marker is going to have
        /// </summary>
        /// <param name="cdElement"></param>
        /// <param name="pcrColor"></param>
        /// <returns></returns>
        public int GetColorData(int cdElement, out uint pcrColor)
        {
            // White is the fallback for any colour element the switch below does not handle.
            pcrColor = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.White);

            switch ((__tagVSCOLORDATA)cdElement)
            {
                //Background
                case __tagVSCOLORDATA.CD_BACKGROUND:
                    // The background colour depends only on the marker kind; an unknown kind keeps
                    // the white fallback.
                    switch (m_vMarkerKind)
                    {
                        case OracleScTextMarkerTypeKind.DifferentLine:
                            pcrColor = (uint)System.Drawing.ColorTranslator.ToWin32(OracleScSchemaDifferenceColors.s_vDifferenceColor);
                            break;
                        case OracleScTextMarkerTypeKind.OnlyInSource:
                            pcrColor = (uint)System.Drawing.ColorTranslator.ToWin32(OracleScSchemaDifferenceColors.s_vOnlyInSourceColor);
                            break;
                        case OracleScTextMarkerTypeKind.OnlyInTarget:
                            pcrColor = (uint)System.Drawing.ColorTranslator.ToWin32(OracleScSchemaDifferenceColors.s_vOnlyInTargetColor);
                            break;
                    }
                    break;
                //Foreground - Not allowed
                case __tagVSCOLORDATA.CD_FOREGROUND:
                    // Returning not implemented leaves the text colour to the editor, since this
                    // marker changes only the background.
                    return VSConstants.E_NOTIMPL;
                //Line color - Not used
                case __tagVSCOLORDATA.CD_LINECOLOR:
                    return VSConstants.E_NOTIMPL;
            }

            return VSConstants.S_OK;
        }
        #endregion
    }

    /// <summary>
    /// This class encapsulates the Oracle Schema Comparison text marker providers. There is just one
    /// instance of this and we register it with VSPackages and with the TextManager. The Singleton
    /// instance is exported for use via the s_vInstance field
    ///
    /// Note, in order to guarantee a Singleton, this class is not instantiable by anyone other than itself
    /// (i.e. by the internal static initializer).
    /// </summary>
    [Guid(OracleScTextMarkerTypeProvider.s_cTypeGuidString)]
    public class OracleScTextMarkerTypeProvider : IVsTextMarkerTypeProvider
    {
        #region Marker info
        /// <summary>
        /// The Guid string that represents the OracleScTextMarkerTypeProvider
        /// </summary>
        public const string s_cTypeGuidString = "BA9E6756-2BFB-4cd9-91A7-F6FECBF2E34D";

        /// <summary>
        /// Information about the marker types provided
        /// </summary>
        public OracleScTextMarkerTypesInfo m_vTextMarkerTypesInfo;

        /// <summary>
        /// Struct to host the marker guids and the marker id information
        /// </summary>
        public class OracleScTextMarkerTypeInfo
        {
            /// <summary>
            /// The GUID is the sort and search key; the ID stays -1 until the text manager
            /// registers the type.
            /// </summary>
            public Guid                             m_vTextMarkerGuid;
            public int                              m_vTextMarkerId;
            public OracleScTextMarkerType           m_vTextMarkerType;

            public OracleScTextMarkerTypeInfo(Guid markerGuid)
            {
                m_vTextMarkerGuid = markerGuid;
                m_vTextMarkerId = -1;
                m_vTextMarkerType = null;
            }
        }

        // We are keeping the TextMarkerTypeInfo instances in a sorted array, so it comes in handy to 
        // have a comparer for performing binary searches on the sorted array
        internal class OracleScTextMarkerTypeInfoComparer : System.Collections.Generic.IComparer<OracleScTextMarkerTypeInfo>
        {
            /// <summary>
            /// The singleton instance
            /// </summary>
            internal static OracleScTextMarkerTypeInfoComparer  s_vInstance = new OracleScTextMarkerTypeInfoComparer();

            public int Compare(OracleScTextMarkerTypeInfo x, OracleScTextMarkerTypeInfo y)
            {
                // Orders by GUID alone, which is what BinarySearch in GetTextMarkerType relies on.
                return x.m_vTextMarkerGuid.CompareTo(y.m_vTextMarkerGuid);
            }
        }

        /// <summary>
        /// Holds the three marker kinds twice over: as named fields for lookup by kind and as an
        /// array sorted for lookup by GUID.
        /// </summary>
        public class OracleScTextMarkerTypesInfo
        {
            //The actual marker instances
            public OracleScTextMarkerTypeInfo   m_vDifferentTextMarker;
            public OracleScTextMarkerTypeInfo   m_vOnlyInSourceTextMarker;
            public OracleScTextMarkerTypeInfo   m_vOnlyInTargetTextMarker;

            //Array of the marker instances for each iteration and other purposes. This array is sorted
            public OracleScTextMarkerTypeInfo[] m_vTextLineMarkerTypeInfoArray;

            /// <summary>
            /// Initializes the information about the marker types
            /// </summary>
            public OracleScTextMarkerTypesInfo()
            {
                //Create the individual entries and add those into the list
                System.Collections.Generic.List<OracleScTextMarkerTypeInfo> vMarkersList = new System.Collections.Generic.List<OracleScTextMarkerTypeInfo>();

                //Guid for the Difference Marker
                m_vDifferentTextMarker = new OracleScTextMarkerTypeInfo(new Guid("9E8AC8FA-3566-4768-BCC2-EFA7E1B47F9E"));
                vMarkersList.Add(m_vDifferentTextMarker);

                //Guid for the Only in Source Marker
                m_vOnlyInSourceTextMarker = new OracleScTextMarkerTypeInfo(new Guid("9051D7F2-1019-480E-8497-BB14F65F3D5E"));
                vMarkersList.Add(m_vOnlyInSourceTextMarker);

                //Guid for the Only in Target Marker
                m_vOnlyInTargetTextMarker = new OracleScTextMarkerTypeInfo(new Guid("33822BD5-034D-46AB-AAD6-19FD1B1E514C"));
                vMarkersList.Add(m_vOnlyInTargetTextMarker);

                //Store the array after sorting it for quick looks
                m_vTextLineMarkerTypeInfoArray = vMarkersList.ToArray();
                // Must stay sorted with the same comparer as GetTextMarkerType, or BinarySearch
                // can miss an entry that is present.
                Array.Sort(m_vTextLineMarkerTypeInfoArray, OracleScTextMarkerTypeInfoComparer.s_vInstance);
            }


            /// <summary>
            /// Querying each of these marker instances for the marker ids. This is used to identify the 
            /// marker types when we the actual markers are created
            /// </summary>
            /// <param name="markerKind"></param>
            /// <returns></returns>
            public int GetMarkerId(OracleScTextMarkerTypeKind markerKind)
            {
                // The value is -1 if the provider constructor has not yet registered this kind.
                switch (markerKind)
                {
                    case OracleScTextMarkerTypeKind.DifferentLine:
                        return m_vDifferentTextMarker.m_vTextMarkerId;
                    case OracleScTextMarkerTypeKind.OnlyInSource:
                        return m_vOnlyInSourceTextMarker.m_vTextMarkerId;
                    case OracleScTextMarkerTypeKind.OnlyInTarget:
                        return m_vOnlyInTargetTextMarker.m_vTextMarkerId;
                    default:
                        // An unknown kind falls back to the difference marker's ID rather than
                        // failing.
                        return m_vDifferentTextMarker.m_vTextMarkerId;
                }
            }
        }
        #endregion

        #region Boilerplate COM guff
        /// <summary>
        /// Singleton pattern - query for this field to get the singleton instance.
        /// </summary>
        public static OracleScTextMarkerTypeProvider s_vInstance = new OracleScTextMarkerTypeProvider();

        /// <summary>
        /// The GUID of the Singleton instance of our Schema Comparison TextMarkerType
        /// provider
        /// </summary>
        public static Guid s_vTypeGuid = new Guid(s_cTypeGuidString);

        /// <summary>
        /// Private so only the static s_vInstance can create it; creating it needs the package's
        /// service provider to be ready at that point.
        /// </summary>
        private OracleScTextMarkerTypeProvider()
        {
            IVsTextManager vTextManager = (IVsTextManager)OracleProviderUtilities.VSGPkg.ServiceProvider.
                                                GetService(typeof(SVsTextManager), typeof(IVsTextManager));
            //Initialize the marker type Info
            m_vTextMarkerTypesInfo = new OracleScTextMarkerTypesInfo();
            
            //Register the Different Lines marker to get IDs
            OracleScTextMarkerTypeInfo differentMarkerInfo = m_vTextMarkerTypesInfo.m_vDifferentTextMarker;

            //If this marker is already registered, not much to do
            if (differentMarkerInfo.m_vTextMarkerType == null)
            {
                // The text manager returns the ID under which this GUID is registered, and that ID
                // is used later to create markers of this type.
                int iRetval = vTextManager.GetRegisteredMarkerTypeID(ref differentMarkerInfo.m_vTextMarkerGuid,
                        out differentMarkerInfo.m_vTextMarkerId);
                // A failed lookup throws, so the provider is not built with an unregistered
                // marker.
                OracleSVCDbg.ThrowIf(iRetval != VSConstants.S_OK);
                //Intialize the corresponding MarkerType for this marker
                differentMarkerInfo.m_vTextMarkerType = new OracleScTextMarkerType(OracleScTextMarkerTypeKind.DifferentLine);
            }


            //Register the Only In Source marker to get IDs 
            OracleScTextMarkerTypeInfo onlyInSourceMarkerInfo = m_vTextMarkerTypesInfo.m_vOnlyInSourceTextMarker;
            // The type object is only created after its ID is found, so a non-null type means this
            // marker was already set up.
            if (onlyInSourceMarkerInfo.m_vTextMarkerType == null)
            {
                int iRetval = vTextManager.GetRegisteredMarkerTypeID(ref onlyInSourceMarkerInfo.m_vTextMarkerGuid,
                        out onlyInSourceMarkerInfo.m_vTextMarkerId);
                OracleSVCDbg.ThrowIf(iRetval != VSConstants.S_OK);
                //Intialize the corresponding MarkerType for this marker
                onlyInSourceMarkerInfo.m_vTextMarkerType = new OracleScTextMarkerType(OracleScTextMarkerTypeKind.OnlyInSource);
            }

            //Register the Only In Target marker to get IDs for create a marker instance in documents 
            OracleScTextMarkerTypeInfo onlyInTargetMarkerInfo = m_vTextMarkerTypesInfo.m_vOnlyInTargetTextMarker;
            if (onlyInTargetMarkerInfo.m_vTextMarkerType == null)
            {
                int iRetval = vTextManager.GetRegisteredMarkerTypeID(ref onlyInTargetMarkerInfo.m_vTextMarkerGuid,
                        out onlyInTargetMarkerInfo.m_vTextMarkerId);
                OracleSVCDbg.ThrowIf(iRetval != VSConstants.S_OK);
                //Intialize the corresponding MarkerType for this marker
                onlyInTargetMarkerInfo.m_vTextMarkerType = new OracleScTextMarkerType(OracleScTextMarkerTypeKind.OnlyInTarget);
            }
        }

        /// <summary>
        /// Implementation of the IVsTextMarkerProvider which is used to get the TextMarkers
        /// </summary>
        /// <param name="pguidMarker"></param>
        /// <param name="ppMarkerType"></param>
        /// <returns></returns>
        public int GetTextMarkerType(ref Guid pguidMarker, out IVsPackageDefinedTextMarkerType ppMarkerType)
        {
            // The probe entry carries only the GUID, which is all the comparer looks at.
            int iIndex = Array.BinarySearch(m_vTextMarkerTypesInfo.m_vTextLineMarkerTypeInfoArray,
                                            new OracleScTextMarkerTypeInfo(pguidMarker),
                                            OracleScTextMarkerTypeInfoComparer.s_vInstance);
            if (iIndex >= 0)
            {
                ppMarkerType = m_vTextMarkerTypesInfo.m_vTextLineMarkerTypeInfoArray[iIndex].m_vTextMarkerType;
                return VSConstants.S_OK;
            }
            else
            {
                // A GUID not among the three markers gives a null type and E_FAIL.
                ppMarkerType = null;
                return VSConstants.E_FAIL;
            }
        }
        #endregion
    }
}
