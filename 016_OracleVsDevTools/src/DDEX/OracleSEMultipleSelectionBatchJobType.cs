/*
 * Batch job kinds for multiple selection, numbered from DeleteJob 0 to GenerateScriptToProjectJob
 * 4.
 */
namespace Oracle.VsDevTools.DDEX
{
    internal enum OracleSEMultipleSelectionBatchJobType
    {
        DeleteJob = 0,
        CompileJob = 1,
        CompileDebugJob = 2,
        GenerateScriptJob = 3,
        GenerateScriptToProjectJob = 4
    }
}
