/*
 * Describes the PL/SQL UROWID type and finds, during initialization, the field that holds its
 * maximum length.
 */
using System;

namespace Oracle.VsDevTools
{
  internal class JDWPPlsqlURowidType : JDWPPlsqlType
  {
    private JDWPField m_maxLengthField;

    internal JDWPField MaxLengthField
    {
      get
      {
        return m_maxLengthField;
      }
    }

    private JDWPPlsqlURowidType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id,
      JDWPClassStatus status)
      : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/UROWID;", status,
        JDWPTypeEnum.UROWID)
    {
    }

    internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id,
      JDWPClassStatus status, out JDWPPlsqlURowidType type)
    {
      type = new JDWPPlsqlURowidType(virtualMachine, typeTag, id, status);

      // Returns false when base initialization fails or no field named _maxLength exists, but
      // still hands back the type.
      return type.Initialize();
    }

    protected override bool InitializeType()
    {
      bool bRet = false;

      if (base.InitializeType())
      {
        foreach (JDWPField field in m_lstFields)
        {
          // The name test ignores case, and the first match ends the search.
          if (field.Name.Equals("_maxLength", StringComparison.OrdinalIgnoreCase))
          {
            m_maxLengthField = field;
            bRet = true;
            break;
          }
        }
      }

      return bRet;
    }
  }
}
