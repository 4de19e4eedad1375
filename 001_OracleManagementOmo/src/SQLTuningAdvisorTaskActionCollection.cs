/*
 * Typed collection of SQL Tuning Advisor task actions built on the shared CollectionBase. The
 * object-typed overrides cast their argument and forward it to the typed overloads. Those
 * overloads call the base implementation, so every add, insert, remove and lookup ends in
 * CollectionBase. A non-null value of another type fails the cast with InvalidCastException.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	public class SQLTuningAdvisorTaskActionCollection : CollectionBase
	{
		/// <summary>
		/// Each instance gets its own Hashtable, and CreateNewCollection goes through this
		/// constructor, so a new collection starts empty with the given preserve-case setting.
		/// </summary>
		internal SQLTuningAdvisorTaskActionCollection(bool preserveCase): base(preserveCase) 
		{
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = true;
		}

		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new SQLTuningAdvisorTaskActionCollection(preserveCase);
		}

		public SQLTuningAdvisorTaskActionCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView<SQLTuningAdvisorTaskActionCollection >(this, predicate);
		}

		public SQLTuningAdvisorTaskAction this[int index]
		{
			get
			{
				return((SQLTuningAdvisorTaskAction)base[index]);
			}
			set
			{
				base[index] = value;
			}
		}

		
		public SQLTuningAdvisorTaskAction this[string name]
		{
			get
			{
				// The as cast gives null when the name lookup yields nothing that is an action.
				return GetByName(name) as SQLTuningAdvisorTaskAction ;
			}
		}

		public void Insert(int index, SQLTuningAdvisorTaskAction value)
		{
			// The base qualifier is required here and in Remove, Contains, IndexOf and Add below.
			// An unqualified call with an action argument would resolve back to this overload and
			// recurse without end.
			base.Insert(index, value);
		}

		public void Remove(SQLTuningAdvisorTaskAction value)
		{
			base.Remove(value);
		}

		public bool Contains(SQLTuningAdvisorTaskAction value)
		{
			return base.Contains(value);
		}

		public int IndexOf(SQLTuningAdvisorTaskAction value)
		{
			return base.IndexOf(value);
		}

		public int Add(SQLTuningAdvisorTaskAction value)
		{
			return base.Add(value);
		}

		internal override void AddOrReplace(OmoObject obj)
		{
			if (obj is SQLTuningAdvisorTaskAction)
			{
				AddOrReplaceInColl(obj);
			}
			else
			{
				// Only actions are accepted, so AddOrReplaceInColl is never reached with another
				// object type.
				throw (new System.InvalidCastException());
			}
		}

		#region CollectionBase overrides
		public override void Insert(int index, object value)
		{
			Insert(index, (SQLTuningAdvisorTaskAction)value);
		}

		public override void Remove(object value)
		{
			Remove((SQLTuningAdvisorTaskAction)value);
		}

		public override bool Contains(object value)
		{
			return Contains((SQLTuningAdvisorTaskAction)value);
		}

		public override int IndexOf(object value)
		{
			return IndexOf((SQLTuningAdvisorTaskAction)value);
		}

		public override int Add(object value)
		{
			return Add((SQLTuningAdvisorTaskAction)value);
		}

		#endregion  

	}
}
