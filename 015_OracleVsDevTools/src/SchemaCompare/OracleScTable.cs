/*
 * Holds the table attributes shared by table kinds. These are the owner and names, storage sizes
 * as nullable decimals so that an absent value differs from zero, flag-like settings kept as
 * strings, and the constraint container. The display type, file name, display name and schema name
 * are computed on first read and cached. A null or empty cached value triggers recomputation on
 * the next read. FileName and ObjectDisplayName both produce "schema.name" from SchemaName, which
 * comes from OracleScSqlGeneratorUtils.GetSchemaName. CompareProperty turns constraint comparison
 * off unless IndexOrganized is exactly "Y".
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
    // Declaration of class object du type OracleScTable
    internal abstract class OracleScTable : OracleScObject
    {
        /// <summary>
        /// Each of these fields is exposed by a property that stores and returns the value with no
        /// checks or conversion.
        /// </summary>
        protected string m_vOwner;
        protected string m_vTablespaceName;
        protected string m_vClusterName;
        /// <summary>
        /// Nullable decimals, so a value that was never set stays null and is not confused with 0.
        /// </summary>
        protected decimal? m_vPercentageFree;
        protected decimal? m_vPercentageUsed;
        protected decimal? m_vInitialTransactions;
        protected decimal? m_vMaximumTransactions;
        protected decimal? m_vInitialExtent;
        protected decimal? m_vNextExtent;
        protected decimal? m_vMinimumExtents;
        protected decimal? m_vMaximumExtents;
        protected decimal? m_vPercentageIncrease;
        protected decimal? m_vFreelists;
        protected decimal? m_vFreelistGroups;
        protected string m_vLogging;
        protected string m_vPartitioned;
        protected string m_vNested;
        protected string m_vCompression;
        protected string m_vCompressFor;
        protected string m_vReadOnly;
        /// <summary>
        /// OracleScRelationalTable's "IOT TYPE" descriptor reads and writes this field, and
        /// CompareProperty tests it against "Y".
        /// </summary>
        protected string m_vIndexOrganized;
        // Public properties
        public override OracleScObjectStructuralType StructuralType
        {
            get
            {
                // Every table reports itself as composite, whatever its subclass.
                return OracleScObjectStructuralType.Composite;
            }
        }

        #region Properties
        public string Owner
        {
            get
            {
                return m_vOwner;
            }

            set
            {
                m_vOwner = value;
            }
        }

        public string TablespaceName
        {
            get
            {
                return m_vTablespaceName;
            }

            set
            {
                m_vTablespaceName = value;
            }
        }

        public string ClusterName
        {
            get
            {
                return m_vClusterName;
            }

            set
            {
                m_vClusterName = value;
            }
        }

        public decimal? PercentageFree
        {
            get
            {
                return m_vPercentageFree;
            }

            set
            {
                m_vPercentageFree = value;
            }
        }

        public decimal? PercentageUsed
        {
            get
            {
                return m_vPercentageUsed;
            }

            set
            {
                m_vPercentageUsed = value;
            }
        }

        public decimal? InitialTransactions
        {
            get
            {
                return m_vInitialTransactions;
            }

            set
            {
                m_vInitialTransactions = value;
            }
        }

        public decimal? MaximumTransactions
        {
            get
            {
                return m_vMaximumTransactions;
            }

            set
            {
                m_vMaximumTransactions = value;
            }
        }

        public decimal? InitialExtent
        {
            get
            {
                return m_vInitialExtent;
            }

            set
            {
                m_vInitialExtent = value;
            }
        }

        public decimal? NextExtent
        {
            get
            {
                return m_vNextExtent;
            }

            set
            {
                m_vNextExtent = value;
            }
        }

        public decimal? MinimumExtents
        {
            get
            {
                return m_vMinimumExtents;
            }

            set
            {
                m_vMinimumExtents = value;
            }
        }

        public decimal? MaximumExtents
        {
            get
            {
                return m_vMaximumExtents;
            }

            set
            {
                m_vMaximumExtents = value;
            }
        }

        public decimal? PercentageIncrease
        {
            get
            {
                return m_vPercentageIncrease;
            }

            set
            {
                m_vPercentageIncrease = value;
            }
        }

        public decimal? Freelists
        {
            get
            {
                return m_vFreelists;
            }

            set
            {
                m_vFreelists = value;
            }
        }

        public decimal? FreelistGroups
        {
            get
            {
                return m_vFreelistGroups;
            }

            set
            {
                m_vFreelistGroups = value;
            }
        }

        public string Logging
        {
            get
            {
                return m_vLogging;
            }

            set
            {
                m_vLogging = value;
            }
        }

        public string Partitioned
        {
            get
            {
                return m_vPartitioned;
            }

            set
            {
                m_vPartitioned = value;
            }
        }

        public string Nested
        {
            get
            {
                return m_vNested;
            }

            set
            {
                m_vNested = value;
            }
        }

        public string Compression
        {
            get
            {
                return m_vCompression;
            }

            set
            {
                m_vCompression = value;
            }
        }

        public string CompressFor
        {
            get
            {
                return m_vCompressFor;
            }

            set
            {
                m_vCompressFor = value;
            }
        }

        public string ReadOnly
        {
            get
            {
                return m_vReadOnly;
            }

            set
            {
                m_vReadOnly = value;
            }
        }

        public string IndexOrganized
        {
            get
            {
                return m_vIndexOrganized;
            }

            set
            {
                m_vIndexOrganized = value;
            }
        }

        public OracleScTableConstraintsAggregateContainer Constraints
        {
            get
			{
				return m_vConstraints;
			}
        }


        public override string ObjectDisplayType
        {
            get
            {
                // Cached after the first resource lookup. If the resource string comes back empty,
                // the lookup repeats on every read.
                if (string.IsNullOrEmpty(objectDisplayType))
                {
                    objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgTable);

                }
                return objectDisplayType;
            }
        }

        public override string FolderName
        {
            get
            {
                return "Tables";
            }
        }

        public override string FileName
        {
            get
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    // For example, with SchemaName "HR" and Name "EMP", the result is "HR.EMP". A
                    // null schema gives ".EMP", since string.Format writes null arguments as empty
                    // text. The value is cached, so renaming the table after the first read does
                    // not change it.
                    fileName = string.Format("{0}.{1}", SchemaName, Name);

                }
                return fileName;
            }
        }

        public override string ObjectDisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(objectDisplayName))
                {
                    // Uses the same "schema.name" pattern as FileName but is cached in its own
                    // field, so the two can differ if only one was read before a rename.
                    string objectDisplayNameFormat = "{0}.{1}";
                    objectDisplayName = string.Format(objectDisplayNameFormat, SchemaName, Name);
                }
                return objectDisplayName;
            }
        }

        public override string SchemaName
        {
            get
            {
                if (string.IsNullOrEmpty(schemaName))
                {
                    // Computed from this table by the utility and cached. Because FileName and
                    // ObjectDisplayName build on SchemaName, this lookup happens on the first read
                    // of either of them.
                    schemaName = OracleScSqlGeneratorUtils.GetSchemaName(this);
                }
                return schemaName;
            }
        }
        #endregion



        /// <summary>
        /// Created per instance. OracleScRelationalTable's constructor sets its Parent to the
        /// table.
        /// </summary>
        protected OracleScTableConstraintsAggregateContainer m_vConstraints = new OracleScTableConstraintsAggregateContainer();
        // Construction functions
        public OracleScTable()
            : base()
        {
        }

        /// <summary>
        /// virtual function to be overridden in inherit class
        /// </summary>
        /// <param name="populator"></param>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // The cast to OracleScObject makes overload resolution choose the populator's general
            // overload. OracleScRelationalTable overrides this to pass its own type instead.
            populator.PopulateObjectData((OracleScObject)this);
        }

        public override bool CompareProperty(string propertyName)
        {
            // Table constraints are enumerated only if TABLE type is IOT
            if (propertyName.Equals("Constraints"))
            {
                // Only the exact value "Y" enables constraint comparison, so "y", "N" or an empty
                // string all return false. A null IndexOrganized makes this call throw
                // NullReferenceException.
                return IndexOrganized.Equals("Y");
            }
            else
            {
                // Every other property name is decided by the base class.
                return base.CompareProperty(propertyName);
            }
        }
    } // End of class OracleScTable
} // End of namespace SchemaCompare
