/*
 * Builds a browse object for a user-defined type body for each requested item, handing it the item
 * ID, the provider's Site hierarchy and the automatic browse object.
 */
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2 {
	class OracleProviderUserDefinedTypeBodyViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider {
		public OracleProviderUserDefinedTypeBodyViewBrowseObjectProvider() { }

		public override object CreateBrowseObject( int itemId, object autoBrowseObj ) {
			return new OracleProviderUserDefinedTypeBodyViewBrowseObject( itemId, base.Site, autoBrowseObj );
		}
	}
}
