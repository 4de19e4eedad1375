/*
 * Holds one advisor task recommendation, identified by a numeric id read from a data reader row,
 * and tied to a parent object whose connection it shares.
 */
using Oracle.DataAccess.Client;
using System;

namespace Oracle.Management.Omo
{
  public class AdvisorTaskRec : OmoObject
  {
    #region Private members
    private decimal m_recId;
    #endregion //End of Private members

    #region Constructors
    internal AdvisorTaskRec(OmoObject obj)
      : base(TypeOfDatabaseObject.AdvisorTaskRec)
    {
      // A parent is required because its connection is copied below.
      if (obj == null)
      {
        throw new ArgumentNullException();
      }
      m_parent = obj;
      m_ownerSchema = String.Empty;
      m_schema = String.Empty;
      m_conn = obj.m_conn;
      m_recId = 0;
    }
    #endregion //End of Constructors

    #region Public Functions
    public decimal RecId
    {
      get { return m_recId; }
    }

    public override void Initialize()
    {
      if (m_state == ObjectState.InDatabase)
      {
        m_isInitialized = true;
      }
    }
    #endregion //End of Public Functions

    #region Protected Functions
    protected override void DoRefresh()
    { 
    }
    #endregion //End of Protected Functions

    #region Internal Functions
    internal virtual void FillAdvisorTaskRecData(OracleDataReader dataReader)
    {
      // Unboxing requires the REC_ID value to be a decimal; until this runs RecId stays 0.
      m_recId = (decimal)dataReader["REC_ID"];
    }
    #endregion //End of Internal Functions
  }
}
