/*
 * Orders schema objects, or sort nodes that wrap them, by owner schema and then name. The node
 * type pairs an object with a visited flag for dependency sorting. The node comparer hands its two
 * objects to the object comparer, so a list of nodes sorts the same way as the objects it holds.
 * The placeholder OmoObject subclass has no initialization or refresh work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    internal class DependencyOmoObject : OmoObject
    {
        public DependencyOmoObject()
            : base(SchemaObjectType.Undefined, TypeOfDatabaseObject.Undefined)
        {
        }

        public override void Initialize()
        {
        }

        protected override void DoRefresh()
        {
        }
    }

    internal class OmoObjectOwnerNameComparer : IComparer<OmoObject>
    {
        public static OmoObjectOwnerNameComparer Comparer = new OmoObjectOwnerNameComparer();
        public OmoObjectOwnerNameComparer()
        {
        }

        public int Compare(OmoObject x, OmoObject y)
        {
            int result = 0;
            // Owner schema decides first and name only breaks ties, e.g. (HR, EMP) sorts before
            // (HR, JOBS), and both sort before (SCOTT, DEPT); String.Compare here is
            // culture-sensitive and case-sensitive, and a null string sorts before any non-null
            // one.
            if ((result = String.Compare(x.m_ownerSchema, y.m_ownerSchema)) == 0)
            {
                result = String.Compare(x.m_name, y.m_name);
            }
            return result;
        }
    }

    internal class OmoObjectNode : IOracleDependencySortObject
    {
        public OmoObject m_vOmoObject;

        public bool m_vNodeVisited;

        public OmoObject OmoSortObject { get { return m_vOmoObject; } }

        public bool Visited
        {
            get
            {
                return m_vNodeVisited;
            }
            set
            {
                m_vNodeVisited = value;
            }
        }
    }

    internal class OmoObjectNodeComparer : IComparer<OmoObjectNode>
    {
        public static OmoObjectNodeComparer Comparer = new OmoObjectNodeComparer();
        public OmoObjectNodeComparer()
        {
        }

        public int Compare(OmoObjectNode x, OmoObjectNode y)
        {
            return OmoObjectOwnerNameComparer.Comparer.Compare(x.m_vOmoObject, y.m_vOmoObject);
        }
    }
}
