/*
 * Provides the automation project object for a project node. Everything comes from the base except
 * the configuration manager.
 */
using System;
using EnvDTE80;
using EnvDTE;
using Microsoft.VisualStudio.Project;

using VSLangProj;
using Microsoft.VisualStudio.Project.Automation;

namespace Oracle.VsDevTools
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [CLSCompliant(false)]
    public class OracleVsDBOAProject : OAProject 
    {
        public OracleVsDBOAProject(ProjectNode project) :
            base(project)
        {
        }
        public override ConfigurationManager ConfigurationManager
        {
            get
            {
                // Automation clients always receive null for the configuration manager, so callers
                // must handle a missing one.
                return null;
            }
        }
    }
}
