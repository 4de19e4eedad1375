namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class extends OmoObject to support a cache of data tables
    /// </summary>
    public abstract class CachedOmoObject : OmoObject
    {
        // The internal cache of data tables.
        private DataTableCache m_dataTableCache;

        internal DataTableCache DataTableCache
        {
            get
            {
                return m_dataTableCache;
            }
        }

        internal CachedOmoObject(SchemaObjectType pschemaObjectType, TypeOfDatabaseObject pdatabaseObjectType)
            : base(pschemaObjectType, pdatabaseObjectType)
        {
            // Each instance gets its own cache at construction, so DataTableCache is never null.
            m_dataTableCache = new DataTableCache();
        }

        internal CachedOmoObject(TypeOfDatabaseObject pdatabaseObjectType)
            : base(pdatabaseObjectType)
        {
            m_dataTableCache = new DataTableCache();
        }
    }

}
