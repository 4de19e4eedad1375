using System;
using System.Text;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// This class contains kernel limits that govern the system resource 
  /// consumption of individual sessions by a database user. The definitions 
  /// of session and user are similar to the definitions in the 
  /// <see cref="SessionCollection">SessionCollection</see> class.
  /// </summary>
  /// <remarks>
  /// When a session starts, it is assigned initial kernel limits. The kernel 
  /// limits govern the ability of that session to engage in various 
  /// activities that can affect overall system performance. Examples of such 
  /// activities are central processing unit (CPU) usage, memory usage, 
  /// logical reads or I/O usage, number of sessions, idle time before 
  /// disconnecting, and the total connect time.
  /// <para>
  /// For details about these limits and how they are computed, see the 
  /// "Kernel Resource Limits" section in Oracle Database SQL Reference.
  /// </para>
  /// </remarks>
  /// <seealso cref="Profile">Profile Class</seealso>
  /// <seealso cref="SessionCollection">SessionCollection Class</seealso>
  public class KernelLimits
  {
    #region private variables
    /// <summary>
    /// The hashtable of limits.
    /// </summary>
    System.Collections.Hashtable m_hashTable = new System.Collections.Hashtable();
    #endregion
    #region constructor
    /// <summary>
    /// Every instance starts with all nine limits present, so the property getters below never
    /// return null.
    /// </summary>
    public KernelLimits()
    {
      ConstructLimitInfo();
    }
    #endregion
    /// <summary>
    /// <para>
    /// Constructs limit info for all the valid limits.
    /// </para>
    /// </summary>
    /// <remarks> 
    /// This method must be called if any of the limit names are changed since 
    /// it can control the limit names known to OMO.
    /// </remarks> 
    void ConstructLimitInfo()
    {
      // Keys are the upper-case limit names. SetKernelLimit upper-cases its input before the
      // lookup, so a key added here in lower or mixed case could never be found. Hashtable
      // enumeration does not follow insertion order, so generated statements list the limits in no
      // fixed order.
      m_hashTable.Add("SESSIONS_PER_USER", new KernelLimitInfo("SESSIONS_PER_USER"));
      m_hashTable.Add("CPU_PER_SESSION",new KernelLimitInfo("CPU_PER_SESSION"));
      m_hashTable.Add("CPU_PER_CALL", new KernelLimitInfo("CPU_PER_CALL"));
      m_hashTable.Add("CONNECT_TIME", new KernelLimitInfo("CONNECT_TIME"));
      m_hashTable.Add("IDLE_TIME", new KernelLimitInfo("IDLE_TIME"));
      m_hashTable.Add("LOGICAL_READS_PER_SESSION", new KernelLimitInfo("LOGICAL_READS_PER_SESSION"));
      m_hashTable.Add("LOGICAL_READS_PER_CALL", new KernelLimitInfo("LOGICAL_READS_PER_CALL"));
      m_hashTable.Add("PRIVATE_SGA", new KernelLimitInfo("PRIVATE_SGA"));
      m_hashTable.Add("COMPOSITE_LIMIT", new KernelLimitInfo("COMPOSITE_LIMIT"));
    }

    #region public to access the limits

    /// <summary>
    /// Specifies the number of concurrent sessions to which you want to limit 
    /// the user.
    /// </summary>
    public KernelLimitInfo SessionsPerUser
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["SESSIONS_PER_USER"]);
      }
    }

    /// <summary>
    /// Specifies to which you want to limit the amount of CPU time for a 
    /// session, expressed in hundredths of seconds.
    /// </summary>
    public KernelLimitInfo CpuPerSession
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["CPU_PER_SESSION"]);
      }
    }

    /// <summary>
    /// Specifies to the limit on the amount of CPU time for a call (a parse, 
    /// execute, or fetch), expressed in hundredths of seconds.
    /// </summary>
    public KernelLimitInfo CpuPerCall
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["CPU_PER_CALL"]);
      }
    }

    /// <summary>
    /// Specifies to the permitted total elapsed time for the session, 
    /// expressed in minutes.
    /// </summary>
    public KernelLimitInfo ConnectTime
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["CONNECT_TIME"]);
      }
    }

    /// <summary>
    /// Specifies the permitted periods of continuous inactive time during a 
    /// session, expressed in minutes. Long-running queries and other 
    /// operations are not subject to this limit.
    /// </summary>
    public KernelLimitInfo IdleTime
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["IDLE_TIME"]);
      }
    }

    /// <summary>
    /// Specifies to the total number of data blocks read in one session, 
    /// including blocks in the buffer cache and blocks read from disk.
    /// </summary>
    public KernelLimitInfo ReadsPerSession
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["LOGICAL_READS_PER_SESSION"]);
      }
    }

    /// <summary>
    /// Specifies to the total number of data blocks read for a single call 
    /// (a parse, execute, or fetch), including blocks in the buffer cache and 
    /// blocks read from disk.
    /// </summary>
    public KernelLimitInfo ReadsPerCall
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["LOGICAL_READS_PER_CALL"]);
      }
    }

    /// <summary>
    /// Specifies to the amount of private space a session can allocate in the 
    /// shared pool of the system global area (SGA).
    /// </summary>
    public KernelLimitInfo PrivateSGA
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["PRIVATE_SGA"]);
      }
    }

    /// <summary>
    /// Allows combining characteristics empirically weighted according to 
    /// each resource limit to a total "cost for a session" that is compared 
    /// to a cost limit.
    /// </summary>      
    public KernelLimitInfo CompositeLimit
    {
      get
      {
        return (KernelLimitInfo)(m_hashTable["COMPOSITE_LIMIT"]);
      }
    }
    #endregion

    #region internal methods

    /// <summary>
    /// re-initialises all the kernel limits of the hast table if the user 
    /// cannot alter the profile 
    /// </summary>
    internal void ReInitializeAllLimits()
    {
      if (m_hashTable != null)
      {
        // Every value is cast to ResourceLimitInfoBase, so every entry added to the table must
        // derive from it.
        foreach (DictionaryEntry limit in m_hashTable)
        {
          ((ResourceLimitInfoBase)limit.Value).ReInitialize();
        }
      }
    }

    internal void InitializeAllLimits()
    {
      if (m_hashTable != null)
      {
        foreach (DictionaryEntry limit in m_hashTable)
        {
          ((ResourceLimitInfoBase)limit.Value).InitAttributes();
        }
      }
    }

    /// <summary>
    /// sets a particular limit value with the limit name passed as an argument
    /// </summary> 
    internal void SetKernelLimit(string limitName, string limitValue)
    {
      // bug 5266558 - Problem with case sensitive names 
      //kernel limit names are case insensitive
      KernelLimitInfo limit = (KernelLimitInfo)(m_hashTable[limitName.Trim().ToUpper()]);
      // A name outside the nine known limits is an internal error rather than a user error,
      // because names come from the catalog.
      if (limit == null)
        throw new OmoException(ErrRes.OMO_INTERNAL_ERR);

      // The trimmed value is compared to the enum names ignoring case, so "default", "DEFAULT" and
      // " Unlimited " all match a keyword.
      string strlimitValue = limitValue.Trim();
      // following the server style
      if (String.Compare(strlimitValue,ResourceLimitValueType.Default.ToString(),
        true) == 0)
      {
        limit.ValueType = ResourceLimitValueType.Default;
        // The number is zeroed for both keywords, so a value left from an earlier load does not
        // survive.
        limit.LimitValue = 0;
      }
      else if (String.Compare(strlimitValue, 
                 ResourceLimitValueType.Unlimited.ToString(), true) == 0)
      {
        limit.ValueType = ResourceLimitValueType.Unlimited;
        limit.LimitValue = 0;
      }
      else
      {
        limit.ValueType = ResourceLimitValueType.Value;
        // Anything other than the two keywords must parse as an Int32. "250" gives 250, while
        // "10K" or "3000000000" throws a FormatException or OverflowException out of this method.
        limit.LimitValue = Int32.Parse(limitValue);
      }
      // PRIVATE_SGA read from the database is always taken as bytes. Any unit set earlier by a
      // caller is reset on every load, and the other limits keep theirs.
      if (limitName.ToUpper().Trim() == "PRIVATE_SGA")
      {
        limit.LimitUnit = MemoryUnit.Bytes;
      }
      // Both states are set last, so they only mark the limit as matching the database once its
      // value has been stored.
      limit.InternalState = InternalObjectState.Database;
      limit.State = ObjectState.InDatabase;
    }

    /// <summary>
    /// <para>
    /// Get the string to create or alter the profile.
    /// </para>
    /// </summary>
    internal string GetCreateLimitStrings()
    {
      StringBuilder strBld = new StringBuilder();
      if (m_hashTable != null)
      {
        string strCreateLimit;
        // Each limit that yields a non-empty clause is preceded by CRLF. Clauses A and B give
        // "\r\nA\r\nB", and the result is empty when no limit contributes.
        foreach (DictionaryEntry kvp in m_hashTable)
        {
          strCreateLimit = (((ResourceLimitInfoBase)kvp.Value))
                            .GetCreateLimit();
          if (strCreateLimit.Length != 0)
          {
            strBld.Append("\r\n");
            strBld.Append(strCreateLimit);
          }
        }
      }

      return strBld.ToString();
    }

    /// <summary>
    /// This has the same shape as the create string, but it uses GetAlteredLimit, and limits
    /// returning an empty string are left out.
    /// </summary>
    internal string GetAlterLimitStrings()
    {
      StringBuilder strBld = new StringBuilder();
      if (m_hashTable != null)
      {
        string strAlteredLimit;
        foreach (DictionaryEntry kvp in m_hashTable)
        {
          strAlteredLimit = (((ResourceLimitInfoBase)kvp.Value))
                            .GetAlteredLimit();
          if (strAlteredLimit.Length != 0)
          {
            strBld.Append("\r\n");
            strBld.Append(strAlteredLimit);
          }
        }
      }

      return strBld.ToString();
    }

    /// <summary>
    /// Marks every limit as present in the database without reading any values.
    /// </summary>
    internal void ObjectExistsInDB()
    {
      if (m_hashTable != null)
      {
        foreach (DictionaryEntry kvp in m_hashTable)
        {
          ((ResourceLimitInfoBase)kvp.Value).InternalState =
                                                InternalObjectState.Database;
          ((ResourceLimitInfoBase)kvp.Value).State = ObjectState.InDatabase;
        }
      }
    }
    #endregion
  }
}
