/*
 * Wraps an XML table column, built from an existing table column, as the data of a schema-compare
 * field.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    using Oracle.VsDevTools.DDEX_Interface;

    class OracleScXMLTableColumnField : OracleScObjectField<OracleScXMLTableColumn>
    {
        public override OracleScObjectType FieldType 
        { 
            get
            {        	  
                return OracleScObjectType.XMLTableColumn;
            }
        }

        public OracleScXMLTableColumnField() : base()
        {
            
        }
        /// <summary>
        /// Each call replaces Data with a fresh XML column and sets every XML-specific setting to
        /// null; only the parent link and the name come from tableColumn. A null tableColumn throws
        /// at the Name read, after Data has already been replaced.
        /// </summary>
        public void Initialize(OracleScTableColumn tableColumn)
	  {
		OracleScXMLTableColumn v_XMLTableColumn = new OracleScXMLTableColumn();
        	Data = v_XMLTableColumn;
             v_XMLTableColumn.XMLSchema = null;   	
           v_XMLTableColumn.AnySchema = null;
           v_XMLTableColumn.ElementName = null;
           v_XMLTableColumn.NonSchema = null;
           v_XMLTableColumn.SchemaOwner = null;
           v_XMLTableColumn.StorageType  = null;
           v_XMLTableColumn.Parent = tableColumn;
           v_XMLTableColumn.Name = tableColumn.Name;
         }
    } // end of class OracleScXMLTableColumnField
}
