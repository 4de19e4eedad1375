/*
 * Builds small HR schema object models in memory, runs the Schema Compare recursive comparison on
 * them, and checks the differences and the update script that result. Model and
 * SetEmptyCollections prepare each model so every collection reached through property descriptors
 * is a list rather than null. Compare gives the algorithm a processing context, options cloned
 * from CurrentOptions and a generic recursive comparer builder. Collect walks the resulting
 * difference tree and indexes the object differences of one object type by name. Source and Target
 * form a fixed pair whose differences the first two tests assert: per object and as script lines.
 */
using System.Collections.Generic;
using System.Linq;
using Oracle.VsDevTools.SchemaCompare;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
using Xunit;

namespace VsDevTools.Tests
{
    // Schema Compare: two object models compared the way OracleScDbModelsProcessor wires the
    // comparison, and the update script generated for their differences. The display names of the
    // object kinds are read through the sited package, so the cases share it with the package tests.
    [Collection("package")]
    public class SchemaCompareTests
    {
        /// <summary>
        /// Every sequence has owner HR, bounds 1 to 1000, cache 20 and order flag N. Only the name,
        /// increment, cycle flag and last number vary, which are the values the tests set apart.
        /// </summary>
        private static OracleScSequence Seq(string name, decimal increment, string cycle, decimal lastNumber)
        {
            OracleScSequence s = new OracleScSequence();
            s.Owner = "HR"; s.Name = name; s.MinValue = 1; s.MaxValue = 1000; s.CycleFlag = cycle; s.OrderFlag = "N";
            s.IncrementBy = increment; s.CacheSize = 20; s.LastNumber = lastNumber;
            return s;
        }

        /// <summary>
        /// Precision is nullable so VARCHAR2 columns can leave it unset. The length or precision
        /// then shows in the script's type text: precision 4 gives NUMBER(4), and length 40 with no
        /// precision gives VARCHAR2(40).
        /// </summary>
        private static OracleScTableColumn Col(string table, string name, int id, string type, decimal length, decimal? precision, string nullable)
        {
            OracleScTableColumn c = new OracleScTableColumn();
            c.Owner = "HR"; c.TableName = table; c.Name = name; c.ColumnID = id; c.DataType = type;
            c.DataLength = length; c.DataPrecision = precision; c.Nullable = nullable;
            return c;
        }

        private static OracleScRelationalTable Table(string name, params OracleScTableColumn[] columns)
        {
            OracleScRelationalTable t = new OracleScRelationalTable();
            t.Owner = "HR"; t.Name = name;
            // The params array is copied into a new list, which becomes the table's Columns data.
            t.Columns.TypedData = new List<IOracleScObject>(columns);
            return t;
        }

        // A model as the populators leave it: every collection the comparison walks is set, empty
        // where the database has nothing.
        private static OracleScObjectModel Model(OracleScSequence[] sequences, params OracleScRelationalTable[] tables)
        {
            OracleScObjectModel model = new OracleScObjectModel();
            OracleScSchema schema = new OracleScSchema();
            schema.Name = "HR";
            model.Schemas.TypedData = new List<IOracleScObject> { schema };
            schema.Sequences.TypedData = new List<IOracleScObject>(sequences);
            schema.Tables.RelationalTables.TypedData = new List<IOracleScObject>(tables);
            // This runs after the schema, sequences and tables are attached. The recursion
            // therefore reaches them and their columns, and gives their unset collections empty
            // lists too.
            SetEmptyCollections(model, model);
            return model;
        }

