// *********************************************************************************
// NAME         : StorageClause.cs
// DESCRIPTION  : This class contains various storage structures for a database
//              : object.
// *********************************************************************************

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// Holds six numeric storage settings, a buffer pool and a nested physical attributes clause, and
  /// reports each change to an optional owner callback.
  /// </summary>
  public class StorageClause
  {
    internal OracleDecimal        m_percentFree;
    internal OracleDecimal        m_percentUsed;
    internal OracleDecimal        m_initialTransactions;
    internal OracleDecimal        m_maxTransactions;
    internal OracleDecimal        m_freeLists;
    internal OracleDecimal        m_freeListGroups;
    internal BufferPool           m_bufferPool;
    /// <summary>
    /// Created once and never replaced, so every caller of PhysicalAttributes shares this instance.
    /// </summary>
    internal PhysicalAttributesClause m_physicalAttrs = new PhysicalAttributesClause();

    /// <summary>
    /// Only one callback is held at a time, and it may be null.
    /// </summary>
    private ObjectAltered m_objAltDelegate;


    /// <summary>
    /// The six numeric settings start at -1 rather than at OracleDecimal's default; the buffer pool
    /// keeps its type's default.
    /// </summary>
    public StorageClause()
    {
      m_percentFree = new OracleDecimal(-1);
      m_percentUsed = new OracleDecimal(-1);
      m_initialTransactions = new OracleDecimal(-1);
      m_maxTransactions = new OracleDecimal(-1);
      m_freeLists = new OracleDecimal(-1);
      m_freeListGroups = new OracleDecimal(-1);
    }

    /// <summary>
    /// Writes the fields directly rather than through the setters, so copying never fires the
    /// callback. The callback is not copied either.
    /// </summary>
    internal void Copy(StorageClause src)
    {
      m_percentFree = src.m_percentFree;
      m_percentUsed = src.m_percentUsed;
      m_initialTransactions = src.m_initialTransactions;
      m_maxTransactions = src.m_maxTransactions;
      m_freeLists = src.m_freeLists;
      m_freeListGroups = src.m_freeListGroups;
      m_bufferPool = src.m_bufferPool;
      // Copies into the existing nested clause instead of sharing the source's instance, so later
      // edits to either clause stay separate.
      m_physicalAttrs.Copy(src.m_physicalAttrs);
    }

    /// <summary>
    /// A second registration replaces the first one instead of adding to it.
    /// </summary>
    internal void RegisterDelegate(ObjectAltered objAltDelegate)
    {
        m_objAltDelegate = objAltDelegate;
    }

    /// <summary>
    /// After this, setter changes are stored silently.
    /// </summary>
    internal void UnRegisterDelegate()
    {
      m_objAltDelegate = null;
    }

    public OracleDecimal PercentFree
    {
        get
        {
            return m_percentFree;
        }

        // Assigning a value equal to the current one does nothing and raises no callback.
        set
        {
          // callback the database object informing that an attribute changed
          if (m_percentFree != value)
          {
            // The callback runs before the new value is stored, so a callback that reads
            // PercentFree still sees the old value.
            if (m_objAltDelegate != null)
              m_objAltDelegate();
            m_percentFree = value;
          }
        }
    }

    public OracleDecimal PercentUsed
    {
        get
        {
            return m_percentUsed;
        }

        // Follows PercentFree: no callback on an equal value, and the callback runs before the
        // assignment.
        set
        {
          // callback the database object informing that an attribute changed
          if (m_percentUsed != value)
          {
            if (m_objAltDelegate != null)
              m_objAltDelegate();
            m_percentUsed = value;
          }
        }
    }

    public OracleDecimal InitialTransactions
    {
        get
        {
            return m_initialTransactions;
        }

        // Same change-then-notify pattern as the other settings, including the callback seeing the
        // old value.
        set
        {
          // callback the database object informing that an attribute changed
          if (m_initialTransactions != value)
          {
            if (m_objAltDelegate != null)
              m_objAltDelegate();
            m_initialTransactions = value;
          }
        }
    }

    public OracleDecimal MaxTransactions
    {
        get
        {
            return m_maxTransactions;
        }

        // A change from -1 to 255 fires the callback once; setting 255 again fires nothing.
        set
        {
          // callback the database object informing that an attribute changed
          if (m_maxTransactions != value)
          {
            if (m_objAltDelegate != null)
              m_objAltDelegate();
            m_maxTransactions = value;
          }
        }
    }

    public OracleDecimal FreeLists
    {
        get
        {
            return m_freeLists;
        }

        // Same comparison and callback order as the other numeric settings.
        set
        {
          // callback the database object informing that an attribute changed
          if (m_freeLists != value)
          {
            if (m_objAltDelegate != null)
              m_objAltDelegate();
            m_freeLists = value;
          }
        }
    }
    public OracleDecimal FreeListGroups
    {
        get
        {
            return m_freeListGroups;
        }

        // Same comparison and callback order as the other numeric settings.
        set
        {
          // callback the database object informing that an attribute changed
          if (m_freeListGroups != value)
          {
            if (m_objAltDelegate != null)
              m_objAltDelegate();
            m_freeListGroups = value;
          }
        }
    }

    public BufferPool BufferPool
    {
        get
        {
            return m_bufferPool;
        }

        // Compared with the type's != operator, so only a differing value triggers the callback.
        set
        {
          // callback the database object informing that an attribute changed
          if (m_bufferPool != value)
          {
            if (m_objAltDelegate != null)
              m_objAltDelegate();
            m_bufferPool = value;
          }
        }
    }

    /// <summary>
    /// Has no setter. Edits made through the returned clause bypass this class's callback.
    /// </summary>
    public PhysicalAttributesClause PhysicalAttributes
    {
        get
        {
          return m_physicalAttrs;
        }
    }
  }
}
