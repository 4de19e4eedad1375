/*
 * Describes a property whose value is an aggregate container of a given aggregate type. The
 * comparer uses Type to route it and AggregateContainerType to pick the child comparison state.
 * Values are read through the supplied getter delegate.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScAggregateContainerPropertyDescriptor : OracleScObjectTypedPropertyDescriptor<IOracleScAggregateContainer>, IOracleScObjectAggregateContainerPropertyDescriptor, IOracleScObjectTypedPropertyDescriptor<IOracleScAggregateContainer>, IOracleScObjectGenericPropertyDescriptor, IOracleScPropertyDescriptor, IOracleScNamedEntity, IOracleScDisplayName
	{
		protected OracleScAggregateType m_vAggregateContainerType;

		public OracleScAggregateType AggregateContainerType => m_vAggregateContainerType;

		public override OracleScPropertyDescriptorType Type => OracleScPropertyDescriptorType.Aggregate;

		/// <summary>
		/// The base receives SetAggregateContainerValue as the setter, so setting the value through
		/// this descriptor leaves the object unchanged.
		/// </summary>
		public OracleScAggregateContainerPropertyDescriptor(string name, OracleScPropertyDescriptorKind kind, OracleScAggregateType aggregateContainerType, GetTypedPropertyValueDelegate<IOracleScAggregateContainer> getDel, uint flags, uint stateFlags, int priority)
			: base(name, kind, getDel, SetAggregateContainerValue, null, flags, stateFlags, priority)
		{
			m_vAggregateContainerType = aggregateContainerType;
		}

		/// <summary>
		/// This overload uses a priority of 0.
		/// </summary>
		public OracleScAggregateContainerPropertyDescriptor(string name, OracleScPropertyDescriptorKind kind, OracleScAggregateType aggregateContainerType, GetTypedPropertyValueDelegate<IOracleScAggregateContainer> getDel, uint flags, uint stateFlags)
			: this(name, kind, aggregateContainerType, getDel, flags, stateFlags, 0)
		{
		}

		protected static void SetAggregateContainerValue(IOracleScObject o, IOracleScAggregateContainer value)
		{
		}
	}
}
