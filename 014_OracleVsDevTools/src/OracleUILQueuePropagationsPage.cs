using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Text;
using Oracle.Management.Omo;
using Queue = Oracle.Management.Omo.Queue;

namespace Oracle.VsDevTools
{
    public class OracleUILQueuePropagationsPage : OracleUILTabPageBase
    {
        private OracleUILQueueDesigner m_uilQueueDesigner;

        public OracleUILQueuePropagationsPage(OracleUILDocDataBase doc)
            : base(doc)
        {
            // Throws InvalidCastException when the document is not an OracleUILQueueDesigner.
            m_uilQueueDesigner = (OracleUILQueueDesigner)doc;
            this.UIVTabPage = new OracleUIVQueuePropagationsPage(this);
        }

        /// <summary>
        /// Finds all the queues which are valid destinations for this Queue.
        /// </summary>
        /// <returns>A List of Strings which contain the Queue name and owner.</returns>
        public ArrayList GetDestinationQueues()
        {
            ArrayList destQueues = new ArrayList(20);

            try
            {
                // The reasons for which a queue is considered a destination are:
                // (1) It is not the source Queue itself (its owner or its name differs)
                // (2) Its QueueTable should have the same "PayloadType"
                // (3) If the PayloadType is an UDT, it should be the same as source Queue, else N/A.


                // we need these two details for comparison with queues in db to weed out the obvious ones. 
                DataRow dR = DataSet.Tables["General"].Rows[0];
                // This default is replaced in both branches below.
                QueuePayloadType queuePayloadType = QueuePayloadType.RAW;
                bool isComplex = (bool)dR["IsComplex"];
                string sourceQueueOwner = String.Empty;
                // A DBNull owner or name leaves the empty string, so matching queue names falls
                // back to comparing with empty.
                if (dR["Schema"] != System.DBNull.Value) sourceQueueOwner = (dR["Schema"] as string);
                string sourceQueueName = String.Empty;
                if (dR["Name"] != System.DBNull.Value) sourceQueueName = (dR["Name"] as string);
                StringBuilder sb = new StringBuilder(6);
                string destOwner = String.Empty;
                string destName = string.Empty;

                // For a UDT payload the source type's owner and name are kept and compared against
                // each candidate queue table's payload type.
                if (isComplex)
                {
                    queuePayloadType = QueuePayloadType.ADT;
                    if (dR["PayloadUDTType"] != System.DBNull.Value) destName = (dR["PayloadUDTType"] as string);
                    if (dR["PayloadUDTTypeOwner"] != System.DBNull.Value) destOwner = (dR["PayloadUDTTypeOwner"] as string);
                }
                else
                {
                    queuePayloadType = (QueuePayloadType)dR["PayloadType"];
                }

                // A queue is skipped as the source only when both its owner and its name match.
                foreach (Queue queue in Doc.ConnCtx.GetQueues())
                {
                    // Add only if it a Queue from another Schema or another Name 
                    if (String.Compare(sourceQueueOwner, queue.OwnerSchemaName) != 0 ||
                        String.Compare(sourceQueueName, queue.Name) != 0)
                    {
                        // The queue table is looked up under the queue's own schema; queues whose
                        // table is not found are left out.
                        QueueTable destQTable = Doc.ConnCtx.GetQueueTable(queue.QueueTableName, queue.OwnerSchemaName);
                        if (destQTable != null)
                        {
                            if (queuePayloadType == destQTable.PayloadType)
                            {
                                // The builder is reused for each queue, so it is cleared first.
                                sb.Length = 0;
                                // Same-schema queues are listed as "Q1"; queues in other schemas
                                // as "OWNER"."Q1".
                                if (sourceQueueOwner.Equals(queue.OwnerSchemaName))
                                {
                                    sb.Append("\"").Append(queue.Name).Append("\"");
                                }
                                else
                                {
                                    sb.Append("\"").Append(queue.OwnerSchemaName).Append("\".\"").Append(queue.Name).Append("\"");
                                }
                                if (isComplex)
                                {
                                    string destQTableTypeOwner = string.Empty;
                                    string destQTableTypeName = string.Empty;
                                    // The destination payload type is split into owner and name
                                    // before comparing it with the source type.
                                    Utils.ExtractOwnerAndName(destQTable.PayloadUDTType, ref destQTableTypeOwner, ref destQTableTypeName);
                                    if (String.Compare(destOwner, destQTableTypeOwner) == 0 &&
                                        String.Compare(destName, destQTableTypeName) == 0)
                                    {
                                        destQueues.Add(sb.ToString());
                                    }
                                }
                                else
                                {
                                    destQueues.Add(sb.ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, the queues collected so far are still returned, so the list may be
                // partial or empty.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueuePropagationPage.GetDestinationQueues",
                    String.Format("Exception while filling GetDestinationQueues"), 0, ex);
            }

            return destQueues;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public DataSet DataSet
        {
            get
            {
                return m_uilQueueDesigner.DataSet;
            }
        }
    }
}
