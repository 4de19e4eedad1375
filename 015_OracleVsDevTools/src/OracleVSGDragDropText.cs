/*
 * Supplies the text of a text drag-drop source to a Windows Forms data object, keeping the same
 * source both in the base class and in a field that AddToDataObject reads.
 */
using System.Windows.Forms;
using EDForms = System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal sealed class OracleVSGDragDropText : OracleVSGDragDropObjectBase
    {
        internal readonly OracleUILDragDropText  UILDragDropText;

        internal OracleVSGDragDropText(OracleUILDragDropText uil)  :
            base(uil)
        {
            UILDragDropText = uil;
        }

        //---------------------------------- AddToDataObject ---------------------------------
        internal override void AddToDataObject(IDataObject dataObject)
        {
            OracleSVCDbg.Assert(dataObject != null, "dataObject cannot be null");

            // Uses the one-argument SetData, so no format name is given and the format follows
            // from the value's type.
            dataObject.SetData(UILDragDropText.Text);
        }

    }

}
