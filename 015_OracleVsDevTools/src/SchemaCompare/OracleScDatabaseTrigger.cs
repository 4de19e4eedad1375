/*
 * Models a database-level trigger for schema comparison. A static constructor builds, once per
 * type, the descriptors that expose each trigger attribute for comparison and editing. These
 * descriptors are grouped into Basic, Comments and Streams categories and are shared by every
 * instance through GetPropertyDescriptorsEnumerator. Display name, display type and file name are
 * computed lazily and cached in base-class fields. Population is double-dispatched to the
 * populator's overload for this type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScDatabaseTrigger : OracleScTrigger
	{
		/// <summary>
		/// Shared by every instance. It is filled once by the static constructor and then only
		/// read.
		/// </summary>
		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		public override string ObjectDisplayName
		{
			get
			{
				// An empty cached value counts as unset, so an empty Name is re-read on every
				// access.
				if (string.IsNullOrEmpty(objectDisplayName))
				{
					objectDisplayName = Name;
				}
				return objectDisplayName;
			}
		}

		public override string FileName
		{
			get
			{
				if (string.IsNullOrEmpty(fileName))
				{
					// The file name joins the enum member name and the trigger name. For example,
					// a trigger named T1 gives "DatabaseTrigger.T1".
					fileName = string.Format("{0}.{1}", ObjectType.ToString(), Name);
				}
				return fileName;
			}
		}

		public override string ObjectDisplayType
		{
			get
			{
				if (string.IsNullOrEmpty(objectDisplayType))
				{
					// The label comes from the resource table on first use and is then cached.
					objectDisplayType = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);
				}
				return objectDisplayType;
			}
		}

		public override string FolderName => "Scripts";

		public override OracleScObjectType ObjectType => OracleScObjectType.DatabaseTrigger;

		/// <summary>
		/// Each descriptor pairs a getter and a setter over OracleScTrigger properties with a
		/// default of string.Empty, flags, a comparer and a priority. The priorities descend in
		/// steps of 100 from 11000 in list order. Trigger Body is added near the end but carries
		/// 10250, which places it between Action Type (10300) and Crossedition (10200) by priority.
		/// PL/SQL Settings uses 6000.
		/// </summary>
		static OracleScDatabaseTrigger()
		{
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

			OracleScPropertyDescriptorCategory triggerCat = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.DatabaseTriggerBasic);
			// All three categories are given the same state flags.
			triggerCat.StateFlags = 4u;

			OracleScPropertyDescriptorCategory commentsCat = new OracleScPropertyDescriptorCategory("Comments", OracleScPropertyDescriptorCategoryKind.DatabaseTriggerComments);
			commentsCat.StateFlags = 4u;

			OracleScPropertyDescriptorCategory streamsCat = new OracleScPropertyDescriptorCategory("Streams", OracleScPropertyDescriptorCategoryKind.DatabaseTriggerStreams);
			streamsCat.StateFlags = 4u;

			List<IOracleScObjectGenericPropertyDescriptor> allProps = new List<IOracleScObjectGenericPropertyDescriptor>();

			IOracleScObjectGenericPropertyDescriptor genericDes;

			// The getters and setters cast to OracleScTrigger, so they read and write base trigger
			// properties and return null for any object of another type.
			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Trigger Name", OracleScPropertyDescriptorKind.DatabaseTriggerTriggerName,
				x => (x as OracleScTrigger).Name, (x, s) => (x as OracleScTrigger).Name = s, string.Empty,
				11u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Trigger Type", OracleScPropertyDescriptorKind.DatabaseTriggerTriggerType,
				x => (x as OracleScTrigger).Type, (x, s) => (x as OracleScTrigger).Type = s, string.Empty,
				3u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Triggering Event", OracleScPropertyDescriptorKind.DatabaseTriggerTriggeringEvent,
				x => (x as OracleScTrigger).TriggeringEvent, (x, s) => (x as OracleScTrigger).TriggeringEvent = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Nested Column Name", OracleScPropertyDescriptorKind.DatabaseTriggerNestedColumnName,
				x => (x as OracleScTrigger).ColumnName, (x, s) => (x as OracleScTrigger).ColumnName = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10700);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Referencing Names", OracleScPropertyDescriptorKind.DatabaseTriggerReferencingNames,
				x => (x as OracleScTrigger).ReferencingNames, (x, s) => (x as OracleScTrigger).ReferencingNames = s, string.Empty,
				1u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("When Clause", OracleScPropertyDescriptorKind.DatabaseTriggerWhenClause,
				x => (x as OracleScTrigger).WhenClause, (x, s) => (x as OracleScTrigger).WhenClause = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			// Description is the only descriptor in the Comments category. Like Trigger Body, it
			// uses the text comparer rather than the default string comparer.
			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Description", OracleScPropertyDescriptorKind.DatabaseTriggerDescription,
				x => (x as OracleScTrigger).Description, (x, s) => (x as OracleScTrigger).Description = s, string.Empty,
				33u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultTextComparer, 10400);
			genericDes.Category = commentsCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Action Type", OracleScPropertyDescriptorKind.DatabaseTriggerActionType,
				x => (x as OracleScTrigger).ActionType, (x, s) => (x as OracleScTrigger).ActionType = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10300);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Crossedition", OracleScPropertyDescriptorKind.DatabaseTriggerCrossedition,
				x => (x as OracleScTrigger).Crossedition, (x, s) => (x as OracleScTrigger).Crossedition = s, string.Empty,
				1u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10200);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Before Statement", OracleScPropertyDescriptorKind.DatabaseTriggerBeforeStatement,
				x => (x as OracleScTrigger).BeforeStatement, (x, s) => (x as OracleScTrigger).BeforeStatement = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10100);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Before Row", OracleScPropertyDescriptorKind.DatabaseTriggerBeforeRow,
				x => (x as OracleScTrigger).BeforeRow, (x, s) => (x as OracleScTrigger).BeforeRow = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10000);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("After Row", OracleScPropertyDescriptorKind.DatabaseTriggerAfterRow,
				x => (x as OracleScTrigger).AfterRow, (x, s) => (x as OracleScTrigger).AfterRow = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9900);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("After Statement", OracleScPropertyDescriptorKind.DatabaseTriggerAfterStatement,
				x => (x as OracleScTrigger).AfterStatement, (x, s) => (x as OracleScTrigger).AfterStatement = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9800);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Instead Of Row", OracleScPropertyDescriptorKind.DatabaseTriggerInsteadOfRow,
				x => (x as OracleScTrigger).InsteadOfRow, (x, s) => (x as OracleScTrigger).InsteadOfRow = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9700);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			// Fire Once and Apply Server Only form the Streams category.
			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Fire Once", OracleScPropertyDescriptorKind.DatabaseTriggerFireOnce,
				x => (x as OracleScTrigger).FireOnce, (x, s) => (x as OracleScTrigger).FireOnce = s, string.Empty,
				1u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9600);
			genericDes.Category = streamsCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Apply Server Only", OracleScPropertyDescriptorKind.DatabaseTriggerApplyServerOnly,
				x => (x as OracleScTrigger).ApplyServerOnly, (x, s) => (x as OracleScTrigger).ApplyServerOnly = s, string.Empty,
				1u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9500);
			genericDes.Category = streamsCat;
			allProps.Add(genericDes);

			genericDes = new OracleScObjectValuePropertyDescriptor<string>("Trigger Body", OracleScPropertyDescriptorKind.DatabaseTriggerTriggerBody,
				x => (x as OracleScTrigger).TriggerBody, (x, s) => (x as OracleScTrigger).TriggerBody = s, string.Empty,
				5u,
					0, OracleScPropertyDescriptorComparers.s_vDefaultTextComparer, 10250);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			// This is the only field descriptor in the list. The generic aggregate comparer routes
			// it through CompareObjectsField, using the state for CodeObjectPlSqlSettings, instead
			// of comparing it as a string. Its getter and setter go through PlSqlSettings.Data, so
			// PlSqlSettings must be non-null.
			genericDes = new OracleScFieldPropertyDescriptor("PL/SQL Settings", OracleScPropertyDescriptorKind.DatabaseTriggerPLSQLSettings,
				OracleScObjectType.CodeObjectPlSqlSettings,
				x => (x as OracleScTrigger).PlSqlSettings.Data, (x, f) => (x as OracleScTrigger).PlSqlSettings.Data = f,
				5u,
					0, 6000);
			genericDes.Category = triggerCat;
			allProps.Add(genericDes);

			// The list is wrapped only after every descriptor is added. It stays a local variable,
			// so the wrapped collection cannot change through any other reference.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(allProps);
		}

		/// <summary>
		/// The filtering by descriptor type and flags is done in the shared collection, not per
		/// instance.
		/// </summary>
		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
		}

		public override void PopulateObjectData(OracleScObjectPopulator populator)
		{
			populator.PopulateObjectData(this);
		}
	}
}
