/*
 * Builds a queue browse object for each requested item, handing it the item ID, the provider's
 * Site hierarchy and the automatic browse object.
 */
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2 {
	class OracleProviderQueueViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider {
		public OracleProviderQueueViewBrowseObjectProvider() { }

		public override object CreateBrowseObject( int itemId, object autoBrowseObj ) {
			return new OracleProviderQueueViewBrowseObject( itemId, base.Site, autoBrowseObj );
		}
	}
}
