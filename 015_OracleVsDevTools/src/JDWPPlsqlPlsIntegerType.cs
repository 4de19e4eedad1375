/*
 * Describes the PL/SQL PLS_INTEGER type, whose class carries fields for its minimum and maximum
 * values. Create builds the type and runs initialization, which finds both fields by name.
 */
using System;

namespace Oracle.VsDevTools
{
  internal class JDWPPlsqlPlsIntegerType : JDWPPlsqlType
  {
    private JDWPField m_minValueField;
    private JDWPField m_maxValueField;

    internal JDWPField MinValueField
    {
      get
      {
        return m_minValueField;
      }
    }

    internal JDWPField MaxValueField
    {
      get
      {
        return m_maxValueField;
      }
    }

    private JDWPPlsqlPlsIntegerType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id,
      JDWPClassStatus status)
      : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/PLS_INTEGER;", status,
        JDWPTypeEnum.PLSINTEGER)
    {
    }

    internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id,
      JDWPClassStatus status, out JDWPPlsqlPlsIntegerType type)
    {
      // type is assigned even when initialization fails, so callers must check the returned flag
      // before using it.
      type = new JDWPPlsqlPlsIntegerType(virtualMachine, typeTag, id, status);

      return type.Initialize();
    }

    protected override bool InitializeType()
    {
      bool bRet = false;

      if (base.InitializeType())
      {
        // Names are matched ignoring case. The loop stops as soon as both fields are found, and it
        // reports failure if either one is missing from the field list.
        foreach (JDWPField field in m_lstFields)
        {
          if (field.Name.Equals("_minValue", StringComparison.OrdinalIgnoreCase))
          {
            m_minValueField = field;
          }
          else if (field.Name.Equals("_maxValue", StringComparison.OrdinalIgnoreCase))
          {
            m_maxValueField = field;
          }

          if (m_minValueField != null && m_maxValueField != null)
          {
            bRet = true;
            break;
          }
        }
      }

      return bRet;
    }
  }
}
