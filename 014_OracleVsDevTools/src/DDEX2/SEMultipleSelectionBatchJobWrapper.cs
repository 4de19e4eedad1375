/*
 * The same five batch job kinds in both namespaces, from DeleteJob (0) to
 * GenerateScriptToProjectJob (4).
 */
namespace Oracle.VsDevTools.DDEX2
	{
	internal enum OracleSEMultipleSelectionBatchJobType
		{
		DeleteJob,
		CompileJob,
		CompileDebugJob,
		GenerateScriptJob, 
		GenerateScriptToProjectJob
		}
	}

namespace Oracle.VsDevTools.DDEX
	{
	internal enum OracleSEMultipleSelectionBatchJobType
		{
		DeleteJob,
		CompileJob,
		CompileDebugJob,
		GenerateScriptJob,
		GenerateScriptToProjectJob
		}
	}