        /// <summary>
        /// Walks every property descriptor of the accessor. A collection descriptor gets an empty
        /// list when its data is null; otherwise each child is processed in turn as its own
        /// accessor. An aggregate container descriptor recurses with the container as accessor but
        /// the same obj, so the container's collections are read from that object.
        /// </summary>
        private static void SetEmptyCollections(IOracleScPropertyDescriptorsAccessor accessor, IOracleScObject obj)
        {
            IEnumerator<IOracleScObjectGenericPropertyDescriptor> en = accessor.GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType.None, OracleScPropertyDescriptorFlags.All);
            while (en.MoveNext())
            {
                OracleScCollectionPropertyDescriptor cpd = en.Current as OracleScCollectionPropertyDescriptor;
                OracleScAggregateContainerPropertyDescriptor apd = en.Current as OracleScAggregateContainerPropertyDescriptor;
                if (cpd != null)
                {
                    IOracleScObjectsCollection collection = cpd.GetTypedValue(obj);
                    if (collection.TypedData == null)
                        collection.TypedData = new List<IOracleScObject>();
                    else
                        foreach (IOracleScObject child in collection.TypedData.ToList())
                            SetEmptyCollections((IOracleScPropertyDescriptorsAccessor)child, child);
                }
                else if (apd != null)
                {
                    SetEmptyCollections(apd.GetTypedValue(obj), obj);
                }
            }
        }

        private static IOracleScBaseDifference Compare(OracleScObjectModel source, OracleScObjectModel target)
        {
            OracleScDbProcessingContext context = new OracleScDbProcessingContext();
            // The options are cloned, so the comparison works on its own copy rather than on the
            // CurrentOptions instance.
            context.ComparisonOptions = (OracleScComparisonOptions)OracleScComparisonOptions.CurrentOptions.Clone();
            OracleScObjectTypeBasedRecursiveComparisonAlgorithm algorithm = new OracleScObjectTypeBasedRecursiveComparisonAlgorithm();
            algorithm.ObjectComparerBuilder = new OracleScObjectGenericRecursiveComparerBuilder(context, algorithm);
            // The model state from the same options is passed to the comparison, so it matches the
            // options the comparer builder reads.
            return algorithm.CompareObjects(source, target, context.ComparisonOptions.ObjectModelState);
        }

        // The object differences by name, below the given difference.
        private static Dictionary<string, OracleScDifferenceType> ObjectDifferences(IOracleScBaseDifference difference, OracleScObjectType type)
        {
            return Differences(difference, type).ToDictionary(d => d.Key, d => d.Value.Type);
        }

        private static Dictionary<string, OracleScObjectDifference> Differences(IOracleScBaseDifference difference, OracleScObjectType type)
        {
            Dictionary<string, OracleScObjectDifference> result = new Dictionary<string, OracleScObjectDifference>();
            Collect(difference, type, result);
            return result;
        }

        private static void Collect(IOracleScBaseDifference difference, OracleScObjectType type, Dictionary<string, OracleScObjectDifference> result)
        {
            // Only object differences are recorded. Other differences in the tree, such as the
            // root, are only walked through.
            OracleScObjectDifference od = difference as OracleScObjectDifference;
            if (od != null)
            {
                // The left operand is null when an object exists only in the target, so the right
                // operand names it then. An object only in the source has a left operand.
                IOracleScObject obj = (od.LeftOperand ?? od.RightOperand) as IOracleScObject;
                if (obj != null && obj.ObjectType == type)
                    result[obj.Name] = od;
            }
            // Recursion continues below every node, matched or not, so differences nested under
            // other objects are still found. A later difference with the same name overwrites an
            // earlier one.
            if (difference.Children != null)
                foreach (IOracleScBaseDifference child in difference.Children)
                    Collect(child, type, result);
        }

        private static OracleScObjectModel Source()
        {
            // Against Target, S1 has increment 1 and NOCYCLE instead of 5 and CYCLE, and S2 exists
            // only here. EMP has NAME at length 40 instead of 20 and MAIL instead of OLD, and DEPT
            // exists only here.
            return Model(new[] { Seq("S1", 1, "N", 1), Seq("S2", 1, "N", 1) },
                Table("EMP", Col("EMP", "ID", 1, "NUMBER", 22, 10, "N"), Col("EMP", "NAME", 2, "VARCHAR2", 40, null, "Y"), Col("EMP", "MAIL", 3, "VARCHAR2", 80, null, "Y")),
                Table("DEPT", Col("DEPT", "ID", 1, "NUMBER", 22, 4, "N")));
        }

