/*
 * Property browse object for package body nodes in the data view hierarchy. Both constructors feed
 * the base class, and the two-argument form passes null as the base browse object. It adds no
 * properties and reports the class name "Package Body".
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{

  class OracleProviderPackageBodyViewBrowseObject : OracleProviderViewBrowseObject
  {
    public OracleProviderPackageBodyViewBrowseObject(int itemId,
      IVsDataViewHierarchy hierarchy)
      : this(itemId, hierarchy, null)
    {
    }

    public OracleProviderPackageBodyViewBrowseObject(int itemId,
      IVsDataViewHierarchy hierarchy, object baseBrowseObject)
      : base(itemId, hierarchy, baseBrowseObject)
    {
    }

    protected override void InitializeProperties()
    {
    }

    public override string GetClassName()
    {
      return "Package Body";
    }
  }
}
