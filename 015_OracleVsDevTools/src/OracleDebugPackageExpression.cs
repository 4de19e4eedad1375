/*
 * Represents a debugger expression that names a PL/SQL package. It keeps the package spec and body
 * reference types, and builds a package property from the expression text and both types when one
 * is requested.
 */
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
	internal class OracleDebugPackageExpression : OracleDebugExpression
	{
		// Pkg Spec
		JDWPRefType m_pkgSpec;

		// Pkg Body
		JDWPRefType m_pkgBody;

		internal OracleDebugPackageExpression(
			string strExpr,
			OracleDebugStackFrame stackFrame,
			JDWPRefType pkgSpec,
			JDWPRefType pkgBody)
			: base(strExpr, stackFrame, null)
		{
			m_pkgSpec = pkgSpec;
			m_pkgBody = pkgBody;
		}

		internal override OracleDebugProperty GetDebugPropertyObject()
		{
			return new OracleDebugPackageProperty(
				m_strExpression,
				m_pkgSpec,
				m_pkgBody,
				PackageComponent.Package
			);
		}
	}
}
