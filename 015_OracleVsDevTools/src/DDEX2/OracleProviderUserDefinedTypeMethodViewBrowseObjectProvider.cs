using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Browse object provider for View.
	/// </summary>
	internal class OracleProviderUserDefinedTypeMethodViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public OracleProviderUserDefinedTypeMethodViewBrowseObjectProvider() : base()
		{
		}

		/// <summary>
		/// Creates instance of <see cref="OracleProviderUserDefinedTypeMethodViewBrowseObject"/>.
		/// </summary>
		/// <param name="itemId">Identifies the data view tree node that owns this browse object.</param>
		/// <param name="autoBrowseObj">Auto browse object.</param>
		/// <returns><see cref="OracleProviderUserDefinedTypeMethodViewBrowseObject"/>.</returns>
		public override object CreateBrowseObject(int itemId, object autoBrowseObj)
		{
			// The browse object is tied to this provider's Site, and the auto browse object is
			// passed through for wrapping.
			return new OracleProviderUserDefinedTypeMethodViewBrowseObject(itemId, this.Site, autoBrowseObj);
		}
	}
}
