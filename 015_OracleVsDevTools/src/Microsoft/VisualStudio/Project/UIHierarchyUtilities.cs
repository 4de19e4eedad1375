using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.VisualStudio.Shell;

namespace Microsoft.VisualStudio.Project
{
	/// <summary>
	/// Provides helper methods useful when working with the HIerarchy Window.
	/// </summary>
	public static class UIHierarchyUtilities
	{
		#region Methods
		/// <summary>
		/// Retrieves the <see cref="IVsUIHierarchyWindow"/> object for the specified persistence slot.
		/// </summary>
		/// <param name="serviceProvider">An IServiceProvider instance.</param>
		/// <param name="persistenceSlot">A GUID referring to a window's persistence slot.</param>
		/// <returns>An <see cref="IVsUIHierarchyWindow"/> instance.</returns>		
		public static IVsUIHierarchyWindow GetUIHierarchyWindow(IServiceProvider serviceProvider, Guid persistenceSlot)
		{
			if(serviceProvider == null)
			{
				throw new ArgumentNullException("serviceProvider");
			}

			// The UI shell service is required. Without it no tool window can be looked up.
			IVsUIShell shell = serviceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
			if(shell == null)
			{
				throw new InvalidOperationException();
			}

			object pvar = null;
			IVsWindowFrame frame = null;
			IVsUIHierarchyWindow uiHierarchyWindow = null;
			try
			{
				// Any failing HRESULT throws. The finally block still runs, but pvar is then still
				// null, so the exception propagates with nothing returned.
				ErrorHandler.ThrowOnFailure(shell.FindToolWindow(0, ref persistenceSlot, out frame));
				ErrorHandler.ThrowOnFailure(frame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out pvar));
			}
			finally
			{
				if(pvar != null)
				{
					// An explicit cast is used here, so a DocView that is not an
					// IVsUIHierarchyWindow throws InvalidCastException.
					uiHierarchyWindow = (IVsUIHierarchyWindow)pvar;
				}
			}

			// This returns null when the frame reports success but gives no DocView.
			return uiHierarchyWindow;
		}
		#endregion

	}
}
