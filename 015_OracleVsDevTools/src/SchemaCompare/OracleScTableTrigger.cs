/*
 * Represents a table trigger as a schema-compare object. The static constructor runs once and
 * builds a read-only set of property descriptors that every instance shares. Each descriptor pairs
 * a label and kind with a getter and a setter that reach the trigger's own properties, plus flag
 * values, a comparer and an ordering number. The descriptors sit in three categories: Basic,
 * Comments and Streams. Instances answer descriptor queries from that shared set and pass
 * themselves to a populator to be filled. Display type, file name and display name are built on
 * first read and cached; the schema is taken from the table owner.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Trigger that belongs to a table. Its schema comes from the owning table, and it files under
	/// the table's trigger folder.
	/// </summary>
	internal class OracleScTableTrigger : OracleScTrigger
	{
		/// <summary>
		/// Runs once, before the type is first used, so the descriptor list is built a single time
		/// no matter how many triggers are created.
		/// </summary>
		static OracleScTableTrigger()
		{
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
			// All three categories get the same StateFlags value, 4U. Each descriptor below picks
			// one of these three instances as its Category.
			var category = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.TableTriggerBasic);
			category.StateFlags = 4U;
			var category2 = new OracleScPropertyDescriptorCategory("Comments", OracleScPropertyDescriptorCategoryKind.TableTriggerComments);
			category2.StateFlags = 4U;
			var category3 = new OracleScPropertyDescriptorCategory("Streams", OracleScPropertyDescriptorCategoryKind.TableTriggerStreams);
			category3.StateFlags = 4U;
			// The order of Add calls fixes the order of the final collection. The last constructor
			// argument falls by 100 from 11000 down to 9200, and the PL/SQL entry uses 5000.
			List<IOracleScObjectGenericPropertyDescriptor> list = new List<IOracleScObjectGenericPropertyDescriptor>();
			// The owner entry uses the trigger-specific owner descriptor, not the generic string
			// value descriptor. Like every accessor here, it casts with "as" and then reads a
			// member, so it expects x to be an OracleScTrigger.
			IOracleScObjectGenericPropertyDescriptor item = new OracleScTrigger.OracleScTriggerObjectOwnerPropertyDescriptor("Table Owner", OracleScPropertyDescriptorKind.TableTriggerTableOwner, delegate(IOracleScObject x)
			{
				var oracleScTrigger = x as OracleScTrigger;
				return oracleScTrigger.TableOwner;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger2 = x as OracleScTrigger;
				oracleScTrigger2.TableOwner = s;
			}, string.Empty, 3U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Table Name", OracleScPropertyDescriptorKind.TableTriggerTableName, delegate(IOracleScObject x)
			{
				var oracleScTrigger3 = x as OracleScTrigger;
				return oracleScTrigger3.TableName;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger4 = x as OracleScTrigger;
				oracleScTrigger4.TableName = s;
			}, string.Empty, 3U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900)
			{
				Category = category
			};
			list.Add(item);
			// Trigger Name is the only entry that passes 11U as its first flag value. The other
			// string entries use 3U, 5U or 1U.
			item = new OracleScObjectValuePropertyDescriptor<string>("Trigger Name", OracleScPropertyDescriptorKind.TableTriggerTriggerName, delegate(IOracleScObject x)
			{
				var oracleScTrigger5 = x as OracleScTrigger;
				return oracleScTrigger5.Name;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger6 = x as OracleScTrigger;
				oracleScTrigger6.Name = s;
			}, string.Empty, 11U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Trigger Type", OracleScPropertyDescriptorKind.TableTriggerTriggerType, delegate(IOracleScObject x)
			{
				var oracleScTrigger7 = x as OracleScTrigger;
				return oracleScTrigger7.Type;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger8 = x as OracleScTrigger;
				oracleScTrigger8.Type = s;
			}, string.Empty, 3U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Triggering Event", OracleScPropertyDescriptorKind.TableTriggerTriggeringEvent, delegate(IOracleScObject x)
			{
				var oracleScTrigger9 = x as OracleScTrigger;
				return oracleScTrigger9.TriggeringEvent;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger10 = x as OracleScTrigger;
				oracleScTrigger10.TriggeringEvent = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Nested Column Name", OracleScPropertyDescriptorKind.TableTriggerNestedColumnName, delegate(IOracleScObject x)
			{
				var oracleScTrigger11 = x as OracleScTrigger;
				return oracleScTrigger11.ColumnName;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger12 = x as OracleScTrigger;
				oracleScTrigger12.ColumnName = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Referencing Names", OracleScPropertyDescriptorKind.TableTriggerReferencingNames, delegate(IOracleScObject x)
			{
				var oracleScTrigger13 = x as OracleScTrigger;
				return oracleScTrigger13.ReferencingNames;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger14 = x as OracleScTrigger;
				oracleScTrigger14.ReferencingNames = s;
			}, string.Empty, 1U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("When Clause", OracleScPropertyDescriptorKind.TableTriggerWhenClause, delegate(IOracleScObject x)
			{
				var oracleScTrigger15 = x as OracleScTrigger;
				return oracleScTrigger15.WhenClause;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger16 = x as OracleScTrigger;
				oracleScTrigger16.WhenClause = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10300)
			{
				Category = category
			};
			list.Add(item);
			// Description is the only entry in the Comments category. It uses the default text
			// comparer instead of the default string comparer.
			item = new OracleScObjectValuePropertyDescriptor<string>("Description", OracleScPropertyDescriptorKind.TableTriggerDescription, delegate(IOracleScObject x)
			{
				var oracleScTrigger17 = x as OracleScTrigger;
				return oracleScTrigger17.Description;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger18 = x as OracleScTrigger;
				oracleScTrigger18.Description = s;
			}, string.Empty, 33U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultTextComparer, 10200)
			{
				Category = category2
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Action Type", OracleScPropertyDescriptorKind.TableTriggerActionType, delegate(IOracleScObject x)
			{
				var oracleScTrigger19 = x as OracleScTrigger;
				return oracleScTrigger19.ActionType;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger20 = x as OracleScTrigger;
				oracleScTrigger20.ActionType = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10100)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Crossedition", OracleScPropertyDescriptorKind.TableTriggerCrossedition, delegate(IOracleScObject x)
			{
				var oracleScTrigger21 = x as OracleScTrigger;
				return oracleScTrigger21.Crossedition;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger22 = x as OracleScTrigger;
				oracleScTrigger22.Crossedition = s;
			}, string.Empty, 1U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10000)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Before Statement", OracleScPropertyDescriptorKind.TableTriggerBeforeStatement, delegate(IOracleScObject x)
			{
				var oracleScTrigger23 = x as OracleScTrigger;
				return oracleScTrigger23.BeforeStatement;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger24 = x as OracleScTrigger;
				oracleScTrigger24.BeforeStatement = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9900)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Before Row", OracleScPropertyDescriptorKind.TableTriggerBeforeRow, delegate(IOracleScObject x)
			{
				var oracleScTrigger25 = x as OracleScTrigger;
				return oracleScTrigger25.BeforeRow;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger26 = x as OracleScTrigger;
				oracleScTrigger26.BeforeRow = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9800)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("After Row", OracleScPropertyDescriptorKind.TableTriggerAfterRow, delegate(IOracleScObject x)
			{
				var oracleScTrigger27 = x as OracleScTrigger;
				return oracleScTrigger27.AfterRow;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger28 = x as OracleScTrigger;
				oracleScTrigger28.AfterRow = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9700)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("After Statement", OracleScPropertyDescriptorKind.TableTriggerAfterStatement, delegate(IOracleScObject x)
			{
				var oracleScTrigger29 = x as OracleScTrigger;
				return oracleScTrigger29.AfterStatement;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger30 = x as OracleScTrigger;
				oracleScTrigger30.AfterStatement = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9600)
			{
				Category = category
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Instead Of Row", OracleScPropertyDescriptorKind.TableTriggerInsteadOfRow, delegate(IOracleScObject x)
			{
				var oracleScTrigger31 = x as OracleScTrigger;
				return oracleScTrigger31.InsteadOfRow;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger32 = x as OracleScTrigger;
				oracleScTrigger32.InsteadOfRow = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9500)
			{
				Category = category
			};
			list.Add(item);
			// Fire Once and the next entry, Apply Server Only, are the only members of the Streams
			// category.
			item = new OracleScObjectValuePropertyDescriptor<string>("Fire Once", OracleScPropertyDescriptorKind.TableTriggerFireOnce, delegate(IOracleScObject x)
			{
				var oracleScTrigger33 = x as OracleScTrigger;
				return oracleScTrigger33.FireOnce;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger34 = x as OracleScTrigger;
				oracleScTrigger34.FireOnce = s;
			}, string.Empty, 1U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9400)
			{
				Category = category3
			};
			list.Add(item);
			item = new OracleScObjectValuePropertyDescriptor<string>("Apply Server Only", OracleScPropertyDescriptorKind.TableTriggerApplyServerOnly, delegate(IOracleScObject x)
			{
				var oracleScTrigger35 = x as OracleScTrigger;
				return oracleScTrigger35.ApplyServerOnly;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger36 = x as OracleScTrigger;
				oracleScTrigger36.ApplyServerOnly = s;
			}, string.Empty, 1U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9300)
			{
				Category = category3
			};
			list.Add(item);
			// The trigger body also uses the text comparer, but it stays in the Basic category.
			item = new OracleScObjectValuePropertyDescriptor<string>("Trigger Body", OracleScPropertyDescriptorKind.TableTriggerTriggerBody, delegate(IOracleScObject x)
			{
				var oracleScTrigger37 = x as OracleScTrigger;
				return oracleScTrigger37.TriggerBody;
			}, delegate(IOracleScObject x, string s)
			{
				var oracleScTrigger38 = x as OracleScTrigger;
				oracleScTrigger38.TriggerBody = s;
			}, string.Empty, 5U, 0U, OracleScPropertyDescriptorComparers.s_vDefaultTextComparer, 9200)
			{
				Category = category
			};
			list.Add(item);
			// A field descriptor holds a nested object of type CodeObjectPlSqlSettings rather than
			// a string. It reads and writes through PlSqlSettings.Data, so it takes no default
			// value and no comparer.
			item = new OracleScFieldPropertyDescriptor("PL/SQL Settings", OracleScPropertyDescriptorKind.TableTriggerPLSQLSettings, OracleScObjectType.CodeObjectPlSqlSettings, delegate(IOracleScObject x)
			{
				var oracleScTrigger39 = x as OracleScTrigger;
				return oracleScTrigger39.PlSqlSettings.Data;
			}, delegate(IOracleScObject x, IOracleScObject f)
			{
				var oracleScTrigger40 = x as OracleScTrigger;
				oracleScTrigger40.PlSqlSettings.Data = f;
			}, 5U, 0U, 5000)
			{
				Category = category
			};
			list.Add(item);
			// The list is wrapped read-only and stored. From this point descriptor lookups for
			// every table trigger go through this one collection.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(list);
		}

		public override OracleScObjectType ObjectType => OracleScObjectType.TableTrigger;

		/// <summary>
		/// A null or empty field triggers a resource lookup, and the result is stored. Later reads
		/// return the cached text.
		/// </summary>
		public override string ObjectDisplayType => !string.IsNullOrEmpty(objectDisplayType) ? objectDisplayType : (objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgTableTrigger));

		/// <summary>
		/// The escaped backslash makes the folder path Tables\Triggers.
		/// </summary>
		public override string FolderName => "Tables\\Triggers";

		/// <summary>
		/// Built once and then cached. For SchemaName "HR", TableName "EMP" and Name "TRG1", this
		/// yields "HR.EMP.Trigger.TRG1". A later rename does not change the value while the field
		/// is non-empty.
		/// </summary>
		public override string FileName => !string.IsNullOrEmpty(fileName) ? fileName : (fileName = $"{SchemaName}.{TableName}.Trigger.{Name}");

		/// <summary>
		/// Combines schema and trigger name and leaves out the table. The values above give
		/// "HR.TRG1". The result is cached the same way as FileName.
		/// </summary>
		public override string ObjectDisplayName => !string.IsNullOrEmpty(objectDisplayName) ? objectDisplayName : (objectDisplayName = string.Format("{0}.{1}", SchemaName, Name));

		/// <summary>
		/// The schema is the table's owner. FileName and ObjectDisplayName therefore both start
		/// with TableOwner.
		/// </summary>
		public override string SchemaName => TableOwner;

		/// <summary>
		/// Filters the shared static descriptor set by the given type and flags. Nothing about the
		/// instance affects the result.
		/// </summary>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags) => s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);

		/// <summary>
		/// Passes this object to the populator, which fills in the trigger's data.
		/// </summary>
		public override void PopulateObjectData(OracleScObjectPopulator populator) => populator.PopulateObjectData(this);

		/// <summary>
		/// Shared by all table triggers. It is assigned only in the static constructor.
		/// </summary>
		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
	}
}
