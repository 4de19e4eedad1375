using System;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  // Used in case of a Sequence.
  internal class OracleProviderSequenceViewBrowseObject : OracleProviderViewBrowseObject
  {
    /// <summary>
    /// Creates the browse object without a base browse object.
    /// </summary>
    public OracleProviderSequenceViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
    {
    }

    public OracleProviderSequenceViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) : base(itemId, hierarchy, baseBrowseObject)
    {
    }

    // Since we don't know view name, etc at this point - need to delay init until GetProperty().
    protected override void InitializeProperties()
    {
    }

    /// <summary>
    /// Class name shown for sequence nodes in the property grid.
    /// </summary>
    public override String GetClassName()
    {
      return "Sequence";
    }
  }
}
