/*
 * Keeps seventeen boolean visibility flags, one per node collection, each exposed as a property
 * whose descriptor DisplayName doubles as its external name. The static constructor creates one
 * process-wide instance and fills it from the current user's registry, and Save writes it back;
 * both go through property descriptors found by property name. The implicit conversions, ToString
 * and the serialization pair instead map between flags and lists of display names, so changing a
 * display name changes what those members produce and accept. Setters raise PropertyChanged only
 * on a real change; CopyTo goes through the setters, while Clone copies fields directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Runtime.Serialization;
using Microsoft.Win32;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2 {
    [Serializable()]
    internal class OracleProviderConnectionNodesVisibility : ICloneable, INotifyPropertyChanged, ISerializable {
        /// <summary>
        /// Cache behind CollectionNodeNames; it stays null until that property is first read.
        /// </summary>
        private static string[] s_vCollectionNodeNames = null;

        /// <summary>
        /// Every flag starts true, so any new instance shows every collection until something turns
        /// a flag off.
        /// </summary>
        private bool m_vTablesVisible = true;
        private bool m_vViewsVisible = true;
        private bool m_vProceduresVisible = true;
        private bool m_vFunctionsVisible = true;
        private bool m_vPackagesVisible = true;
        private bool m_vSynonymsVisible = true;
        private bool m_vSequencesVisible = true;
        private bool m_vXMLDatabaseVisible = true;
        private bool m_vAQVisible = true;
        private bool m_vJavaClassesVisible = true;
        private bool m_vAssembliesVisible = true;
        private bool m_vUserDefinedTypesVisible = true;
        private bool m_vUsersVisible = true;
        private bool m_vRolesVisible = true;
        private bool m_vADDMTasksVisible = true;
        private bool m_vAWRSnapshotsVisible = true;
        private bool m_vPluggableDBsVisible = true;

        /// <summary>
        /// Backing delegate for the PropertyChanged event; the event accessors replace it
        /// atomically, and OnPropertyValueChanged invokes it.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Shared instance; the static constructor creates it through the ConnectionNodesVisibility
        /// getter and then loads it.
        /// </summary>
        private static OracleProviderConnectionNodesVisibility s_vConnectionNodesVisibility = null;

        /// <summary>
        /// The static constructor reads this getter, so the instance exists and is loaded before
        /// any outside code can reach it.
        /// </summary>
        public static OracleProviderConnectionNodesVisibility ConnectionNodesVisibility { get {
            if (s_vConnectionNodesVisibility == null) {
                s_vConnectionNodesVisibility = new OracleProviderConnectionNodesVisibility();
            }
            return s_vConnectionNodesVisibility;
        } }

        /// <summary>
        /// Builds the display names of all browsable flags on first read and then returns that same
        /// cached array on every call. Callers therefore share one array instance.
        /// </summary>
        public static string[] CollectionNodeNames { get {
            if (s_vCollectionNodeNames == null) {
                ArrayList browsableCollections = new ArrayList();
                // Only the descriptors are taken from the shared instance; the flag values play no
                // part, so the list holds every browsable flag, visible or not.
                foreach (PropertyDescriptor propDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility,
                    s_vBrowsableAttributes)) {
                    browsableCollections.Add(propDescriptor.DisplayName);
                }

                s_vCollectionNodeNames = (string[])browsableCollections.ToArray(typeof(string));
            }
            return s_vCollectionNodeNames;
        } }

        /// <summary>
        /// Static field initializers, including s_vBrowsableAttributes declared further down, run
        /// before this body. If the registry key is absent, Load leaves every flag at its default
        /// true.
        /// </summary>
        static OracleProviderConnectionNodesVisibility() {
            // Force a load the current collection visibility settings.
            ConnectionNodesVisibility.Load();
        }

        /// <summary>
        /// Private, so instances come only from the shared getter, the string[] conversion, Clone
        /// and the serialization constructor.
        /// </summary>
        private OracleProviderConnectionNodesVisibility() {
        }

        /// <summary>
        /// Every visibility property follows this pattern: the setter assigns and raises
        /// PropertyChanged only when the value differs, so assigning the current value is silent.
        /// The descriptor-based members below identify each property by its DisplayName, not its C#
        /// name.
        /// </summary>
        [OracleDisplayName("StrNodeCaptionTabCat")]
        public bool TablesVisible { 
            get {
                return m_vTablesVisible;
            }
            set {
                if (m_vTablesVisible != value) {
                    m_vTablesVisible = value;
                    OnPropertyValueChanged("TablesVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionViewCat")]
        public bool ViewsVisible { 
            get {
                return m_vViewsVisible;
            }
            set {
                if (m_vViewsVisible != value) {
                    m_vViewsVisible = value;
                    OnPropertyValueChanged("ViewsVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionSProcCat")]
        public bool ProceduresVisible { 
            get {
                return m_vProceduresVisible;
            }
            set {
                if (m_vProceduresVisible != value) {
                    m_vProceduresVisible = value;
                    OnPropertyValueChanged("ProceduresVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionSFuncCat")]
        public bool FunctionsVisible { 
            get {
                return m_vFunctionsVisible;
            }
            set {
                if (m_vFunctionsVisible != value) {
                    m_vFunctionsVisible = value;
                    OnPropertyValueChanged("FunctionsVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionPkgCat")]
        public bool PackagesVisible { 
            get {
                return m_vPackagesVisible;
            }
            set {
                if (m_vPackagesVisible != value) {
                    m_vPackagesVisible = value;
                    OnPropertyValueChanged("PackagesVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionSynCat")]
        public bool SynonymsVisible { 
            get {
                return m_vSynonymsVisible;
            }
            set {
                if (m_vSynonymsVisible != value) {
                    m_vSynonymsVisible = value;
                    OnPropertyValueChanged("SynonymsVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionSeqCat")]
        public bool SequencesVisible { 
            get {
                return m_vSequencesVisible;
            }
            set {
                if (m_vSequencesVisible != value) {
                    m_vSequencesVisible = value;
                    OnPropertyValueChanged("SequencesVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionXMLDB")]
        public bool XMLDatabaseVisible { 
            get {
                return m_vXMLDatabaseVisible;
            }
            set {
                if (m_vXMLDatabaseVisible != value) {
                    m_vXMLDatabaseVisible = value;
                    OnPropertyValueChanged("XMLDatabaseVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionAQCat")]
        public bool AQVisible { 
            get {
                return m_vAQVisible;
            }
            set {
                if (m_vAQVisible != value) {
                    m_vAQVisible = value;
                    OnPropertyValueChanged("AQVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionJavaClassCat")]
        public bool JavaClassesVisible { 
            get {
                return m_vJavaClassesVisible;
            }
            set {
                if (m_vJavaClassesVisible != value) {
                    m_vJavaClassesVisible = value;
                    OnPropertyValueChanged("JavaClassesVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionCLRAsmCat")]
        public bool AssembliesVisible { 
            get {
                return m_vAssembliesVisible;
            }
            set {
                if (m_vAssembliesVisible != value) {
                    m_vAssembliesVisible = value;
                    OnPropertyValueChanged("AssembliesVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionUDTCat")]
        public bool UserDefinedTypesVisible { 
            get {
                return m_vUserDefinedTypesVisible;
            }
            set {
                if (m_vUserDefinedTypesVisible != value) {
                    m_vUserDefinedTypesVisible = value;
                    OnPropertyValueChanged("UserDefinedTypesVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionUserCat")]
        public bool UsersVisible { 
            get {
                return m_vUsersVisible;
            }
            set {
                if (m_vUsersVisible != value) {
                    m_vUsersVisible = value;
                    OnPropertyValueChanged("UsersVisible");
                }
            }
        }

        /// <summary>
        /// Read-only and always true. Browsable(false) keeps it out of the s_vBrowsableAttributes
        /// filter, so CollectionNodeNames, both conversions, ToString and serialization all skip
        /// it.
        /// </summary>
        [Browsable(false)]
        public bool SchemasVisible { 
            get {
                return true;
            }
        }

        [OracleDisplayName("StrNodeCaptionRoleCat")]
        public bool RolesVisible { 
            get {
                return m_vRolesVisible;
            }
            set {
                if (m_vRolesVisible != value) {
                    m_vRolesVisible = value;
                    OnPropertyValueChanged("RolesVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionADDMTaskCat")]
        public bool ADDMTasksVisible { 
            get {
                return m_vADDMTasksVisible;
            }
            set {
                if (m_vADDMTasksVisible != value) {
                    m_vADDMTasksVisible = value;
                    OnPropertyValueChanged("ADDMTasksVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionAWRSnapshotCat")]
        public bool AWRSnapshotsVisible { 
            get {
                return m_vAWRSnapshotsVisible;
            }
            set {
                if (m_vAWRSnapshotsVisible != value) {
                    m_vAWRSnapshotsVisible = value;
                    OnPropertyValueChanged("AWRSnapshotsVisible");
                }
            }
        }

        [OracleDisplayName("StrNodeCaptionPluggableDBCat")]
        public bool PluggableDBsVisible { 
            get {
                return m_vPluggableDBsVisible;
            }
            set {
                if (m_vPluggableDBsVisible != value) {
                    m_vPluggableDBsVisible = value;
                    OnPropertyValueChanged("PluggableDBsVisible");
                }
            }
        }

        /// <summary>
        /// Matches properties marked Browsable(true) and also those with no Browsable attribute,
        /// since that is the default. Here that means every visibility property except
        /// SchemasVisible.
        /// </summary>
        private static Attribute[] s_vBrowsableAttributes = 
                                            new Attribute[]{ BrowsableAttribute.Yes };

        /// <summary>
        /// Reads the NodesVisibility subkey under the provider's key in HKEY_CURRENT_USER. If the
        /// key is missing, nothing changes. A missing named value falls back to true. Because each
        /// value is parsed from its string form with bool.Parse, only "True" or "False" (any case)
        /// are accepted; any other text throws FormatException.
        /// </summary>
        public void Load() {
            string keyName = string.Format("{0}\\{1}", 
                OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName,
                "NodesVisibility");

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName)) {
                PropertyDescriptorCollection collectionsPropDescriptors = TypeDescriptor.GetProperties(this);
                if (key != null) {
                    // Names from this list index the descriptor collection by property name, so
                    // each must match a real property name exactly. The indexer returns null for a
                    // name it does not know.
                    foreach (string collectionName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames) {
                        // Assigning through the descriptor runs the property setter, so this
                        // instance raises PropertyChanged for each flag whose stored value
                        // differs.
                        collectionsPropDescriptors[collectionName].SetValue(this, bool.Parse(key.GetValue(collectionName, true).ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// CreateSubKey opens the key, or creates it if missing, so the first Save also creates the
        /// key that Load looks for.
        /// </summary>
        public void Save() {
            string keyName = string.Format("{0}\\{1}", 
                OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName,
                "NodesVisibility");

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName)) {
                PropertyDescriptorCollection collectionsPropDescriptors = TypeDescriptor.GetProperties(this);
                foreach (string collectionName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames) {
                    // A boxed bool is stored as its string form, "True" or "False", which is
                    // exactly what Load's bool.Parse reads back.
                    key.SetValue(collectionName,  collectionsPropDescriptors[collectionName].GetValue(this));
                }
            }
        }

        /// <summary>
        /// Returns the display names of the flags that are true on cnv, in descriptor order. For
        /// example, if only TablesVisible and ViewsVisible are true, the result has exactly those
        /// two display names.
        /// </summary>
        public static implicit operator string[](OracleProviderConnectionNodesVisibility cnv) {
            ArrayList visibleCollections = new ArrayList();

            foreach (PropertyDescriptor propDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes)) {
                if ((bool)propDescriptor.GetValue(cnv)) {
                    visibleCollections.Add(propDescriptor.DisplayName);
                }
            }
            return (string[])visibleCollections.ToArray(typeof(string));
        }

        /// <summary>
        /// Builds a fresh instance from a list of display names. A null or empty list means every
        /// collection is visible. Otherwise every flag is first cleared, then set again only for
        /// the names given.
        /// </summary>
        public static implicit operator OracleProviderConnectionNodesVisibility(string[] visibleCollections) {
            OracleProviderConnectionNodesVisibility cnv = new OracleProviderConnectionNodesVisibility();

            // All nodes are visible.
            if (visibleCollections == null || visibleCollections.Length == 0) {
                return cnv;
            }

            // Hide all the nodes.
            PropertyDescriptorCollection displayNames = TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes);
            // Clearing first is what makes unlisted collections hidden. Without it, every
            // default-true flag would stay visible.
            foreach (PropertyDescriptor propDescriptor in displayNames) {
                propDescriptor.SetValue(cnv, false);
            }

            // Show only the given nodes.
            foreach (string visibleCollectionName in visibleCollections) {
                foreach (PropertyDescriptor propDescriptor in displayNames) {
                    // The comparison is case-sensitive, so a name that differs only in case
                    // matches nothing. Unknown names are ignored, and a name listed twice just
                    // sets the same flag again.
                    if (String.Compare(visibleCollectionName, propDescriptor.DisplayName, false /*case-sensitive*/) == 0) {
                        propDescriptor.SetValue(cnv, true);
                        break;
                    }
                }
            }

            return cnv;
        }

        /// <summary>
        /// Joins the display names of the visible flags with commas. For example, two visible flags
        /// with display names X and Y build "X,Y," and the last character is then cut off, giving
        /// "X,Y". When nothing is visible, the result is an empty string.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder(128);
            foreach (PropertyDescriptor propDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes)) {
                if ((bool)propDescriptor.GetValue(this)) {
                    sb.Append(propDescriptor.DisplayName);
                    sb.Append(',');
                }
            }
            if (sb.Length != 0)
                sb.Length -= 1;

            return sb.ToString();
        }

        /// <summary>
        /// Copies the private fields directly in an object initializer, so no PropertyChanged is
        /// raised and the new object starts with no subscribers.
        /// </summary>
        public object Clone() {
            return new OracleProviderConnectionNodesVisibility() {                
                m_vTablesVisible = m_vTablesVisible,
                m_vViewsVisible = m_vViewsVisible,
                m_vProceduresVisible = m_vProceduresVisible,
                m_vFunctionsVisible = m_vFunctionsVisible,
                m_vPackagesVisible = m_vPackagesVisible,
                m_vSynonymsVisible = m_vSynonymsVisible,
                m_vSequencesVisible = m_vSequencesVisible,
                m_vXMLDatabaseVisible = m_vXMLDatabaseVisible,
                m_vAQVisible = m_vAQVisible,
                m_vJavaClassesVisible = m_vJavaClassesVisible,
                m_vAssembliesVisible = m_vAssembliesVisible,
                m_vUserDefinedTypesVisible = m_vUserDefinedTypesVisible,
                m_vUsersVisible = m_vUsersVisible,
                m_vRolesVisible = m_vRolesVisible,
                m_vADDMTasksVisible = m_vADDMTasksVisible,
                m_vAWRSnapshotsVisible = m_vAWRSnapshotsVisible,
                m_vPluggableDBsVisible = m_vPluggableDBsVisible
            };
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        protected void OnPropertyValueChanged(string propertyName) {
            if (PropertyChangedHandler != null) {
                PropertyChangedHandler(this, 
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Assigns through the target's setters, so the target raises PropertyChanged once for each
        /// flag that actually differs. Equal flags stay silent.
        /// </summary>
        public void CopyTo(OracleProviderConnectionNodesVisibility cnv) {
            cnv.TablesVisible = m_vTablesVisible;
            cnv.ViewsVisible = m_vViewsVisible;
            cnv.ProceduresVisible = m_vProceduresVisible;
            cnv.FunctionsVisible = m_vFunctionsVisible;
            cnv.PackagesVisible = m_vPackagesVisible;
            cnv.SynonymsVisible = m_vSynonymsVisible;
            cnv.SequencesVisible = m_vSequencesVisible;
            cnv.XMLDatabaseVisible = m_vXMLDatabaseVisible;
            cnv.AQVisible = m_vAQVisible;
            cnv.JavaClassesVisible = m_vJavaClassesVisible;
            cnv.AssembliesVisible = m_vAssembliesVisible;
            cnv.UserDefinedTypesVisible = m_vUserDefinedTypesVisible;
            cnv.UsersVisible = m_vUsersVisible;
            cnv.RolesVisible = m_vRolesVisible;
            cnv.ADDMTasksVisible = m_vADDMTasksVisible;
            cnv.AWRSnapshotsVisible = m_vAWRSnapshotsVisible;
            cnv.PluggableDBsVisible = m_vPluggableDBsVisible;
        }

        /// <summary>
        /// Deserialization constructor. Chaining to this() starts every flag at true. Each stored
        /// entry is matched case-sensitively to a browsable display name; unmatched entries are
        /// skipped, and flags with no entry stay true.
        /// </summary>
        public OracleProviderConnectionNodesVisibility(SerializationInfo info, StreamingContext context)
            : this() {
            PropertyDescriptorCollection propDescriptors = TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes);
            PropertyDescriptor pd = null;
            SerializationInfoEnumerator e = info.GetEnumerator();
            while (e.MoveNext()) {
                pd = null;
                foreach (PropertyDescriptor propDescriptor in propDescriptors) {
                    if (propDescriptor.DisplayName.Equals(e.Name)) {
                        pd = propDescriptor;
                        break;
                    }
                }
                if (pd != null) {
                    // Convert.ToBoolean accepts the bool written by GetObjectData, and also "True"
                    // or "False" text.
                    pd.SetValue(this, Convert.ToBoolean(e.Value));
                }
            }
        }

        /// <summary>
        /// Writes one bool per browsable flag, named by its display name. These are the names the
        /// serialization constructor matches.
        /// </summary>
        public void GetObjectData (SerializationInfo info,
            StreamingContext context) {
            // Use TypeDescriptor to get properties of this type so as to use 
            // their DisplayName as the serialized name.
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes)) {
                info.AddValue(prop.DisplayName, (bool)prop.GetValue(this));
            }
        }

        /// <summary>
        /// Answers only equal or not equal: Compare returns 0 for the same reference (including two
        /// nulls) or when all seventeen flags match. It returns 1 when exactly one argument is null
        /// or any flag differs, and never returns a negative value.
        /// </summary>
        internal class OracleConnectionNodesVisibilityComparer : IComparer<OracleProviderConnectionNodesVisibility> {
            public static OracleConnectionNodesVisibilityComparer s_vConnectionNodesVisibilityComparer = new OracleConnectionNodesVisibilityComparer();

            public OracleConnectionNodesVisibilityComparer() {
            }

            public int Compare(OracleProviderConnectionNodesVisibility x, OracleProviderConnectionNodesVisibility y) {
                if (!Object.ReferenceEquals(x, y)) {
                    if (x == null || y == null || (x.m_vAQVisible != y.m_vAQVisible)
                    || (x.m_vAssembliesVisible != y.m_vAssembliesVisible)
                    || (x.m_vFunctionsVisible != y.m_vFunctionsVisible)
                    || (x.m_vJavaClassesVisible != y.m_vJavaClassesVisible)
                    || (x.m_vPackagesVisible != y.m_vPackagesVisible)
                    || (x.m_vProceduresVisible != y.m_vProceduresVisible)
                    || (x.m_vRolesVisible != y.m_vRolesVisible)
                    || (x.m_vSequencesVisible != y.m_vSequencesVisible)
                    || (x.m_vSynonymsVisible != y.m_vSynonymsVisible)
                    || (x.m_vTablesVisible != y.m_vTablesVisible)
                    || (x.m_vUserDefinedTypesVisible != y.m_vUserDefinedTypesVisible)
                    || (x.m_vUsersVisible != y.m_vUsersVisible)
                    || (x.m_vViewsVisible != y.m_vViewsVisible)
                    || (x.m_vXMLDatabaseVisible != y.m_vXMLDatabaseVisible)
                    || x.m_vADDMTasksVisible != y.m_vADDMTasksVisible
                    || x.m_vAWRSnapshotsVisible != y.m_vAWRSnapshotsVisible
                    || x.m_vPluggableDBsVisible != y.m_vPluggableDBsVisible
                    ) {
                        return 1;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Both accessors update the handler without a lock. Each reads the current delegate,
        /// builds the combined or reduced delegate, and stores it only if the field still holds
        /// what was read. If another thread changed the field in between, CompareExchange returns
        /// that newer delegate and the loop retries from it, so a concurrent subscription is not
        /// lost.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler handler = PropertyChangedHandler;
                PropertyChangedEventHandler newHandler;

                do {
                    newHandler = handler;
                    PropertyChangedEventHandler t = (PropertyChangedEventHandler)Delegate
                        .Combine(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedHandler,
                            t, newHandler);
                } while (handler != newHandler);
            }
            remove {
                PropertyChangedEventHandler handler = PropertyChangedHandler;
                PropertyChangedEventHandler newHandler;

                do {
                    newHandler = handler;
                    PropertyChangedEventHandler t = (PropertyChangedEventHandler)Delegate
                        .Remove(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref PropertyChangedHandler,
                            t, newHandler);
                } while (handler != newHandler);
            }
        }
    }
}
