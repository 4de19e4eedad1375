// Stand-in, continued: the members of the data connection dialog (IVsDataConnectionDialog) that the
// import-table wizard of the tools assembly calls: its source filter given as the DDEX 1.0 callback
// delegate, and loading and saving the user's last source and provider selections.
using System;

namespace Microsoft.VisualStudio.Data.Services
{
    public partial interface IVsDataConnectionDialog
    {
        /// <summary>True when the dialog's selections are to be kept for the next time.</summary>
        bool SaveSelection { get; set; }

        void AddSources(Microsoft.VisualStudio.Data.DataConnectionDialogFilterCallback filterCallback);

        void LoadProviderSelections();

        void LoadSourceSelection();

        void SaveProviderSelections();

        void SaveSourceSelection();
    }
}
