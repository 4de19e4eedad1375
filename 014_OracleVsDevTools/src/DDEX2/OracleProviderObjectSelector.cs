using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Resources;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet; // AdoDotNetTableReader

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// The Oracle provider object selector is used to query the Oracle server
    /// for the objects of a given type.
    /// </summary>
    internal partial class OracleProviderObjectSelector : DataObjectSelector
    {
        /// <summary>
        /// A mapping parameter constant
        /// </summary>
		public const string c_vNameMappingParameterName = "NameMapping";

        /// <summary>
        /// The Oracle specific connection support object
        /// </summary>
		private OracleProviderConnectionSupport m_vConnectionSupport;

        /// <summary>
        /// The Oracle specific connection support object that represents the current connection
        /// </summary>
		public OracleProviderConnectionSupport ConnectionSupport
		{
			get
			{
				// Resolved once from the site. It stays null while the selector is unsited and is
				// retried on the next access.
				if (null == m_vConnectionSupport && null != this.Site)
				{
					m_vConnectionSupport = this.Site.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				}
				return m_vConnectionSupport;
			}
		}

        /// <summary>
        /// The object specific Data Table containing the information retrieved from the Oracle server
        /// </summary>
        protected DataTable m_vObjectDataTable;

        /// <summary>
        /// Gets and sets the ObjectDataTable. If setting the table then MappingPerformed is false
        /// </summary>
		protected virtual DataTable ObjectDataTable
		{
			get
			{
				return this.m_vObjectDataTable;
			}
			set
			{
				// Assigning a different table resets the flag, so mapped columns are added to the
				// new table. Re-assigning the same table keeps the flag.
				if (this.m_vObjectDataTable != value)
				{
					this.m_vObjectDataTable = value;
					this.m_vMappingPerformed = false;
				}
			}
		}

        /// <summary>
        /// If true - refresh the object list from the DB
        /// </summary>
        protected bool m_vbRefreshFromDb;

        /// <summary>
        /// Gets and Sets the flag indicading a refresh should be issued against the DB
        /// </summary>
		protected bool RefreshFromDB
		{
			get
			{
				return this.m_vbRefreshFromDb;
			}
			set
			{
				this.m_vbRefreshFromDb = value;
			}
		}

        /// <summary>
        /// If true, then no perform name mapping
        /// </summary>
        protected bool m_vMappingPerformed;

        /// <summary>
        /// Provides a parameterless constructor.
        /// </summary>
        public OracleProviderObjectSelector()
        {
        }

        /// <summary>
        /// Initializes a new instance of the OracleObjectSelector class.
        /// </summary>
        public OracleProviderObjectSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Sets the refresh flag if more restrictions than identifier parts of the type are given.
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="restrictions"></param>
        protected virtual void SetRefreshedFromDB(string typeName, object[] restrictions)
        {
            // Example: a type whose identifier has 3 parts with 4 restrictions sets refresh to
            // true; with 3 or fewer it is false. An unknown type name leaves the flag unchanged.
            IVsDataObjectSupportModel oDataObjectSupportModel = this.Site.GetService(typeof(IVsDataObjectSupportModel)) as IVsDataObjectSupportModel;

            if (oDataObjectSupportModel.Types.ContainsKey(typeName))
            {
                IVsDataObjectTypeModel typeObjectModel = oDataObjectSupportModel.Types[typeName];
                IList<string> typeKeyIdentifier = typeObjectModel.Identifier;
                int iTypeKeyCount = typeKeyIdentifier.Count;

                int numRestrictions = restrictions.Length;

                if (numRestrictions > iTypeKeyCount)
                {
                    this.m_vbRefreshFromDb = true;
                }
                else
                {
                    this.m_vbRefreshFromDb = false;
                }
            }
        }

        /// <summary>
        /// The object selection logic that will determine which subclass of the selector to create.
        /// </summary>
        /// <param name="typeName">the type name of the object to select</param>
        /// <param name="restrictions">The restrictions to qualifiy the search</param>
        /// <param name="properties">the "select" criteria</param>
        /// <param name="parameters">Arbitrary parameters</param>
        /// <returns>An IVsDataReader instance</returns>
        protected override IVsDataReader SelectObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            #region Check if arguments are correct

            if ( typeName == null )
            {
                throw new ArgumentNullException("typeName", @"Selection requested on a non defined object type");
            }
            if ( this.Site == null )
            {
                throw new InvalidOperationException(@"Selector is not sited!");
            }

            #endregion

            // The site stays locked across connect, retrieve and map. The finally unlocks it even
            // if retrieval throws.
            this.Site.Lock();
            try
            {
                this.Site.EnsureConnected();

                // Detect if we need to bypass the cache and do the lookup using the database directly and refresh our cache.
                SetRefreshedFromDB(typeName, restrictions);

                // Runs after SetRefreshedFromDB, so the refresh flag reflects this call's
                // restrictions.
                RetrieveObjects(typeName, restrictions, properties, parameters);

                // Map the names
                PerformNameMapping(typeName, restrictions, properties, parameters);

                // return reader for the results
                return new AdoDotNetTableReader(this.ObjectDataTable);
            }
            finally
            {
                this.Site.Unlock();
            }
        }

        /// <summary>
        /// Used to map the "Defined" case of attribute names to the "expected results" of attribute names in the database, just in case
        /// the database does not match as expected or maps to a different property name.
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="restrictions"></param>
        /// <param name="properties"></param>
        /// <param name="parameters"></param>
        protected virtual void PerformNameMapping(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            // Mapping runs at most once per table. The flag resets only when ObjectDataTable is
            // assigned a different table.
            if (!m_vMappingPerformed)
            {
                #region Check the parameters for the name mapping parameter

                //
                //  Iterate through the object array looking for the Name Mapping parameter
                //  which is contained within a DictionaryEntry object
                //
                if (null != parameters)
                {
                    foreach (object parameter in parameters)
                    {
                        if (parameter is DictionaryEntry)
                        {
                            DictionaryEntry pair = (DictionaryEntry)parameter;
                            string name = pair.Key as string;
                            if (name == c_vNameMappingParameterName)
                            {
                                object[] mappingParameters = pair.Value as object[];
                                IDictionary<string, object> mappings = DataObjectSelector.GetMappings(mappingParameters);

                                if (null == mappings)
                                {
                                    // Only the first NameMapping entry is used. If it yields no
                                    // mappings, the table is left unchanged.
                                    break;
                                }

                                DataTable dataTable = this.ObjectDataTable;

                                foreach (KeyValuePair<string, object> pair2 in mappings)
                                {
                                    name = pair2.Key;
                                    DataColumn column = dataTable.Columns[name];
                                    // An existing column with the defined name is kept. Otherwise
                                    // an expression column aliasing the source is added. Example:
                                    // mapping OWNER to SCHEMA_NAME, with only SCHEMA_NAME present,
                                    // adds OWNER with expression "[SCHEMA_NAME]".
                                    if (null == column)
                                    {
                                        // rename the attribute to match the defined name
                                        column = dataTable.Columns[pair2.Value as string];
                                        if (null != column)
                                        {
                                            // Brackets let the expression name columns containing
                                            // spaces or special characters. The new column is
                                            // computed, so it always mirrors the source values.
                                            dataTable.Columns.Add(new DataColumn(name, column.DataType, "[" + column.ColumnName + "]"));
                                        }
                                    }
                                } // foreach (KeyValuePair<string,object> pair2 in mappings)
                                break;
                            } // if (name == NameMappingParameterName)
                        } // if (parameter is DictionaryEntry)
                    } // foreach (object parameter in parameters)
                } // if (null != parameters)

                #endregion

                // Set even when no mapping parameter was given, so a later call on the same table
                // skips mapping.
                this.m_vMappingPerformed = true;
            }
        }
    }
}
