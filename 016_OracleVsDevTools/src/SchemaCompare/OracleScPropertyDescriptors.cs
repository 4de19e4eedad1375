/*
 * Describes object properties for schema compare. A descriptor carries a name, a display name,
 * flags, a CLR type, a descriptor type and kind, a priority, a category and minimum and maximum
 * database versions. The generic layer reads and writes a property on a given IOracleScObject as
 * object, and the typed layer adds access as T. Objects hand out descriptors through an enumerator
 * filtered by descriptor type and flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.Collections;
using Oracle.VsDevTools.DDEX2;
using System.ComponentModel;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal interface IOracleScPropertyDescriptor : IOracleScNamedEntity, IOracleScDisplayName
  {
    uint StateFlags { get; set; }
    uint Flags { get; }

    Type PropertyType { get; }
    OracleScPropertyDescriptorType Type { get; }
    OracleScPropertyDescriptorKind Kind { get; }
    int Priority { get; }

    IOracleScPropertyDescriptorCategory Category { get; set; }
    IOracleScDbVersion MinVersion { get; set; }
    IOracleScDbVersion MaxVersion { get; set; }
  }

  internal interface IOracleScPropertyDescriptorCategory : IOracleScNamedEntity, IOracleScDisplayName
  {
    uint StateFlags { get; set; }
    OracleScPropertyDescriptorCategoryKind Kind { get; }
  }

  internal interface IOracleScPropertyDescriptorsAccessor
  {
    IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags);
  }

  internal interface IOracleScObjectGenericPropertyDescriptor : IOracleScPropertyDescriptor, IOracleScNamedEntity, IOracleScDisplayName
  {
    object GetValue(IOracleScObject scObject);
    void SetValue(IOracleScObject scObject, object value);
    object DefaultValue { get; }
  }

  internal interface IOracleScObjectTypedPropertyDescriptor<T> : IOracleScObjectGenericPropertyDescriptor, IOracleScPropertyDescriptor, IOracleScNamedEntity, IOracleScDisplayName
  {
    T GetTypedValue(IOracleScObject scObject);
    void SetTypedValue(IOracleScObject scObject, T value);
    T DefaultTypedValue { get; }
  }

  /// <summary>
  /// A getter that pulls a T value out of an object. It has the same shape as GetTypedValue but
  /// needs no descriptor instance.
  /// </summary>
  internal delegate T GetTypedPropertyValueDelegate<T>(IOracleScObject o);
}
