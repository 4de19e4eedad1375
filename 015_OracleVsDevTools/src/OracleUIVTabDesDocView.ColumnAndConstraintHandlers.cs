/*
 * Validates, converts and propagates edits made in the table designer's column and constraint
 * grids, including constraint columns and the constraint's index choice. Committing handlers turn
 * free-typed text into the value array stored in args.Value, or refuse the edit by setting
 * CommitOk to false, usually with an error dialog. Committed handlers return early unless
 * ValueChanged is set, and then reset or align dependent fields of the same DataRow. Refreshing
 * handlers set the shown text and the enabled state. Populating handlers refill combo boxes from
 * the column view, the object type's attributes or the Indexes table. The handlers share
 * m_tdDocData for connection context and constraint data, and m_databaseVersion, which they
 * refresh with UpdateDatabaseVersion before reading it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Oracle.Management;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
  {
    /// <summary>
    /// Handles the Committing event for the ConScopeTabName controller.
    /// </summary>
    private void OnScopeTableCommitting( object sender
                                       , OracleUIVConCommitEventArgs args
                                       ) {
        OracleUIVConComboBoxCommitEventArgs args2 =
                                     (OracleUIVConComboBoxCommitEventArgs)args;
        // A picked list item already carries its value, so this handler only parses typed text,
        // which is the case when SelectedIndex is -1.
        if (args2.SelectedIndex != -1) return;
        String    text = args2.Text.Trim();
        object [] val  = null;
        // Empty text leaves val null, so the commit below is refused without showing a dialog.
        if (!text.Equals("")) {
            String   onlyOwner = m_tdDocData.ConnCtx.OwnerSchemaName;
            String   theOwner;
            String   theName = null;
            theOwner = null;
            // The first attempt parses the text as given, which may include an owner prefix. Any
            // exception counts as a failed parse and clears both parts.
            try {
              OracleUIVHelper.ParseIdentifier(text, out theOwner, out theName);
            } catch (Exception ) { theName = null; theOwner=null; }
            if (theName == null) {
                // Text that fails as a plain identifier gets one more try wrapped in double
                // quotes, so input like my table is tried as "my table".
                try {
                  OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", text), out theOwner, out theName);
                } catch (Exception ) { theName = null; theOwner=null; }
            }
            if (theName != null) {
                // A name parsed without an owner falls back to the connection's owner schema.
                if (theOwner == null) theOwner = onlyOwner;
                UpdateDatabaseVersion();
                // The order is name, then owner. OnConTypeCommitted relies on this order when it
                // reads values[0] as the scope table and values[1] as its owner.
                val = new object[]
                { theName //Name
                , theOwner //Owner
                };
            }
        }
        // Both empty text and unparsable text end here. The dialog appears only for non-empty
        // text, but the commit is refused in both cases.
        if (val == null) {
            if (!text.Equals(""))
                ShowErrorDialog( OracleSVCRes.GetString(OracleRESStr.MsgInvalidTypeTdes)
                               , new object[] { text }
                               );
            args.CommitOk = false;
            return;
        }
        // This replaces the controller's value with the parsed pair, which the row then receives
        // on commit.
        args.Value = val;
    }

    /// <summary>
    /// Handles the Committed event for the ConScopeTabName controller.
    /// </summary>
    private void OnScopeTableCommitted( Object sender
                                      , OracleUIVConCommitEventArgs args
                                      ) {
        if (!args.ValueChanged) return;

        OracleUIVConComboBoxCommitEventArgs args2 = (OracleUIVConComboBoxCommitEventArgs)args;
        object[]                           val    = args.Value;
    }

    /// <summary>
    /// Handles the Committing event for the ColType controller.
    /// </summary>
    private void OnColTypeCommitting( Object                       sender
                                    , OracleUIVConCommitEventArgs  args
                                    ) {
        OracleUIVConComboBoxCommitEventArgs args2 =
                                     (OracleUIVConComboBoxCommitEventArgs)args;
        // Only typed text is parsed. A selected item keeps the value array it was added with.
        if (args2.SelectedIndex != -1) return;

        String   text = args2.Text.Trim();
        object[] val  = null;

        if (!text.Equals("")) {
            // The text is upper-cased and runs of spaces are collapsed to one, so "long   raw"
            // becomes "LONG RAW" before it is compared with the type display names.
            String   upperCaseText = text.ToUpper();
            String[] splitText     = upperCaseText.Split(' ');
            StringBuilder newText  = new StringBuilder();
            bool first = true;
            foreach (String s in splitText) {
                // Split(' ') yields empty strings between consecutive spaces, so these are skipped
                // instead of adding extra separators.
                if (s.Length == 0) continue;
                // A single space goes before every token except the first, so no leading or
                // trailing space is produced.
                if (first) first = false;
                else newText.Append(" ");
                newText.Append(s);
            }
            upperCaseText = newText.ToString();

            // Find out whether the text matches any built-in data types.
            foreach (DataBaseType t in OracleUIVTabDesDocView.g_suppTypes) {
                String tname = GetDisplayNameForSimpleType(t);
                if (upperCaseText.Equals(tname)) {
                    // The text names a known built-in type that this database does not list. The
                    // edit is refused with that type named, and the text is not tried as a
                    // user-defined type.
                    if (GetDbSupportedTypes().IndexOf(t) < 0) {
                        // The type is not supported by the database.
                        ShowErrorDialog( OracleSVCRes.GetString(OracleRESStr.MsgTypeNotSupported)
                                       , new object[] { tname }
                                       );
                        args.CommitOk = false;
                        return;
                    } else {
                        // A built-in type is stored as the type with an empty name and an empty
                        // owner, matching the three-slot layout used for user-defined types.
                        val = new object []
                        { t
                        , String.Empty
                        , String.Empty
                        };
                        break;
                    }
                }
            }

            // If the text is not a built-in type, try to parse it into
            // an user-defined type with optional owner prefix.
            if (val == null) {
                // User-defined type names are parsed from the original trimmed text, not the
                // upper-cased copy, so the case inside quoted names is kept.
                String   onlyOwner = m_tdDocData.ConnCtx.OwnerSchemaName;
                String   theOwner;
                String   theName = null;
                theOwner = null;
                try {
                  OracleUIVHelper.ParseIdentifier(text, out theOwner, out theName);
                } catch (Exception ) { theName = null; theOwner=null; }
                if (theName == null) {
                    try {
                      OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", text), out theOwner, out theName);
                    } catch (Exception ) { theName = null; theOwner=null; }
                }
                if (theName != null) {
                    if (theOwner == null) theOwner = onlyOwner;
                    // m_databaseVersion is read immediately below, so it is refreshed first.
                    UpdateDatabaseVersion();
                    // On Ora9iR1, an exact match of owner SYS and name XMLTYPE is stored as the
                    // built-in XMLTYPE. OnColTypeCommitted then clears the XML root element and
                    // schema for that case.
                    if ( m_databaseVersion == DatabaseVersion.Ora9iR1
                      && theOwner == "SYS"
                      && theName == "XMLTYPE"
                       ) {
                        // In 9i, the SYS.XMLTYPE should be reduced into the BuiltIn.XMLType.
                        val = new object []
                        { DataBaseType.XMLTYPE
                        , String.Empty
                        , String.Empty
                        };
                    } else {
                        // For example, if parsing gives name ADDR_T and no owner, the stored value
                        // is {USERDEFINEDTYPE, "ADDR_T", connection owner schema}.
                        val = new object []
                        { DataBaseType.USERDEFINEDTYPE
                        , theName //Name
                        , theOwner //Owner
                        };
                    }
                }
            }
        }

        // This is the same refusal rule as for scope tables: a dialog only for non-empty text, and
        // a refused commit in every case where no value was built.
        if (val == null) {
            if (!text.Equals(""))
                ShowErrorDialog( OracleSVCRes.GetString(OracleRESStr.MsgInvalidTypeTdes)
                               , new object[] { text }
                               );
            args.CommitOk = false;
            return;
        }
        args.Value = val;
    }

    /// <summary>
    /// Handles the Committed event for the ColType controller.
    /// </summary>
    private void OnColTypeCommitted( Object                       sender
                                   , OracleUIVConCommitEventArgs  args
                                   ) {
        // An unchanged type keeps the current precision, scale, semantics and length. The resets
        // below run only on a real change.
        if (!args.ValueChanged) return;

        OracleUIVConComboBoxCommitEventArgs args2 = (OracleUIVConComboBoxCommitEventArgs)args;
        object[]                            val   = args.Value;
        // The defaults below are only applied when val[0] is a defined DataBaseType, which is
        // needed before the cast.
        if (Enum.IsDefined(typeof(DataBaseType), val[0])) {
            DataBaseType type = (DataBaseType)val[0];
            //When the type is set, the Precision and Scale fields are
            //reset when needed.
            Int32 newPrecision;
            // Int32.MinValue marks "not specified"; the scale and precision handlers treat it as
            // absent, so SMALLINT, INTEGER and INT start with no precision, the two interval
            // types with 2, and every other type with 0.
            switch (type) {
            case DataBaseType.SMALLINT:
            case DataBaseType.INTEGER:
            case DataBaseType.INT:
                newPrecision = Int32.MinValue;
                break;
            case DataBaseType.INTERVAL_YEAR_TO_MONTH:
            case DataBaseType.INTERVAL_DAY_TO_SECOND:
                newPrecision = 2;
                break;
            default:
                newPrecision = 0;
                break;
            }
            // Worked cases: switching to VARCHAR2 gives precision 0, scale 0, length 20; TIMESTAMP
            // gives 0, 6, 0; INTERVAL DAY TO SECOND gives 2, 6, 0; INTEGER gives MinValue,
            // MinValue, 0.
            args2.Row["Precision"] = newPrecision;
            Int32 newScale;
            // Timestamp types and INTERVAL DAY TO SECOND default to a scale of 6, the no-precision
            // types to MinValue, and all others to 0.
            switch (type) {
            case DataBaseType.SMALLINT:
            case DataBaseType.INTEGER:
            case DataBaseType.INT:
                newScale = Int32.MinValue;
                break;
            case DataBaseType.TIMESTAMP:
            case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
            case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
            case DataBaseType.INTERVAL_DAY_TO_SECOND:
                newScale = 6;
                break;
            default:
                newScale = 0;
                break;
            }
            args2.Row["Scale"] = newScale;
            //When the type is set, the LengthSemantics field is
            //reset to LengthTypeSemantics.Byte .
            args2.Row["LengthSemantics"] = LengthSemantics.Byte;
            Int32 newLength;
            // Character-like types and RAW and DECIMAL start at length 20; every other type gets
            // 0.
            switch (type) {
            case DataBaseType.CHARACTER:
            case DataBaseType.VARCHAR2:
            case DataBaseType.CHARACTER_VARYING:
            case DataBaseType.VARCHAR:
            case DataBaseType.RAW:
            case DataBaseType.CHAR:
            case DataBaseType.DECIMAL:
            case DataBaseType.NCHAR:
            case DataBaseType.NVARCHAR2:
            case DataBaseType.NATIONAL_CHARACTER:
            case DataBaseType.CHAR_VARYING:
            case DataBaseType.NATIONAL_CHAR:
            case DataBaseType.NATIONAL_CHARACTER_VARYING:
            case DataBaseType.NATIONAL_CHAR_VARYING:
                newLength = 20;
                break;
            default:
                newLength = 0;
                break;
            }
            args2.Row["Length"] = newLength;
            // The version is refreshed here because the XML reset below depends on it.
            this.UpdateDatabaseVersion();
            // On Ora9iR1, XMLTYPE is the built-in type that OnColTypeCommitting produces for
            // SYS.XMLTYPE. Its XML root element and schema are cleared.
            if ( DataBaseType.XMLTYPE == type
              && m_databaseVersion == DatabaseVersion.Ora9iR1
               ) {
                args2.Row["XmlRootElement"] = String.Empty;
                args2.Row["XmlSchema"] = String.Empty;
            }
        }
    }

    /// <summary>
    /// Handles the Refreshing event for the ColDefault controller.
    /// </summary>
    private void OnColDefaultRefreshing( Object                         sender
                                       , OracleUIVConRefreshEventArgs   args
                                       ) {
        // A stored default that reads NULL in any case, with surrounding spaces, is shown as an
        // empty box. For example, " null " displays as "".
        OracleUIVConTextBoxRefreshEventArgs args2 = (OracleUIVConTextBoxRefreshEventArgs)args;
        object[] val  = args.Value;
        String   text = (String)val[0];
        if (text.Trim().ToUpper().Equals("NULL")) args2.Text = String.Empty;
    }

    /// <summary>
    /// Handles the Committing event for the ColDefault controller.
    /// </summary>
    private void OnColDefaultCommitting( Object                       sender
                                       , OracleUIVConCommitEventArgs  args
                                       ) {
        OracleUIVConTextBoxCommitEventArgs args2 = (OracleUIVConTextBoxCommitEventArgs)args;
        // The trimmed text is written into the existing value array without further checks, so an
        // empty box commits an empty default.
        args2.Value[0] = args2.Text.Trim();
    }

    /// <summary>
    /// Handles the Refreshing event for the ColScale controller.
    /// </summary>
    private void OnColScaleRefreshing( Object                       sender
                                     , OracleUIVConRefreshEventArgs args
                                     ) {
        // Int32.MinValue is passed as the marker that the scale and precision Committed handlers
        // treat as unspecified.
        OnInt32Refreshing(sender, args, true, Int32.MinValue);
    }

    /// <summary>
    /// Handles the Committing event for the ColScale controller.
    /// </summary>
    private void OnColScaleCommitting( Object                      sender
                                     , OracleUIVConCommitEventArgs args
                                     ) {
        // The value passed in this argument depends on precision: Int32.MinValue when precision is
        // unspecified, otherwise 0. So precision MinValue gives MinValue, and precision 10 gives
        // 0.
        Int32 minimum;
        // This cast assumes the Precision column holds a boxed Int32, which the type and precision
        // handlers always write.
        Int32 precision = (Int32)args.Row["Precision"];
        if (precision == Int32.MinValue) minimum = Int32.MinValue;
        else minimum = 0;
        this.OnInt32Committing( sender
                              , args
                              , true
                              , minimum
                              , Int32.MinValue
                              , Int32.MaxValue
                              , new Int32[] { Int32.MinValue }
                              , OracleSVCRes.GetString(OracleRESStr.MsgInvalidScale)
                              );
    }

    /// <summary>
    /// Handles the Committed event for the ColScale controller.
    /// </summary>
    private void OnColScaleCommitted( Object                      sender
                                    , OracleUIVConCommitEventArgs  args
                                    ) {
        // Scale and precision are kept in step only when the scale actually changed.
        if (!args.ValueChanged) return;
        Int32 scale = (Int32)args.Value[0];
        // Clearing the scale also clears the precision, so a row never keeps a precision without a
        // scale through this path.
        if (scale == Int32.MinValue) {
            args.Row["Precision"] = Int32.MinValue;
        } else {
            Int32 prec = (Int32)args.Row["Precision"];
            // A scale given while precision is unspecified pulls precision up to 38. For example,
            // precision MinValue and scale 2 become precision 38 and scale 2.
            if (prec == Int32.MinValue) args.Row["Precision"] = 38;
        }
    }

    /// <summary>
    /// Handles the Refreshing event for the ColPrec controller.
    /// </summary>
    private void OnColPrecRefreshing( Object                      sender
                                    , OracleUIVConRefreshEventArgs args
                                    ) {
        OnInt32Refreshing(sender, args, true, Int32.MinValue);
    }

    /// <summary>
    /// Handles the Committing event for the ColPrec controller.
    /// </summary>
    private void OnColPrecCommitting( Object                       sender
                                    , OracleUIVConCommitEventArgs  args
                                    ) {
        // Compared with the scale handler, this passes a fixed Int32.MinValue and 1 where scale
        // passes the computed minimum and Int32.MinValue, passes no value list, and uses the
        // precision message.
        this.OnInt32Committing( sender
                              , args
                              , true
                              , Int32.MinValue
                              , 1
                              , Int32.MaxValue
                              , null
                              , OracleSVCRes.GetString(OracleRESStr.MsgInvalidPrecision)
                              );
    }

    /// <summary>
    /// Handles the Committed event for the ColPrec controller.
    /// </summary>
    private void OnColPrecCommitted( Object                      sender
                                   , OracleUIVConCommitEventArgs  args
                                   ) {
        // This is the mirror of OnColScaleCommitted, and it also runs only on a real change.
        if (!args.ValueChanged) return;
        OracleUIVConTextBoxCommitEventArgs args2 = (OracleUIVConTextBoxCommitEventArgs)args;
        Int32 prec = (Int32)args.Value[0];
        // Clearing the precision clears the scale as well.
        if (prec == Int32.MinValue) { args2.Row["Scale"] = Int32.MinValue; }
        else {
            Int32 scale = (Int32)args2.Row["Scale"];
            // If a precision is set while the scale is unspecified, the scale becomes 0. For
            // example, an INTEGER row with both set to MinValue and precision 5 typed ends with
            // scale 0. INTERVAL DAY TO SECOND is excluded and keeps its scale.
            if ( scale == Int32.MinValue
              && !((DataBaseType)args2.Row["DataType"]).Equals(DataBaseType.INTERVAL_DAY_TO_SECOND)
               ) {
              args2.Row["Scale"] = 0;
            }
        }
    }

    /// <summary>
    /// Handles the Committing event for the ColSec controller.
    /// </summary>
    private void OnColSecCommitting( Object                      sender
                                   , OracleUIVConCommitEventArgs args
                                   ) {
        // The seconds, day and year handlers pass identical arguments and differ only in their
        // error message.
        this.OnInt32Committing( sender
                              , args
                              , false
                              , 0
                              , 0
                              , Int32.MaxValue
                              , null
                              , OracleSVCRes.GetString(OracleRESStr.MsgInvalidSecPrecision)
                              );
    }

    /// <summary>
    /// Handles the Committing event for the ColDay controller.
    /// </summary>
    private void OnColDayCommitting( Object                      sender
                                   , OracleUIVConCommitEventArgs args
                                   ) {
        this.OnInt32Committing( sender
                              , args
                              , false
                              , 0
                              , 0
                              , Int32.MaxValue
                              , null
                              , OracleSVCRes.GetString(OracleRESStr.MsgInvalidDayPrecision)
                              );
    }

    /// <summary>
    /// Handles the Committing event for the ColYear controller.
    /// </summary>
    private void OnColYearCommitting( Object                      sender
                                    , OracleUIVConCommitEventArgs args
                                    ) {
        this.OnInt32Committing( sender
                              , args
                              , false
                              , 0
                              , 0
                              , Int32.MaxValue
                              , null
                              , OracleSVCRes.GetString(OracleRESStr.MsgInvalidYearPrecision)
                              );
    }

    /// <summary>
    /// Handles the Committing event for the ColSize controller.
    /// </summary>
    private void OnColSizeCommitting( Object                      sender
                                    , OracleUIVConCommitEventArgs args
                                    ) {
        // The size handler differs from the seconds, day and year handlers only in passing 1
        // instead of 0 as the fifth argument, along with its own message.
        this.OnInt32Committing( sender
                              , args
                              , false
                              , 0
                              , 1
                              , Int32.MaxValue
                              , null
                              , OracleSVCRes.GetString(OracleRESStr.MsgInvalidSize)
                              );
    }

    #region Constraint Columns Grid Handlers

    /// <summary>
    /// Moving to another constraint rebuilds the constraint-columns view for it.
    /// </summary>
    private void OnConPositionChanged(Object sender, EventArgs args) {
        try {                                                                    
            RefreshConColsDataView(false, true);                                 
        } catch (Exception e) {                                                  
            // Exceptions are written to the debug log and swallowed, so a failed refresh does not
            // stop grid navigation.
            OracleSVCDbg.WriteLine(e);                                           
        }                                                                        
    }

    #endregion Constraint Columns Grid Handlers

    #region Constraints Grid Handlers

    /// <summary>
    /// Handles the Refreshing event for the ConName controller.
    /// </summary>
    private void OnConNameRefreshing( Object                       sender
                                    , OracleUIVConRefreshEventArgs args
                                    ) {
        // A REF constraint's name is bound to its column in OnConTypeCommitted, so the name field
        // is disabled for Ref rows. The identifier refresh then runs for every row.
        if ( ((OracleUILTabDesDocData.OracleUILConstraintType)
              args.Row["Type"]
             ).Equals(OracleUILTabDesDocData.OracleUILConstraintType.Ref)
           ) {
            args.Enabled = false;
        }
        this.OnIdentifierRefreshing(sender, args);
    }

    /// <summary>
    /// Handles the Committing event for the ConName controller.
    /// </summary>
    private void OnConNameCommitting( Object sender
                                    , OracleUIVConCommitEventArgs args
                                    ) {
        // Name validation is delegated to the shared identifier check, with the
        // constraint-specific error message.
        this.OnIdentifierCommitting(sender, args
                                   , OracleRESStr.MsgErrorInvalidConstraintName
                                   );
    }

    /// <summary>
    /// Handles the Populating event for the ConType controller.
    /// </summary>
    private void OnConTypePopulating( Object                        sender
                                    , OracleUIVConComboBoxPopulatingEventArgs  args
                                    ) {
        // The list is rebuilt on each populate, in the order primary key, foreign key, check,
        // unique, REF. Each item's value is a one-element array holding the constraint type, which
        // OnConTypeCommitted reads from args.Value[0].
        OracleUIVConComboBox cc = (OracleUIVConComboBox)args.OracleUIVConComboBox;
        cc.ClearItems();
        cc.AddItem( OracleSVCRes.GetString(OracleRESStr.ConstrTypePrimaryKey)
                  , new object[] { OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey }
                  );
        cc.AddItem( OracleSVCRes.GetString(OracleRESStr.ConstrTypeForeignKey)
                  , new object[] { OracleUILTabDesDocData.OracleUILConstraintType.ForeignKey }
                  );
        cc.AddItem( OracleSVCRes.GetString(OracleRESStr.ConstrTypeCheck)
                  , new object[] { OracleUILTabDesDocData.OracleUILConstraintType.Check }
                  );
        cc.AddItem( OracleSVCRes.GetString(OracleRESStr.ConstrTypeUnique)
                  , new object[] { OracleUILTabDesDocData.OracleUILConstraintType.Unique }
                  );
        cc.AddItem( OracleSVCRes.GetString(OracleRESStr.ConstrTypeRef)
                  , new object[] { OracleUILTabDesDocData.OracleUILConstraintType.Ref }
                  );
    }

    /// <summary>
    /// Handles the Refreshing event for the ConType controller.
    /// </summary>
    private void OnConTypeRefreshing( Object                       sender
                                    , OracleUIVConRefreshEventArgs args
                                    ) {
        // The same DisableIfEqual call on the Create column and false is used for Deferrable and
        // the index combo box.
        this.DisableIfEqual(sender, args, "Create", false);

        OracleUIVConComboBoxRefreshEventArgs args2 = ((OracleUIVConComboBoxRefreshEventArgs)args);
        OracleUIVConComboBox cc = args2.OracleUIVConComboBox;

        // SelectedIndex -1 means the row's type matches none of the five items. An "unsupported"
        // caption with an empty value array is appended so the box does not show blank.
        if (args2.SelectedIndex != -1) return;
        cc.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionUnsupported), new object[] { } );
    }

    /// <summary>
    /// Handles the Committed event for the ConType controller.
    /// </summary>
    private void OnConTypeCommitted( Object                       sender
                                   , OracleUIVConCommitEventArgs  args
                                   ) {
        if (!args.ValueChanged) return;
        OracleUIVConComboBoxCommitEventArgs args2 = (OracleUIVConComboBoxCommitEventArgs)args;

        // Changing the type removes every column of this constraint by its Id, and the lines below
        // reset all type-specific fields, so nothing from the previous type carries over.
        Int32 cid = (Int32)args2.Row["Id"];
        m_tdDocData.RemoveConstraintColumns(cid);
        // A new REF constraint defaults its scope to the first scope-table item. That value array
        // holds the name at index 0 and the owner at index 1, matching OnScopeTableCommitting.
        if ( ((OracleUILTabDesDocData.OracleUILConstraintType)args2.Row["Type"]
             ).Equals(OracleUILTabDesDocData.OracleUILConstraintType.Ref)
          && m_cbcConScopeTabName.ItemValues != null
          && m_cbcConScopeTabName.ItemValues.Count > 0
           ) {
            object[] values = (object[])m_cbcConScopeTabName.ItemValues[0];
            args2.Row["ScopeTableOwner"] = values[1];
            args2.Row["ScopeTable"] = values[0];
        } else {
            args2.Row["ScopeTableOwner"] = String.Empty;
            args2.Row["ScopeTable"] = String.Empty;
        }
        // These resets restore defaults: no check text, NO ACTION on delete, not scoped, WITH
        // ROWID, and no referenced table.
        args2.Row["CheckCondition"] = String.Empty;
        args2.Row["OnDelete"] = OnForeignKeyDelete.NoAction;
        args2.Row["IsScoped"] = false;
        args2.Row["WithRowId"] = true;
        args2.Row["FkeyTableOwner"] = String.Empty;
        args2.Row["FkeyTable"] = String.Empty;
        args2.Row["FkeyIsSelfRef"] = false;
        // -1 marks "no constraint" and "no index". The index combo box uses the same -1 for its
        // Auto item.
        args2.Row["FkeyConstraintId"] = -1;
        args2.Row["FkeyConstraintName"] = String.Empty;
        args2.Row["UsingIndexId"] = -1;
        // For REF constraints, the following property is used to
        // contain the type column the constraint is for.
        args2.Row["NewName"] = String.Empty;
        // For a new object table, the OID-based-on-primary-key option is shown only for a primary
        // key that is being created. For an existing object table, it is shown for any primary key
        // but always disabled. An existing relational table leaves it hidden only if it was
        // already hidden, because Visible is not touched there.
        if (m_tdDocData.IsNew) {
            if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object)) {
                m_cConOIDPKBased.Visible = ((OracleUILTabDesDocData.OracleUILConstraintType)args2.Row["Type"]
                                           ).Equals(OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey)
                                          && (Boolean)args2.Row["Create"];
            } else {
                m_cConOIDPKBased.Visible = false;
            }
        } else {
            if(m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object)) {
                m_cConOIDPKBased.Visible = ((OracleUILTabDesDocData.OracleUILConstraintType)args2.Row["Type"]
                                            ).Equals(OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey
                                           );
            }
            m_cConOIDPKBased.Enabled = false;
        }

        //If the REF is selected, its name is programmatically bound to the
        //underlying column of the given REF.
        if (OracleUILTabDesDocData.OracleUILConstraintType.Ref
            == (OracleUILTabDesDocData.OracleUILConstraintType)args.Value[0]) {
          // The Contains check makes sure the name controller is registered as a dependent of the
          // REF column controller only once, even if the type is switched to Ref repeatedly.
          if (!m_cbcConRefColName.Dependents.Contains(m_tbcConName)) {
            m_tbcConName.DependsOn(new OracleUIVController[] { m_cbcConRefColName });
          }
          // The column list is refilled when the controller is hooked. The first column is then
          // selected, or the prompt caption is shown when there is none.
          if (m_cbcConRefColName.IsHooked) m_cbcConRefColName.PopulateItems();
            if (m_cbcConRefColName.ComboBox.Items.Count > 0) {
                m_cbcConRefColName.ComboBox.SelectedIndex = 0;
            } else {
                m_cbcConRefColName.ComboBox.Text =
                    OracleSVCRes.GetString(OracleRESStr.CaptionSpecifyColumnOrExpression);
            }
          // For REF constraints, the following property is used to
          // contain the type column the constraint is for.
          args2.Row["NewName"] = m_cbcConRefColName.ComboBox.Text;
          // The combo box is refreshed before Commit, so that when the controller is hooked, the
          // chosen column is pushed through its commit handlers.
          m_cbcConRefColName.Refresh();
          if (m_cbcConRefColName.IsHooked) m_cbcConRefColName.Commit();
        } else {
          // For other constraint types, the name no longer follows the REF column controller.
          m_tbcConName.UnDependsOn(new OracleUIVController[] { m_cbcConRefColName });
        }
    }

    /// <summary>
    /// Handles the Enabled event for the ConEnabled controller.
    /// </summary>
    private void OnConEnabledCommitted( Object                       sender
                                      , OracleUIVConCommitEventArgs  args
                                      ) {
        // Enabling or disabling a constraint sets Validated to the same value, so for example
        // disabling also makes it not validated.
        if (!args.ValueChanged) return;
        Boolean enabled = (Boolean)args.Value[0];
        args.Row["Validated"] = enabled;
    }

    /// <summary>
    /// Handles the Refreshing event for the ConDeferrable controller.
    /// </summary>
    private void OnConDeferrableRefreshing( Object                       sender
                                          , OracleUIVConRefreshEventArgs args
                                          ) {
        // Deferrable uses the same Create-based disabling as the type combo box.
        this.DisableIfEqual(sender, args, "Create", false);
    }

    /// <summary>
    /// Handles the Deferrable event for the ConDeferrable controller.
    /// </summary>
    private void OnConDeferrableCommitted( Object                       sender
                                         , OracleUIVConCommitEventArgs  args
                                         ) {
        if (!args.ValueChanged) return;
        Boolean value = (Boolean)args.Value[0];
        // Turning Deferrable off forces Initially to Immediate. Turning it on leaves Initially as
        // it was.
        if (!value) args.Row["Initially"] = ConstraintInitialState.Immediate;
    }

    /// <summary>
    /// Handles the Refreshing event for the ConInitially controller.
    /// </summary>
    private void OnConInitiallyRefreshing( Object                       sender
                                         , OracleUIVConRefreshEventArgs args
                                         ) {
        // Initially is disabled when Deferrable is false, which pairs with the forced Immediate
        // above.
        this.DisableIfEqual(sender, args, "Deferrable", false);
    }
    #endregion ConstraintsgridHandler

    #region Constraint Columns Grid Handlers

    /// <summary>
    /// Handles the Format event for the ConColFormat column style.
    /// </summary>
    private void OnConColFormatDisplay( Object                                sender
                                      , OracleUIVDataGridColumnStyleConvertEventArgs args
                                      ) {
        try {
            // The grid row number indexes m_dvConCols directly.
            DataRowView        row   = m_dvConCols[args.RowNum];
            Int32              colId = (Int32)row["Id"];
            Boolean            use   = (Boolean)row["Create"];
            String             name  = GetConstraintColumnDisplayName(colId, true);
            // A column slot that is being created but has no resolved name shows the prompt
            // caption instead of blank.
            if (use && name == String.Empty) {
              name = OracleSVCRes.GetString(OracleRESStr.CaptionSpecifyColumnOrExpression);
            }
            args.Value    = name;
        } catch (Exception e) {
            // On any exception the error is logged and args.Value is left unchanged, so one bad
            // row does not break grid painting.
            OracleSVCDbg.WriteLine(e);
        }
    }

    /// <summary>
    /// Handles the Refreshing event for the ConColRef controller.
    /// </summary>
    private void OnConColRefRefreshing( Object                       sender
                                      , OracleUIVConRefreshEventArgs args
                                      ) {
        OracleUIVConComboBoxRefreshEventArgs args2 =
                                         (OracleUIVConComboBoxRefreshEventArgs)args;
        // The row's own Id is looked up as a constraint, and the assert checks that it exists.
        Int32        cid = (Int32)args.Row["Id"];
        DataRow      con = m_tdDocData.GetConstraint(cid);
        OracleSVCDbg.Assert(con != null);

        Boolean use = (Boolean)args.Row["Create"];
        // Rows whose Create flag is false are shown read-only.
        if (!use) {
            args.Enabled = false;
        }
        // A matched list item displays itself. Otherwise the stored text in Value[0] is shown, so
        // typed expressions remain visible.
        if (args2.SelectedIndex != -1) return;
        args2.Text = (String)args.Value[0];
    }

    /// <summary>
    /// Handles the Committing event for the ConColRef controller.
    /// </summary>
    private void OnConColRefCommitting( Object                       sender
                                      , OracleUIVConCommitEventArgs  args
                                      ) {
        OracleUIVConComboBoxCommitEventArgs args2 =
                                         (OracleUIVConComboBoxCommitEventArgs)args;
        // Picking an item copies its text into Name and keeps the item's value array.
        if (args2.SelectedIndex != -1) {
          args.Row["Name"] = args2.Text;
          return;
        }
        String   text = args2.Text.Trim();
        // Unlike OnConColCommitting, which stores empty text as {-1, ""}, a REF constraint refuses
        // an empty column with a dialog.
        if (text.Equals("")) {
            ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgColumnForRefConstraint), new object[] { });
            args.CommitOk = false;
            return;
        }
        // Typed text is stored unparsed as the single value.
        args.Value = new Object[] { text };
    }

    /// <summary>
    /// Handles the Committed event for the ConColRef controller.
    /// </summary>
    private void OnConColRefCommitted( Object                       sender
                                     , OracleUIVConCommitEventArgs  args
                                     ) {
        Object[] values = args.Value;
        OracleUIVConComboBoxCommitEventArgs args2 = (OracleUIVConComboBoxCommitEventArgs)args;
        // Name is copied from the text whenever this handler runs, without checking ValueChanged.
        args.Row["Name"] = args2.Text;
    }

    /// <summary>
    /// Handles the Populating event for the ConColRef controller.
    /// </summary>
    private void OnConColRefPopulating( Object                        sender
                                      , OracleUIVConComboBoxPopulatingEventArgs  args
                                      ) {
        OracleUIVConComboBox cc = (OracleUIVConComboBox)args.OracleUIVConComboBox;
        // Both the items and the autocomplete list are cleared, so they are rebuilt together and
        // stay in step.
        cc.ClearItems();
        cc.AutoCompleteImpl.Items.Clear();
        // For relational tables, only user-defined-type columns are offered. Columns whose type is
        // found as a collection type are skipped.
        if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Relational)) {
            foreach (DataRowView row in this.m_dvCols) {
                Int32            cid  = (Int32)row["Id"];
                Oracle.Management.Omo.DataBaseType type = (Oracle.Management.Omo.DataBaseType)row["DataType"];
                if (type.Equals(Oracle.Management.Omo.DataBaseType.USERDEFINEDTYPE)) {
                    String      typeName = (String)row["UserDefinedType"];
                    String      typeOwner = (String)row["UserDefinedTypeOwner"];
                    if (m_tdDocData.ConnCtx.GetCollectionType(typeName, typeOwner) != null) continue;
                    String      displayName = (String)row["Name"];
                    // The formatted identifier is what gets inserted. Its autocomplete entry's
                    // second argument is true only when that text does not start with a double
                    // quote.
                    String      insertName  = OracleUIVHelper.FormatIdentifier(displayName);
                    cc.AddSortedItem( displayName
                                    , insertName
                                    , new object[] { displayName }
                                    );
                    cc.AutoCompleteImpl.Items.
                       Add( new OracleUIVAutoCompleteItem
                                (insertName, !insertName.StartsWith("\""), true));
                }
            }
        } else if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object)) {
            // For object tables, attributes come from the type named in the first general row. If
            // no such type is found, the list stays empty.
            DataRowView   row       = m_dvGen[0];
            ObjectType    type      = m_tdDocData.ConnCtx.GetObjectType( (String)row["ObjectType"]
                                                                        , (String)row["ObjectTypeOwner"]);
            if (type != null) {
                // The type and each attribute are initialized before their Attributes and DataType
                // are read.
                type.Initialize();
                foreach (ObjectAttribute attr in type.Attributes) {
                    attr.Initialize();
                    // Only attributes of user-defined or REF type are offered.
                    if ( attr.DataType.OracleType.Equals(DataBaseType.USERDEFINEDTYPE)
                      || attr.DataType.OracleType.Equals(DataBaseType.REF)
                       ) {
                        String insName = OracleUIVHelper.FormatIdentifier(attr.Name);
                        cc.AddSortedItem( attr.Name
                                        , insName
                                        , new object[] { attr.Name }
                                        );
                        cc.AutoCompleteImpl.Items.
                           Add( new OracleUIVAutoCompleteItem(insName, !insName.StartsWith("\""), true));
                    }
                }
            }
        }
        return;
    }

    /// <summary>
    /// Handles the Populating event for the ConColPkeyUniqName controller.
    /// </summary>
    private void OnConColPkeyUniqNamePopulating( Object                        sender
                                               , OracleUIVConComboBoxPopulatingEventArgs  args
                                               ) {
        OracleUIVConComboBox cc = (OracleUIVConComboBox)args.OracleUIVConComboBox;
        cc.ClearItems();
        cc.AutoCompleteImpl.Items.Clear();
        // Primary-key and unique columns exclude the listed LOB, LONG, XMLTYPE, BFILE, REF,
        // user-defined, UNDEFINED and TIMESTAMP WITH TIME ZONE types, and relational columns that
        // are created as REF.
        if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Relational)) {
            foreach (DataRowView row in this.m_dvCols) {
                Int32                      id           = (Int32)row["Id"];
                Oracle.Management.Omo.DataBaseType         type         = (Oracle.Management.Omo.DataBaseType)row["DataType"];
                Boolean                    createAsRef  = (Boolean)row["CreateAsRef"];
                if ( createAsRef
                  || type.Equals(DataBaseType.NCLOB)
                  || type.Equals(DataBaseType.BLOB)
                  || type.Equals(DataBaseType.CLOB)
                  || type.Equals(DataBaseType.XMLTYPE)
                  || type.Equals(DataBaseType.LONG)
                  || type.Equals(DataBaseType.LONG_RAW)
                  || type.Equals(DataBaseType.UNDEFINED)
                  || type.Equals(DataBaseType.BFILE)
                  || type.Equals(DataBaseType.REF)
                  || type.Equals(DataBaseType.USERDEFINEDTYPE)
                  || type.Equals(DataBaseType.TIMESTAMP_WITH_TIME_ZONE)
                   ) continue;
                String           displayName  = (String)row["Name"];
                String           insertName   = OracleUIVHelper.FormatIdentifier(displayName);
                // Relational items carry {column id, ""}. Object-table items below carry {-1,
                // formatted attribute name}. This is the same {id, text} pair that
                // OnConColCommitting stores.
                cc.AddSortedItem( displayName
                                , insertName
                                , new object[] { id, String.Empty }
                                );
                cc.AutoCompleteImpl.Items.
                   Add( new OracleUIVAutoCompleteItem
                            (insertName, !insertName.StartsWith("\""), true));
            }
        } else if (m_tdDocData.TableTypeOfData.Equals(OracleUILTabDesDocData.OracleUILTableType.Object)) {
            DataRowView   row       = m_dvGen[0];
            ObjectType    type      = m_tdDocData.ConnCtx.GetObjectType( (String)row["ObjectType"]
                                                                        , (String)row["ObjectTypeOwner"]);
            if (type != null) {
                type.Initialize();
                foreach (ObjectAttribute attr in type.Attributes) {
                    attr.Initialize();
                    if ( attr.DataType.OracleType.Equals(DataBaseType.NCLOB)
                      || attr.DataType.OracleType.Equals(DataBaseType.BLOB)
                      || attr.DataType.OracleType.Equals(DataBaseType.CLOB)
                      || attr.DataType.OracleType.Equals(DataBaseType.XMLTYPE)
                      || attr.DataType.OracleType.Equals(DataBaseType.LONG)
                      || attr.DataType.OracleType.Equals(DataBaseType.LONG_RAW)
                      || attr.DataType.OracleType.Equals(DataBaseType.UNDEFINED)
                      || attr.DataType.OracleType.Equals(DataBaseType.BFILE)
                      || attr.DataType.OracleType.Equals(DataBaseType.REF)
                      || attr.DataType.OracleType.Equals(DataBaseType.USERDEFINEDTYPE)
                      || attr.DataType.OracleType.Equals(DataBaseType.TIMESTAMP_WITH_TIME_ZONE)
                       ) continue;
                    String insName = OracleUIVHelper.FormatIdentifier(attr.Name);
                    cc.AddSortedItem( attr.Name
                                    , insName
                                    , new object[] { -1, insName }
                                    );
                    cc.AutoCompleteImpl.Items.
                       Add(new OracleUIVAutoCompleteItem(insName, !insName.StartsWith("\""), true));
                }
            }
        }
        return;
    }

    /// <summary>
    /// Handles the Refreshing event for the ConCol controller.
    /// </summary>
    private void OnConColRefreshing( Object                        sender
                                   , OracleUIVConRefreshEventArgs  args
                                   ) {
        OracleUIVConComboBoxRefreshEventArgs args2 = (OracleUIVConComboBoxRefreshEventArgs)args;
        // Enabled state comes from the owning constraint's Create flag, looked up by ConstraintId,
        // not from this row.
        Int32        cid   = (Int32)args.Row["ConstraintId"];
        DataRow      con   = m_tdDocData.GetConstraint(cid);
        OracleSVCDbg.Assert(con != null);
        Boolean      use = (Boolean)con["Create"];
        if (!use) {
            args.Enabled = false;
        }
        // When no item matches, the text is rebuilt from the constraint column's Id.
        if (args2.SelectedIndex != -1) return;
        Int32        id    = (Int32)args.Row["Id"];
        String       name  = GetConstraintColumnDisplayName(id, false);
        args2.Text   = name;
    }

    /// <summary>
    /// Handles the Committed event for the ConCol controller.
    /// </summary>
    private void OnConColCommitted( Object                        sender
                                     , OracleUIVConCommitEventArgs  args
                                     ) {
        // PrimaryKeyColumns is set to null after every commit, whether or not the value changed.
        this.m_tdDocData.PrimaryKeyColumns = null;
    }

    /// <summary>
    /// Handles the Committing event for the ConCol controller.
    /// </summary>
    private void OnConColCommitting( Object                        sender
                                   , OracleUIVConCommitEventArgs   args
                                   ) {
        OracleUIVConComboBoxCommitEventArgs args2 =
                                         (OracleUIVConComboBoxCommitEventArgs)args;
        // A picked item already holds its {id, text} pair. Only typed text is resolved here.
        if (args2.SelectedIndex != -1) return;

        String        text = args2.Text.Trim();
        // Empty text is accepted and stored as no column and no expression: {-1, ""}.
        if (text.Equals("")) {
            args.Value = new object[] { - 1 , String.Empty };
            return;
        }

        // The text is tried as written first, then wrapped in double quotes, in the same way the
        // type and scope parsers retry.
        Int32 cidx = m_tdDocData.ParseExpressionIntoColumnId(text);
        if (cidx == -1) cidx = m_tdDocData.ParseExpressionIntoColumnId("\"" + text + "\"");

        // If neither form names a column, the text is kept as an expression. For example, "SAL +
        // 1" is stored as {-1, "SAL + 1"}, while a matched column stores {id, ""}.
        if (cidx == -1)
            args.Value = new object[] { cidx, text };
        else
            args.Value = new object[] { cidx, String.Empty };
    }

    #endregion Constraint Columns Grid Handlers

    #region Constraints Grid Handlers

    /// <summary>
    /// Handles the Populating event for the ConPkeyUniqIndex controller.
    /// </summary>
    private void OnConPkeyUniqIndexPopulating( Object                        sender
                                             , OracleUIVConComboBoxPopulatingEventArgs  args
                                             ) {
        OracleUIVConComboBox cc = (OracleUIVConComboBox)args.OracleUIVConComboBox;
        // The list is cleared first, so a disabled constraint ends up with an empty list when this
        // returns.
        cc.ClearItems();

        Boolean   enabled = (Boolean)cc.Row["Enabled"];
        if (!enabled) return;

        // The Auto item has value -1, meaning no specific index. Its first argument "0" differs
        // from the "1 name" form used for indexes.
        cc.AddSortedItem("0", OracleSVCRes.GetString(OracleRESStr.CaptionAuto), new object[] { -1 });

        // Only non-bitmap indexes among the current rows are offered, in Id order, so deleted
        // indexes do not appear.
        DataRow[] rows = m_tdDocData.DataSet.Tables["Indexes"].Select("Bitmap = false", "Id"
                                                                     , DataViewRowState.CurrentRows);
        foreach (DataRow row in rows) {
            String name = (String)row["Name"];
            Int32  iid  = (Int32)row["Id"];
            cc.AddSortedItem( String.Format("1 {0}", name)
                            , OracleUIVHelper.FormatIdentifier(name)
                            , new object[] { iid }
                            );
        }
    }

    /// <summary>
    /// Handles the Refreshing event for the ConPkeyUniqIndex controller.
    /// </summary>
    private void OnConPkeyUniqIndexRefreshing( Object                        sender
                                             , OracleUIVConRefreshEventArgs  args
                                             ) {
        OracleUIVConComboBoxRefreshEventArgs args2 =
                                         (OracleUIVConComboBoxRefreshEventArgs)args;
        OracleUIVConComboBox cc = (OracleUIVConComboBox)args2.OracleUIVConComboBox;

        this.UpdateDatabaseVersion();
        // The index label and box are shown only when the database version compares above Ora8i.
        if (this.m_databaseVersion > DatabaseVersion.Ora8i) {
            m_lConPkeyUniqIndex.Visible = true;
            args2.ComboBox.Visible      = true;
        } else {
            args2.ComboBox.Visible      = false;
            m_lConPkeyUniqIndex.Visible = false;
        }

        // As with the type combo box, this uses DisableIfEqual on the Create column and false.
        this.DisableIfEqual(sender, args, "Create", false);

        Boolean   enabled = (Boolean)args.Row["Enabled"];
        // For a disabled constraint, a blank item carrying the current index id is added so the
        // value survives. The box is then disabled and processing stops.
        if (!enabled) {
            cc.AddItem(String.Empty, new object[] { (Int32)args.Value[0] } );
            args.Enabled = false;
            return;
        }
        // When the current index id matches no item, one is added using the row's Name for the
        // first argument and GetIndexDisplayName for the text. It is then selected so the box is
        // not blank.
        if (args2.SelectedIndex != -1) return;

        String    name = (String)args.Row["Name"];
        Int32     iid  = (Int32)args.Value[0];
        args2.SelectedIndex = cc.AddSortedItem( String.Format("1 {0}", name)
                                              , GetIndexDisplayName(iid, cc.ComboBox.Focused)
                                              , new object[] { iid }
                                              );
    }
    #endregion
  }
}
