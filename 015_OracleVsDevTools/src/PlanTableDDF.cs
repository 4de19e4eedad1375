/*
 * Holds the name of a table called PLAN_TABLE and of its columns, plus display captions for some
 * of those columns. The outer fields are literal identifiers with no lookup involved. The nested
 * ColumnHeader class gives a caption field the same name as the matching column field, so code
 * holding a column constant can find its caption under the same identifier.
 */
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    internal class PlanTableDDF
    {
        /// <summary>
        /// Each value is the bare identifier in upper case; Oracle folds unquoted identifiers to
        /// upper case, so these match a table and columns created without quoted names.
        /// </summary>
        internal static readonly string TABLE_NAME = "PLAN_TABLE";
        internal static readonly string STATEMENT_ID = "STATEMENT_ID";
        internal static readonly string PLAN_ID = "PLAN_ID";
        internal static readonly string TIMESTAMP = "TIMESTAMP";
        internal static readonly string REMARKS = "REMARKS";
        internal static readonly string OPERATION = "OPERATION";
        internal static readonly string OPTIONS = "OPTIONS";
        internal static readonly string OBJECT_NODE = "OBJECT_NODE";
        internal static readonly string OBJECT_OWNER = "OBJECT_OWNER";
        internal static readonly string OBJECT_NAME = "OBJECT_NAME";
        internal static readonly string OBJECT_ALIAS = "OBJECT_ALIAS";
        internal static readonly string OBJECT_INSTANCE = "OBJECT_INSTANCE";
        internal static readonly string OBJECT_TYPE = "OBJECT_TYPE";
        internal static readonly string OPTIMIZER = "OPTIMIZER";
        internal static readonly string SEARCH_COLUMNS = "SEARCH_COLUMNS";
        /// <summary>
        /// ID and PARENT_ID link the plan rows into a tree of operations: a row whose PARENT_ID
        /// equals another row's ID is that row's child.
        /// </summary>
        internal static readonly string ID = "ID";
        internal static readonly string PARENT_ID = "PARENT_ID";
        internal static readonly string DEPTH = "DEPTH";
        /// <summary>
        /// POSITION orders sibling rows under the same parent, and DEPTH gives a row's level in the
        /// tree.
        /// </summary>
        internal static readonly string POSITION = "POSITION";
        internal static readonly string COST = "COST";
        internal static readonly string CARDINALITY = "CARDINALITY";
        internal static readonly string BYTES = "BYTES";
        internal static readonly string OTHER_TAG = "OTHER_TAG";
        internal static readonly string PARTITION_START = "PARTITION_START";
        internal static readonly string PARTITION_STOP = "PARTITION_STOP";
        internal static readonly string PARTITION_ID = "PARTITION_ID";
        internal static readonly string OTHER = "OTHER";
        internal static readonly string OTHER_XML = "OTHER_XML";
        internal static readonly string DISTRIBUTION = "DISTRIBUTION";
        internal static readonly string CPU_COST = "CPU_COST";
        internal static readonly string IO_COST = "IO_COST";
        internal static readonly string TEMP_SPACE = "TEMP_SPACE";
        internal static readonly string ACCESS_PREDICATES = "ACCESS_PREDICATES";
        internal static readonly string FILTER_PREDICATES = "FILTER_PREDICATES";
        internal static readonly string PROJECTION = "PROJECTION";
        internal static readonly string TIME = "TIME";
        internal static readonly string QBLOCK_NAME = "QBLOCK_NAME";

        // Note: This columnheader will be used to create DataTable for displaying in the GUI
        internal class ColumnHeader
        {
            /// <summary>
            /// These are static readonly rather than const because each value comes from a method
            /// call, run once when ColumnHeader is first used; the captions keep the resource
            /// culture in effect at that moment for the rest of the process.
            /// </summary>
            internal static readonly string OPERATION = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanOperation);
            internal static readonly string OPTIMIZER = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanOptimizer);
            internal static readonly string COST = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanCost);
            internal static readonly string CARDINALITY = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanCardinality);
            internal static readonly string BYTES = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanBytes);
            internal static readonly string CPU_COST = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanCPUCost);
            internal static readonly string IO_COST = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanIOCost);
            internal static readonly string PARTITION_START = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanPartitionStart);
            internal static readonly string PARTITION_STOP = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanPartitionStop);
            internal static readonly string ACCESS_PREDICATES = OracleSVCRes.GetString((OracleRESStr.CaptionExpPlanAccessPredicates));
            internal static readonly string FILTER_PREDICATES = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanFilterPredicates);
            /// <summary>
            /// Columns with no field here, such as ID, PARENT_ID or OBJECT_NAME, get no caption
            /// from this class.
            /// </summary>
            internal static readonly string TIME = OracleSVCRes.GetString(OracleRESStr.CaptionExpPlanTime);
        }
    }
}
