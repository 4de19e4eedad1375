using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.UDT.Common;

namespace OracleInternal.UDT.Types
{
  /// <summary>
  /// Base of the collection types (VARRAY and nested table): every element has the element type,
  /// and an application value maps to the custom type registered for the collection.
  /// </summary>
  internal abstract class UDTCollectionType : UDTNamedType
  {
    protected UDTBasedType m_elementType;

    protected Type m_customType;

    protected UDTCollectionType(UDTSQLName sqlName, UDTBasedType elementType)
      : base(UDTDbType.Array, sqlName)
    {
      m_elementType = elementType;
    }

    internal UDTBasedType ElementType
    {
      get { return m_elementType; }
    }

    internal override bool MightHasResource
    {
      get { return m_elementType.MightHasResource; }
    }

    /// <summary>
    /// The .NET type the application maps this collection to.
    /// </summary>
    internal Type GetCustomType(OracleConnection conn)
    {
      return m_customType;
    }

    internal bool IsNullCustomValue(OracleConnection conn, int attrIndex, object value)
    {
      return IsNullCustomValue(conn, attrIndex, value, null);
    }

    /// <summary>
    /// One custom instance per array element, in order; a null element (by value or by its
    /// status) gives a null entry.
    /// </summary>
    internal IUDTCustomInst[] PopulateElements(OracleConnection conn, Array elements, OracleUdtStatus[] elementStatusArray)
    {
      IUDTCustomInst[] result = new IUDTCustomInst[elements.Length];
      for (int i = 0; i < elements.Length; i++)
      {
        result[i] = m_elementType.CreateAttrInstance(conn, i, elements.GetValue(i), elementStatusArray);
      }
      return result;
    }
  }
}
