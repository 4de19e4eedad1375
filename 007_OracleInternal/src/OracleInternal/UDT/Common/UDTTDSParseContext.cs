/*
 * Guards recursive type-descriptor parsing by tracking which descriptor offsets are open and how
 * deep the nesting is; each successful enter needs one matching exit.
 */
using System.Collections.Generic;

#nullable disable
namespace OracleInternal.UDT.Common
{
  internal class UDTTDSParseContext
  {
    private const int MAX_TYPE_NESTING_DEPTH = 1024;
    private HashSet<long> m_activeTypeDescriptorOffsets = new HashSet<long>();
    private int m_typeNestingDepth;

    internal bool EnterTypeDescriptor(long descriptorOffset)
    {
      // Refuses without changing any state once depth reaches 1024, or when this offset is already
      // open, which means the metadata refers back to itself.
      if (this.m_typeNestingDepth >= 1024 || !this.m_activeTypeDescriptorOffsets.Add(descriptorOffset))
        return false;
      ++this.m_typeNestingDepth;
      return true;
    }

    internal void ExitTypeDescriptor(long descriptorOffset)
    {
      this.m_activeTypeDescriptorOffsets.Remove(descriptorOffset);
      --this.m_typeNestingDepth;
    }
  }
}
