/*
 * Maps an OracleScObjectType value to a new instance of the matching schema-compare object class.
 * BuildObject switches on the type and returns a freshly constructed object built with its
 * parameterless constructor. Any value without a case yields null, so callers must check the
 * result before using it. The builder keeps no state between calls, and its constructor does
 * nothing, so the static method is called without creating a builder.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// This is Factory Class to Build Concrete Object using Object type
    /// </summary>
    /// <remarks></remarks>
    internal class OracleScObjectBuilder
    {
        /// <summary>
        /// The builder holds no fields, so an instance adds nothing over calling the static
        /// BuildObject directly.
        /// </summary>
        public OracleScObjectBuilder()
        {
        }

        /// <summary>
        /// Static Factory method which create all objects using object's type
        /// </summary>
        /// <param name="objectType">Oracle Schema compare object type (Oracle.VsDevTools.SchemaCompare.Objects.OracleScObjectType)</param>
        public static OracleScObject BuildObject(OracleScObjectType objectType)
        {
            // Every case constructs a new object on each call, and nothing is cached or shared, so
            // two calls with the same type give two distinct objects. A type that needs building
            // here must have its own case, or the switch falls through to the default and returns
            // null.
            switch (objectType)
            {
                case OracleScObjectType.Model:
                    return new OracleScObjectModel();

                case OracleScObjectType.Schema:
                    return new OracleScSchema();

                case OracleScObjectType.RelationalTable:
                    // Only the constructor runs here, and OracleScRelationalTable.Initialize is
                    // not called. The "N" defaults that Initialize puts into the mapping-table and
                    // overflow-segment fields are therefore not applied by this factory, and a
                    // caller that needs them must call Initialize itself.
                    return new OracleScRelationalTable();

                case OracleScObjectType.RelationalView:
                    return new OracleScRelationalView();

                case OracleScObjectType.TableColumn:
                    return new OracleScTableColumn();

                case OracleScObjectType.ViewColumn:
                    return new OracleScViewColumn();

                case OracleScObjectType.TableIndex:
                    return new OracleScTableIndex();

                case OracleScObjectType.ViewIndex:
                    return new OracleScViewIndex();

                case OracleScObjectType.ClusterIndex:
                    return new OracleScClusterIndex();

                case OracleScObjectType.IndexColumn:
                    return new OracleScIndexColumn();

                case OracleScObjectType.IndexExpression:
                    return new OracleScIndexExpression();

                case OracleScObjectType.Procedure:
                    return new OracleScProcedure();

                case OracleScObjectType.ProcedureArgument:
                    return new OracleScProcedureArgument();

                case OracleScObjectType.Function:
                    return new OracleScFunction();

                case OracleScObjectType.FunctionArgument:
                    return new OracleScFunctionArgument();

                case OracleScObjectType.Package:
                    return new OracleScPackage();

                case OracleScObjectType.PackageBody:
                    return new OracleScPackageBody();

                case OracleScObjectType.PackageMethod:
                    return new OracleScPackageMethod();

                case OracleScObjectType.PackageMethodArgument:
                    return new OracleScPackageMethodArgument();

                case OracleScObjectType.Sequence:
                    return new OracleScSequence();

                case OracleScObjectType.Synonym:
                    return new OracleScSynonym();

                case OracleScObjectType.DbLink:
                    return new OracleScDbLink();

                case OracleScObjectType.CodeObjectPlSqlSettings:
                    return new OracleScCodeObjectPlSqlSettings();

                case OracleScObjectType.CodeObjectSource:
                    return new OracleScCodeObjectSource();

                case OracleScObjectType.PrimaryKeyConstraint:
                    return new OracleScPrimaryKeyConstraint();

                case OracleScObjectType.UniqueKeyConstraint:
                    return new OracleScUniqueKeyConstraint();

                case OracleScObjectType.CheckConstraint:
                    return new OracleScCheckConstraint();

                case OracleScObjectType.ForeignKeyConstraint:
                    return new OracleScForeignKeyConstraint();

                case OracleScObjectType.RefColumnConstraint:
                    return new OracleScRefColumnConstraint();

                case OracleScObjectType.WithReadOnlyConstraint:
                    return new OracleScWithReadOnlyConstraint();

                case OracleScObjectType.WithCheckOptionConstraint:
                    return new OracleScWithCheckOptionConstraint();

                case OracleScObjectType.ConstraintColumn:
                    return new OracleScConstraintColumn();

                case OracleScObjectType.TableTrigger:
                    return new OracleScTableTrigger();

                case OracleScObjectType.ViewTrigger:
                    return new OracleScViewTrigger();

                case OracleScObjectType.SchemaTrigger:
                    return new OracleScSchemaTrigger();

                case OracleScObjectType.DatabaseTrigger:
                    return new OracleScDatabaseTrigger();

                case OracleScObjectType.User:
                    return new OracleScUser();

                case OracleScObjectType.XMLTable:
                    return new OracleScXMLTable();

                case OracleScObjectType.XMLView:
                    return new OracleScXMLView();

                case OracleScObjectType.XMLTableColumn:
                    return new OracleScXMLTableColumn();

                case OracleScObjectType.XMLViewColumn:
                    return new OracleScXMLViewColumn();

                case OracleScObjectType.Role:
                    return new OracleScRole();

                case OracleScObjectType.IdentityColumn:
                    return new OracleScIdentityColumn();

                case OracleScObjectType.RelTableStorageProperties:
                    return new OracleScRelTableStorageProperties();

                case OracleScObjectType.XMLTableStorageProperties:
                    return new OracleScXMLTableStorageProperties();

                case OracleScObjectType.RelTableIOTStorageProperties:
                    // Here and in the next few cases, the enum member name and the class name
                    // differ, for example RelTableIOTStorageProperties builds
                    // OracleScRelIOTIndexStrgProp. These pairs must match the object types that
                    // OracleScRelationalTable's field descriptors declare for the same properties.
                    return new OracleScRelIOTIndexStrgProp();

                case OracleScObjectType.RelTableIOTOvfStorageProperties:
                    return new OracleScRelIOTOverFlowStrgProp();

                case OracleScObjectType.XMLTableIOTStorageProperties:
                    return new OracleScXMLIOTIndexStrgProp();

                case OracleScObjectType.XMLTableIOTOvfStorageProperties:
                    return new OracleScXMLIOTOverFlowStrgProp();

                case OracleScObjectType.TableIndexStorageProperties:
                    return new OracleScTableIndexStorageProperties();

                // The mapping-table enum member builds a property object, the same class that
                // OracleScRelationalTable.Initialize creates and fills with "N".
                case OracleScObjectType.RelIOTMappingTable:
                    return new OracleScRelIOTMappingProp();

                case OracleScObjectType.XMLIOTMappingTable:
                    return new OracleScXMLIOTMappingProp();

                case OracleScObjectType.RelIOTOverFlowSegment:
                    return new OracleScRelIOTOverFlowSegment();

                case OracleScObjectType.XMLIOTOverFlowSegment:
                    return new OracleScXMLIOTOverFlowSegment();

                // The column-named enum member builds OracleScBMapJoinIdxCondition, a condition
                // class, so the enum name and the returned class do not line up one to one.
                case OracleScObjectType.BitMapJoinIdxColumn:
                    return new OracleScBMapJoinIdxCondition();

                // The referenced-constraint enum members get their own classes, separate from the
                // plain ForeignKeyConstraint and ConstraintColumn cases above.
                case OracleScObjectType.ForeignKeyReferencedConstraint:
                    return new OracleScForeignKeyReferencedConstraint();

                case OracleScObjectType.ForeignKeyReferenceConstraintColumn:
                    return new OracleScForeignKeyReferencedConstraintColumn();

                default:
                    // Any enum member without a case, and any integer cast to the enum that
                    // matches no case, returns null here instead of throwing.
                    return null;

            }
        }
    } // End of class OracleScObjectBuilder
} // End of namespace SchemaCompare
