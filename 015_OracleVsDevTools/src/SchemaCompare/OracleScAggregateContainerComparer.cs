/*
 * Abstract base for comparers that produce the difference between two objects' aggregate
 * containers, given per-entity comparison state.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	internal abstract class OracleScAggregateContainerComparer
	{
		public abstract OracleScObjectAggregateContainerDifference CompareObjects(IOracleScObject leftOperand, IOracleScObject rightOperand, OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor, OracleScObjectEntityState state);
	}
}
