/*
 * Handles XML schema nodes in the data view hierarchy. It wires a drop command and a launch-query
 * command to their handlers, then carries out a drop in two steps. The pre-drop step turns the
 * node into a server XML schema object and asks the user to confirm. The drop step deletes that
 * schema with cascade unless only cleanup is requested, and then passes the remaining work to the
 * base handler.
 */
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    internal class OracleXMLSchemaCommandHandler : OracleBaseCommandHandler
    {
        public OracleXMLSchemaCommandHandler()
        {
        }

        protected override void InitializeCommands()
        {
            OracleVSGCmd cmd = null;


            // Each command is created on, visible and enabled, and is stored in m_vCommands under
            // the same guid and id it was created with, so a lookup by OleCommand finds it.
            cmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), cmd);

            //Launch Query Command
            cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            cmd.On = true;
            cmd.Hidden = false;
            cmd.Enabled = true;
            cmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), cmd);

        }

        protected override bool OnPreDropData(string objectName, 
                                                string schemaName, 
                                                string nodeName, 
                                                int itemId,                                              
                                                string objTypename,
                                                OracleUILConnCtx connCtx,
                                                out OmoObject omoObject, 
                                                out bool bCanForceDrop)
        {
            omoObject = null;
            bCanForceDrop = false;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            // The schema is looked up by the node's InternalObjectName property, not by the
            // objectName argument.
            string internalObjName = DataViewHierarchyAccessor.GetObjectProperty(itemId, "InternalObjectName") as string;
            omoObject = connCtx.GetXMLSchema(internalObjName, schemaName);
            // The schema fetched through the connection goes back through the out parameter, and
            // the method returns whatever the prompt reports; bCanForceDrop stays false on this
            // path.
            return OnObjectDeletedPromptUser(omoObject,
                                              connCtx,
                                              nodeName,
                                              itemId,
                                              objTypename,
                                              TypeOfDatabaseObject.XmlSchema,
                                              false);
        }

        protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            // A null object ends the drop here, and the base handler is not called.
            if (omoObject == null)
            {
                return;
            }
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            XMLSchema xmlSchema = omoObject as XMLSchema;

            // With justDoTheCleanUp set, the server object is left alone and only the base cleanup
            // runs.
            if (!justDoTheCleanUp)
            {
                // Initialize runs before GetDropSQL and Delete, so both act on an initialized
                // object.
                xmlSchema.Initialize();

                //Display the drop statement in the output window
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(xmlSchema.GetDropSQL(OracleUILConn.AppendSchemaName));

                // Nothing here catches an exception from the cascade delete, so a failure skips
                // the base cleanup below.
                xmlSchema.Delete(XMLSchemaDeleteOption.DeleteCascade);
            }

            xmlSchema = null;

            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }
    }
}
