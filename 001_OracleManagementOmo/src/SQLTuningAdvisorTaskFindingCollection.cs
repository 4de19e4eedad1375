/*
 * Typed collection of SQL Tuning Advisor task findings on top of CollectionBase. Untyped calls
 * arriving through the base interface are cast and routed to the finding-typed overloads, which
 * delegate to the base versions. A wrong type therefore fails at the cast rather than entering the
 * stored list.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	public class SQLTuningAdvisorTaskFindingCollection : CollectionBase
	{
		/// <summary>
		/// A fresh Hashtable per instance means views and new collections made through
		/// CreateNewCollection never share name entries with this one.
		/// </summary>
		internal SQLTuningAdvisorTaskFindingCollection(bool preserveCase): base(preserveCase) 
		{
			m_hashedObjects = new Hashtable();
			m_keyIsNameOnly = true;
		}

		internal override CollectionBase CreateNewCollection(bool preserveCase)
		{
			return new SQLTuningAdvisorTaskFindingCollection(preserveCase);
		}

		public SQLTuningAdvisorTaskFindingCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
		{
			return CollectionsViewFactory.CreateCollectionView<SQLTuningAdvisorTaskFindingCollection >(this, predicate);
		}

		public SQLTuningAdvisorTaskFinding this[int index]
		{
			get
			{
				return((SQLTuningAdvisorTaskFinding)base[index]);
			}
			set
			{
				base[index] = value;
			}
		}

		
		public SQLTuningAdvisorTaskFinding this[string name]
		{
			get
			{
				// Returns null when the object found under the name is not a finding, or when none
				// is returned.
				return GetByName(name) as SQLTuningAdvisorTaskFinding ;
			}
		}

		public void Insert(int index, SQLTuningAdvisorTaskFinding value)
		{
			// Calling base.Insert bypasses the object override above, which would otherwise send
			// the call straight back here.
			base.Insert(index, value);
		}

		public void Remove(SQLTuningAdvisorTaskFinding value)
		{
			base.Remove(value);
		}

		public bool Contains(SQLTuningAdvisorTaskFinding value)
		{
			return base.Contains(value);
		}

		public int IndexOf(SQLTuningAdvisorTaskFinding value)
		{
			return base.IndexOf(value);
		}

		public int Add(SQLTuningAdvisorTaskFinding value)
		{
			return base.Add(value);
		}

		internal override void AddOrReplace(OmoObject obj)
		{
			// Any other OmoObject, an action included, is rejected with InvalidCastException.
			if (obj is SQLTuningAdvisorTaskFinding)
			{
				AddOrReplaceInColl(obj);
			}
			else
			{
				throw (new System.InvalidCastException());
			}
		}

		#region CollectionBase overrides
		public override void Insert(int index, object value)
		{
			// The explicit cast throws for a non-null value that is not a finding.
			Insert(index, (SQLTuningAdvisorTaskFinding)value);
		}

		public override void Remove(object value)
		{
			Remove((SQLTuningAdvisorTaskFinding)value);
		}

		public override bool Contains(object value)
		{
			return Contains((SQLTuningAdvisorTaskFinding)value);
		}

		public override int IndexOf(object value)
		{
			return IndexOf((SQLTuningAdvisorTaskFinding)value);
		}

		public override int Add(object value)
		{
			return Add((SQLTuningAdvisorTaskFinding)value);
		}

		#endregion  

	}
}
