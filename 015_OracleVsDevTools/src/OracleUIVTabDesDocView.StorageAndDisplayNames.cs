/*
 * Event handlers for a table designer's storage-property controls, plus helpers that turn column,
 * constraint, index and type data into display text. Each refreshing handler shows DBNull as blank
 * text and passes other values to the shared OnDecimalRefreshing. Each committing handler trims
 * the typed text, turns blank input into DBNull or vetoes it, and sends numbers to
 * OnDecimalCommitting with its own bounds and error message. The initial and next extent fields
 * share one set of extent routines that take the value and unit column names as parameters. The
 * display-name helpers read a row's Current version or fall back to Original, so deleted rows can
 * still be named. ParseExpressionIntoColumnId maps typed text to a column id of the table being
 * designed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;  // for DataTable, DataRow, DataSet, YadaYada
using EnvDTE; // for Window
using EnvDTE80; // for Window2
using Oracle.Management;
using Oracle.Management.Omo;
using Oracle.VsDevTools;      // for OracleUIV*
using Microsoft.VisualStudio.Shell.Interop; // for IVsTextLines, IVsUserData
using System.Data.Common;
namespace Oracle.VsDevTools
{
   //
   // OracleUIVTabDesDocView class
   //
   // TYPE
   //  Visual Robotics GUI class
   // PURPOSE
   //  Implement the OracleUIVDesDocView interface to produce a table visual designer.
   // NOTES
   //  None.
   //

   public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
   {
      // STORAGE tablespaces overrides
      private void OnStoTablespacesCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         // The cast assumes this handler is wired to a combo box control; any other commit args
         // type throws InvalidCastException here.
         OracleUIVConComboBoxCommitEventArgs e =
            (OracleUIVConComboBoxCommitEventArgs)args;

         // Trimming makes whitespace-only input count as blank, so "   " follows the same path as
         // an empty box.
         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            // The unbox requires the row's Create column to hold a bool; true marks a table that
            // is being created.
            if ((bool)e.Row["Create"])
            {
               // Blank tablespace on a new table is stored as DBNull, leaving the tablespace unset
               // rather than storing an empty name.
               e.Value[0] = DBNull.Value;
            }
            else
            {
               // An existing table cannot have its tablespace cleared, so the user sees the
               // resource message and the edit is refused.
               ShowErrorDialog(
                  OracleSVCRes.GetString(
                  OracleRESStr.MsgDefaultTablespaceOnlyForNewTables)
                  );

               args.CommitOk = false;  // Veto commit
            }
         }
         // Named >>
         else
         {
            // Non-blank text goes through the shared identifier validation, which reports problems
            // with the tablespace-specific message.
            OnIdentifierCommitting(
               sender, 
               args, 
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidTablespace)
               );
         }
      }

      // STORAGE pctfree overrides
      private void OnStoPctFreeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // The cast assumes a text box control; the same pattern repeats in every numeric storage
         // refresher below.
         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            // DBNull is shown as blank text here so that the decimal formatter only ever receives
            // a real number.
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            // Non-null values are formatted by the shared decimal refresher with the same false
            // and -1 arguments used by every storage number field in this class.
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoPctFreeCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         // Blank input is allowed only for new tables; a non-blank value is range-checked by the
         // shared decimal committer.
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            // Same Create test as the tablespace handler: a new table may leave pctfree unset, an
            // existing one may not.
            if ((bool)e.Row["Create"])
            {
               // Commit null for new tables to use the default value
               args.Value[0] = DBNull.Value;
            }
            else
            {
               // Unlike pctused, initrans and maxtrans below, pctfree has no fallback for existing
               // tables whose original value was null, so blank is always refused there.
               ShowErrorDialog(
                  OracleSVCRes.GetString(
                  OracleRESStr.MsgDefaultPctFreeForNewTables)
                  );

               args.CommitOk = false;  // Veto commit
            }
         }
         // Int >>
         else
         {
            // Bounds passed are min 0 and typeMax 99, so a value such as 40 lies inside them and
            // 100 lies above typeMax; rejections use the pctfree message.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               0,    // min
               99,   // typeMax      
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidPctFree)
               );
         }
      }

      // STORAGE pctused overrides
      private void OnStoPctUsedRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            // Blank display for DBNull, exactly as in the pctfree refresher.
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoPctUsedCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         // Blank input is accepted for new tables, and for existing tables only when the stored
         // original value was already null.
         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            if ((bool)e.Row["Create"])
            {
               // Commit null for new tables to use the default value
               args.Value[0] = DBNull.Value;
            }
            else
            {
               // HasVersion is checked first because reading the Original version of a row that
               // has none, such as a newly added row, throws VersionNotFoundException.
               if (e.Row.HasVersion(DataRowVersion.Original) &&
                  e.Row["PctUsed", DataRowVersion.Original] == DBNull.Value)
               {
                  // Commit default DBNull value for pctused
                  // when the pctused value for the previous version is DBNull value
                  // pctused is not re-writeable after dropping the table.
                  args.Value[0] = DBNull.Value;
               }
               else
               {
                  // Reached for an existing table whose original pctused held a number, or whose
                  // row has no Original version; clearing it is refused.
                  ShowErrorDialog(
                     OracleSVCRes.GetString(
                     OracleRESStr.MsgDefaultPctUsedForNewTables)
                     );

                  args.CommitOk = false;  // Veto commit
               }
            }
         }
         // Int >>
         else
         {
            // Same 0 to 99 bounds as pctfree, with the pctused message.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               0,    // min
               99,   // typeMax      
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidPctUsed)
               );
         }
      }

      // STORAGE initrans overrides
      private void OnStoIniTransRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Blank display for DBNull; numbers go through the shared decimal formatter.
         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoIniTransCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         // Same three-way rule as pctused: new table, originally null value, or veto.
         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            if ((bool)e.Row["Create"])
            {
               // Commit null for new tables to use the default value
               args.Value[0] = DBNull.Value;
            }
            else
            {
               // Guarded read of the InitTrans column's Original version; an originally null value
               // may be committed as null again.
               if (e.Row.HasVersion(DataRowVersion.Original) &&
                  e.Row["InitTrans", DataRowVersion.Original] == DBNull.Value)
               {
                  // Commit default DBNull value for trans
                  // when the trans value for the previous version is DBNull value
                  // trans is not re-writeable after dropping the table.
                  args.Value[0] = DBNull.Value;
               }
               else
               {
                  // The veto leaves the previous initrans value in place and shows the initrans
                  // message.
                  ShowErrorDialog(
                     OracleSVCRes.GetString(
                     OracleRESStr.MsgDefaultIniTransForNewTables)
                     );

                  args.CommitOk = false;  // Veto commit
               }
            }
         }
         // Int >>
         else
         {
            // Bounds here are min 1 and typeMax 255, so 0 lies below the range while 1 and 255 lie
            // inside it.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               1,    // min
               255,  // typeMax      
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidIniTrans)
               );
         }
      }

      // STORAGE maxtrans overrides
      private void OnStoMaxTransRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Blank display for DBNull, same as the other transaction field.
         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoMaxTransCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         // Mirrors the initrans handler, but checks the MaxTrans column's original value.
         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            if ((bool)e.Row["Create"])
            {
               // Commit null for new tables to use the default value
               args.Value[0] = DBNull.Value;
            }
            else
            {
               // Guarded read of the MaxTrans column's Original version, for the same reason as
               // the pctused check.
               if (e.Row.HasVersion(DataRowVersion.Original) &&
                  e.Row["MaxTrans", DataRowVersion.Original] == DBNull.Value)
               {
                  // Commit default DBNull value for trans
                  // when the trans value for the previous version is DBNull value
                  // trans is not re-writeable after dropping the table.
                  args.Value[0] = DBNull.Value;
               }
               else
               {
                  // Vetoed with the maxtrans message when the original value held a number or the
                  // row has no Original version.
                  ShowErrorDialog(
                     OracleSVCRes.GetString(
                     OracleRESStr.MsgDefaultMaxTransForNewTables)
                     );

                  args.CommitOk = false;  // Veto commit
               }
            }
         }
         // Int >>
         else
         {
            // Same 1 to 255 bounds as initrans.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               1,    // min
               255,  // typeMax      
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidMaxTrans)
               );
         }
      }

      // STORAGE initial extent overrides
      private void OnStoIniExtRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // The initial extent shares the common extent refresher with the next extent.
         OnStoExtRefreshing(sender, args);
      }

      private void OnStoIniExtCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         // Only the error message differs between the initial and next extent commits.
         OnStoExtCommitting(
            sender, 
            args, 
            OracleSVCRes.GetString(OracleRESStr.MsgInvalidIniExt));
      }

      private void OnStoIniExtCommitted(object sender, OracleUIVConCommitEventArgs args)
      {
         // Passes the unit column name so the shared committed handler can reset InitExtUnit
         // whenever InitExt changes between null and a number.
         OnStoExtCommitted(sender, args, "InitExtUnit");
      }

      private void OnStoIniExtUnitsRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // The extent column name is handed to the shared units refresher.
         OnStoExtUnitsRefreshing(sender, args, "InitExt");
      }

      private void OnStoIniExtUnitsPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
      {
         // Both the extent and unit column names are passed because whether the units list is
         // filled depends on both values.
         OnStoExtUnitsPopulating(sender, args, "InitExt", "InitExtUnit");
      }

      // STORAGE next extent overrides
      private void OnStoNextExtRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Next extent reuses the same refresher as the initial extent.
         OnStoExtRefreshing(sender, args);
      }

      private void OnStoNextExtCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         // Next extent commit with its own error message.
         OnStoExtCommitting(
            sender, 
            args, 
            OracleSVCRes.GetString(OracleRESStr.MsgInvalidNextExt));
      }

      private void OnStoNextExtCommitted(object sender, OracleUIVConCommitEventArgs args)
      {
         // Next extent's unit column is NextExtUnit.
         OnStoExtCommitted(sender, args, "NextExtUnit");
      }

      private void OnStoNextExtUnitsRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Same units refresher, parameterised with the next extent column.
         OnStoExtUnitsRefreshing(sender, args, "NextExt");
      }

      private void OnStoNextExtUnitsPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
      {
         // Units list for the next extent, driven by the NextExt and NextExtUnit values.
         OnStoExtUnitsPopulating(sender, args, "NextExt", "NextExtUnit");
      }

      // STORAGE extent overrides

      private void OnStoExtRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Runs the shared DisableIfEqual check against the row's Create flag and false before the
         // text is set.
         DisableIfEqual(sender, args, "Create", false);

         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      /// <summary>
      /// Unlike pctfree and the transaction fields, blank extents are accepted for existing tables
      /// too; there is no Create check. The caller supplies the error message.
      /// </summary>
      private void OnStoExtCommitting(object sender, OracleUIVConCommitEventArgs args,
            string errorMessage)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            // Commit null to use the default value

            args.Value[0] = DBNull.Value;
         }
         // Int >>
         else
         {
            // Extents accept any value from 0 up to Decimal.MaxValue.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               0,    // min
               Decimal.MaxValue, // typeMax
               null, // onInvalidValueHandler
               errorMessage
               );
         }
      }

      /// <summary>
      /// Keeps the unit column in step with its extent after a commit has been stored.
      /// </summary>
      private void OnStoExtCommitted(object sender, OracleUIVConCommitEventArgs args,
            string unitsColumnName)
      {
         // Commits that leave the value unchanged return early, so a unit the user chose is not
         // overwritten.
         if (!args.ValueChanged)
            return;

         // Default to null and Bytes when committing
         if (args.Value[0] == DBNull.Value)
         {
            // Example: InitExt going from 64 back to blank sets InitExtUnit to DBNull, matching
            // the populating rule that a null extent has no units.
            args.Row[unitsColumnName] = DBNull.Value;
         }
         else if (args.OldValue[0] == DBNull.Value)
         {
            // Example: InitExt going from DBNull to 64 sets InitExtUnit to "", the same value the
            // Bytes entry carries in the units list. A change from 64 to 128 leaves the unit
            // alone.
            args.Row[unitsColumnName] = "";
         }
      }

      private void OnStoExtUnitsRefreshing(object sender, OracleUIVConRefreshEventArgs args,
            string extColumnName)
      {
         // Units controls use the same Create-based DisableIfEqual check as their extent fields.
         DisableIfEqual(sender, args, "Create", false);

         object oExt =
            args.Value[0];
      }

      /// <summary>
      /// Builds the units list: Bytes, KB and MB, stored as "", "K" and "M". Selecting MB therefore
      /// stores "M" in the unit column.
      /// </summary>
      private void OnStoExtUnitsPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args,
            string extColumnName, string extUnitsColumnName)
      {
         // First, clear previous items to avoid stale items
         OracleUIVConComboBox comboBox =
            args.OracleUIVConComboBox;

         // The list is cleared first, so when the row is null, the unit is DBNull or the extent is
         // DBNull, no items remain after the checks below.
         comboBox.ClearItems();

         // Then, build new combobox items list

         if (args.Row == null)
         {
         }
         else if (args.Row[extUnitsColumnName] == DBNull.Value)
         {
            // no items
         }
         else if (args.Row[extColumnName] == DBNull.Value)
         {
            // when extent parameter is null, ignore extents units.
            // extent units defaults to null
         }
         else
         {
            // Only reached when both the extent and its unit hold values; the Bytes caption comes
            // from resources, while KB and MB are literal.
            comboBox.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionBytes), "");
            comboBox.AddItem("KB", "K");
            comboBox.AddItem("MB", "M");
         }
      }

      // Storage minextent overrides
      private void OnStoMinExtRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Minextents follows the extent pattern: Create-based DisableIfEqual check, blank for
         // DBNull, otherwise decimal formatting.
         DisableIfEqual(sender, args, "Create", false);

         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoMinExtCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            // Commit null to use the default value

            args.Value[0] = DBNull.Value;
         }
         // Int >>
         else
         {
            // Min 0 and no practical upper bound; blank input always commits DBNull.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               0,    // min
               Decimal.MaxValue, // typeMax
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidMinExt)
               );
         }
      }

      // Storage maxextent overrides
      private void OnStoMaxExtRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Maxextents uses a combo box, so the args are cast to the combo box refresh type.
         OracleUIVConComboBoxRefreshEventArgs e =
            (OracleUIVConComboBoxRefreshEventArgs)args;

         DisableIfEqual(sender, args, "Create", false);

         // When the value matches a list item the combo box already shows it, so custom text
         // formatting is only needed for free-typed values.
         if (e.SelectedIndex != -1)
            return; // nothing special to do; let default processing happen

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            // Blank text for a null maxextents value.
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoMaxExtCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         // Free text is handled here; selections from the list are left to default processing.
         OracleUIVConComboBoxCommitEventArgs e =
            (OracleUIVConComboBoxCommitEventArgs)args;

         // Non-Null text ==> already in value list portion of combobox
         if (e.SelectedIndex != -1)
            return; // nothing special to do; let default processing happen

         // Get proposed value text
         string sValue = e.Text.Trim();

         // Not equal to "Null" non-backed string
         {
            // Null >>
            if (sValue == String.Empty)
            {
               // Commit null to use the default value

               args.Value[0] = DBNull.Value;
            }
            // Non-Null text ==> "Unlimited" ==> convert to maximum value
            else if (sValue == "UNLIMITED")
            {
               // The match is exact and case-sensitive after trimming, so "UNLIMITED" is stored as
               // Decimal.MaxValue while "unlimited" falls through to the numeric check.
               args.Value[0] = Decimal.MaxValue;
            }
            // Non-Null text ==> Numeric
            else
            {
               // Numbers from 0 up to Decimal.MaxValue are accepted, using the maxextents message.
               OnDecimalCommitting(
                  sender, 
                  args, 
                  false, 
                  -1,   // max
                  0,    // min
                  Decimal.MaxValue, // typeMax
                  null, // onInvalidValueHandler
                  OracleSVCRes.GetString(OracleRESStr.MsgInvalidMaxExt)
                  );
            }
         }
      }

      // Storage pctincrease overrides
      private void OnStoPctIncRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Pctincrease follows the same refresh pattern as the other extent settings.
         DisableIfEqual(sender, args, "Create", false);

         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoPctIncCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            // Commit null to use the default value

            args.Value[0] = DBNull.Value;
         }
         // Int >>
         else
         {
            // Min 0 and typeMax Decimal.MaxValue, unlike pctfree and pctused, which are capped at
            // 99.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               0,    // min
               Decimal.MaxValue, // typeMax
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidPctInc)
               );
         }
      }

      // Storage freelists overrides
      private void OnStoFreelistsRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Freelists refresh: Create-based DisableIfEqual check, blank for DBNull, decimal
         // formatting otherwise.
         DisableIfEqual(sender, args, "Create", false);

         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoFreelistsCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            // Commit null to use the default value

            args.Value[0] = DBNull.Value;
         }
         // Int >>
         else
         {
            // Freelists require at least 1; blank input commits DBNull instead.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               1,    // min
               Decimal.MaxValue, // typeMax
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidLists)
               );
         }
      }

      // Storage freelist groups overrides
      private void OnStoFreelistGroupsRefreshing(object sender, OracleUIVConRefreshEventArgs args)
      {
         // Freelist groups refresh, identical in form to freelists.
         DisableIfEqual(sender, args, "Create", false);

         OracleUIVConTextBoxRefreshEventArgs e =
            (OracleUIVConTextBoxRefreshEventArgs)args;

         // Null >>
         if (args.Value[0] == DBNull.Value)
         {
            e.Text = string.Empty;
         }
         // Int >>
         else
         {
            OnDecimalRefreshing(
               sender, 
               args, 
               false, 
               -1       // max
               );
         }
      }

      private void OnStoFreelistGroupsCommitting(object sender, OracleUIVConCommitEventArgs args)
      {
         OracleUIVConTextBoxCommitEventArgs e =
            (OracleUIVConTextBoxCommitEventArgs)args;

         string sValue = e.Text.Trim();

         // Null >>
         if (sValue == String.Empty)
         {
            // Commit null to use the default value

            args.Value[0] = DBNull.Value;
         }
         // Int >>
         else
         {
            // Freelist groups also require at least 1.
            OnDecimalCommitting(
               sender, 
               args, 
               false, 
               -1,   // max
               1,    // min
               Decimal.MaxValue, // typeMax
               null, // onInvalidValueHandler
               OracleSVCRes.GetString(OracleRESStr.MsgInvalidListGroups)
               );
         }
      }

      // Storage logging overrides
      private void OnStoLoggingPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
      {
         OracleUIVConComboBox comboBox =
            args.OracleUIVConComboBox;
         // Both the item list and the auto-complete list are cleared, so neither keeps entries
         // from an earlier row.
         comboBox.ClearItems();
         comboBox.AutoCompleteImpl.Items.Clear();

         // The unbox requires Create to hold a bool; it decides whether DEFAULT is offered.
         bool bCreate =
            (bool)args.Row["Create"];

         if (bCreate)
         {
            // DEFAULT, which stores DBNull, is listed only for new tables; existing tables can
            // only pick LOGGING or NOLOGGING.
            comboBox.AddItem("DEFAULT", DBNull.Value);
         }
         // The logging choice is stored as a bool: LOGGING maps to true, NOLOGGING to false.
         comboBox.AddItem("LOGGING", true);
         comboBox.AddItem("NOLOGGING", false);
      }

      private string GetColumnDisplayName(int colId, bool decorated)
      {
         // The row-state filter includes deleted rows, so a column id that refers to a dropped
         // column still yields a row to name.
         DataRow drCol = m_tdDocData.GetColumn(colId, DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);
         return GetColumnDisplayName(drCol, decorated);
      }

      private string GetColumnDisplayName(DataRow drCol, bool decorated)
      {
         // A missing row becomes the unknown-column caption when decorated, or an empty string
         // otherwise.
         if (drCol == null)
         {
            if (decorated)
            {
               return OracleSVCRes.GetString(OracleRESStr.CaptionUnknownColumn);
            }
            else
            {
               return string.Empty;
            }
         }

         DataRowVersion version;

         // Deleted rows have no Current version, so their name is read from Original; a row with
         // neither version yields an empty string.
         if (drCol.HasVersion(DataRowVersion.Current))
         {
            version = DataRowVersion.Current;
         }
         else if (drCol.HasVersion(DataRowVersion.Original))
         {
            version = DataRowVersion.Original;
         }
         else
         {
            return string.Empty;
         }

         // The cast requires Name to hold a string for the chosen version.
         String sColumnName = 
            (string)drCol["Name", version];

         // Adds component and name delimiters as necessary
         string sFormattedColumnName = OracleUIVHelper.FormatIdentifier(
            sColumnName
            );

         // Deleted columns appear as "NAME (Deleted)" with the localized caption when decorated,
         // and as an empty string when not, so undecorated callers never see a dropped column's
         // name.
         if (drCol.RowState == DataRowState.Deleted)
         {
            if (decorated)
            {
               return string.Format(
                  "{0} ({1})",
                  sFormattedColumnName,
                  OracleSVCRes.GetString(OracleRESStr.CaptionDeleted)
                  );
            }
            else
            {
               return string.Empty;
            }
         }
         else
         {
            return sFormattedColumnName;
         }
      }

      /// <summary>
      /// Names a constraint column either by its expression or by the table column it references.
      /// </summary>
      private string GetConstraintColumnDisplayName(int conColId, bool decorated)
      {
         // This lookup takes no row-state filter, unlike the column and index lookups.
         DataRow drConCol = m_tdDocData.GetConstraintColumn(conColId);

         // Same null handling as the column display name.
         if (drConCol == null)
         {
            if (decorated)
            {
               return OracleSVCRes.GetString(OracleRESStr.CaptionUnknownColumn);
            }
            else
            {
               return string.Empty;
            }
         }

         DataRowVersion version;

         // Current version first, then Original for deleted rows; empty string when neither
         // exists.
         if (drConCol.HasVersion(DataRowVersion.Current))
         {
            version = DataRowVersion.Current;
         }
         else if (drConCol.HasVersion(DataRowVersion.Original))
         {
            version = DataRowVersion.Original;
         }
         else
         {
            return string.Empty;
         }

         // A ColumnId of -1 marks an expression entry rather than a column reference.
         int iColumnId = (int)drConCol["ColumnId", version];

         if (iColumnId == -1)
         {
            // Use expression if column id is -1
            string sExpression = (string)drConCol["Expression", version];

            // Undecorated callers get the expression even when it is empty; decorated callers get
            // it only when non-empty.
            if (!decorated || sExpression != string.Empty)
               return sExpression;
            
            // Check for Check constraint
            int iConId = (int)drConCol["ConstraintId", version];
            // The owning constraint is looked up next, but every path from here returns an empty
            // string.
            DataRow drCon = m_tdDocData.GetConstraint(iConId);

            if (drCon == null)
               return string.Empty; // hmm...

            bool bIsCheck = (bool)drCon["Create", version];

            if (!bIsCheck)
               return string.Empty; // hmm...
            else
               return string.Empty; // nothing to show in grid
         }
         else
         {
            // Resolves through the constraint column id with the same row-state filter, then
            // reuses GetColumnDisplayName so deleted columns are decorated consistently.
            DataRow drCol = m_tdDocData.ResolveConstraintColumnToDataRow(
               conColId,
               DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent
               );

            return GetColumnDisplayName(drCol, decorated);
         }
      }

      private string GetIndexKeyDisplayName(int idxKeyId, bool decorated)
      {
         // A missing key trips a debug assertion and yields an empty string, with no
         // unknown-column caption.
         DataRow drKey = m_tdDocData.GetIndexKey(idxKeyId);
         if (drKey == null)
         {
            OracleSVCDbg.Assert(false);
            return string.Empty; // hmm...
         }

         DataRowVersion version;

         // Version choice follows the same Current-then-Original rule as the other display
         // helpers.
         if (drKey.HasVersion(DataRowVersion.Current))
         {
            version = DataRowVersion.Current;
         }
         else if (drKey.HasVersion(DataRowVersion.Original))
         {
            version = DataRowVersion.Original;
         }
         else
         {
            return string.Empty;
         }

         // As with constraint columns, -1 marks an expression entry.
         int iColumnId = (int)drKey["ColumnId", version];

         if (iColumnId == -1)
         {
            // Use expression if column id is -1
            string sExpression = (string)drKey["Expression", version];

            // Unlike the constraint version, a non-empty expression is returned whether or not
            // decoration is requested.
            if (sExpression != string.Empty)
               return sExpression;

            if (!decorated)
               return string.Empty;
            
            // Check for Function-based index
            int iIdxId = (int)drKey["IndexId", version];
            // An entry with neither column nor expression is checked against its owning index.
            DataRow drIdx = m_tdDocData.GetIndex(iIdxId);

            if (drIdx == null)
               return string.Empty; // hmm...

            // A new index shows a prompt asking for a column or expression; an existing index
            // shows an empty string.
            bool bIsNew = (bool)drIdx["Create", version];

            if (!bIsNew)
               return string.Empty; // hmm...
            else
               return OracleSVCRes.GetString(OracleRESStr.CaptionSpecifyColumnOrExpression);
         }
         else
         {
            // Index keys look up the column by its id directly, with the same row-state filter as
            // GetColumnDisplayName.
            DataRow drCol = m_tdDocData.GetColumn(iColumnId, DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);

            return GetColumnDisplayName(drCol, decorated);
         }
      }

      private string GetIndexDisplayName(int idxId, bool decorated)
      {
         // Deleted indexes are included in the lookup so that they can be shown as deleted.
         DataRow drIdx = m_tdDocData.GetIndex(idxId, DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);
         if (drIdx == null)
         {
            // Unlike the column helper, a missing index yields the unknown-index caption even when
            // no decoration is requested.
            return OracleSVCRes.GetString(OracleRESStr.CaptionUnknownIndex);
         }

         DataRowVersion version;

         // Current version first, Original for deleted rows, empty string otherwise.
         if (drIdx.HasVersion(DataRowVersion.Current))
         {
            version = DataRowVersion.Current;
         }
         else if (drIdx.HasVersion(DataRowVersion.Original))
         {
            version = DataRowVersion.Original;
         }
         else
         {
            return string.Empty;
         }

         String sName = (string)drIdx["Name", version];

         // Adds component and name delimiters as necessary
         string sFormattedName = OracleUIVHelper.FormatIdentifier(
            sName
            );

         // Deleted indexes get the "(Deleted)" suffix when decorated and an empty string
         // otherwise, matching the column rule.
         if (drIdx.RowState == DataRowState.Deleted)
         {
            if (decorated)
            {
               return string.Format(
                  "{0} ({1})",
                  sFormattedName,
                  OracleSVCRes.GetString(OracleRESStr.CaptionDeleted)
                  );
            }
            else
            {
               return string.Empty;
            }
         }
         else
         {
            return sFormattedName;
         }
      }

      /// <summary>
      /// Tries the text as written and then wrapped in double quotes; returns the first matching
      /// column's Id, or -1 when neither attempt resolves.
      /// </summary>
      private int ParseExpressionIntoColumnId(string expression)
      {
         // Attempt to parse rhs into column id first
         for (int nAttempt = 0; nAttempt < 2; nAttempt++)
         {
            // On second iteration, force case-sensitivity by quoting expression.
            // People typed in expression with mixed case non-quoted, so they
            // obviously wanted a case-insensitive column reference.
            if (nAttempt == 1)
            {
               // Example: Emp_Id becomes "Emp_Id" on the second pass, so the parser receives it as
               // a quoted identifier.
               expression = string.Format("\"{0}\"", expression);
            }

            // Case-sensitive parsing first to avoid instance collisions.
            String sCompName, sSchemaName, sTableName, sColumnName;

            // Any parse exception skips to the next attempt; after the second attempt the method
            // falls through to -1.
            try
            {
               OracleUIVHelper.ParseIdentifier(
                  expression, 
                  out sCompName, out sSchemaName, out sTableName, out sColumnName
                  );
            }
            catch (Exception e)
            {
               continue; // unable to parse, retry
            }

            string sSchemaOrAliasName;

            // The parser's out values are remapped: one filled part is the column; two are table
            // then column; three are schema, table, column. Any other combination retries.
            if (sCompName == null && sSchemaName != null && sTableName == null)
            {
               // One component was specified; treat as column name.
               sSchemaOrAliasName = null;
               sTableName = null;
               sColumnName = sSchemaName;
            }
            else if (sCompName != null && sSchemaName != null && sTableName == null)
            {
               // Two components were specified; treat as table name and column name.
               sSchemaOrAliasName = null;
               sColumnName = sSchemaName;
               sTableName = sCompName;
            }
            else if (sCompName != null && sSchemaName != null && sTableName != null)
            {
               // Three components were specified; treat as schema name, table name,
               // and column name.
               sSchemaOrAliasName = sCompName;
               sColumnName = sTableName;
               sTableName = sSchemaName;
            }
            else
            {
               // unable to parse, retry
               continue; 
            }

            // Only look for named columns of this table
            if (sSchemaOrAliasName != null && 
               OracleUIVHelper.FormatIdentifier(sSchemaOrAliasName) != 
               OracleUIVHelper.FormatIdentifier((string)m_tdDocData.DataSet.Tables["General"].Rows[0]["Schema"])) 
            {
               // not our schema/alias name
               continue;   
            }

            // Like the schema check before it, a qualifier must match the General table's first
            // row once both sides pass through FormatIdentifier; a mismatch moves on to the next
            // attempt.
            if (sTableName != null && 
               OracleUIVHelper.FormatIdentifier(sTableName) != 
               OracleUIVHelper.FormatIdentifier((string)m_tdDocData.DataSet.Tables["General"].Rows[0]["Name"])) 
            {
               // not our table name
               continue;   
            }

            // resolve column name to id, if it exists
            DataRow[] ary = m_tdDocData.DataSet.Tables["Columns"].Select(
               String.Format("Name = '{0}'", sColumnName.Replace("'", "''")),
               "Order",
               DataViewRowState.CurrentRows);
            // The filter doubles single quotes so a name like O'BRIEN cannot break the expression.
            // Only current rows match, sorted by Order, and the first row's Id is returned.
            if (ary.Length != 0)
            {
               return (int)ary[0]["Id"];
            }
         }

         // unable to resolve to column id
         return -1;
      }

      /// <summary>
      /// Returns the same text as the simple-type lookup, which is null for user-defined types.
      /// </summary>
      private string GetOmoNameForType(DataBaseType dataType)
      {
         string sDisplayName = GetDisplayNameForSimpleType(dataType);
         return sDisplayName;
      }

      /// <summary>
      /// Maps built-in types and their synonyms to type names, with spaces in multi-word names;
      /// returns null for anything else.
      /// </summary>
      private string GetDisplayNameForSimpleType(DataBaseType dataType)
      {
         switch (dataType)
         {
            case DataBaseType.BFILE:
               return "BFILE";
            case DataBaseType.BINARY_FLOAT:
               return "BINARY_FLOAT";
            case DataBaseType.BINARY_DOUBLE:
               return "BINARY_DOUBLE";
            case DataBaseType.BLOB:
               return "BLOB";
            case DataBaseType.CHAR:
               return "CHAR";
            case DataBaseType.CLOB:
               return "CLOB";
            case DataBaseType.DATE:
               return "DATE";
            case DataBaseType.DECIMAL:
               return "DECIMAL";
            case DataBaseType.INTERVAL_DAY_TO_SECOND:
               return "INTERVAL DAY TO SECOND";
            case DataBaseType.INTERVAL_YEAR_TO_MONTH:
               return "INTERVAL YEAR TO MONTH";
            case DataBaseType.LONG:
               return "LONG";
            case DataBaseType.LONG_RAW:
               return "LONG RAW";
            case DataBaseType.NCHAR:
               return "NCHAR";
            case DataBaseType.NCLOB:
               return "NCLOB";
            case DataBaseType.NVARCHAR2:
               return "NVARCHAR2";
            case DataBaseType.NUMBER:
               return "NUMBER";
            case DataBaseType.RAW:
               return "RAW";
            case DataBaseType.ROWID:
               return "ROWID";
            case DataBaseType.TIMESTAMP:
               return "TIMESTAMP";
            case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
               return "TIMESTAMP WITH TIME ZONE";
            case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
               return "TIMESTAMP WITH LOCAL TIME ZONE";
            case DataBaseType.UROWID:
               return "UROWID";
            case DataBaseType.VARCHAR2:
               return "VARCHAR2";
            case DataBaseType.XMLTYPE:
               return "XMLTYPE";

            // Synonyms
            case DataBaseType.CHAR_VARYING:
               return "CHAR VARYING";
            case DataBaseType.CHARACTER:
               return "CHARACTER";
            case DataBaseType.CHARACTER_VARYING:
               return "CHARACTER VARYING";
            case DataBaseType.DOUBLE_PRECISION:
               return "DOUBLE PRECISION";
            case DataBaseType.FLOAT:
               return "FLOAT";
            case DataBaseType.INT:
               return "INT";
            case DataBaseType.INTEGER:
               return "INTEGER";
            case DataBaseType.NATIONAL_CHAR:
               return "NATIONAL CHAR";
            case DataBaseType.NATIONAL_CHAR_VARYING:
               return "NATIONAL CHAR VARYING";
            case DataBaseType.NATIONAL_CHARACTER:
               return "NATIONAL CHARACTER";
            case DataBaseType.NATIONAL_CHARACTER_VARYING:
               return "NATIONAL CHARACTER VARYING";
            case DataBaseType.NCHAR_VARYING:
               return "NCHAR VARYING";
            case DataBaseType.NUMERIC:
               return "NUMERIC";
            case DataBaseType.REAL:
               return "REAL";
            case DataBaseType.SMALLINT:
               return "SMALLINT";

            // The null return tells GetDisplayNameForType to try the user-defined type rules.
            default:
               // User defined type; fall through for more processing
               return null;
         }
      }

      private string GetDisplayNameForType(DataBaseType dataType, string udtName, string udtSchema)
      {
         // XMLTYPE is special-cased before the simple lookup because its name depends on the
         // connection.
         if (dataType == DataBaseType.XMLTYPE)
         {
            // Check for the database version
            UpdateDatabaseVersion();
            // The version is refreshed first, and only Ora11g connections get the
            // connection-dependent name; other versions fall through to plain XMLTYPE.
            if ((m_databaseVersion == DatabaseVersion.Ora11g) && (dataType == DataBaseType.XMLTYPE))
            {
               string xmlType = null;
               // The comparison with SYS is exact and case-sensitive; any other owner schema gets
               // SYS.XMLTYPE.
               if (m_tdDocData.ConnCtx.OwnerSchemaName == "SYS")
               {
                  xmlType = "XMLTYPE";
               }
               else
               {
                  xmlType = "SYS.XMLTYPE";
               }
               return xmlType;
            }
         }

         // Built-in types are resolved next; a non-null result ends the method.
         string sSimpleTypeName = GetDisplayNameForSimpleType(dataType);
         if (sSimpleTypeName != null)
            return sSimpleTypeName;

         // Else, user defined type
         switch (dataType)
         {
            case DataBaseType.USERDEFINEDTYPE:
            case DataBaseType.REF:
               // Object types and REF columns are formatted by the helper from the type's schema
               // and name plus the connection's owner schema.
               string sCurDbSchema =
                  m_tdDocData.ConnCtx.OwnerSchemaName;
               string sTypeName = 
                  OracleUIVHelper.FormatIdentifier(udtSchema, udtName, null, null, sCurDbSchema);

               switch (dataType)
               {
                  case DataBaseType.USERDEFINEDTYPE:
                     break;
                  case DataBaseType.REF:
                     break;
               }
               return sTypeName;

            // Pickler types and other types that can't be table columns.
            case DataBaseType.XMLTYPE:
            default:
               // Any type that is neither built in nor one of the two user-defined kinds gets the
               // unsupported caption.
               return OracleSVCRes.GetString(OracleRESStr.CaptionUnsupported);
         }
      }

      /// <summary>
      /// Builds the size suffix appended to a type name, with a leading space. Types not listed,
      /// such as DATE or CLOB, get an empty string.
      /// </summary>
      private string GetDisplaySizeForType(DataRowView drv, DataBaseType dataType)
      {
         string sSizeInString = string.Empty;

         int iPrecision = 0;
         int iScale = 0;
         switch (dataType)
         {
            case DataBaseType.INTERVAL_YEAR_TO_MONTH:
            case DataBaseType.FLOAT:
               // Get precision
               iPrecision = (int)drv["Precision"];
               // Example: FLOAT with precision 126 gives " (126)"; precision 0 gives no suffix.
               if (iPrecision > 0)
               {
                  sSizeInString = String.Format(" ({0})", iPrecision);
               }
               break;

            case DataBaseType.NUMBER:
            case DataBaseType.INTERVAL_DAY_TO_SECOND:
            case DataBaseType.NUMERIC:
            case DataBaseType.DECIMAL:
               // Get precision and scale
               iPrecision = (int)drv["Precision"];
               iScale = (int)drv["Scale"];
               // Both values are needed: NUMBER with precision 10 and scale 2 gives " (10,2)",
               // while precision 0 gives nothing, even with scale 0.
               if (iPrecision > 0 && iScale >= 0)
               {
                  sSizeInString =
                     String.Format(" ({0},{1})", iPrecision, iScale);
               }
               break;

            case DataBaseType.TIMESTAMP:
            case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
            case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
               //Get Scale
               iScale = (int)drv["Scale"];
               // Only the scale is shown for timestamps: scale 6 gives " (6)", scale 0 gives no
               // suffix.
               if (iScale > 0)
               {
                  sSizeInString = String.Format(" ({0})", iScale);
               }
               break;

            case DataBaseType.VARCHAR2:
            case DataBaseType.NVARCHAR2:
            case DataBaseType.CHAR:
            case DataBaseType.NCHAR:
            case DataBaseType.RAW:
            case DataBaseType.UROWID:
            case DataBaseType.CHAR_VARYING:
            case DataBaseType.CHARACTER:
            case DataBaseType.CHARACTER_VARYING:
            case DataBaseType.NATIONAL_CHAR:
            case DataBaseType.NATIONAL_CHAR_VARYING:
            case DataBaseType.NATIONAL_CHARACTER:
            case DataBaseType.NATIONAL_CHARACTER_VARYING:
            case DataBaseType.NCHAR_VARYING:
               // Get Length
               sSizeInString = String.Format(" ({0})", (int)drv["Length"]);
               break;
         }
         return sSizeInString;
      }

      /// <summary>
      /// Column-style convert handler: the value is replaced with its formatted identifier. If the
      /// cast or the helper throws, the exception is only logged and the value keeps its previous
      /// content.
      /// </summary>
      private void FormatIdentifier(object sender,
         OracleUIVDataGridColumnStyleConvertEventArgs args)
      {
         try
         {
            args.Value = OracleUIVHelper.FormatIdentifier((string)args.Value);
         }
         catch (Exception e)
         {
            OracleSVCDbg.WriteLine(e);
         }
      }

      /// <summary>
      /// Same conversion for WinForms binding ConvertEventArgs, with the same log-and-keep
      /// behaviour on failure.
      /// </summary>
      private void FormatIdentifier(object sender,
         ConvertEventArgs args)
      {
         try
         {
            args.Value = OracleUIVHelper.FormatIdentifier((string)args.Value);
         }
         catch (Exception e)
         {
            OracleSVCDbg.WriteLine(e);
         }
      }
   }
}
