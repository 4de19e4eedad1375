/*
 * Holds the PL/SQL compiler settings of one code object as six settable values, plus the inherited
 * Name, and describes them to the schema compare framework through one static list of property
 * descriptors shared by every instance. The static constructor builds that list once. Each
 * descriptor pairs a label and kind with getter and setter delegates, a default, flags, a comparer
 * and a display priority, and is placed in a Basic or a Compiler category.
 * GetPropertyDescriptorsEnumerator filters the shared list by descriptor type and flags.
 * PopulateObjectData hands the instance to a populator, which fills in the values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Sealed, so the descriptor delegates can cast every IOracleScObject they receive straight to
    /// this class.
    /// </summary>
    sealed class OracleScCodeObjectPlSqlSettings : OracleScObject
	{
		#region Member Data
		/// <summary>
		/// Static and shared by all instances. Its descriptor list is filled once by the static
		/// constructor, so every instance reports the same descriptors.
		/// </summary>
		private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
		#endregion

		#region Public Properties

        /// <summary>
        /// Fixed kind for this class, used alongside the descriptor kinds below to identify it.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.CodeObjectPlSqlSettings; }
        }
        /// <summary>
        /// Reported as Simple, so the framework treats the object as a single node.
        /// </summary>
        public override OracleScObjectStructuralType StructuralType
        {
            get { return OracleScObjectStructuralType.Simple; }
        }
        /// <summary>
        /// Nullable, so a missing optimize level stays null rather than becoming a number such as
        /// zero.
        /// </summary>
        private Nullable<Decimal> m_vOptimizeLevel;
        public Nullable<Decimal> OptimizeLevel
        {
            get { return m_vOptimizeLevel; }
            set { m_vOptimizeLevel = value; }
        }

        private String m_vCodeType;
        public String CodeType
        {
            get { return m_vCodeType; }
            set { m_vCodeType = value; }
        }

        private String m_vDebug;
        public String Debug
        {
            get { return m_vDebug; }
            set { m_vDebug = value; }
        }

        private String m_vWarnings;
        public String Warnings
        {
            get { return m_vWarnings; }
            set { m_vWarnings = value; }
        }

        private String m_vCcFlags;
        public String CcFlags
        {
            get { return m_vCcFlags; }
            set { m_vCcFlags = value; }
        }

        private String m_vNlsLengthSemantics;
        public String NlsLengthSemantics
        {
            get { return m_vNlsLengthSemantics; }
            set { m_vNlsLengthSemantics = value; }
        }
		#endregion

		/// <summary>
		/// Runs once, before the first use of the type. Display priorities drop by 100 from 11000
		/// (Name) to 10400 (NLS Length Semantics), which fixes the order in which the settings are
		/// listed.
		/// </summary>
		static OracleScCodeObjectPlSqlSettings()
		{
			// Basic category
			OracleScPropertyDescriptorCategory vBasicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.CodeObjectPlSqlSettingsBasic);
            // The Basic category gets state flags 4 while the Compiler category gets
            // OracleScPropertyDescriptorFlags.None.
            vBasicCategory.StateFlags = 4u;
           
            // Compiler category
            OracleScPropertyDescriptorCategory vCompilerCategory = new OracleScPropertyDescriptorCategory("Compiler", OracleScPropertyDescriptorCategoryKind.CodeObjectPlSqlSettingsCompiler);
			vCompilerCategory.StateFlags = (UInt32)OracleScPropertyDescriptorFlags.None;

            // Built locally and only published at the end, so readers of the shared collection
            // never see a half-filled list.
            List<IOracleScObjectGenericPropertyDescriptor> vAllPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
            // Add in built-in property descriptors
            IOracleScObjectGenericPropertyDescriptor oracleScObjectPropertyDescriptor = null;
            // Each getter and setter uses an as cast. If the object passed in is not this class,
            // the cast yields null and the member access throws NullReferenceException.
            oracleScObjectPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<String>("Name", OracleScPropertyDescriptorKind.CodeObjectPlSqlSettingsName,
                delegate(IOracleScObject x) { return (x as OracleScCodeObjectPlSqlSettings).Name; },
                delegate(IOracleScObject x, String s) { (x as OracleScCodeObjectPlSqlSettings).Name = s; },
                String.Empty, 16u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000);      // display priority
            oracleScObjectPropertyDescriptor.Category = vBasicCategory;
            vAllPropertyDescriptors.Add(oracleScObjectPropertyDescriptor);

            // Compiler category
            oracleScObjectPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<Nullable<Decimal>>("Optimize Level", OracleScPropertyDescriptorKind.CodeObjectPlSqlSettingsOptimizeLevel,
                delegate(IOracleScObject x) { return (x as OracleScCodeObjectPlSqlSettings).OptimizeLevel; },
                delegate(IOracleScObject x, Nullable<Decimal> d) { (x as OracleScCodeObjectPlSqlSettings).OptimizeLevel = d; },
                default(Nullable<Decimal>),
                1u,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer,
                10900);                     // display priority
            // Optimize Level is the only numeric setting. Its default is a null Nullable<Decimal>
            // rather than String.Empty, and it uses the decimal-null comparer instead of the
            // string comparer.
            oracleScObjectPropertyDescriptor.Category = vCompilerCategory;
            vAllPropertyDescriptors.Add(oracleScObjectPropertyDescriptor);

            // Compiler category
            oracleScObjectPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<String>("Code Type", OracleScPropertyDescriptorKind.CodeObjectPlSqlSettingsCodeType,
                delegate(IOracleScObject x) { return (x as OracleScCodeObjectPlSqlSettings).CodeType; },
                delegate(IOracleScObject x, String s) { (x as OracleScCodeObjectPlSqlSettings).CodeType = s; },
                String.Empty,
                1u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10800);                     // display priority
            oracleScObjectPropertyDescriptor.Category = vCompilerCategory;
            vAllPropertyDescriptors.Add(oracleScObjectPropertyDescriptor);

            // Compiler category
            oracleScObjectPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<String>("Debug", OracleScPropertyDescriptorKind.CodeObjectPlSqlSettingsDebug,
                delegate(IOracleScObject x) { return (x as OracleScCodeObjectPlSqlSettings).Debug; },
                delegate(IOracleScObject x, String s) { (x as OracleScCodeObjectPlSqlSettings).Debug = s; },
                String.Empty,
                1u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10700);                     // display priority
            oracleScObjectPropertyDescriptor.Category = vCompilerCategory;
            vAllPropertyDescriptors.Add(oracleScObjectPropertyDescriptor);

            // Compiler category
            oracleScObjectPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<String>("Warnings", OracleScPropertyDescriptorKind.CodeObjectPlSqlSettingsWarnings,
                delegate(IOracleScObject x) { return (x as OracleScCodeObjectPlSqlSettings).Warnings; },
                delegate(IOracleScObject x, String s) { (x as OracleScCodeObjectPlSqlSettings).Warnings = s; },
                String.Empty,
                4u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10600);                     // display priority
            // Warnings is passed flags 4, while Optimize Level, Code Type, Debug and CCFlags pass
            // 1.
            oracleScObjectPropertyDescriptor.Category = vCompilerCategory;
            vAllPropertyDescriptors.Add(oracleScObjectPropertyDescriptor);

            // Compiler category
            oracleScObjectPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<String>("CCFlags", OracleScPropertyDescriptorKind.CodeObjectPlSqlSettingsCCFlags,
                delegate(IOracleScObject x) { return (x as OracleScCodeObjectPlSqlSettings).CcFlags; },
                delegate(IOracleScObject x, String s) { (x as OracleScCodeObjectPlSqlSettings).CcFlags = s; },
                String.Empty,
                1u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10500);                     // display priority
            oracleScObjectPropertyDescriptor.Category = vCompilerCategory;
            vAllPropertyDescriptors.Add(oracleScObjectPropertyDescriptor);

            // Compiler category
            oracleScObjectPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<String>("NLS Length Semantics", OracleScPropertyDescriptorKind.CodeObjectPlSqlSettingsNLSLengthSemantics,
                delegate(IOracleScObject x) { return (x as OracleScCodeObjectPlSqlSettings).NlsLengthSemantics; },
                delegate(IOracleScObject x, String s) { (x as OracleScCodeObjectPlSqlSettings).NlsLengthSemantics = s; },
                String.Empty,
                4u,
                0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10400);                     // display priority
            // NLS Length Semantics shares the flags value 4 with Warnings. It is the last and
            // lowest-priority descriptor, at 10400.
            oracleScObjectPropertyDescriptor.Category = vCompilerCategory;
            vAllPropertyDescriptors.Add(oracleScObjectPropertyDescriptor);

			// The ReadOnlyCollection wraps the local list, and nothing else keeps a reference to
			// that list, so the published descriptors cannot change after this point.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vAllPropertyDescriptors);
		}

		/// <summary>
		/// Adds nothing to the base construction; every setting starts at its field default, which
		/// is null.
		/// </summary>
		public OracleScCodeObjectPlSqlSettings(): base()
		{
		}

		#region Public Methods
        /// <summary>
        /// Returns the same filtered sequence for every instance, because the collection is static.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}
		#endregion

		/// <summary>
		/// Passes itself typed as this class, so the populator's overload for PL/SQL settings is
		/// chosen and writes the values back into this object.
		/// </summary>
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}
	}
}
