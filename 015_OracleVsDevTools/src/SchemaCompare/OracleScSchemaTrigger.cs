/*
 * Describes a schema-level trigger for schema comparison, built on the shared trigger base. It
 * reports the SchemaTrigger object type and lazily caches a display type, file name and display
 * name. The first use of the type runs the static constructor. That constructor builds one
 * read-only list of property descriptors, shared by every instance, in the Basic, Comments and
 * Streams categories. Each descriptor's delegates cast the compared object to OracleScTrigger and
 * read or write one of its members. GetPropertyDescriptorsEnumerator hands its filters to that
 * shared collection, and PopulateObjectData passes the instance to a populator as a plain trigger.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Collections;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// Adds no instance state of its own: every value it exposes lives in the inherited
  /// OracleScTrigger members that the descriptor delegates below read and write.
  /// </summary>
  internal class OracleScSchemaTrigger
    : OracleScTrigger
  {
    /// <summary>
    /// Fixed per type; FileName below also uses this value, through ToString, as its prefix.
    /// </summary>
    public override OracleScObjectType ObjectType
    {
      get
      {
        return OracleScObjectType.SchemaTrigger;
      }
    }

    /// <summary>
    /// Loaded from the resource table on first read and cached in the inherited field.
    /// </summary>
    public override string ObjectDisplayType
    {
      get
      {
        // A null or empty cache counts as unset, so an empty resource string is fetched again on
        // every read instead of being cached.
        if( (objectDisplayType == null) || (objectDisplayType.Length == 0) )
          objectDisplayType = OracleSVCRes.GetString( OracleRESStr.NodeTypeTrig );

        return objectDisplayType;
      }
    }

    /// <summary>
    /// Every schema trigger returns the same literal folder, whatever its name or owner.
    /// </summary>
    public override string FolderName
    {
      get
      {
        return "Scripts";
      }
    }

    public override string FileName
    {
      get
      {
        // Built once and cached. A later change to Name does not alter the result unless the
        // inherited fileName field is cleared.
        if( (fileName == null) || (fileName.Length == 0) )
          fileName = string.Format( "{0}.{1}", ObjectType.ToString(), Name );
        return fileName;
      }
    }

    public override string ObjectDisplayName
    {
      get
      {
        // Falls back to the bare Name with no owner prefix; if Name is itself null or empty,
        // nothing is cached and the fallback is retried on the next read.
        if ( (objectDisplayName == null) || (objectDisplayName.Length == 0) )
          objectDisplayName = Name;
        return objectDisplayName;
      }
    }

    /// <summary>
    /// Static, so one descriptor set serves all schema-trigger instances; it is filled exactly once
    /// by the static constructor before any instance or static member is used.
    /// </summary>
    static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

    /// <summary>
    /// Builds the descriptors in a fixed order, and the list keeps that order. Each descriptor
    /// carries a trailing number, and these numbers fall from 11000 down to 5000 in the order
    /// added.
    /// </summary>
    static OracleScSchemaTrigger()
    {
      // Only m_vAllPropertyDescriptors is assigned here, at the end of this constructor.
      s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

      OracleScPropertyDescriptorCategory vBasicCategory =
        new OracleScPropertyDescriptorCategory( "Basic",
          OracleScPropertyDescriptorCategoryKind.SchemaTriggerBasic );
      // All three categories get the same state flags.
      vBasicCategory.StateFlags = (uint) UpdateCellFlags.Hscroll;

      OracleScPropertyDescriptorCategory vCommentsCategory =
        new OracleScPropertyDescriptorCategory( "Comments",
          OracleScPropertyDescriptorCategoryKind.SchemaTriggerComments );
      vCommentsCategory.StateFlags = (uint) UpdateCellFlags.Hscroll;

      OracleScPropertyDescriptorCategory vStreamsCategory =
        new OracleScPropertyDescriptorCategory( "Streams",
          OracleScPropertyDescriptorCategoryKind.SchemaTriggerStreams );
      vStreamsCategory.StateFlags = (uint) UpdateCellFlags.Hscroll;

      // Collected into a local list so it can be wrapped read-only once complete; nothing else
      // holds a reference to it.
      List<IOracleScObjectGenericPropertyDescriptor> vDescriptorList = new List<IOracleScObjectGenericPropertyDescriptor>();

      IOracleScObjectGenericPropertyDescriptor vDescriptor;

      // The only descriptor built with the owner-specific trigger descriptor class; it maps to
      // TableOwner rather than a schema-named member.
      vDescriptor =
        new OracleScTrigger.OracleScTriggerObjectOwnerPropertyDescriptor( "Target Schema",
          OracleScPropertyDescriptorKind.SchemaTriggerTargetSchema,
          delegate( IOracleScObject x )
          {
            // Each delegate casts its argument to OracleScTrigger, so a descriptor applied to any
            // other object type throws InvalidCastException.
            return ((OracleScTrigger) x).TableOwner;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).TableOwner = s;
          },
          string.Empty, 
          (uint) UpdateCellFlags.NoEnterInEditMoadCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
          11000 );
      // Setting Category ties the descriptor to one of the three categories built above; the list
      // position alone does not.
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // The only descriptor in this set built with AllowInplaceEditCellFlags; the rest use one of
      // the No... flag sets.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Trigger Name",
          OracleScPropertyDescriptorKind.SchemaTriggerTriggerName,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).Name;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).Name = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.AllowInplaceEditCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10900 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Trigger Type and Target Schema share NoEnterInEditMoadCellFlags; no other descriptor here
      // uses it.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Trigger Type",
          OracleScPropertyDescriptorKind.SchemaTriggerTriggerType,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).Type;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).Type = s;
          },
          string.Empty, 
          (uint) UpdateCellFlags.NoEnterInEditMoadCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10800 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Like most descriptors below, it takes string.Empty as its default value, NoCellFlags as
      // its second flags argument and the default string comparer.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Triggering Event",
          OracleScPropertyDescriptorKind.SchemaTriggerTriggeringEvent,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).TriggeringEvent;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).TriggeringEvent = s;
          },
          string.Empty, 
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10700 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Reads and writes ColumnName on the trigger, though it is shown as Nested Column Name.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Nested Column Name",
          OracleScPropertyDescriptorKind.SchemaTriggerNestedColumnName,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).ColumnName;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).ColumnName = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
          10600 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Referencing Names, Crossedition, Fire Once and Apply Server Only use
      // NoReturnInEditModeCellFlags instead of the NoEscape set.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Referencing Names",
          OracleScPropertyDescriptorKind.SchemaTriggerReferencingNames,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).ReferencingNames;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).ReferencingNames = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoReturnInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10500 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "When Clause",
          OracleScPropertyDescriptorKind.SchemaTriggerWhenClause,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).WhenClause;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).WhenClause = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10400 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Description is the only descriptor here with NoNavigationCellFlags.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Description",
          OracleScPropertyDescriptorKind.SchemaTriggerDescription,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).Description;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).Description = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoNavigationCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultTextComparer, 
          10300 );
      // Description is the only member of the Comments category.
      vDescriptor.Category = vCommentsCategory;
      vDescriptorList.Add( vDescriptor );

      // Placed in Basic with the trigger definition fields, although its number follows
      // Description's.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Action Type",
          OracleScPropertyDescriptorKind.SchemaTriggerActionType,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).ActionType;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).ActionType = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10200 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Uses the text comparer instead of the string comparer; Description is the only other
      // descriptor here that does.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Trigger Body",
          OracleScPropertyDescriptorKind.SchemaTriggerTriggerBody,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).TriggerBody;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).TriggerBody = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultTextComparer, 
          10150 );
      // Stays in Basic even though its text comparer matches Description's.
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Its number, 10100, sits between Trigger Body's 10150 and Before Statement's 10000, so the
      // numbers keep falling in list order.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Crossedition",
          OracleScPropertyDescriptorKind.SchemaTriggerCrossedition,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).Crossedition;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).Crossedition = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoReturnInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10100 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Before Statement, Before Row, After Row, After Statement and Instead Of Row form a run
      // with identical flags and comparer. Only their names, members and numbers differ.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Before Statement",
          OracleScPropertyDescriptorKind.SchemaTriggerBeforeStatement,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).BeforeStatement;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).BeforeStatement = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          10000 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Before Row",
          OracleScPropertyDescriptorKind.SchemaTriggerBeforeRow,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).BeforeRow;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).BeforeRow = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          9900 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "After Row",
          OracleScPropertyDescriptorKind.SchemaTriggerAfterRow,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).AfterRow;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).AfterRow = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          9800 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "After Statement",
          OracleScPropertyDescriptorKind.SchemaTriggerAfterStatement,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).AfterStatement;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).AfterStatement = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          9700 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Instead Of Row",
          OracleScPropertyDescriptorKind.SchemaTriggerInsteadOfRow,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).InsteadOfRow;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).InsteadOfRow = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          9600 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // Fire Once and the next descriptor are the only ones placed in the Streams category.
      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Fire Once",
          OracleScPropertyDescriptorKind.SchemaTriggerFireOnce,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).FireOnce;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).FireOnce = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoReturnInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          9500 );
      vDescriptor.Category = vStreamsCategory;
      vDescriptorList.Add( vDescriptor );

      vDescriptor =
        new OracleScObjectValuePropertyDescriptor<string>( "Apply Server Only",
          OracleScPropertyDescriptorKind.SchemaTriggerApplyServerOnly,
          delegate( IOracleScObject x )
          {
            return ((OracleScTrigger) x).ApplyServerOnly;
          },
          delegate( IOracleScObject x, string s )
          {
            ((OracleScTrigger) x).ApplyServerOnly = s;
          },
          string.Empty,
          (uint) UpdateCellFlags.NoReturnInEditModeCellFlags,
          (uint) UpdateCellFlags.NoCellFlags,
          OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 
          9400 );
      vDescriptor.Category = vStreamsCategory;
      vDescriptorList.Add( vDescriptor );

      // Uses a field descriptor instead of a value descriptor: it exchanges the nested
      // PlSqlSettings.Data object typed as CodeObjectPlSqlSettings, and passes no default value,
      // second flag set or comparer.
      vDescriptor =
        new OracleScFieldPropertyDescriptor( "PL/SQL Settings",
                                               OracleScPropertyDescriptorKind.SchemaTriggerPLSQLSettings,
                                               OracleScObjectType.CodeObjectPlSqlSettings,
                                               delegate( IOracleScObject x )
                                               {
                                                 // Reads through PlSqlSettings, so that member must
                                                 // be non-null on the compared trigger.
                                                 return ((OracleScTrigger) x).PlSqlSettings.Data;
                                               },
                                               delegate( IOracleScObject x, IOracleScObject f )
                                               {
                                                 ((OracleScTrigger) x).PlSqlSettings.Data = f;
                                               },
                                               (uint) UpdateCellFlags.NoEscapeInEditModeCellFlags,
                                               5000 );
      vDescriptor.Category = vBasicCategory;
      vDescriptorList.Add( vDescriptor );

      // The wrapper views the local list, which nothing else references, so the published set
      // cannot change after this point.
      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = 
        new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>( vDescriptorList );
    }

    /// <summary>
    /// Sets nothing itself; all instance state comes from the base class.
    /// </summary>
    public OracleScSchemaTrigger() 
    {
    }

    /// <summary>
    /// Ignores the instance and passes type and flags to the static collection, so every schema
    /// trigger yields the same descriptors in the same order.
    /// </summary>
    public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator( OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags )
    {
      return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator( type, flags );
    }

    /// <summary>
    /// The cast to OracleScTrigger picks the populator's trigger overload at compile time.
    /// </summary>
    public override void PopulateObjectData( OracleScObjectPopulator populator )
    {
     populator.PopulateObjectData( (OracleScTrigger) this );
    }
  }
}
