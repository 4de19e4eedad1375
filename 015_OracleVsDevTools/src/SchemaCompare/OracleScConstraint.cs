/*
 * Models a table constraint as a schema-compare object and orders it against other constraints. A
 * populator fills the string values and the column collection. LogicalCompare_1 walks the
 * identifier value descriptors and stops at the first one that differs. CompareColumnCollection
 * orders first by the Priority that subclasses supply, then walks both column lists in step. Two
 * nested comparers order lists of constraints: one puts those whose Generated value starts with
 * 'G' ahead of named ones, and the other defers to LogicalCompare_2. The display name and display
 * type are built on first read and cached in inherited fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ORTNamespace = Oracle.VsDevTools;


namespace Oracle.VsDevTools.SchemaCompare
{
	// Constraint Base Class
	internal abstract class OracleScConstraint : OracleScObject
	{
		public override string SchemaName
		{
			get { return Owner; }
		}

		public override string ObjectDisplayName
		{
			// The name is built once and then cached. Owner "HR" and ConstraintName "PK_EMP" give
			// "HR.PK_EMP". The cache is only refilled when it is empty, so later changes to Owner
			// or ConstraintName do not show until the field is cleared.
			get
			{
				if (String.IsNullOrEmpty(objectDisplayName))
				{
					String folderPnString = "{0}.{1}";
					objectDisplayName = String.Format(folderPnString, Owner, ConstraintName);
				}
				return objectDisplayName;
			}
		}

		public override String ObjectDisplayType
		{
			// Looks up the localized constraint type label on first read and keeps it for later
			// reads.
			get
			{
                if (String.IsNullOrEmpty(objectDisplayType))
                {
                    objectDisplayType = OracleSVCRes.GetString(OracleRESStr.NodeTypeConstr);
                }
				return objectDisplayType;
			}
		}
		
		public override string FolderName
		{
			// Constraints are filed under the tables folder rather than a folder of their own.
			get { return "Tables"; }
		}
		
		public override OracleScObjectType ObjectType
		{
			get { return OracleScObjectType.Constraint; }
		}

		public override OracleScObjectStructuralType StructuralType
		{
			get { return OracleScObjectStructuralType.Composite; }
		}

		/// <summary>
		/// One shared comparer instance, used to sort constraint lists through LogicalCompare_2.
		/// </summary>
		public static OracleScConstraintSortComparer s_vConstraintSortComparer = new OracleScConstraintSortComparer();

		#region Simple Properties
		#region field members

		protected String m_vType;
		protected String m_vOwner;
		protected String m_vTableName;
		protected String m_vConstraintName;
		protected String m_vSearchCondition;
		protected String m_vReferencedTableOwner;
		protected String m_vReferencedConstraintName;
		protected String m_vDeleteRule;
		protected String m_vStatus;
		protected String m_vDeferrable;
		protected String m_vDeferred;
		protected String m_vIndexOwner;
		protected String m_vIndexName;
		protected String m_vViewRelated;
		protected String m_vGenerated;
		
		#endregion 

		#region Properties
		public String Type { get { return m_vType; } set { m_vType = value; } }

		public String Owner { get { return m_vOwner; } set { m_vOwner = value; } }

		public String TableName { get { return m_vTableName; } set { m_vTableName = value; } }
		
		public String ConstraintName { get { return m_vConstraintName; } set { m_vConstraintName = value; } }
		
		public String SearchCondition { get { return m_vSearchCondition; } set { m_vSearchCondition = value; } }

		public String ReferencedTableOwner { get { return m_vReferencedTableOwner; } set { m_vReferencedTableOwner = value; } }
		
		public String ReferencedConstraintName { get { return m_vReferencedConstraintName; } set { m_vReferencedConstraintName = value; } }
		
		public String DeleteRule { get { return m_vDeleteRule; } set { m_vDeleteRule = value; } }

		public String Status { get { return m_vStatus; } set { m_vStatus = value; } }

		public String Deferrable { get { return m_vDeferrable; } set { m_vDeferrable = value; } }
		
		public String Deferred { get { return m_vDeferred; } set { m_vDeferred = value; } }
		
		public String IndexOwner { get { return m_vIndexOwner; } set { m_vIndexOwner = value; } }
		
		public String IndexName { get { return m_vIndexName; } set { m_vIndexName = value; } }
		
		public String ViewRelated { get { return m_vViewRelated; } set { m_vViewRelated = value; } }

        public String Generated { get { return m_vGenerated; } set { m_vGenerated = value; } }
        
        /// <summary>
        /// This is an auto-property, so unlike the other values it has no protected backing field
        /// that subclasses can use.
        /// </summary>
        public String Validated { get; set; }

		#endregion
		#endregion 	

		#region ComplexCollectionProperties
		/// <summary>
		/// Created with the object, so Columns is never null, even before population. Its
		/// TypedCollectionData can still be null, and CompareColumnCollection treats that as an
		/// empty list.
		/// </summary>
		protected OracleScConstraintColumnCollection m_vColumns = new OracleScConstraintColumnCollection();

		public OracleScConstraintColumnCollection Columns { get { return m_vColumns; } }
		#endregion 
		
		#region Object members
		/// <summary>
		/// Subclasses supply this rank, and CompareColumnCollection orders constraints by it before
		/// it looks at any columns.
		/// </summary>
		public abstract uint Priority { get; }
		#endregion

		#region Constructor/Destructor
		public OracleScConstraint()
		{
		}
		#endregion
		
		#region PopulateObjectData
		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}
		#endregion

		/// <summary>
		/// A target that is null or is not a constraint raises ArgumentNullException. Descriptors
		/// flagged as identifier values are compared in enumeration order, and the first non-zero
		/// result is returned. With no such descriptors the result is 0.
		/// </summary>
		public override int LogicalCompare_1(IOracleScObject targetObject) 
		{
			OracleScConstraint consTargetObject = targetObject as OracleScConstraint;
			if (consTargetObject == null)
			{
				throw new ArgumentNullException("consTargetObject");
			}
            
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> propIter = GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.Identifier);
            IOracleScGenericObjectValuePropertyDescriptor prop = null;
            int comparisonResult = 0;
            
            while (propIter.MoveNext())
            {
            	prop = propIter.Current as IOracleScGenericObjectValuePropertyDescriptor;
            	comparisonResult = prop.Compare(this, consTargetObject); 

            	if (comparisonResult != 0)
            	{
            		return comparisonResult;
            	}
            }
            return comparisonResult;
		}
		
		public virtual int CompareColumnCollection(OracleScConstraint target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("consTargetObject");
			}
			int comparisonResult = 0;
			
			// The uint difference wraps when this priority is the lower one, and the cast back to
			// int makes it negative. Priorities 1 and 3 give 4294967294, which becomes -2.
			comparisonResult = (int)(this.Priority - target.Priority);
			
			if (comparisonResult == 0)
			{
				IEnumerable<OracleScConstraintColumn> iter1 = m_vColumns.TypedCollectionData;
				IEnumerable<OracleScConstraintColumn> iter2 = target.Columns.TypedCollectionData;
				
				// A null column set is walked as the shared empty collection, so it acts like a
				// list of zero columns.
				IEnumerator<OracleScConstraintColumn> enu1 = iter1 != null ? iter1.GetEnumerator() : OracleScObjectCollection<OracleScConstraintColumn>.s_vEmptyObjectCollection.GetEnumerator();
				IEnumerator<OracleScConstraintColumn> enu2 = iter2 != null ? iter2.GetEnumerator() : OracleScObjectCollection<OracleScConstraintColumn>.s_vEmptyObjectCollection.GetEnumerator();
				
				bool enuMgd1 = enu1.MoveNext();
				bool enuMgd2 = enu2.MoveNext();
				
				OracleScConstraintColumn col1 = null;
				OracleScConstraintColumn col2 = null;
				
				// Advances both lists in step until either list runs out or a pair of columns
				// compares unequal.
				while (enuMgd1 && enuMgd2 != false)
				{
					col1 = enu1.Current;
					col2 = enu2.Current;
					
					comparisonResult = col1.LogicalCompare_2(col2);
					
					if (comparisonResult != 0)
					{
						break;
					}
					
					enuMgd1 = enu1.MoveNext();
					enuMgd2 = enu2.MoveNext();
				}
				
				// When every shared column matched, the longer list sorts after the shorter.
				// Columns (A, B) against (A) give 1, and (A) against (A, B) give -1.
				if (comparisonResult == 0)
				{
					if (enuMgd1)
					{
						comparisonResult = 1;
					}
					else if (enuMgd2)
					{
						comparisonResult = -1;
					}
				}
			}
			return comparisonResult;
		}
		
		internal class OracleScConstraintNameComparer : IComparer<OracleScConstraint>
		{
			/// <summary>
			/// Nulls sort first. Both constraints need a non-empty Generated value, because its
			/// first character is read. All constraints whose value starts with 'G' tie with each
			/// other and come before the rest. The rest are ordered by ConstraintName using
			/// String.CompareTo.
			/// </summary>
			public int Compare(OracleScConstraint x, OracleScConstraint y)
			{
				if (x == null)
				{
					return (y == null) ? 0 : -1;
				}
				else if (y == null)
				{
					return 1;
				}
				
				if (x.m_vGenerated[0] == 'G')
				{
					return (y.m_vGenerated[0] == 'G') ? 0 : -1;
				}
				else if (y.m_vGenerated[0] == 'G')
				{
					return 1;
				}
				else
				{
					return x.m_vConstraintName.CompareTo(y.m_vConstraintName);
				}
			}
		}
		#region "SortComparer"

		internal class OracleScConstraintSortComparer : IComparer<OracleScConstraint>
		{
			/// <summary>
			/// Nulls sort first; otherwise the order comes from calling LogicalCompare_2 on the
			/// first constraint.
			/// </summary>
			public int Compare(OracleScConstraint x, OracleScConstraint y)
			{
				// Null handling
				if (x == null)
				{
					return (y == null) ? 0 : -1;
				}
				else if (y == null)
				{
					return 1;
				}
				
				return x.LogicalCompare_2(y);
			}
		}
		#endregion
	}
}
