/*
 * Common base for the provider's browse object providers; it adds nothing to
 * DataViewBrowseObjectProvider, and the subclasses shown override CreateBrowseObject.
 */
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using sd = System.Diagnostics;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2 {
	class OracleProviderViewBrowseObjectProvider : DataViewBrowseObjectProvider {
		public OracleProviderViewBrowseObjectProvider() { }
	}
}
