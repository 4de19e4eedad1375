/*
 * Holds a code location as the VM sends it (type tag, class ID, method ID, code index) and
 * resolves it on demand through the owning virtual machine. Every lookup starts from the declaring
 * type, so the method, line, source and name queries all fail when the class ID cannot be mapped
 * to a reference type.
 */
namespace Oracle.VsDevTools
{
  internal class JDWPLocation
  {
    private JDWPVirtualMachine m_virtualMachine;
    private JDWPTypeTag m_typeTag;
    private byte[] m_classID;
    private byte[] m_methodID;
    private long m_codeIndex;

    internal JDWPTypeTag TypeTag
    {
      get
      {
        return m_typeTag;
      }
    }

    internal byte[] ClassID
    {
      get
      {
        return m_classID;
      }
    }

    internal byte[] MethodID
    {
      get
      {
        return m_methodID;
      }
    }

    internal long CodeIndex
    {
      get
      {
        return m_codeIndex;
      }
    }

    internal JDWPLocation(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] classID, byte[] methodID,
      long codeIndex)
    {
      m_virtualMachine = virtualMachine;
      m_typeTag = typeTag;
      m_classID = classID;
      m_methodID = methodID;
      m_codeIndex = codeIndex;
    }

    internal bool GetDeclaringType(out JDWPRefType refType)
    {
      return m_virtualMachine.GetRefTypeFromID(m_typeTag, m_classID, out refType);
    }

    internal bool GetMethod(out JDWPMethod method)
    {
      bool bRet = false;

      method = null;

      JDWPRefType refType;

      // The method is searched only within the declaring type's method list, matched by ID.
      if (GetDeclaringType(out refType) && refType.GetMethodFromID(m_methodID, out method))
      {
        bRet = true;
      }

      return bRet;
    }

    internal bool GetLineNumber(out int lineNo)
    {
      bool bRet = false;

      // lineNo stays -1 when the method cannot be found; otherwise the method maps the code index
      // to a line.
      lineNo = -1;

      JDWPMethod method;

      if (GetMethod(out method))
      {
        bRet = method.FindLineNumberByCodeIndex(m_codeIndex, out lineNo);
      }

      return bRet;
    }

    internal bool GetSourceName(out string sourceName)
    {
      bool bRet = false;

      sourceName = string.Empty;

      JDWPRefType refType;

      if (GetDeclaringType(out refType))
      {
        bRet = refType.GetSourceName(out sourceName);
      }

      return bRet;
    }

    internal bool GetLocationString(out string strLocation)
    {
      bool bRet = false;

      strLocation = string.Empty;

      JDWPRefType refType;

      if (GetDeclaringType(out refType))
      {
        // The result is the declaring type's name taken from its signature, not a line or a
        // method.
        bRet = JDWPUtils.GetTypeNameFromSignature(refType.Signature, out strLocation);
      }

      return bRet;
    }
  }
}
