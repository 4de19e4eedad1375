using System.Collections.Generic;
using System.Collections;

namespace Oracle.VsDevTools.SchemaCompare
{
    using System.ComponentModel;

    /// <summary>
    /// Contains generated working item, which may contain dependency information.
    /// </summary>
    internal class OracleScUpdateScriptWorkItem
    {
        #region  Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the OracleScUpdateScriptWorkItem class. 
        ///   Called by OracleScSchemaCompareUpdateScriptBuilder when a new work item is to be created;
        /// </summary>
        internal OracleScUpdateScriptWorkItem(OracleScBaseDifference diffObj, OracleScUpdateScriptWorkItemType wiType)
        {
            this.DiffObj = diffObj;
            this.WorkItemType = wiType;
            this.Processed = false;
        }

        #endregion

        /// <summary>
        ///   Backing field for Props property
        /// </summary>
        private Dictionary<string, string> m_properties;

        #region  Properties and Indexers

        /// <summary>
        ///   Gets or sets a value indicating whether Processed an work item
        /// </summary>
        /// <remarks>
        ///   True - If we will process this work item;
        /// </remarks>
        [DefaultValue(false)]
        internal bool Processed { get; set; }

        /// <summary>
        ///   Gets or sets ParentCount.
        /// </summary>
        [DefaultValue(0)]
        internal int ParentCount { get; set; }

        /// <summary>
        ///   Gets or sets Parent (OracleScUpdateScriptWorkItemGroup).
        /// </summary>
        internal OracleScUpdateScriptWorkItemGroup Parent { get; set; }

        /// <summary>
        ///   Gets or sets WorkItemType.
        /// </summary>
        internal OracleScUpdateScriptWorkItemType WorkItemType { get; set; }

        /// <summary>
        ///   Gets DiffObj.
        /// </summary>
        /// <value>
        ///   Indicates the corresponding difference object
        /// </value>
        /// <remarks>
        ///   This work item request to build the DDL for DiffObj owned property, this
        ///   difference may belong to comparing in both way. In the case, RightOperand
        ///   has the corresponding object. Note, this property must be initialized.
        ///   DiffObj is set by the Constructor.
        /// </remarks>
        internal OracleScBaseDifference DiffObj { get; private set; }

        /// <summary>
        ///   Gets a dictionary of property name and cooresponding value
        /// </summary>
        internal Dictionary<string, string> Properties
        {
            get
            {
                // The dictionary is filled on first access and never refreshed afterwards. Later
                // changes to the operands are not reflected.
                if (this.m_properties == null)
                {
                    this.m_properties = new Dictionary<string, string>();

                    // The right operand wins when both exist. This throws if DiffObj or both
                    // operands are null.
                    IOracleScObject db = this.DiffObj.RightOperand;
                    if (db == null)
                    {
                        db = this.DiffObj.LeftOperand;
                    }


                    IEnumerator<IOracleScObjectGenericPropertyDescriptor> propEnum =
                        db.GetPropertyDescriptorsEnumerator(
                            OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.Comparable);

                    while (propEnum.MoveNext())
                    {
                        IOracleScGenericObjectValuePropertyDescriptor op =
                            propEnum.Current as IOracleScGenericObjectValuePropertyDescriptor;

                        if (op != null)
                        {
                            // Format turns a null value into an empty string instead of throwing.
                            this.m_properties[op.Name] = string.Format("{0}", op.GetValue(db));
                        }
                    }

                    // For constraints, identifier properties are added as well. They overwrite
                    // comparable values that have the same name.
                    if (db is OracleScConstraint)
                    {
                        propEnum = db.GetPropertyDescriptorsEnumerator(
                            OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.Identifier);

                        while (propEnum.MoveNext())
                        {
                            IOracleScGenericObjectValuePropertyDescriptor op =
                                propEnum.Current as IOracleScGenericObjectValuePropertyDescriptor;

                            if (op != null)
                            {
                                this.m_properties[op.Name] = string.Format("{0}", op.GetValue(db));
                            }
                        }
                    }
                }

                return this.m_properties;
            }
        }
        #endregion

        /// <summary>
        ///   Backing field for Children property.
        /// </summary>
        private List<OracleScUpdateScriptWorkItem> m_children;
        /// <summary>
        /// Does not create the list, unlike the Children getter, which always allocates it.
        /// </summary>
        internal bool hasChildren()
        {
            if (m_children != null && m_children.Count > 0)
                return true;

            return false;
        }

        internal List<OracleScUpdateScriptWorkItem> Children
        {
            get
            {
                if (this.m_children == null)
                {
                    this.m_children = new List<OracleScUpdateScriptWorkItem>();
                }

                return this.m_children;
            }
        }

    }
}
