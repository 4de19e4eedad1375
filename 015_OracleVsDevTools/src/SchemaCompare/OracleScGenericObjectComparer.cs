/*
 * Orders schema-compare objects by the values of their identifying properties. The static
 * constructor builds a sample object for each object type and records its value descriptors: first
 * those flagged ParentIdentifier, then those flagged Identifier. Compare puts nulls first, then
 * walks the list for x's type and returns the first nonzero descriptor result. Each instance
 * caches the last type's list, so comparing many objects of one type skips the dictionary lookup.
 */
using System;
using System.Collections.Generic;
using Diagnostics =  System.Diagnostics;

namespace Oracle.VsDevTools.SchemaCompare
{
  class OracleScGenericObjectComparer : IComparer<IOracleScObject>
  {
    /// <summary>
    /// Ordered identifier descriptors per object type, filled once by the static constructor and
    /// shared by all instances; types for which no object could be built get no entry.
    /// </summary>
    protected  static Dictionary<OracleScObjectType, List<IOracleScGenericObjectValuePropertyDescriptor>> s_vObjectIdentifierProperties;
    /// <summary>
    /// Together with m_vIdentifierPDList this caches the lookup for the most recent type; the two
    /// must always be updated together.
    /// </summary>
    protected  OracleScObjectType m_vLastComparedObjectType;
    protected  List<IOracleScGenericObjectValuePropertyDescriptor> m_vIdentifierPDList;

    public OracleScGenericObjectComparer()
    {
    }

    static OracleScGenericObjectComparer()
    {
      s_vObjectIdentifierProperties =  new Dictionary<OracleScObjectType, List<IOracleScGenericObjectValuePropertyDescriptor>>();
      OracleScObject  vObject = null;
      foreach (OracleScObjectType vObjectType in Enum.GetValues(typeof(OracleScObjectType)))
      {
        vObject = OracleScObjectBuilder.BuildObject(vObjectType);
        if (vObject != null)
        {
          // Parent identifiers are added before the object's own identifiers, so objects are
          // grouped by parent before their own names are compared.
          IEnumerator<IOracleScObjectGenericPropertyDescriptor>  vPDEnumerator = vObject.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.ParentIdentifier);
          List<IOracleScGenericObjectValuePropertyDescriptor>  vIdentifierPDList =  new List<IOracleScGenericObjectValuePropertyDescriptor>();
          IOracleScGenericObjectValuePropertyDescriptor  vPD;
          while(vPDEnumerator.MoveNext())
          {
            // Descriptors that do not implement the value descriptor interface are skipped,
            // because only that interface offers Compare.
            vPD =  vPDEnumerator.Current as IOracleScGenericObjectValuePropertyDescriptor;
            if (vPD != null)
            {
              vIdentifierPDList.Add(vPD);
            }
          }
          vPDEnumerator = vObject.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.Value, OracleScPropertyDescriptorFlags.Identifier);
          while(vPDEnumerator.MoveNext())
          {
            vPD =  vPDEnumerator.Current as IOracleScGenericObjectValuePropertyDescriptor;
            if (vPD != null)
            {
              vIdentifierPDList.Add(vPD);
            }
          }
          s_vObjectIdentifierProperties[vObjectType] = vIdentifierPDList;
        }
      }
    }

    public  int Compare(IOracleScObject x, IOracleScObject y)
    {
      // A null sorts before any object, and two nulls are equal.
      if (x == null)
      {
        if (y != null)
        {
          return  -1;
        }
        else
        {
          return  0;
        }
      }
      else
      {
        if (y == null)
        {
          return  1;
        }
      }

      int  vResult = 0;

      // Only x's type picks the descriptor list, so y is compared with the same descriptors.
      if (m_vLastComparedObjectType != x.ObjectType)
      {
        m_vLastComparedObjectType = x.ObjectType;
        m_vIdentifierPDList = s_vObjectIdentifierProperties[x.ObjectType];
      }

      // The first descriptor with a nonzero result decides; for example, when parent identifiers
      // differ, the object's own identifiers are never consulted.
      foreach (IOracleScGenericObjectValuePropertyDescriptor vPD in m_vIdentifierPDList)
      {
        vResult = vPD.Compare(x, y);
        if (vResult != 0)
        {
          return  vResult;
        }
      }

      return  0;
    }
  }
}
