/*
 * Picks a dependency resolver for a work-item type. Views, packages, package bodies, procedures
 * and functions get a database-backed resolver on the given connection. Every other type gets the
 * base resolver, which links nothing. Each call creates a new resolver with its own empty
 * dependency cache.
 */
using System.Data.Common;
using Microsoft.VisualStudio.Shell;
using Microsoft.Win32;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScDependencyResolverBuilder
    {
        public OracleScDependencyResolverBuilder()
        {
        }

        public static OracleScDependencyResolver GetDependencyResolver(OracleScUpdateScriptWorkItemType wit, OracleUILConn dc)
        {
            OracleScDependencyResolver resolver = null;
            switch (wit)
            {
                case OracleScUpdateScriptWorkItemType.RelationalView:
                case OracleScUpdateScriptWorkItemType.PackageBody:
                case OracleScUpdateScriptWorkItemType.Procedure:
                case OracleScUpdateScriptWorkItemType.Function:
                case OracleScUpdateScriptWorkItemType.Package:
                    resolver = new OracleScDBDependencyResolver(dc);
                    break;
                default:
                    resolver = new OracleScDependencyResolver();
                    break;
            }
            return resolver;
        }
    }
}
