/*
 * Registers two Server Explorer commands for an XML schema node, delete and a query launch, and
 * implements the drop steps for that node. OnPreDropData finds the schema through the node's
 * InternalObjectName property, returns it through an out parameter, and returns the outcome of the
 * user prompt. OnDropData receives an OmoObject, issues the drop unless only cleanup is requested,
 * and then hands over to the base class's drop handling.
 */
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;
using Oracle.Management.Omo;
namespace Oracle.VsDevTools.DDEX
{
    #region OracleXMLSchemaCommandHandler Class

    /// <summary>
    /// A specialized DDEX command handler for the treeNode type of "XMLSCHEMAREGNODE".
    /// </summary>
    internal class OracleXMLSchemaCommandHandler : OracleBaseCommandHandler
    {


        #region Overidden Methods...
        /// <summary>
        /// Initializes the command handler for the deletion of a
        /// XMLSchema.
        /// </summary>
        protected override void InitializeCommands()
        {
            OracleVSGCmd vCmd;

            //
            // Add support for dropping of XMLSchema
            //
            vCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17); //EXTVsConstants.cmdidDelete = 17
            // Both commands are registered on, visible and enabled up front, and nothing in this
            // handler changes those flags later.
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnDrop);
            // The key uses the same GUID and id the command was built with, so an incoming delete
            // command resolves to the OnDrop handler.
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleEXTVs.guidVSStd97, 17), vCmd);


            //
            // Add support for query command
            //
            vCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54);
            vCmd.On = true;
            vCmd.Hidden = false;
            vCmd.Enabled = true;
            vCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            // The query command is keyed the same way, by the command set GUID and id it was
            // created with.
            m_vCommands.Add(new Microsoft.VisualStudio.Data.OleCommand(OracleRESSat.guidCmdSet, 54), vCmd);




        }

        /// <summary>
        /// Delete the XMLSchema.
        /// </summary>
        protected override bool OnPreDropData(
            string objectName,
            string schemaName,
            string nodeName,
            int itemId,
            string objTypename,
            OracleUILConnCtx connCtx,
            out OmoObject omoObject,
            out bool bCanForceDrop)
        {
            omoObject = null;
            // bCanForceDrop is always false here, so an XML schema is never offered a forced drop
            // by this handler.
            bCanForceDrop = false;
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // The schema is looked up by the node's InternalObjectName property, not by
            // objectName; the as cast yields null when that property is not a string.
            string xmlSchemaUrl = DataViewHierarchyAccessor.GetObjectProperty(itemId, "InternalObjectName") as string;
            omoObject = connCtx.GetXMLSchema(xmlSchemaUrl, schemaName);
			// The prompt's result becomes this method's result, with omoObject already set for the
			// caller.
			return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.XMLSchema, false);
        }


        /// <summary>
        /// Delete the XMLSchema.
        /// </summary>
        protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            // With no object there is nothing to drop, and the base cleanup is skipped as well.
            if (omoObject == null)
                return;
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            XMLSchema target = omoObject as XMLSchema;

            //check whether just do the cleanup tasks
            if (!justDoTheCleanUp)
            {
                target.Initialize();

                // The drop statement is echoed to the output pane before Delete runs, so it is
                // shown even if the delete throws.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(target.GetDropSQL(OracleUILConn.AppendSchemaName));
				// Nested elements are removed together with the schema.
				target.Delete(XMLSchemaDeleteOption.IncludingNestedElements);
            }

            target = null;
            // Base cleanup runs in both modes, after any actual delete.
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }

        #endregion
    }
    #endregion OracleXMLSchemaCommandHandler Class    
}
