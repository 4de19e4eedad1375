using OracleInternal.UDT.Common;

namespace OracleInternal.UDT.Types
{
  /// <summary>
  /// Base of the named types (objects and collections): a type the database knows by its
  /// schema-qualified name.
  /// </summary>
  internal abstract class UDTNamedType : UDTBasedType
  {
    protected UDTSQLName m_sqlName;

    protected UDTNamedType(UDTDbType typecode, UDTSQLName sqlName)
      : base(typecode)
    {
      m_sqlName = sqlName;
    }

    internal UDTSQLName SQLName
    {
      get { return m_sqlName; }
    }

    internal override string FullTypeName
    {
      get { return m_sqlName == null ? null : m_sqlName.FullName; }
    }

    internal override bool IsUDTType
    {
      get { return true; }
    }

    internal override bool IsXmlType
    {
      get { return false; }
    }

    internal override bool IsSupportedAttributeType
    {
      get { return true; }
    }
  }
}
