/*
 * Describes one database index for schema comparison: its attributes are held as strings and
 * nullable decimals, and its parts as four collections (columns, expressions, storage properties,
 * bitmap join conditions). The class reports itself as a composite Index object filed under
 * "Tables". It builds its display type, file name and display name on first read and then reuses
 * the stored value. Subclasses fill the protected fields directly or through the public
 * properties, and the constructor links the column and expression collections back to this index.
 */
using System;
using Oracle.VsDevTools.SchemaCompare.UI;

namespace Oracle.VsDevTools.SchemaCompare
{
  abstract class OracleScIndex : OracleScObject
  {
    protected String m_vOwner;
    protected String m_vType;
    protected String m_vTableOwner;
    protected String m_vTableName;
    protected String m_vIndexedObject;
    protected String m_vUniqueness;
    protected String m_vCompression;
    protected Decimal? m_vPrefixLength;
    protected String m_vTablespaceName;
    /// <summary>
    /// The numeric attributes are nullable, so null stands for no value and stays distinct from an
    /// explicit 0.
    /// </summary>
    protected Decimal? m_vInitialTransactions = null;
    protected Decimal? m_vMaximumTransactions = null;
    protected Decimal? m_vInitialExtent = null;
    protected Decimal? m_vNextExtent = null;
    protected Decimal? m_vMinimumExtents = null;
    protected Decimal? m_vMaximumExtents = null;
    protected Decimal? m_vPercentageIncrease = null;
    protected Decimal? m_vPercentageThreshold = null;
    protected Decimal? m_vFreelists = null;
    protected Decimal? m_vFreelistGroups = null;
    protected Decimal? m_vPercentageFree = null;
    protected Decimal? m_vIncludeColumn = null;
    protected String m_vLogging = null;
    protected String m_vPartitioned = null;
    protected String m_vGenerated = null;
    protected String m_vVisibility = null;
    protected String m_vSegmentCreated = null;
    /// <summary>
    /// The collections are created with the object and exposed through getter-only properties, so
    /// code outside the class hierarchy can add to them but cannot replace them.
    /// </summary>
    protected OracleScIndexColumnCollection m_vColumns = new OracleScIndexColumnCollection();
    protected OracleScIndexExpressionCollection m_vExpressions = new OracleScIndexExpressionCollection();
    protected OracleScTableIndexStoragePropertiesField m_vStorageProperties = new OracleScTableIndexStoragePropertiesField();
    protected OracleScBMapJoinIdxCondCollection m_vBMapJoinConditions = new OracleScBMapJoinIdxCondCollection();

    public override OracleScObjectType ObjectType { get { return OracleScObjectType.Index; }}
    public override OracleScObjectStructuralType StructuralType { get { return OracleScObjectStructuralType.Composite; }}
    public OracleScIndexColumnCollection Columns { get { return m_vColumns; } }
    public OracleScIndexExpressionCollection Expressions { get { return m_vExpressions; } }
    public OracleScTableIndexStoragePropertiesField StorageProperties { get { return m_vStorageProperties; } }
    public OracleScBMapJoinIdxCondCollection BMapJoinConditions { get { return m_vBMapJoinConditions; } }

    public String Owner { get { return m_vOwner; } set { m_vOwner = value; } }

    public String Type { get { return m_vType; } set { m_vType = value; } }
    
    public String TableOwner { get { return m_vTableOwner; } set { m_vTableOwner = value; } }
    
    public String TableName { get { return m_vTableName; } set { m_vTableName = value; } }
    
    public String IndexedObject { get { return m_vIndexedObject; } set { m_vIndexedObject = value; } }
    
    public String Uniqueness { get { return m_vUniqueness; } set { m_vUniqueness = value; } }
    
    public String Compression { get { return m_vCompression; } set { m_vCompression = value; } }
    
    public Decimal? PrefixLength { get { return m_vPrefixLength; } set { m_vPrefixLength = value; } }
    
    public String TablespaceName { get { return m_vTablespaceName; } set { m_vTablespaceName = value; } }
    
