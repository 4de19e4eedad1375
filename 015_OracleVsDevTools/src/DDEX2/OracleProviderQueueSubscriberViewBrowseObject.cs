/*
 * Supplies the browse object for a queue subscriber node in a data view hierarchy, with the class
 * name "Queue Subscriber" and no properties of its own.
 */
using System;
using System.Collections;
using System.Windows;
using Microsoft.VisualStudio.PlatformUI;

namespace Oracle.VsDevTools.DDEX2 {
	class OracleProviderQueueSubscriberViewBrowseObject : OracleProviderViewBrowseObject {
		/// <summary>
		/// The two-argument form passes null as the base browse object.
		/// </summary>
		public OracleProviderQueueSubscriberViewBrowseObject( int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy hierarchy ) : this( itemId, hierarchy, null ) { }
		public OracleProviderQueueSubscriberViewBrowseObject( int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy hierarchy, Object baseBrowseObject ) : base( itemId, hierarchy, baseBrowseObject ) { }

		/// <summary>
		/// The empty body does not call the base InitializeProperties, so that logic is skipped for
		/// this type.
		/// </summary>
		protected override void InitializeProperties() {

		}

		public override string GetClassName() {
			return "Queue Subscriber";
		}
	}
}
