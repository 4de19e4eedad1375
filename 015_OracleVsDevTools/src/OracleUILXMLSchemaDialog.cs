/*
 * Backs the dialog that registers a new XML schema on a connection. The view dialog sets the file
 * name, schema URL and the local and binary flags through the properties, then calls
 * CreateXMLSchema to register or DisplayPreviewSqlDialog to show the SQL. The constructor proposes
 * a numbered URL that no existing schema on the connection uses. Registering and previewing both
 * copy the current URL and flags into one shared XMLSchema object first, so the latest user values
 * apply; results go to the output pane, and errors go to message boxes and the activity log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Oracle.Management.Omo;
using System.Windows.Forms;
using System.Text;

namespace Oracle.VsDevTools
{    
    internal sealed class OracleUILXMLSchemaDialog : OracleUILDialogBase
    {
        #region Instance management

        // Constructor
        internal OracleUILXMLSchemaDialog(OracleUILConnCtx connCtx)
        {
            OracleSVCDbg.EnterFxn();

            try
            {
                m_connCtx = connCtx;
                m_XMLSchema = null;
                m_fileName = null;
                m_schemaUrl = null;
                m_bIsLocalXmlSchema = false;
                m_bIsRegisterBinary = false;
                // The schema object is bound to the connection's schema before any values are
                // copied into it.
                m_XMLSchema = new XMLSchema(m_connCtx.OmoSchema);
                
                // Depends on m_connCtx, which is assigned above.
                m_schemaUrl = GetUniqueXMLSchemaName();
                // The view is created last and receives this object, whose fields are all set by
                // then.
                m_uivXMLSchemaDlg = new OracleUIVXMLSchemaDialog(this);
                UIVDialog = m_uivXMLSchemaDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        #endregion Instance management


        #region Instance Properties

        internal XMLSchema XMLSchema
        {
            get
            {
                // Recreated on demand if the field has been cleared.
                if (m_XMLSchema == null)
                {
                    m_XMLSchema = new XMLSchema(m_connCtx.OmoSchema);
                }
                return (m_XMLSchema);
            }
        }

        internal string FileName
        {
            get
            {
                return (m_fileName);
            }
            set
            {
                m_fileName = value;
            }
        }

        internal string SchemaURL
        {
            get
            {
                return (m_schemaUrl);
            }
            set
            {
                m_schemaUrl = value;
            }
        }

        internal bool IsLocalXmlSchema
        {
            get
            {
                return (m_bIsLocalXmlSchema);
            }
            set
            {
                m_bIsLocalXmlSchema = value;
            }
        }

        internal bool IsRegisterBinary
        {
            get
            {
                return (m_bIsRegisterBinary);
            }
            set
            {
                m_bIsRegisterBinary = value;
            }
        }

        #endregion Instance Properties


        #region Instance helpers

        // get the unique valid XML Schema URL 
        internal string GetUniqueXMLSchemaName()
        {
            // Collects the URLs of the connection's existing XML schemas.
            IEnumerable schemaUrls = m_connCtx.GetXMLSchemas(false).GetColumnValues(null, DataColumnMapping.XMLSchemaURL);            
            bool isUnique = false;
            string ret = String.Empty;
            
            // Candidates are numbered from 1 and the first one not in use is returned; if numbers
            // 1 and 2 are taken, number 3 is chosen. The comparison is case-sensitive, so a URL
            // differing only in case counts as distinct.
            for (int i = 1; i <= Int32.MaxValue && !isUnique; i++)
            {
                ret = "http://www.company.com/XMLSchema" + i + ".xsd";
                isUnique = true;
                foreach (string schemaUrl in schemaUrls)
                {
                    if (String.Compare(schemaUrl, ret) == 0)
                    {
                        isUnique = false;
                        break;
                    }
                }
            }

            if (isUnique)
            {
                return ret;
            }

            // This case should have never happened
            return String.Empty;
        }

        /// <summary>
        /// Registers the schema from m_fileName and then initializes it if needed and refreshes it,
        /// returning true. On an OmoException it reports the failure to the output pane and the
        /// activity log, shows a message box, and returns false; other exception types are not
        /// caught here.
        /// </summary>
        internal bool CreateXMLSchema()
        {
            m_XMLSchema.URL = m_schemaUrl;
            m_XMLSchema.IsLocal = m_bIsLocalXmlSchema;
            m_XMLSchema.IsBinary = m_bIsRegisterBinary;
            
            // Used only to label the output header, as owner schema followed by the URL.
            string tableName = m_connCtx.OwnerSchemaName + "." + m_XMLSchema.URL;
            
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader
                                (
                                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                              OracleSVCRes.GetString(OracleRESStr.NodeTypeXmlSchema),
                                              tableName)
                                 );

                m_XMLSchema.Register(m_fileName, OracleUILConn.AppendSchemaName);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                // Initialize is called only if the schema is not initialized yet; Refresh follows
                // in either case.
                if (!m_XMLSchema.IsInitialized)
                {
                    m_XMLSchema.Initialize();
                } 
                m_XMLSchema.Refresh();

                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return true;
            }
            catch (OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILXMLSchemaDialog.CreateXMLSchema",
                                        "Exception when creating XML Schema", 0, e);
                string message = String.Empty;;
                // An invalid file gets a resource message; any other error shows the exception
                // text in both the output pane and the message box.
                if (e.ErrorCode == OracleOmoErrors.INVALID_FILE)
                {
                    message = OracleSVCRes.GetString(OracleRESStr.MsgInvalidXsdFile);
                }
                else
                {
                    message = e.Message;
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                }
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewXMLSchema),
                                              message,
                                              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        #endregion Instance helpers


        #region OracleUILDialogBase implementation

        protected override void PreRun()
        {
        }

        /// <summary>
        /// Marks the dialog cancelled when the view did not close with OK; the result argument is
        /// not consulted.
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            if (UIVDialog.DialogResult != DialogResult.OK)
            {
                SetCancelled(true);
            }
        }

        #endregion OracleUILDialogBase implementation

        /// <summary>
        /// Builds the registration SQL from the current values and shows it in a preview dialog.
        /// Newlines become CRLF pairs, so "a\nb" is displayed as "a\r\nb". An invalid file also
        /// gets a message box; every other failure is only written to the activity log.
        /// </summary>
        internal void DisplayPreviewSqlDialog()
        {
            StringBuilder sb = null;
            try
            {
                m_XMLSchema.URL = m_schemaUrl;
                m_XMLSchema.IsLocal = m_bIsLocalXmlSchema;
                m_XMLSchema.IsBinary = m_bIsRegisterBinary;                
                sb = new StringBuilder(1024);
                sb.Append(((string)m_XMLSchema.GetRegisterSQL(OracleUILConn.AppendSchemaName)).Replace("\n", "\r\n"));
                OracleUILPreviewSqlDialog dlg = new OracleUILPreviewSqlDialog(sb);
                dlg.Run();
            }
            catch (OmoException e)
            {
                if (e.ErrorCode == OracleOmoErrors.INVALID_FILE)
                {                    
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewXMLSchema),
                                              OracleSVCRes.GetString(OracleRESStr.MsgInvalidXsdFile),
                                              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);                    
                }
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILXMLSchemaDialog.DisplayPreviewSqlDialog",
                                       String.Format("Exception when displaying preview sql dialog for XML Schema: {0}", m_XMLSchema.Name),
                                       0, e);
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILXMLSchemaDialog.DisplayPreviewSqlDialog",
                                       String.Format("Exception when displaying preview sql dialog for XML Schema: {0}", m_XMLSchema.Name),
                                       0, e);
            }            
        }

        #region Instance variables

        private OracleUILConnCtx m_connCtx;
        private XMLSchema m_XMLSchema;
        private String m_fileName;                
        private String m_schemaUrl;
        private bool m_bIsLocalXmlSchema;
        private bool m_bIsRegisterBinary;
        /// <summary>
        /// View dialog for this object; the same instance is stored in UIVDialog, which PostRun
        /// reads.
        /// </summary>
        private OracleUIVXMLSchemaDialog m_uivXMLSchemaDlg;
        
        #endregion Instance variables        
    }

}
