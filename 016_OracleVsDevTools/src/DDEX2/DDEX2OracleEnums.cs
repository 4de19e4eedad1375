/*
 * Defines internal filter-condition value sets for Oracle.VsDevTools.DDEX2, and each member pairs
 * a string representation with a display name while each enum is bound to OracleEnumTypeConverter.
 * Eight of them match public enums of the same names in Oracle.VsDevTools.DDEX member for member.
 * C# searches the enclosing namespace before imported ones, so code inside DDEX2 resolves these
 * names to the types here unless it qualifies them. Every DefaultValue names the member numbered
 * 0, which matches default(T).
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Y and N are single-letter representations shown as Yes and No.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueYN.Y)]
    internal enum OracleConditionValueYN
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
    internal enum OracleConditionValueUDTType
    {
        [OracleFilterConditionStringRepresentation(@"OBJECT")]
        [OracleDisplayName(@"Object")]
        Object = 0,
        /// <summary>
        /// Varray is displayed as Varying Array and NestedTable as Nested Table, while OBJECT is
        /// the only upper-case representation in this enum.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"Varray")]
        [OracleDisplayName(@"Varying Array")]
        Varray = 1,
        [OracleFilterConditionStringRepresentation(@"NestedTable")]
        [OracleDisplayName(@"Nested Table")]
        NestedTable = 2
    }

    /// <summary>
    /// Table kinds share the three representations OBJECT, RELATIONAL and XML with the view kinds
    /// below, though the first member is named Object here and Typed there.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueTableKind.Object)]
    internal enum OracleConditionValueTableKind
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

    /// <summary>
    /// Authentication kinds run from None at 0 to Global at 3, and each uses the same word for its
    /// representation and its display name.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueAuthentication.None)]
    internal enum OracleConditionValueAuthentication
    {
        [OracleFilterConditionStringRepresentation(@"None")]
        [OracleDisplayName(@"None")]
        None = 0,
        [OracleFilterConditionStringRepresentation(@"Password")]
        [OracleDisplayName(@"Password")]
        Password = 1,
        [OracleFilterConditionStringRepresentation(@"External")]
        [OracleDisplayName(@"External")]
        External = 2,
        [OracleFilterConditionStringRepresentation(@"Global")]
        [OracleDisplayName(@"Global")]
        Global = 3
    }

    /// <summary>
    /// Representations are upper case and display names are title case, e.g. PROCEDURE is shown as
    /// Procedure.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueObjectType.Table)]
    internal enum OracleConditionValueObjectType
    {
        [OracleFilterConditionStringRepresentation(@"TABLE")]
        [OracleDisplayName(@"Table")]
        Table = 0,
        [OracleFilterConditionStringRepresentation(@"VIEW")]
        [OracleDisplayName(@"View")]
        View = 1,
        [OracleFilterConditionStringRepresentation(@"PROCEDURE")]
        [OracleDisplayName(@"Procedure")]
        Procedure = 2,
        [OracleFilterConditionStringRepresentation(@"FUNCTION")]
        [OracleDisplayName(@"Function")]
        Function = 3,
        [OracleFilterConditionStringRepresentation(@"PACKAGE")]
        [OracleDisplayName(@"Package")]
        Package = 4,
        [OracleFilterConditionStringRepresentation(@"SYNONYM")]
        [OracleDisplayName(@"Synonym")]
        Synonym = 5,
        [OracleFilterConditionStringRepresentation(@"SEQUENCE")]
        [OracleDisplayName(@"Sequence")]
        Sequence = 6,
        /// <summary>
        /// JAVA CLASS keeps its inner space in the representation, while the member name JavaClass
        /// has none.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"JAVA CLASS")]
        [OracleDisplayName(@"Java Class")]
        JavaClass = 7,
        /// <summary>
        /// UDT carries TYPE as its representation and User Defined Type as its display name, so
        /// neither string matches the member name.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"TYPE")]
        [OracleDisplayName(@"User Defined Type")]
        UDT = 8,
        [OracleFilterConditionStringRepresentation(@"QUEUE")]
        [OracleDisplayName(@"Queue")]
        Queue = 9
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueViewKind.Typed)]
    internal enum OracleConditionValueViewKind
    {
        /// <summary>
        /// Typed is represented as OBJECT and shown as Object, so its strings do not follow the
        /// member name.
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

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueQueueType.Normal)]
    internal enum OracleConditionValueQueueType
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
    internal enum OracleConditionValueQueueTablePayloadType
    {
        /// <summary>
        /// Payload types run from XML at 0 to UDT at 3 and use the same text for representation and
        /// display name.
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
    [System.ComponentModel.DefaultValue(OracleConditionValueXMLSchemaLocal.LOCAL)]
    internal enum OracleConditionValueXMLSchemaLocal
    {
        /// <summary>
        /// LOCAL and GLOBAL are upper case in both strings, and LOCAL is the default.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"LOCAL")]
        [OracleDisplayName(@"LOCAL")]
        LOCAL = 0,
        [OracleFilterConditionStringRepresentation(@"GLOBAL")]
        [OracleDisplayName(@"GLOBAL")]
        GLOBAL = 1
    }

    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueStatus.Valid)]
    internal enum OracleConditionValueStatus
    {
        /// <summary>
        /// Only two members: Valid at 0, which is the default, and Invalid at 1.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"Valid")]
        [OracleDisplayName(@"Valid")]
        Valid = 0,
        [OracleFilterConditionStringRepresentation(@"Invalid")]
        [OracleDisplayName(@"Invalid")]
        Invalid = 1
    }

    /// <summary>
    /// Each account status, including every combination of expired and locked states, is its own
    /// sequential member from 0 to 8 and not a bit flag, so members must not be combined with |.
    /// For example, Expired (1) | Locked (4) gives 5, which is Expired_And_Locked_Timed and not
    /// Expired_And_Locked (7).
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleConditionValueAccountStatus.Open)]
    internal enum OracleConditionValueAccountStatus
    {
        /// <summary>
        /// Open is the 0 member and the declared default, so
        /// default(OracleConditionValueAccountStatus) is Open.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"OPEN")]
        [OracleDisplayName(@"OPEN")]
        Open = 0,
        [OracleFilterConditionStringRepresentation(@"EXPIRED")]
        [OracleDisplayName(@"EXPIRED")]
        Expired = 1,
        /// <summary>
        /// Parentheses and ampersands are part of the text, and the representation and display name
        /// are identical for every status.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"EXPIRED(GRACE)")]
        [OracleDisplayName(@"EXPIRED(GRACE)")]
        Expired_Grace = 2,
        [OracleFilterConditionStringRepresentation(@"LOCKED(TIMED)")]
        [OracleDisplayName(@"LOCKED(TIMED)")]
        Locked_Timed = 3,
        [OracleFilterConditionStringRepresentation(@"LOCKED")]
        [OracleDisplayName(@"LOCKED")]
        Locked = 4,
        /// <summary>
        /// Combined statuses put EXPIRED or EXPIRED(GRACE) first and the lock state second, and
        /// each combination exists only in that order.
        /// </summary>
        [OracleFilterConditionStringRepresentation(@"EXPIRED & LOCKED(TIMED)")]
        [OracleDisplayName(@"EXPIRED & LOCKED(TIMED)")]
        Expired_And_Locked_Timed = 5,
        [OracleFilterConditionStringRepresentation(@"EXPIRED(GRACE) & LOCKED(TIMED)")]
        [OracleDisplayName(@"EXPIRED(GRACE) & LOCKED(TIMED)")]
        Expired_Grace_And_Locked_Timed = 6,
        [OracleFilterConditionStringRepresentation(@"EXPIRED & LOCKED")]
        [OracleDisplayName(@"EXPIRED & LOCKED")]
        Expired_And_Locked = 7,
        [OracleFilterConditionStringRepresentation(@"EXPIRED(GRACE) & LOCKED")]
        [OracleDisplayName(@"EXPIRED(GRACE) & LOCKED")]
        Expired_Grace_And_Locked = 8
    }
}
