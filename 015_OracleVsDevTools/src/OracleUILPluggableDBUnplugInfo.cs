namespace Oracle.VsDevTools
{
   /// <summary>
   /// Represents the information about the plugging of the database as a pluggable database.
   /// </summary>
   class OracleUILPluggableDBUnplugInfo
   {
      /// <summary>
      /// The fields start null; callers fill in the names and location before use.
      /// </summary>
      public OracleUILPluggableDBUnplugInfo()
      {

      }

      /// <summary>
      /// set to the database name of the database that will be plugged.
      /// </summary>
      internal string DatabaseName;

      /// <summary>
      /// Represents the name of the xml file that the database will be unplugged
      /// to before the plugging process.
      /// </summary>
      internal string XmlFileName;

      /// <summary>
      /// Represents the full path location of the xml file that the database will be unplugged
      /// to before the plugging process.
      /// </summary>
      internal string XmlFileLocation;
   }
}
