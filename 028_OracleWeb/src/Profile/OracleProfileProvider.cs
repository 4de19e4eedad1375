using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.Configuration;
using System.Web.Profile;
using System.Web;
using System.Configuration;
using System.Xml;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;


namespace Oracle.Web.Profile
{
  /// <summary>
  /// The OracleProfileProvider enables
  /// the management of profile data stored in an Oracle database.
  /// </summary>

  public class OracleProfileProvider : ProfileProvider
  {
    //
    // Application name, connection string and command timeout.
    //

    private String m_ApplicationName;
    private String m_OracleConnectionString;
    private Int32 m_CommandTimeout;

    private static string m_spGetProperties =
      "ora_aspnet_Prof_GetProperties";
    private static string m_spSetProperties =
      "ora_aspnet_Prof_SetProperties";
    private static string m_spDeleteProfiles =
      "ora_aspnet_Prof_DeleteProfiles";
    private static string m_spDeleteInactPf =
      "ora_aspnet_Prof_DeleteInactPf";
    private static string m_spGetNOfInactPf =
      "ora_aspnet_Prof_GetNOfInactPf";
    private static string m_spGetProfiles =
      "ora_aspnet_Prof_GetProfiles";

    private static string m_UserNameToMatch = "UserNameToMatch";
    private static string m_InactiveSinceDate = "InactiveSinceDate";

    //
    // System.Configuration.Provider.ProviderBase.Initialize Method
    //

    /// <summary>
    /// Initializes the provider.
    /// </summary>
    /// <param name="name">A friendly name for the provider.</param>
    /// <param name="config">A collection of the name/value pairs representing 
    ///   the provider-specific attributes specified in the configuration for 
    ///   this provider.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    /// <exception cref="System.ArgumentException"></exception>
    /// <exception cref="System.Configuration.Provider.ProviderException"></exception>

    public override void Initialize(String name, NameValueCollection config)
    {
      //
      // Initialize values from web.config.
      //
      if (config == null)
        throw new ArgumentNullException("config");

      // A missing name falls back to the full type name because the base Initialize needs a
      // non-empty name.
      if (String.IsNullOrEmpty(name))
        name = "Oracle.Web.Profile.OracleProfileProvider";

      Util.HandleDescriptionAttribute(config, ErrRes.PROFILE_PROVIDER_DESCRIPTION);

      // Initialize the abstract base class.
      base.Initialize(name, config);
      // The connection string is trimmed once here and then reused unchanged for every command.
      m_OracleConnectionString = Util.ReadConnectionString(config).Trim();
      m_ApplicationName = Util.ReadAndVerifyApplicationName(config);

      // Get <commandTimeout>.
      m_CommandTimeout = Convert.ToInt32(Util.GetConfigValue(config["commandTimeout"], "30"));
      // The upper bound can never be true for an Int32; the check that matters is the one against
      // negative values. A non-numeric value throws from Convert.ToInt32 before this check.
      if (m_CommandTimeout < 0 || m_CommandTimeout > int.MaxValue)
        throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_INVALID_COMMANDTIMEOUT_VALUE));
      // Each recognised attribute is removed so that CheckForUnrecognizedAttribute only finds
      // unexpected keys.
      config.Remove("commandTimeout");

      // Remove <connectionStringName> from the config collection.
      config.Remove("connectionStringName");

      // Remove <applicationName> from the config collection.
      config.Remove("applicationName");

