using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Browse object provider for PluggableDB.
	/// </summary>
	internal class OracleProviderPluggableDBViewBrowseObjectProvider : OracleProviderViewBrowseObjectProvider
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public OracleProviderPluggableDBViewBrowseObjectProvider() : base()
		{
		}

		/// <summary>
		/// Creates instance of <see cref="OracleProviderPluggableDBViewBrowseObject"/>.
		/// </summary>
		/// <param name="itemId">Identifies the data view tree node that owns this browse object.</param>
		/// <param name="autoBrowseObj">Auto browse object.</param>
		/// <returns><see cref="OracleProviderPluggableDBViewBrowseObject"/>.</returns>
		public override object CreateBrowseObject(int itemId, object autoBrowseObj)
		{
			// The browse object is tied to this provider's Site, and the auto browse object is
			// passed through for wrapping.
			return new OracleProviderPluggableDBViewBrowseObject(itemId, this.Site, autoBrowseObj);
		}
	}
}
