/*
 * Keeps one info object per password profile limit in a Hashtable keyed by the limit's uppercase
 * name, filled once by the constructor. SetPasswordLimit parses a name and value pair into the
 * matching entry and marks it as being in the database. The other internal methods loop over every
 * entry through the common ResourceLimitInfoBase type to re-initialize it, initialize its
 * attributes, mark it as existing, or collect its create or alter clause. The typed properties
 * read the same entries, so they return the objects these methods update.
 */
using System;
using System.Text;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary> 
	/// A object encapsulating a collection of password limits.  
	/// </summary>
	public class PasswordLimits
	{
    /// <summary>
    /// Keys are the exact uppercase limit names, so any lookup must uppercase the name first or it
    /// finds nothing.
    /// </summary>
    private Hashtable m_hashTable = new Hashtable();
		/// <summary>
		/// constructor
		/// </summary>
		public PasswordLimits()
		{
      ConstructLimitInfo();
		}

		private void ConstructLimitInfo()
    {
      //Add limits to collection
      m_hashTable.Add("FAILED_LOGIN_ATTEMPTS", new PasswordLimitInfo("FAILED_LOGIN_ATTEMPTS"));

      m_hashTable.Add("PASSWORD_LIFE_TIME", new PasswordLimitInfo("PASSWORD_LIFE_TIME"));

      m_hashTable.Add("PASSWORD_REUSE_TIME", new PasswordLimitInfo("PASSWORD_REUSE_TIME"));

      m_hashTable.Add("PASSWORD_REUSE_MAX", new PasswordLimitInfo("PASSWORD_REUSE_MAX"));

      m_hashTable.Add("PASSWORD_LOCK_TIME", new PasswordLimitInfo("PASSWORD_LOCK_TIME"));

      m_hashTable.Add("PASSWORD_GRACE_TIME", new PasswordLimitInfo("PASSWORD_GRACE_TIME"));

      // This entry uses a different info type from the other six, which is why VerifyFunction and
      // SetPasswordLimit cast it to PasswordVerifyFunctionInfo instead of PasswordLimitInfo.
      m_hashTable.Add("PASSWORD_VERIFY_FUNCTION", new PasswordVerifyFunctionInfo("PASSWORD_VERIFY_FUNCTION"));
    }

    /// <summary> Information for the FAILED_LOGIN_ATTEMPTS profile limit.</summary>
    public PasswordLimitInfo FailedLoginAttempts
    {
      get
      {
        return (PasswordLimitInfo) m_hashTable["FAILED_LOGIN_ATTEMPTS"];       
      }
    }

    /// <summary> Information for the PASSWORD_REUSE_TIME profile limit. </summary>
    public PasswordLimitInfo ReuseTime
    {
      get
      {
        return (PasswordLimitInfo) m_hashTable["PASSWORD_REUSE_TIME"];       
      }
    }

    /// <summary> Information for the PASSWORD_REUSE_MAX profile limit. </summary>
    public PasswordLimitInfo MaximumReuse
    {
      get
      {
        return (PasswordLimitInfo) m_hashTable["PASSWORD_REUSE_MAX"];       
      }
    }

    /// <summary> Information for the PASSWORD_LIFE_TIME profile limit. </summary>
    public PasswordLimitInfo LifeTime
    {
      get
      {
        return (PasswordLimitInfo) m_hashTable["PASSWORD_LIFE_TIME"];      
      }
    }

    /// <summary> Information for the PASSWORD_LOCK_TIME profile limit. </summary>
    public PasswordLimitInfo LockTime
    {
      get
      {
        return (PasswordLimitInfo) m_hashTable["PASSWORD_LOCK_TIME"];        
      }
    }

    /// <summary> Information for the PASSWORD_GRACE_TIME profile limit.</summary>
    public PasswordLimitInfo GraceTime
    {
      get
      {
        return (PasswordLimitInfo)m_hashTable["PASSWORD_GRACE_TIME"];
      }
    }

    /// <summary> Information for the PASSWORD_VERIFY_FUNCTION profile limit. </summary>
    public PasswordVerifyFunctionInfo VerifyFunction
    {
      get
      {
        return (PasswordVerifyFunctionInfo) m_hashTable["PASSWORD_VERIFY_FUNCTION"];       
      }
    }

    /// <summary>
    /// Each entry is cast to ResourceLimitInfoBase, so both PasswordLimitInfo and
    /// PasswordVerifyFunctionInfo values are handled by the same loop.
    /// </summary>
    internal void ReInitializeAllLimits()
    {
      if(m_hashTable != null)
      {
        foreach(DictionaryEntry de in m_hashTable)
          ((ResourceLimitInfoBase)de.Value).ReInitialize();
      }        
    }
    
    internal void InitializeAllLimits()
    {
      if(m_hashTable != null)
      {
        foreach(DictionaryEntry de in m_hashTable)
          ((ResourceLimitInfoBase)de.Value).InitAttributes();
      }        
    }

    internal void SetPasswordLimit(string limitName, string limitValue)
    {
      // Trimming and uppercasing makes the lookup case-insensitive, so " password_life_time "
      // finds the PASSWORD_LIFE_TIME entry.
      string LimitName = limitName.Trim().ToUpper();
      PasswordLimitInfo pli = null;
      PasswordVerifyFunctionInfo vfi = null;
      if (LimitName != "PASSWORD_VERIFY_FUNCTION")
      {
        pli = (PasswordLimitInfo) m_hashTable[LimitName];
        // A name that is not one of the seven keys gives null here and is reported as an internal
        // error.
        if (pli == null)
          throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

        // Only the keywords are compared case-insensitively; a numeric value such as "10" falls
        // through to the last branch.
        string lv = limitValue.Trim().ToUpper();
        if (lv == "DEFAULT")
        {
          pli.ValueType = ResourceLimitValueType.Default;
          pli.LimitValue = string.Empty;
        }
        else if (lv == "UNLIMITED")
        {
          pli.ValueType = ResourceLimitValueType.Unlimited;
          pli.LimitValue = string.Empty;
        }
        else
        {
          pli.ValueType = ResourceLimitValueType.Value;
          // The untrimmed original string is stored, not the uppercased copy used for the
          // comparison.
          pli.LimitValue = limitValue;
        }

        // The entry is marked as read from the database, presumably so that later alter output
        // compares against this value.
        pli.InternalState = InternalObjectState.Database;
        pli.State = ObjectState.InDatabase;
      }
      else
      {
        // No null check is needed because the constructor always adds this key.
        vfi = (PasswordVerifyFunctionInfo) m_hashTable[LimitName];
        string lv = limitValue.Trim().ToUpper();
        if (lv == "DEFAULT")
        {
          vfi.ValueType = VerifyFunctionValueType.Default;
          vfi.LimitValue = string.Empty;
        }
        else if (lv == "NULL")
        {
          vfi.ValueType = VerifyFunctionValueType.Null;
          vfi.LimitValue = string.Empty;
        }
        else
        {
          vfi.ValueType = VerifyFunctionValueType.Function;
          vfi.LimitValue = limitValue;
        }      

        vfi.InternalState = InternalObjectState.Database;
        vfi.State = ObjectState.InDatabase;
      }
    }

    /// <summary>
    /// Entries that return an empty clause are skipped. Each non-empty clause is prefixed with
    /// CRLF, so the result either starts with a line break or is empty. Clauses come out in
    /// Hashtable enumeration order, not insertion order.
    /// </summary>
    internal string GetCreateLimitStrings()
    {
      StringBuilder sbStringsForCreateLimits = new StringBuilder();
      if(m_hashTable != null)
      {
        string CreateLimitCl = null;
        foreach(DictionaryEntry de in m_hashTable)
        {
          CreateLimitCl = ((ResourceLimitInfoBase)de.Value).GetCreateLimit();
          if (CreateLimitCl.Length != 0)
          {
            sbStringsForCreateLimits.Append("\r\n");
            sbStringsForCreateLimits.Append(CreateLimitCl);
          }
        }
      }            
      return sbStringsForCreateLimits.ToString();
    }

    /// <summary>
    /// Builds the alter clauses the same way as GetCreateLimitStrings, using each entry's
    /// GetAlteredLimit.
    /// </summary>
    internal string GetAlterLimitStrings()
    {
      StringBuilder sbStringsForAlterLimits = new StringBuilder();
      if(m_hashTable != null)
      {
        string AlterLimitCl = null;
        foreach(DictionaryEntry de in m_hashTable)
        {
          AlterLimitCl = ((ResourceLimitInfoBase)de.Value).GetAlteredLimit();
          if (AlterLimitCl.Length != 0)
          {
            sbStringsForAlterLimits.Append("\r\n");
            sbStringsForAlterLimits.Append(AlterLimitCl);
          }
        }
      }       
      return sbStringsForAlterLimits.ToString();
    }

    /// <summary>
    /// Sets both the internal and public state of all seven entries at once, the same states
    /// SetPasswordLimit sets for a single entry.
    /// </summary>
    internal void ObjectExistsInDB()
    {      
      if(m_hashTable != null)
      {
        foreach(DictionaryEntry de in m_hashTable)
        {
          ((ResourceLimitInfoBase)de.Value).InternalState = InternalObjectState.Database;
          ((ResourceLimitInfoBase)de.Value).State = ObjectState.InDatabase;
        }
      }      
    }	
  }
}
