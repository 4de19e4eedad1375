/*
 * Describes a function for schema comparison. A shared descriptor list, built once, tells generic
 * code how to read, write and compare each attribute of any function instance. Each instance
 * carries its own argument collection and caches its display strings on first read. The static
 * constructor fills the list before any instance is used. GetPropertyDescriptorsEnumerator serves
 * every instance from that list, and PopulateObjectData hands the instance to a populator that
 * fills its fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScFunction : OracleScCodeObject
    {
        #region Private members
        /// <summary>
        /// Shared by all instances. It is filled once by the static constructor and only read
        /// afterwards, through GetPropertyDescriptorsEnumerator.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
        public OracleScFunction()
        {
            // Field initializers run before the constructor body, so m_vArguments already exists
            // here and can be linked back to the function that owns it.
            m_vArguments.Parent = this;
        }
        #endregion
        #region Static constructor
        static OracleScFunction()
        {
            s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
            // A single category is created, and every descriptor below is assigned to it, with
            // DefaultComparable as its state flags.
            OracleScPropertyDescriptorCategory vBasicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.FunctionBasic);
            vBasicCategory.StateFlags = (uint)(OracleScPropertyDescriptorFlags.DefaultComparable);
            List<IOracleScObjectGenericPropertyDescriptor> vAllProperties = new List<IOracleScObjectGenericPropertyDescriptor>();

            IOracleScObjectGenericPropertyDescriptor pd;
            // Each string descriptor gets a display name, a kind, a getter and a setter that cast
            // the target to OracleScFunction, String.Empty as default, a numeric value, no state
            // flags, the default string comparer and an ordering number. Passing an object of
            // another type to a getter or setter throws InvalidCastException.
            pd = new OracleScObjectValuePropertyDescriptor<string>("Owner", OracleScPropertyDescriptorKind.FunctionOwner, (x) => { return ((OracleScFunction)x).Owner; },
                (x, s) => { ((OracleScFunction)x).Owner = s; }, String.Empty, 16u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.FunctionName, (x) => { return ((OracleScFunction)x).Name; },
                (x, s) => { ((OracleScFunction)x).Name = s; }, String.Empty, 11u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScObjectValuePropertyDescriptor<string>("Aggregate", OracleScPropertyDescriptorKind.FunctionAggregate, (x) => { return ((OracleScFunction)x).Aggregate; },
                (x, s) => { ((OracleScFunction)x).Aggregate = s; }, String.Empty, 1u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScObjectValuePropertyDescriptor<string>("Pipelined", OracleScPropertyDescriptorKind.FunctionPipelined, (x) => { return ((OracleScFunction)x).Pipelined; },
                (x, s) => { ((OracleScFunction)x).Pipelined = s; }, String.Empty, 1u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScObjectValuePropertyDescriptor<string>("Parallel", OracleScPropertyDescriptorKind.FunctionParallel, (x) => { return ((OracleScFunction)x).Parallel; },
                (x, s) => { ((OracleScFunction)x).Parallel = s; }, String.Empty, 1u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScObjectValuePropertyDescriptor<string>("Interface", OracleScPropertyDescriptorKind.FunctionInterface, (x) => { return ((OracleScFunction)x).Interface; },
                (x, s) => { ((OracleScFunction)x).Interface = s; }, String.Empty, 1u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScObjectValuePropertyDescriptor<string>("Deterministic", OracleScPropertyDescriptorKind.FunctionDeterministic, (x) => { return ((OracleScFunction)x).Deterministic; },
                (x, s) => { ((OracleScFunction)x).Deterministic = s; }, String.Empty, 1u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScObjectValuePropertyDescriptor<string>("AuthID", OracleScPropertyDescriptorKind.FunctionAuthID, (x) => { return ((OracleScFunction)x).AuthID; },
                (x, s) => { ((OracleScFunction)x).AuthID = s; }, String.Empty, 5u, (uint)(OracleScPropertyDescriptorStateFlags.None), OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10300);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            // Field descriptors read and replace the Data of the Source and PlSqlSettings
            // sub-objects rather than the sub-objects themselves. Unlike the string descriptors,
            // they take an object type and no default value.
            pd = new OracleScFieldPropertyDescriptor("Source", OracleScPropertyDescriptorKind.FunctionSource, OracleScObjectType.CodeObjectSource, (x) => { return ((OracleScFunction)x).Source.Data; },
            (x, f) => { ((OracleScFunction)x).Source.Data = f; }, 5u, (uint)(OracleScPropertyDescriptorStateFlags.None), 5000);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            pd = new OracleScFieldPropertyDescriptor("PL/SQL Settings", OracleScPropertyDescriptorKind.FunctionPLSQLSettings, OracleScObjectType.CodeObjectPlSqlSettings, (x) => { return ((OracleScFunction)x).PlSqlSettings.Data; },
            (x, f) => { ((OracleScFunction)x).PlSqlSettings.Data = f; }, 5u, (uint)(OracleScPropertyDescriptorStateFlags.None), 4900);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            // The collection descriptor takes only a getter. It returns the instance's own
            // m_vArguments, so any change is made to that collection in place.
            pd = new OracleScCollectionPropertyDescriptor("Arguments", OracleScPropertyDescriptorKind.FunctionArguments, OracleScObjectType.FunctionArgument, (x) => { return ((OracleScFunction)x).Arguments; },
                3u, (uint)(OracleScPropertyDescriptorStateFlags.None), 7000);
            pd.Category = vBasicCategory;
            vAllProperties.Add(pd);

            // Wrapping the list in a ReadOnlyCollection keeps the descriptor set fixed after
            // construction, in the order the descriptors were added.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vAllProperties);
        }
        #endregion
        #region Public constants
        /// <summary>
        /// The name is built on the first read that finds the cache empty and is kept afterwards.
        /// For example, schema HR and name GET_PAY give "HR.GET_PAY". A later change to Name does
        /// not alter a value already cached.
        /// </summary>
        public override string FileName
        {
            get
            {
                if (String.IsNullOrEmpty(fileName))
                {
                    fileName = string.Format("{0}.{1}", this.SchemaName, this.Name);
                }
                return fileName;
            }
        }
        /// <summary>
        /// The folder name is the same constant for every function instance.
        /// </summary>
        public override string FolderName
        {
            get { return "Functions"; }
        }
        /// <summary>
        /// The schema name is computed again on every read rather than cached, and FileName and
        /// ObjectDisplayName both depend on it.
        /// </summary>
        public override string SchemaName
        {
            get { return OracleScSqlGeneratorUtils.GetSchemaName(this); }
        }

        /// <summary>
        /// This follows the same cache-on-first-read rule and "Schema.Name" format as FileName, but
        /// it is stored in a separate field.
        /// </summary>
        public override string ObjectDisplayName
        {
            get
            {
                if (String.IsNullOrEmpty(objectDisplayName))
                {
                    string vNameString = "{0}.{1}";
                    this.objectDisplayName = String.Format(vNameString, this.SchemaName, this.Name);
                }
                return objectDisplayName;
            }
        }
        /// <summary>
        /// The localized type label is looked up in the resources once per instance, then returned
        /// from the cache.
        /// </summary>
        public override string ObjectDisplayType
        {
            get
            {
                if (String.IsNullOrEmpty(objectDisplayType))
                {
                    this.objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgFunction);
                }
                return this.objectDisplayType;
            }
        }
        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.Function; }
        }
        #endregion

        /// <summary>
        /// The field is initialized inline so the constructor can set its Parent. The Arguments
        /// collection descriptor returns this same instance.
        /// </summary>
        protected OracleScFunctionArgumentCollection m_vArguments = new OracleScFunctionArgumentCollection();

        public OracleScFunctionArgumentCollection Arguments
        {
            get { return m_vArguments; }
        }

        /// <summary>
        /// The populator is called with this instance typed as OracleScFunction, which determines
        /// the overload the compiler picks.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }

        /// <summary>
        /// Type and flags are passed unchanged to the shared collection, so all instances yield the
        /// same descriptors for the same arguments.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type,
            OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
    }
}
