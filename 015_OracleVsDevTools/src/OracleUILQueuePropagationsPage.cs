/*
 * Builds the propagation tab of the queue designer and works out which other queues can receive
 * messages propagated from the queue being designed. The constructor takes the document as the
 * queue designer and creates the view page. GetDestinationQueues reads the queue's own settings
 * from the designer's DataSet. It then scans the queues known to the connection context and
 * returns the quoted names of those whose queue table has a matching payload.
 */
namespace Oracle.VsDevTools {
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.Collections;
    using Microsoft.Win32;
    using System.Text;

    using Oracle.Management.Omo;

    public class OracleUILQueuePropagationsPage : OracleUILTabPageBase {
        // Member Variable
        private OracleUILQueueDesigner  m_uilQueueDesigner ;

        // Constructor
        public OracleUILQueuePropagationsPage( OracleUILDocDataBase doc ) : base ( doc ) {
            // Doc
            m_uilQueueDesigner = (OracleUILQueueDesigner)doc ;

            // Create New View
            this.UIVTabPage = new OracleUIVQueuePropagationsPage ( this ) ;
        }
    
        /// <summary>
        /// Any exception is logged rather than thrown, so callers get whatever names were gathered
        /// before the failure, possibly none.
        /// </summary>
        public ArrayList GetDestinationQueues() {
            ArrayList validDestinationQueues = new ArrayList(20);
            try
            {
                // Only row 0 of the "General" table is read; if that table has no rows, the
                // exception is caught and an empty list comes back.
                DataRow queueRow = this.DataSet.Tables["General"].Rows[0] ;

                // The RAW value is only a starting value; both branches below replace it, with UDT
                // or with the stored payload type.
                QueuePayloadType payloadType = QueuePayloadType.RAW;
                bool isComplex = (bool) queueRow[ "IsComplex" ];
                string schemaName = string.Empty;
                if( queueRow[ "Schema" ] != System.DBNull.Value )  
                {
                    schemaName = queueRow["Schema"] as string;
                }
                string queueName = string.Empty;
                if( queueRow[ "Name" ] != System.DBNull.Value )  
                {
                    queueName = queueRow["Name"] as string;
                }

                // Build queue source name like {"SCHEMA"}."{QUEUE_NAME}"
                StringBuilder sbName=new StringBuilder(6);

                string payloadUDTName = string.Empty;
                string payloadTypeOwner = string.Empty;
                if ( isComplex ) 
                {
                    payloadType = QueuePayloadType.UDT;
                    if( queueRow[ "PayloadUDTType" ] != System.DBNull.Value )  
                    {
                        payloadUDTName = queueRow["PayloadUDTType"] as string;
                    }
                    if( queueRow[ "PayloadUDTTypeOwner" ] != System.DBNull.Value )  
                    {
                        payloadTypeOwner = queueRow["PayloadUDTTypeOwner"] as string;
                    }
                } 
                else 
                {
                    // A DBNull in "PayloadType" makes this cast throw, which ends the scan through
                    // the catch below.
                    payloadType = ( QueuePayloadType ) queueRow[ "PayloadType" ] ;
                }

                foreach ( DataRowView currQueueRow in this.Doc.ConnCtx.GetQueues().GetDataRows( null ) ) 
                {
                    string qName = currQueueRow[DataColumnMapping.QueueNAME] as string ;
                    string qOwner = currQueueRow[DataColumnMapping.QueueOWNER] as string ;
                    // Skips the queue being designed, matched by both owner and name with a
                    // case-sensitive comparison, so a queue never lists itself.
                    if ( string.Compare ( schemaName, qOwner ) != 0 || string.Compare ( queueName, qName ) != 0 ) 
                    {
                        // A queue whose queue table cannot be found returns null here and is left
                        // out.
                        QueueTable queueTableFound = Doc.ConnCtx.GetQueueTable( currQueueRow[DataColumnMapping.QueueQueueTable] as string, qOwner );
                        if( queueTableFound != null && payloadType == queueTableFound.PayloadType ) 
                        {
                            sbName.Length = 0 ;
                            // Names in the queue's own schema are quoted alone. With schema SCOTT,
                            // queue Q1 in SCOTT becomes "Q1", while Q1 owned by HR becomes
                            // "HR"."Q1".
                            if( string.Compare( schemaName, qOwner ) == 0 ) 
                            {
                                sbName.Append( "\"" ).Append( qName ).Append( "\"" ) ;
                            }else {
                                sbName.Append( "\"" ).Append( qOwner ).Append( "\".\"" ).Append( qName ).Append( "\"" ) ;
                            }
                            if ( isComplex ) 
                            {
                                string effUDTSchemaOwner = string.Empty;
                                string effUDTName = string.Empty;
                                // The candidate table's UDT type is split into owner and name.
                                // Both must equal this queue's payload owner and name, so a type
                                // with the same name but another owner is excluded.
                                Utils.ExtractOwnerAndName(queueTableFound.PayloadUDTType, out effUDTSchemaOwner, out effUDTName);
                                if ( string.Compare ( payloadTypeOwner, effUDTSchemaOwner ) == 0
                                        && string.Compare ( payloadUDTName, effUDTName ) == 0 ) 
                                {
                                    validDestinationQueues.Add( sbName.ToString() );
                                }
                            } else {
                                validDestinationQueues.Add( sbName.ToString() );
                            }
                        }
                    }
                }
            }catch( Exception x ){
                OracleSVCDbg.WriteLine( x );
                // Log an entry to the VSInstance log.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILQueuePropagationPage.GetDestinationQueues",
                    "Exception while filling GetDestinationQueues",
                    0,
                    x ) ;
            }
            return validDestinationQueues;
        }

        protected override void Dispose ( bool disposing ) {
            base.Dispose ( disposing ) ;
        }
        /// <summary>
        /// Read from the designer on each access, so the page always sees the designer's current
        /// data rather than a copy.
        /// </summary>
        public System.Data.DataSet  DataSet {
            get {
                return m_uilQueueDesigner.DataSet ;
            }
        }
    }
}
