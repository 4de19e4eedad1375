/*
 * Builds object-model objects on a Connection and checks the DDL text their generators return.
 * These include tables with constraints and indexes, sequences, views, synonyms, users, roles and
 * profiles. xUnit makes a new class instance per test, so each test opens its own connection and
 * Dispose closes it. NewTable gives an unsaved table T1 in the connection's owner schema, and
 * several tests hang constraints or an index on it. Exact comparisons include CRLF line breaks and
 * quoted owner names.
 */
using System;
using System.Collections;
using System.Reflection;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using Xunit;

namespace Omo.Tests
{
    /// <summary>DDL of new objects, built from the object model on an opened Connection.</summary>
    public class DdlTests : IDisposable
    {
        /// <summary>
        /// Opened as each test instance is built. This connection's OwnerSchema is the owner the
        /// expected scripts name.
        /// </summary>
        readonly Connection m_conn = StandIn.Open();

        public void Dispose()
        {
            m_conn.Close();
        }

        /// <summary>
        /// A size of 0 or less leaves the type's size unset. That is why NUMBER shows no precision
        /// while VARCHAR2 shows 30.
        /// </summary>
        static Column AddColumn(TableBase table, string name, DataBaseType type, int size)
        {
            Column col = new Column(table);
            col.Name = name;
            col.DataType.OracleType = type;
            if (size > 0)
                col.DataType.Size = size;
            table.Columns.Add(col);
            return col;
        }

        RelationalTable NewTable()
        {
            RelationalTable table = new RelationalTable(m_conn.OwnerSchema);
            table.Name = "T1";
            AddColumn(table, "ID", DataBaseType.NUMBER, 0);
            AddColumn(table, "NAME", DataBaseType.VARCHAR2, 30);
            return table;
        }

        [Fact]
        public void TableScriptHasColumnsAndConstraints()
        {
            RelationalTable table = NewTable();
            PrimaryKeyConstraint pk = new PrimaryKeyConstraint(table);
            pk.Name = "T1_PK";
            // Column-name entries are keyed by position strings and hold names that are already
            // quoted.
            pk.ColumnNames.Add("1", "\"ID\"");
            table.Constraints.Add(pk);
            UniqueConstraint uk = new UniqueConstraint(table);
            uk.Name = "T1_UK";
            uk.ColumnNames.Add("1", "\"ID\"");
            uk.ColumnNames.Add("2", "\"NAME\"");
            table.Constraints.Add(uk);

            // Both the primary key and the unique constraint must appear as named CONSTRAINT
            // clauses inside the CREATE TABLE text.
            string sql = table.GenerateCreateSQLScript(true);
            Assert.StartsWith("CREATE TABLE \"SCOTT\".\"T1\" (", sql);
            Assert.Contains("\"ID\" NUMBER", sql);
            Assert.Contains("\"NAME\" VARCHAR2(30)", sql);
            Assert.Contains("CONSTRAINT \"T1_PK\"", sql);
            Assert.Contains("PRIMARY KEY ( \"ID\")", sql);
            Assert.Contains("CONSTRAINT \"T1_UK\"", sql);
        }

        [Fact]
        public void CheckThatStartsWithANotNullTestOfANotNullColumnIsKept()
        {
            RelationalTable table = NewTable();
            // ID is made NOT NULL, and the check starts with ID IS NOT NULL. The whole condition
            // must still appear in the script unchanged rather than trimmed.
            table.Columns[0].IsNullable = false;
            CheckConstraint ck = new CheckConstraint(table);
            ck.Name = "T1_CK";
            ck.CheckCondition = "ID IS NOT NULL AND ID > 0";
            table.Constraints.Add(ck);

            Assert.Contains("ID IS NOT NULL AND ID > 0", table.GenerateCreateSQLScript(true));
        }

        [Fact]
        public void IndexScriptIsNormalAscending()
        {
            RelationalTable table = NewTable();
            Index idx = new Index(table);
            idx.Name = "T1_IX";
            IndexedColumn ic = new IndexedColumn(idx);
            ic.Name = "NAME";
            idx.IndexedColumns.Add(ic);

            string sql = idx.GetCreateSQL(true);
            // The expected text is exact: no UNIQUE or other index kind and no ASC or DESC
            // keyword, with CRLF breaks and indents of two and four spaces.
            Assert.Equal("CREATE INDEX \"SCOTT\".\"T1_IX\"\r\n  ON \"SCOTT\".\"T1\" ( \r\n    \"NAME\")", sql);
        }

        [Fact]
        public void IndexOfNewTableCannotBeAddedAndSaysWhy()
        {
            // The message comes from the OmoException resource, keyed by the error code.
            Index idx = new Index(NewTable());
            idx.Name = "T1_IX";
            // T1 exists only in memory, so adding the index is refused with code -1456.
            OmoException ex = Assert.Throws<OmoException>(() => idx.Add(true));
            Assert.Equal(-1456, ex.ErrorCode);
            Assert.Equal("Parent object \"SCOTT\".\"T1\" is not initialized.", ex.Message);
        }

        [Fact]
        public void UnnamedDisabledConstraintScriptKeepsItsState()
        {
            PrimaryKeyConstraint pk = new PrimaryKeyConstraint(NewTable());
            pk.ColumnNames.Add("1", "\"ID\"");
            // No name is set, and the disabled state must still show as DISABLE in the script.
            pk.Enabled = false;
            Assert.Contains("DISABLE", pk.GetCreateSQL(true));
        }

