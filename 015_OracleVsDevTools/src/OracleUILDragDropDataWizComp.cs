/*
 * Carries a connection id, a select command type, a select text and a component name prefix for a
 * drag-drop operation, and hands itself to the OracleVSGDragDropDataWizComp it creates.
 */
namespace Oracle.VsDevTools
{
internal sealed class OracleUILDragDropDataWizComp : OracleUILDragDropObjectBase
{
internal readonly string ConnId;
internal readonly int SelectCmdType;
internal readonly string SelectText;
internal readonly string ComponentNamePrefix;

// Constructs an instance.
internal OracleUILDragDropDataWizComp(string connId, int selectCmdType, string selectText, string componentNamePrefix)
{
    ConnId = connId;
    SelectCmdType = selectCmdType;
    SelectText = selectText;
    ComponentNamePrefix = componentNamePrefix;
}

/// <summary>
/// Passing this gives the created object access to the four readonly fields set in the constructor.
/// </summary>
protected override OracleVSGDragDropObjectBase CreateVSGDragDropObject()
{
    return new OracleVSGDragDropDataWizComp(this);
}
}

}
