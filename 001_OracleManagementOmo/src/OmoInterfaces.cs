namespace Oracle.Management.Omo
{
    /// <summary>
    /// Predicate evaluated against the elements of a collection
    /// </summary>
    internal interface IOmoCollectionPredicate<T> where T : OmoObject
    {
        /// <summary>
        /// T is limited to OmoObject types, so a predicate can be applied only to collections of
        /// library objects.
        /// </summary>
        bool Evaluate(T element);
    }  // IOmoCollectionPredicate

    /// <summary>
    /// Object that takes part in a dependency sort
    /// </summary>
    public interface IOracleDependencySortObject
    {
        OmoObject OmoSortObject
        {
            get;
        }

        /// <summary>
        /// Read and written through the interface, so the sort can mark an object in place without
        /// knowing its concrete type.
        /// </summary>
        bool Visited
        {
            get;
            set;
        }
    }  // IOracleDependencySortObject

    /// <summary>
    /// Object that can be dropped
    /// </summary>
    public interface IOracleDrop
    {
        /// <summary>
        /// Each of these interfaces pairs an action with a method that returns its SQL text. Both
        /// members take the same flag and the same arguments.
        /// </summary>
        void Drop(bool bappendSchemaName);
        string GetDropSQL(bool bappendSchemaName);
    }  // IOracleDrop

    /// <summary>
    /// Object that can be dropped with the force option
    /// </summary>
    public interface IOracleDropForce
    {
        void DropForce(bool bappendSchemaName);
        string GetDropForceSQL(bool bappendSchemaName);
    }  // IOracleDropForce

    /// <summary>
    /// Object that can be renamed
    /// </summary>
    public interface IOracleSupportRename
    {
        void Rename(string newName, bool bAppendSchemaName);
        string GetRenameSQL(string newName, bool bAppendSchemaName);
    }  // IOracleSupportRename

    /// <summary>
    /// Raised when an object has been altered
    /// </summary>
    internal delegate void ObjectAltered();

    /// <summary>
    /// Raised when a statement is traced
    /// </summary>
    public delegate void StatementTracing(StatementTracingEventArgs arg);

}  // Oracle.Management.Omo
