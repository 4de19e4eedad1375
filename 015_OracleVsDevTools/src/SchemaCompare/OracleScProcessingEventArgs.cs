/*
 * Event payload that reports processing progress. It carries the current operation, a count of
 * items processed so far and an opaque caller-supplied object. All three values are set once by
 * the constructor and exposed only through getters.
 */
using System;
using System.Data.Common;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;


namespace Oracle.VsDevTools.SchemaCompare
{
    #region Class OracleScProcessingEventArgs

    internal class OracleScProcessingEventArgs : EventArgs
    {
        #region Private protected attributes

        /// <summary>
        /// The initializer value is always replaced, because the only constructor assigns this
        /// field.
        /// </summary>
        protected OracleScProcessingOperation m_vOperation = OracleScProcessingOperation.PopulateLeftModel;
        protected object m_vUserInfo;
        /// <summary>
        /// Unsigned count supplied by the event raiser; this class does not change it.
        /// </summary>
        protected uint m_vItemsProcessed;

        #endregion
        #region Public accessor methods

        public OracleScProcessingOperation Operation
        {
            get { return m_vOperation; }
        }

        public object UserInfo
        {
            get { return m_vUserInfo; }
        }

        public uint ItemsProcessed
        {
            get { return m_vItemsProcessed; }
        }

        #endregion

        #region Constructors

        public OracleScProcessingEventArgs(OracleScProcessingOperation operation, uint itemsProcessed, object userInfo)
        {
            m_vOperation = operation;
            m_vItemsProcessed = itemsProcessed;
            m_vUserInfo = userInfo;
        }

        #endregion
    }

    #endregion
}
