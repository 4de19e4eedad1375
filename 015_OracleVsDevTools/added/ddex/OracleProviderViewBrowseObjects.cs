// The browse objects (Properties window objects) of the data view nodes that the browse object
// providers create, written as their siblings (e.g. src/DDEX2/OracleProviderTableIndexViewBrowseObject.cs)
// are, with the class name each shows.
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Every class below repeats one shape. A two-argument constructor chains to the three-argument
	/// one with null as the base browse object, and that constructor passes all three arguments to
	/// OracleProviderViewBrowseObject unchanged. A GetClassName override returns a literal, and
	/// only that literal differs between the classes.
	/// </summary>
	internal class OracleProviderAWRSnapshotViewBrowseObject : OracleProviderViewBrowseObject
	{
		/// <summary>
		/// Serves callers with no base browse object by forwarding null as baseBrowseObject.
		/// </summary>
		public OracleProviderAWRSnapshotViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
		{}

		public OracleProviderAWRSnapshotViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject)
		{
		}

		/// <summary>
		/// Returns the same string for every instance, whatever itemId or hierarchy it was built
		/// with.
		/// </summary>
		public override string GetClassName()
		{
			return "AWR Snapshot";
		}
	}

	internal class OracleProviderProcedureViewBrowseObject : OracleProviderViewBrowseObject
	{
		public OracleProviderProcedureViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
		{}

		public OracleProviderProcedureViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject)
		{
		}

		public override string GetClassName()
		{
			return "Procedure";
		}
	}

	/// <summary>
	/// Keeps no state of its own; the item id, hierarchy and base object are all handed to the base
	/// class.
	/// </summary>
	internal class OracleProviderQueueTableViewBrowseObject : OracleProviderViewBrowseObject
	{
		public OracleProviderQueueTableViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
		{}

		public OracleProviderQueueTableViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject)
		{
		}

		public override string GetClassName()
		{
			return "Queue Table";
		}
	}

	/// <summary>
	/// Both constructors end in the same base constructor, with or without a base browse object.
	/// </summary>
	internal class OracleProviderTableConstraintViewBrowseObject : OracleProviderViewBrowseObject
	{
		public OracleProviderTableConstraintViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
		{}

		public OracleProviderTableConstraintViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject)
		{
		}

		public override string GetClassName()
		{
			return "Table Constraint";
		}
	}

	internal class OracleProviderUserDefinedTypeMethodParameterViewBrowseObject : OracleProviderViewBrowseObject
	{
		public OracleProviderUserDefinedTypeMethodParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
		{}

		public OracleProviderUserDefinedTypeMethodParameterViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject)
		{
		}

		/// <summary>
		/// Returned as one fixed literal with spaces, not built from the type name.
		/// </summary>
		public override string GetClassName()
		{
			return "User Defined Type Method Parameter";
		}
	}
}
