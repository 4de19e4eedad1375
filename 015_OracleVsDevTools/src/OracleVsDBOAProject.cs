/*
 * Automation object for the database project. It keeps OAProject's behavior except that
 * ConfigurationManager returns null, so automation clients get no configuration manager for this
 * project.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using EnvDTE80;
using Microsoft.VisualStudio.Project;
using Microsoft.VisualStudio.Project.Automation;

namespace Oracle.VsDevTools
{
    [ComVisible(true)]
    public class OracleVsDBOAProject : OAProject
    {
        public OracleVsDBOAProject(ProjectNode project)
            : base(project)
        {
        }

        public override EnvDTE.ConfigurationManager ConfigurationManager
        {
            get
            {
                return null;
            }
        }
    }
}
