/*
 * Stores and reads ASP.NET Web Parts personalization data in an Oracle database by calling stored
 * procedures. Each operation gets a connection from OracleConnectionHelper, builds a
 * StoredProcedure command with the configured timeout, and adds its parameters in a fixed order.
 * Positional names such as ":1" mean the order of the Add calls must match each procedure's
 * signature. Blob load, save and reset work on the shared data of a page, or on one user's data
 * when a user name is given. The administrative methods FindState, GetCountOfState and ResetState
 * check their arguments and then pass them to private helpers for the shared or the user scope.
 * Initialize must run first, because it sets the connection string, application name and timeout
 * that every command uses.
 */
using System;
using System.Security.Permissions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System.Configuration.Provider;
using System.Collections.Specialized;
using System.Data;

namespace Oracle.Web.Personalization
{
 /// <summary>
 /// Personalization provider whose state is kept by application name, path and optionally user
 /// name. All persistence goes through stored procedures on the connection string read in
 /// Initialize.
 /// </summary>
 [AspNetHostingPermission(SecurityAction.InheritanceDemand,Level = AspNetHostingPermissionLevel.Minimal)]
 [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
 public class OraclePersonalizationProvider : PersonalizationProvider
 {
  /// <summary>
  /// Filled by Initialize from the connectionStringName attribute, trimmed. Every method passes it
  /// to OracleConnectionHelper.GetConnection.
  /// </summary>
  private string m_connectionString = string.Empty;
  /// <summary>
  /// Sent as the application-name parameter of every procedure call, so rows are kept apart per
  /// application.
  /// </summary>
  private string m_aspNetApplicationName = string.Empty;
  /// <summary>
  /// Stays -1 until Initialize runs; after that it is 30 by default, or the configured
  /// commandTimeout in seconds.
  /// </summary>
  private int m_commandTimeout = -1;
  /// <summary>
  /// Upper length limit shared by the application name, query paths, query user names and the items
  /// of the reset arrays. It is also the declared size of the array-bound path parameter.
  /// </summary>
  private const int MAXPATHLENGTH = 256;
  /// <summary>
  /// The setter checks its value, but Initialize writes the backing field directly and bypasses
  /// these checks.
  /// </summary>
  public override string ApplicationName
  {
   get
   {
    return m_aspNetApplicationName;
   }
   set
   {
    // A null name throws ArgumentNullException; an empty one throws ArgumentException.
    if (null == value)
     throw new ArgumentNullException("value");
    if (string.Empty == value)
     throw new ArgumentException("value");
    // Names of up to 256 characters are accepted; 257 characters or more throw ProviderException.
    if (value.Length > MAXPATHLENGTH)
    {
     throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_APPLICATION_NAME_TOO_LONG));
    }
    m_aspNetApplicationName = value;
   }
  }  
  /// <summary>
  /// Read-only; its value comes only from the commandTimeout configuration attribute.
  /// </summary>
  public int CommandTimeout
  {
   get { return m_commandTimeout; }
  }
  /// <summary>
  /// Reads the provider's configuration attributes. Each one is removed from config once it is
  /// read, so the final unrecognized-attribute check sees only keys this method did not handle.
  /// </summary>
  public override void Initialize(string name, NameValueCollection config)
  {
   if (null == config)
    throw new ArgumentNullException("config");
   if (string.IsNullOrEmpty(name))
   {
    // An empty or missing provider name falls back to the class's full name before base.Initialize
    // receives it.
    name = "Oracle.Web.Personalization.OraclePersonalizationProvider";
   }
   // Description handling runs before base.Initialize so that the base class gets a description
   // entry.
   Util.HandleDescriptionAttribute(config, ErrRes.PERSONALIZATION_PROVIDER_DESCRIPTION);
   base.Initialize(name, config);
   // The connection string is trimmed once here and then reused unchanged by every call.
   m_connectionString = Util.ReadConnectionString(config).Trim();
   config.Remove("connectionStringName");
   m_aspNetApplicationName = Util.ReadAndVerifyApplicationName(config);
   config.Remove("applicationName");
   
   // A missing commandTimeout defaults to "30". A non-numeric value makes Convert.ToInt32 throw
   // FormatException.
   m_commandTimeout = Convert.ToInt32(Util.GetConfigValue(config["commandTimeout"], "30"));
   config.Remove("commandTimeout");

   // Negative values are rejected, so commandTimeout="-5" throws ProviderException here.
   if ((m_commandTimeout < 0) || (m_commandTimeout > Int32.MaxValue))
   {
    throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_INVALID_COMMANDTIMEOUT_VALUE));
   }
 
   // Finish processing the configuration information
   Util.CheckForUnrecognizedAttribute(config);
  }
  #region Publicly Accessible Personalization Provider Methods
  /// <summary>
  /// Loads the shared blob for the path and, when a user name is given, that user's blob too. Both
  /// calls reuse one command: the first runs the shared (PAU) procedure, then the same command gets
  /// extra parameters and runs the per-user (PPU) procedure.
  /// </summary>
  protected override void LoadPersonalizationBlobs(WebPartManager webPartManager,
                                                           string path,
                                                           string userName,
                                                ref byte[] sharedDataBlob,
                                                ref byte[] userDataBlob)
  {
   OracleCommand command = null;
   OracleConnectionHolder holder = null; 
 
   try
   {
    // The connection holder is fetched inside try, so the finally block cleans up even when a
    // later step throws.
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    command = holder.Connection.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    // First call: application name, path and a Blob output, in that order.
    command.CommandText = "ora_aspnet_PAU_GetPgSettings";
    // Input parameter (ApplicationName)
    command.Parameters.Add(new OracleParameter(":1", m_aspNetApplicationName));
    command.Parameters[0].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (Path)
    command.Parameters.Add(new OracleParameter(":2", path)); 
    command.Parameters[1].OracleDbType = OracleDbType.Varchar2;   
    // Output parameter
    OracleParameter pageSettingsParam = new OracleParameter(":3", OracleDbType.Blob, ParameterDirection.Output);
    command.Parameters.Add(pageSettingsParam);
    // Executing command
    command.ExecuteNonQuery();
    // Returning value
    using (OracleBlob pageSettings = (OracleBlob)pageSettingsParam.Value)
    {
     // When the procedure returns a null BLOB, sharedDataBlob keeps whatever value the caller
     // passed in.
     if (!pageSettings.IsNull)
     {
      sharedDataBlob = pageSettings.Value;
     }
    }
    // Clean the Blob type param
    pageSettingsParam.Value = null;
    // An empty or null user name means only shared data was asked for, so the method stops after
    // the shared blob.
    if (string.IsNullOrEmpty(userName))
     return;
    // check whether only shared scope is requested
    if (!string.IsNullOrEmpty(userName))
    {
     // Input parameter (UserName)
     command.Parameters.Add(new OracleParameter(":4",
                                                 userName));
     // The per-user parameters are appended after the Blob output, so the output stays at index 2.
     // The procedure receives application, path, output, user name and current date, in that
     // order.
     command.Parameters[3].OracleDbType = OracleDbType.Varchar2;
 
     // Input parameter (CurrentDate)
     command.Parameters.Add(new OracleParameter(":5",
                                                 OracleDbType.Date,
                                                 new OracleDate(DateTime.Now),
                                                 ParameterDirection.Input));
    }
  
    // The same command and output parameter are re-executed under the per-user procedure name. The
    // result is read back through pageSettingsParam again.
    command.CommandText = "ora_aspnet_PPU_GetPgSettings";

    // Executing command
    command.ExecuteNonQuery();
    // Returning value
    using (OracleBlob pageSettings = (OracleBlob)pageSettingsParam.Value)
    {
     if (!pageSettings.IsNull)
     {
      // Filled only when the per-user procedure returns a non-null BLOB; otherwise the caller's
      // userDataBlob stays as it was.
      userDataBlob = pageSettings.Value;
     }
    }
   }
   finally
   {
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder);  
   }
  }
 
  /// <summary>
  /// Deletes the stored blob for the path. It runs the shared (PAU) procedure when userName is null
  /// or empty, and the per-user (PPU) procedure otherwise.
  /// </summary>
  protected override void ResetPersonalizationBlob(WebPartManager webPartManager,
                                                          string path,
                                                          string userName)
  {
   OracleCommand command = null;
   OracleConnectionHolder holder = null;
   try
   {
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    command = holder.Connection.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    // Input parameter (ApplicationName)
    command.Parameters.Add(new OracleParameter(":1",
                                                m_aspNetApplicationName));
    command.Parameters[0].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (Path)
    command.Parameters.Add(new OracleParameter(":2",
                                                   path)); 
    command.Parameters[1].OracleDbType = OracleDbType.Varchar2;
    // determine which stored procedure use
    if (string.IsNullOrEmpty(userName))
    {
     command.CommandText = "ora_aspnet_PAU_ResetPgSettings";     
    }
    else
    {
     // Per-user reset adds the user name and then the current date after the application and path
     // parameters. This order differs from the blob-saving call.
     command.CommandText = "ora_aspnet_PPU_ResetPgSettings";     
     // Input parameter (UserName)
     command.Parameters.Add(new OracleParameter(":3", userName));
     command.Parameters[2].OracleDbType = OracleDbType.Varchar2;        
 
     // Input parameter (CurrentDate)
     command.Parameters.Add(new OracleParameter(":4",
                                                 OracleDbType.Date,
                                                 new OracleDate(DateTime.Now),
                                                 ParameterDirection.Input));
    }
    // Executing command
    command.ExecuteNonQuery();
   }
   finally
   {
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder);     
   }
  }
 
  /// <summary>
  /// Saves dataBlob in two steps inside a transaction. The procedure first returns a BLOB locator
  /// through parameter :3, and then the bytes are written into that locator before the commit.
  /// </summary>
  protected override void SavePersonalizationBlob(WebPartManager webPartManager,
                                                          string path,
                                                          string userName,
                                                          byte[] dataBlob)
  {
   // no thing to save
   if ((null != dataBlob) && (0 == dataBlob.Length))
    return;
 // An empty array returns before any connection is opened, so stored data is not replaced by zero
 // bytes.
 OracleCommand command = null;
   OracleConnectionHolder holder = null;
   try
   {
    // creating command
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    OracleConnection conn = holder.Connection;
    command = conn.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    // Input parameter (ApplicationName)
    command.Parameters.Add(new OracleParameter(":1", m_aspNetApplicationName));
    command.Parameters[0].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (Path)
    command.Parameters.Add(new OracleParameter(":2", path)); 
    command.Parameters[1].OracleDbType = OracleDbType.Varchar2;   
    // Output parameter
    OracleParameter pageSettingsParam = new OracleParameter(":3",
                                                            OracleDbType.Blob,
                                                            ParameterDirection.Output);
    // The output locator is added third, and the current date fourth, for both procedures. For a
    // named user, the user name is appended as the fifth parameter.
    command.Parameters.Add(pageSettingsParam);
    // Input parameter (CurrentDate)
    command.Parameters.Add(new OracleParameter(":4",
                                                OracleDbType.Date,
                                                new OracleDate(DateTime.Now),
                                                ParameterDirection.Input));
    // check whether generic personalization is requester          
    if (string.IsNullOrEmpty(userName))
    {
     // No user name means the shared (PAU) procedure; otherwise the per-user (PPU) procedure is
     // used.
     command.CommandText = "ora_aspnet_PAU_SetPgSettings";
    }
    else
    {
     command.CommandText = "ora_aspnet_PPU_SetPgSettings";

     // Input parameter
     command.Parameters.Add(new OracleParameter(":5",
                                                 userName));
     command.Parameters[4].OracleDbType = OracleDbType.Varchar2;                                                
    }
    // BEGIN TRANSACTION
    OracleTransaction txn = conn.BeginTransaction();
    // The procedure call and the BLOB write share one transaction, so a failed write rolls back
    // the row the procedure produced.
    try
    {
     // Executing command
     command.ExecuteNonQuery();
     // Writing blob
     using (OracleBlob pageSettings = (OracleBlob)pageSettingsParam.Value)
     {
      // The bytes are written only when a locator came back. A null locator means nothing is
      // written, but the transaction still commits.
      if (!pageSettings.IsNull)
      {
       pageSettings.Write(dataBlob,
                          0,
                          dataBlob.Length);
      }
     }
     // END TRANSACTION
     txn.Commit();
    }
    catch
    {
     txn.Rollback();
     // The exception is rethrown after rollback, so callers see the original failure.
     throw;
    }
    finally
    {
     // txn is never null here, because BeginTransaction assigned it before the try. Dispose
     // therefore always runs.
     if (null != txn)
     {
      txn.Dispose();
      txn = null;
     }
    }
   }
   finally
   {    
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder);     
   }
  }
  #endregion
 #region Personalization Provider Methods
 
  /// <summary>
  /// Finds personalization state page by page. It checks the scope and paging values, checks and
  /// trims the query filters, then calls the shared or the user finder. totalRecords is set to 0
  /// first, so it has a value even if a check throws.
  /// </summary>
  public override PersonalizationStateInfoCollection FindState(PersonalizationScope scope,
                                                                PersonalizationStateQuery query,
                                                                int pageIndex,
                                                                int pageSize,
                                                                out int totalRecords)
  {
   totalRecords = 0;
   // validate parameters
   OraclePersonalizationProviderHelper.ValidatePersonalizationScope(scope);
   OraclePersonalizationProviderHelper.ValidatePagingParameters(pageIndex,
                                                                pageSize);
 
   string sharedPath = null;
   if (PersonalizationScope.Shared == scope)
   {
    if (null != query)
    {
     if (null != query.PathToMatch)
     {
      // A filter must be between 1 and 256 characters before trimming. For example, "  /a.aspx "
      // is 10 characters long, passes, and is sent as "/a.aspx".
      if ((0 >= query.PathToMatch.Length) || (MAXPATHLENGTH < query.PathToMatch.Length))
       throw new ArgumentException("query.PathToMatch");
      sharedPath = query.PathToMatch.Trim();
     }
    }
    // A null query or a null PathToMatch gives a null sharedPath, which the finder sends as a
    // database null.
    return FindSharedPersonalizationState(sharedPath,
                                           pageIndex,
                                           pageSize,
                                           out totalRecords);
   }
   else
   {
    // DateTime.MaxValue means "no inactivity filter" here; only a different date is passed on.
    DateTime userInactiveSinceDate = DateTime.MaxValue;
    string userName = null;
    if (null != query)
    {
     if (null != query.PathToMatch)
     {
      if ((0 >= query.PathToMatch.Length) || (MAXPATHLENGTH < query.PathToMatch.Length))
       throw new ArgumentException("query.PathToMatch");
      sharedPath = query.PathToMatch.Trim();
     }
     if (null != query.UsernameToMatch)
     {
      // User names use the same 1 to 256 length rule as paths.
      if ((0 >= query.UsernameToMatch.Length) || (MAXPATHLENGTH < query.UsernameToMatch.Length))
       throw new ArgumentException("query.UsernameToMatch");
      userName = query.UsernameToMatch.Trim();
     }
     if (query.UserInactiveSinceDate != DateTime.MaxValue)
     {
      userInactiveSinceDate = query.UserInactiveSinceDate;
     }
    }
    return FindUserPersonalizationState(sharedPath,
                                         userName,
                                         userInactiveSinceDate,
                                         pageIndex,
                                         pageSize,
                                         out totalRecords);
   }
  }
 
  /// <summary>
  /// Runs the find-state procedure with scope "user". It builds a list of
  /// UserPersonalizationStateInfo from the returned cursor and reads the total match count from a
  /// decimal output.
  /// </summary>
  private PersonalizationStateInfoCollection FindUserPersonalizationState(string sharedPath,
                                                                          string userName,
                                                                          DateTime userInactiveSinceDate,
                                                                          int pageIndex,
                                                                          int pageSize,
                                                                          out int totalRecords)
  {
   OracleCommand command = null;
   OracleConnectionHolder holder = null;
   totalRecords = 0;
   PersonalizationStateInfoCollection resColl;
   try
   {
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    command = holder.Connection.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    command.CommandText = "ora_aspnet_PA_FindState";
    // Input paremeter (ScopeKeyRecordType)
    command.Parameters.Add(new OracleParameter(":1", "user"));
    command.Parameters[0].OracleDbType = OracleDbType.Varchar2;   
    // Input parameter (ApplicationName)
    command.Parameters.Add(new OracleParameter(":2", m_aspNetApplicationName));
    command.Parameters[1].OracleDbType = OracleDbType.Varchar2;  
    // Input parameter (Path)
    command.Parameters.Add(new OracleParameter(":3", sharedPath == null ? OracleString.Null : (OracleString)sharedPath));
    command.Parameters[2].OracleDbType = OracleDbType.Varchar2;             
    // Input parameter (PageIndex, PageSize)
    command.Parameters.Add(new OracleParameter(":4", pageIndex));    
    command.Parameters.Add(new OracleParameter(":5", pageSize));
    // Output parameter (TotalRecords)
    OracleParameter totalRecordsParam = new OracleParameter(":6", OracleDbType.Decimal, ParameterDirection.Output);
    command.Parameters.Add(totalRecordsParam);
    // Output parameter
    OracleParameter selectedRecordsParam = new OracleParameter(":7", OracleDbType.RefCursor, ParameterDirection.Output);
    command.Parameters.Add(selectedRecordsParam);
    // Adding UserName filter
    command.Parameters.Add(":8", OracleDbType.Varchar2);
    if (!string.IsNullOrEmpty(userName))
    {
     command.Parameters[7].Value = userName.Trim();
    }
    // The inactivity date is added as a ninth parameter only when a filter was given, so the
    // procedure receives either 8 or 9 arguments.
    if (DateTime.MaxValue != userInactiveSinceDate)
    {
     command.Parameters.Add(new OracleParameter(":9",
                                                 OracleDbType.Date,
                                                 new OracleDate(userInactiveSinceDate),
                                                 ParameterDirection.Input));
    }
    // Executing command
    command.ExecuteNonQuery();
    // Processing results
    resColl = new PersonalizationStateInfoCollection();
    // Querying result set
    if (!(selectedRecordsParam.Value as OracleRefCursor).IsNull)
    {
     // The cursor is read only when it is not null. The reader is disposed by the using block.
     using (OracleDataReader _DataReader = ((OracleRefCursor)selectedRecordsParam.Value).GetDataReader())
     {
      if (_DataReader != null)
      {
       if (_DataReader.HasRows)
       {
        while (_DataReader.Read())
        {
         // Column 0 is skipped. Columns 1 to 5 are path, last update, size, user name and last
         // activity. Null dates become DateTime.MinValue and a null size becomes 0.
         resColl.Add(new UserPersonalizationStateInfo(
          _DataReader.GetString(1), // column is not allowed to contain null
          _DataReader.IsDBNull(2) ? DateTime.MinValue : _DataReader.GetDateTime(2),
          _DataReader.IsDBNull(3) ? 0 : (int)_DataReader.GetDecimal(3),
          _DataReader.GetString(4), // column is not allowed to contain null
          _DataReader.IsDBNull(5) ? DateTime.MinValue : _DataReader.GetDateTime(5)));
        }        
       }
      }
     }
    }
    // A null total leaves totalRecords at 0. Otherwise the decimal is cast to int.
    if (!((OracleDecimal)totalRecordsParam.Value).IsNull)
    {
     totalRecords = (int)((OracleDecimal)totalRecordsParam.Value).Value;  
    }
   }
   finally
   {
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder);     
   }
   // resColl is assigned only after the command runs, so the method returns either a list,
   // possibly empty, or throws.
   return resColl; 
  }
 
  /// <summary>
  /// Runs the same find-state procedure with scope "shared" and no user filters. Each row becomes a
  /// SharedPersonalizationStateInfo.
  /// </summary>
  private PersonalizationStateInfoCollection FindSharedPersonalizationState(string sharedPath,
                                                                            int pageIndex,
                                                                            int pageSize,
                                                                            out int totalRecords)
  {
   OracleCommand command = null;
   OracleConnectionHolder holder = null;
   // Starts as null; if the command throws, the exception passes through and this value is never
   // returned.
   PersonalizationStateInfoCollection resColl = null;
   totalRecords = 0;
   try
   {
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    command = holder.Connection.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    command.CommandText = "ora_aspnet_PA_FindState";
    // Input paremeter (ScopeKeyRecordType)
    command.Parameters.Add(new OracleParameter(":1", "shared"));
    command.Parameters[0].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (ApplicationName)
    command.Parameters.Add(new OracleParameter(":2", m_aspNetApplicationName));
    command.Parameters[1].OracleDbType = OracleDbType.Varchar2;     
    // Input parameter (SharedPath)
    command.Parameters.Add(new OracleParameter(":3", sharedPath == null ? OracleString.Null : (OracleString)sharedPath));
    command.Parameters[2].OracleDbType = OracleDbType.Varchar2;         
    // Input parameter (PageIndex, PageSize)
    command.Parameters.Add(new OracleParameter(":4", pageIndex));    
    command.Parameters.Add(new OracleParameter(":5", pageSize));
    // Output parameter (TotalRecords)
    OracleParameter totalRecordsParam = new OracleParameter(":6", OracleDbType.Decimal, ParameterDirection.Output);
    command.Parameters.Add(totalRecordsParam);
    // Output parameter
    OracleParameter selectedRecordsParam = new OracleParameter(":7", OracleDbType.RefCursor, ParameterDirection.Output);
    command.Parameters.Add(selectedRecordsParam);
    // Executing command
    command.ExecuteNonQuery();
    // Processing results
    resColl = new PersonalizationStateInfoCollection();
    // querying result set
    if (!(selectedRecordsParam.Value as OracleRefCursor).IsNull)
    {
     using (OracleDataReader _DataReader = ((OracleRefCursor)selectedRecordsParam.Value).GetDataReader())
     {
      if (_DataReader != null)
      {
       if (_DataReader.HasRows)
       {
        while (_DataReader.Read())
        {
         // Columns 1 to 5: path, last updated date, size, and the size and count of the per-user
         // personalizations, passed on to SharedPersonalizationStateInfo. Null numbers become 0.
         resColl.Add(new SharedPersonalizationStateInfo(
          _DataReader.GetString(1), // column is not allowed to contain null
          _DataReader.IsDBNull(2) ? DateTime.MinValue : _DataReader.GetDateTime(2),
          _DataReader.IsDBNull(3) ? 0 : (int)_DataReader.GetOracleDecimal(3).Value,
          _DataReader.IsDBNull(4) ? 0 : (int)_DataReader.GetOracleDecimal(4).Value,
          _DataReader.IsDBNull(5) ? 0 : (int)_DataReader.GetOracleDecimal(5).Value));
        }
       }
      }
     }
    }
    // querying result parameters
    if (!((OracleDecimal)totalRecordsParam.Value).IsNull)
    {
     // The total can be larger than the page. For example, 45 matches with pageSize 20 gives at
     // most 20 rows and totalRecords = 45.
     totalRecords = (int)((OracleDecimal)totalRecordsParam.Value).Value;
    } 
   }
   finally
   {
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder);     
   }
   return resColl;
  }
 
  /// <summary>
  /// Counts the stored state that matches the query. It uses the same filter checks and trimming as
  /// FindState, but has no paging.
  /// </summary>
  public override int GetCountOfState(PersonalizationScope scope,
                                      PersonalizationStateQuery query)
  {
   // validate parameters
   OraclePersonalizationProviderHelper.ValidatePersonalizationScope(scope);
   string sharedPath = null;
   if (PersonalizationScope.Shared == scope)
   {
    // validate query
    if (null != query)
    {
     if (null != query.PathToMatch)
     {
      if ((0 >= query.PathToMatch.Length) || (MAXPATHLENGTH < query.PathToMatch.Length))
       throw new ArgumentException("query.PathToMatch");
      sharedPath = query.PathToMatch.Trim();
     }
    }
    // A null query counts all shared state for the application.
    return GetCountOfSharedPersonalizationState(sharedPath);
   }
   else
   {
    // validate query
    DateTime userInactiveSinceDate = DateTime.MaxValue;
    string userName = null;
    if (null != query)
    {
     if (null != query.PathToMatch)
     {
      if ((0 >= query.PathToMatch.Length) || (MAXPATHLENGTH < query.PathToMatch.Length))
       throw new ArgumentException("query.PathToMatch");
      sharedPath = query.PathToMatch.Trim();
     }
     if (null != query.UsernameToMatch)
     {
      if ((0 >= query.UsernameToMatch.Length) || (MAXPATHLENGTH < query.UsernameToMatch.Length))
       throw new ArgumentException("query.UsernameToMatch");
      userName = query.UsernameToMatch.Trim();
     }
     if (query.UserInactiveSinceDate != DateTime.MaxValue)
     {
      userInactiveSinceDate = query.UserInactiveSinceDate;
     }
    }
    // An empty filter set, with null path, null user and MaxValue date, counts all user state for
    // the application.
    return GetCountOfUserPersonalizationState(sharedPath,
                                              userName,
                                              userInactiveSinceDate);
   } 
  }
 
  /// <summary>
  /// Calls the count procedure with scope "shared" and reads the result from a decimal output; a
  /// null result gives 0.
  /// </summary>
  private int GetCountOfSharedPersonalizationState(string sharedPath)
  {
   OracleCommand command = null;
   OracleConnectionHolder holder = null;   
   int countOfStateResults = 0;
   try
   {
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    command = holder.Connection.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    command.CommandText = "ora_aspnet_PA_GetCountOfState";
    // Input paremeter (ScopeKeyRecordType)
    command.Parameters.Add(new OracleParameter(":1", "shared"));
    command.Parameters[0].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (ApplicationName)
    command.Parameters.Add(new OracleParameter(":2", m_aspNetApplicationName));
    command.Parameters[1].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (SharedPath)
    command.Parameters.Add(new OracleParameter(":3", sharedPath == null ? OracleString.Null : (OracleString)sharedPath));
    command.Parameters[2].OracleDbType = OracleDbType.Varchar2;     
    // Output parameter
    OracleParameter countOfStateResultsParam = new OracleParameter(":4",
                                                                   OracleDbType.Decimal,
                                                                   ParameterDirection.Output);
    command.Parameters.Add(countOfStateResultsParam);
    // Executing command
    command.ExecuteNonQuery();
    if (!((OracleDecimal)countOfStateResultsParam.Value).IsNull)
    {
     countOfStateResults = (int)((OracleDecimal)countOfStateResultsParam.Value).Value;
    }
   }
   finally
   {
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder);     
   }
   return countOfStateResults;
  }
 
  /// <summary>
  /// User-scope count. Parameters 1 to 4 match the shared count; a user-name parameter and an
  /// optional inactivity date follow.
  /// </summary>
  private int GetCountOfUserPersonalizationState(string sharedPath,
                                                 string userName,
                                                 DateTime userInactiveSinceDate)
  {
   OracleCommand command = null;
   OracleConnectionHolder holder = null;   
   int countOfStateResults = 0;
   try
   {
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    command = holder.Connection.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    command.CommandText = "ora_aspnet_PA_GetCountOfState";
    // Input paremeter (ScopeKeyRecordType)
    command.Parameters.Add(new OracleParameter(":1", "user"));
    command.Parameters[0].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (ApplicationName)
    command.Parameters.Add(new OracleParameter(":2", m_aspNetApplicationName));
    command.Parameters[1].OracleDbType = OracleDbType.Varchar2;
    // Input parameter (SharedPath)
    command.Parameters.Add(new OracleParameter(":3", sharedPath == null ? OracleString.Null : (OracleString)sharedPath));
    command.Parameters[2].OracleDbType = OracleDbType.Varchar2;     
    // Output parameter
    OracleParameter countOfStateResultsParam = new OracleParameter(":4",
                                                                   OracleDbType.Decimal,
                                                                   ParameterDirection.Output);
    command.Parameters.Add(countOfStateResultsParam);
    // Adding UserName filter
    command.Parameters.Add(":5", OracleDbType.Varchar2);
    if (!string.IsNullOrEmpty(userName))
    {
     command.Parameters[4].Value = userName.Trim();
    }
    if (DateTime.MaxValue != userInactiveSinceDate)
    {
     command.Parameters.Add(new OracleParameter(":6",
                                                 OracleDbType.Date,
                                                 new OracleDate(userInactiveSinceDate),
                                                 ParameterDirection.Input));
    }
    // executing command
    command.ExecuteNonQuery();
    if (!((OracleDecimal)countOfStateResultsParam.Value).IsNull)
    {
     // The decimal count is cast to int.
     countOfStateResults = (int)((OracleDecimal)countOfStateResultsParam.Value).Value;
    }
   }
   finally
   {
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder);     
   }
   return countOfStateResults;
  }
 
  /// <summary>
  /// Deletes stored state for the given paths and/or users and returns the number of records the
  /// procedures report. Paths are checked and trimmed against the 256 limit before the scope rules
  /// are applied.
  /// </summary>
  public override int ResetState(PersonalizationScope scope,
                                 string[] paths,
                                 string[] usernames)
  {
   // validate parameters
   OraclePersonalizationProviderHelper.ValidatePersonalizationScope(scope);
   if (paths != null)
    paths = OraclePersonalizationProviderHelper.ValidateAndTrimStrings(paths,
                                                                       "paths",
                                                                       MAXPATHLENGTH);
   if (PersonalizationScope.Shared == scope)
   {
    // Shared state has no user dimension, so any usernames array is rejected.
    if (usernames != null)
    {
     // users are not support in shared scope
     throw new ArgumentException("usernames");
    }
    // A null paths array resets all shared state for the application. A non-empty array resets
    // those paths. An empty array falls through to ArgumentException.
    if ((paths == null) || ((paths != null) && (paths.Length >= 1)))
    {
     return ResetSharedState(paths);
    }
    else
    {
     throw new ArgumentException();
    }
   }
   else
   {
    // Users and paths can be combined only with a single path. For example, paths ["/a","/b"] with
    // usernames ["u"] throws here.
    if ((usernames != null) && 
        (paths != null) && 
        (paths.Length > 1))
     throw new ArgumentException("paths");
    // User names are checked and trimmed only after the combination check above has passed.
    if (usernames != null)
    {
     usernames = OraclePersonalizationProviderHelper.ValidateAndTrimStrings(usernames,
                                                                            "userNames",
                                                                            MAXPATHLENGTH);
    }
    // check whether conditions are fullfiled
    if ((null == paths && null == usernames) ||
        (null == usernames && (null != paths && paths.Length >= 1)) ||
        ((null != paths && 1 == paths.Length) && (null != usernames && usernames.Length >= 1)) ||
        (null == paths && (null != usernames && usernames.Length >= 1)))
    {
     // Accepted forms are: nothing given (all user state), paths only, exactly one path with
     // users, or users only.
     return ResetUserState(paths, usernames);
    }
    else
    {
     throw new ArgumentException();
    }
   }
  }
  
  /// <summary>
  /// Resets shared state with one procedure call that uses Oracle array binding. The procedure runs
  /// once per path, and the per-row counts it reports are summed.
  /// </summary>
  private int ResetSharedState(string[] paths)
  {
   OracleConnection conn = null;
   OracleCommand command = null;
   OracleConnectionHolder holder = null;
   OracleTransaction txn = null;
   int totalRecords = 0;
   try
   {
    // creating connection
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    conn = holder.Connection;
    command = conn.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    command.CommandText = "ora_aspnet_PA_ResetSharedState";
    // Output parameter
    OracleParameter totalRecordsParam = new OracleParameter(":1",
                                                            OracleDbType.Decimal);
    totalRecordsParam.Direction = ParameterDirection.Output;
    command.Parameters.Add(totalRecordsParam);
    // Input parameter [Required]
    OracleParameter applicationNameParam = new OracleParameter(":2", OracleDbType.Varchar2);
    applicationNameParam.Direction = ParameterDirection.Input;
    command.Parameters.Add(applicationNameParam);
    if (null != paths)
    {
     // settings array bind count for paths
     int bindCount = paths.Length;
     // With ArrayBindCount set, every bound input parameter must hold an array of that length. For
     // that reason the application name is repeated once per path.
     command.ArrayBindCount = bindCount;
     // Values for applicationName param
     string[] applicationName = new string[bindCount];    
     for (int i = 0; i < bindCount; i++)
     {
      applicationName[i] = m_aspNetApplicationName.Trim();
     }
     applicationNameParam.Value = applicationName;
     // paths input parameter
     OracleParameter pathsParam = new OracleParameter(":3", OracleDbType.Varchar2, MAXPATHLENGTH);
     pathsParam.Direction = ParameterDirection.Input;
     pathsParam.Value = paths;
     command.Parameters.Add(pathsParam);
    }
    else
    {
     // With no paths, the command runs once with a plain application-name value and without a path
     // parameter.
     applicationNameParam.Value = m_aspNetApplicationName;
    }
    // BEGIN TRANSACTION
    txn = conn.BeginTransaction();
    try
    {
     // executing command
     command.ExecuteNonQuery();
     // END TRANSACTION
     txn.Commit();
    }
    catch
    {
     // ROLLBACK TRANSACTION
     txn.Rollback();
    }
    // Array binding returns one OracleDecimal per path, and these are summed. For example, three
    // paths reporting 1, 0 and 2 give 3. A single execution returns one OracleDecimal instead.
    if (null != totalRecordsParam.Value)
    {
     if (totalRecordsParam.Value is OracleDecimal[])
     {
      Array.ForEach<OracleDecimal>(totalRecordsParam.Value as OracleDecimal[],
                                   delegate(OracleDecimal element)
                                   {
                                    totalRecords += (int)element.Value;
                                   });
     }
     else if (totalRecordsParam.Value is OracleDecimal)
     {
      totalRecords = (int)((OracleDecimal)totalRecordsParam.Value).Value;
     }
    }
   }
   finally
   {
    if (null != txn)
    {
     txn.Dispose();
     txn = null;
    }
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder); 
   }
   return totalRecords;
  }
  
  /// <summary>
  /// Resets user state for optional paths and optional users. The per-user branch executes once for
  /// each user name, and every returned count is added to the total.
  /// </summary>
  private int ResetUserState(string[] paths,
                             string[] userNames)
  {
   OracleConnection conn = null;
   OracleCommand command = null;
   OracleConnectionHolder holder = null;
   int totalRecords = 0;
   try
   {
    // creating connection
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    conn = holder.Connection;
    command = conn.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    command.CommandText = "ora_aspnet_PA_ResetUserState";
    // Output parameter
    OracleParameter totalRecordsParam = new OracleParameter(":1",
                                                            OracleDbType.Decimal);
    totalRecordsParam.Direction = ParameterDirection.Output;
    command.Parameters.Add(totalRecordsParam);
    // Input parameter [Required]
    OracleParameter applicationNameParam = new OracleParameter(":2", OracleDbType.Varchar2);
    applicationNameParam.Direction = ParameterDirection.Input;
    if (null != paths)
    {
     // settings array bind count for paths
     int bindCount = paths.Length;
     // Only set when paths are given. ResetState allows just one path together with users, so in
     // that case each execution binds a single row.
     command.ArrayBindCount = bindCount;
     // Values for applicationName param
     string[] applicationName = new string[bindCount];    
     for (int i = 0; i < bindCount; i++)
     {
      applicationName[i] = m_aspNetApplicationName.Trim();
     }
     applicationNameParam.Value = applicationName;
    }
    else
    {
     applicationNameParam.Value = m_aspNetApplicationName.Trim();
    }
    // Added after its value is chosen, so it still sits at position 2, ahead of the path
    // parameter.
    command.Parameters.Add(applicationNameParam);
    // Input parameter
    OracleParameter pathsParam = new OracleParameter(":3", OracleDbType.Varchar2, MAXPATHLENGTH);
    pathsParam.Direction = ParameterDirection.Input;
    // The path parameter is always added; without paths its value is null and the procedure
    // receives a database null.
    pathsParam.Value = paths;
    command.Parameters.Add(pathsParam);
    // proccessing paths & userNames
    OracleTransaction txn = conn.BeginTransaction();
    try
    {
     // Without users there is a single execution, covering all users for the given paths, or
     // everything when paths is also null.
     if (null == userNames)
     {
      // executing command
      command.ExecuteNonQuery();
      // returning total records that was successfully executed
      if (totalRecordsParam.Value is OracleDecimal)
      {
       totalRecords = (int)((OracleDecimal)totalRecordsParam.Value).Value;
      }
      else if (totalRecordsParam.Value is OracleDecimal[])
      {
       Array.ForEach<OracleDecimal>(totalRecordsParam.Value as OracleDecimal[],
                                    delegate(OracleDecimal element)
                                    {
                                     totalRecords += (int)element.Value;
                                    });
      }
     }
     else
     {
      // Input paraemter (UserName, CurrentDate)
      OracleParameter currentDateParam = new OracleParameter(":4",
                                                             OracleDbType.Date);
      currentDateParam.Direction = ParameterDirection.Input;
      // directly assign null value for current date
      currentDateParam.Value = null;
      command.Parameters.Add(currentDateParam);
      OracleParameter userNameParam = new OracleParameter(":5",
                                                          OracleDbType.Varchar2);
      command.Parameters.Add(userNameParam);
      // iterating each user name argument
      foreach (string userName in userNames)
      {
       if (null != paths)
       {
        // Under array binding the user name must also be an array with one element per path row,
        // so it is repeated paths.Length times.
        string[] _userNames = new string[paths.Length];
        for (int i = 0; i < paths.Length; i++)
        {
         _userNames[i] = userName.Trim();
        }
        userNameParam.Value = _userNames;
       }
       else
       {
        // Without paths there is no array binding, so the user name is bound as a plain value.
        userNameParam.Value = userName;
       }
       // executing command
       command.ExecuteNonQuery();
       if (null != totalRecordsParam.Value)
       {
        if (totalRecordsParam.Value is OracleDecimal[])
        {
         Array.ForEach<OracleDecimal>(totalRecordsParam.Value as OracleDecimal[],
                                      delegate(OracleDecimal element)
                                      {
                                       totalRecords += (int)element.Value;
                                      });
        }
        else if (totalRecordsParam.Value is OracleDecimal)
        {
         // Counts add up across executions. For example, users "a" and "b" that each report 1
         // record give 2.
         totalRecords += (int)((OracleDecimal)totalRecordsParam.Value).Value;
        }
       }
      }
     }
     // END TRANSACTION
     txn.Commit();
    }
    catch
    {
     // ROLLBACK TRANSACTION
     txn.Rollback();
    }
   }
   finally
   {    
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder); 
   }
   return totalRecords;
  }
  /// <summary>
  /// Deletes user state for one path, or for all paths when path is null, optionally only for users
  /// inactive since the given date. It returns the count the procedure reports.
  /// </summary>
  public override int ResetUserState(string path,
                                     DateTime userInactiveSinceDate)
  {
   // validate parameters
   if (null != path)
   {
    // The path is trimmed before its length is checked, so a path of only spaces is rejected as
    // empty.
    path = path.Trim();
    if (0 >= path.Length)
    {
     throw new ArgumentException("path");
    }
   }
   OracleCommand command = null;
   OracleConnectionHolder holder = null;   
   int totalRecords = 0;
   try
   {
    holder = OracleConnectionHelper.GetConnection(m_connectionString);
    OracleConnection conn = holder.Connection;
    command = conn.CreateCommand();
    command.CommandType = CommandType.StoredProcedure;
    command.CommandTimeout = m_commandTimeout;   
    command.CommandText = "ora_aspnet_PA_ResetUserState";
    // Output parameter
    OracleParameter totalRecordsParam = new OracleParameter(":1", OracleDbType.Decimal);
    totalRecordsParam.Direction = ParameterDirection.Output;
    command.Parameters.Add(totalRecordsParam);
    // Input parameter
    OracleParameter applicationNameParam = new OracleParameter(":2", m_aspNetApplicationName);
    applicationNameParam.Direction = ParameterDirection.Input;
    applicationNameParam.OracleDbType = OracleDbType.Varchar2;
    command.Parameters.Add(applicationNameParam);
    // Input parameter
    OracleParameter pathsParam = new OracleParameter(":3", OracleDbType.Varchar2);
    pathsParam.Direction = ParameterDirection.Input;
    pathsParam.Value = path;
    command.Parameters.Add(pathsParam);
    // Input parameter
    if (DateTime.MaxValue != userInactiveSinceDate)
    {
     command.Parameters.Add(new OracleParameter(":4",
                                                 OracleDbType.Date,
                                                 new OracleDate(userInactiveSinceDate),
                                                 ParameterDirection.Input));
    } 
    // BEGIN TRANSACTION
    OracleTransaction txn = conn.BeginTransaction();
    try
    {
     // executing command
     command.ExecuteNonQuery();
     // END TRANSACTION
     txn.Commit();
    }
    catch
    {
     // ROLLBACK TRANSACTION
     txn.Rollback();     
    }
    // The count is read only when it is not null; otherwise the method returns 0.
    if (!((OracleDecimal)totalRecordsParam.Value).IsNull &&
         (totalRecordsParam.Value is OracleDecimal))
    {
     totalRecords = (int)((OracleDecimal)totalRecordsParam.Value).Value;
    }
   }
   finally
   {    
    // Cleanup of the resources allocated for command
    Util.CleanUpConnectionResources(ref command,
                        ref holder); 
   }
   return totalRecords;
  }
 #endregion
 }
}
