/*
 * Sorts property descriptors by descending Priority, using one shared instance; the protected
 * constructor keeps code outside subclasses from creating others.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
  class  OracleScPropertyDescriptorPriorityComparer : IComparer<IOracleScObjectGenericPropertyDescriptor>
  {
    public static readonly OracleScPropertyDescriptorPriorityComparer s_vInstance =  new OracleScPropertyDescriptorPriorityComparer();
    protected OracleScPropertyDescriptorPriorityComparer() { }

    public int Compare(IOracleScObjectGenericPropertyDescriptor x, IOracleScObjectGenericPropertyDescriptor y)
    {
      // For x priority 5 and y priority 2 this gives -3, so x sorts first.
      return  y.Priority - x.Priority;
    }
  }
}