        [Fact]
        public void PrivateSgaInBytesHasNoUnitSuffix()
        {
            Profile profile = new Profile(m_conn);
            profile.Name = "P1";
            profile.KernelLimit.PrivateSGA.ValueType = ResourceLimitValueType.Value;
            // The limit is 65536 bytes. The expected text has the bare number with no B unit after
            // it.
            profile.KernelLimit.PrivateSGA.LimitValue = 65536;
            string sql = profile.GetCreateSQL();
            Assert.Contains("PRIVATE_SGA 65536", sql);
            Assert.DoesNotContain("65536 B", sql);
        }

        [Fact]
        public void DependenciesFilledForOneNewObjectStayWithIt()
        {
            Sequence seq = new Sequence(m_conn.OwnerSchema);
            seq.Name = "S1";
            Assert.Empty(seq.ObjectDependencies);
            using (OracleConnection driverConn = StandIn.OpenDriver(""))
            using (OracleCommand cmd = new OracleCommand("SELECT 'SCOTT', 'S1', 'SCOTT', 'T1', 'TABLE', 'L1', 'HARD' FROM DUAL", driverConn))
            using (OracleDataReader reader = cmd.ExecuteReader())
                OmoObject.FillObjectCollectionDependencies(new OmoObject[] { seq }, reader);

            // A second new sequence must start with an empty dependency list, so the list filled
            // above is not shared between new objects.
            Sequence other = new Sequence(m_conn.OwnerSchema);
            other.Name = "S2";
            Assert.Empty(other.ObjectDependencies);
        }

        [Fact]
        public void SequenceScript()
        {
            Sequence seq = new Sequence(m_conn.OwnerSchema);
            seq.Name = "S1";
            // A new sequence's script carries only START WITH 1 and CACHE 20.
            Assert.Equal("CREATE SEQUENCE \"SCOTT\".\"S1\" \r\n  START WITH 1 \r\n  CACHE 20", seq.GetCreateSQL(true));
        }

        [Fact]
        public void ViewScript()
        {
            RelationalView view = new RelationalView(m_conn.OwnerSchema);
            view.Name = "V1";
            view.Text = "SELECT ID FROM T1";
            // GetCreateSQLs returns an ArrayList of statements. They are joined only so the
            // asserts can search them all at once.
            string sql = String.Join("\n", (string[])view.GetCreateSQLs(false, true).ToArray(typeof(string)));
            Assert.Contains("VIEW \"SCOTT\".\"V1\"", sql);
            Assert.Contains("SELECT ID FROM T1", sql);
        }

        [Fact]
        public void SynonymScript()
        {
            Synonym syn = new Synonym(m_conn.OwnerSchema);
            syn.Name = "SYN1";
            syn.ObjectOwner = "SCOTT";
            syn.ObjectName = "T1";
            string sql = syn.GetCreateSQL(true);
            // The target owner and name are quoted in the FOR clause, even though they were set
            // unquoted.
            Assert.Contains("SYNONYM \"SCOTT\".\"SYN1\"", sql);
            Assert.Contains("FOR \"SCOTT\".\"T1\"", sql);
        }

        [Fact]
        public void UserAndRoleScripts()
        {
            User user = new User(m_conn);
            user.Name = "U1";
            user.Password = "pw";
            Assert.StartsWith("CREATE USER \"U1\"", user.GetCreateSQL());

            Role role = new Role(m_conn);
            role.Name = "R1";
            Assert.StartsWith("CREATE ROLE \"R1\"", role.GetCreateSQL());
        }

        [Fact]
        public void AlterOfGlobalUserWritesItsNewGlobalName()
        {
            User user = new User(m_conn);
            user.Name = "U1";
            user.AuthenticationType = AuthenticationType.Global;
            user.GlobalName = "cn=old";
            // As Create leaves it (the stand-in has no CREATE USER): in the database, unchanged, quotas known.
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // Private fields are found by exact name. If a name does not match, GetField returns
            // null and SetValue then throws. Enum.Parse resolves the value by name from the
            // field's own type.
            FieldInfo internalState = typeof(OmoObject).GetField("m_internalState", flags);
            internalState.SetValue(user, Enum.Parse(internalState.FieldType, "Database"));
            typeof(OmoObject).GetField("m_state", flags).SetValue(user, ObjectState.InDatabase);
            typeof(User).GetField("m_bTableSpaceQuotaFetched", flags).SetValue(user, true);
            user.Initialize();

            user.GlobalName = "cn=new";
            Assert.Contains("IDENTIFIED GLOBALLY AS 'cn=new'", user.GetAlterSQL());
        }

        [Fact]
        public void GrantAndRevokeScripts()
        {
            ArrayList privs = new ArrayList { "SELECT", "INSERT" };
            // The GRANT text ends with a trailing space and the REVOKE text does not. Privileges
            // are joined with a comma and a space, and the object name is used as given, unquoted.
            Assert.Equal("GRANT SELECT, INSERT ON SCOTT.T1 TO HR ", m_conn.GetSQLGrantRevokeObjectPrivileges("SCOTT.T1", "HR", privs, GrantRevokeQuery.Grant));
            Assert.Equal("REVOKE SELECT, INSERT ON SCOTT.T1 FROM HR", m_conn.GetSQLGrantRevokeObjectPrivileges("SCOTT.T1", "HR", privs, GrantRevokeQuery.Revoke));
            // WithGrantableOption on a system privilege appends WITH ADMIN OPTION.
            Assert.Equal("GRANT CREATE SESSION TO HR WITH ADMIN OPTION", m_conn.GetSQLGrantRevokeSystemPrivileges("HR", new ArrayList { "CREATE SESSION" }, GrantRevokeQuery.WithGrantableOption));
        }
    }
}
