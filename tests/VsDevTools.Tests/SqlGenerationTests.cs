/*
 * Runs the SSDL-to-DDL workflow activity in memory and checks the DDL text it returns, and checks
 * the PL/SQL header the CLR procedure wizard builds for a .NET method. GenerateDdl invokes the
 * activity through a WorkflowInvoker. It supplies the EdmParameterBag through a SymbolResolver
 * extension and passes the new SSDL and the existing SSDL as arguments. The existing SSDL decides
 * which DROP statements appear, and each test varies one of the two inputs.
 */
using System;
using System.Activities;
using System.Activities.Hosting;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The generate-database step and the CLR procedure wizard's SQL of the top level of the tools
    // assembly.
    public class SqlGenerationTests
    {
        /// <summary>
        /// One entity set, CUSTOMERS in schema HR: key ID is a number of precision 10 and not null,
        /// and NAME is a varchar2 of length 50 and nullable.
        /// </summary>
        private const string Ssdl =
            "<Schema Namespace=\"ModelStore\" Alias=\"Self\" Provider=\"Oracle.ManagedDataAccess.Client\" ProviderManifestToken=\"11.2\" xmlns=\"http://schemas.microsoft.com/ado/2009/11/edm/ssdl\">" +
            "<EntityContainer Name=\"ModelStoreContainer\">" +
            "<EntitySet Name=\"CUSTOMERS\" EntityType=\"Self.CUSTOMERS\" Schema=\"HR\" />" +
            "</EntityContainer>" +
            "<EntityType Name=\"CUSTOMERS\">" +
            "<Key><PropertyRef Name=\"ID\" /></Key>" +
            "<Property Name=\"ID\" Type=\"number\" Precision=\"10\" Nullable=\"false\" />" +
            "<Property Name=\"NAME\" Type=\"varchar2\" MaxLength=\"50\" Nullable=\"true\" />" +
            "</EntityType>" +
            "</Schema>";

        // Runs the SSDL-to-DDL step as the Entity Designer's workflow host does: the parameter
        // bag comes through the SymbolResolver extension, the SSDL through the step's arguments.
        private static string GenerateDdl(string existingSsdl)
        {
            // The fixed SSDL is always the new model; only the existing one varies.
            return GenerateDdl(Ssdl, existingSsdl);
        }

        private static string GenerateDdl(string ssdl, string existingSsdl)
        {
            OracleVSGSsdlToDdlActivity activity = new OracleVSGSsdlToDdlActivity();
            WorkflowInvoker invoker = new WorkflowInvoker(activity);
            SymbolResolver resolver = new SymbolResolver();
            // The bag is stored under its type's simple name.
            resolver[typeof(EdmParameterBag).Name] = new EdmParameterBag(new Version(3, 0),
                "Oracle.ManagedDataAccess.Client", "11.2", "User Id=hr", "HR", "SSDLToOracle.tt", "Model.edmx");
            // Added before Invoke, so the activity can reach the bag while it runs.
            invoker.Extensions.Add(resolver);
            // The dictionary keys must match the activity's argument names.
            IDictionary<string, object> outputs = invoker.Invoke(new Dictionary<string, object>
            {
                { "SsdlInput", ssdl },
                { "ExistingSsdlInput", existingSsdl },
            });
            // The DDL comes back as the DdlOutput out-argument.
            return (string)outputs["DdlOutput"];
        }

        [Fact]
        public void Ssdl_to_ddl_writes_the_tables_and_their_primary_keys()
        {
            // The existing model is the same SSDL, so its one table shows up in the drop comments.
            string ddl = GenerateDdl(Ssdl);

            Assert.Contains("CREATE TABLE \"HR\".\"CUSTOMERS\" (", ddl);
            // Precision 10 gives NUMBER(10), and Nullable false gives NOT NULL. The comma is there
            // because NAME follows.
            Assert.Contains("\"ID\" NUMBER(10) NOT NULL,", ddl);
            // MaxLength 50 gives a length in characters, written with a space before the
            // parenthesis.
            Assert.Contains("\"NAME\" VARCHAR2 (50 CHAR)", ddl);
            // The key constraint name is PK_ followed by the table name.
            Assert.Contains("ADD CONSTRAINT \"PK_CUSTOMERS\"", ddl);
            // the tables of the existing model are dropped first, as comments
            Assert.True(ddl.IndexOf("-- DROP TABLE \"HR\".\"CUSTOMERS\";") < ddl.IndexOf("CREATE TABLE"));
        }

        [Fact]
        public void Ssdl_to_ddl_warns_and_drops_nothing_when_the_existing_model_has_no_container()
        {
            // This existing schema has no EntityContainer, so it fails validation.
            string ddl = GenerateDdl("<Schema Namespace=\"Old\" Alias=\"Self\" Provider=\"Oracle.DataAccess.Client\" />");

            // The warning opens the output, no DROP statement follows, and the tables are still
            // created from the new SSDL.
            Assert.StartsWith("-- Warning: There were errors validating the existing SSDL.", ddl);
            Assert.DoesNotContain("DROP TABLE", ddl);
            Assert.Contains("CREATE TABLE \"HR\".\"CUSTOMERS\" (", ddl);
        }

        // A Property without a Nullable attribute is nullable (the SSDL default): its column
        // gets no NOT NULL.
        [Fact]
        public void Ssdl_to_ddl_leaves_a_column_without_a_nullable_attribute_nullable()
        {
            // Only NAME loses its Nullable attribute; the original SSDL, with the attribute,
            // serves as the existing model.
            string ddl = GenerateDdl(Ssdl.Replace(" MaxLength=\"50\" Nullable=\"true\"", " MaxLength=\"50\""), Ssdl);

            Assert.Contains("\"NAME\" VARCHAR2 (50 CHAR)", ddl);
            // NOT NULL must not follow NAME's type.
            Assert.DoesNotContain("(50 CHAR) NOT NULL", ddl);
        }

        // A foreign key to a table of another schema: REFERENCES names the principal table under
        // its own schema.
        [Fact]
        public void Ssdl_to_ddl_references_the_principal_table_in_its_own_schema()
        {
            // DEPTS is in HR and EMPS in SALES, and FK_EMP_DEPT ties EMPS.DEPT_ID to DEPTS.ID. A
            // REFERENCES clause written with the dependent's schema would name SALES.
            const string ssdl =
                "<Schema Namespace=\"ModelStore\" Alias=\"Self\" Provider=\"Oracle.ManagedDataAccess.Client\" ProviderManifestToken=\"11.2\" xmlns=\"http://schemas.microsoft.com/ado/2009/11/edm/ssdl\">" +
                "<EntityContainer Name=\"ModelStoreContainer\">" +
                "<EntitySet Name=\"DEPTS\" EntityType=\"Self.DEPTS\" Schema=\"HR\" />" +
                "<EntitySet Name=\"EMPS\" EntityType=\"Self.EMPS\" Schema=\"SALES\" />" +
                "<AssociationSet Name=\"FK_EMP_DEPT\" Association=\"Self.FK_EMP_DEPT\">" +
                "<End Role=\"DEPTS\" EntitySet=\"DEPTS\" /><End Role=\"EMPS\" EntitySet=\"EMPS\" /></AssociationSet>" +
                "</EntityContainer>" +
                "<EntityType Name=\"DEPTS\"><Key><PropertyRef Name=\"ID\" /></Key>" +
                "<Property Name=\"ID\" Type=\"number\" Precision=\"10\" Nullable=\"false\" /></EntityType>" +
                "<EntityType Name=\"EMPS\"><Key><PropertyRef Name=\"ID\" /></Key>" +
                "<Property Name=\"ID\" Type=\"number\" Precision=\"10\" Nullable=\"false\" />" +
                "<Property Name=\"DEPT_ID\" Type=\"number\" Precision=\"10\" Nullable=\"false\" /></EntityType>" +
                "<Association Name=\"FK_EMP_DEPT\">" +
                "<End Role=\"DEPTS\" Type=\"Self.DEPTS\" Multiplicity=\"1\" /><End Role=\"EMPS\" Type=\"Self.EMPS\" Multiplicity=\"*\" />" +
                "<ReferentialConstraint><Principal Role=\"DEPTS\"><PropertyRef Name=\"ID\" /></Principal>" +
                "<Dependent Role=\"EMPS\"><PropertyRef Name=\"DEPT_ID\" /></Dependent></ReferentialConstraint></Association>" +
                "</Schema>";
            // The same SSDL serves as new and existing model, so it validates and yields drops as
            // well.
            string ddl = GenerateDdl(ssdl, ssdl);

            Assert.Contains("REFERENCES \"HR\".\"DEPTS\"", ddl);
        }

        // The CLR wizard's wrapper for a .NET method: the return slot makes it a function, the
        // by-reference parameter becomes IN OUT, and the .NET types map to PL/SQL types.
        [Fact]
        public void Clr_wizard_method_generates_its_plsql_wrapper_header()
        {
            // RET, the return value, is left out of the parameter list and turns Int32 into RETURN
            // BINARY_INTEGER. String maps to VARCHAR2. "System.Int64&" is by reference with
            // direction InputOutput, which gives IN OUT NUMBER.
            OracleUILCLRMethod method = new OracleUILCLRMethod();
            method.AddParam("RET", "System.Int32", ParameterDirection.ReturnValue);
            method.AddParam("NAME", "System.String", ParameterDirection.Input);
            method.AddParam("TOTAL", "System.Int64&", ParameterDirection.InputOutput);
            method.SchemaName = "HR";
            method.OracleMethodName = "ADD_ORDER";

            Assert.True(method.IsFunction);
            // The expected header ends with a semicolon and a single "\n".
            Assert.Equal("CREATE OR REPLACE FUNCTION HR.ADD_ORDER(NAME VARCHAR2, TOTAL IN OUT NUMBER) RETURN BINARY_INTEGER;\n",
                method.GenerateSQL("CLRLIB", false, true));
        }
    }
}