      // Throw an exception if unrecognized attributes
      Util.CheckForUnrecognizedAttribute(config);

    }

    //
    // System.Configuration.Provider.ProviderBase.ApplicationName Property
    //

    /// <summary>
    /// Indicates the name of the application the profile service stores 
    /// information for.
    /// This property is read/write.
    /// The name may not exceed 256 characters.
    /// </summary>
    /// <exception cref="System.ArgumentNullException"></exception>
    /// <exception cref="System.ArgumentException"></exception>
    /// <exception cref="System.Configuration.Provider.ProviderException"></exception>

    public override String ApplicationName
    {
      get
      {
        return m_ApplicationName;
      }

      set
      {
        if (value == null)
          throw new ArgumentNullException("value");

        if (String.Empty == value)
          throw new ArgumentException("value");

        // The 256-character limit applies only to the setter; the name read at Initialize is
        // checked by Util.ReadAndVerifyApplicationName.
        if (value.Length > 256)
          throw new ProviderException(
                                    MsgManager.GetMsg(ErrRes.PROVIDER_APPLICATION_NAME_TOO_LONG));

        m_ApplicationName = value;
      }

    }

    //
    // OracleProfileProvider.CommandTimeout Property
    //

    /// <summary>
    /// Get the value of the command timeout.
    /// </summary>
    public Int32 CommandTimeout
    {
      get { return m_CommandTimeout; }
    }

    //
    // System.Configuration.Provider.ProviderBase.GetPropertyValues Method
    //

    /// <summary>
    /// Returns the collection of setting property values for the specified 
    /// application instance and settings property group.
    /// </summary>
    /// <param name="sc">
    ///   A SettingsContext describing the current application use.</param>
    /// <param name="properties">
    ///   A SettingsPropertyCollection containing the settings property group 
    ///   whose values are to be retrieved.</param>
    /// <returns>
    ///   A SettingsPropertyValueCollection containing the values for the 
    ///   specified settings property group.</returns>
    
    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext sc, SettingsPropertyCollection properties)
    {
      SettingsPropertyValueCollection svc = new SettingsPropertyValueCollection();
      if (properties.Count < 1)
        return svc;


      string userName = (string)sc["UserName"];

      foreach (SettingsProperty prop in properties)
      {
        // If the user tries to store a type that is not either primitive or string, then we will always serialize as XML.
        //
        if (prop.SerializeAs == SettingsSerializeAs.ProviderSpecific)
        {
          // ProviderSpecific is turned into a concrete format here: primitives and strings are
          // stored as String, everything else as Xml. The change is made on the shared
          // SettingsProperty, so it lasts for later calls.
          if (prop.PropertyType.IsPrimitive || prop.PropertyType == typeof(string))
            prop.SerializeAs = SettingsSerializeAs.String;
          else
            prop.SerializeAs = SettingsSerializeAs.Xml;
        }

        svc.Add(new SettingsPropertyValue(prop));
      }

      // Without a user name there is no stored profile to read, so every property keeps its
      // default value.
      if (!String.IsNullOrEmpty(userName))
      {
        GetPropertyValuesFromDB(userName, svc);
      }

      return svc;
    }

    // GetPropertyValuesFromDB
    //

    /// <summary>
    /// Gets property values from the store.
    /// </summary>
    /// <param name="userName">User to get property values for.</param>
    /// <param name="svc">Retrieve property values based on this settings property value collection.</param>

    private void GetPropertyValuesFromDB(string userName, SettingsPropertyValueCollection svc)
    {
      byte[] buf = null;
      string[] names = null;
      string values = null;
      Boolean errMessageInParam = false;

      try
      {
        OracleCommand cmd = null;
        OracleParameter retVal = null;
        OracleParameter parm = null;
        OracleConnectionHolder conn = null;
        try
        {
          conn = OracleConnectionHelper.GetConnection(m_OracleConnectionString);
          cmd = new OracleCommand(m_spGetProperties, conn.Connection);
          cmd.CommandTimeout = m_CommandTimeout;
          cmd.CommandType = CommandType.StoredProcedure;
          retVal = cmd.Parameters.Add("ReturnValue", OracleDbType.Int32, ParameterDirection.ReturnValue);
          cmd.Parameters.Add(CreateInputParam("ApplicationName_", OracleDbType.NVarchar2, m_ApplicationName));
          cmd.Parameters.Add(CreateInputParam("UserName_", OracleDbType.NVarchar2, userName));

          parm = cmd.Parameters.Add("CurrentTimeUtc", DateTime.UtcNow);
          parm.DbType = DbType.DateTime;

          cmd.Parameters.Add("Names_", OracleDbType.NClob, ParameterDirection.Output);
          cmd.Parameters.Add("Values_", OracleDbType.NClob, ParameterDirection.Output);
          cmd.Parameters.Add("Buf_", OracleDbType.Blob, ParameterDirection.Output);
          cmd.ExecuteNonQuery();

          // A null or nonzero return code means the procedure found no profile or failed; the
          // defaults already in svc are then kept and nothing is parsed.
          if (retVal.Value == null || ((OracleDecimal)(retVal.Value))  != 0)
          {
            errMessageInParam = true;
          }

          if (!errMessageInParam)
          {
            if (!((OracleClob)cmd.Parameters["Names_"].Value).IsNull)
            {
              // Names_ holds the colon-separated property records that ParseDataFromDB reads in
              // groups of four.
              names = ((OracleClob)cmd.Parameters["Names_"].Value).Value.Split(':');
            }
            if (!((OracleClob)cmd.Parameters["Values_"].Value).IsNull)
            {
              values = ((OracleClob)cmd.Parameters["Values_"].Value).Value;
            }
            if (!((OracleBlob)cmd.Parameters["Buf_"].Value).IsNull)
            {
              buf = (byte[])((OracleBlob)cmd.Parameters["Buf_"].Value).Value;
            }
          }
        }
        finally
        {
          if (retVal != null)
            retVal.Dispose();

          if (parm != null)
            parm.Dispose();

          if (cmd != null)
          {
            cmd.Parameters.Clear();
            cmd.Dispose();
          }

          if (conn != null)
          {
            conn.Close();
            conn = null;
          }
        }

        // Parsing runs after the connection is released, so the time spent deserializing does not
        // hold the connection open.
        if (!errMessageInParam)
          ParseDataFromDB(names, values, buf, svc);
      }
      catch
      {
        throw;
      }
    }

    //
    // ProfileProvider.SetPropertyValues Method
    //

    /// <summary>
    /// Sets the values of the specified group of property settings.
    /// </summary>
    /// <param name="sc">
    ///   A SettingsContext describing the current application usage.</param>
    /// <param name="properties">
    ///   A SettingsPropertyValueCollection representing the group of property 
    ///   settings to set.</param>

    public override void SetPropertyValues(SettingsContext sc, SettingsPropertyValueCollection properties)
    {
      string userName = (string)sc["UserName"];
      bool userIsAuthenticated = (bool)sc["IsAuthenticated"];

      // Nothing is saved when there is no user name or no properties.
      if (userName == null || userName.Length < 1 || properties.Count < 1)
        return;

      string allNames = string.Empty;
      string allValues = string.Empty;
      byte[] buf = null;
      PrepareDataForSaving(ref allNames, ref allValues, ref buf, true, properties, userIsAuthenticated);

      // An empty names string means PrepareDataForSaving found nothing the user is allowed to save
      // and nothing dirty.
      if (allNames.Length == 0)
        return;

      try
      {
        OracleCommand cmd = null;
        OracleParameter retVal = null;
        OracleParameter parm = null;
        OracleConnectionHolder conn = null;
        try
        {
          conn = OracleConnectionHelper.GetConnection(m_OracleConnectionString);
          cmd = new OracleCommand(m_spSetProperties, conn.Connection);
          cmd.CommandTimeout = m_CommandTimeout;
          cmd.CommandType = CommandType.StoredProcedure;
          retVal = cmd.Parameters.Add("ReturnValue", OracleDbType.Int32, ParameterDirection.ReturnValue);
          cmd.Parameters.Add(CreateInputParam("ApplicationName_", OracleDbType.NVarchar2, m_ApplicationName));

          OracleClob tempClob1 = null;

          // PropertyNames_
          if (!String.IsNullOrEmpty(allNames))
            cmd.Parameters.Add(CreateInputParam("PropertyNames_", OracleDbType.NClob, allNames));
          else
            cmd.Parameters.Add(CreateInputParam("PropertyNames_", OracleDbType.NClob, tempClob1 = new OracleClob(conn.Connection, false, true)));

          OracleClob tempClob2 = null;

          // PropertyValuesString_
          if (!String.IsNullOrEmpty(allValues))
            cmd.Parameters.Add(CreateInputParam("PropertyValuesString_", OracleDbType.NClob, allValues));
          else
            cmd.Parameters.Add(CreateInputParam("PropertyValuesString_", OracleDbType.NClob, tempClob2 = new OracleClob(conn.Connection, false, true)));

          OracleBlob tempBlob = null;
          // PropertyValuesBinary_
          if (buf != null && (buf.Length) != 0)
            cmd.Parameters.Add(CreateInputParam("PropertyValuesBinary_", OracleDbType.Blob, buf));
          else
            cmd.Parameters.Add(CreateInputParam("PropertyValuesBinary_", OracleDbType.Blob, tempBlob = new OracleBlob(conn.Connection)));

          cmd.Parameters.Add(CreateInputParam("UserName_", OracleDbType.NVarchar2, userName));

          // The procedure takes the anonymous flag as an integer: 1 for anonymous, 0 for
          // authenticated.
          if (userIsAuthenticated == false)
            cmd.Parameters.Add(CreateInputParam("IsUserAnonymous", OracleDbType.Int32, 1));
          else
            cmd.Parameters.Add(CreateInputParam("IsUserAnonymous", OracleDbType.Int32, 0));

          parm = cmd.Parameters.Add("CurrentTimeUtc", DateTime.UtcNow);
          parm.DbType = DbType.DateTime;

          cmd.ExecuteNonQuery();
          // The temporary LOBs are disposed only after a successful execute; if the command
          // throws, this step is skipped.
          if (tempBlob != null)
            tempBlob.Dispose();

          if (tempClob1 != null)
            tempClob1.Dispose();

          if (tempClob2 != null)
            tempClob2.Dispose();

          return;
        }
        finally
        {
          if (retVal != null)
            retVal.Dispose();

          if (parm != null)
            parm.Dispose();

          if (cmd != null)
          {
            cmd.Parameters.Clear();
            cmd.Dispose();
          }

          if (conn != null)
          {
            conn.Close();
            conn = null;
          }
        }
      }
      catch
      {
        throw;
      }
    }

    //
    // OracleProfileProvider.CreateInputParam
    //

    private OracleParameter CreateInputParam(string paramName, OracleDbType dbType, Object objValue)
    {
      OracleParameter param = new OracleParameter(paramName, dbType);

      // A null value is sent as DBNull so the procedure receives a database null; the paging
      // queries use this to mean "no filter".
      if (objValue == null)
      {
        param.IsNullable = true;
        param.Value = DBNull.Value;
      }
      else
        param.Value = objValue;
      
      return param;
    }

    //
    // ProfileProvider.DeleteProfiles (ProfileInfoCollection) Method
    //

    /// <summary>
    /// Deletes profile properties and information for the profiles in which the 
    /// local user name matches the names passed in.
    /// </summary>
    /// <param name="profiles">
    ///   ProfileInfoCollection of the profiles to be deleted.</param>
    /// <returns>
    ///   The number of profiles deleted from the data source.</returns>
    /// <exception cref="System.ArgumentNullException"></exception>
    /// <exception cref="System.ArgumentException"></exception>

    public override int DeleteProfiles(ProfileInfoCollection profiles)
    {
      if (profiles == null)
        throw new ArgumentNullException("profiles");

      if (profiles.Count < 1)
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PARAMETER_COLLECTION_EMPTY, "profiles"));

      // Only the user names are taken; the rest of each ProfileInfo is ignored when deleting.
      String[] usernames = new String[(profiles.Count)];
      int count = 0;
      foreach (ProfileInfo profile in profiles)
        usernames[count++] = profile.UserName;

      return DeleteProfiles(usernames);
    }

    //
    // OracleProfileProvider.DeleteProfiles (string[]) Method
    //

    /// <summary>
    /// Deletes profile properties and information for profiles that match the 
    /// supplied list of user names.
    /// </summary>
    /// <param name="usernames">
    ///   An array of user names for profiles to be deleted.</param>
    /// <returns>
    ///   The number of profiles deleted from the data source. If the value of 
    ///   the userNames parameter is null, an exception is thrown.</returns>
    /// <exception cref="System.Configuration.Provider.ProviderException"></exception>

    public override int DeleteProfiles(string[] usernames)
    {
      // Every name is checked, with a limit of 256 characters per name, before the database is
      // called.
      Util.CheckArrayParameter(ref usernames, true, true, true, 256, "usernames");

      int deleteCount = 0;

      try
      {
        OracleCommand cmd = null;
        OracleParameter retVal = null;
        OracleConnectionHolder conn = null;
        OracleParameter appNameParm = null, userNameParm = null;
        try
        {
          conn = OracleConnectionHelper.GetConnection(m_OracleConnectionString);
          cmd = new OracleCommand(m_spDeleteProfiles, conn.Connection);
          cmd.CommandTimeout = m_CommandTimeout;
          cmd.CommandType = CommandType.StoredProcedure;
          retVal = cmd.Parameters.Add("ReturnValue", OracleDbType.Int32, ParameterDirection.ReturnValue);
          appNameParm = cmd.Parameters.Add("ApplicationName_", OracleDbType.NVarchar2);
          appNameParm.Direction = ParameterDirection.Input;
          appNameParm.Value = m_ApplicationName;
          userNameParm = cmd.Parameters.Add("UserNames", OracleDbType.NVarchar2);
          userNameParm.Direction = ParameterDirection.Input;
          // The names are bound as a PL/SQL associative array so all of them are deleted in one
          // call; Size must equal the number of elements.
          userNameParm.CollectionType = OracleCollectionType.PLSQLAssociativeArray;
          userNameParm.Value = usernames;
          userNameParm.Size = usernames.Length;

          cmd.ExecuteNonQuery();

          // A null or non-positive return value is reported as zero profiles deleted.
          if (retVal.Value != null && ((OracleDecimal)(retVal.Value))  > 0 )
            deleteCount = ((int)(OracleDecimal)(retVal.Value));


          if (deleteCount > 0)
            return deleteCount;
          else
            return 0;
        }
        catch
        {
          throw;
        }
        finally
        {
          if (retVal != null)
            retVal.Dispose();

          if (appNameParm != null)
            appNameParm.Dispose();

          if (userNameParm != null)
            userNameParm.Dispose();

          if (cmd != null)
          {
            cmd.Parameters.Clear();
            cmd.Dispose();
          }

          if (conn != null)
          {
            conn.Close();
            conn = null;
          }
        }
      }
      catch
      {
        throw;
      }
    }

    //
    // OracleProfileProvider.DeleteInactiveProfiles method
    //

    /// <summary>
    /// Deletes profile properties and information for profiles in which the last 
    /// activity date occurred before the specified date.
    /// </summary>
    /// <param name="authenticationOption">
    ///   One of the ProfileAuthenticationOption values, indicating whether to 
    ///   delete anonymous profiles only, authenticated profiles only, or both.</param>
    /// <param name="userInactiveSinceDate">A DateTime that identifies profiles in 
    ///   which the date of last activity occurred on or before this date to be 
    ///   deleted.</param>
    /// <returns>
    ///   The number of profiles deleted from the data source.</returns>

    public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption,
      System.DateTime userInactiveSinceDate)
    {
      
      try
      {
        OracleParameter retVal = null, parm = null;
        OracleCommand cmd = null;
        OracleConnectionHolder conn = null;
        try
        {
          conn = OracleConnectionHelper.GetConnection(m_OracleConnectionString);
          cmd = new OracleCommand(m_spDeleteInactPf, conn.Connection);
          cmd.CommandTimeout = m_CommandTimeout;
          cmd.CommandType = CommandType.StoredProcedure;
          retVal = cmd.Parameters.Add("ReturnValue", OracleDbType.Int32, ParameterDirection.ReturnValue);
          cmd.Parameters.Add(CreateInputParam("ApplicationName_", OracleDbType.NVarchar2, m_ApplicationName));
          cmd.Parameters.Add(CreateInputParam("ProfileAuthOptions", OracleDbType.Int32, (int)authenticationOption));

          // The cutoff is converted to UTC because activity dates are compared in UTC.
          parm = cmd.Parameters.Add("InactiveSinceDate", userInactiveSinceDate.ToUniversalTime());
          parm.DbType = DbType.DateTime;

          cmd.ExecuteNonQuery();

          if (retVal.Value != null && ((OracleDecimal)(retVal.Value))  > 0)
          {
            return ((int)(OracleDecimal)(retVal.Value));
          }

          return 0;
        }
        finally
        {
          if (retVal != null)
            retVal.Dispose();

          if (parm != null)
            parm.Dispose();

          if (cmd != null)
          {
            cmd.Parameters.Clear();
            cmd.Dispose();
          }

          if (conn != null)
          {
            conn.Close();
            conn = null;
          }
        }
      }
      catch
      {
        throw;
      }
    }

    //
    // OracleProfileProvider.GetNumberOfInactiveProfiles method
    //

    /// <summary>
    /// Retrieves profile information for profiles in which the last activity date 
    /// occurred on or before the specified date and the user name matches the 
    /// specified user name.
    /// </summary>
    /// <param name="authenticationOption">
    ///   One of the ProfileAuthenticationOption values, indicating whether to 
    ///   retrieve information for anonymous profiles only, authenticated profiles 
    ///   only, or both.</param>
    /// <param name="userInactiveSinceDate">
    ///   A DateTime that identifies profiles in which the date of last activity 
    ///   occurred on or before this date to be retrieved.</param>
    /// <returns>
    ///   The number of profiles in which the last activity date occurred on or 
    ///   before the specified date.</returns>

    public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption,
      System.DateTime userInactiveSinceDate)
    {
      try
      {
        OracleParameter retVal = null, parm = null;
        OracleCommand cmd = null;
        OracleConnectionHolder conn = null;
        try
        {
          conn = OracleConnectionHelper.GetConnection(m_OracleConnectionString);
          cmd = new OracleCommand(m_spGetNOfInactPf, conn.Connection);
          cmd.CommandTimeout = m_CommandTimeout;
          cmd.CommandType = CommandType.StoredProcedure;
          retVal = cmd.Parameters.Add("ReturnValue", OracleDbType.Int32, ParameterDirection.ReturnValue);
          cmd.Parameters.Add(CreateInputParam("ApplicationName_", OracleDbType.NVarchar2, m_ApplicationName));
          cmd.Parameters.Add(CreateInputParam("ProfileAuthOptions", OracleDbType.Int32, (int)authenticationOption));
          parm = cmd.Parameters.Add("InactiveSinceDate", userInactiveSinceDate.ToUniversalTime());
          parm.DbType = DbType.DateTime;
          cmd.ExecuteNonQuery();

          if (retVal.Value != null && ((OracleDecimal)(retVal.Value))  > 0)
          {
            return ((int)(OracleDecimal)(retVal.Value));
          }

          return 0;
        }
        finally
        {
          if (retVal != null)
            retVal.Dispose();

          if (parm != null)
            parm.Dispose();

          if (cmd != null)
          {
            cmd.Parameters.Clear();
            cmd.Dispose();
          }

          if (conn != null)
          {
            conn.Close();
            conn = null;
          }
        }
      }
      catch
      {
        throw;
      }
    }

    //
    // OracleProfileProvider.GetAllProfiles method
    //

    /// <summary>
    /// Retrieves user profile data for all profiles in the data source.
    /// </summary>
    /// <param name="authenticationOption">
    ///   One of the ProfileAuthenticationOption values, specifying whether 
    ///   anonymous, authenticated, or both types of profiles are returned.</param>
    /// <param name="pageIndex">
    ///   The index of the page of results to return. pageIndex is zero-based.</param>
    /// <param name="pageSize">
    ///   The size of the page of results to return.</param>
    /// <param name="totalRecords">
    ///   On return, contains the total number of profiles.</param>
    /// <returns>
    ///   A ProfileInfoCollection containing user profile data.</returns>

    public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption,
      int pageIndex, int pageSize, out int totalRecords)
    {
      

      OracleParameter[] args = new OracleParameter[2];
      args[0] = CreateInputParam(m_UserNameToMatch, OracleDbType.NVarchar2, null);
      args[1] = CreateInputParam(m_InactiveSinceDate, OracleDbType.Date, null);
      
      return GetProfilesForQuery(args, authenticationOption, pageIndex, pageSize, out totalRecords);
    }

    //
    // OracleProfileProvider.GetAllInactiveProfiles method
    //

    /// <summary>
    /// Retrieves user profile data from the data source for all profiles in which 
    /// the last activity date occurred on or before the provided date.
    /// </summary>
    /// <param name="authenticationOption">
    ///   One of the ProfileAuthenticationOption values, specifying whether 
    ///   anonymous, authenticated, or both types of profiles are returned.</param>
    /// <param name="userInactiveSinceDate">
    ///   A DateTime that identifies which user profiles are considered inactive. 
    ///   If the LastActivityDate value of a user profile occurs on or before this 
    ///   date and time, the profile is considered inactive.</param>
    /// <param name="pageIndex">
    ///   The index of the page of results to return. pageIndex is zero-based.</param>
    /// <param name="pageSize">
    ///   The size of the page of results to return.</param>
    /// <param name="totalRecords">
    ///   On return, contains the total number of profiles.</param>
    /// <returns>
    ///   A ProfileInfoCollection containing user profile data.</returns>

    public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption,
      System.DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
    {

      OracleParameter[] args = new OracleParameter[2];
      args[0] = CreateInputParam(m_UserNameToMatch, OracleDbType.NVarchar2, null);
      // The inactivity cutoff is sent in UTC, the same as in DeleteInactiveProfiles, so that all
      // date filters are compared in the same time base.
      args[1] = CreateInputParam(m_InactiveSinceDate, OracleDbType.Date, userInactiveSinceDate.ToUniversalTime());

      return GetProfilesForQuery(args, authenticationOption, pageIndex, pageSize, out totalRecords);
    }

    //
    // OracleProfileProvider.FindProfilesByUserName method
    //

    /// <summary>
    /// Retrieves profile information for profiles in which the user name
    /// matches the specified user name.
    /// </summary>
    /// <param name="authenticationOption">
    ///   One of the ProfileAuthenticationOption values, specifying whether 
    ///   anonymous, authenticated, or both types of profiles are returned.</param>
    /// <param name="usernameToMatch">The user name to search for.</param>
    /// <param name="pageIndex">
    ///   The index of the page of results to return. pageIndex is zero-based.</param>
    /// <param name="pageSize">
    ///   The size of the page of results to return.</param>
    /// <param name="totalRecords">
    ///   On return, contains the total number of profiles.</param>
    /// <returns>
    ///   A ProfileInfoCollection containing user profile data.</returns>
    /// <exception cref="System.ArgumentNullException"></exception>
    /// <exception cref="System.ArgumentException"></exception>
    /// <exception cref="System.Configuration.Provider.ProviderException"></exception>

    public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption,
      string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
    {
      // The user name pattern is required, cannot be empty and is at most 256 characters; it is
      // passed to the procedure unchanged.
      Util.CheckParameter(ref usernameToMatch, true, true, false, 256, "username");

      OracleParameter[] args = new OracleParameter[2];
      args[0] = CreateInputParam(m_UserNameToMatch, OracleDbType.NVarchar2, usernameToMatch);
      args[1] = CreateInputParam(m_InactiveSinceDate, OracleDbType.Date, null);
      return GetProfilesForQuery(args, authenticationOption, pageIndex, pageSize, out totalRecords);
    }

    //
    // OracleProfileProvider.FindInactiveProfilesByUserName method
    //

    /// <summary>
    /// Gets profile information for profiles in which the user name
    /// matches the specified user name and the LastActivityDate
    /// value occurs before the specified date.
    /// </summary>
    /// <param name="authenticationOption">
    ///   One of the ProfileAuthenticationOption values, specifying whether 
    ///   anonymous, authenticated, or both types of profiles are returned.</param>
    /// <param name="usernameToMatch">The user name to search for.</param>
    /// <param name="userInactiveSinceDate">
    ///   A DateTime that identifies profiles in
    ///   which the date of last activity occurred on or before this date to be
    ///   retrieved.</param>
    /// <param name="pageIndex">
    ///   The index of the page of results to return. pageIndex is zero-based.</param>
    /// <param name="pageSize">
    ///   The size of the page of results to return.</param>
    /// <param name="totalRecords">
    ///   On return, contains the total number of profiles.</param>
    /// <returns>
    ///   A ProfileInfoCollection containing user profile data.</returns>
    /// <exception cref="System.ArgumentNullException"></exception>
    /// <exception cref="System.ArgumentException"></exception>
    /// <exception cref="System.Configuration.Provider.ProviderException"></exception>

    public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption,
      string usernameToMatch, System.DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
    {
      Util.CheckParameter(ref usernameToMatch, true, true, false, 256, "username");

      OracleParameter[] args = new OracleParameter[2];
      args[0] = CreateInputParam(m_UserNameToMatch, OracleDbType.NVarchar2, usernameToMatch);
      args[1] = CreateInputParam(m_InactiveSinceDate, OracleDbType.Date, userInactiveSinceDate.ToUniversalTime());
      
      return GetProfilesForQuery(args, authenticationOption, pageIndex, pageSize, out totalRecords);
    }

    // ParseDataFromDb, PrepareDataForSaving
    // Utilities for serialization/deserialization
    //

    private static void ParseDataFromDB(string[] names, string values, byte[] buf, SettingsPropertyValueCollection properties)
    {
      // All three stored parts must be present before any record is read; if any one is null,
      // every property keeps its default value.
      if (names == null || values == null || buf == null || properties == null)
        return;

      // Any parse or cast failure in the stored data is swallowed, so a corrupt row leaves the
      // remaining properties at their defaults instead of failing the request.
      try
      {
        // The names string is a flat list of four-field records, name:kind:start:length, so each
        // property takes four slots and a trailing partial record from the final ':' is ignored.
        // For "Age:S:0:2:City:S:2:5:" the split yields nine items and two records are read.
        for (int iter = 0; iter < names.Length/4; iter++)
        {
          string name = names[iter*4];
          SettingsPropertyValue pp = properties[name];

          if (pp != null)
          {
            int startPos = int.Parse(names[iter*4 + 2], CultureInfo.InvariantCulture);
            int length = int.Parse(names[iter*4 + 3], CultureInfo.InvariantCulture);

            // A length of -1 marks a value saved as null; it is only applied to reference types,
            // so a value-type property keeps its default instead.
            if (length == -1 && !pp.Property.PropertyType.IsValueType)
            {
              pp.PropertyValue = null;
              pp.IsDirty = false;
              pp.Deserialized = true;
            }

            // "S" records are cut from the shared string column; a range that runs past the end of
            // the values string is skipped rather than throwing, leaving the property at its
            // default.
            if (names[iter*4 + 1] == "S" && startPos >= 0 && length > 0 && values.Length >= startPos + length)
              pp.SerializedValue = values.Substring(startPos, length);

            // "B" records are copied out of the shared binary column into their own array so each
            // property owns its bytes; an out-of-range slice is skipped the same way as for
            // strings.
            if (names[iter*4 + 1] == "B" && startPos >= 0 && length > 0 && buf.Length >= startPos + length)
            {
              byte[] buf2 = new byte[length];

              Buffer.BlockCopy(buf, startPos, buf2, 0, length);
              pp.SerializedValue = buf2;
            }
          }
        }
      }
      catch
      {
      }
    }

    //
    // PrepareDataForSaving
    //

    private static void PrepareDataForSaving(ref string allNames, ref string allValues, ref byte[] buf, 
                                              bool binarySupported,
                                              SettingsPropertyValueCollection properties, bool userIsAuthenticated)
    {
      StringBuilder names = new StringBuilder();
      StringBuilder values = new StringBuilder();

      MemoryStream ms = null;

      // binarySupported is always true
      if (binarySupported)
        ms = new MemoryStream();

      try
      {
        bool anyItemsToSave = false;

        // The first pass only decides whether anything at all will be written: at least one dirty
        // property that the current user may save. Without one, allNames stays empty and the
        // caller skips the database call.
        foreach (SettingsPropertyValue pp in properties)
        {
          if (pp.IsDirty)
          {
            {
              // Anonymous users may only save properties marked AllowAnonymous; the attribute is
              // cast directly to bool, so it must be present on every property.
              if (!userIsAuthenticated)
              {
                bool allowAnonymous = (bool)pp.Property.Attributes["AllowAnonymous"];
                if (!allowAnonymous)
                    continue;
              }

              anyItemsToSave = true;
              break;
            }
          }
        }

        if (!anyItemsToSave)
          return;

        // The second pass writes every eligible property, not only the dirty ones, because the
        // stored procedure replaces the whole stored set with what is sent.
        foreach (SettingsPropertyValue pp in properties)
        {


          if (!userIsAuthenticated)
          {
            bool allowAnonymous = (bool)pp.Property.Attributes["AllowAnonymous"];
            if (!allowAnonymous)
                continue;
          }

          // A clean property still on its default was never loaded or set, so writing it would
          // only store the default.
          if (!pp.IsDirty && pp.UsingDefaultValue)
          // Not fetched from database and not written to
          continue;

          int startPos = 0;
          int length = 0;

          string strValue = null;

          // A property that was read back as null is recorded with length -1 so ParseDataFromDB
          // can restore the null.
          if (pp.Deserialized && pp.PropertyValue == null)
          {
            length = -1;
          }
          else
          {
            object sVal = pp.SerializedValue;
            if (sVal == null)
            {
              length = -1;
            }
            else
            {
              // With binarySupported false, bytes would be stored as Base64 text in the string
              // column; every caller here passes true.
              if (!(sVal is string) && !binarySupported)
                sVal = Convert.ToBase64String((byte[])sVal);

              if (sVal is string)
              {
                strValue = (string)sVal;
                length = strValue.Length;
                // String values are appended one after another, so each start position is the
                // current length of the shared string. Saving "42" then "Paris" gives records 0:2
                // and 2:5.
                startPos = values.Length;
              }
              else
              {
                byte[] b = (byte[])sVal;
                // Binary values use the stream position the same way, giving offsets into the
                // single byte array that is later returned in buf.
                startPos = (int)ms.Position;
                ms.Write(b, 0, b.Length);
                ms.Position = startPos + b.Length;
                length = b.Length;
              }
            }
          }

          // Each record ends with ':' so records can be split on ':' and read back in groups of
          // four; a property name that contains ':' would shift every later record.
          if (strValue != null)
          {
            // indicating the data is stored in the character string blob
            names.Append(pp.Name + ":S:" + startPos.ToString(CultureInfo.InvariantCulture) + ":"
                          + length.ToString(CultureInfo.InvariantCulture) + ":");
          }
          else
          {
            // indicating the data is stored in the binary blob
            names.Append(pp.Name + ":B:" + startPos.ToString(CultureInfo.InvariantCulture) + ":"
                          + length.ToString(CultureInfo.InvariantCulture) + ":");
          }

          if (strValue != null)
            values.Append(strValue);
        }

        if (binarySupported)
          buf = ms.ToArray();
      }
      finally
      {
        if (ms != null)
          ms.Close();
      }

      allNames = names.ToString();
      allValues = values.ToString();
    }

    //
    // OracleProfileProvider.GetProfilesForQuery
    //

    private ProfileInfoCollection GetProfilesForQuery(OracleParameter[] args, ProfileAuthenticationOption authenticationOption,
      int pageIndex, int pageSize, out int totalRecords)
    {
      if (pageIndex < 0)
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PAGEINDEX_CANNOT_BE_LESS_THAN_ZERO));

      if (pageSize < 1)
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PAGESIZE_CANNOT_BE_LESS_THAN_ONE));

      // The index of the last row on the requested page must still fit in an Int32. The product is
      // computed in Int64 so it cannot overflow first; pageIndex 2 and pageSize 1000 give a last
      // index of 2999.
      const Int64 MAXINDEX = (Int64)Int32.MaxValue;
      if (((Int64)pageIndex * pageSize + (pageSize - 1)) > MAXINDEX)
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PAGE_UPPER_BOUND_EXCEED_INT_MAX));

      try
      {
        OracleDataReader reader = null;
        OracleCommand cmd = null;
        OracleParameter retVal = null;
        OracleConnectionHolder conn = null;
        try
        {
          ProfileInfoCollection profiles = new ProfileInfoCollection();
          conn = OracleConnectionHelper.GetConnection(m_OracleConnectionString);
          cmd = new OracleCommand(m_spGetProfiles, conn.Connection);
          cmd.CommandTimeout = m_CommandTimeout;
          cmd.CommandType = CommandType.StoredProcedure;
          retVal = cmd.Parameters.Add("ReturnValue", OracleDbType.Int32, ParameterDirection.ReturnValue);
          cmd.Parameters.Add(CreateInputParam("ApplicationName_", OracleDbType.NVarchar2, m_ApplicationName));
          cmd.Parameters.Add(CreateInputParam("ProfileAuthOptions", OracleDbType.Int32, (int)authenticationOption));
          cmd.Parameters.Add(CreateInputParam("PageIndex", OracleDbType.Int32, pageIndex));
          cmd.Parameters.Add(CreateInputParam("PageSize", OracleDbType.Int32, pageSize));

          // Both filter parameters are always supplied, with a database null meaning the filter is
          // not applied, so the stored procedure always receives the same parameter list.
          foreach (OracleParameter parm in args)
            cmd.Parameters.Add(parm);

          cmd.Parameters.Add("OutRefCursor", OracleDbType.RefCursor, OracleRefCursor.Null, ParameterDirection.Output);
          cmd.Parameters.Add("UserName_", OracleDbType.NVarchar2, 256, null, ParameterDirection.Output);
          cmd.Parameters.Add("IsAnonymous_", OracleDbType.Int32, 0, ParameterDirection.Output);
          cmd.Parameters.Add("LastActivityDate_", OracleDbType.Date, null, ParameterDirection.Output);
          cmd.Parameters.Add("LastUpdatedDate_", OracleDbType.Date, null, ParameterDirection.Output);
          cmd.Parameters.Add("Size_", OracleDbType.Int32, 0, ParameterDirection.Output);


          cmd.ExecuteNonQuery();


          // The return value is the total number of matching profiles; zero or null means no rows,
          // and the cursor is not read.
          if (retVal.Value == null || ((OracleDecimal)(retVal.Value)) <= 0)
          {
            totalRecords = 0;
            return profiles;
          }

          totalRecords = (int)(OracleDecimal)(retVal.Value);

          // When exactly one profile matches and the first page is asked for, the procedure
          // returns that row through the scalar output parameters instead of the cursor, so it is
          // read from them.
          if (totalRecords == 1 && pageIndex == 0)
          {
            String u = null;

            if (!((OracleString)cmd.Parameters["UserName_"].Value).IsNull)
            {
              u = ((OracleString)cmd.Parameters["UserName_"].Value).Value;
            }

            Boolean a = false;

            if ((((OracleDecimal)cmd.Parameters["IsAnonymous_"].Value).Value) > decimal.Zero)
              a = true;
            else
              a = false;

            // Oracle DATE values carry no time zone; they are marked UTC because the dates are
            // passed in as UTC elsewhere in this provider.
            DateTime laD =
                       DateTime.SpecifyKind(((OracleDate)cmd.Parameters["LastActivityDate_"].Value).Value, DateTimeKind.Utc);
            
            DateTime luD =
                         DateTime.SpecifyKind(((OracleDate)cmd.Parameters["LastUpdatedDate_"].Value).Value, DateTimeKind.Utc);
            Int32 s = (Int32)((OracleDecimal)cmd.Parameters["Size_"].Value).Value;
            profiles.Add(new ProfileInfo(u, a, laD, luD, s));
          }
          else
          {
            if (!((OracleRefCursor)cmd.Parameters["OutRefCursor"].Value).IsNull)
              reader = ((OracleRefCursor)cmd.Parameters["OutRefCursor"].Value).GetDataReader();

            // A null cursor returns an empty collection and resets totalRecords to 0, even though
            // the return value reported matches.
            if (reader == null)
            {
              totalRecords = 0;
              return profiles;
            }

            while (reader.Read())
            {
              String u = reader.GetString(0);
              Boolean a = false;

              if (reader.GetDecimal(1) > decimal.Zero)
                a = true;
              else
                a = false;

              DateTime laD = DateTime.SpecifyKind(reader.GetDateTime(2), DateTimeKind.Utc);
              DateTime luD = DateTime.SpecifyKind(reader.GetDateTime(3), DateTimeKind.Utc);
              Int32 s = (Int32)(reader.GetDecimal(4));

              profiles.Add(new ProfileInfo(u, a, laD, luD, s));
            }
          }

          return profiles;
        }
        finally
        {
          if (retVal != null)
            retVal.Dispose();

          if (reader != null)
          {
            reader.Dispose();
            reader = null;
          }

          // The ref cursor is disposed on its own before the parameters are cleared, since
          // clearing the collection would drop the only reference to it.
          if (cmd != null && cmd.Parameters.Contains("OutRefCursor")
              && !((OracleRefCursor)cmd.Parameters["OutRefCursor"].Value).IsNull)
            ((OracleRefCursor)cmd.Parameters["OutRefCursor"].Value).Dispose();

          if (cmd != null)
          {
            cmd.Parameters.Clear();
            cmd.Dispose();
          }

          if (conn != null)
          {
            conn.Close();
            conn = null;
          }
        }
      }
      catch
      {
        throw;
      }
    }


  }
}
