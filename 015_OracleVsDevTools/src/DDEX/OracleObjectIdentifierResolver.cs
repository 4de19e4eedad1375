using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data.Services;

using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    //==================================================================
    //Class OraclePackageMethodFullIdentifierComparer
    //==================================================================
    internal class OraclePackageMethodFullIdentifierComparer : IComparer<Object[]>
    {
        #region Constructors
        //-------------------------------------------------------------
        //OraclePackageMethodFullIdentifierComparer
        //-------------------------------------------------------------
        public OraclePackageMethodFullIdentifierComparer() : base()
        {
        }
        #endregion

        #region IComparer<Object[]> Members
        //-------------------------------------------------------------
        //Compare
        //-------------------------------------------------------------
        public int Compare(Object[] x, Object[] y)
        {
            // Orders package method identifiers by package name, then method name, then overload
            // number, then schema. Slot 0 must be a boxed UInt32, or the unboxing cast throws;
            // slots 3 and 5 never take part in the order.
            int iComparison = StringComparer.CurrentCulture.Compare(x[1], y[1]);
            if (iComparison == 0)
            {
                iComparison = StringComparer.CurrentCulture.Compare(x[2], y[2]);
                if (iComparison == 0)
                {
                    // Only reached when package and method names are equal, so overloads of one
                    // method sort next to each other by number.
                    UInt32 iID1 = (UInt32)x[0];
                    UInt32 iID2 = (UInt32)y[0];
                    if (iID1 < iID2)
                        return -1;
                    if (iID1 > iID2)
                        return 1;
                    // The schema only breaks ties between otherwise equal identifiers, so one
                    // package method seen under two schemas is kept as two entries.
                    iComparison = StringComparer.CurrentCulture.Compare(x[4], y[4]);
                }
            }
            return iComparison;
        }
        #endregion
    }

    //==================================================================
    //Class OracleObjectIdentifierResolver
    //==================================================================
    internal class OracleObjectIdentifierResolver : DataObjectIdentifierResolver
    {
        //=============
        //Static fields
        //=============
        private static OraclePackageMethodFullIdentifierComparer s_vPackageMethodFullIdentifierComparer = new OraclePackageMethodFullIdentifierComparer();

        //==============
        //Object fields
        //==============
        private OracleConnectionSupport m_vConnectionSupport;
        /// <summary>
        /// Kept sorted by the comparer above so that BinarySearch works; entries must only be added
        /// through AddFullPackageMethodIdentifier.
        /// </summary>
        private List<Object[]> m_vFullPMIdentifiers = new List<Object[]>();
        /// <summary>
        /// The identifier most recently added or contracted, checked first so that repeated lookups
        /// of the same method skip the binary search.
        /// </summary>
        private Object[] m_vLastPMIdentifier;

        //=============================================================
        //Inherited Interface Functions and Abstract Functions
        //=============================================================
        #region Constructors
        //-------------------------------------------------------------
        //OracleObjectIdentifierResolver Constructor
        //-------------------------------------------------------------
        public OracleObjectIdentifierResolver(OracleConnectionSupport connectionSupport)
            : base()
        {
            m_vConnectionSupport = connectionSupport;
        }
        #endregion

        #region Functions overridden from DataObjectIdentifierResolver
        //-------------------------------------------------------------
        //QuickExpandIdentifier
        //  T3 performance fixes for caching identifiers in order to
        //  avoid repeatable operations when expanding tree view
        //  nodes:
        //    * Never expand a connection node
        //    * Cache adds PackageMethodIdentifier objects in object id
        //      resolver.
        //-------------------------------------------------------------
        protected override Object[] QuickExpandIdentifier(string typeName,
                                                          Object[] partialIdentifier)
        {
            //---------------------------------------------------------
            //Return a hard-coded root-level oject ID for each
            //Oracle DDEX provider object type instead of having DDEX
            //go all the way to the server for each and every call to
            //the object ID resolver.
            //---------------------------------------------------------
            if (partialIdentifier.Length == 0 &&
                String.Compare(typeName, "Connection", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                // One shared array is returned to every caller, so no caller may change its
                // contents.
                return s_vConnectionFullIdentifier;
            }

            //---------------------------------------------------------
            //Return a hard coded full object ID for the PackageMethod
            //type. We need to cache the PackageMethod object IDs
            //so that we do not have to expand them from the server
            //on each and every call to the object ID resovler.
            //---------------------------------------------------------
            if (String.Compare(typeName, "PackageMethod", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                // A two-part identifier is package and method name; it must be built into the
                // six-part form of overload, package, method, "package#overload#method", schema
                // and "package.method".
                if (partialIdentifier.Length == 2)
                {
                    //---------------------------------------------
                    //Check to see if there is a cached full
                    //object ID for the the requested packagage
                    //method
                    //---------------------------------------------
                    Object[] fullIdentifier = GetFullPackageMethodIdentifier(partialIdentifier);

                    //---------------------------------------------
                    //If the full identifier for the package method
                    //wasn't found, do not cache it because the
                    //the purpose of caching the package method
                    //full identifiers is intended only for display
                    //purposes like when expanding a package node or
                    //package method node.
                    //---------------------------------------------
                    if (fullIdentifier == null)
                    {
                        // Names are unquoted so that they match the unquoted names stored in
                        // cached identifiers and the names passed to the server lookup.
                        String packageName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(partialIdentifier[0] as string);
                        String methodName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(partialIdentifier[1] as string);
                        // The schema is taken from the user ID of the connection string, so a
                        // package owned by another schema falls back to overload 0.
                        String schemaName = new OracleConnectionProperties(m_vConnectionSupport.ConnectionString).UserID;
                        UInt32 iOverLoadNumber = 0;
                        // The package is looked up with the raw, still-quoted method name, while
                        // the identifier itself stores the unquoted name.
                        Package package = m_vConnectionSupport.GetOracleUILConnectionCtx(null).GetPackage(packageName, schemaName);
                        if (package != null)
                        {
                            PackageMethod packageMethod = package.Methods[partialIdentifier[1] as string];
                            if (packageMethod != null)
                                iOverLoadNumber = (UInt32)packageMethod.OverLoadNumber;
                        }

                        // The result is returned but not cached; it only reaches the cache if it
                        // is later passed back through expand or contract with six parts.
                        fullIdentifier = new Object[6];
                        fullIdentifier[0] = iOverLoadNumber;
                        fullIdentifier[1] = packageName;
                        fullIdentifier[2] = methodName;
                        // For example, package PKG, overload 2 and method FOO give "PKG#2#FOO",
                        // the program id that QuickContractIdentifier later returns.
                        fullIdentifier[3] = String.Format("{0}#{1}#{2}", packageName, iOverLoadNumber, methodName);
                        fullIdentifier[4] = schemaName;
                        fullIdentifier[5] = String.Format("{0}.{1}", packageName, methodName);
                    }
                    return fullIdentifier;
                }
                else if (partialIdentifier.Length == 6)
                {
                    // A full identifier passed in is cached, so a later two-part lookup of the
                    // same method can be answered without the server.
                    AddFullPackageMethodIdentifier(partialIdentifier);
                    return partialIdentifier;
                }
            }
            // Other types, and PackageMethod identifiers with neither 2 nor 6 parts, go to the
            // default DDEX resolution.
            return base.QuickExpandIdentifier(typeName, partialIdentifier);
        }

        //-------------------------------------------------------------
        //QuickContractIdentifier
        //  T3 performance fixes for caching identifiers in order to
        //  avoid repeatable operations when expanding tree view
        //  nodes:
        //    * Never expand a connection node
        //    * Cache adds PackageMethodIdentifier objects in object id
        //      resolver.
        //-------------------------------------------------------------
        protected override Object[] QuickContractIdentifier(string typeName,
                                                            Object[] fullIdentifier)
        {
            if (String.Compare(typeName, "PackageMethod", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                AddFullPackageMethodIdentifier(fullIdentifier);
                // Contracts to schema and the "package#overload#method" id, and caches the full
                // form so it can be expanded again later.
                return new Object[] { fullIdentifier[4], fullIdentifier[3] };
            }

            //---------------------------------------------------------
            //QuickContractIdentifier was raising an exception. This
            //exception occurs due to the overload numbers appended to
            //the program name in the full form of the package method
            //program id. So we must re-create the parent id by extracting
            //the overload number and the program name and appending
            //them together.
            //---------------------------------------------------------
            if ((String.Compare(typeName, "PackageProgramParameter", StringComparison.InvariantCultureIgnoreCase) == 0))
            {
                // For example, the parts ("SCOTT", "PKG", 2, "FOO", "P1") give ("SCOTT",
                // "PKG#2#FOO", "P1"). Part 2 must be a boxed UInt32, or the cast throws.
                StringBuilder parentId = new StringBuilder(64);
                parentId.Append((String)fullIdentifier[1]);
                parentId.Append('#');
                parentId.Append((UInt32)(fullIdentifier[2]));
                parentId.Append('#');
                parentId.Append((String)fullIdentifier[3]);
                return new Object[] { fullIdentifier[0], (String)parentId.ToString(), fullIdentifier[4] };
            }
            return base.QuickContractIdentifier(typeName, fullIdentifier);
        }
        #endregion

        //=============================================================
        //Private Functions
        //=============================================================

        //-------------------------------------------------------------
        //AddFullPackageMethodIdentifier
        //-------------------------------------------------------------
        private bool AddFullPackageMethodIdentifier(Object[] fullIdentifier)
        {
            //---------------------------------------------------------
            //Store the last package method ID in order to speed up
            //subsequent expansions of the same package method.
            //---------------------------------------------------------
            m_vLastPMIdentifier = fullIdentifier;

            //---------------------------------------------------------
            //Search the list of full ids for the matching full ID.
            //---------------------------------------------------------
            int iIndex = m_vFullPMIdentifiers.BinarySearch(fullIdentifier, s_vPackageMethodFullIdentifierComparer);
            // The second search repeats the first with no change between them, so it returns the
            // same index; its complement is the insertion point that keeps the list sorted.
            if (iIndex < 0)
            {
                if ((iIndex = m_vFullPMIdentifiers.BinarySearch(fullIdentifier, s_vPackageMethodFullIdentifierComparer)) < 0)
                {
                    // Adding the same identifier twice is a no-op that returns false; only a new
                    // entry returns true.
                    m_vFullPMIdentifiers.Insert(~iIndex, fullIdentifier);
                    return true;
                }
            }
            return false;
        }

        //-------------------------------------------------------------
        //GetFullPackageMethodIdentifier
        //-------------------------------------------------------------
        private Object[] GetFullPackageMethodIdentifier(Object[] partialIdentifier)
        {
            // While nothing has been cached yet, this returns null and the caller goes to the
            // server.
            if (m_vLastPMIdentifier == null)
                return null;
            String sPackageName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(partialIdentifier[0] as String);
            String sMethodName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(partialIdentifier[1] as String);
            if ((String.Compare(sPackageName, m_vLastPMIdentifier[1] as String, StringComparison.CurrentCulture) == 0) &&
                (String.Compare(sMethodName, m_vLastPMIdentifier[2] as String, StringComparison.CurrentCulture) == 0))
            {
                return m_vLastPMIdentifier;
            }
            // A probe with overload 0 and an empty schema sorts at or before every real entry for
            // this package and method, so the insertion point lands on the lowest overload, if
            // there is one.
            Object[] identifier = new Object[] { 0U, sPackageName, sMethodName, null, String.Empty, null };
            int iIndex = m_vFullPMIdentifiers.BinarySearch(identifier, s_vPackageMethodFullIdentifierComparer);
            if (iIndex < 0)
            {
                iIndex = ~iIndex;
                // The probe sorts after every entry, so there is no cached identifier for this
                // method.
                if (iIndex >= m_vFullPMIdentifiers.Count)
                    return null;
                Object[] fullIdentifier = m_vFullPMIdentifiers[iIndex];
                if ((StringComparer.CurrentCulture.Compare(sPackageName, fullIdentifier[1]) == 0) &&
                    (StringComparer.CurrentCulture.Compare(sMethodName, fullIdentifier[2]) == 0))
                {
                    // The first entry at the insertion point is accepted only when its package and
                    // method names match the request; otherwise the method is not cached.
                    return fullIdentifier;
                }
            }
            else
                return m_vFullPMIdentifiers[iIndex];
            return null;
        }

        //==============
        //Static fields
        //==============
        private static Object[] s_vConnectionFullIdentifier = new Object[] { 0 };
    }
}
