// The property descriptor interfaces of the schema compare model that its descriptors implement
// and its comparers cast to, with the members they call.
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    // value property descriptor: compares one value of two objects
    internal interface IOracleScGenericObjectValuePropertyDescriptor :
        IOracleScObjectGenericPropertyDescriptor
    {
        int Compare(IOracleScObject x, IOracleScObject y);
        IOracleScBaseDifference CompareProperty(IOracleScObject leftOperand, IOracleScObject rightOperand);
    }

    // descriptor of a single child object (field)
    internal interface IOracleScObjectFieldPropertyDescriptor :
        IOracleScObjectGenericPropertyDescriptor
    {
        OracleScObjectType FieldObjectType { get; }
    }

    // descriptor of a child object collection
    internal interface IOracleScObjectCollectionPropertyDescriptor :
        IOracleScObjectGenericPropertyDescriptor
    {
        OracleScObjectType ElementObjectType { get; }
    }

    // descriptor of an aggregate container (constraints, indexes, triggers ...)
    internal interface IOracleScObjectAggregateContainerPropertyDescriptor :
        IOracleScObjectGenericPropertyDescriptor
    {
        OracleScAggregateType AggregateContainerType { get; }
    }
}
