using System;
using System.Runtime.InteropServices;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo 
{
  /// <summary>
  /// User's table space quota details collection.
  /// </summary>
  public class TableSpaceQuotaDetailsCollection : AbstractCollectionBase
  {
    internal TableSpaceQuotaDetailsCollection(bool preserveCase)
      :base(preserveCase)
    {
    }

    /// <summary>
    /// PSP function declaration:
    ///<para> desc omo_sa.tablespacequotadetailscollection.item</para>
    ///<para> FUNCTION omo_sa.tablespacequotadetailscollection_item (collection in omo_sa.TableSpaceQuotaDetailsCollection, index IN NUMBER) RETURN OMO_SA.TableSpaceQuotaDetails;</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN   </para>
    ///<para> INDEX                           NUMBER                  IN     DEFAULT  </para>
    ///<para> RETURN VALUE                    OMO_SA.TABLESPACEQUOTADETAILS</para>
    /// </summary>
    /// <param name="index">. (Index is 0 based.)</param>
    public TableSpaceQuotaDetails this[int index] 
    {
      get { return (TableSpaceQuotaDetails)base[index]; }
      set {base[index] = value;}
    }

    /// <summary>
    /// PSP function declaration:
    ///<para> desc omo_sa.tablespacequotadetailscollection.item</para>
    ///<para> FUNCTION omo_sa.tablespacequotadetailscollection_item (collection in omo_sa.TableSpaceQuotaDetailsCollection, index IN NUMBER) RETURN OMO_SA.TableSpaceQuotaDetails;</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN   </para>
    ///<para> INDEX                           NUMBER                  IN     DEFAULT  </para>
    ///<para> RETURN VALUE                    OMO_SA.TABLESPACEQUOTADETAILS</para>
    /// </summary>
    /// <param name="tableSpaceName">Table space name to look for.</param>	
    public TableSpaceQuotaDetails this[string tableSpaceName]
    {
      get
      {
        // A null or empty name is rejected with ArgumentException, while a name that is not found
        // returns null.
        if(tableSpaceName == null || tableSpaceName.Length == 0)
          throw new ArgumentException();

        foreach(TableSpaceQuotaDetails tableSpaceQuotaDetails in this)
        {
          if(tableSpaceQuotaDetails != null)
          {
            // The search argument is passed through Utils.DBFormattedString with this collection's
            // case setting before an exact string comparison. The first match wins, and null
            // entries are skipped.
            if(tableSpaceQuotaDetails.TableSpaceName == Utils.DBFormattedString(tableSpaceName, m_preserveCase))
              return tableSpaceQuotaDetails;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// PSP function declaration:
    ///<para> desc omo_sa.tablespacequotadetailscollection.insert</para>
    ///<para> PROCEDURE omo_sa.tablespacequotadetailscollection_insert (collection in out OMO_SA.TableSpaceQuotaDetailsCollection, index IN NUMBER, value IN OMO_SA.TableSpaceQuotaDetails);</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN OUT</para>
    ///<para> INDEX                           NUMBER                  IN     DEFAULT  </para>
    ///<para> VALUE                           OMO_SA.TABLESPACEQUOTADETAILS IN     DEFAULT  </para>
    /// </summary>
    /// <param name="index">. (Index is 0 based.)</param>
    /// <param name="value">. </param>
    public void Insert(int index, TableSpaceQuotaDetails value)
    {
      base.Insert(index, value);
    }

    /// <summary>
    ///<para> PSP function declaration:</para>
    ///<para> desc omo_sa.tablespacequotadetailscollection.remove</para>
    ///<para> PROCEDURE omo_sa.tablespacequotadetailscollection_remove (collection in out OMO_SA.TableSpaceQuotaDetailsCollection, value IN OMO_SA.TableSpaceQuotaDetails);</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN OUT</para>
    ///<para> VALUE                           OMO_SA.TABLESPACEQUOTADETAILS IN     DEFAULT  </para>
    /// </summary>
    /// <param name="value">. </param>
    public void Remove(TableSpaceQuotaDetails value)
    {
      base.Remove(value);
    }

    public override void Clear()
    {
      base.Clear();
    }

    /// <summary>
    /// PSP function declaration:
    ///<para> desc omo_sa.tablespacequotadetailscollection.contains</para>
    ///<para> FUNCTION omo_sa.tablespacequotadetailscollection_contains (collection in omo_sa.TableSpaceQuotaDetailsCollection, value IN OMO_SA.TableSpaceQuotaDetails) RETURN BOOLEAN;</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN   </para>
    ///<para> VALUE                           OMO_SA.TABLESPACEQUOTADETAILS IN     DEFAULT  </para>
    ///<para> RETURN VALUE                    BOOLEAN </para>
    /// </summary>
    /// <param name="value">. </param>
    public bool Contains(TableSpaceQuotaDetails value)
    {
      return base.Contains(value);
    }

    /// <summary>
    /// PSP function declaration:
    ///<para> desc omo_sa.tablespacequotadetailscollection.indexof</para>
    ///<para> FUNCTION omo_sa.tablespacequotadetailscollection_indexof (collection in omo_sa.TableSpaceQuotaDetailsCollection, value IN OMO_SA.TableSpaceQuotaDetails) RETURN NUMBER;</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN   </para>
    ///<para> VALUE                           OMO_SA.TABLESPACEQUOTADETAILS IN     DEFAULT  </para>
    ///<para> RETURN VALUE                    NUMBER      </para>
    /// </summary>
    /// <param name="value">. </param>
    public int IndexOf(TableSpaceQuotaDetails value)
    {
      return base.IndexOf(value);
    }

    /// <summary>
    /// PSP function declaration:
    ///<para> desc omo_sa.tablespacequotadetailscollection.add</para>
    ///<para> FUNCTION omo_sa.tablespacequotadetailscollection_add (collection in out OMO_SA.TableSpaceQuotaDetailsCollection, value IN OMO_SA.TableSpaceQuotaDetails) RETURN NUMBER;</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN OUT</para>
    ///<para> VALUE                           OMO_SA.TABLESPACEQUOTADETAILS IN     DEFAULT  </para>
    ///<para> RETURN VALUE                    NUMBER      </para>
    /// </summary>
    /// <param name="value">. </param>
    public int Add(TableSpaceQuotaDetails value)
    {
      return base.Add(value);
    }

    /// <summary>
    /// PSP function declaration:
    ///<para> desc omo_sa.tablespacequotadetailscollection.removeat</para>
    ///<para> PROCEDURE omo_sa.tablespacequotadetailscollection_removeat (collection in out OMO_SA.TableSpaceQuotaDetailsCollection, index IN NUMBER);</para>
    ///<para> Argument Name                  Type                    In/Out Default? </para>
    ///<para> ------------------------------ ----------------------- ------ -------- </para>
    ///<para> COLLECTION                      OMO_SA.TABLESPACEQUOTADETAILSCOLLECTION IN OUT</para>
    ///<para> INDEX                           NUMBER                  IN     DEFAULT  </para>
    /// </summary>
    /// <param name="index">. (Index is 0 based.)</param>
    public override void RemoveAt(int index)
    {
      base.RemoveAt(index);
    }

    public override void Insert(int index, object value)
    {
      // The object overloads cast to TableSpaceQuotaDetails, so an element of any other type
      // throws InvalidCastException; null passes the cast.
      Insert(index, (TableSpaceQuotaDetails)value);
    }

    public override void Remove(object value)
    {
      Remove((TableSpaceQuotaDetails)value);
    }

    public override bool Contains(object value)
    {
      return Contains((TableSpaceQuotaDetails)value);
    }

    public override int IndexOf(object value)
    {
      return IndexOf((TableSpaceQuotaDetails)value);
    }

    public override int Add(object value)
    {
      return Add((TableSpaceQuotaDetails)value);
    }

    internal void SetInternalObjectStateAllObjects(InternalObjectState internalState)
    {
      // Every entry must be non-null here, since a null entry throws NullReferenceException.
      foreach(TableSpaceQuotaDetails tableSpaceQuotaDetails in this)
      {
        tableSpaceQuotaDetails.m_internalState = internalState;
      }
    }

    /// <summary>
    /// Removes all the objects having the passed in internal state.
    /// </summary>
    /// <param name="internalState">Internal state to check for.</param>
    internal void RemoveObjects(InternalObjectState internalState)
    {
      System.Collections.ArrayList arrObj = new System.Collections.ArrayList();
      // Matches are gathered first so the collection is not changed while it is being enumerated.
      foreach(TableSpaceQuotaDetails tableSpaceQuotaDetails in this)
      {
        if(tableSpaceQuotaDetails.m_internalState == internalState)
        {
          arrObj.Add(tableSpaceQuotaDetails);
        }
      }
      // Tracking of removed elements is switched off for these removals and switched back on
      // afterwards.
      DoNotTrackRemovedElements();
      foreach(object obj in arrObj)
      {
        Remove(obj);
      }
      TrackRemovedElements();
    }
  }

  /// <summary>
  /// Details about a user's quota on a table space.
  /// </summary>
  public class TableSpaceQuotaDetails
  {
    /// <summary>
    /// Set only in the constructor and never changed afterwards, so the name can serve as the
    /// lookup key.
    /// </summary>
    private string m_tableSpaceName;

    /// <summary>
    /// Null until the first property change; after that it holds the values as they stood before
    /// editing.
    /// </summary>
    internal TableSpaceQuotaDetailsAttributes m_dbAttributes;

    internal InternalObjectState m_internalState;

    public string TableSpaceName
    {
      get{return m_tableSpaceName;}
    }

    #region ATTRIBUTES_PROPERTIES
    public bool Unlimited
    {
      get{return m_currAttributes.m_unlimited;}
      set
      {
        if(m_currAttributes.m_unlimited != value)
        {
          CloneAttributes();
          this.m_currAttributes.m_unlimited = value;
          // Turning the flag on also stores the -1 sentinel as the size. Turning it off leaves the
          // size as it was.
          if(m_currAttributes.m_unlimited)
            this.m_currAttributes.m_maxBytes = -1;
        }
      }
    }

    public OracleDecimal MaxBytes
    {
      get
      {
        return m_currAttributes.m_maxBytes;
      }
      set
      {
        if(m_currAttributes.m_maxBytes != value)
        {
          CloneAttributes();
          m_currAttributes.m_maxBytes = value;
          // A size of exactly -1 turns the quota unlimited, and any other size makes it limited
          // again.
          m_currAttributes.m_unlimited = m_currAttributes.m_maxBytes == -1 ? true : false;
        }
      }
    }

    public MemoryUnit MemoryUnit
    {
      get
      {
        return m_currAttributes.m_memoryUnit;
      }
      set
      {
        if(m_currAttributes.m_memoryUnit != value)
        {
          CloneAttributes();
          m_currAttributes.m_memoryUnit = value;
        }
      }
    }

    #endregion ATTRIBUTES_PROPERTIES

    /// <summary>
    /// Holds the current, possibly edited values that the public properties read and write.
    /// </summary>
    internal TableSpaceQuotaDetailsAttributes m_currAttributes = new TableSpaceQuotaDetailsAttributes();

    /// <summary>
    /// Constructor.
    ///
    /// PSP function declaration:
    ///<para> desc OMO_SA.tablespacequotadetails</para>
    ///<para> Object type OMO_SA.TABLESPACEQUOTADETAILS AS OBJECT</para>
    ///<para> --attributes</para>
    ///<para>   ( unlimited CHAR(1)</para>
    ///<para>   , max_bytes NUMBER</para>
    ///<para>   , memory_unit INTEGER</para>
    ///<para>   )</para>
    ///<para></para>
    /// </summary>
    /// <param name="tableSpaceName">Table space name.</param>
    public TableSpaceQuotaDetails(string tableSpaceName)
    {
      m_tableSpaceName = tableSpaceName;
    }

    /// <summary>
    /// Must run before any attribute is changed, so the snapshot captures the old values.
    /// </summary>
    private void CloneAttributes()
    {
      // The snapshot is taken only before the first change, so m_dbAttributes keeps the values as
      // they were before any edit. Only the Database state moves to Modified; every other state is
      // left alone.
      if(m_dbAttributes == null)
      {
        m_dbAttributes = new TableSpaceQuotaDetailsAttributes();
        m_dbAttributes.Copy(m_currAttributes);

        if(m_internalState == InternalObjectState.Database)
          m_internalState = InternalObjectState.Modified;
      }
    }

    internal void FillTableSpaceQuota(OracleDataReader reader)
    {
      // Reloading from the database drops any pending snapshot, so the freshly read values count
      // as unmodified.
      m_dbAttributes = null;

      int currColumnIndex;

      this.m_currAttributes.m_maxBytes = 0;
      this.m_currAttributes.m_unlimited = false;

      currColumnIndex = reader.GetOrdinal("MAX_BYTES");
      object obj = reader.GetOracleValue(currColumnIndex);
      OracleDecimal temp = (OracleDecimal)obj;

      if(!temp.IsNull)
      {
        // The value -1 marks an unlimited quota and is kept as is; any other value is converted
        // from bytes to kilobytes, so 2097152 becomes 2048 and 1536 becomes 1.5, because
        // OracleDecimal division keeps the fraction.
        this.m_currAttributes.m_maxBytes = temp == -1? temp : temp / 1024;
        m_currAttributes.m_memoryUnit = MemoryUnit.KiloBytes;
      }
      else
      {
        this.m_currAttributes.m_maxBytes = 0;
      }

      // The unlimited flag is derived from the converted size, so it is true only for the -1
      // sentinel.
      if(this.m_currAttributes.m_maxBytes == -1)
      {
        this.m_currAttributes.m_unlimited = true;
      }
      else
      {
        this.m_currAttributes.m_unlimited = false;
      }
    }

    /// <summary>
    /// To separate out modifyable attributes and non-modifyable attributes.
    /// </summary>
    internal class TableSpaceQuotaDetailsAttributes
    {
      internal bool m_unlimited;
      internal OracleDecimal m_maxBytes;
      internal Oracle.Management.Omo.MemoryUnit m_memoryUnit;

      internal void Copy(TableSpaceQuotaDetailsAttributes src)
      {
        this.m_unlimited = src.m_unlimited;
        this.m_maxBytes = src.m_maxBytes;
        this.m_memoryUnit = src.m_memoryUnit;
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      public TableSpaceQuotaDetailsAttributes()
      {
      }
    }
  }

}
