/*
 * Base for generators that emit DDL text for one object type from its SXML form. It holds shared
 * SQL keyword constants and a mapping from object types to DDL type names. Subclasses supply the
 * difference type they handle and the generation itself.
 */
using System;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal abstract class OracleScBaseDDLGenerator
	{
		protected const string s_semiColon = ";";

		protected const string s_drop = "DROP";

		protected const string s_name = "NAME";

		protected const string s_sqlListItem = "SQL_LIST_ITEM";

		protected const string s_StrSlashNSlash = "\n/";

		protected OracleScObjectType ObjectType
		{
			get;
			private set;
		}

		protected abstract OracleScDifferenceType DifferenceType { get; }

		internal OracleScBaseDDLGenerator(OracleScObjectType objType)
		{
			ObjectType = objType;
		}

		internal abstract string GenerateDDL(OracleScSXMLObject sxmlObj);

		/// <summary>
		/// Several object types share one DDL keyword. For example, TableIndex, ViewIndex and
		/// ClusterIndex all give "INDEX". Types not listed fall back to the upper-cased enum member
		/// name, so Role gives "ROLE".
		/// </summary>
		protected string GetDBObjectTypeName(OracleScObjectType objType)
		{
			string result = string.Empty;
			switch (objType)
			{
			default:
				// Because of this fallback, any enum member whose name differs from its DDL
				// keyword needs its own case below.
				result = ((OracleScObjectType)objType).ToString().ToUpper();
				break;
			case OracleScObjectType.RelationalTable:
			case OracleScObjectType.XMLTable:
				result = "TABLE";
				break;
			case OracleScObjectType.RelationalView:
			case OracleScObjectType.XMLView:
				result = "VIEW";
				break;
			case OracleScObjectType.TableTrigger:
			case OracleScObjectType.ViewTrigger:
			case OracleScObjectType.SchemaTrigger:
			case OracleScObjectType.DatabaseTrigger:
				result = "TRIGGER";
				break;
			case OracleScObjectType.TableIndex:
			case OracleScObjectType.ViewIndex:
			case OracleScObjectType.ClusterIndex:
				result = "INDEX";
				break;
			case OracleScObjectType.PackageBody:
				result = "PACKAGE BODY";
				break;
			case OracleScObjectType.DbLink:
				result = "DATABASE LINK";
				break;
			}
			return result;
		}
	}
}
