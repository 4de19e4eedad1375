using System;
using VSLangProj80;
using VSLangProj;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using System.ComponentModel;

namespace Microsoft.VisualStudio.Project
{
    /// <summary>
    /// Component editor that shows the project property pages when the edited component
    /// is a ProjectNodeProperties object.
    /// </summary>
    public class PropertiesEditorLauncher : ComponentEditor
    {
        private ServiceProvider serviceProvider;

        /// <summary>
        /// Constructs the component editor.
        /// </summary>
        /// <param name="serviceProvider">Service provider used to get the property page frame.</param>
        public PropertiesEditorLauncher(ServiceProvider serviceProvider)
        {
            // A null provider is rejected here so that EditComponent can call GetService without
            // its own null check.
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.serviceProvider = serviceProvider;
        }

        #region IComponentEditor Members

        public override bool EditComponent(ITypeDescriptorContext context, object component)
        {
            // Only call property pages if we are a ProjectNodeProperties object.
            if (component is ProjectNodeProperties)
            {
                // The property page frame is taken from the provider given at construction.
                IVsPropertyPageFrame frame = (IVsPropertyPageFrame)serviceProvider.GetService(typeof(SVsPropertyPageFrame));

                int result = frame.ShowFrame(Guid.Empty);
                if (ErrorHandler.Succeeded(result))
                {
                    return true;
                }

                // ReportError shows the failure. This line throws only if ReportError itself
                // fails; otherwise the method goes on to return false.
                ErrorHandler.ThrowOnFailure(frame.ReportError(result));
            }

            return false;
        }
        #endregion


    }
}
