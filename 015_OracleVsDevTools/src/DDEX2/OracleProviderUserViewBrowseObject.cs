/*
 * Supplies the browse object for a user node in a data view hierarchy, with the class name "User"
 * and no properties of its own.
 */
using System.Windows;
using Microsoft.VisualStudio.PlatformUI;

namespace Oracle.VsDevTools.DDEX2 {
	class OracleProviderUserViewBrowseObject : OracleProviderViewBrowseObject {
		public OracleProviderUserViewBrowseObject( int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy hierarchy ) : this( itemId, hierarchy, null ) { }
		public OracleProviderUserViewBrowseObject( int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy hierarchy, object baseBrowseObject ) : base( itemId, hierarchy, baseBrowseObject ) { }

		/// <summary>
		/// The empty body does not call the base InitializeProperties, so that logic is skipped for
		/// users.
		/// </summary>
		protected override void InitializeProperties() {
		}

		public override string GetClassName() {
			return "User";
		}
	}
}
