/*
 * Builds an object table in memory on an open connection's owner schema and gives it a two-column
 * unique constraint. It then checks that the generated CREATE script names the object type
 * together with its owner, and names the constraint.
 */
using System;
using Oracle.Management.Omo;
using Xunit;

namespace Omo.Tests
{
    public class ObjectTableTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a freshly opened
        /// connection, which Dispose closes afterwards.
        /// </summary>
        readonly Connection m_conn = StandIn.Open();

        public void Dispose()
        {
            m_conn.Close();
        }

        [Fact]
        public void MultiColumnConstraintOfObjectTableIsGenerated()
        {
            ObjectTable table = new ObjectTable(m_conn.OwnerSchema);
            table.Name = "OT1";
            table.ObjectType = "PERSON_T";
            table.DataTypeOwner = "SCOTT";
            UniqueConstraint uk = new UniqueConstraint(table);
            uk.Name = "OT1_UK";
            uk.ColumnNames.Add("1", "\"FIRST_NAME\"");
            uk.ColumnNames.Add("2", "\"LAST_NAME\"");
            table.Constraints.Add(uk);

            string sql = table.GenerateCreateSQLScript(true);
            Assert.Contains("OF \"SCOTT\".\"PERSON_T\"", sql);
            Assert.Contains("CONSTRAINT \"OT1_UK\"", sql);
        }
    }
}
