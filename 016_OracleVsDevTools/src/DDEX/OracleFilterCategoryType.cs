/*
 * Lists the object categories a filter can target, and each member ties a display name to a
 * provider collection name and a provider object name through attributes. The
 * System.ComponentModel attributes attach OracleEnumTypeConverter and name Connection as the
 * default. Each value is chained to the previous member plus one, so Tables is 1 and AWRSnapshots
 * ends the list at 17.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
    [System.ComponentModel.TypeConverter(typeof(OracleEnumTypeConverter))]
    [System.ComponentModel.DefaultValue(OracleFilterCategoryType.Connection)]
    public enum OracleFilterCategoryType
    {
        /// <summary>
        /// Undefined sits below zero at -1 and is hidden from property browsing by
        /// Browsable(false); it carries no provider collection or object name.
        /// </summary>
        [OracleDisplayNameAttribute(@"Undefined")]
        [System.ComponentModel.Browsable(false)]
        Undefined = -1,
        /// <summary>
        /// Connection is 0, so default(OracleFilterCategoryType) equals the declared DefaultValue;
        /// like Undefined it has only a display name.
        /// </summary>
        [OracleDisplayNameAttribute(@"Connection")]
        Connection = 0,
        /// <summary>
        /// From here on each member names its collection in the plural and its object in the
        /// singular; inserting a member in this chain shifts every later value by one, e.g. a new
        /// member after Tables would turn Views from 2 into 3.
        /// </summary>
        [OracleProviderCollectionTypeAttribute(@"Tables")]
        [OracleProviderObjectTypeAttribute(@"Table")]
        [OracleDisplayNameAttribute(@"Tables")]
        Tables = Connection + 1,
        [OracleDisplayNameAttribute(@"Views")]
        [OracleProviderCollectionTypeAttribute(@"Views")]
        [OracleProviderObjectTypeAttribute(@"View")]
        Views = Tables + 1,
        [OracleDisplayNameAttribute(@"Procedures")]
        [OracleProviderCollectionTypeAttribute(@"Procedures")]
        [OracleProviderObjectTypeAttribute(@"Procedure")]
        Procedures = Views + 1,
        [OracleDisplayNameAttribute(@"Functions")]
        [OracleProviderCollectionTypeAttribute(@"Functions")]
        [OracleProviderObjectTypeAttribute(@"Function")]
        Functions = Procedures + 1,
        [OracleDisplayNameAttribute(@"Packages")]
        [OracleProviderCollectionTypeAttribute(@"Packages")]
        [OracleProviderObjectTypeAttribute(@"Package")]
        Packages = Functions + 1,
        [OracleDisplayNameAttribute(@"Synonyms")]
        [OracleProviderCollectionTypeAttribute(@"Synonyms")]
        [OracleProviderObjectTypeAttribute(@"Synonym")]
        Synonyms = Packages + 1,
        [OracleDisplayNameAttribute(@"Sequences")]
        [OracleProviderCollectionTypeAttribute(@"Sequences")]
        [OracleProviderObjectTypeAttribute(@"Sequence")]
        Sequences = Synonyms + 1,
        /// <summary>
        /// The member name UDTs matches none of its three strings, which also differ from one
        /// another in wording.
        /// </summary>
        [OracleDisplayNameAttribute(@"User Defined Types")]
        [OracleProviderCollectionTypeAttribute(@"UserDataTypes")]
        [OracleProviderObjectTypeAttribute(@"UserDataType")]
        UDTs = Sequences + 1,
        /// <summary>
        /// Collection names here and for XMLSchemas use an underscore while the object names do
        /// not, e.g. Java_Classes against JavaClass.
        /// </summary>
        [OracleDisplayNameAttribute(@"Java Classes")]
        [OracleProviderCollectionTypeAttribute(@"Java_Classes")]
        [OracleProviderObjectTypeAttribute(@"JavaClass")]
        JavaClasses = UDTs + 1,
        [OracleDisplayNameAttribute(@".NET Assemblies")]
        [OracleProviderCollectionTypeAttribute(@"Assemblies")]
        [OracleProviderObjectTypeAttribute(@"Assembly")]
        Assemblies = JavaClasses + 1,
        [OracleDisplayNameAttribute(@"XML Schemas")]
        [OracleProviderCollectionTypeAttribute(@"XML_Schemas")]
        [OracleProviderObjectTypeAttribute(@"XMLSchema")]
        XMLSchemas = Assemblies + 1,
        [OracleDisplayNameAttribute(@"Roles")]
        [OracleProviderCollectionTypeAttribute(@"Roles")]
        [OracleProviderObjectTypeAttribute(@"Role")]
        Roles = XMLSchemas + 1,
        [OracleDisplayNameAttribute(@"Users")]
        [OracleProviderCollectionTypeAttribute(@"Users")]
        [OracleProviderObjectTypeAttribute(@"User")]
        Users = Roles + 1,
        [OracleDisplayNameAttribute(@"Queues")]
        [OracleProviderCollectionTypeAttribute(@"Queues")]
        [OracleProviderObjectTypeAttribute(@"Queue")]
        Queues = Users + 1,
        [OracleDisplayNameAttribute(@"QueueTables")]
        [OracleProviderCollectionTypeAttribute(@"QueueTables")]
        [OracleProviderObjectTypeAttribute(@"QueueTable")]
        QueueTables = Queues + 1,
        [OracleDisplayNameAttribute(@"ADDM Tasks")]
        [OracleProviderCollectionTypeAttribute(@"ADDMTasks")]
        [OracleProviderObjectTypeAttribute(@"ADDMTask")]
        ADDMTasks = QueueTables + 1,
        [OracleDisplayNameAttribute(@"AWR Snapshots")]
        [OracleProviderCollectionTypeAttribute(@"AWRSnapshots")]
        [OracleProviderObjectTypeAttribute(@"AWRSnapshot")]
        AWRSnapshots = ADDMTasks + 1
    }
}
