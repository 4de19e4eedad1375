/*
 * Defines the fixed value sets a filter condition can compare against, one enum per kind of field.
 * Every member carries an OracleDisplayName text and an OracleFilterConditionStringRepresentation
 * string, so a member can be shown under one text and written into a condition under another. Each
 * enum declares a DefaultValue and routes conversion through OracleEnumTypeConverter. None is
 * marked as a flag set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace Oracle.VsDevTools.DDEX2
    {
    /// <summary>
    /// Combined states are separate members, not bit combinations. Expired (1) OR Locked (4) gives
    /// 5, which is Expired_And_Locked_Timed, while the combined expired-and-locked state is its own
    /// member, 7.
    /// </summary>
    [DefaultValue(OracleConditionValueAccountStatus.Open)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueAccountStatus
	{
		/// <summary>
		/// For every account status the display text and filter string are the same upper-case
		/// text.
		/// </summary>
		[OracleFilterConditionStringRepresentation("OPEN")]
		[OracleDisplayName("OPEN")]
		Open = 0,
		[OracleDisplayName("EXPIRED")]
		[OracleFilterConditionStringRepresentation("EXPIRED")]
		Expired = 1,
		[OracleFilterConditionStringRepresentation("EXPIRED(GRACE)")]
		[OracleDisplayName("EXPIRED(GRACE)")]
		Expired_Grace = 2,
		[OracleFilterConditionStringRepresentation("LOCKED(TIMED)")]
		[OracleDisplayName("LOCKED(TIMED)")]
		Locked_Timed = 3,
		[OracleDisplayName("LOCKED")]
		[OracleFilterConditionStringRepresentation("LOCKED")]
		Locked = 4,
		[OracleFilterConditionStringRepresentation("EXPIRED & LOCKED(TIMED)")]
		[OracleDisplayName("EXPIRED & LOCKED(TIMED)")]
		Expired_And_Locked_Timed = 5,
		[OracleFilterConditionStringRepresentation("EXPIRED(GRACE) & LOCKED(TIMED)")]
		[OracleDisplayName("EXPIRED(GRACE) & LOCKED(TIMED)")]
		Expired_Grace_And_Locked_Timed = 6,
		[OracleFilterConditionStringRepresentation("EXPIRED & LOCKED")]
		[OracleDisplayName("EXPIRED & LOCKED")]
		Expired_And_Locked = 7,
		[OracleDisplayName("EXPIRED(GRACE) & LOCKED")]
		[OracleFilterConditionStringRepresentation("EXPIRED(GRACE) & LOCKED")]
		Expired_Grace_And_Locked = 8
	}

    /// <summary>
    /// Filter strings here are title case, such as Password, unlike the upper-case account status
    /// strings.
    /// </summary>
    [DefaultValue(OracleConditionValueAuthentication.None)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueAuthentication
	{
		[OracleFilterConditionStringRepresentation("None")]
		[OracleDisplayName("None")]
		None = 0,
		[OracleFilterConditionStringRepresentation("Password")]
		[OracleDisplayName("Password")]
		Password = 1,
		[OracleDisplayName("External")]
		[OracleFilterConditionStringRepresentation("External")]
		External = 2,
		[OracleFilterConditionStringRepresentation("Global")]
		[OracleDisplayName("Global")]
		Global = 3
	}

    /// <summary>
    /// Numbers differ from OracleFilterCategoryType, where Tables is 1 and Queues 14; here Table is
    /// 0 and Queue 9, so the two enums do not line up by value.
    /// </summary>
    [DefaultValue(OracleConditionValueObjectType.Table)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueObjectType
    {
        [OracleFilterConditionStringRepresentation("TABLE")]
        [OracleDisplayName("Table")]
        Table = 0,
        [OracleFilterConditionStringRepresentation("VIEW")]
        [OracleDisplayName("View")]
        View = 1,
        [OracleFilterConditionStringRepresentation("PROCEDURE")]
        [OracleDisplayName("Procedure")]
        Procedure = 2,
        [OracleDisplayName("Function")]
        [OracleFilterConditionStringRepresentation("FUNCTION")]
        Function = 3,
        [OracleFilterConditionStringRepresentation("PACKAGE")]
        [OracleDisplayName("Package")]
        Package = 4,
        [OracleFilterConditionStringRepresentation("SYNONYM")]
        [OracleDisplayName("Synonym")]
        Synonym = 5,
        [OracleDisplayName("Sequence")]
        [OracleFilterConditionStringRepresentation("SEQUENCE")]
        Sequence = 6,
        /// <summary>
        /// A filter string can contain a space, as JAVA CLASS does.
        /// </summary>
        [OracleFilterConditionStringRepresentation("JAVA CLASS")]
        [OracleDisplayName("Java Class")]
        JavaClass = 7,
        /// <summary>
        /// UDT writes TYPE and shows User Defined Type, so member name, display text and filter
        /// string all differ.
        /// </summary>
        [OracleFilterConditionStringRepresentation("TYPE")]
        [OracleDisplayName("User Defined Type")]
        UDT = 8,
		[OracleFilterConditionStringRepresentation("QUEUE")]
		[OracleDisplayName("Queue")]
		Queue = 9
    }

    /// <summary>
    /// For every payload type both strings equal the member name; for example VARIANT is 2 and
    /// writes VARIANT.
    /// </summary>
    [DefaultValue(OracleConditionValueQueueTablePayloadType.XML)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueQueueTablePayloadType
    {
        [OracleDisplayName("XML")]
        [OracleFilterConditionStringRepresentation("XML")]
        XML = 0,
        [OracleFilterConditionStringRepresentation("RAW")]
        [OracleDisplayName("RAW")]
        RAW = 1,
        [OracleDisplayName("VARIANT")]
        [OracleFilterConditionStringRepresentation("VARIANT")]
        VARIANT = 2,
        [OracleFilterConditionStringRepresentation("UDT")]
        [OracleDisplayName("UDT")]
        UDT = 3
    }

    /// <summary>
    /// Both strings keep the member's own title case, Normal and Exception.
    /// </summary>
    [DefaultValue(OracleConditionValueQueueType.Normal)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueQueueType
    {
        [OracleDisplayName("Normal")]
        [OracleFilterConditionStringRepresentation("Normal")]
        Normal = 0,
        [OracleFilterConditionStringRepresentation("Exception")]
        [OracleDisplayName("Exception")]
        Exception = 1
    }
 
    /// <summary>
    /// Valid and Invalid are written in title case, exactly as displayed.
    /// </summary>
    [DefaultValue(OracleConditionValueStatus.Valid)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueStatus
	{
		[OracleDisplayName("Valid")]
		[OracleFilterConditionStringRepresentation("Valid")]
		Valid = 0,
		[OracleDisplayName("Invalid")]
		[OracleFilterConditionStringRepresentation("Invalid")]
		Invalid = 1		
	}

    /// <summary>
    /// Filter strings are upper case while display text is title case: Relational (1) writes
    /// RELATIONAL.
    /// </summary>
    [DefaultValue(OracleConditionValueTableKind.Object)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueTableKind
	{
		[OracleFilterConditionStringRepresentation("OBJECT")]
		[OracleDisplayName("Object")]
		Object = 0,
		[OracleDisplayName("Relational")]
		[OracleFilterConditionStringRepresentation("RELATIONAL")]
		Relational = 1,
		[OracleFilterConditionStringRepresentation("XML")]
		[OracleDisplayName("XML")]
		XML = 2
	}

    /// <summary>
    /// Filter strings are mixed: Object writes OBJECT, but Varray and NestedTable keep the member's
    /// own spelling, while their display texts read Varying Array and Nested Table.
    /// </summary>
    [DefaultValue(OracleConditionValueUDTType.Object)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueUDTType
	{
		[OracleDisplayName("Object")]
		[OracleFilterConditionStringRepresentation("OBJECT")]
		Object = 0,
		[OracleFilterConditionStringRepresentation("Varray")]
		[OracleDisplayName("Varying Array")]
		Varray = 1,
		[OracleFilterConditionStringRepresentation("NestedTable")]
		[OracleDisplayName("Nested Table")]
		NestedTable = 2
	}

    /// <summary>
    /// Member 0 is named Typed, yet it shows Object and writes OBJECT.
    /// </summary>
    [DefaultValue(OracleConditionValueViewKind.Typed)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueViewKind
	{
		[OracleDisplayName("Object")]
		[OracleFilterConditionStringRepresentation("OBJECT")]
		Typed = 0,
		[OracleFilterConditionStringRepresentation("RELATIONAL")]
		[OracleDisplayName("Relational")]
		Relational = 1,
		[OracleFilterConditionStringRepresentation("XML")]
		[OracleDisplayName("XML")]
		XML = 2
	}

    /// <summary>
    /// LOCAL (0) is the default, and both strings equal the member name.
    /// </summary>
    [DefaultValue(OracleConditionValueXMLSchemaLocal.LOCAL)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueXMLSchemaLocal
	{
		[OracleDisplayName("LOCAL")]
		[OracleFilterConditionStringRepresentation("LOCAL")]
		LOCAL = 0,
		[OracleDisplayName("GLOBAL")]
		[OracleFilterConditionStringRepresentation("GLOBAL")]
		GLOBAL = 1
	}

    /// <summary>
    /// Y (0) is the default, so the yes case maps to 0, not 1. The filter string is the single
    /// letter Y or N, while the display reads Yes or No.
    /// </summary>
    [DefaultValue(OracleConditionValueYN.Y)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueYN
	{
		[OracleFilterConditionStringRepresentation("Y")]
		[OracleDisplayName("Yes")]
		Y = 0,
		[OracleFilterConditionStringRepresentation("N")]
		[OracleDisplayName("No")]
		N = 1
	}

    /// <summary>
    /// Shows the same Yes and No text as OracleConditionValueYN but writes YES or NO, so the enum
    /// chosen decides which string reaches the condition.
    /// </summary>
    [DefaultValue(OracleConditionValueYesNo.Yes)]
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleConditionValueYesNo
	{
		[OracleFilterConditionStringRepresentation("YES")]
		[OracleDisplayName("Yes")]
		Yes = 0,
		[OracleDisplayName("No")]
		[OracleFilterConditionStringRepresentation("NO")]
		No = 1
	}
	}
