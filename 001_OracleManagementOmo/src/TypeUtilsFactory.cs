using System;

namespace Oracle.Management.Omo
{
  /// <summary>
  /// A utility class that generates version specific TypeUtils object.
  /// </summary>
  /// <remarks>
  /// It is a factory pattern approach.
  /// </remarks>
  internal abstract class TypeUtilsFactory
  {
    /// <summary>
    /// Returns version specific type utilility.
    /// </summary>
    /// <param name="pDatabaseVersion">Version</param>
    /// <returns></returns>
    internal static TypeUtilsBase GetTypeUtils(DatabaseVersion pDatabaseVersion)
    {
      // Matches exact values rather than ranges, so any release not listed throws an internal
      // error.
      switch (pDatabaseVersion)
      { 
        case DatabaseVersion.Ora8i:
          return TypeUtils8i.GetInstance();
        case DatabaseVersion.Ora9iR1:
          return TypeUtils9iR1.GetInstance();
        case DatabaseVersion.Ora9iR2:
          return TypeUtils9iR2.GetInstance();
        // The 10g, 10gR2 and 11g releases share the 10g helper.
        case DatabaseVersion.Ora10g:
        case DatabaseVersion.Ora10gR2:
        case DatabaseVersion.Ora11g:
          return TypeUtils10g.GetInstance();
        default:
          throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
      }
    }
  }
}
