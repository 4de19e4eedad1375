/*
 * Keeps one process-wide table that maps each schema object type and difference kind to a type
 * whose embedded XSLT stylesheet serves that case, and compiles each stylesheet only when it is
 * first requested. GetInstance creates the single instance, whose private constructor fills the
 * map once. GetXslt finds the stylesheet type, compiles and stores the transform if it is not yet
 * stored, and returns it. Compiled transforms are keyed by stylesheet type rather than object
 * type, so object types that map to the same type, such as the four index kinds, share one
 * compiled transform.
 */
using System;
using System.Xml.Xsl;
using System.Collections.Generic;
using System.Threading;
using Oracle.VsDevTools.Xsl;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// A singleton XSLT cache.
  /// </summary>
  internal class OracleScXSLTCache 
  {
    #region Singleton pattern
    /// <summary>
    /// syncInst guards only instance creation. syncStore belongs to each instance and guards only
    /// additions to the compiled store, so compiling a stylesheet never blocks GetInstance.
    /// </summary>
    private static object syncInst = new object();
    /// <summary>
    /// volatile makes the unlocked null check in GetInstance read the most recently published
    /// reference.
    /// </summary>
    private static volatile OracleScXSLTCache s_instance = null;
    private object syncStore = new object();

    /// <summary>
    /// Private, so GetInstance is the only way to obtain an instance. The map is fully built here
    /// and never written afterward, which is why GetXslt reads it without a lock.
    /// </summary>
    private OracleScXSLTCache()
        {
            m_xslMap = new Dictionary<OracleScObjectType, System.Collections.Generic.Dictionary<OracleScDifferenceType, Type>>();

            // Each object type gets entries for Different and RightOperandMissing only. Asking
            // GetXslt for any other difference kind, or for an unlisted object type, throws
            // KeyNotFoundException.
            m_xslMap[OracleScObjectType.RelationalTable] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.RelationalTable][OracleScDifferenceType.Different] = typeof(kuatable);
            m_xslMap[OracleScObjectType.RelationalTable][OracleScDifferenceType.RightOperandMissing] = typeof(kustabld);

            m_xslMap[OracleScObjectType.RelationalView] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.RelationalView][OracleScDifferenceType.Different] = typeof(kuaview);
            m_xslMap[OracleScObjectType.RelationalView][OracleScDifferenceType.RightOperandMissing] = typeof(kusviewd);

            m_xslMap[OracleScObjectType.Index] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.Index][OracleScDifferenceType.Different] = typeof(kuaindex);
            m_xslMap[OracleScObjectType.Index][OracleScDifferenceType.RightOperandMissing] = typeof(kusindxd);

            // Table, view and cluster indexes map to the same two types as Index, so all four
            // share the same compiled transforms.
            m_xslMap[OracleScObjectType.TableIndex] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.TableIndex][OracleScDifferenceType.Different] = typeof(kuaindex);
            m_xslMap[OracleScObjectType.TableIndex][OracleScDifferenceType.RightOperandMissing] = typeof(kusindxd);

            m_xslMap[OracleScObjectType.ViewIndex] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.ViewIndex][OracleScDifferenceType.Different] = typeof(kuaindex);
            m_xslMap[OracleScObjectType.ViewIndex][OracleScDifferenceType.RightOperandMissing] = typeof(kusindxd);

            m_xslMap[OracleScObjectType.ClusterIndex] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.ClusterIndex][OracleScDifferenceType.Different] = typeof(kuaindex);
            m_xslMap[OracleScObjectType.ClusterIndex][OracleScDifferenceType.RightOperandMissing] = typeof(kusindxd);

            // The five trigger object types all map to kuatrig and kustrigd and share those
            // transforms.
            m_xslMap[OracleScObjectType.DatabaseTrigger] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.DatabaseTrigger][OracleScDifferenceType.Different] = typeof(kuatrig);
            m_xslMap[OracleScObjectType.DatabaseTrigger][OracleScDifferenceType.RightOperandMissing] = typeof(kustrigd);

            m_xslMap[OracleScObjectType.SchemaTrigger] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.SchemaTrigger][OracleScDifferenceType.Different] = typeof(kuatrig);
            m_xslMap[OracleScObjectType.SchemaTrigger][OracleScDifferenceType.RightOperandMissing] = typeof(kustrigd);

            m_xslMap[OracleScObjectType.TableTrigger] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.TableTrigger][OracleScDifferenceType.Different] = typeof(kuatrig);
            m_xslMap[OracleScObjectType.TableTrigger][OracleScDifferenceType.RightOperandMissing] = typeof(kustrigd);

            m_xslMap[OracleScObjectType.ViewTrigger] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.ViewTrigger][OracleScDifferenceType.Different] = typeof(kuatrig);
            m_xslMap[OracleScObjectType.ViewTrigger][OracleScDifferenceType.RightOperandMissing] = typeof(kustrigd);

            m_xslMap[OracleScObjectType.Trigger] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.Trigger][OracleScDifferenceType.Different] = typeof(kuatrig);
            m_xslMap[OracleScObjectType.Trigger][OracleScDifferenceType.RightOperandMissing] = typeof(kustrigd);

            m_xslMap[OracleScObjectType.Sequence] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.Sequence][OracleScDifferenceType.Different] = typeof(kuaseq);
            m_xslMap[OracleScObjectType.Sequence][OracleScDifferenceType.RightOperandMissing] = typeof(kusseqd);

            m_xslMap[OracleScObjectType.Synonym] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.Synonym][OracleScDifferenceType.Different] = typeof(kuasyn);
            m_xslMap[OracleScObjectType.Synonym][OracleScDifferenceType.RightOperandMissing] = typeof(kussynd);

            m_xslMap[OracleScObjectType.Role] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.Role][OracleScDifferenceType.Different] = typeof(kuarole);
            m_xslMap[OracleScObjectType.Role][OracleScDifferenceType.RightOperandMissing] = typeof(kusroled);

            m_xslMap[OracleScObjectType.User] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.User][OracleScDifferenceType.Different] = typeof(kuauser);
            m_xslMap[OracleScObjectType.User][OracleScDifferenceType.RightOperandMissing] = typeof(kususerd);

            m_xslMap[OracleScObjectType.DbLink] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.DbLink][OracleScDifferenceType.Different] = null;
            m_xslMap[OracleScObjectType.DbLink][OracleScDifferenceType.RightOperandMissing] = typeof(kusdblkd);

            m_xslMap[OracleScObjectType.Procedure] = new Dictionary<OracleScDifferenceType, Type>();
            // Procedure and Function use kuproc for both difference kinds, so one compiled
            // transform serves all four lookups.
            m_xslMap[OracleScObjectType.Procedure][OracleScDifferenceType.Different] = typeof(kuproc);
            m_xslMap[OracleScObjectType.Procedure][OracleScDifferenceType.RightOperandMissing] = typeof(kuproc);

            m_xslMap[OracleScObjectType.Function] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.Function][OracleScDifferenceType.Different] = typeof(kuproc);
            m_xslMap[OracleScObjectType.Function][OracleScDifferenceType.RightOperandMissing] = typeof(kuproc);

            m_xslMap[OracleScObjectType.Package] = new Dictionary<OracleScDifferenceType, Type>();
            // Package uses kubody for both difference kinds.
            m_xslMap[OracleScObjectType.Package][OracleScDifferenceType.Different] = typeof(kubody);
            m_xslMap[OracleScObjectType.Package][OracleScDifferenceType.RightOperandMissing] = typeof(kubody);

            // XML tables reuse the relational table types, and XML views below reuse the
            // relational view types.
            m_xslMap[OracleScObjectType.XMLTable] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.XMLTable][OracleScDifferenceType.Different] = typeof(kuatable);
            m_xslMap[OracleScObjectType.XMLTable][OracleScDifferenceType.RightOperandMissing] = typeof(kustabld);

            m_xslMap[OracleScObjectType.XMLView] = new Dictionary<OracleScDifferenceType, Type>();
            m_xslMap[OracleScObjectType.XMLView][OracleScDifferenceType.Different] = typeof(kuaview);
            m_xslMap[OracleScObjectType.XMLView][OracleScDifferenceType.RightOperandMissing] = typeof(kusviewd);            
        }

        /// <summary>
        /// Double-checked creation. The outer check skips the lock once the instance exists, and
        /// the inner check, made under the lock, stops two threads that both saw null from creating
        /// two instances.
        /// </summary>
        internal static OracleScXSLTCache GetInstance()
        {

            #region Thread safety

            if (s_instance == null)
            {
                lock (syncInst)
                {
                    if (s_instance == null)
                    {
                        OracleScXSLTCache inst = new OracleScXSLTCache();
                        // The store is set before the instance is published, so a thread that
                        // passes the unlocked check never sees m_xsltStore null.
                        inst.m_xsltStore = new Dictionary<Type, XslCompiledTransform>();
                        s_instance = inst;
                    }
                }
            }
            #endregion Thread safety
            return s_instance;
        }

        #endregion Singleton pattern

        #region Private data members
        /// <summary>
        /// Keyed by stylesheet type, not object type. The field is replaced with a new dictionary
        /// on each addition instead of being changed in place.
        /// </summary>
        private volatile Dictionary<Type, XslCompiledTransform> m_xsltStore;
        private Dictionary<OracleScObjectType, Dictionary<OracleScDifferenceType, Type>> m_xslMap;
        #endregion Private data 

        /// <summary>
        /// The first call for a given stylesheet type compiles it, and later calls for any object
        /// type mapped to that type return the same compiled object.
        /// </summary>
        internal XslCompiledTransform GetXslt(OracleScObjectType objType, OracleScDifferenceType oprType)
        {

            Type xslType = m_xslMap[objType][oprType];

            // The unlocked ContainsKey reads a published store that is never changed; additions
            // under syncStore build a copy and publish it. The re-check under the lock keeps
            // a type from being compiled and added twice.
            if (!m_xsltStore.ContainsKey(xslType))
            {
               // Compilation runs inside the lock, so a first-time request for any stylesheet
               // waits while another stylesheet compiles.
               lock (syncStore)
               {
                 if (!m_xsltStore.ContainsKey(xslType))
                 {
                   // Passing true enables debugging when the stylesheet is compiled. The type names
                   // its stylesheet, embedded as "<type>.xsl".
                   XslCompiledTransform xslTransform = new XslCompiledTransform(true);
                   // If the assembly has no resource of that name, GetManifestResourceStream
                   // returns null and XmlReader.Create throws. A failing Load also throws. In both
                   // cases the store is left unreplaced, so a later call tries again.
                   xslTransform.Load(System.Xml.XmlReader.Create(xslType.Assembly.GetManifestResourceStream(xslType.FullName + ".xsl")));

                   Dictionary<Type, XslCompiledTransform> newStore = new Dictionary<Type, XslCompiledTransform>(m_xsltStore);
                   newStore.Add(xslType, xslTransform);
                   m_xsltStore = newStore;
                 }
               }
            }
            // Reads the field again, and it may now hold a newer store than the one checked. That
            // store still holds the key, because each new store is copied from the previous one
            // and entries are never removed.
            return m_xsltStore[xslType];
        }
    }
}
