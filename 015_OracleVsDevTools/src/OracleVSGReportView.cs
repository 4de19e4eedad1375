using System;
using System.Drawing;


namespace Oracle.VsDevTools
{
  //
  // Class OracleVSGReportView
  //
  internal class OracleVSGReportView : OracleVSGCodeViewBase
  {
    private OracleVSGCmd m_cmdCtxMenu;

    //
    // C'tor
    //
    public OracleVSGReportView(OracleUIVReportDoc uivReportDoc) :
      base(uivReportDoc)
    {
      OracleVSGCmdTarget cmdt = uivReportDoc.CmdTarget;
      // BeginUpdate and EndUpdate bracket the command setup, and EndUpdate runs even if a
      // CreateCmd call throws.
      cmdt.BeginUpdate(); try
      {
        // Context menu
        m_cmdCtxMenu = cmdt.CreateCmd(OracleEXTVs.CLSID_CTextViewCommandGroup, 102U);
        m_cmdCtxMenu.Execed += new OracleVSGCmdExecHandler(OnCmdCtxMenu);

        // Hide commands that do not apply to the report view.
        OracleVSGCmd cmdProperties = cmdt.CreateCmd(OracleEXTVs.CMDSETID_StandardCommandSet2K, 101U);
        cmdProperties.Hidden = true;
        cmdProperties = cmdt.CreateCmd(OracleRESSat.guidCmdSet, 66U);
        cmdProperties.Hidden = true;
        cmdProperties = cmdt.CreateCmd(OracleEXTVs.guidVSStd97, 255U);
        cmdProperties.Hidden = true;

      } finally { cmdt.EndUpdate(); } // try/finally
    } // c'tor

    private void OnCmdCtxMenu(object sender, OracleVSGCmdExecArgs args)
    {
      try
      {
        // Determine the position of the invoke point.
        Point pt = System.Drawing.Point.Empty;
        Object[] argsArr = args.Args;                              
        // The click position arrives as either two Int32 or two Int16 arguments. Anything else
        // leaves the point at Empty.
        if (argsArr != null && argsArr.Length >= 2)
        {
          Object arg0 = argsArr[0];
          Object arg1 = argsArr[1];
          if (arg0 is Int32 && arg1 is Int32)
          {
            pt.X = (Int32)arg0;
            pt.Y = (Int32)arg1;
          }
          else if (arg0 is Int16 && arg1 is Int16)
          {
            pt.X = (Int16)arg0;
            pt.Y = (Int16)arg1;
          }
        }

        // Show the object explorer context menu.
        OracleUIVReportDoc cdoc = UIVDocView as OracleUIVReportDoc;
        OracleUILGlobal.VSGPkg.ShowContextMenu(cdoc.CtxMenuGuid, cdoc.CtxMenuId, pt,
          UIVDocView.CmdTarget/*Object explorer uses the doc cookie to dispatch commands, hence
                              we do the same*/);
      } catch(Exception e) { OracleSVCDbg.WriteLine(e); }
    } // OnCmdCtxMenu
  } // class OracleVSGReportView
}
