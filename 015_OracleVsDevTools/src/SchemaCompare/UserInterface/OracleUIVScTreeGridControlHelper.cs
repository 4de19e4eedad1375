/*
 * Two small holders: ScCWTextMargin keeps start and end line and column numbers, all starting at
 * zero, and TokenNodeInfo keeps a token's text and line number, with a settable NextNodeId that
 * starts at -1 until set.
 */
using System.Windows.Forms;
using Oracle.VsDevTools.SchemaCompare;
using Oracle.VsDevTools.SchemaCompare.UI;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  internal class ScCWTextMargin
  {
    internal int StartLineNo { get; set; }

    internal int StartColumnNo { get; set; }

    internal int EndLineNo { get; set; }

    internal int EndColumnNo { get; set; }

    internal ScCWTextMargin()
    {
      StartLineNo = 0;
      StartColumnNo = 0;
      EndColumnNo = 0;
      EndLineNo = 0;
    }
  }

  internal class TokenNodeInfo
  {
    internal string Content { get; private set; }
    internal int NextNodeId { get; set; }
    internal int LineNo { get; private set; }

    internal TokenNodeInfo(string data, int lnNo)
    {
      NextNodeId = -1;
      LineNo = lnNo;
      Content = data;
    }
  }
}
