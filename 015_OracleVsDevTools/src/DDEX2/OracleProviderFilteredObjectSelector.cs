using System;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// The filtered object selector of the Oracle provider object support.
    /// </summary>
    internal class OracleProviderFilteredObjectSelector : OracleProviderObjectSelector
    {
        public OracleProviderFilteredObjectSelector() : base() { }

        /// <summary>
        /// When overridden in a derived class, selects a set of objects of the specified object type, based on the specified restriction criteria.
        /// </summary>
        /// <param name="typeName">The type of object to be retrieved. Always specified.</param>
        /// <param name="restrictions">Restrictions on the results that can be returned, where the restrictions are defined by DdexMetaDataCollectionAttribute.Restrictions property values; the number and order of these items depends on these same values. Can be null to specify no restrictions.</param>
        /// <param name="properties">Properties of members of each object to be contained in the result, as defined by the object's SchemaColumnAttribute.ColumnName property value (these names are prefixed by "Properties:" in the schema collection). Can be null to specify all available properties.</param>
        /// <param name="parameters">Array of parameters from the IVsDataReader.Select method collection for the object's select operation. Can be null to specify no parameters.</param>
        /// <returns>An IVsDataReader object representing the results of the selection.</returns>
        protected override IVsDataReader SelectObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            // Both checks run before the lock is taken, so a failure here never leaves the site
            // locked.
            if (typeName == null)
                throw new ArgumentNullException("typeName", "Selection requested on a non defined object type");

            if (this.Site == null)
                throw new NullReferenceException("Selector is not sited!");

            // The lock covers the clear, the fill and the reader creation, so calls on the same
            // site cannot mix rows in the shared ObjectDataTable.
            this.Site.Lock();
            try
            {
                this.Site.EnsureConnected();

                // The table is reused across calls; without this clear, rows from the previous
                // selection would be returned again.
                this.ObjectDataTable.Clear();

                RetrieveObjects(typeName, restrictions, properties, parameters);

                // The reader wraps a copy of the shared table, so the next SelectObjects call does
                // not clear the rows this reader is reading.
                return new AdoDotNetTableReader(this.ObjectDataTable.Copy());
            }
            finally
            {
                // The unlock runs in finally, so a failed connection or retrieval still releases
                // the site.
                this.Site.Unlock();
            }
        }
    }
}
