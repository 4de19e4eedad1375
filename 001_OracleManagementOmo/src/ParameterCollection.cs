using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Collection class for Parameters
	/// </summary>
	public class ParameterCollection : AbstractCollectionBase
	{
		//region Private Attributes
		// Table cache for the arrays of parameters
		DataTableCache m_dataTableCache;
		//endregion

		//region Internal APIs
		/// <summary>
		/// Returns the DataTableCache instance from this ParameterCollection
		/// </summary>
		internal DataTableCache DataTableCache
		{
			get { return m_dataTableCache; }
		}

		/// <summary>
		/// Constructor is internal here.
		/// </summary>
		/// <param name="preserveCase">Whether case is to be preserved
		/// </param>
		internal ParameterCollection(bool preserveCase)
			: base(preserveCase)
		{
			m_dataTableCache = new DataTableCache();
		}

		//endregion


		//region Public APIs

		/// <summary>
		/// Access a Parameter by position
		/// </summary>
		public Parameter this[int index]
		{
			get
			{
				return (Parameter)base[index];
			}
			set
			{
				// A parameter may belong to only one collection. Assigning one that already has an
				// owner, even this collection, throws OBJ_IN_MULT_COLL.
				Parameter param = value;
				if (param.CollectionReference == null)
				{
					Parameter oldParam = (Parameter)base[index];
					param.CollectionReference = this;
					base[index] = value;
					if (oldParam != null)
						oldParam.CollectionReference = null;
				}
				else
				{
					throw new OmoException(ErrRes.OBJ_IN_MULT_COLL, new string[] { param.Name });
				}
			}
		}

		/// <summary>
		/// Access a Parameter by name
		/// </summary>
		public Parameter this[string name]
		{
			get
			{
				// A null or empty name throws. Any other name that is not found yields null.
				if (name == null || name.Length == 0)
					throw new ArgumentException();

				foreach (Parameter param in this)
				{
					// The key is formatted with the same helper that Parameter.Name uses, under
					// this collection's case setting, and then compared exactly. Null entries are
					// skipped.
					if (param != null && param.Name == Utils.DBFormattedString(name, m_preserveCase))
						return (param);
				}

				//did not find the name in collection
				return null;
			}

		}

		/// <summary>
		/// Insert a Parameter at a specified position
		/// </summary>
		/// <param name="index">insert position</param>
		/// <param name="value">the Parameter to insert
		/// </param>
		public void Insert(int index, Parameter value)
		{
			Parameter param = value;
			// This follows the same single-owner rule as the indexer setter and Add.
			if (param.CollectionReference == null)
			{
				param.CollectionReference = this;
				base.Insert(index, value);
			}
			else
			{
				throw new OmoException(ErrRes.OBJ_IN_MULT_COLL, new string[] { param.Name });
			}
		}

		/// <summary>
		/// Remove a Parameter by reference
		/// </summary>
		/// <param name="value">the Parameter to remove
		/// </param>
		public void Remove(Parameter value)
		{
			Parameter param = value;
			// Ownership is released before removal, even when the parameter is not in this
			// collection.
			param.CollectionReference = null;
			base.Remove(value);
		}

		/// <summary>
		/// Clear the collection
		/// </summary>
		public override void Clear()
		{
			// References are cleared first, because base.Clear drops the entries this loop walks
			// over.
			foreach (Parameter param in this)
			{
				param.CollectionReference = null;
			}
			base.Clear();
		}

		/// <summary>
		/// Explicitly implement the strongly typed Contains()
		/// </summary>
		/// <param name="value">Contains this Parameter
		/// </param>
		public bool Contains(Parameter value)
		{
			return base.Contains(value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed IndexOf()
		/// </summary>
		/// <param name="value">the Parameter to find
		/// </param>
		public int IndexOf(Parameter value)
		{
			return base.IndexOf(value);
		}

		/// <summary>
		/// ADD a Parameter to the collection
		/// </summary>
		/// <param name="value">The Parameter to add
		/// </param>
		public int Add(Parameter value)
		{
			Parameter param = value;
			if (param.CollectionReference == null)
			{
				param.CollectionReference = this;
				return base.Add(value);
			}
			else
			{
				throw new OmoException(ErrRes.OBJ_IN_MULT_COLL, new string[] { param.Name });
			}
		}

		/// <summary>
		/// Remove a Parameter at the specified position
		/// </summary>
		/// <param name="index">The position of the Parameter to remove
		/// </param>
		public override void RemoveAt(int index)
		{
			// A null slot is removed without touching any collection reference.
			Parameter param = this[index];
			if (param != null)
				param.CollectionReference = null;
			base.RemoveAt(index);
		}
		//endregion

		//region Internal APIs

		/// <summary>
		/// Change the passed in InternalObjectState of all objects in this
		/// collection to the specified new state.
		/// </summary>
		/// <param name="newInternalState">New InternalObjectState for all
		/// objects</param>
		internal void ChangeInternalStateAllObjects(InternalObjectState
			newInternalState)
		{
			foreach (Parameter param in this)
			{
				if (param != null)
					param.SetInternalState(newInternalState);
			}
		}

		/// <summary>
		/// Remove and re-initialize objects having the specified state from the
		/// collection.
		/// </summary>
		/// <param name="removeInternalState">Objects having this InternalObjectState
		/// state are removed from the collection</param>
		/// <param name="reInit">Re-initialize the objects removed from the collection?</param>
		internal void RemoveObjects(InternalObjectState removeInternalState,
			bool reInit)
		{
			ArrayList removeList = new ArrayList();
			// Matches are gathered first and removed in a second pass. Removing inside this
			// foreach would change the collection being enumerated.
			foreach (Parameter param in this)
			{
				if (param != null)
				{
					if (param.GetInternalState() == removeInternalState)
					{
						removeList.Add(param);
					}
				}
			}
			foreach (Parameter param in removeList)
			{
				Remove(param);
				// Re-initializing after removal puts the parameter back in the New state.
				if (reInit)
					param.ReInitialize();
			}
		}

		/// <summary>
		/// Remove the objects having the specified state from the collection, and
		/// set their states to the specified new state.
		/// </summary>
		/// <param name="removeInternalState">Objects having this InternalObjectState 
		///	state are removed from the collection</param>
		/// <param name="newState">Set objects deleted from the collection to this new state</param>
		internal void RemoveObjects(InternalObjectState removeInternalState,
			InternalObjectState newState)
		{
			ArrayList removeList = new ArrayList();
			foreach (Parameter param in this)
			{
				if (param != null)
				{
					if (param.GetInternalState() == removeInternalState)
					{
						removeList.Add(param);
						// The new state is set before removal. Removed parameters therefore leave
						// with newState, not with removeInternalState.
						param.SetInternalState(newState);
					}
				}
			}
			foreach (object obj in removeList)
			{
				// Remove(object) casts back to Parameter, so the collection reference is cleared
				// here too.
				Remove(obj);
			}
		}
		//endregion

		//region Explicit Inherited members
		/// <summary>
		/// Insert a Parameter at a specified position
		/// </summary>
		public override void Insert(int index, System.Object value)
		{
			// The object overloads cast to Parameter, so a value of another type throws
			// InvalidCastException instead of being stored.
			Insert(index, (Parameter)value);
		}

		/// <summary>
		/// Remove a Parameter by reference
		/// </summary>
		/// <param name="value">The Parameter to remove
		/// </param>
		public override void Remove(System.Object value)
		{
			Remove((Parameter)value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed Contains()
		/// </summary>
		public override bool Contains(System.Object value)
		{
			return Contains((Parameter)value);
		}

		/// <summary>
		/// Explicitly implement the strongly typed IndexOf()
		/// </summary>
		/// <param name="value">The parameter to seach for
		/// </param>
		public override int IndexOf(System.Object value)
		{
			return IndexOf((Parameter)value);
		}

		/// <summary>
		/// ADD a Parameter to the collection
		/// </summary>
		/// <param name="value">The parameter to add
		/// </param>
		public override int Add(System.Object value)
		{
			return Add((Parameter)value);
		}
		//endregion
	}
}
