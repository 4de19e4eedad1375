/*
 * Describes a trigger defined on a view, giving the schema compare engine its type, display
 * strings, folder and file name, and its list of comparable properties. Display strings are built
 * on first use and then cached in fields. A static constructor builds one shared, read-only list
 * of property descriptors, each pairing a display label with getter and setter delegates over the
 * trigger's members. The instance overrides hand that shared list, or the populator, back to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
  // Represents a view trigger.
  //
  internal class OracleScViewTrigger : OracleScTrigger
  {
    /// <summary>
    /// Always reports ViewTrigger, so callers that switch on the object type treat this as a view
    /// trigger and not a plain trigger.
    /// </summary>
    public override OracleScObjectType ObjectType
    {
      get
      {
        return OracleScObjectType.ViewTrigger;
      }
    }

    /// <summary>
    /// The resource string is looked up on the first read and kept in objectDisplayType. If the
    /// lookup returns null or empty, the check fails again on the next read and the lookup repeats.
    /// </summary>
    public override string ObjectDisplayType
    {
      get
      {
        // Lazy loading.

        if (String.IsNullOrEmpty(objectDisplayType))
        {
          objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgViewTrigger);
        }

        return objectDisplayType;
      }
    }

    /// <summary>
    /// The string literal holds one escaped backslash, so the folder path is Views\Triggers with
    /// two levels.
    /// </summary>
    public override string FolderName
    {
      get
      {
        return "Views\\Triggers";
      }
    }

    /// <summary>
    /// Joins the schema, the view (TableName) and the trigger name around a fixed Trigger segment.
    /// For example, SchemaName HR, TableName EMP_V and Name TRG1 give HR.EMP_V.Trigger.TRG1. Once
    /// built, the value is cached in fileName, so later changes to those three members do not
    /// change it.
    /// </summary>
    public override string FileName
    {
      get
      {
        // Lazy loading.
        if (String.IsNullOrEmpty(fileName))
          fileName = string.Format("{0}.{1}.Trigger.{2}", SchemaName, TableName, Name);
        return fileName;
      }
    }

    /// <summary>
    /// Unlike FileName, the display name leaves out the view and shows only schema and trigger. For
    /// example, HR and TRG1 give HR.TRG1. It is cached the same way on the first read that finds
    /// the field null or empty.
    /// </summary>
    public override string ObjectDisplayName
    {
      get
      {
        // Lazy loading.
        if (String.IsNullOrEmpty(objectDisplayName))
        {
          string format = "{0}.{1}";
          objectDisplayName = string.Format(format,SchemaName, Name);
        }
        return objectDisplayName;
      }
    }

    /// <summary>
    /// The schema is taken straight from Owner with no caching, so it always reflects the current
    /// owner. The cached file and display names depend on it only at the moment they are first
    /// built.
    /// </summary>
    public override string SchemaName
    {
      get
      {
        return this.Owner;
      }
    }

    #region Unfiltered property descriptors.

    // Collection of the property descirpotors for the triggers.
    //
    private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections
      = new OracleScObject.OracleScPropertyDescriptorCollections();

    /// <summary>
    /// Runs once for the type, before first use. By then the field initializer above has already
    /// created the empty collections object. Categories are created first because every descriptor
    /// below is assigned one. Each descriptor is then built, given a category and appended, so the
    /// list order is the order written here.
    /// </summary>
    static OracleScViewTrigger()
    {
      // Categories
      //
      OracleScPropertyDescriptorCategory vCatBasic = new OracleScPropertyDescriptorCategory("Basic",
        OracleScPropertyDescriptorCategoryKind.ViewTriggerBasic);
      // The same StateFlags value is set on all three categories. They differ only by name and
      // category kind.
      vCatBasic.StateFlags = 0x4;
      OracleScPropertyDescriptorCategory vCatComments = new OracleScPropertyDescriptorCategory("Comments",
        OracleScPropertyDescriptorCategoryKind.ViewTriggerComments);
      vCatComments.StateFlags = 0x4;
      OracleScPropertyDescriptorCategory vCatStreams = new OracleScPropertyDescriptorCategory("Streams",
        OracleScPropertyDescriptorCategoryKind.ViewTriggerStreams);
      vCatStreams.StateFlags = 0x4;

      // Property descriptors.
      //
      List<IOracleScObjectGenericPropertyDescriptor> vDescriptors
        = new List<IOracleScObjectGenericPropertyDescriptor>();

      // One variable is reused for every descriptor. Each one must be fully configured and added
      // to the list before the variable is overwritten by the next.
      IOracleScObjectGenericPropertyDescriptor vDescriptor;

      // View Owner is the only entry built with the owner-specific descriptor type; the rest use
      // the generic string value descriptor or, last, the field descriptor. It reads and writes
      // TableOwner, which for a view trigger holds the view's owner.
      vDescriptor = new OracleScTrigger.OracleScTriggerObjectOwnerPropertyDescriptor("View Owner"
        , OracleScPropertyDescriptorKind.ViewTriggerViewOwner
        , delegate(IOracleScObject x) { return (x as OracleScTrigger).TableOwner; }
        , delegate(IOracleScObject x, string s) {
            (x as OracleScTrigger).TableOwner = s;
          }
        , string.Empty
        , 2u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 11000);
      // Every entry that is not in Comments or Streams goes to the Basic category.
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);

      // The view's name is stored in TableName, the same member FileName uses as its middle part.
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("View Name"
        , OracleScPropertyDescriptorKind.ViewTriggerViewName
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).TableName;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).TableName = s;
          }
        , string.Empty
        , 3u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10900);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);

      // Every getter and setter here casts its argument with as to OracleScTrigger. Any other
      // object makes the cast yield null, and the member access then throws
      // NullReferenceException, so callers must pass trigger objects only.
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Trigger Name"
        , OracleScPropertyDescriptorKind.ViewTriggerTriggerName
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).Name;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).Name = s;
          }
      , string.Empty
        , 11u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10800);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      // Starting at 11000, the final argument drops by 100 with each descriptor, down to 9200 for
      // Trigger Body. Keep that pattern in mind when inserting a new entry.
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Trigger Type"
        , OracleScPropertyDescriptorKind.ViewTriggerTriggerType
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).Type;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).Type = s;
          }
        , string.Empty
        , 3u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10700); 
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
 
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Triggering Event"
        , OracleScPropertyDescriptorKind.ViewTriggerTriggeringEvent
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).TriggeringEvent;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).TriggeringEvent = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10600);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);

      // Exposes the trigger's ColumnName member under the label Nested Column Name.
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Nested Column Name"
       , OracleScPropertyDescriptorKind.ViewTriggerNestedColumnName
       , delegate(IOracleScObject x)
       {
         return (x as OracleScTrigger).ColumnName;
       }
       , delegate(IOracleScObject x, string s)
       {
         (x as OracleScTrigger).ColumnName = s;
       }
       , string.Empty
       , 1u
       , (uint)OracleScPropertyDescriptorFlags.None
       , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
       , 10500);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);

      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Referencing Names"
        , OracleScPropertyDescriptorKind.ViewTriggerReferencingNames
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).ReferencingNames;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).ReferencingNames = s;
          }
        , string.Empty
        , 1u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10400);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("When Clause"
        , OracleScPropertyDescriptorKind.ViewTriggerWhenClause
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).WhenClause;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).WhenClause = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10300);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      // Description differs from its neighbours in two ways. It sits in the Comments category, and
      // it compares with the default text comparer instead of the default string comparer.
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Description"
        , OracleScPropertyDescriptorKind.ViewTriggerDescription
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).Description;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).Description = s;
          }
        , string.Empty
        , 33u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultTextComparer
        , 10200);
      vDescriptor.Category = vCatComments;
      vDescriptors.Add(vDescriptor);

      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Action Type"
        , OracleScPropertyDescriptorKind.ViewTriggerActionType
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).ActionType;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).ActionType = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10100);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Crossedition"
        , OracleScPropertyDescriptorKind.ViewTriggerCrossedition
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).Crossedition;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).Crossedition = s;
          }
        , string.Empty
        , 1u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 10000);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);

      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Before Statement"
        , OracleScPropertyDescriptorKind.ViewTriggerBeforeStatement
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).BeforeStatement;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).BeforeStatement = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 9900);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Before Row"
        , OracleScPropertyDescriptorKind.ViewTriggerBeforeRow
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).BeforeRow;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).BeforeRow = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 9800);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("After Row"
        , OracleScPropertyDescriptorKind.ViewTriggerAfterRow 
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).AfterRow;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).AfterRow = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 9700);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
  
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("After Statement"
        , OracleScPropertyDescriptorKind.ViewTriggerAfterStatement 
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).AfterStatement;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).AfterStatement = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 9600);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);

      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Instead Of Row"
        , OracleScPropertyDescriptorKind.ViewTriggerInsteadOfRow
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).InsteadOfRow;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).InsteadOfRow = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 9500);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      // Fire Once and Apply Server Only are the only two descriptors placed in the Streams
      // category.
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Fire Once"
        , OracleScPropertyDescriptorKind.ViewTriggerFireOnce 
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).FireOnce;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).FireOnce = s;
          }
        , string.Empty
        , 1u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 9400);
      vDescriptor.Category = vCatStreams;
      vDescriptors.Add(vDescriptor);

      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Apply Server Only"
        , OracleScPropertyDescriptorKind.ViewTriggerApplyServerOnly 
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).ApplyServerOnly;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).ApplyServerOnly = s;
          }
        , string.Empty
        , 1u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultStringComparer
        , 9300);
      vDescriptor.Category = vCatStreams;
      vDescriptors.Add(vDescriptor);

      // The trigger body also uses the text comparer, like Description. All other string
      // properties use the string comparer.
      vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Trigger Body"
        , OracleScPropertyDescriptorKind.ViewTriggerTriggerBody
        , delegate(IOracleScObject x)
          {
            return (x as OracleScTrigger).TriggerBody;
          }
        , delegate(IOracleScObject x, string s)
          {
            (x as OracleScTrigger).TriggerBody = s;
          }
        , string.Empty
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , OracleScPropertyDescriptorComparers.s_vDefaultTextComparer
        , 9200);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);
     
      // The field descriptor works on a nested object rather than a string. Its type is given as
      // CodeObjectPlSqlSettings, and it has no default-value or comparer arguments. Its final
      // argument is 5000, breaking the steady 100-step run of the entries before it.
      vDescriptor = new OracleScFieldPropertyDescriptor("PL/SQL Settings"
        , OracleScPropertyDescriptorKind.ViewTriggerPLSQLSettings
        , OracleScObjectType.CodeObjectPlSqlSettings
        , delegate(IOracleScObject x)
          {
            // Reads and replaces the Data object inside PlSqlSettings, not PlSqlSettings itself.
            // PlSqlSettings must therefore be non-null on any trigger passed in.
            return (x as OracleScTrigger).PlSqlSettings.Data;
          }
        , delegate(IOracleScObject x, IOracleScObject f)
          {
            (x as OracleScTrigger).PlSqlSettings.Data = f;
          }
        , 5u
        , (uint)OracleScPropertyDescriptorFlags.None
        , 5000);
      vDescriptor.Category = vCatBasic;
      vDescriptors.Add(vDescriptor);

      // The list is stored only after all descriptors are added. The read-only wrapper stops
      // callers from adding or removing entries through this collection. Since the list is a local
      // variable, nothing else keeps a reference that could change it.
      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors
        = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vDescriptors);
    }
    #endregion
   
    /// <summary>
    /// Every view trigger instance returns descriptors from the same static collection. The type
    /// and flags arguments are passed through unchanged, and whatever selection they control
    /// happens inside that collection.
    /// </summary>
    public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(
                OracleScPropertyDescriptorType type,OracleScPropertyDescriptorFlags flags)
    {
      return (s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags));
    }

    /// <summary>
    /// The work is handed back to the populator, which receives this object typed as
    /// OracleScViewTrigger and fills in its data.
    /// </summary>
    public override void PopulateObjectData(OracleScObjectPopulator populator)
    {
      populator.PopulateObjectData(this); 
    }
  }
}
