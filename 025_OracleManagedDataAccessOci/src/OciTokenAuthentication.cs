/*
 * Holds OCI token-authentication settings as write-only properties. Each setter throws once the
 * object is read-only and ignores null, empty or whitespace values. Each accepted value goes to an
 * internal field paired with a flag, so code in the assembly can tell an explicit value from an
 * unset one.
 */
using System;
using System.Text.Json;
using System.ComponentModel;

using Oci.Common.Auth;
using Oci.Common.Utils;

using OracleInternal.Common;
using OracleInternal.ConnectionPool;

using Oracle.ManagedDataAccess.Client;

using static OracleInternal.Common.ProviderConfig;

namespace Oracle.ManagedDataAccess.Oci
{
  public sealed class OciTokenAuthentication : AbstractTokenAuthentication
  {
    #region Public Methods

    public OciTokenAuthentication()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// DefaultValue is only metadata for tools; the field stays null until a value is set.
    /// </summary>
    [DefaultValue(null)]
    public string Compartment
    {
      set
      {
        // IsReadOnly comes from the base class; once it is true every setter refuses changes with
        // the localized CANNOT_MODIFY_ORACONFIG message.
        if (IsReadOnly)
        {
          throw new System.InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));
        }

        // A blank value leaves both the field and its flag unchanged, so an earlier value stays in
        // place.
        if (!string.IsNullOrWhiteSpace(value))
        {
          m_compartment = value;
          m_bCompartment_Set = true;
        }
      }
    }

    [DefaultValue(null)]
    public string Database
    {
      set
      {
        if (IsReadOnly)
        {
          throw new System.InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));
        }

        if (!string.IsNullOrWhiteSpace(value))
        {
          m_database = value;
          m_bDatabase_Set = true;
        }
      }
    }

    [DefaultValue(null)]
    public string ConfigurationFile
    {
      set
      {
        if (IsReadOnly)
        {
          throw new System.InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));
        }

        if (!string.IsNullOrWhiteSpace(value))
        {
          m_configurationFile = value;
          m_bConfigurationFile_Set = true;
        }
      }
    }

    /// <summary>
    /// The attribute records DEFAULT for tools; m_profile stays null and m_bProfile_Set stays false
    /// until a value is assigned.
    /// </summary>
    [DefaultValue("DEFAULT")]
    public string Profile
    {
      set
      {
        if (IsReadOnly)
        {
          throw new System.InvalidOperationException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CANNOT_MODIFY_ORACONFIG));
        }

        if (!string.IsNullOrWhiteSpace(value))
        {
          m_profile = value;
          m_bProfile_Set = true;
        }
      }
    }

    #endregion

    #region Internal Fields

    internal string m_compartment;
    internal string m_database;
    internal string m_configurationFile;
    internal string m_profile;

    /// <summary>
    /// Each flag becomes true only with its field's value, because the setters never store blank
    /// values.
    /// </summary>
    internal bool m_bCompartment_Set;
    internal bool m_bDatabase_Set;
    internal bool m_bConfigurationFile_Set;
    internal bool m_bProfile_Set;

    #endregion
  } //OciTokenAuthentication
} //Oracle.ManagedDataAccess.Oci