    public Decimal? InitialTransactions { get { return m_vInitialTransactions; } set { m_vInitialTransactions = value; } }
    
    public Decimal? MaximumTransactions { get { return m_vMaximumTransactions; } set { m_vMaximumTransactions = value; } }
    
    public Decimal? InitialExtent { get { return m_vInitialExtent; } set { m_vInitialExtent = value; } }
    
    public Decimal? NextExtent { get { return m_vNextExtent; } set { m_vNextExtent = value; } }
    
    public Decimal? MinimumExtents { get { return m_vMinimumExtents; } set { m_vMinimumExtents = value; } }
    
    public Decimal? MaximumExtents { get { return m_vMaximumExtents; } set { m_vMaximumExtents = value; } }
    
    public Decimal? PercentageIncrease { get { return m_vPercentageIncrease; } set { m_vPercentageIncrease = value; } }
    
    public Decimal? PercentageThreshold { get { return m_vPercentageThreshold; } set { m_vPercentageThreshold = value; } }
    
    public Decimal? Freelists { get { return m_vFreelists; } set { m_vFreelists = value; } }
    
    public Decimal? FreelistGroups { get { return m_vFreelistGroups; } set { m_vFreelistGroups = value; } }
    
    public Decimal? PercentageFree { get { return m_vPercentageFree; } set { m_vPercentageFree = value; } }
    
    public Decimal? IncludeColumn { get { return m_vIncludeColumn; } set { m_vIncludeColumn = value; } }

    public String Logging { get { return m_vLogging; } set { m_vLogging = value; } }

    public String Partitioned { get { return m_vPartitioned; } set { m_vPartitioned = value; } }

    /// <summary>
    /// Unlike the other attributes, this one is an auto-property with no protected field, so
    /// subclasses must go through the property.
    /// </summary>
    public String JoinIndex{ get; set; }

    public String Generated { get { return m_vGenerated; } set { m_vGenerated = value; } }
    
    public String Visibility { get { return m_vVisibility; } set { m_vVisibility = value; } }

    public String SegmentCreated { get { return m_vSegmentCreated; } set { m_vSegmentCreated = value; } }

    public override string ObjectDisplayType
    {
      get
      {
        // The display type is looked up from resources once; a null or empty stored value causes a
        // new lookup on the next read.
        if (string.IsNullOrEmpty(this.objectDisplayType))
          this.objectDisplayType = OracleSVCRes.GetString(OracleRESStr.NodeTypeIdx);
        return this.objectDisplayType;
      }
    }

    public override string FolderName
    {
      get
      {
        return "Tables";
      }
    }

    public override string FileName
    {
      get
      {
        // Built from the table's owner and name rather than the index owner. For example,
        // TableOwner HR, TableName EMP and Name EMP_IX give HR.EMP.Index.EMP_IX, and a null part
        // formats as empty text. The result is kept, so later changes to these properties do not
        // alter it.
        if (string.IsNullOrEmpty(this.fileName))
          this.fileName = string.Format("{0}.{1}.Index.{2}",
                                        this.TableOwner,
                                        this.TableName,
                                        this.Name);
        return this.fileName;
      }
    }

    public override string ObjectDisplayName
    {
      get
      {
        // Uses the index's own Owner, not TableOwner, so an index owned by A on a table owned by B
        // shows as A.name, while FileName and SchemaName use B.
        if (string.IsNullOrEmpty(this.objectDisplayName))
          this.objectDisplayName = string.Format("{0}.{1}",
                                                 this.Owner,
                                                 this.Name);
        return this.objectDisplayName;
      }
    }

    public override string SchemaName
    {
      get
      {
        // The schema is the table owner, which ties the index to its table's schema even when
        // Owner differs.
        return this.TableOwner;
      }
    }

    /// <summary>
    /// Only the column and expression collections get this index as Parent; storage properties and
    /// bitmap join conditions are not linked here.
    /// </summary>
    public OracleScIndex() : base() 
    {
      m_vColumns.Parent = this;
      m_vExpressions.Parent = this;
    }
  }
}
