/*
 * Lists the object categories a filter can apply to. Each category from Tables (1) to AWRSnapshots
 * (17) carries a display name, a singular provider object type name and a plural collection type
 * name. Connection (0) has only a display name, and Undefined (-1) sits outside that run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
	{
    [Serializable]
    [DefaultValue(OracleFilterCategoryType.Connection)]    
    [TypeConverterAttribute(typeof(OracleEnumTypeConverter))]
    internal enum OracleFilterCategoryType
	{
		/// <summary>
		/// Undefined is -1, so it stays distinct from every category numbered from 0. It is marked
		/// Browsable(false), and the DefaultValue points at Connection, not at Undefined.
		/// </summary>
		[OracleDisplayName("Undefined")]
		[Browsable(false)]
		Undefined = -1,
        /// <summary>
        /// Connection has no OracleProviderObjectType or OracleProviderCollectionType, so a lookup
        /// of those attributes on it finds nothing.
        /// </summary>
        [OracleDisplayName("Connection")]
        Connection = 0,
		[OracleProviderObjectType("Table")]	
		[OracleProviderCollectionType("Tables")]
		[OracleDisplayName("Tables")]
		Tables = 1,
		[OracleDisplayName("Views")]	
		[OracleProviderObjectType("View")]
		[OracleProviderCollectionType("Views")]
		Views = 2,
		[OracleProviderObjectType("Procedure")]	
		[OracleProviderCollectionType("Procedures")]
		[OracleDisplayName("Procedures")]
		Procedures = 3,
		[OracleProviderCollectionType("Functions")]
		[OracleDisplayName("Functions")]
		[OracleProviderObjectType("Function")]	
		Functions = 4,
		[OracleProviderObjectType("Package")]	
		[OracleProviderCollectionType("Packages")]
		[OracleDisplayName("Packages")]
		Packages = 5,	
		[OracleDisplayName("Synonyms")]
		[OracleProviderCollectionType("Synonyms")]
		[OracleProviderObjectType("Synonym")]	
		Synonyms = 6,	
		[OracleProviderCollectionType("Sequences")]
		[OracleProviderObjectType("Sequence")]
		[OracleDisplayName("Sequences")]
		Sequences = 7,
        /// <summary>
        /// For example, UDTs (8) has object type UserDefinedType, collection type UserDefinedTypes
        /// and display User Defined Types; the member name itself matches none of them.
        /// </summary>
        [OracleDisplayName("User Defined Types")]
        [OracleProviderCollectionType("UserDefinedTypes")]
        [OracleProviderObjectType("UserDefinedType")]
        UDTs = 8,
		[OracleDisplayName("Java Classes")]	
		[OracleProviderObjectType("JavaClass")]
		[OracleProviderCollectionType("JavaClasses")]
		JavaClasses = 9,
        [OracleDisplayName(".NET Assemblies")]
		[OracleProviderCollectionType("Assemblies")]
		[OracleProviderObjectType("Assembly")]
		Assemblies = 10,
		[OracleProviderCollectionType("XMLSchemas")]
		[OracleProviderObjectType("XMLSchema")]
		[OracleDisplayName("XML Schemas")]
		XMLSchemas = 11,
		[OracleDisplayName("Roles")]
		[OracleProviderCollectionType("Roles")]	
		[OracleProviderObjectType("Role")]	
		Roles = 12,
		[OracleProviderObjectType("User")]	
		[OracleProviderCollectionType("Users")]
		[OracleDisplayName("Users")]
		Users = 13,
		[OracleProviderObjectType("Queue")]	
		[OracleProviderCollectionType("Queues")]		
		[OracleDisplayName("Queues")]
		Queues = 14,
		/// <summary>
		/// QueueTables displays as QueueTables with no space, unlike multi-word displays such as
		/// ADDM Tasks.
		/// </summary>
		[OracleDisplayName("QueueTables")]	
		[OracleProviderObjectType("QueueTable")]	
		[OracleProviderCollectionType("QueueTables")]		
		QueueTables = 15,	

		[OracleDisplayName("ADDM Tasks")]
		[OracleProviderObjectType("ADDMTask")]
		[OracleProviderCollectionType("ADDMTasks")]		
		ADDMTasks = 16,
		[OracleProviderCollectionType("AWRSnapshots")]
		[OracleDisplayName("AWR Snapshots")]
		[OracleProviderObjectType("AWRSnapshot")]		
		AWRSnapshots = 17		
	}
	}