        private static OracleScObjectModel Target()
        {
            return Model(new[] { Seq("S1", 5, "Y", 1), Seq("S3", 1, "N", 1) },
                Table("EMP", Col("EMP", "ID", 1, "NUMBER", 22, 10, "N"), Col("EMP", "NAME", 2, "VARCHAR2", 20, null, "Y"), Col("EMP", "OLD", 3, "DATE", 7, null, "Y")));
        }

        [Fact]
        public void Compare_reports_added_dropped_and_changed_objects()
        {
            IOracleScBaseDifference root = Compare(Source(), Target());

            // The root counts as Different because at least one object below it differs.
            Assert.Equal(OracleScDifferenceType.Different, root.Type);
            Dictionary<string, OracleScDifferenceType> sequences = ObjectDifferences(root, OracleScObjectType.Sequence);
            Assert.Equal(OracleScDifferenceType.Different, sequences["S1"]);
            // RightOperandMissing marks an object found only in the source, the left side.
            // LeftOperandMissing marks one found only in the target.
            Assert.Equal(OracleScDifferenceType.RightOperandMissing, sequences["S2"]);
            Assert.Equal(OracleScDifferenceType.LeftOperandMissing, sequences["S3"]);
            Dictionary<string, OracleScDifferenceType> tables = ObjectDifferences(root, OracleScObjectType.RelationalTable);
            Assert.Equal(OracleScDifferenceType.Different, tables["EMP"]);
            Assert.Equal(OracleScDifferenceType.RightOperandMissing, tables["DEPT"]);
        }

        [Fact]
        public void Update_script_drops_alters_and_creates_the_differences()
        {
            IOracleScBaseDifference root = Compare(Source(), Target());
            OracleScUpdateScriptGenerator generator = new OracleScUpdateScriptGenerator("HR", "HR");

            string script = generator.GenerateUpdateScript((OracleScBaseDifference)root, OracleScComparisonDirectionDisplay.SourceToTarget,
                new List<SchemaCompareObjectTypes>(), true, false, false);

            // Carriage returns are removed and empty lines dropped, so the assertion depends on
            // neither line endings nor blank lines.
            string[] lines = script.Replace("\r", "").Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The script makes the target match the source. S3 is dropped, EMP's columns are
            // modified, added or dropped, DEPT is created, and S1 is set back to increment 1 with
            // NOCYCLE. S2 is created with every option from Seq.
            Assert.Equal(new[] {
                "DROP SEQUENCE \"HR\".\"S3\";",
                "ALTER TABLE \"HR\".\"EMP\" MODIFY (\"NAME\" VARCHAR2(40));",
                "ALTER TABLE \"HR\".\"EMP\" ADD (\"MAIL\" VARCHAR2(80));",
                "ALTER TABLE \"HR\".\"EMP\" DROP COLUMN \"OLD\";",
                "CREATE TABLE \"HR\".\"DEPT\" (\"ID\" NUMBER(4) NOT NULL);",
                "ALTER SEQUENCE \"HR\".\"S1\" INCREMENT BY 1 NOCYCLE;",
                "CREATE SEQUENCE \"HR\".\"S2\" INCREMENT BY 1 MINVALUE 1 MAXVALUE 1000 NOCYCLE CACHE 20 NOORDER;" }, lines);
        }

        [Fact]
        public void Properties_outside_the_default_comparison_leave_objects_identical()
        {
            // The last number of a sequence is not compared, and the cache size only on request.
            OracleScSequence source = Seq("S1", 1, "N", 1);
            OracleScSequence target = Seq("S1", 1, "N", 500);
            target.CacheSize = 0;

            IOracleScBaseDifference root = Compare(Model(new[] { source }), Model(new[] { target }));

            Assert.Equal(OracleScDifferenceType.Identical, ObjectDifferences(root, OracleScObjectType.Sequence)["S1"]);
        }

