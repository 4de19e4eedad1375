/*
 * Opens a project file node's document in a Visual Studio editor window. The public Open and
 * OpenWithSpecific overloads all end in one private Open. That method checks the project and the
 * file, then asks IVsUIShellOpenDocument for the Open With dialog, a given editor or the best
 * standard editor. It then stores the document cookie on the node and shows or hides the frame.
 * One overload first looks the file up in the running document table so that an already loaded
 * document's data is reused, and it goes through the virtual Open so a subclass override decides
 * how the editor is opened. Methods return HRESULTs; COM failures caught as COMException are
 * returned instead of thrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.VisualStudio.Shell.Interop;


namespace Microsoft.VisualStudio.Project
{
	public class FileDocumentManager : DocumentManager
    {
		 #region ctor
		public FileDocumentManager(FileNode node) : base(node)
		{
		}
		#endregion

		#region overridden methods

		/// <summary>
		/// Opens an existing file (newFile and openWith both false) through the virtual overload,
		/// so a subclass override applies here too.
		/// </summary>
		public override int Open(ref Guid logicalView, System.IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
		{
			bool newFile = false;
			bool openWith = false;
			return this.Open(newFile, openWith, ref logicalView, docDataExisting, out windowFrame, windowFrameAction);
		}


        /// <summary>
        /// Goes straight to the private Open with the caller's editor and flags; a Guid.Empty
        /// editorType there still falls back to the best standard editor.
        /// </summary>
        public override int OpenWithSpecific(uint editorFlags, ref System.Guid editorType, string physicalView, ref Guid logicalView, System.IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
        {
            windowFrame = null;
            bool newFile = false, openWith = false;
            return Open(newFile, openWith, editorFlags, ref editorType, physicalView, ref logicalView, docDataExisting, out windowFrame,windowFrameAction);
        }


		/// <summary>
		/// Convenience entry that opens the default logical view and discards the resulting frame.
		/// </summary>
		public int Open(bool newFile, bool openWith, WindowFrameShowAction windowFrameAction)
		{
			Guid logicalView = Guid.Empty;
			IVsWindowFrame frame = null;
			return this.Open(newFile, openWith, logicalView, out frame, windowFrameAction);
		}

		public int Open(bool newFile, bool openWith, Guid logicalView, out IVsWindowFrame frame, WindowFrameShowAction windowFrameAction)
		{
			frame = null;
			IVsRunningDocumentTable rdt = Node.ProjectMgr.Site.GetService(typeof(SVsRunningDocumentTable)) as IVsRunningDocumentTable;
			if(rdt == null)
			{
				return VSConstants.E_FAIL;
			}
			// With no flags set, the lookup only finds the document and hands back its doc data.
			_VSRDTFLAGS flags = 0;


			uint itemid;
			IntPtr docData = IntPtr.Zero;
			IVsHierarchy ownerHierarchy;
			uint ownerItemId;

			string fullPath = GetFullPathForDocument();


			int returnValue = 0;
			try
			{
				// If the file is already in the running document table, docData points to its doc
				// data and is passed on, so the new view shares it; otherwise it stays IntPtr.Zero
				// and the editor loads the file.
				ErrorHandler.ThrowOnFailure(rdt.FindAndLockDocument((uint)flags, fullPath, out ownerHierarchy, out itemid, out docData, out ownerItemId));
				// open file in one of the standard logview if one was not specified
				ErrorHandler.ThrowOnFailure(this.Open(newFile, openWith, ref logicalView, docData, out frame, windowFrameAction));
			}
			catch(COMException e)
			{
				Trace.WriteLine("Exception :" + e.Message);
				// The HRESULT of the failing call becomes the return value, so callers see the
				// same code they would have got from the call itself.
				returnValue = e.ErrorCode;
			}
			finally
			{
				if(docData != IntPtr.Zero)
				{
					// The doc data pointer from FindAndLockDocument carries a COM reference;
					// releasing it in finally keeps the count balanced on both success and
					// failure.
					Marshal.Release(docData);
				}
			}

			return returnValue;

		}


        /// <summary>
        /// Virtual hook that supplies "no specific editor" (empty editorType, null physical view,
        /// flags 0), which the private Open turns into an Open With or best-standard-editor
        /// request.
        /// </summary>
        public virtual int Open(bool newFile, bool openWith, ref Guid logicalView, System.IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
		{
			windowFrame = null;

            Guid editorType = Guid.Empty;
            string physicalView = null;


			return this.Open( newFile,  openWith, 0, ref editorType, physicalView, ref logicalView, docDataExisting, out windowFrame, windowFrameAction);
		}


        /// <summary>
        /// This is the function that really opens a View (be it Primary or Designer)
        /// Use the rDataExisting doc data to initialize the editor rather than the file
        /// </summary>
        /// <param name="openWith">Will be true if we are calling OpenWith</param>
        /// <param name="logicalView">LOGVIEWID of the view to open</param>
        /// <param name="docDataExisting">IUnknown of the doc data to initialize the view with</param>
        /// <param name="windowFrame">out param to get windowframe back</param>
		private int Open(bool newFile, bool openWith, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, System.IntPtr docDataExisting, out IVsWindowFrame windowFrame, WindowFrameShowAction windowFrameAction)
		{
			windowFrame = null;

			// A missing node or a closed project ends with E_FAIL before any service is requested.
			if(Node == null || Node.ProjectMgr == null || Node.ProjectMgr.IsClosed)
			{
				return VSConstants.E_FAIL;
			}
			int returnValue = 0;
			string Caption = this.GetOwnerCaption();
			string fullPath = GetFullPathForDocument();

            if (!((FileNode)Node).IsFileOnDisk(true))
			{
				//this file does not exist in the expected location. Update the project to show the right icon.
				this.Node.OnInvalidateItems(this.Node.Parent);
				// A missing file is not treated as an error: the item is invalidated so its icon
				// is refreshed, and S_FALSE reports that nothing was opened.
				return VSConstants.S_FALSE;
			}

			IVsUIShellOpenDocument openDoc = Node.ProjectMgr.Site.GetService(typeof(SVsUIShellOpenDocument)) as IVsUIShellOpenDocument;
			Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp = Node.ProjectMgr.Site.GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)) as Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

			try
			{
                Node.ProjectMgr.OnOpenItem(fullPath);
                int hr = VSConstants.E_FAIL;
                if (openWith)
                {
                    hr = openDoc.OpenStandardEditor(
                        (uint)__VSOSEFLAGS.OSE_UseOpenWithDialog,
                        fullPath,
                        ref logicalView,
                        Caption,
                        (IVsUIHierarchy)Node.ProjectMgr,
                        Node.ID,
                        docDataExisting,
                        psp,
                        out windowFrame);

                }
                else
                {

                    __VSOSEFLAGS openFlags =0;
                    if(newFile)
                    {
                        openFlags |= __VSOSEFLAGS.OSE_OpenAsNewFile;
                    }

                    // openFlags, including OSE_OpenAsNewFile, reach only OpenStandardEditor; the
                    // specific-editor call takes editorFlags exactly as the caller gave them.
                    if (editorType != Guid.Empty)//open as a specified type
                    {
                        hr = openDoc.OpenSpecificEditor(editorFlags, fullPath, ref editorType, physicalView, ref logicalView, Caption, (IVsUIHierarchy)Node.ProjectMgr, Node.ID, docDataExisting, psp, out windowFrame);
                    }
                    else//open with the default type
                    {
                        openFlags |= __VSOSEFLAGS.OSE_ChooseBestStdEditor;
						hr = openDoc.OpenStandardEditor((uint)openFlags, fullPath, ref logicalView, Caption, (IVsUIHierarchy)Node.ProjectMgr, Node.ID, docDataExisting, psp, out windowFrame);
                    }
                }
                // S_FALSE and OLE_E_PROMPTSAVECANCELLED are let through without throwing; the
                // frame is then handled only if one came back, and the method still returns 0.
                if ((hr != VSConstants.S_OK) && (hr != VSConstants.S_FALSE) && (hr != VSConstants.OLE_E_PROMPTSAVECANCELLED))
                {
                    ErrorHandler.ThrowOnFailure(hr);
                }


				if(windowFrame != null)
				{
					object pvar;

                    if (newFile)
					{
                        

                        ErrorHandler.ThrowOnFailure(windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out pvar));
                        IVsPersistDocData persistFile = (IVsPersistDocData)pvar;
                        // A new file opens untitled, so its doc data is given the node's path as
                        // the name it will be saved under.
                        ErrorHandler.ThrowOnFailure(persistFile.SetUntitledDocPath(fullPath));

					}

                    //Associate window with project and hierarchy. This will enable us to reuse the same window.
                    //NOTE: Any other actions on the hierarchy or windows will not be able to set the association.

                    // get the doc cookie
                    pvar = null;
                    ErrorHandler.ThrowOnFailure(windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocCookie, out pvar));
                    // The cookie comes back as a boxed int, so it must be unboxed to int before
                    // converting to uint; a direct (uint) unbox would throw InvalidCastException.
                    Node.DocCookie = (uint)(int)pvar;

                    // Any other show action leaves the frame as the shell created it.
                    if (windowFrameAction == WindowFrameShowAction.Show)
                    {
                        ErrorHandler.ThrowOnFailure(windowFrame.Show());
                    }
                    else if (windowFrameAction == WindowFrameShowAction.ShowNoActivate)
                    {
                        ErrorHandler.ThrowOnFailure(windowFrame.ShowNoActivate());
                    }
                    else if (windowFrameAction == WindowFrameShowAction.Hide)
                    {
                        ErrorHandler.ThrowOnFailure(windowFrame.Hide());
                    }

				}
			}
			catch(System.Runtime.InteropServices.COMException e)
			{
				Trace.WriteLine("Exception e:" + e.Message);
				returnValue = e.ErrorCode;
				// A frame created before the failure is closed so no half-set-up window remains.
				DocumentManager.CloseWindowFrame(ref windowFrame);
			}

			return returnValue;

		}
		#endregion
    }

}
