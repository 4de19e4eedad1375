/*
 * Carries one error from the data adapter wizard: the command id it concerns, one of the ErrorId_
 * codes below, and its message text. All three fields are read-only and are set once by the
 * constructor.
 */
namespace Oracle.VsDevTools
{
    internal class OracleUILDataAdapterWizardError
    {
        internal const int ErrorId_UnexpectedError = 0;
        internal const int ErrorId_MeltalinCommandError = 1;
        internal const int ErrorId_MeltalinParameterError = 2;
        internal const int ErrorId_AutoGenError = 3;
        internal const int ErrorId_DeriveParametersError = 4;
        internal const int ErrorId_NoSpSelected = 5;

        internal readonly int CmdId;
        internal readonly int ErrorId;
        internal readonly string ErrorText;

        internal OracleUILDataAdapterWizardError(int cmdId, int errorId, string errorText)
        {
            CmdId = cmdId;
            ErrorId = errorId;
            ErrorText = errorText;
        }
    }
}
