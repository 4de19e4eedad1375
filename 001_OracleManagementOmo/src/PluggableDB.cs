/*
 * Models a pluggable database in a container database and its data files, builds the DDL text for
 * each operation and runs that text on the connection. Each public operation calls its Get…SQL
 * builder and passes the text to Execute, which records any server info message in WarningMessage,
 * and then updates local state. Create, Clone and Plug mark the object as on the server, Open and
 * Close re-read it from V$PDBS, and Drop marks it dropped. Server state comes from PDBSQL through
 * FillPluggableDBData, while the data file list is loaded lazily from PDBDATAFILESQL and discarded
 * on every refresh. PluggableDBDataFile splits and rebuilds full paths, so that file lists from
 * the server, from an unplug XML file and from callers can be paired in FILE_NAME_CONVERT clauses.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The open mode of a pluggable database (V$PDBS.OPEN_MODE); the mode Open asks for.
    /// </summary>
    public enum PluggableDBOpenMode
    {
        /// <summary>
        /// NONE has no server text: OpenModeText gives an empty string for it, ParseOpenMode
        /// returns it for unknown or null text, and GetOpenSQL emits a plain OPEN for it.
        /// </summary>
        PLUGGABLE_DB_OPEN_MODE_NONE = 0,
        PLUGGABLE_DB_OPEN_MODE_CLOSED = 1,      // MOUNTED
        PLUGGABLE_DB_OPEN_MODE_READ_WRITE = 2,
        PLUGGABLE_DB_OPEN_MODE_READ_ONLY = 3,
        /// <summary>
        /// GetOpenSQL writes MIGRATE as OPEN UPGRADE.
        /// </summary>
        PLUGGABLE_DB_OPEN_MODE_MIGRATE = 4,
    }

    /// <summary>
    /// How Close closes a pluggable database.
    /// </summary>
    public enum PluggableDBCloseMode
    {
        PLUGGABLE_DB_CLOSE_MODE_NORMAL = 0,
        /// <summary>
        /// IMMEDIATE appends IMMEDIATE to the CLOSE statement; NORMAL appends nothing.
        /// </summary>
        PLUGGABLE_DB_CLOSE_MODE_IMMEDIATE = 1,
    }

    /// <summary>
    /// What Drop does with the data files of a pluggable database.
    /// </summary>
    public enum PluggableDBDropMode
    {
        PLUGGABLE_DB_DROP_MODE_KEEP_DATAFILES = 0,
        /// <summary>
        /// DROP_ALL becomes INCLUDING DATAFILES; any other value becomes KEEP DATAFILES.
        /// </summary>
        PLUGGABLE_DB_DROP_MODE_DROP_ALL = 1,
    }

    /// <summary>
    /// One data file of a pluggable database: its tablespace, file name and directory.
    /// </summary>
    public class PluggableDBDataFile
    {
        private string m_tablespace;
        private string m_dataFileName;
        private string m_dataFileLocation;
        /// <summary>
        /// The separator that DataFileFullPath puts between location and name; it is empty when the
        /// path had none.
        /// </summary>
        private string m_pathSeparator;

        public PluggableDBDataFile(string tablespace, string dataFileName, string dataFileLocation, string pathSeparator)
        {
            m_tablespace = tablespace;
            m_dataFileName = dataFileName;
            m_dataFileLocation = dataFileLocation;
            m_pathSeparator = pathSeparator;
        }

        /// <summary>
        /// A data file from its full path; the separator is the last '/' or '\' in it.
        /// </summary>
        internal static PluggableDBDataFile FromFullPath(string tablespace, string fullPath)
        {
            // Whichever separator comes last wins, so a path with both kinds splits at the later
            // one: "/u01/data/sys.dbf" gives sep 9, name "sys.dbf", location "/u01/data" and
            // separator "/".
            int sep = Math.Max(fullPath.LastIndexOf('/'), fullPath.LastIndexOf('\\'));
            // A bare file name keeps the whole string as the name, with empty location and
            // separator.
            if (sep < 0)
                return new PluggableDBDataFile(tablespace, fullPath, string.Empty, string.Empty);
            return new PluggableDBDataFile(tablespace, fullPath.Substring(sep + 1), fullPath.Substring(0, sep), fullPath[sep].ToString());
        }

        public string Tablespace { get { return m_tablespace; } }
        public string DataFileName { get { return m_dataFileName; } }
        public string DataFileLocation { get { return m_dataFileLocation; } }
        public string PathSeparator { get { return m_pathSeparator; } }

        public string DataFileFullPath
        {
            get
            {
                // With no location the name alone is the full path, as FromFullPath produces for a
                // bare file name.
                if (String.IsNullOrEmpty(m_dataFileLocation))
                    return m_dataFileName;
                // The separator is added only when the location lacks it, so "/u01/data/" and
                // "/u01/data" both give "/u01/data/sys.dbf"; with an empty separator EndsWith is
                // true and the parts are joined directly.
                return m_dataFileLocation.EndsWith(m_pathSeparator) ? m_dataFileLocation + m_dataFileName
                                                                    : m_dataFileLocation + m_pathSeparator + m_dataFileName;
            }
        }

        /// <summary>
        /// Fields are set only in the constructor, so a copy is equal to the original but
        /// independent of it.
        /// </summary>
        public PluggableDBDataFile Clone()
        {
            return new PluggableDBDataFile(m_tablespace, m_dataFileName, m_dataFileLocation, m_pathSeparator);
        }

        public override bool Equals(object obj)
        {
            PluggableDBDataFile other = obj as PluggableDBDataFile;
            // Two files are equal when the tablespace and the rebuilt full path match, so the same
            // path split with or without a trailing separator on the location still compares
            // equal.
            return other != null && other.m_tablespace == m_tablespace && other.DataFileFullPath == DataFileFullPath;
        }

        public override int GetHashCode()
        {
            // Hashes only the full path, which is part of what Equals compares, so equal files
            // always share a hash.
            return DataFileFullPath.GetHashCode();
        }
    }

    /// <summary>
    /// A pluggable database of the container database of a connection: its state and the
    /// statements that create, open, close, clone, plug, unplug and drop it.
    /// </summary>
    public class PluggableDB : OmoObject
    {
        /// <summary>
        /// Administrator user for CREATE PLUGGABLE DATABASE; GetCreateSQL requires it to pass
        /// Utils.CheckStringParam.
        /// </summary>
        private string m_adminName = string.Empty;
        /// <summary>
        /// Null until set or fetched; for a database on the server, the DataFiles getter fills it
        /// on first read and DoRefresh clears it again.
        /// </summary>
        private PluggableDBDataFile[] m_dataFiles;
        private string m_xmlFile = string.Empty;
        private PluggableDBOpenMode m_openMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_NONE;
        private PluggableDBCloseMode m_closeMode = PluggableDBCloseMode.PLUGGABLE_DB_CLOSE_MODE_NORMAL;
        private bool m_restricted;
        /// <summary>
        /// Set to null at the start of each Execute and then to the message of the last info event
        /// raised during it.
        /// </summary>
        private string m_warningMessage;
        /// <summary>
        /// CON_ID from V$PDBS, set only by FillPluggableDBData.
        /// </summary>
        private int m_containerId;

        // The PDB query of Connection.GetPluggableDBs; :NAME limits it to one database.
        internal const string PDBSQL = @"SELECT  P.CON_ID,
        P.NAME,
        P.OPEN_MODE,
        P.RESTRICTED
FROM    V$PDBS P""<WHERECLAUSE>""";

        /// <summary>
        /// Lists the data files of the pluggable database named :NAME with their tablespaces,
        /// joining files to tablespaces of the same container by TS#; ordering by FILE# keeps the
        /// list order stable for FILE_NAME_CONVERT pairing.
        /// </summary>
        internal const string PDBDATAFILESQL = @"SELECT  T.NAME AS TABLESPACE_NAME,
        F.NAME AS FILE_NAME
FROM    V$DATAFILE F, V$TABLESPACE T, V$PDBS P
WHERE   F.CON_ID = P.CON_ID
AND     T.CON_ID = F.CON_ID
AND     T.TS# = F.TS#
AND     P.NAME = :NAME
ORDER BY F.FILE#";

        /// <param name="conn">Connection to the container database.</param>
        /// <param name="inDatabase">true for a database read from the server.</param>
        public PluggableDB(Connection conn, bool inDatabase) : base(TypeOfDatabaseObject.PluggableDB)
        {
            // Every operation runs through m_conn, so a connection is required.
            if (conn == null)
                throw new ArgumentNullException();
            m_conn = conn;
            m_parent = conn;
            m_ownerSchema = string.Empty;
            m_schema = string.Empty;
            // A database read from the server starts InDatabase; otherwise the base constructor's
            // state is kept, and Create, Clone and Plug require that state not to be InDatabase.
            if (inDatabase)
            {
                m_state = ObjectState.InDatabase;
                m_internalState = InternalObjectState.Database;
            }
        }

        #region Properties
        public string AdminName
        {
            get { return m_adminName; }
            set { m_adminName = value; }
        }

        public PluggableDBDataFile[] DataFiles
        {
            get
            {
                // The lazy load happens only for a database on the server; a new object returns
                // whatever was assigned, possibly null, and an empty fetch gives an empty array,
                // so it is not fetched again.
                if (m_dataFiles == null && m_state == ObjectState.InDatabase)
                    m_dataFiles = FetchDataFiles();
                return m_dataFiles;
            }
            // The assigned paths are the targets for Create, Clone and Plug.
            set { m_dataFiles = value; }
        }

        /// <summary>
        /// The XML file that Unplug writes and Plug reads.
        /// </summary>
        public string XmlFile
        {
            get { return m_xmlFile; }
            set { m_xmlFile = value; }
        }

        public PluggableDBOpenMode OpenMode
        {
            get { return m_openMode; }
            set { m_openMode = value; }
        }

        public PluggableDBCloseMode CloseMode
        {
            get { return m_closeMode; }
            set { m_closeMode = value; }
        }

        public bool Restricted
        {
            get { return m_restricted; }
            set { m_restricted = value; }
        }

        /// <summary>
        /// The warning the server gave for the last operation, or null.
        /// </summary>
        public string WarningMessage
        {
            get { return m_warningMessage; }
            set { m_warningMessage = value; }
        }

        public int ContainerId
        {
            get { return m_containerId; }
        }

        /// <summary>
        /// The open mode as the server names it (V$PDBS.OPEN_MODE).
        /// </summary>
        public string OpenModeAsString
        {
            get { return OpenModeText(m_openMode); }
        }
        #endregion

        /// <summary>
        /// The inverse of ParseOpenMode for the four named modes.
        /// </summary>
        private static string OpenModeText(PluggableDBOpenMode mode)
        {
            switch (mode)
            {
                case PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_CLOSED: return "MOUNTED";
                case PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_WRITE: return "READ WRITE";
                case PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_ONLY: return "READ ONLY";
                case PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_MIGRATE: return "MIGRATE";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Unknown or null text falls to the default branch and gives NONE.
        /// </summary>
        private static PluggableDBOpenMode ParseOpenMode(string text)
        {
            switch (text)
            {
                case "MOUNTED": return PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_CLOSED;
                case "READ WRITE": return PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_WRITE;
                case "READ ONLY": return PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_ONLY;
                case "MIGRATE": return PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_MIGRATE;
                default: return PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_NONE;
            }
        }

        private string QuotedName
        {
            // The name quoted by Utils.AddQuotes, used as the identifier in every statement.
            get { return Utils.AddQuotes(m_name); }
        }

        private static string Literal(string text)
        {
            // Wraps the text in single quotes after escaping it through
            // Utils.EscapeSpecialStringLiteralCharacters; used for file names and paths.
            return "'" + Utils.EscapeSpecialStringLiteralCharacters(text) + "'";
        }

        // FILE_NAME_CONVERT = ('from', 'to', ...) for the data files of two arrays of the same length.
        private static string FileNameConvert(string keyword, PluggableDBDataFile[] from, PluggableDBDataFile[] to)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(keyword).Append(" = (");
            // Pairs entries by index, so to needs at least as many entries as from; callers pass
            // arrays of equal, non-zero length. Example: from "/a/x.dbf" and to "/b/x.dbf" give
            // FILE_NAME_CONVERT = ('/a/x.dbf', '/b/x.dbf').
            for (int i = 0; i < from.Length; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(Literal(from[i].DataFileFullPath)).Append(", ").Append(Literal(to[i].DataFileFullPath));
            }
            return sb.Append(")").ToString();
        }

        #region SQL
        /// <summary>
        /// CREATE PLUGGABLE DATABASE from the seed, with its administrator; the data files go to
        /// the directory of the first data file.
        /// </summary>
        public string GetCreateSQL(string adminPassword)
        {
            Utils.CheckStringParam("Name", m_name);
            Utils.CheckStringParam("AdminName", m_adminName);
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE PLUGGABLE DATABASE ").Append(QuotedName);
            sb.Append("\n  ADMIN USER ").Append(Utils.AddQuotes(m_adminName)).Append(" IDENTIFIED BY ").Append(Utils.AddQuotes(adminPassword));
            // Only the directory of the first data file counts; other entries, and a first entry
            // with an empty location, add nothing. Example: a first file "/u02/pdb1/system.dbf"
            // gives CREATE_FILE_DEST = '/u02/pdb1'.
            if (m_dataFiles != null && m_dataFiles.Length > 0 && !String.IsNullOrEmpty(m_dataFiles[0].DataFileLocation))
                sb.Append("\n  CREATE_FILE_DEST = ").Append(Literal(m_dataFiles[0].DataFileLocation));
            return sb.ToString();
        }

        public string GetOpenSQL()
        {
            StringBuilder sb = new StringBuilder("ALTER PLUGGABLE DATABASE ").Append(QuotedName).Append(" OPEN");
            // READ WRITE, CLOSED and NONE all give a plain OPEN, and MIGRATE is spelled UPGRADE.
            // Example: READ_ONLY with Restricted gives OPEN READ ONLY RESTRICTED.
            if (m_openMode == PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_ONLY)
                sb.Append(" READ ONLY");
            else if (m_openMode == PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_MIGRATE)
                sb.Append(" UPGRADE");
            if (m_restricted)
                sb.Append(" RESTRICTED");
            return sb.ToString();
        }

        public string GetCloseSQL()
        {
            return "ALTER PLUGGABLE DATABASE " + QuotedName + " CLOSE" +
                   (m_closeMode == PluggableDBCloseMode.PLUGGABLE_DB_CLOSE_MODE_IMMEDIATE ? " IMMEDIATE" : string.Empty);
        }

        /// <summary>
        /// CREATE PLUGGABLE DATABASE as a clone of source; the data files of the source are copied
        /// to the paths of DataFiles, in the same order.
        /// </summary>
        public string GetCloneSQL(PluggableDB source)
        {
            Utils.CheckStringParam("Name", m_name);
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE PLUGGABLE DATABASE ").Append(QuotedName).Append(" FROM ").Append(source.QuotedName);
            // For a source on the server, this read may query its data files through
            // FetchDataFiles.
            PluggableDBDataFile[] sourceFiles = source.DataFiles;
            // The clause is added only when both lists exist with the same non-zero length, and
            // files are matched by position; otherwise the statement has no FILE_NAME_CONVERT.
            if (m_dataFiles != null && sourceFiles != null && m_dataFiles.Length == sourceFiles.Length && m_dataFiles.Length > 0)
                sb.Append("\n  ").Append(FileNameConvert("FILE_NAME_CONVERT", sourceFiles, m_dataFiles));
            return sb.ToString();
        }

        /// <summary>
        /// CREATE PLUGGABLE DATABASE from the XML file of an unplugged database. With
        /// sourceDataFiles the files are copied to the paths of DataFiles; without, they are used
        /// where they are.
        /// </summary>
        public string GetPlugSQL(PluggableDBDataFile[] sourceDataFiles)
        {
            Utils.CheckStringParam("Name", m_name);
            Utils.CheckStringParam("XmlFile", m_xmlFile);
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE PLUGGABLE DATABASE ").Append(QuotedName).Append(" USING ").Append(Literal(m_xmlFile));
            // A null list or a length mismatch falls back to NOCOPY rather than a partial
            // conversion.
            if (sourceDataFiles != null && m_dataFiles != null && sourceDataFiles.Length == m_dataFiles.Length && m_dataFiles.Length > 0)
                sb.Append("\n  COPY ").Append(FileNameConvert("FILE_NAME_CONVERT", sourceDataFiles, m_dataFiles));
            else
                sb.Append("\n  NOCOPY");
            return sb.ToString();
        }

        public string GetUnplugSQL()
        {
            Utils.CheckStringParam("XmlFile", m_xmlFile);
            return "ALTER PLUGGABLE DATABASE " + QuotedName + " UNPLUG INTO " + Literal(m_xmlFile);
        }

        public string GetDropSQL(bool appendSchemaName, PluggableDBDropMode dropMode)
        {
            return "DROP PLUGGABLE DATABASE " + QuotedName +
                   (dropMode == PluggableDBDropMode.PLUGGABLE_DB_DROP_MODE_DROP_ALL ? " INCLUDING DATAFILES" : " KEEP DATAFILES");
        }
        #endregion

        #region Operations
        private void Execute(string sql)
        {
            // Cleared first, so a message from an earlier call never shows after a statement that
            // raised none.
            m_warningMessage = null;
            OracleConnection conn = m_conn.GetConnection();
            // The handler captures this object and stores each info message in turn, so only the
            // last one remains.
            OracleInfoMessageEventHandler handler = delegate (object sender, OracleInfoMessageEventArgs args) { m_warningMessage = args.Message; };
            conn.InfoMessage += handler;
            try
            {
                Utils.ExecuteNonQuery(m_conn, sql);
            }
            catch (OracleException ex)
            {
                // Oracle errors leave as OmoException; state fields stay untouched, since callers
                // change state only after Execute returns.
                throw new OmoException(ex);
            }
            finally
            {
                // Detached even on failure, so repeated calls don't leave handlers attached to the
                // connection.
                conn.InfoMessage -= handler;
            }
        }

        public void Create(string adminPassword)
        {
            // An object already on the server cannot be created again; Clone and Plug use the same
            // check.
            if (m_state == ObjectState.InDatabase)
                throw new InvalidOperationException();
            Execute(GetCreateSQL(adminPassword));
            // Reached only after the statement succeeded.
            SetCreated();
        }

        public void Clone(PluggableDB source)
        {
            if (m_state == ObjectState.InDatabase)
                throw new InvalidOperationException();
            Execute(GetCloneSQL(source));
            SetCreated();
        }

        public void Plug(PluggableDBDataFile[] sourceDataFiles)
        {
            if (m_state == ObjectState.InDatabase)
                throw new InvalidOperationException();
            Execute(GetPlugSQL(sourceDataFiles));
            SetCreated();
        }

        public void Open()
        {
            Execute(GetOpenSQL());
            // Re-reads open mode and restriction from V$PDBS instead of keeping the requested
            // values.
            Refresh();
        }

        public void Close()
        {
            Execute(GetCloseSQL());
            Refresh();
        }

        public void Unplug()
        {
            // No state change or refresh follows, so the object stays InDatabase.
            Execute(GetUnplugSQL());
        }

        public void Drop(bool appendSchemaName, PluggableDBDropMode dropMode)
        {
            Execute(GetDropSQL(appendSchemaName, dropMode));
            // Marked dropped on the statement's success alone, without querying the server.
            m_state = ObjectState.NotInDatabase;
            m_internalState = InternalObjectState.Dropped;
        }

        private void SetCreated()
        {
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
            // Forces the next Initialize to run DoRefresh and load the server's values.
            m_isInitialized = false;
            // A newly created database is recorded as mounted until that refresh reads the real
            // mode.
            m_openMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_CLOSED;
        }

        /// <summary>
        /// A copy of this database object (not of the database).
        /// </summary>
        public PluggableDB Clone()
        {
            // MemberwiseClone shares strings and the connection; the array is copied so replacing
            // an element in the copy leaves the original alone, while the PluggableDBDataFile
            // objects, which have no setters, stay shared.
            PluggableDB copy = (PluggableDB)MemberwiseClone();
            if (m_dataFiles != null)
                copy.m_dataFiles = (PluggableDBDataFile[])m_dataFiles.Clone();
            return copy;
        }

        /// <summary>
        /// Whether a pluggable database of this name exists on the server.
        /// </summary>
        public bool GetExists()
        {
            OracleDataReader reader = null;
            try
            {
                ArrayList parameters = new ArrayList();
                parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, System.Data.ParameterDirection.Input));
                // Replaces the placeholder, together with its double quotes, with a filter on the
                // bound :NAME.
                reader = Utils.Execute(m_conn, PDBSQL.Replace("\"<WHERECLAUSE>\"", "\nWHERE   P.NAME = :NAME"), parameters);
                // Any returned row means the name exists.
                return reader.Read();
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }

        /// <summary>
        /// The data files listed in XmlFile (the tablespace/file/path elements of the XML that
        /// Unplug writes).
        /// </summary>
        public PluggableDBDataFile[] GetDataFilesFromXmlFile()
        {
            Utils.CheckStringParam("XmlFile", m_xmlFile);
            XmlDocument doc = new XmlDocument();
            // Load reads the file named by XmlFile; an unreadable file or malformed XML raises its
            // own exception, not OmoException.
            doc.Load(m_xmlFile);
            ArrayList files = new ArrayList();
            // Tablespace elements are found at any depth, in document order.
            foreach (XmlNode tablespace in doc.GetElementsByTagName("tablespace"))
            {
                XmlNode nameNode = tablespace.SelectSingleNode("name");
                // A tablespace without a name child gives its files an empty tablespace name.
                string tablespaceName = nameNode == null ? string.Empty : nameNode.InnerText;
                // Each file/path child yields one data file, split by FromFullPath.
                foreach (XmlNode path in tablespace.SelectNodes("file/path"))
                    files.Add(PluggableDBDataFile.FromFullPath(tablespaceName, path.InnerText));
            }
            return (PluggableDBDataFile[])files.ToArray(typeof(PluggableDBDataFile));
        }
        #endregion

        #region OmoObject
        internal void FillPluggableDBData(OracleDataReader reader)
        {
            // CON_ID is converted from the numeric column; NAME and OPEN_MODE are read as strings.
            m_containerId = Convert.ToInt32(reader["CON_ID"]);
            m_name = reader["NAME"] as string;
            m_openMode = ParseOpenMode(reader["OPEN_MODE"] as string);
            // Only the exact text YES means restricted; NO or null give false.
            m_restricted = (reader["RESTRICTED"] as string) == "YES";
            // Filling from a row always marks the object as on the server.
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
        }

        private PluggableDBDataFile[] FetchDataFiles()
        {
            OracleDataReader reader = null;
            try
            {
                ArrayList parameters = new ArrayList();
                parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, System.Data.ParameterDirection.Input));
                reader = Utils.Execute(m_conn, PDBDATAFILESQL, parameters);
                ArrayList files = new ArrayList();
                // Rows arrive in FILE# order from PDBDATAFILESQL.
                while (reader.Read())
                    files.Add(PluggableDBDataFile.FromFullPath(reader["TABLESPACE_NAME"] as string, reader["FILE_NAME"] as string));
                // An empty result gives an empty array, not null.
                return (PluggableDBDataFile[])files.ToArray(typeof(PluggableDBDataFile));
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }

        public override void Initialize()
        {
            // Only a database on the server is read, and only once until SetCreated clears the
            // flag; a new object is just marked initialized.
            if (m_state == ObjectState.InDatabase && !m_isInitialized)
                DoRefresh();
            m_isInitialized = true;
        }

        /// <summary>
        /// Reads the state of the database again; a database no longer on the server is marked dropped.
        /// </summary>
        protected override void DoRefresh()
        {
            OracleDataReader reader = null;
            try
            {
                ArrayList parameters = new ArrayList();
                parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, m_name, System.Data.ParameterDirection.Input));
                reader = Utils.Execute(m_conn, PDBSQL.Replace("\"<WHERECLAUSE>\"", "\nWHERE   P.NAME = :NAME"), parameters);
                // A missing row means no pluggable database of this name exists on the server any
                // more.
                if (reader.Read())
                {
                    FillPluggableDBData(reader);
                }
                else
                {
                    m_state = ObjectState.NotInDatabase;
                    m_internalState = InternalObjectState.Dropped;
                }
                // Clears the data file cache in both cases, so the next DataFiles read fetches the
                // current list.
                m_dataFiles = null;
            }
            catch (OracleException ex)
            {
                throw new OmoException(ex);
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }
        #endregion
    }
}
