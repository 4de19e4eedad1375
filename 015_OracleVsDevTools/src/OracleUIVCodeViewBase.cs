/*
 * Abstract document view that captions itself [CODE] and supplies an OracleVSGCodeView as its view
 * implementation. The context menu guid and id are exposed read-only from protected fields that
 * derived classes set.
 */
using System;

namespace Oracle.VsDevTools
{
    public abstract class OracleUIVCodeViewBase : OracleUIVDocViewBase
    {
        #region Constructors
        public OracleUIVCodeViewBase()
            : base()
        {
            this.ViewCaption = "[CODE]";
        }

        public OracleUIVCodeViewBase(OracleUILDocDataBase uilDocData)
            : base(uilDocData)
        {
            this.ViewCaption = "[CODE]";
        }
        #endregion

        #region Methods
        protected override OracleVSGDocViewBase CreateVSGDocView()
        {
            // The new code view receives this view, so it can reach the menu guid and id through
            // the public properties.
            OracleVSGCodeView vsgCodeView = new OracleVSGCodeView(this);
            return vsgCodeView;
        }
        #endregion

        #region Properties
        public Guid CtxMenuGuid
        {
            get
            {
                return this.m_ctxMenuGuid;
            }
        }

        public int CtxMenuId
        {
            get
            {
                return this.m_ctxMenuId;
            }
        }
        #endregion

        #region Overriden Methods
        protected override void OnInitCmdTarget()
        {
            this.OnInitCmdTarget(false);
        }
        #endregion

        #region Variables
        /// <summary>
        /// These stay Guid.Empty and 0 unless a derived class assigns them.
        /// </summary>
        protected Guid m_ctxMenuGuid;
        protected int  m_ctxMenuId;
        #endregion
    }
}