        [Fact]
        public void Cluster_index_only_in_the_source_is_reported_missing_in_the_target()
        {
            // Model is given no sequences and no tables, so the cluster index is the only object
            // that can differ.
            OracleScObjectModel source = Model(new OracleScSequence[0]);
            OracleScClusterIndex index = new OracleScClusterIndex();
            index.Owner = "HR"; index.Name = "EMP_DEPT_IDX"; index.TableOwner = "HR"; index.TableName = "EMP_DEPT";
            // The index is built outside Model, so its own collections are set empty before it
            // joins the schema's cluster index list.
            SetEmptyCollections(index, index);
            ((OracleScSchema)source.Schemas.TypedData.First()).Indexes.ClusterIndexes.TypedData = new List<IOracleScObject> { index };

            IOracleScBaseDifference root = Compare(source, Model(new OracleScSequence[0]));

            Assert.Equal(OracleScDifferenceType.RightOperandMissing, ObjectDifferences(root, OracleScObjectType.ClusterIndex)["EMP_DEPT_IDX"]);
        }

        [Fact]
        public void Table_storage_kinds_convert_to_and_from_their_own_names()
        {
            PackageTests.SitedPackage();
            System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(OracleScObjectType));

            // The converter maps each storage kind's enum value to its own constant name, and back
            // from that name to the value.
            Assert.Equal(OracleScObjectTypeStrings.c_sRelTableStorageProperties, converter.ConvertToString(OracleScObjectType.RelTableStorageProperties));
            Assert.Equal(OracleScObjectType.XMLTableStorageProperties, converter.ConvertFrom(OracleScObjectTypeStrings.c_sXMLTableStorageProperties));
        }

        /// <summary>
        /// Every field is fixed except the when clause. Two triggers built here therefore differ in
        /// that clause alone.
        /// </summary>
        private static OracleScTableTrigger Trigger(string when)
        {
            OracleScTableTrigger t = new OracleScTableTrigger();
            t.Owner = "HR"; t.Name = "EMP_TRG"; t.TableOwner = "HR"; t.TableName = "EMP"; t.BaseObjectType = "TABLE";
            t.Type = "BEFORE EACH ROW"; t.TriggeringEvent = "INSERT"; t.ReferencingNames = "REFERENCING NEW AS NEW OLD AS OLD";
            t.Description = "EMP_TRG BEFORE INSERT ON EMP FOR EACH ROW"; t.WhenClause = when;
            t.ActionType = "PL/SQL"; t.TriggerBody = "BEGIN NULL; END;";
            return t;
        }

        [Fact]
        public void Trigger_difference_keeps_both_when_clauses()
        {
            OracleScObjectModel source = Model(new OracleScSequence[0]);
            OracleScObjectModel target = Model(new OracleScSequence[0]);
            ((OracleScSchema)source.Schemas.TypedData.First()).Triggers.TableTriggers.TypedData = new List<IOracleScObject> { Trigger("NEW.SAL > 0") };
            ((OracleScSchema)target.Schemas.TypedData.First()).Triggers.TableTriggers.TypedData = new List<IOracleScObject> { Trigger("NEW.SAL > 100") };
            // Differences is used instead of ObjectDifferences, since LoadFromDiff takes the
            // difference object itself, not its type.
            OracleScBaseDifference trigger = Differences(Compare(source, target), OracleScObjectType.TableTrigger)["EMP_TRG"];

            OracleScTriggerSXML sxml = new OracleScTriggerSXML("HR", "HR");
            Assert.True(sxml.LoadFromDiff(trigger, OracleScComparisonDirectionDisplay.SourceToTarget, new List<SchemaCompareObjectTypes>(), false));

            string xml = sxml.XML.OuterXml;
            // OuterXml escapes ">" as "&gt;", so the assertions look for the escaped text. Finding
            // both values shows that each side's clause was kept.
            Assert.Contains("NEW.SAL &gt; 0", xml);
            Assert.Contains("NEW.SAL &gt; 100", xml);
        }
    }
}
