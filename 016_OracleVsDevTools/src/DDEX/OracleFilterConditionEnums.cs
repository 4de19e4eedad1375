/*
 * Defines the fixed value sets that a filter condition can compare against, such as yes/no flags,
 * table and view kinds, queue types and validity status. Each member carries a filter-condition
 * string representation and a display name, and every enum is bound to OracleEnumTypeConverter.
 * Every DefaultValue attribute here names the member numbered 0, so the declared default matches
 * default(T) of the enum.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// OracleConditionValueYN and OracleConditionValueYesNo share the display names Yes and No but
    /// carry different representations, Y/N against YES/NO, so the enum that is picked decides
    /// which string is attached.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueYN.Y)]
    public enum OracleConditionValueYN
    {
        [OracleFilterConditionStringRepresentation(@"Y")]
        [OracleDisplayName(@"Yes")]
        Y = 0,
        [OracleFilterConditionStringRepresentation(@"N")]
        [OracleDisplayName(@"No")]
        N = 1
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueUDTType.Object)]
    public enum OracleConditionValueUDTType
    {
        [OracleFilterConditionStringRepresentation(@"OBJECT")]
        [OracleDisplayName(@"Object")]
        Object = 0,
        /// <summary>
        /// The representations in this enum are not all in one case, with OBJECT beside Varray and
        /// NestedTable, and each is kept exactly as written.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"Varray")]
        [OracleDisplayName(@"Varying Array")]
        Varray = 1,
        [OracleFilterConditionStringRepresentation(@"NestedTable")]
        [OracleDisplayName(@"Nested Table")]
        NestedTable = 2
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueTableKind.Object)]
    public enum OracleConditionValueTableKind
    {
        [OracleFilterConditionStringRepresentation(@"OBJECT")]
        [OracleDisplayName(@"Object")]
        Object = 0,
        [OracleFilterConditionStringRepresentation(@"RELATIONAL")]
        [OracleDisplayName(@"Relational")]
        Relational = 1,
        [OracleFilterConditionStringRepresentation(@"XML")]
        [OracleDisplayName(@"XML")]
        XML = 2
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueYesNo.Yes)]
    public enum OracleConditionValueYesNo
    {
        [OracleFilterConditionStringRepresentation(@"YES")]
        [OracleDisplayName(@"Yes")]
        Yes = 0,
        [OracleFilterConditionStringRepresentation(@"NO")]
        [OracleDisplayName(@"No")]
        No = 1
    }

    /// <summary>
    /// LOCAL and GLOBAL use the same upper-case text for both the string representation and the
    /// display name.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueXMLSchemaLocal.LOCAL)]
    public enum OracleConditionValueXMLSchemaLocal
    {
        [OracleFilterConditionStringRepresentation(@"LOCAL")]
        [OracleDisplayName(@"LOCAL")]
        LOCAL = 0,
        [OracleFilterConditionStringRepresentation(@"GLOBAL")]
        [OracleDisplayName(@"GLOBAL")]
        GLOBAL = 1
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueViewKind.Typed)]
    public enum OracleConditionValueViewKind
    {
        /// <summary>
        /// Typed carries OBJECT and Object as its strings, so the member name matches neither of
        /// them, while the table kinds above use the same three strings under the member name
        /// Object.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"OBJECT")]
        [OracleDisplayName(@"Object")]
        Typed = 0,
        [OracleFilterConditionStringRepresentation(@"RELATIONAL")]
        [OracleDisplayName(@"Relational")]
        Relational = 1,
        [OracleFilterConditionStringRepresentation(@"XML")]
        [OracleDisplayName(@"XML")]
        XML = 2
    }

    /// <summary>
    /// Normal is the 0 member and the default; Exception here is a member of this enum and does not
    /// name System.Exception, even though the file imports System.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueQueueType.Normal)]
    public enum OracleConditionValueQueueType
    {
        [OracleFilterConditionStringRepresentation(@"Normal")]
        [OracleDisplayName(@"Normal")]
        Normal = 0,
        [OracleFilterConditionStringRepresentation(@"Exception")]
        [OracleDisplayName(@"Exception")]
        Exception = 1
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueQueueTablePayloadType.XML)]
    public enum OracleConditionValueQueueTablePayloadType
    {
        /// <summary>
        /// Payload types run from 0 to 3 with identical representation and display strings, and XML
        /// is both the first member and the declared default.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"XML")]
        [OracleDisplayName(@"XML")]
        XML = 0,
        [OracleFilterConditionStringRepresentation(@"RAW")]
        [OracleDisplayName(@"RAW")]
        RAW = 1,
        [OracleFilterConditionStringRepresentation(@"VARIANT")]
        [OracleDisplayName(@"VARIANT")]
        VARIANT = 2,
        [OracleFilterConditionStringRepresentation(@"UDT")]
        [OracleDisplayName(@"UDT")]
        UDT = 3
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueStatus.Valid)]
    public enum OracleConditionValueStatus
    {
        [OracleFilterConditionStringRepresentation(@"Valid")]
        [OracleDisplayName(@"Valid")]
        Valid = 0,
        [OracleFilterConditionStringRepresentation(@"Invalid")]
        [OracleDisplayName(@"Invalid")]
        Invalid = 1
    }
}
