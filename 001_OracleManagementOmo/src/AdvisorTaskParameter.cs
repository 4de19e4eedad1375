using System;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// A datamodel class representing Advisor Task parameter.
  /// </summary>
  public class AdvisorTaskParameter : OmoObject
  {
    #region Public interface
    /// <summary>
    /// Constructs an AdvisorTaskParameter object belonging to the given Advisor task.
    /// </summary>
    public AdvisorTaskParameter(AdvisorTask task)
      : base(TypeOfDatabaseObject.AdvisorTaskParameter)
    {
      if (task == null)
        throw new ArgumentNullException();
      m_parent = task;
      // Empty strings rather than null. The Value setter calls Equals on m_value.
      m_ownerSchema = String.Empty;
      m_schema = String.Empty;
      m_conn = task.m_conn;
      m_value = String.Empty;
    }

    /// <summary>
    /// Get/Sets value of Advisor Task parameter.
    /// </summary>
    public string Value
    {
      get { return m_value; }
      set
      {
        // Only an attribute in the database that is not initialized is rejected. A prototype can
        // be set freely.
        if (m_isInitialized == false && m_state == ObjectState.InDatabase)
          throw new InvalidOperationException();
        
        // The database snapshot is saved before the new value is stored, and only when the value
        // actually changes.
        if (!m_value.Equals(value))
        {
          SaveDBAttributes(InternalObjectState.Modified);
          m_value = value;
        }
      }
    }

    /// <summary>
    /// Marks the parameter as initialized if it exists in the database.
    /// </summary>
    public override void Initialize()
    {
        // For a parameter not in the database this does nothing and does not throw.
        if (m_state == ObjectState.InDatabase)
        {
            m_isInitialized = true;
        }
        
    }

    /// <summary>
    /// Refreshing is not performed for Advisor task parameters; this method does nothing.
    /// </summary>
    protected override void DoRefresh()
    {
    }
    #endregion

    #region Private / Internal members
    internal void FillAdvisorTaskParameterData(Oracle.DataAccess.Client.OracleDataReader dataReader)
    {
        // The value is stored directly, without marking the parameter Modified.
        m_value = (string)dataReader["PARAMETER_VALUE"];
    }

    private string m_value;

    #endregion
  }
}
