/*
 * Runs a dialog that lets the user grant or revoke object privileges, system privileges and roles,
 * then turns the edits into SQL and executes it. UIMODE picks one of three panels: one grantee
 * over several objects, several grantees for system privileges or roles, or several grantees on
 * one object. Fetched state lives in original tables that have row-for-row working copies. Grid
 * clicks edit only the copies, and each edit is diffed into a changes table. GetStmtToExecute
 * builds statements from that table for Preview, Apply and OK. SetInitialState attaches the
 * selection handlers only at its end, and the Load handler performs the first fetch.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using CollectionBase = Oracle.Management.Omo.CollectionBase;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class implements Grant/Revoke privileges dialog functionalities
    /// </summary>
    public class OracleUIVPrivilegesDialog : OracleUIVDialogBase
    {
        /// <summary>
        /// Grant/Revoke operations enum
        /// </summary>
        enum GROperations { GRANT = 1, REVOKE = 2, GRANTWITHGRANTOPTION = 3, REVOKEWITHGRANTOPTION = 4, NONE = 0 };

        /// <summary>
        /// UI mode enum
        /// </summary>
        private enum UIMODEENUM
        {
            /// <summary>
            /// Object privileges for one user or role over one or more objects. This mode shows
            /// m_uimode1Panel and is the default whenever the object type is a database object type
            /// and the on-objects radio is checked.
            /// </summary>
            OBJPRIV_TO_SINGLE_USER_OR_ROLE = 1,
            /// <summary>
            /// System privileges or roles, depending on the object type text, for one or more users
            /// or roles. This mode shows m_uimode2panel, and the schema box and the two operation
            /// radios are disabled while it is active.
            /// </summary>
            SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE = 2,
            /// <summary>
            /// Object privileges for one or more users or roles on a single object. This mode shows
            /// m_uimode3Panel and is entered only when m_onObjectsRadioBtn becomes unchecked while
            /// a database object type is selected.
            /// </summary>
            OBJPRIV_TO_MULTIPLE_USER_OR_ROLE = 3
        }

        /// <summary>
        /// CheckBox state enum for Tag property of CheckBox
        /// </summary>
        private enum CheckBoxStateForTag
        {
            /// <summary>
            /// Stored in the cell Tag by the painting handler when the cell is read-only, or when
            /// no matching working row holds true for that column.
            /// </summary>
            UnChecked = -1,
            /// <summary>
            /// Stored when some but not all of the matching working rows hold true, for example
            /// when Grant is set on one selected object but not on another.
            /// </summary>
            Intermediate = 0,
            /// <summary>
            /// Stored when every matching working row holds true. Because the check starts true and
            /// is ANDed, it is also the state when the filter matches no rows at all.
            /// </summary>
            Checked = 1
        }

        #region Private Constants and Resource Strings

        // constants
        private const string PRIVILEGES_TABLE_NAME = "PRIVILEGESTABLE";                  // existing privileges information table name
        private const string GRANTEE_COLL = "GRANTEE";                                   // <COLUMNS> grantee
        private const string OWNERSCHEMANAME_COLL = "OWNERSCHEMANAME";                   // <COLUMNS> owner schema name
        private const string OBJECTNAME_COLL = "OBJECTNAME";                             // <COLUMNS> object name
        private const string PRIVILEGE_COLL = "PRIVILEGE";                               // <COLUMNS> privilege name
        /// <summary>
        /// This Boolean column appears in the original, working and grid tables. Code that reads it
        /// through ToString compares the result with the TRUE constant rather than casting.
        /// </summary>
        private const string GRANT_COLL = "GRANT";                                       // <COLUMNS> Grant/Revoke status
        private const string WITHGRANTOPTION_COLL = "WITHGRANTOPTION";                   // <COLUMNS> grant with/without grantoption status
        /// <summary>
        /// This Int32 column holds the value looked up in m_grantRevokeOperationsHash, which ranges
        /// from 1 to 4. It is not the integer value of the GROperations enum, and the two
        /// numberings differ for REVOKE and GRANTWITHGRANTOPTION.
        /// </summary>
        private const string GR_OPERATION_COLL = "GR_OPERATION";                         // <COLUMNS> Grant/Revoke operation status
        private const string GRIDVIEWDATASOURCE = "GRIDVIEWDS";                          // privilege grid view table name

        private const string SYSTEM_PRIVILEGES_TABLE = "SYSTEM_PRIVILEGES_TABLE";        // existing system privileges information table name
        private const string ROLE_ROLES_TABLE = "ROLE_ROLES_TABLE";                      // existing role privileges information table name
        private const string SYSTEM_ROLES_PRIVILEGES_CHANGE_TABLE = "SYSTEM_ROLES_PRIVILEGES_CHANGE_TABLE";  // table containing change information for system/roles privileges
        private const string OBJECT_PRIVILEGES_TABLE = "OBJECT_PRIVILEGES_TABLE";        // existing object privileges information table name
        private const string OBJECT_PRIVILEGES_CHANGE_TABLE = "OBJECT_PRIVILEGES_CHANGE_TABLE";  // table containing change information for object privileges

        /// <summary>
        /// GetStmtToExecute sets this flag on change rows it has already folded into a mode 1
        /// statement, so later rows of the same group yield nothing. The Preview SQL handler resets
        /// every flag to false after showing the statements.
        /// </summary>
        private const string INCLUDED_COLL = "INCLUDED";                                 // <COLUMNS> included in preview sql status

        /// <summary>
        /// This matches the output of bool.ToString(). Grid and paint code compare a DataRow
        /// value's string form with it to read the Boolean columns.
        /// </summary>
        private const string TRUE = "True";
        /// <summary>
        /// This string is placed quoted into a DataTable filter against the Boolean INCLUDED
        /// column. It selects the change rows that have not yet been used in a mode 1 statement.
        /// </summary>
        private const string FALSE = "False";
        /// <summary>
        /// This placeholder fills either part of the privileges group box caption when no object or
        /// no grantee is selected.
        /// </summary>
        private const string NO_OBJ_USER_ROLE_SELECTED = "<...>";                        // no object(s)/username/rolename is/are selected

        /// <summary>
        /// This header is written to the output pane once per ApplyChanges call, and only when
        /// there is at least one statement to run.
        /// </summary>
        private const string GROUTPUTSTR = "------------Grant/Revoke Privileges------------";


        #endregion Private Constants and Resource Strings

        #region Private Members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label m_objectTypeLbl;
        private System.Windows.Forms.ComboBox m_schemaCmbBx;
        private System.Windows.Forms.Label m_schemaLbl;
        private System.Windows.Forms.ComboBox m_objectTypeCmbBx;
        private System.Windows.Forms.Label m_uimode1ObjectLbl;
        private System.Windows.Forms.RadioButton m_uimode1roleRadioBtn;
        private System.Windows.Forms.RadioButton m_uimode1userRadioBtn;
        /// <summary>
        /// This is the multi-select object list of mode 1. Its SelectedItems feed GetORExpression
        /// in every mode 1 filter, so each grid row stands for all of the selected objects
        /// together.
        /// </summary>
        private System.Windows.Forms.ListBox m_uimode1ObjectNamesListBox;
        private System.Windows.Forms.Panel m_uimode1Panel;
        private System.Windows.Forms.GroupBox m_uimode1userRoleGrpBx;
        /// <summary>
        /// This box holds the single grantee of mode 1. When users are listed, the name equal to
        /// the connection's owner schema is left out.
        /// </summary>
        private System.Windows.Forms.ComboBox m_uimode1userRoleCmbBox;
        private System.Windows.Forms.Button m_applyBtn;
        private System.Windows.Forms.Button m_okBtn;
        private System.Windows.Forms.Button m_cancelBtn;
        private System.Windows.Forms.Button m_previewSqlBtn;
        private System.Windows.Forms.GroupBox m_privilegesGrpBx;
        private System.Windows.Forms.Button m_helpBtn;
        private System.Windows.Forms.Label m_uimode3objectNameLbl;
        /// <summary>
        /// This box holds the single target object of mode 3. Its text becomes the object part of
        /// every mode 3 filter and of the SQL object reference.
        /// </summary>
        private System.Windows.Forms.ComboBox m_uimode3ObjectNamesCmbBox;
        /// <summary>
        /// The grid is bound to m_privivilegesGridDS. Code addresses its three columns by index: 0
        /// is the name, 1 is grant, and 2 is the grant option or admin option.
        /// </summary>
        private System.Windows.Forms.DataGridView m_privsGridView;
        private System.Windows.Forms.RadioButton m_onUsersRoleRadioBtn;
        private System.Windows.Forms.RadioButton m_onObjectsRadioBtn;
        private System.Windows.Forms.Panel m_uimode3Panel;
        private System.Windows.Forms.GroupBox m_uimode3UserRoleGrpBx;
        private System.Windows.Forms.RadioButton m_uimode3UserRadioBtn;
        private System.Windows.Forms.RadioButton m_uimode3roleRadioBtn;
        /// <summary>
        /// This is the multi-select grantee list of mode 3. The connection's owner schema is left
        /// out when users are listed.
        /// </summary>
        private System.Windows.Forms.ListBox m_uimode3UserRoleListBox;
        private System.Windows.Forms.Panel m_uimode2panel;
        private System.Windows.Forms.GroupBox m_uimode2UserRoleGroupBox;
        /// <summary>
        /// This is the multi-select grantee list of mode 2. Unlike the lists of modes 1 and 3, it
        /// includes every user returned, the owner schema too.
        /// </summary>
        private System.Windows.Forms.ListBox m_uimode2UserRoleListBox;
        private System.Windows.Forms.RadioButton m_uimode2userRadioBtn;
        private System.Windows.Forms.RadioButton m_uimode2roleRadioBtn;
        private System.Windows.Forms.Label m_operationLbl;

        /// <summary>
        /// This object supplies object lookups, user and role collections, the granted privileges,
        /// the system privilege catalogue and the connection context that every fetch goes through.
        /// </summary>
        private OracleUILPrivilegesDialog m_uilPrivilegesDialog;
        /// <summary>
        /// This is the object the dialog was opened on. SetInitialState uses its name and owner
        /// schema to choose the first selection.
        /// </summary>
        private OmoObject m_omoObject;

        /// <summary>
        /// This holds the node level passed to SetInitialState, stored as given.
        /// </summary>
        private OracleUILPrivilegesDialog.NodeType m_launchedFromNodeType;

        /// <summary>
        /// This is the current UI mode. Every refresh, grid, paint, change-tracking and SQL routine
        /// switches on it to choose its controls and tables, so it must be set before those
        /// routines run.
        /// </summary>
        private UIMODEENUM UIMODE = UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE;
        /// <summary>
        /// This flag stays true until the Load handler finishes. While it is set, UpdateDataTables
        /// suppresses GetOmoObject's own warning and shows its category-level warning instead.
        /// </summary>
        private bool m_bIsFormLoading = true;

        /// <summary>
        /// The keys are GROperations values. NONE has no entry, so looking it up yields null; the
        /// change code only looks up operations other than NONE.
        /// </summary>
        private Hashtable m_grantRevokeOperationsHash;                                    // hashtable holding the grant revoke status value to be used in divert columns

        /// <summary>
        /// These four images are drawn by CellPainting in place of the normal checkbox glyph. Which
        /// one is drawn depends on the combined state of the matching working rows.
        /// </summary>
        private Bitmap m_selectedBmp;
        private Bitmap m_notSelectedBmp;
        private Bitmap m_appliesToSomeBmp;
        private Bitmap m_disabledNotSelectedBmp;
        /// <summary>
        /// The field is static, so every dialog instance shares the generator most recently created
        /// by a constructor.
        /// </summary>
        private static GrantRevokeSQLGenerator m_sqlGenerator = null;                    // underlying sql generator object for grant or revoke statements

        // Data Table Variables
        private DataTable m_privivilegesGridDS;                            // datasource table for privilege data grid
        /// <summary>
        /// This becomes grid column 0. It is set to read-only below, which keeps the name cells out
        /// of editing and drives the grey-row painting.
        /// </summary>
        private DataColumn m_privilegeName;                                // <COLUMNS>
        /// <summary>
        /// This becomes grid column 1. It holds the AND of the GRANT values over every working row
        /// that the grid row stands for.
        /// </summary>
        private DataColumn m_privilegeGrantStatus;                         // <COLUMNS>
        /// <summary>
        /// This becomes grid column 2. It holds the AND of the grant-option or admin-option values
        /// over the same working rows as column 1.
        /// </summary>
        private DataColumn m_privilegeWithGrantStatus;                     // <COLUMNS>

        /// <summary>
        /// This table holds the system privilege state as fetched from the database. Grid clicks
        /// never change it, so it is the baseline that UpdateChangesDataTbls compares the working
        /// copy against.
        /// </summary>
        private DataTable sysPrivsDtbl;                                    // table to hold existing system privileges information
        private DataColumn sysGranteeColl;                                 // returns type always as string
        private DataColumn sysPrivilegeNameColl;                           // returns type always as string
        private DataColumn sysGrantColl;                                   // returns type always as boolean
        private DataColumn sysWithGrantColl;                               // returns type always as boolean
        /// <summary>
        /// The keys are grantees whose system privileges are already in sysPrivsDtbl, and the
        /// values are empty strings. A present key blocks refetching, and Apply removes it so the
        /// next refresh reloads from the database.
        /// </summary>
        private Hashtable sysFetchedPrivsList;

        /// <summary>
        /// This table holds the roles granted to each grantee as fetched. The role name is stored
        /// in the PRIVILEGE column, so the shared filters and grid code work unchanged for roles.
        /// </summary>
        private DataTable roleRolesDtbl;                                   // table to hold existing role to roles privileges information
        private DataColumn roleGranteeColl;                                // returns type always as string
        private DataColumn roleRoleNameColl;                               // returns type always as string
        private DataColumn roleGrantColl;                                  // returns type always as boolean
        private DataColumn roleWithGrantColl;                              // returns type always as boolean
        /// <summary>
        /// The keys are grantees whose roles are already loaded into roleRolesDtbl. It is handled
        /// the same way as sysFetchedPrivsList, but for the role tables.
        /// </summary>
        private Hashtable roleFetchedRolesList;

        /// <summary>
        /// This table holds the pending mode 2 changes, at most one row per grantee and privilege.
        /// A row exists only while the working state differs from the original.
        /// </summary>
        private DataTable sysOrRolesChangesDtbl;                           // table to log changes for system or roles privileges
        private DataColumn sysOrRolesChangesGranteeColl;                   // returns type always as string
        private DataColumn sysOrRolesPrivilegeColl;                        // returns type always as string
        private DataColumn sysOrRolesChangesGROperationsColl;              // returns type always as int
        private DataColumn sysOrRolesChangesIsIncludedColl;                // returns type always as boolean

        /// <summary>
        /// This table holds the object privilege state as fetched. Its key is grantee, schema,
        /// object and privilege, and it is shared by modes 1 and 3.
        /// </summary>
        private DataTable objectPrivsDtbl;                                 // tabe to hold existing object privileges information
        private DataColumn objectGranteeColl;                              // returns type always as string
        private DataColumn objectOwnerSchemaNameColl;                      // returns type always as string
        private DataColumn objectObjNameColl;                              // returns type always as string
        private DataColumn objectPrivilegeNameColl;                        // returns type always as string
        private DataColumn objectGrantColl;                                // returns type always as boolean
        private DataColumn objectWithGrantColl;                            // returns type always as boolean
        /// <summary>
        /// Each grantee maps to an ArrayList of quoted schema.object strings already loaded into
        /// objectPrivsDtbl, so a pair is fetched only once until Apply clears the grantee.
        /// </summary>
        private Hashtable objectFetchedPrivsList;

        /// <summary>
        /// This table holds the pending changes of modes 1 and 3. Most selection handlers clear it,
        /// which drops unapplied edits.
        /// </summary>
        private DataTable objectChangesDtbl;                               // tabe to log changes for object privileges
        private DataColumn objectChangesSchemaNameColl;                    // returns type always as string
        private DataColumn objectChangesObjectNameColl;                    // returns type always as string
        private DataColumn objectChangesGranteeColl;                       // returns type always as string
        private DataColumn objectChangesPrivilegeColl;                     // returns type always as string
        private DataColumn objectChangesGROperationsColl;                  // returns type always as int
        private DataColumn objectChangesIsIncludedColl;                    // returns type always as boolean

        /// <summary>
        /// The three working tables are edited by grid clicks. Selection handlers replace them with
        /// fresh copies of the originals, which throws away any unapplied edits but keeps the
        /// fetched rows.
        /// </summary>
        private DataTable w_sysPrivsDtbl;                                  // working table to hold grantee, privilege_name, grant, and withgrant options
                                                                           // for system privileges
        private DataTable w_roleRolesDtbl;                                 // working table to hold grantee, rolename, grant, and withgrant options
                                                                           // for role privileges
        private DataTable w_objectPrivsDtbl;                               // working table to hold grantee, owner_schema_name, object_name, privilege_name,
                                                                           // grant, and withgrant options for object privileges

        private string m_typeTable;                                        // object type string constants
        private string m_typeView;
        private string m_typeProcedure;
        private string m_typeFunction;
        private string m_typePackage;
        private string m_typeSequence;
        private string m_typeUserDefinedType;
        private string m_typeSynonym;
        /// <summary>
        /// When m_objectTypeCmbBx.Text exactly equals this string or m_typeRole, the dialog
        /// switches to mode 2.
        /// </summary>
        private string m_typeSystemPrivilege;
        private string m_typeRole;

        private string m_withGrantOptionLbl;
        private string m_withAdminOptionLbl;
        private string m_privilegesLbl;
        private string m_rolesLbl;
        private string m_grantLbl;

        /// <summary>
        /// This format string takes two arguments, the object part and the grantee part, and builds
        /// the group box caption in modes 1 and 3.
        /// </summary>
        private string OBJPRIVTEXT;
        /// <summary>
        /// This format string takes one argument, the grantee part, and builds the mode 2 caption
        /// when the type is system privileges.
        /// </summary>
        private string SYSPRIVITEXT;
        private string ROLESTEXT;

        /// <summary>
        /// These three texts replace a single name in a caption whenever more than one item is
        /// selected in the relevant list.
        /// </summary>
        private string SELECTEDOBJECTS;
        private string SELECTEDUSERS;
        private string SELECTEDROLES;

        private string m_typeQueue;                                        // object type string constants
        private string m_typeQueueTable;

        #endregion Private Members

        #region Dialog Constructor

        /// <summary>
        /// Dialog Constructor
        /// </summary>
        /// <param name="uilPrivilegesDialog">OracleUILPrivilegesDialog</param>
        /// <param name="omoobject">OmoObject</param>
        public OracleUIVPrivilegesDialog(OracleUILPrivilegesDialog uilPrivilegesDialog, OmoObject omoobject)
        {
            // The constructor only stores references and builds state. Selecting items and
            // fetching privileges happen later, in SetInitialState and in the Load handler.
            m_uilPrivilegesDialog = uilPrivilegesDialog;
            m_omoObject = omoobject;

            // This call must come before InitializeFromResourceFile, which overwrites the
            // controls' designer texts and refills the object type list.
            InitializeComponent();

            InitializeFromResourceFile();

            // This builds the empty original, working and changes tables together with their
            // primary keys, and the operation code map, before any fetch runs.
            InitializeDataTables();

            // This replaces the static generator that all instances share.
            m_sqlGenerator = new GrantRevokeSQLGenerator();

            // register common tool tip controls
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not on the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dialog Constructor

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_uimode1ObjectNamesListBox = new System.Windows.Forms.ListBox();
            this.m_uimode1roleRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_uimode1userRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_schemaCmbBx = new System.Windows.Forms.ComboBox();
            this.m_schemaLbl = new System.Windows.Forms.Label();
            this.m_objectTypeCmbBx = new System.Windows.Forms.ComboBox();
            this.m_objectTypeLbl = new System.Windows.Forms.Label();
            this.m_applyBtn = new System.Windows.Forms.Button();
            this.m_okBtn = new System.Windows.Forms.Button();
            this.m_cancelBtn = new System.Windows.Forms.Button();
            this.m_previewSqlBtn = new System.Windows.Forms.Button();
            this.m_privilegesGrpBx = new System.Windows.Forms.GroupBox();
            this.m_privsGridView = new System.Windows.Forms.DataGridView();
            this.m_helpBtn = new System.Windows.Forms.Button();
            this.m_uimode3objectNameLbl = new System.Windows.Forms.Label();
            this.m_uimode3ObjectNamesCmbBox = new System.Windows.Forms.ComboBox();
            this.m_onUsersRoleRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_onObjectsRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_uimode1Panel = new System.Windows.Forms.Panel();
            this.m_uimode1userRoleGrpBx = new System.Windows.Forms.GroupBox();
            this.m_uimode1userRoleCmbBox = new System.Windows.Forms.ComboBox();
            this.m_uimode1ObjectLbl = new System.Windows.Forms.Label();
            this.m_uimode3Panel = new System.Windows.Forms.Panel();
            this.m_uimode3UserRoleGrpBx = new System.Windows.Forms.GroupBox();
            this.m_uimode3UserRoleListBox = new System.Windows.Forms.ListBox();
            this.m_uimode3UserRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_uimode3roleRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_uimode2panel = new System.Windows.Forms.Panel();
            this.m_uimode2UserRoleGroupBox = new System.Windows.Forms.GroupBox();
            this.m_uimode2UserRoleListBox = new System.Windows.Forms.ListBox();
            this.m_uimode2userRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_uimode2roleRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_operationLbl = new System.Windows.Forms.Label();
            this.m_privilegesGrpBx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_privsGridView)).BeginInit();
            this.m_uimode1Panel.SuspendLayout();
            this.m_uimode1userRoleGrpBx.SuspendLayout();
            this.m_uimode3Panel.SuspendLayout();
            this.m_uimode3UserRoleGrpBx.SuspendLayout();
            this.m_uimode2panel.SuspendLayout();
            this.m_uimode2UserRoleGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_uimode1ObjectNamesListBox
            // 
            this.m_uimode1ObjectNamesListBox.FormattingEnabled = true;
            this.m_uimode1ObjectNamesListBox.Location = new System.Drawing.Point(9, 25);
            this.m_uimode1ObjectNamesListBox.Name = "m_uimode1ObjectNamesListBox";
            this.m_uimode1ObjectNamesListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_uimode1ObjectNamesListBox.Size = new System.Drawing.Size(519, 82);
            this.m_uimode1ObjectNamesListBox.Sorted = true;
            this.m_uimode1ObjectNamesListBox.TabIndex = 1;
            // 
            // m_uimode1roleRadioBtn
            // 
            this.m_uimode1roleRadioBtn.AutoSize = true;
            this.m_uimode1roleRadioBtn.Location = new System.Drawing.Point(371, 9);
            this.m_uimode1roleRadioBtn.Name = "m_uimode1roleRadioBtn";
            this.m_uimode1roleRadioBtn.Size = new System.Drawing.Size(46, 17);
            this.m_uimode1roleRadioBtn.TabIndex = 1;
            this.m_uimode1roleRadioBtn.Text = "Role";
            this.m_uimode1roleRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_uimode1userRadioBtn
            // 
            this.m_uimode1userRadioBtn.AutoSize = true;
            this.m_uimode1userRadioBtn.Checked = true;
            this.m_uimode1userRadioBtn.Location = new System.Drawing.Point(95, 9);
            this.m_uimode1userRadioBtn.Name = "m_uimode1userRadioBtn";
            this.m_uimode1userRadioBtn.Size = new System.Drawing.Size(47, 17);
            this.m_uimode1userRadioBtn.TabIndex = 0;
            this.m_uimode1userRadioBtn.TabStop = true;
            this.m_uimode1userRadioBtn.Text = "User";
            this.m_uimode1userRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_schemaCmbBx
            // 
            this.m_schemaCmbBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_schemaCmbBx.FormattingEnabled = true;
            this.m_schemaCmbBx.Location = new System.Drawing.Point(110, 36);
            this.m_schemaCmbBx.Name = "m_schemaCmbBx";
            this.m_schemaCmbBx.Size = new System.Drawing.Size(323, 21);
            this.m_schemaCmbBx.Sorted = true;
            this.m_schemaCmbBx.TabIndex = 4;
            // 
            // m_schemaLbl
            // 
            this.m_schemaLbl.AutoSize = true;
            this.m_schemaLbl.Location = new System.Drawing.Point(12, 41);
            this.m_schemaLbl.Name = "m_schemaLbl";
            this.m_schemaLbl.Size = new System.Drawing.Size(48, 13);
            this.m_schemaLbl.TabIndex = 3;
            this.m_schemaLbl.Text = "Schema:";
            // 
            // m_objectTypeCmbBx
            // 
            this.m_objectTypeCmbBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_objectTypeCmbBx.FormattingEnabled = true;
            this.m_objectTypeCmbBx.Items.AddRange(new object[] {
            "Table",
            "View",
            "Procedure",
            "Function",
            "Package",
            "Sequence",
            "User-Defined Type",
            "Synonym",
            "System Privileges",
            "Role",
            "Queue",
            "Queue Table"});
            this.m_objectTypeCmbBx.Location = new System.Drawing.Point(110, 9);
            this.m_objectTypeCmbBx.Name = "m_objectTypeCmbBx";
            this.m_objectTypeCmbBx.Size = new System.Drawing.Size(323, 21);
            this.m_objectTypeCmbBx.TabIndex = 2;
            // 
            // m_objectTypeLbl
            // 
            this.m_objectTypeLbl.AutoSize = true;
            this.m_objectTypeLbl.Location = new System.Drawing.Point(12, 13);
            this.m_objectTypeLbl.Name = "m_objectTypeLbl";
            this.m_objectTypeLbl.Size = new System.Drawing.Size(70, 13);
            this.m_objectTypeLbl.TabIndex = 1;
            this.m_objectTypeLbl.Text = "Object Type:";
            // 
            // m_applyBtn
            // 
            this.m_applyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_applyBtn.Location = new System.Drawing.Point(392, 528);
            this.m_applyBtn.Name = "m_applyBtn";
            this.m_applyBtn.Size = new System.Drawing.Size(66, 25);
            this.m_applyBtn.TabIndex = 14;
            this.m_applyBtn.Text = "Apply";
            this.m_applyBtn.UseVisualStyleBackColor = true;
            this.m_applyBtn.Click += new System.EventHandler(this.applyBtn_Click);
            // 
            // m_okBtn
            // 
            this.m_okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okBtn.Location = new System.Drawing.Point(248, 528);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(66, 25);
            this.m_okBtn.TabIndex = 12;
            this.m_okBtn.Text = "Ok";
            this.m_okBtn.UseVisualStyleBackColor = true;
            this.m_okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // m_cancelBtn
            // 
            this.m_cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelBtn.Location = new System.Drawing.Point(320, 528);
            this.m_cancelBtn.Name = "m_cancelBtn";
            this.m_cancelBtn.Size = new System.Drawing.Size(66, 25);
            this.m_cancelBtn.TabIndex = 13;
            this.m_cancelBtn.Text = "Cancel";
            this.m_cancelBtn.UseVisualStyleBackColor = true;
            // 
            // m_previewSqlBtn
            // 
            this.m_previewSqlBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_previewSqlBtn.Location = new System.Drawing.Point(12, 528);
            this.m_previewSqlBtn.Name = "m_previewSqlBtn";
            this.m_previewSqlBtn.Size = new System.Drawing.Size(108, 25);
            this.m_previewSqlBtn.TabIndex = 11;
            this.m_previewSqlBtn.Text = "Preview SQL";
            this.m_previewSqlBtn.UseVisualStyleBackColor = true;
            this.m_previewSqlBtn.Click += new System.EventHandler(this.m_previewSqlBtn_Click);
            // 
            // m_privilegesGrpBx
            // 
            this.m_privilegesGrpBx.Controls.Add(this.m_privsGridView);
            this.m_privilegesGrpBx.Location = new System.Drawing.Point(12, 330);
            this.m_privilegesGrpBx.Name = "m_privilegesGrpBx";
            this.m_privilegesGrpBx.Size = new System.Drawing.Size(519, 190);
            this.m_privilegesGrpBx.TabIndex = 10;
            this.m_privilegesGrpBx.TabStop = false;
            this.m_privilegesGrpBx.Text = "Privileges on <...>";
            // 
            // m_privsGridView
            // 
            this.m_privsGridView.AllowUserToAddRows = false;
            this.m_privsGridView.AllowUserToDeleteRows = false;
            this.m_privsGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_privsGridView.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_privsGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_privsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_privsGridView.Location = new System.Drawing.Point(10, 19);
            this.m_privsGridView.MultiSelect = false;
            this.m_privsGridView.Name = "m_privsGridView";
            this.m_privsGridView.RowHeadersVisible = false;
            this.m_privsGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_privsGridView.Size = new System.Drawing.Size(500, 159);
            this.m_privsGridView.TabIndex = 0;
            this.m_privsGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.m_privsGridView_CellPainting);
            this.m_privsGridView.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.m_privsGridView_ColumnAdded);
            this.m_privsGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_privsGridView_CellContentClick);
            // 
            // m_helpBtn
            // 
            this.m_helpBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_helpBtn.Location = new System.Drawing.Point(465, 528);
            this.m_helpBtn.Name = "m_helpBtn";
            this.m_helpBtn.Size = new System.Drawing.Size(66, 25);
            this.m_helpBtn.TabIndex = 15;
            this.m_helpBtn.Text = "Help";
            this.m_helpBtn.UseVisualStyleBackColor = true;
            this.m_helpBtn.Click += new System.EventHandler(this.m_helpBtn_Click);
            // 
            // m_uimode3objectNameLbl
            // 
            this.m_uimode3objectNameLbl.AutoSize = true;
            this.m_uimode3objectNameLbl.Location = new System.Drawing.Point(9, 13);
            this.m_uimode3objectNameLbl.Name = "m_uimode3objectNameLbl";
            this.m_uimode3objectNameLbl.Size = new System.Drawing.Size(73, 13);
            this.m_uimode3objectNameLbl.TabIndex = 0;
            this.m_uimode3objectNameLbl.Text = "Object Name:";
            // 
            // m_uimode3ObjectNamesCmbBox
            // 
            this.m_uimode3ObjectNamesCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_uimode3ObjectNamesCmbBox.FormattingEnabled = true;
            this.m_uimode3ObjectNamesCmbBox.Location = new System.Drawing.Point(107, 10);
            this.m_uimode3ObjectNamesCmbBox.Name = "m_uimode3ObjectNamesCmbBox";
            this.m_uimode3ObjectNamesCmbBox.Size = new System.Drawing.Size(323, 21);
            this.m_uimode3ObjectNamesCmbBox.Sorted = true;
            this.m_uimode3ObjectNamesCmbBox.TabIndex = 1;
            // 
            // m_onUsersRoleRadioBtn
            // 
            this.m_onUsersRoleRadioBtn.AutoSize = true;
            this.m_onUsersRoleRadioBtn.Location = new System.Drawing.Point(25, 109);
            this.m_onUsersRoleRadioBtn.Name = "m_onUsersRoleRadioBtn";
            this.m_onUsersRoleRadioBtn.Size = new System.Drawing.Size(391, 17);
            this.m_onUsersRoleRadioBtn.TabIndex = 7;
            this.m_onUsersRoleRadioBtn.Text = "Grant/Revoke privileges to one or more user(s)/role(s) on a database object";
            this.m_onUsersRoleRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_onObjectsRadioBtn
            // 
            this.m_onObjectsRadioBtn.AutoSize = true;
            this.m_onObjectsRadioBtn.Checked = true;
            this.m_onObjectsRadioBtn.Location = new System.Drawing.Point(25, 86);
            this.m_onObjectsRadioBtn.Name = "m_onObjectsRadioBtn";
            this.m_onObjectsRadioBtn.Size = new System.Drawing.Size(378, 17);
            this.m_onObjectsRadioBtn.TabIndex = 6;
            this.m_onObjectsRadioBtn.TabStop = true;
            this.m_onObjectsRadioBtn.Text = "Grant/Revoke privileges to a user/role on one or more database object(s)";
            this.m_onObjectsRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_uimode1Panel
            // 
            this.m_uimode1Panel.Controls.Add(this.m_uimode1userRoleGrpBx);
            this.m_uimode1Panel.Controls.Add(this.m_uimode1ObjectNamesListBox);
            this.m_uimode1Panel.Controls.Add(this.m_uimode1ObjectLbl);
            this.m_uimode1Panel.Location = new System.Drawing.Point(3, 132);
            this.m_uimode1Panel.Name = "m_uimode1Panel";
            this.m_uimode1Panel.Size = new System.Drawing.Size(537, 197);
            this.m_uimode1Panel.TabIndex = 9;
            // 
            // m_uimode1userRoleGrpBx
            // 
            this.m_uimode1userRoleGrpBx.Controls.Add(this.m_uimode1userRoleCmbBox);
            this.m_uimode1userRoleGrpBx.Controls.Add(this.m_uimode1userRadioBtn);
            this.m_uimode1userRoleGrpBx.Controls.Add(this.m_uimode1roleRadioBtn);
            this.m_uimode1userRoleGrpBx.Location = new System.Drawing.Point(9, 122);
            this.m_uimode1userRoleGrpBx.Name = "m_uimode1userRoleGrpBx";
            this.m_uimode1userRoleGrpBx.Size = new System.Drawing.Size(519, 62);
            this.m_uimode1userRoleGrpBx.TabIndex = 2;
            this.m_uimode1userRoleGrpBx.TabStop = false;
            this.m_uimode1userRoleGrpBx.Text = "User/Role";
            // 
            // m_uimode1userRoleCmbBox
            // 
            this.m_uimode1userRoleCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_uimode1userRoleCmbBox.FormattingEnabled = true;
            this.m_uimode1userRoleCmbBox.Location = new System.Drawing.Point(95, 32);
            this.m_uimode1userRoleCmbBox.Name = "m_uimode1userRoleCmbBox";
            this.m_uimode1userRoleCmbBox.Size = new System.Drawing.Size(323, 21);
            this.m_uimode1userRoleCmbBox.Sorted = true;
            this.m_uimode1userRoleCmbBox.TabIndex = 2;
            // 
            // m_uimode1ObjectLbl
            // 
            this.m_uimode1ObjectLbl.AutoSize = true;
            this.m_uimode1ObjectLbl.Location = new System.Drawing.Point(6, 9);
            this.m_uimode1ObjectLbl.Name = "m_uimode1ObjectLbl";
            this.m_uimode1ObjectLbl.Size = new System.Drawing.Size(82, 13);
            this.m_uimode1ObjectLbl.TabIndex = 0;
            this.m_uimode1ObjectLbl.Text = "Object Name(s)";
            // 
            // m_uimode3Panel
            // 
            this.m_uimode3Panel.Controls.Add(this.m_uimode3ObjectNamesCmbBox);
            this.m_uimode3Panel.Controls.Add(this.m_uimode3objectNameLbl);
            this.m_uimode3Panel.Controls.Add(this.m_uimode3UserRoleGrpBx);
            this.m_uimode3Panel.Location = new System.Drawing.Point(3, 132);
            this.m_uimode3Panel.Name = "m_uimode3Panel";
            this.m_uimode3Panel.Size = new System.Drawing.Size(537, 191);
            this.m_uimode3Panel.TabIndex = 9;
            this.m_uimode3Panel.Visible = false;
            // 
            // m_uimode3UserRoleGrpBx
            // 
            this.m_uimode3UserRoleGrpBx.Controls.Add(this.m_uimode3UserRoleListBox);
            this.m_uimode3UserRoleGrpBx.Controls.Add(this.m_uimode3UserRadioBtn);
            this.m_uimode3UserRoleGrpBx.Controls.Add(this.m_uimode3roleRadioBtn);
            this.m_uimode3UserRoleGrpBx.Location = new System.Drawing.Point(9, 45);
            this.m_uimode3UserRoleGrpBx.Name = "m_uimode3UserRoleGrpBx";
            this.m_uimode3UserRoleGrpBx.Size = new System.Drawing.Size(519, 146);
            this.m_uimode3UserRoleGrpBx.TabIndex = 2;
            this.m_uimode3UserRoleGrpBx.TabStop = false;
            this.m_uimode3UserRoleGrpBx.Text = "User/Role";
            // 
            // m_uimode3UserRoleListBox
            // 
            this.m_uimode3UserRoleListBox.FormattingEnabled = true;
            this.m_uimode3UserRoleListBox.Location = new System.Drawing.Point(6, 32);
            this.m_uimode3UserRoleListBox.Name = "m_uimode3UserRoleListBox";
            this.m_uimode3UserRoleListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_uimode3UserRoleListBox.Size = new System.Drawing.Size(504, 95);
            this.m_uimode3UserRoleListBox.Sorted = true;
            this.m_uimode3UserRoleListBox.TabIndex = 2;
            // 
            // m_uimode3UserRadioBtn
            // 
            this.m_uimode3UserRadioBtn.AutoSize = true;
            this.m_uimode3UserRadioBtn.Checked = true;
            this.m_uimode3UserRadioBtn.Location = new System.Drawing.Point(95, 9);
            this.m_uimode3UserRadioBtn.Name = "m_uimode3UserRadioBtn";
            this.m_uimode3UserRadioBtn.Size = new System.Drawing.Size(47, 17);
            this.m_uimode3UserRadioBtn.TabIndex = 0;
            this.m_uimode3UserRadioBtn.TabStop = true;
            this.m_uimode3UserRadioBtn.Text = "User";
            this.m_uimode3UserRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_uimode3roleRadioBtn
            // 
            this.m_uimode3roleRadioBtn.AutoSize = true;
            this.m_uimode3roleRadioBtn.Location = new System.Drawing.Point(371, 9);
            this.m_uimode3roleRadioBtn.Name = "m_uimode3roleRadioBtn";
            this.m_uimode3roleRadioBtn.Size = new System.Drawing.Size(46, 17);
            this.m_uimode3roleRadioBtn.TabIndex = 1;
            this.m_uimode3roleRadioBtn.Text = "Role";
            this.m_uimode3roleRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_uimode2panel
            // 
            this.m_uimode2panel.Controls.Add(this.m_uimode2UserRoleGroupBox);
            this.m_uimode2panel.Location = new System.Drawing.Point(3, 132);
            this.m_uimode2panel.Name = "m_uimode2panel";
            this.m_uimode2panel.Size = new System.Drawing.Size(537, 191);
            this.m_uimode2panel.TabIndex = 9;
            this.m_uimode2panel.Visible = false;
            // 
            // m_uimode2UserRoleGroupBox
            // 
            this.m_uimode2UserRoleGroupBox.Controls.Add(this.m_uimode2UserRoleListBox);
            this.m_uimode2UserRoleGroupBox.Controls.Add(this.m_uimode2userRadioBtn);
            this.m_uimode2UserRoleGroupBox.Controls.Add(this.m_uimode2roleRadioBtn);
            this.m_uimode2UserRoleGroupBox.Location = new System.Drawing.Point(9, 0);
            this.m_uimode2UserRoleGroupBox.Name = "m_uimode2UserRoleGroupBox";
            this.m_uimode2UserRoleGroupBox.Size = new System.Drawing.Size(519, 191);
            this.m_uimode2UserRoleGroupBox.TabIndex = 0;
            this.m_uimode2UserRoleGroupBox.TabStop = false;
            this.m_uimode2UserRoleGroupBox.Text = "User/Role";
            // 
            // m_uimode2UserRoleListBox
            // 
            this.m_uimode2UserRoleListBox.FormattingEnabled = true;
            this.m_uimode2UserRoleListBox.Location = new System.Drawing.Point(10, 32);
            this.m_uimode2UserRoleListBox.Name = "m_uimode2UserRoleListBox";
            this.m_uimode2UserRoleListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_uimode2UserRoleListBox.Size = new System.Drawing.Size(500, 147);
            this.m_uimode2UserRoleListBox.Sorted = true;
            this.m_uimode2UserRoleListBox.TabIndex = 2;
            // 
            // m_uimode2userRadioBtn
            // 
            this.m_uimode2userRadioBtn.AutoSize = true;
            this.m_uimode2userRadioBtn.Checked = true;
            this.m_uimode2userRadioBtn.Location = new System.Drawing.Point(95, 9);
            this.m_uimode2userRadioBtn.Name = "m_uimode2userRadioBtn";
            this.m_uimode2userRadioBtn.Size = new System.Drawing.Size(47, 17);
            this.m_uimode2userRadioBtn.TabIndex = 0;
            this.m_uimode2userRadioBtn.TabStop = true;
            this.m_uimode2userRadioBtn.Text = "User";
            this.m_uimode2userRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_uimode2roleRadioBtn
            // 
            this.m_uimode2roleRadioBtn.AutoSize = true;
            this.m_uimode2roleRadioBtn.Location = new System.Drawing.Point(371, 9);
            this.m_uimode2roleRadioBtn.Name = "m_uimode2roleRadioBtn";
            this.m_uimode2roleRadioBtn.Size = new System.Drawing.Size(46, 17);
            this.m_uimode2roleRadioBtn.TabIndex = 1;
            this.m_uimode2roleRadioBtn.Text = "Role";
            this.m_uimode2roleRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_operationLbl
            // 
            this.m_operationLbl.AutoSize = true;
            this.m_operationLbl.Location = new System.Drawing.Point(12, 70);
            this.m_operationLbl.Name = "m_operationLbl";
            this.m_operationLbl.Size = new System.Drawing.Size(171, 13);
            this.m_operationLbl.TabIndex = 5;
            this.m_operationLbl.Text = "Please select one of the following:";
            // 
            // OracleUIVPrivilegesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelBtn;
            this.ClientSize = new System.Drawing.Size(539, 565);
            this.Controls.Add(this.m_operationLbl);
            this.Controls.Add(this.m_privilegesGrpBx);
            this.Controls.Add(this.m_onUsersRoleRadioBtn);
            this.Controls.Add(this.m_uimode2panel);
            this.Controls.Add(this.m_onObjectsRadioBtn);
            this.Controls.Add(this.m_uimode3Panel);
            this.Controls.Add(this.m_uimode1Panel);
            this.Controls.Add(this.m_helpBtn);
            this.Controls.Add(this.m_previewSqlBtn);
            this.Controls.Add(this.m_cancelBtn);
            this.Controls.Add(this.m_okBtn);
            this.Controls.Add(this.m_schemaCmbBx);
            this.Controls.Add(this.m_applyBtn);
            this.Controls.Add(this.m_schemaLbl);
            this.Controls.Add(this.m_objectTypeCmbBx);
            this.Controls.Add(this.m_objectTypeLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVPrivilegesDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Grant/Revoke Privileges";
            this.Load += new System.EventHandler(this.OracleUIVPrivilegesDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.m_privilegesGrpBx.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_privsGridView)).EndInit();
            this.m_uimode1Panel.ResumeLayout(false);
            this.m_uimode1Panel.PerformLayout();
            this.m_uimode1userRoleGrpBx.ResumeLayout(false);
            this.m_uimode1userRoleGrpBx.PerformLayout();
            this.m_uimode3Panel.ResumeLayout(false);
            this.m_uimode3Panel.PerformLayout();
            this.m_uimode3UserRoleGrpBx.ResumeLayout(false);
            this.m_uimode3UserRoleGrpBx.PerformLayout();
            this.m_uimode2panel.ResumeLayout(false);
            this.m_uimode2UserRoleGroupBox.ResumeLayout(false);
            this.m_uimode2UserRoleGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Privilege Dialog Public Member Definitions

        /// <summary>
        /// Sets the initial state of the dialog based on the node type from where the dialog was launched
        /// </summary>
        /// <param name="nodeType">node type, it can be username, rolename and object type</param>
        /// <param name="launchedFrom">the level where it was launched from; root node, category node, or object node</param>
        internal void SetInitialState(string nodeType, OracleUILPrivilegesDialog.NodeType launchedFrom)
        {
            // The cursor is saved so that the finally block restores it even when setup throws.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string[] schemaNameList;
                string selectedObjType = nodeType;
                // This records the level the dialog was launched from.
                m_launchedFromNodeType = launchedFrom;

                bool bForNode_User = false;
                bool bForNode_Role = false;
                // This is an exact, case-sensitive, culture-invariant match against the localized
                // user node type. A user or role node means the starting object type becomes
                // System Privileges.
                if (string.Compare(nodeType, OracleSVCRes.GetString(OracleRESStr.NodeTypeUser), false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    bForNode_User = true;
                if (string.Compare(nodeType, OracleSVCRes.GetString(OracleRESStr.NodeTypeRole), false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    bForNode_Role = true;
                if (bForNode_User || bForNode_Role)
                    selectedObjType = OracleSVCRes.GetString(OracleRESStr.TypeSystemPrivileges);

                // The object type is selected by its text. No handler is attached yet, so nothing
                // refreshes here. If the text is not in the list, IndexOf returns -1, the indexer
                // throws, and setup ends in the catch below.
                this.m_objectTypeCmbBx.SelectedItem = this.m_objectTypeCmbBx.Items[this.m_objectTypeCmbBx.Items.IndexOf(selectedObjType)];

                // This fills the schema box from the connection context. The box is sorted, so
                // names appear alphabetically.
                schemaNameList = m_uilPrivilegesDialog.ConnCtx.GetSchemasForDisplay();
                foreach (string schema in schemaNameList)
                    this.m_schemaCmbBx.Items.Add(schema);

                // This holds the position of the owner schema in the schema box. Each branch falls
                // back to index 0 when that schema is not listed.
                int index = -1;
                // The launch level together with the user/role flags picks the starting mode, the
                // visible panel, the enabled controls and the first selection.
                switch (launchedFrom)
                {
                    case OracleUILPrivilegesDialog.NodeType.ObjectNode:
                        // A user or role object node opens mode 2, listing users or roles to match
                        // the node and preselecting the launched object's name.
                        if (bForNode_User || bForNode_Role) // only if node types = user or role
                        {
                            UIMODE = UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE;

                            m_uimode1Panel.Visible = false;
                            m_uimode2panel.Visible = true;
                            m_uimode3Panel.Visible = false;

                            // The operation radios are disabled, so from here the mode can change
                            // only through the object type box.
                            m_onObjectsRadioBtn.Checked = true;
                            m_onUsersRoleRadioBtn.Enabled = false;
                            m_onObjectsRadioBtn.Enabled = false;
                            m_operationLbl.Enabled = false;
                            m_schemaCmbBx.Enabled = false;

                            if (bForNode_User)
                            {
                                m_uimode2userRadioBtn.Checked = true;
                                // Passing true lists users and false lists roles. The call must
                                // follow the UIMODE assignment because only the control of the
                                // current mode is filled.
                                RefreshUserRoleNamesControls(true);
                            }
                            else
                            {
                                m_uimode2roleRadioBtn.Checked = true;
                                RefreshUserRoleNamesControls(false);
                            }

                            if (this.m_schemaCmbBx.Items.Count > 0)
                            {
                                // The schema box is disabled in mode 2 but still gets a selection,
                                // since UpdateDataTables reads m_schemaCmbBx.Text in every mode.
                                index = this.m_schemaCmbBx.Items.IndexOf(m_uilPrivilegesDialog.ConnCtx.OwnerSchemaName);
                                if (index >= 0)
                                    this.m_schemaCmbBx.SelectedIndex = index;
                                else
                                    this.m_schemaCmbBx.SelectedIndex = 0;
                            }

                            if (this.m_uimode2UserRoleListBox.Items.Count > 0)
                            {
                                // If the launched object's name is not listed, IndexOf returns -1,
                                // which simply leaves the list without a selection.
                                this.m_uimode2UserRoleListBox.SelectedIndex = this.m_uimode2UserRoleListBox.Items.IndexOf(m_omoObject.Name);
                            }
                        }
                        else
                        {
                            // Any other object node opens mode 1 on the object's own schema, with
                            // the object preselected and the first grantee chosen.
                            UIMODE = UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE;

                            m_uimode1Panel.Visible = true;
                            m_uimode2panel.Visible = false;
                            m_uimode3Panel.Visible = false;

                            m_onObjectsRadioBtn.Checked = true;
                            m_onUsersRoleRadioBtn.Enabled = true;
                            m_uimode1userRadioBtn.Checked = true;
                            m_onObjectsRadioBtn.Enabled = true;
                            m_operationLbl.Enabled = true;
                            m_schemaCmbBx.Enabled = true;

                            // The schema is chosen before RefreshObjectNamesControls, which lists
                            // names for whatever m_schemaCmbBx.Text holds. A schema not in the box
                            // gives index -1, which throws into the catch.
                            this.m_schemaCmbBx.SelectedItem = this.m_schemaCmbBx.Items[this.m_schemaCmbBx.Items.IndexOf(m_omoObject.OwnerSchemaName)];

                            RefreshObjectNamesControls();
                            // The user radio was checked just above, so users are listed to match
                            // it.
                            RefreshUserRoleNamesControls(true);

                            if (this.m_uimode1ObjectNamesListBox.Items.Count > 0)
                            {
                                // This picks the launched object by name. An absent name gives -1,
                                // whose indexer throws and ends setup in the catch.
                                this.m_uimode1ObjectNamesListBox.SelectedItem = this.m_uimode1ObjectNamesListBox.Items[this.m_uimode1ObjectNamesListBox.Items.IndexOf(m_omoObject.Name)];
                            }
                            if (this.m_uimode1userRoleCmbBox.Items.Count > 0)
                            {
                                // The first grantee in sorted order is chosen. With no handlers
                                // attached, this does not trigger a reload.
                                this.m_uimode1userRoleCmbBox.SelectedIndex = 0;
                            }
                        }
                        break;
                    case OracleUILPrivilegesDialog.NodeType.CategoryNode:
                        // A user or role category node also opens mode 2, but has no single
                        // grantee to preselect.
                        if (bForNode_User || bForNode_Role) // only if node types = user or role
                        {
                            UIMODE = UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE;

                            m_uimode1Panel.Visible = false;
                            m_uimode2panel.Visible = true;
                            m_uimode3Panel.Visible = false;

                            m_onObjectsRadioBtn.Checked = true;
                            m_onUsersRoleRadioBtn.Enabled = false;
                            m_onObjectsRadioBtn.Enabled = false;
                            m_operationLbl.Enabled = false;
                            m_schemaCmbBx.Enabled = false;

                            if (bForNode_User)
                            {
                                m_uimode2userRadioBtn.Checked = true;
                                RefreshUserRoleNamesControls(true);
                            }
                            else
                            {
                                m_uimode2roleRadioBtn.Checked = true;
                                RefreshUserRoleNamesControls(false);
                            }

                            if (this.m_schemaCmbBx.Items.Count > 0)
                            {
                                index = this.m_schemaCmbBx.Items.IndexOf(m_uilPrivilegesDialog.ConnCtx.OwnerSchemaName);
                                if (index >= 0)
                                    this.m_schemaCmbBx.SelectedIndex = index;
                                else
                                    this.m_schemaCmbBx.SelectedIndex = 0;
                            }

                            if (this.m_uimode2UserRoleListBox.Items.Count > 0)
                            {
                                // With no specific grantee, the first name in sorted order is
                                // selected.
                                this.m_uimode2UserRoleListBox.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            // An object category node opens mode 1 on the connection's owner
                            // schema, or on the first schema if that one is absent.
                            UIMODE = UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE;

                            m_uimode1Panel.Visible = true;
                            m_uimode2panel.Visible = false;
                            m_uimode3Panel.Visible = false;

                            m_onObjectsRadioBtn.Checked = true;
                            m_onUsersRoleRadioBtn.Enabled = true;
                            m_uimode1userRadioBtn.Checked = true;
                            m_onObjectsRadioBtn.Enabled = true;
                            m_operationLbl.Enabled = true;
                            m_schemaCmbBx.Enabled = true;

                            if (this.m_schemaCmbBx.Items.Count > 0)
                            {
                                index = this.m_schemaCmbBx.Items.IndexOf(m_uilPrivilegesDialog.ConnCtx.OwnerSchemaName);
                                if (index >= 0)
                                    this.m_schemaCmbBx.SelectedIndex = index;
                                else
                                    this.m_schemaCmbBx.SelectedIndex = 0;
                            }

                            RefreshObjectNamesControls();
                            RefreshUserRoleNamesControls(true);

                            // This selects the first listed object that still exists in the
                            // database, probing each in turn, and falls back to the first item.
                            SetObjectNamesSelectedIndex();

                            if (this.m_uimode1userRoleCmbBox.Items.Count > 0)
                            {
                                this.m_uimode1userRoleCmbBox.SelectedIndex = 0;
                            }
                        }
                        break;
                    // A connection node opens mode 2 listing users. The object type was already
                    // set from nodeType above.
                    case OracleUILPrivilegesDialog.NodeType.ConnectionNode:
                        UIMODE = UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE;

                        m_uimode1Panel.Visible = false;
                        m_uimode2panel.Visible = true;
                        m_uimode3Panel.Visible = false;

                        m_onObjectsRadioBtn.Checked = true;
                        m_uimode2userRadioBtn.Checked = true;
                        m_onUsersRoleRadioBtn.Enabled = false;
                        m_onObjectsRadioBtn.Enabled = false;
                        m_operationLbl.Enabled = false;
                        m_schemaCmbBx.Enabled = false;

                        if (this.m_schemaCmbBx.Items.Count > 0)
                        {
                            index = this.m_schemaCmbBx.Items.IndexOf(m_uilPrivilegesDialog.ConnCtx.OwnerSchemaName);
                            if(index >= 0)
                                this.m_schemaCmbBx.SelectedIndex = index;
                            else
                                this.m_schemaCmbBx.SelectedIndex = 0;
                        }

                        RefreshUserRoleNamesControls(true);

                        if (this.m_uimode2UserRoleListBox.Items.Count > 0)
                        {
                            this.m_uimode2UserRoleListBox.SelectedIndex = 0;
                        }
                        break;
                }
                // Handlers are attached only now, after every initial selection has been made, so
                // none of the assignments above started a refresh. The Load handler performs the
                // first fetch and grid build.
                this.m_objectTypeCmbBx.SelectedIndexChanged += new System.EventHandler(this.objectTypeCmbBx_SelectedIndexChanged);
                this.m_schemaCmbBx.SelectedIndexChanged += new System.EventHandler(this.m_schemaCmbBx_SelectedIndexChanged);
                this.m_onObjectsRadioBtn.CheckedChanged += new System.EventHandler(this.m_onObjectsRadioBtn_CheckedChanged);
                this.m_uimode1userRoleCmbBox.SelectedIndexChanged += new System.EventHandler(this.m_uimode1userRoleCmbBox_SelectedIndexChanged);
                this.m_uimode1userRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode1userRadioBtn_CheckedChanged);
                this.m_uimode1ObjectNamesListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                this.m_uimode2UserRoleListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                this.m_uimode2userRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode2userRadioBtn_CheckedChanged);
                this.m_uimode3UserRoleListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                this.m_uimode3ObjectNamesCmbBox.SelectedIndexChanged += new System.EventHandler(this.m_uimode3ObjectNamesCmbBox_SelectedIndexChanged);
                this.m_uimode3UserRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode3UserRadioBtn_CheckedChanged);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the dialog still opens with whatever state
                // was reached before the failure.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.SetInitialState", "Exception when setting dialog initial state", 0, e);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        #endregion Privilege Dialog Public Member Definitions

        #region Privilege Dialog Private Member Definitions

        /// <summary>
        /// Initialize dialog strings from resource file
        /// </summary>
        private void InitializeFromResourceFile()
        {
            // Localized captions replace the literal texts that the designer set.
            this.m_previewSqlBtn.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql);
            this.m_okBtn.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            this.m_cancelBtn.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            this.m_applyBtn.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionApply2);
            this.m_helpBtn.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);

            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrivilegesDialog);

            m_objectTypeLbl.Text = OracleSVCRes.GetString(OracleRESStr.LblGRObjectType);
            m_schemaLbl.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDatatypesSchema);

            m_operationLbl.Text = OracleSVCRes.GetString(OracleRESStr.LblGROperation);
            m_onObjectsRadioBtn.Text = OracleSVCRes.GetString(OracleRESStr.LblGROnDatabaseObjects);
            m_onUsersRoleRadioBtn.Text = OracleSVCRes.GetString(OracleRESStr.LblGROnUsersRoles);

            m_uimode1ObjectLbl.Text = OracleSVCRes.GetString(OracleRESStr.LblGRObjectNames);
            m_uimode3objectNameLbl.Text = OracleSVCRes.GetString(OracleRESStr.LblGRObjectName);
            // One localized string serves as the user radio text on all three panels, and the next
            // two lines do the same for the role radios and group boxes.
            m_uimode1userRadioBtn.Text = m_uimode2userRadioBtn.Text = m_uimode3UserRadioBtn.Text = OracleSVCRes.GetString(OracleRESStr.LblGRUser);
            m_uimode1roleRadioBtn.Text = m_uimode2roleRadioBtn.Text = m_uimode3roleRadioBtn.Text = OracleSVCRes.GetString(OracleRESStr.LblGRRole);
            m_uimode1userRoleGrpBx.Text = m_uimode2UserRoleGroupBox.Text = m_uimode3UserRoleGrpBx.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUserOrRole);

            // The type names are kept in fields because every type decision compares
            // m_objectTypeCmbBx.Text with them by exact, culture-invariant comparison.
            m_typeTable = OracleSVCRes.GetString(OracleRESStr.TypeTable);
            m_typeView = OracleSVCRes.GetString(OracleRESStr.TypeView);
            m_typeProcedure = OracleSVCRes.GetString(OracleRESStr.TypeProcedure);
            m_typeFunction = OracleSVCRes.GetString(OracleRESStr.TypeFunction);
            m_typePackage = OracleSVCRes.GetString(OracleRESStr.TypePackage);
            m_typeSequence = OracleSVCRes.GetString(OracleRESStr.TypeSequence);
            m_typeUserDefinedType = OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType);
            m_typeSynonym = OracleSVCRes.GetString(OracleRESStr.TypeSynonym);
            m_typeSystemPrivilege = OracleSVCRes.GetString(OracleRESStr.TypeSystemPrivileges);
            m_typeRole = OracleSVCRes.GetString(OracleRESStr.TypeRole);

            // The two queue type names are read from the node type resources rather than the Type
            // resources.
            m_typeQueue = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue);
            m_typeQueueTable = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable);

            // The selection is cleared and the designer's list is refilled with the localized
            // names in the same order, so that later lookups by localized text can find them.
            this.m_objectTypeCmbBx.SelectedIndex = -1;
            this.m_objectTypeCmbBx.Items.Clear();
            this.m_objectTypeCmbBx.Items.AddRange(new object[] {
                OracleSVCRes.GetString(OracleRESStr.TypeTable),
                OracleSVCRes.GetString(OracleRESStr.TypeView),
                OracleSVCRes.GetString(OracleRESStr.TypeProcedure),
                OracleSVCRes.GetString(OracleRESStr.TypeFunction),
                OracleSVCRes.GetString(OracleRESStr.TypePackage),
                OracleSVCRes.GetString(OracleRESStr.TypeSequence),
                OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType),
                OracleSVCRes.GetString(OracleRESStr.TypeSynonym),
                OracleSVCRes.GetString(OracleRESStr.TypeSystemPrivileges),
                OracleSVCRes.GetString(OracleRESStr.TypeRole),
                OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue),
                OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable)});

            // These become the header of grid column 2: the grant option label for the object
            // modes and the admin option label for mode 2.
            m_withGrantOptionLbl = OracleSVCRes.GetString(OracleRESStr.LblGRWithGrantOption);
            m_withAdminOptionLbl = OracleSVCRes.GetString(OracleRESStr.LblGRWithAdminOption);
            m_privilegesLbl = OracleSVCRes.GetString(OracleRESStr.LblCaptionPrivileges);
            m_rolesLbl = OracleSVCRes.GetString(OracleRESStr.LblRoles);
            m_grantLbl = OracleSVCRes.GetString(OracleRESStr.LblGRGrant);

            // These format strings are consumed by UpdatePrivilegeGridGrpBoxLabel with one or two
            // arguments.
            OBJPRIVTEXT = OracleSVCRes.GetString(OracleRESStr.LblGRPrivilegesOnTo);
            SYSPRIVITEXT = OracleSVCRes.GetString(OracleRESStr.LblGRPrivilegesOn);
            ROLESTEXT = OracleSVCRes.GetString(OracleRESStr.LblGRRolesOn);

            SELECTEDOBJECTS = OracleSVCRes.GetString(OracleRESStr.LblGRSelectedObjects);
            SELECTEDUSERS = OracleSVCRes.GetString(OracleRESStr.LblGRSelectedUsers);
            SELECTEDROLES = OracleSVCRes.GetString(OracleRESStr.LblGRSelectedRoles);

            // These images are loaded once and reused by every paint of the checkbox columns.
            m_selectedBmp = OracleSVCRes.GetBitmap(OracleRESBmp.Selected);
            m_notSelectedBmp = OracleSVCRes.GetBitmap(OracleRESBmp.NotSelected);
            m_appliesToSomeBmp = OracleSVCRes.GetBitmap(OracleRESBmp.AppliesToSome);
            m_disabledNotSelectedBmp = OracleSVCRes.GetBitmap(OracleRESBmp.DisabledNotSelected);
        }

        /// <summary>
        /// Initialize the datatables and datacolumns required to track privilges and changes
        /// </summary>
        private void InitializeDataTables()
        {
            // system privileges information table
            sysPrivsDtbl = new DataTable(SYSTEM_PRIVILEGES_TABLE);
            // Grantee plus privilege name forms the key, so each grantee has at most one row per
            // system privilege.
            sysGranteeColl = new DataColumn(GRANTEE_COLL, System.Type.GetType("System.String"));
            sysPrivilegeNameColl = new DataColumn(PRIVILEGE_COLL, System.Type.GetType("System.String"));
            sysGrantColl = new DataColumn(GRANT_COLL, System.Type.GetType("System.Boolean"));
            sysWithGrantColl = new DataColumn(WITHGRANTOPTION_COLL, System.Type.GetType("System.Boolean"));
            sysPrivsDtbl.Columns.Add(sysGranteeColl);
            sysPrivsDtbl.Columns.Add(sysPrivilegeNameColl);
            sysPrivsDtbl.Columns.Add(sysGrantColl);
            sysPrivsDtbl.Columns.Add(sysWithGrantColl);
            // Rows.Find with a grantee and privilege pair relies on this key, and adding the same
            // pair twice throws a ConstraintException.
            sysPrivsDtbl.PrimaryKey = new DataColumn[]{ sysGranteeColl, sysPrivilegeNameColl };
            // A case-sensitive table keeps names that differ only in letter case as separate keys,
            // and makes filter comparisons exact.
            sysPrivsDtbl.CaseSensitive = true;

            // track if system information table is already populated for any s specific grantee
            sysFetchedPrivsList = new Hashtable();

            // role to role privileges information table
            roleRolesDtbl = new DataTable(ROLE_ROLES_TABLE);
            roleGranteeColl = new DataColumn(GRANTEE_COLL, System.Type.GetType("System.String"));
            // The role name shares the PRIVILEGE column name, so every filter and grid routine
            // handles roles the same way as system privileges.
            roleRoleNameColl = new DataColumn(PRIVILEGE_COLL, System.Type.GetType("System.String"));
            roleGrantColl = new DataColumn(GRANT_COLL, System.Type.GetType("System.Boolean"));
            roleWithGrantColl = new DataColumn(WITHGRANTOPTION_COLL, System.Type.GetType("System.Boolean"));
            roleRolesDtbl.Columns.Add(roleGranteeColl);
            roleRolesDtbl.Columns.Add(roleRoleNameColl);
            roleRolesDtbl.Columns.Add(roleGrantColl);
            roleRolesDtbl.Columns.Add(roleWithGrantColl);
            roleRolesDtbl.CaseSensitive = true;
            roleRolesDtbl.PrimaryKey = new DataColumn[] { roleGranteeColl, roleRoleNameColl };

            // track if role information table is already populated for any s specific grantee
            roleFetchedRolesList = new Hashtable();

            // system or roles privileges information changes table
            sysOrRolesChangesDtbl = new DataTable(SYSTEM_ROLES_PRIVILEGES_CHANGE_TABLE);
            sysOrRolesChangesGranteeColl = new DataColumn(GRANTEE_COLL, System.Type.GetType("System.String"));
            sysOrRolesPrivilegeColl = new DataColumn(PRIVILEGE_COLL, System.Type.GetType("System.String"));
            // This column holds the Int32 code from m_grantRevokeOperationsHash for the operation
            // that the row's change requires.
            sysOrRolesChangesGROperationsColl = new DataColumn(GR_OPERATION_COLL, System.Type.GetType("System.Int32"));
            // This flag starts false for every new change row and is used only while building mode
            // 1 statements.
            sysOrRolesChangesIsIncludedColl = new DataColumn(INCLUDED_COLL, System.Type.GetType("System.Boolean"));
            sysOrRolesChangesDtbl.Columns.Add(sysOrRolesChangesGranteeColl);
            sysOrRolesChangesDtbl.Columns.Add(sysOrRolesPrivilegeColl);
            sysOrRolesChangesDtbl.Columns.Add(sysOrRolesChangesGROperationsColl);
            sysOrRolesChangesDtbl.Columns.Add(sysOrRolesChangesIsIncludedColl);
            // One pending change per grantee and privilege. UpdateChangesDataTbls therefore
            // updates or removes an existing row instead of adding a second one.
            sysOrRolesChangesDtbl.PrimaryKey = new DataColumn[]{ sysOrRolesChangesGranteeColl, sysOrRolesPrivilegeColl };
            sysOrRolesChangesDtbl.CaseSensitive = true;

            // object privileges information table
            objectPrivsDtbl = new DataTable(OBJECT_PRIVILEGES_TABLE);
            objectGranteeColl = new DataColumn(GRANTEE_COLL, System.Type.GetType("System.String"));
            objectOwnerSchemaNameColl = new DataColumn(OWNERSCHEMANAME_COLL, System.Type.GetType("System.String"));
            objectObjNameColl = new DataColumn(OBJECTNAME_COLL, System.Type.GetType("System.String"));
            objectPrivilegeNameColl = new DataColumn(PRIVILEGE_COLL, System.Type.GetType("System.String"));
            objectGrantColl = new DataColumn(GRANT_COLL, System.Type.GetType("System.Boolean"));
            objectWithGrantColl = new DataColumn(WITHGRANTOPTION_COLL, System.Type.GetType("System.Boolean"));
            objectPrivsDtbl.Columns.Add(objectGranteeColl);
            objectPrivsDtbl.Columns.Add(objectOwnerSchemaNameColl);
            objectPrivsDtbl.Columns.Add(objectObjNameColl);
            objectPrivsDtbl.Columns.Add(objectPrivilegeNameColl);
            objectPrivsDtbl.Columns.Add(objectGrantColl);
            objectPrivsDtbl.Columns.Add(objectWithGrantColl);
            objectPrivsDtbl.CaseSensitive = true;
            // The four-part key lets the same privilege appear once per grantee, schema and object
            // combination.
            objectPrivsDtbl.PrimaryKey = new DataColumn[]{ objectGranteeColl, objectOwnerSchemaNameColl, objectObjNameColl, objectPrivilegeNameColl };

            // track if any object information table is already populated for any s specific grantee
            objectFetchedPrivsList = new Hashtable();

            // object privileges information changes table
            objectChangesDtbl = new DataTable(OBJECT_PRIVILEGES_CHANGE_TABLE);
            objectChangesSchemaNameColl = new DataColumn(OWNERSCHEMANAME_COLL, System.Type.GetType("System.String"));
            objectChangesObjectNameColl = new DataColumn(OBJECTNAME_COLL, System.Type.GetType("System.String"));
            objectChangesGranteeColl = new DataColumn(GRANTEE_COLL, System.Type.GetType("System.String"));
            objectChangesPrivilegeColl = new DataColumn(PRIVILEGE_COLL, System.Type.GetType("System.String"));
            objectChangesGROperationsColl = new DataColumn(GR_OPERATION_COLL, System.Type.GetType("System.Int32"));
            objectChangesIsIncludedColl = new DataColumn(INCLUDED_COLL, System.Type.GetType("System.Boolean"));
            // The column order differs from the key order, which makes no difference because every
            // access is by column name.
            objectChangesDtbl.Columns.Add(objectChangesGranteeColl);
            objectChangesDtbl.Columns.Add(objectChangesSchemaNameColl);
            objectChangesDtbl.Columns.Add(objectChangesObjectNameColl);
            objectChangesDtbl.Columns.Add(objectChangesPrivilegeColl);
            objectChangesDtbl.Columns.Add(objectChangesGROperationsColl);
            objectChangesDtbl.Columns.Add(objectChangesIsIncludedColl);
            objectChangesDtbl.CaseSensitive = true;
            // The changes key matches the original table's key, so a working row's four values
            // locate its change row directly.
            objectChangesDtbl.PrimaryKey = new DataColumn[]{ objectChangesGranteeColl, objectChangesSchemaNameColl, objectChangesObjectNameColl, objectChangesPrivilegeColl };

            // grid view datasource
            m_privivilegesGridDS = new DataTable(GRIDVIEWDATASOURCE);
            // The grid's source table has no primary key. It is cleared and rebuilt on every
            // RefreshPrivilegesGrid call.
            m_privilegeName = new DataColumn(PRIVILEGE_COLL, System.Type.GetType("System.String"));
            m_privilegeGrantStatus = new DataColumn(GRANT_COLL, System.Type.GetType("System.Boolean"));
            m_privilegeWithGrantStatus = new DataColumn(WITHGRANTOPTION_COLL, System.Type.GetType("System.Boolean"));
            m_privivilegesGridDS.Columns.Add(m_privilegeName);
            m_privivilegesGridDS.Columns.Add(m_privilegeGrantStatus);
            m_privivilegesGridDS.Columns.Add(m_privilegeWithGrantStatus);
            m_privivilegesGridDS.CaseSensitive = true;
            // Marking the name column read-only carries over to grid column 0, so names cannot be
            // edited and column 0 always takes the read-only painting branch.
            m_privilegeName.ReadOnly = true;

            // Grant Revoke operations hashtable
            m_grantRevokeOperationsHash = new Hashtable(4);
            // The stored codes differ from the enum values: REVOKE is enum 2 but code 3, and
            // GRANTWITHGRANTOPTION is enum 3 but code 2.
            m_grantRevokeOperationsHash[GROperations.GRANT] = 1;
            m_grantRevokeOperationsHash[GROperations.GRANTWITHGRANTOPTION] = 2;
            m_grantRevokeOperationsHash[GROperations.REVOKE] = 3;
            m_grantRevokeOperationsHash[GROperations.REVOKEWITHGRANTOPTION] = 4;

            // Copy clones the schema and keys while the originals are still empty, so the working
            // tables start empty with the same keys and case sensitivity.
            w_sysPrivsDtbl = sysPrivsDtbl.Copy();
            w_roleRolesDtbl = roleRolesDtbl.Copy();
            w_objectPrivsDtbl = objectPrivsDtbl.Copy();
        }

        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void OracleUIVPrivilegesDialog_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing is pending yet, so Preview SQL and Apply start disabled.
                UpdatePreviewAndApplyBtn(false);
                // The tables are fetched before the caption and grid are built, because
                // RefreshPrivilegesGrid reads only the working tables that this call fills.
                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.OracleUIVPrivilegesDialog_Load", "Exception when loading privileges dialog", 0, ex);
            }
            finally
            {
                // The flag is cleared in the finally block, so later UpdateDataTables calls show
                // per-object warnings even if loading failed.
                m_bIsFormLoading = false;
            }
        }

        /// <summary>
        /// This method updates the information table
        /// </summary>
        private void UpdateDataTables()
        {
            // Loads the database state for the current selection into an original table and its
            // working copy, skipping pairs already loaded. For each new pair it first adds one
            // false/false row per available privilege to both tables, then marks the granted ones
            // true with their grantable flag. Both tables therefore hold identical rows and no
            // change is reported. Missing objects are skipped and warned about, and exceptions are
            // logged and rethrown.
            string schemaName = string.Empty;
            DataRow dataRow = null;
            DataRow workingTblRow = null;
            ArrayList privilegesArrList = null;
            bool invalidObjectExists = false;
            StringBuilder errMsgStr = new StringBuilder(string.Empty);
            OmoObject omoObject = null;
            try
            {
                // The schema text forms the schema part of every object key. It is read in every
                // mode, even mode 2, where the system and role tables do not use it.
                schemaName = m_schemaCmbBx.Text;
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // Mode 1 needs at least one selected object and a grantee; otherwise
                        // nothing is loaded.
                        if (this.m_uimode1ObjectNamesListBox.SelectedItems.Count > 0 && this.m_uimode1userRoleCmbBox.SelectedItem != null)
                        {
                            string grantee = this.m_uimode1userRoleCmbBox.Text;
                            foreach (string name in this.m_uimode1ObjectNamesListBox.SelectedItems)
                            {
                                // note that we want to show warning message if only one objectname list item is selected
                                bool ignorewarning = m_bIsFormLoading ? true : (m_uimode1ObjectNamesListBox.SelectedItems.Count == 1 ? false : true);
                                // Warnings are suppressed while loading and whenever several
                                // objects are selected. For example, with three objects selected,
                                // a deleted one returns null silently and the branch below shows a
                                // single combined warning.
                                omoObject = GetOmoObject(schemaName, name, ignorewarning);
                                if (omoObject != null)
                                {
                                    // This is the grantee's list of objects already loaded. A null
                                    // value means nothing has been loaded for this grantee yet.
                                    ArrayList fetchedObjectsArrList = (ArrayList)objectFetchedPrivsList[grantee];
                                    bool newGranteeObjPair = false;
                                    if (fetchedObjectsArrList == null)
                                    {
                                        fetchedObjectsArrList = new ArrayList();
                                        objectFetchedPrivsList[grantee] = fetchedObjectsArrList;
                                        // This flag marks the grantee as new and is passed to
                                        // GrantedObjectPrivileges as its last argument.
                                        newGranteeObjPair = true;
                                    }

                                    errMsgStr.Length = 0;
                                    // errMsgStr is reused here as a scratch builder for the quoted
                                    // key. For example, schema S and object T give "S"."T", which
                                    // is matched against the fetched list.
                                    errMsgStr.Append("\"").Append(schemaName).Append("\"").Append(".").Append("\"").Append(name).Append("\"");
                                    // Only pairs not yet recorded for this grantee are loaded,
                                    // which also prevents duplicate-key exceptions on Rows.Add
                                    // below.
                                    if (newGranteeObjPair || !fetchedObjectsArrList.Contains(errMsgStr.ToString()))
                                    {
                                        // don't fetch object information already fetched
                                        foreach (string privilegeName in omoObject.GetAvailablePrivileges())
                                        {
                                            // Every privilege that the object offers gets a false
                                            // row, so privileges not currently granted still
                                            // appear in the grid and can be checked.
                                            dataRow = objectPrivsDtbl.NewRow();
                                            dataRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                            dataRow[OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL] = schemaName;
                                            dataRow[OracleUIVPrivilegesDialog.OBJECTNAME_COLL] = name;
                                            dataRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = privilegeName;
                                            dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                            dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                            objectPrivsDtbl.Rows.Add(dataRow);

                                            // The working table gets an identical row, so the
                                            // original and working rows start equal and the paint
                                            // handler shows no red frame.
                                            workingTblRow = w_objectPrivsDtbl.NewRow();
                                            workingTblRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                            workingTblRow[OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL] = schemaName;
                                            workingTblRow[OracleUIVPrivilegesDialog.OBJECTNAME_COLL] = name;
                                            workingTblRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = privilegeName;
                                            workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                            workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                            w_objectPrivsDtbl.Rows.Add(workingTblRow);
                                        }
                                        // pull the list of granted privileges for the grantee object combination
                                        privilegesArrList = m_uilPrivilegesDialog.GrantedObjectPrivileges(grantee, omoObject.OwnerSchemaName, omoObject.Name, m_uimode1userRadioBtn.Checked, newGranteeObjPair);
                                        // This marks each granted privilege in both tables. A
                                        // granted name that has no available-privilege row is
                                        // skipped by the null checks.
                                        foreach (Privilege priv in privilegesArrList)
                                        {
                                            // The key values follow the primary key order:
                                            // grantee, schema, object, privilege.
                                            object[] key = new object[]{ grantee, schemaName, name, priv.Name };
                                            dataRow = objectPrivsDtbl.Rows.Find(key);
                                            if (dataRow != null)
                                            {
                                                dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                                // IsGrantable becomes the with-grant-option flag for
                                                // the row.
                                                dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = priv.IsGrantable;
                                            }
                                            workingTblRow = w_objectPrivsDtbl.Rows.Find(key);
                                            if (workingTblRow != null)
                                            {
                                                workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                                workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = priv.IsGrantable;
                                            }
                                        }
                                        // Recording the pair makes later refreshes reuse these
                                        // rows instead of fetching again.
                                        fetchedObjectsArrList.Add(errMsgStr.ToString());
                                    }
                                }
                                else
                                {
                                    // While loading, GetOmoObject stayed silent, so this branch
                                    // shows the category-level warning for each missing object
                                    // instead.
                                    if (m_bIsFormLoading) // error message should show only if it is the first database object listbox item
                                    {
                                        errMsgStr.Length = 0;
                                        if (string.Compare(this.m_objectTypeCmbBx.Text, m_typeSynonym, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        {
                                            // Synonyms have their own message, which takes no type
                                            // argument.
                                            errMsgStr.Append(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGRSomeSynonymCategoryDbObjsDeleted)));
                                        }
                                        else
                                        {
                                            errMsgStr.Append(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGRSomeCategoryDbObjsDeleted), this.m_objectTypeCmbBx.Text));
                                        }
                                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), errMsgStr.ToString(), 0,
                                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                            OracleVSGMsgBoxIcon.Warning);
                                    }
                                    else
                                    {
                                        // After loading, a single selected object has already been
                                        // warned about inside GetOmoObject. With several selected,
                                        // invalidObjectExists limits this branch to one warning
                                        // per call.
                                        if (this.m_uimode1ObjectNamesListBox.SelectedItems.Count > 1 && !invalidObjectExists)
                                        {
                                            errMsgStr.Length = 0;
                                            if (string.Compare(this.m_objectTypeCmbBx.Text, m_typeSynonym, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                            {
                                                if (!invalidObjectExists)
                                                {
                                                    errMsgStr.Append(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGRSomeSynonymDbObjsDeletedOrFilteredNoPrivs)));
                                                }
                                            }
                                            else
                                            {
                                                errMsgStr.Append(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGRSomeSelectedDbObjsDeletedNoPrivs), this.m_objectTypeCmbBx.Text));
                                            }
                                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), errMsgStr.ToString(), 0,
                                                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.Warning);
                                            // This suppresses the warning for any further missing
                                            // objects in the same pass.
                                            invalidObjectExists = true;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // Mode 2 loads each selected grantee at most once per table, tracked by
                        // the grantee name alone.
                        if (this.m_uimode2UserRoleListBox.SelectedItems.Count > 0)
                        {
                            foreach (string grantee in this.m_uimode2UserRoleListBox.SelectedItems)
                            {
                                // The object type decides between system privileges and roles, and
                                // each has its own original, working and fetched-list state.
                                if (IsGrantingSystemPrivileges)
                                {
                                    // we are assuming if even one user name is found as a key in list then the privilege list would be fetched for all the selected user names
                                    // and the user will never deselect or select single item from the same list at a time so the list will always be all selected in one shot
                                    if (sysFetchedPrivsList[grantee] == null)
                                    {
                                        // don't fetch information already fetched and admined
                                        foreach (string priv in m_uilPrivilegesDialog.AllSystemPrivileges)
                                        {
                                            // Every privilege in the system privilege catalogue
                                            // gets a false row for this grantee, so all of them
                                            // are listed in the grid.
                                            dataRow = sysPrivsDtbl.NewRow();
                                            dataRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                            dataRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = priv;
                                            dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                            dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                            sysPrivsDtbl.Rows.Add(dataRow);

                                            workingTblRow = w_sysPrivsDtbl.NewRow();
                                            workingTblRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                            workingTblRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = priv;
                                            workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                            workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                            w_sysPrivsDtbl.Rows.Add(workingTblRow);
                                        }
                                        // The radio tells the fetch whether the grantee is a user
                                        // or a role.
                                        privilegesArrList = m_uilPrivilegesDialog.GrantedSystemPrivileges(grantee, m_uimode2userRadioBtn.Checked);
                                        foreach(Privilege priv in privilegesArrList)
                                        {
                                            object[] key = new object[]{ grantee, priv.Name };
                                            dataRow = sysPrivsDtbl.Rows.Find(key);
                                            if (dataRow != null)
                                            {
                                                dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                                dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = priv.IsGrantable;
                                            }
                                            workingTblRow = w_sysPrivsDtbl.Rows.Find(key);
                                            if (workingTblRow != null)
                                            {
                                                workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                                workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = priv.IsGrantable;
                                            }
                                        }
                                        // The stored value is string.Empty rather than null, so
                                        // the indexer check above sees the key on later calls.
                                        // Hashtable.Add would throw on a duplicate, which that
                                        // check prevents.
                                        sysFetchedPrivsList.Add(grantee, string.Empty);
                                    } // grantee pair not found
                                }
                                else
                                {
                                    // we are assuming if even one user name is found as a key in list then the privilege list would be fetched for all the selected rls names
                                    // and the user will never deselect or select single item from the same list at a time so the list will always be all selected in one shot
                                    if (roleFetchedRolesList[grantee] == null)
                                    {
                                        // don't fetch information already fetched and admined
                                        foreach (string roleName in m_uilPrivilegesDialog.GetAllRoles().GetNames(null))
                                        {
                                            // Every role name gets a false row for this grantee,
                                            // so each role can be granted from the grid.
                                            dataRow = roleRolesDtbl.NewRow();
                                            dataRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                            dataRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = roleName;
                                            dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                            dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                            roleRolesDtbl.Rows.Add(dataRow);

                                            workingTblRow = w_roleRolesDtbl.NewRow();
                                            workingTblRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                            workingTblRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = roleName;
                                            workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                            workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                            w_roleRolesDtbl.Rows.Add(workingTblRow);
                                        }
                                        // This fetches the roles already granted to this grantee,
                                        // with the radio telling whether the grantee is a user or
                                        // a role.
                                        privilegesArrList = m_uilPrivilegesDialog.GetGrantedRoles(grantee, m_uimode2userRadioBtn.Checked);
                                        foreach (Privilege rolePriv in privilegesArrList)
                                        {
                                            object[] key = new object[]{ grantee, rolePriv.Name };
                                            dataRow = roleRolesDtbl.Rows.Find(key);
                                            if (dataRow != null)
                                            {
                                                dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                                dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = rolePriv.IsGrantable;
                                            }
                                            workingTblRow = w_roleRolesDtbl.Rows.Find(key);
                                            if (workingTblRow != null)
                                            {
                                                workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                                workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = rolePriv.IsGrantable;
                                            }
                                        }
                                        // This records the grantee, so its role rows are not
                                        // rebuilt until Apply removes the key.
                                        roleFetchedRolesList.Add(grantee, string.Empty);
                                    } // grantee pair not found
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // Mode 3 needs at least one selected grantee and an object; otherwise
                        // nothing is loaded.
                        if (this.m_uimode3UserRoleListBox.SelectedItems.Count > 0 && this.m_uimode3ObjectNamesCmbBox.SelectedItem != null)
                        {
                            // The single object's name is shared by every grantee in the loop
                            // below.
                            string name = this.m_uimode3ObjectNamesCmbBox.Text;
                            foreach (string grantee in this.m_uimode3UserRoleListBox.SelectedItems)
                            {
                                // The object is looked up once per selected grantee with warnings
                                // shown. If it is missing, the user is warned once and the break
                                // below stops loading for every remaining grantee.
                                omoObject = GetOmoObject(schemaName, name, false);
                                if (omoObject == null)
                                {
                                    // Leaving the loop means no grantee gets rows for a missing
                                    // object, so the grid stays empty.
                                    break;
                                }
                                ArrayList fetchedObjectsArrList = (ArrayList)objectFetchedPrivsList[grantee];
                                bool newGranteeObjPair = false;
                                if (fetchedObjectsArrList == null)
                                {
                                    fetchedObjectsArrList = new ArrayList();
                                    objectFetchedPrivsList[grantee] = fetchedObjectsArrList;
                                    newGranteeObjPair = true;
                                }

                                errMsgStr.Length = 0;
                                errMsgStr.Append("\"").Append(schemaName).Append("\"").Append(".").Append("\"").Append(name).Append("\"");
                                if (newGranteeObjPair || !fetchedObjectsArrList.Contains(errMsgStr.ToString()))
                                {
                                    foreach (string privilegeName in omoObject.GetAvailablePrivileges())
                                    {
                                        dataRow = objectPrivsDtbl.NewRow();
                                        dataRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                        dataRow[OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL] = schemaName;
                                        dataRow[OracleUIVPrivilegesDialog.OBJECTNAME_COLL] = name;
                                        dataRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = privilegeName;
                                        dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                        dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                        objectPrivsDtbl.Rows.Add(dataRow);

                                        workingTblRow = w_objectPrivsDtbl.NewRow();
                                        workingTblRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = grantee;
                                        workingTblRow[OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL] = schemaName;
                                        workingTblRow[OracleUIVPrivilegesDialog.OBJECTNAME_COLL] = name;
                                        workingTblRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = privilegeName;
                                        workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                        workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                        w_objectPrivsDtbl.Rows.Add(workingTblRow);
                                    }
                                    // pull the list of granted privileges for the grantee object combination
                                    privilegesArrList = m_uilPrivilegesDialog.GrantedObjectPrivileges(grantee, omoObject.OwnerSchemaName, omoObject.Name, m_uimode3UserRadioBtn.Checked, newGranteeObjPair);
                                    foreach (Privilege priv in privilegesArrList)
                                    {
                                        object[] key = new object[]{ grantee, schemaName, name, priv.Name };
                                        dataRow = objectPrivsDtbl.Rows.Find(key);
                                        if (dataRow != null)
                                        {
                                            dataRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                            dataRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = priv.IsGrantable;
                                        }
                                        workingTblRow = w_objectPrivsDtbl.Rows.Find(key);
                                        if (workingTblRow != null)
                                        {
                                            workingTblRow[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                                            workingTblRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = priv.IsGrantable;
                                        }
                                    }
                                    fetchedObjectsArrList.Add(errMsgStr.ToString());
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.UpdateDataTables", "Exception when updating data tables", 0, e);
                // The exception is rethrown after logging so that the calling handler's catch ends
                // the refresh.
                throw (e);
            }
        }
        
        /// <summary>
        /// Returns OmoObject based on the selected object type
        /// </summary>
        /// <param name="pschemaName">schema name for the object to be browsed</param>
        /// <param name="pobjectName">object name whose omo is to returned</param>
        /// <param name="ignoreMsg">if msg to user needs to be ignored</param>
        private OmoObject GetOmoObject(string pschemaName, string pobjectName, bool ignoreMsg)
        {
            // Resolves the object named by the current type text through the matching getter. It
            // returns null, after an optional warning and after purging that object's rows from
            // both object tables, when the object is missing or not in the database. For a synonym
            // it returns the base object, so privileges are read from the target. Object-missing
            // errors arriving as OmoException are handled the same way; any other exception is
            // rethrown.
            OmoObject omoObject = null;
            OmoObject baseObject = null;
            // The type is read from the combo box text, so callers must have the object type set
            // before calling.
            string objType = m_objectTypeCmbBx.Text;
            try
            {
                if (string.Compare(objType, m_typeTable, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetTable(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typeView, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetView(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typeProcedure, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetStoredProcedure(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typeFunction, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetFunction(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typePackage, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetPackage(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typeSequence, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetSequence(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typeUserDefinedType, false, System.Globalization.CultureInfo.InvariantCulture) == 0
                    || string.Compare(objType, "TYPE", false, System.Globalization.CultureInfo.InvariantCulture) == 0) // for PL/SQL types
                {
                    omoObject = m_uilPrivilegesDialog.GetUserDefinedType(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typeSynonym, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetSynonym(pobjectName, pschemaName);
                    if (omoObject != null)
                    {
                        omoObject.Initialize(); // assuming at this point the synonym will exist or else it would have thrown error at above line
                        // The synonym is resolved to its target, and the privileges shown and
                        // granted then belong to that object.
                        baseObject = OracleUILPrivilegesDialog.GetSynonymBaseObject(m_uilPrivilegesDialog.ConnCtx, omoObject as Synonym);
                        // If the target is missing, the user is warned unless suppressed, and rows
                        // keyed by the synonym's own schema and name are purged before returning
                        // null.
                        if (baseObject == null || baseObject.State == ObjectState.NotInDatabase)
                        {
                            if (!ignoreMsg)
                            {
                                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGRSynonymBaseObjectDeleted),
                                    pschemaName + "." + pobjectName,
                                    m_typeSynonym + "@" + m_uilPrivilegesDialog.ConnCtx.UILConn.Name), 0,
                                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                    OracleVSGMsgBoxIcon.Warning);
                            }
                            ClearPrivilegesForDeletedObjects(pschemaName, pobjectName);
                            return null;
                        }
                        // If the target exists, it is initialized and returned directly, skipping
                        // the generic existence check below.
                        baseObject.Initialize();
                        return baseObject;
                    }
                }
                else if (string.Compare(objType, m_typeQueue, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetQueue(pobjectName, pschemaName);
                }
                else if (string.Compare(objType, m_typeQueueTable, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoObject = m_uilPrivilegesDialog.GetQueueTable(pobjectName, pschemaName);
                }

                // This is also reached for an unrecognised type text, because omoObject stays
                // null. The purge then runs for that name too.
                if (omoObject == null || omoObject.State == ObjectState.NotInDatabase)
                {
                    if (!ignoreMsg)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), 
                            pschemaName + "." + pobjectName,
                            m_objectTypeCmbBx.Text + "@" + m_uilPrivilegesDialog.ConnCtx.UILConn.Name), 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Warning);
                    }
                    // Purging keeps the grid from listing privileges of an object that no longer
                    // exists.
                    ClearPrivilegesForDeletedObjects(pschemaName, pobjectName);
                    return null;
                }
                return omoObject;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.GetOmoObject", string.Format("Exception when getting omo object {0}.{1}", pschemaName, pobjectName), 0, e);
                // Only object-deleted or object-not-exists error codes are turned into a null
                // result; every other failure is rethrown to the caller.
                OmoException omoException = e as OmoException;
                if (omoException != null)
                {
                    if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode ||
                        OracleDatabaseErrors.IsObjectNotExistsError(omoException.ErrorCode))
                    {
                        if (!ignoreMsg)
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
                                pschemaName + "." + pobjectName,
                                m_objectTypeCmbBx.Text + "@" + m_uilPrivilegesDialog.ConnCtx.UILConn.Name), 0,
                                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.Warning);
                        }
                        ClearPrivilegesForDeletedObjects(pschemaName, pobjectName);
                        return null;
                    }
                }
                // for other errors, we still throw exceptions
                throw e;
            }
        }

        /// <summary>
        /// Removes name from different privileges related datatables
        /// </summary>
        /// <param name="schemaName">schema name of the deleted object</param>
        /// <param name="objectName">object name of the deleted object</param>
        private void ClearPrivilegesForDeletedObjects(string schemaName, string objectName)
        {
            try
            {
                // This builds an escaped filter. For example, schema S and object T give
                // OWNERSCHEMANAME = 'S' AND OBJECTNAME = 'T'.
                StringBuilder theSelectStmt = new StringBuilder(string.Empty, 100);
                theSelectStmt.Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                    .Append("=").Append(" ")
                    .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(schemaName)).Append("'")
                    .Append(" ")
                    .Append("AND").Append(" ")
                    .Append(OracleUIVPrivilegesDialog.OBJECTNAME_COLL).Append(" ")
                    .Append("=").Append(" ")
                    .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(objectName)).Append("'");

                // The filter has no grantee term, so rows of every grantee for this object are
                // removed.
                DataRow[] dataRowArray = objectPrivsDtbl.Select(theSelectStmt.ToString());
                foreach(DataRow row in dataRowArray)
                {
                    row.Delete();
                }
                // AcceptChanges turns the Deleted rows into real removals. Without it they would
                // remain in the table in Deleted state.
                objectPrivsDtbl.AcceptChanges();
                // The same purge runs on the working copy, keeping it row-for-row aligned with the
                // original.
                dataRowArray = w_objectPrivsDtbl.Select(theSelectStmt.ToString());
                foreach (DataRow row in dataRowArray)
                {
                    row.Delete();
                }
                w_objectPrivsDtbl.AcceptChanges();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.ClearPrivilegesForDeletedObjects", string.Format("Exception when clearing privileges for deleted object {0}.{1}", schemaName, objectName), 0, e);
                throw (e);
            }
        }

        /// <summary>
        /// Refreshes the object names controls
        /// </summary>
        private void RefreshObjectNamesControls()
        {
            // Fills the object name control of the current mode with the names of the selected
            // type in the selected schema. An unrecognised type, such as System Privileges or
            // Role, returns early and leaves the controls as they were. Mode 2 has no object
            // control, so the switch fills nothing in that mode.
            Cursor oldCursor = Cursor.Current;
            CollectionBase omoCollectionBase = null;
            // The type text must be set before this runs, since it picks the getter.
            string objType = m_objectTypeCmbBx.Text;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (string.Compare(objType, m_typeTable, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    // Each getter's result is cast to CollectionBase, whose GetNames accepts a
                    // schema name used to filter the names.
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetTables();
                }
                else if (string.Compare(objType, m_typeView, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetViews();
                }
                else if (string.Compare(objType, m_typeProcedure, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetStoredProcedures();
                }
                else if (string.Compare(objType, m_typeFunction, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetFunctions();
                }
                else if (string.Compare(objType, m_typePackage, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetPackages();
                }
                else if (string.Compare(objType, m_typeSequence, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetSequences();
                }
                else if (string.Compare(objType, m_typeUserDefinedType, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetUserDefinedTypes();
                }
                else if (string.Compare(objType, m_typeSynonym, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetSynonyms();
                }
                else if (string.Compare(objType, m_typeQueue, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetQueues();
                }
                else if (string.Compare(objType, m_typeQueueTable, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    omoCollectionBase = (CollectionBase)m_uilPrivilegesDialog.GetQueueTables();
                }
                else
                {
                    // Returning inside try still runs the finally block that restores the cursor.
                    return;
                }

                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // The list is cleared first. Because it is sorted, names appear
                        // alphabetically whatever order they arrive in.
                        this.m_uimode1ObjectNamesListBox.Items.Clear();
                        if (omoCollectionBase != null)
                        {
                            // This gets the names for the selected schema. A null result falls
                            // back to enumerating the collection's objects and taking their names.
                            IEnumerable nameArray = omoCollectionBase.GetNames(m_schemaCmbBx.Text);
                            if (nameArray != null)
                            {
                                foreach (string theName in nameArray)
                                    this.m_uimode1ObjectNamesListBox.Items.Add(theName);
                            }
                            else
                            {
                                foreach (OmoObject obj in (AbstractCollectionBase)omoCollectionBase)
                                {
                                    this.m_uimode1ObjectNamesListBox.Items.Add(obj.Name);
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // The selection is cleared before the items, so SelectedItem stays null
                        // until a new selection is made. Every mode 3 routine checks for that.
                        m_uimode3ObjectNamesCmbBox.SelectedIndex = -1;
                        this.m_uimode3ObjectNamesCmbBox.Items.Clear();
                        if (omoCollectionBase != null)
                        {
                            IEnumerable nameArray = omoCollectionBase.GetNames(m_schemaCmbBx.Text);
                            if (nameArray != null)
                            {
                                foreach (string theName in nameArray)
                                    this.m_uimode3ObjectNamesCmbBox.Items.Add(theName);
                            }
                            else
                            {
                                foreach (OmoObject obj in (AbstractCollectionBase)omoCollectionBase)
                                {
                                    this.m_uimode3ObjectNamesCmbBox.Items.Add(obj.Name);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.RefreshObjectNamesControls", "Exception when refreshing object names controls", 0, e);
                throw (e);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Refreshes te user/role names controls
        /// </summary>
        /// <param name="forUser">flag to indicate if the UI it to refresh names for Users or Roles</param>
        private void RefreshUserRoleNamesControls(bool forUser)
        {
            // Fills the grantee control of the current mode with all users when forUser is true,
            // otherwise with all roles. When users are listed, modes 1 and 3 skip the name equal
            // to the connection's owner schema, while mode 2 lists every name. Callers set UIMODE
            // first, because only that mode's control is refreshed.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                CollectionBase omoCollectionBase = null;
                if (forUser) // User names
                {
                    omoCollectionBase = m_uilPrivilegesDialog.GetAllUsers();
                }
                else // Role names
                {
                    omoCollectionBase = m_uilPrivilegesDialog.GetAllRoles();
                }

                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // The selection is cleared before the items are removed, so no stale
                        // grantee remains selected.
                        this.m_uimode1userRoleCmbBox.SelectedIndex = -1;
                        this.m_uimode1userRoleCmbBox.Items.Clear();
                        if (omoCollectionBase != null)
                        {
                            // GetNames receives null in place of the schema argument used
                            // elsewhere for filtering.
                            foreach (string theName in omoCollectionBase.GetNames(null))
                            {
                                if (forUser)
                                {
                                    // CompareTo is culture-sensitive and case-sensitive, and only
                                    // a name equal to the owner schema is left out.
                                    if (theName.CompareTo(((OmoObject)m_uilPrivilegesDialog.ConnCtx.UILConn.OmoConn).OwnerSchemaName) != 0)
                                        this.m_uimode1userRoleCmbBox.Items.Add(theName);
                                }
                                else
                                {
                                    this.m_uimode1userRoleCmbBox.Items.Add(theName);
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // Mode 2 takes names from the objects of the collection rather than from
                        // GetNames, and applies no owner filter.
                        this.m_uimode2UserRoleListBox.Items.Clear();
                        if (omoCollectionBase != null)
                        {
                            foreach (OmoObject obj in (AbstractCollectionBase)omoCollectionBase)
                            {
                                this.m_uimode2UserRoleListBox.Items.Add(obj.Name);
                            }
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        this.m_uimode3UserRoleListBox.Items.Clear();
                        if (omoCollectionBase != null)
                        {
                            foreach (OmoObject obj in (AbstractCollectionBase)omoCollectionBase)
                            {
                                if (forUser)
                                {
                                    if (obj.Name.CompareTo(((OmoObject)m_uilPrivilegesDialog.ConnCtx.UILConn.OmoConn).OwnerSchemaName) != 0)
                                        this.m_uimode3UserRoleListBox.Items.Add(obj.Name);
                                }
                                else
                                {
                                    this.m_uimode3UserRoleListBox.Items.Add(obj.Name);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.RefreshUserRoleNamesControls", "Exception when refreshing user/role names controls", 0, e);
                throw (e);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        
        /// <summary>
        /// Based on the user selection this method will refresh the privilege data grid view.
        /// </summary>
        private void RefreshPrivilegesGrid()
        {
            // Rebuilds m_privivilegesGridDS from the working tables for the current selection,
            // rebinds the grid, then sets column headers and visibility. Each grid row combines
            // the working rows of every selected object or grantee, and grant or option shows true
            // only when all of them are true. UpdateDataTables must run first, otherwise the
            // filters match nothing and the grid stays empty.
            StringBuilder theSelectStatement = new StringBuilder(string.Empty, 300);
            DataTable privilegesWorkingTable = null;

            // This maps each privilege name to 1 when it is common to all selected objects, or to
            // 0 when some object lacks it. After binding, a 0 is also used to mark rows read-only.
            Hashtable privilegeCountHashTbl = new Hashtable(14, 1.0f);
            // This maps each object name to the set of privilege names found for it in the working
            // rows.
            Hashtable objToPrivilegeCountHashTbl = new Hashtable(11, 1.0f);
            ArrayList privNamesArrList = new ArrayList(14);
            try
            {
                // Clear Grid View Display Data
                this.m_privivilegesGridDS.Clear();

                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // display all the privileges through join of m_privivilegesGridDS
                        // and the rows Rows matching the user/role selection from privilegesWorkingTable
                        if (this.m_uimode1ObjectNamesListBox.SelectedItem != null && this.m_uimode1userRoleCmbBox.SelectedItem != null)
                        {
                            // sql list will be pull out from the working table copy where any changes for the existing privileges will be updated based on the check box selection by the user
                            privilegesWorkingTable = w_objectPrivsDtbl;
                            // The resulting filter has the form GRANTEE = 'g' AND OWNERSCHEMANAME
                            // = 's' AND (OBJECTNAME = 'a' OR OBJECTNAME = 'b').
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.GRANTEE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode1userRoleCmbBox.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(GetORExpression(OracleUIVPrivilegesDialog.OBJECTNAME_COLL, this.m_uimode1ObjectNamesListBox.SelectedItems));

                            DataRow[] datarow = privilegesWorkingTable.Select(theSelectStatement.ToString());
                            foreach (DataRow row in datarow)
                            {
                                // The first time a name is seen, its count is set to 1. It drops
                                // to 0 later if any selected object lacks it.
                                if (privilegeCountHashTbl[row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString()] == null)
                                {
                                    privilegeCountHashTbl[row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString()] = 1;
                                }
                                if (objToPrivilegeCountHashTbl[row[OracleUIVPrivilegesDialog.OBJECTNAME_COLL].ToString()] == null)
                                {
                                    // Each object gets a new inner set. Add would throw on a
                                    // repeated privilege for the same object, which the primary
                                    // key rules out.
                                    objToPrivilegeCountHashTbl[row[OracleUIVPrivilegesDialog.OBJECTNAME_COLL].ToString()] = new Hashtable();
                                    Hashtable privNameHashTbl = (Hashtable)objToPrivilegeCountHashTbl[row[OracleUIVPrivilegesDialog.OBJECTNAME_COLL].ToString()];
                                    privNameHashTbl.Add(row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString(), string.Empty);
                                }
                                else
                                {
                                    Hashtable privNameHashTbl = (Hashtable)objToPrivilegeCountHashTbl[row[OracleUIVPrivilegesDialog.OBJECTNAME_COLL].ToString()];
                                    privNameHashTbl.Add(row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString(), string.Empty);
                                }
                            }
                            // If fewer objects have rows than are selected, for example because a
                            // selected object was purged as deleted, the privilege list is emptied
                            // and the grid shows nothing.
                            if (m_uimode1ObjectNamesListBox.SelectedItems.Count != objToPrivilegeCountHashTbl.Count)
                            {
                                // if even 1 object doesnt contain the privilege, than don't show as common privilege
                                privilegeCountHashTbl.Clear();
                            }
                            else
                            {
                                // if some privilege is not available for all the selected objects, than don't show as common privilege
                                Hashtable privNamesTmpCountHashTbl = (Hashtable)privilegeCountHashTbl.Clone();
                                // The loop walks a clone because it writes into
                                // privilegeCountHashTbl, and changing a Hashtable invalidates
                                // enumerators over it.
                                foreach (DictionaryEntry entry in privNamesTmpCountHashTbl)
                                {
                                    string priv = entry.Key.ToString();
                                    // For example, if object A offers SELECT and INSERT and object
                                    // B offers only SELECT, INSERT gets 0 and SELECT keeps 1.
                                    foreach (DictionaryEntry objEntry in objToPrivilegeCountHashTbl)
                                    {
                                        string objName = objEntry.Key.ToString();
                                        Hashtable privilegeHashTbl = (Hashtable)objToPrivilegeCountHashTbl[objName];
                                        if (privilegeHashTbl[priv] == null)
                                        {
                                            privilegeCountHashTbl[priv] = 0;
                                            break;
                                        }
                                    }
                                    // Every privilege found on any selected object is listed,
                                    // whether it is common or not.
                                    privNamesArrList.Add(priv);
                                }
                                // now sort these privilege before displaying them
                                privNamesArrList.Sort();

                                foreach (string theName in privNamesArrList)
                                {
                                    DataRow row = m_privivilegesGridDS.NewRow();
                                    row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = theName;
                                    // A common privilege shows the AND of the working rows over
                                    // all selected objects, while a non-common one is shown false.
                                    if ((int)privilegeCountHashTbl[theName] == 1)
                                    {
                                        theSelectStatement.Length = 0;
                                        theSelectStatement.Append(OracleUIVPrivilegesDialog.GRANTEE_COLL).Append(" ")
                                            .Append("=").Append(" ")
                                            .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode1userRoleCmbBox.Text)).Append("'")
                                            .Append(" ")
                                            .Append("AND").Append(" ")
                                            .Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                            .Append("=").Append(" ")
                                            .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                            .Append(" ")
                                            .Append("AND").Append(" ")
                                            .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                            .Append("=").Append(" ")
                                            .Append("'").Append(theName).Append("'")
                                            .Append(" ")
                                            .Append("AND").Append(" ")
                                            .Append(GetORExpression(OracleUIVPrivilegesDialog.OBJECTNAME_COLL, this.m_uimode1ObjectNamesListBox.SelectedItems));

                                        datarow = privilegesWorkingTable.Select(theSelectStatement.ToString());
                                        bool grant = true;
                                        bool withGrant = true;
                                        foreach (DataRow privilegesRow in datarow)
                                        {
                                            // The Boolean columns are read through ToString. For
                                            // example, granted on A but not on B gives grant false
                                            // for the combined row.
                                            grant &= privilegesRow[OracleUIVPrivilegesDialog.GRANT_COLL].ToString() == TRUE;
                                            withGrant &= privilegesRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL].ToString() == TRUE;
                                        }
                                        row[OracleUIVPrivilegesDialog.GRANT_COLL] = grant;
                                        row[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = withGrant;
                                    }
                                    else
                                    {
                                        row[OracleUIVPrivilegesDialog.GRANT_COLL] = false;
                                        row[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                                    }
                                    this.m_privivilegesGridDS.Rows.Add(row);
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // display all the privileges through join of m_privivilegesGridDS
                        // and the rows Rows matching the user/role multiple selection from privilegesWorkingTable
                        if (this.m_uimode3ObjectNamesCmbBox.SelectedItem != null && this.m_uimode3UserRoleListBox.SelectedItem != null)
                        {
                            // we could have moved datarow creation outside if block however this logic would be better in case if we move to read data into datatables once
                            // instead of every time object name or schema name changes on dialog

                            // sql list will be pull out from the working table copy where any changes for the existing privileges will be updated based on the check box selection by the user
                            privilegesWorkingTable = w_objectPrivsDtbl;
                            // This filter selects the rows of that first grantee on the chosen
                            // object.
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.OBJECTNAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode3ObjectNamesCmbBox.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.GRANTEE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode3UserRoleListBox.SelectedItem.ToString())).Append("'");

                            DataRow[] datarow = privilegesWorkingTable.Select(theSelectStatement.ToString());
                            // One grid row is added per privilege that the first selected grantee
                            // has a row for.
                            foreach (DataRow privilegeNameRow in datarow)
                            {
                                string theName = privilegeNameRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString();
                                theSelectStatement.Length = 0;
                                theSelectStatement.Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(theName).Append("'")
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(OracleUIVPrivilegesDialog.OBJECTNAME_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode3ObjectNamesCmbBox.Text)).Append("'")
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode3UserRoleListBox.SelectedItems));

                                // These are the rows for this privilege across all selected
                                // grantees, and the AND below is true only if every grantee holds
                                // it.
                                datarow = privilegesWorkingTable.Select(theSelectStatement.ToString());

                                bool grant = true;
                                bool withGrant = true;

                                foreach (DataRow privilegesRow in datarow)
                                {
                                    grant &= privilegesRow[OracleUIVPrivilegesDialog.GRANT_COLL].ToString() == TRUE;
                                    withGrant &= privilegesRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL].ToString() == TRUE;
                                }
                                DataRow row = m_privivilegesGridDS.NewRow();
                                row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = theName;
                                row[OracleUIVPrivilegesDialog.GRANT_COLL] = grant;
                                row[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = withGrant;
                                this.m_privivilegesGridDS.Rows.Add(row);
                            }
                        }
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // display all the privileges through join of m_privivilegesGridDS
                        // and the rows Rows matching the user/role multiple selection from privilegesWorkingTable
                        if (this.m_uimode2UserRoleListBox.SelectedItem != null)
                        {
                            ArrayList privilegeArrList = null;
                            // sql list will be pull out from the working table copy where any changes for the existing privileges will be updated based on the check box selection by the user
                            if (IsGrantingSystemPrivileges)
                            {
                                // System privileges are listed in the catalogue list's own order,
                                // one grid row per name.
                                privilegesWorkingTable = w_sysPrivsDtbl;
                                privilegeArrList = m_uilPrivilegesDialog.AllSystemPrivileges;
                            }
                            else
                            {
                                privilegesWorkingTable = w_roleRolesDtbl;
                                if (privilegeArrList == null)
                                {
                                    privilegeArrList = new ArrayList();
                                }
                                // Role names are gathered and sorted so that the grid lists them
                                // alphabetically.
                                foreach (Role role in m_uilPrivilegesDialog.GetAllRoles())
                                {
                                    privilegeArrList.Add(role.Name);
                                }
                                privilegeArrList.Sort();
                            }

                            foreach (string theName in privilegeArrList)
                            {
                                bool grant = true;
                                bool withGrant = true;

                                theSelectStatement.Length = 0;
                                theSelectStatement.Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(theName)).Append("'")
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode2UserRoleListBox.SelectedItems));

                                // Grantees without a row for this name contribute nothing, and
                                // when no row matches at all, the AND stays true.
                                DataRow[] datarow = privilegesWorkingTable.Select(theSelectStatement.ToString());

                                foreach (DataRow privilegesRow in datarow)
                                {
                                    grant &= privilegesRow[OracleUIVPrivilegesDialog.GRANT_COLL].ToString() == TRUE;
                                    withGrant &= privilegesRow[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL].ToString() == TRUE;
                                }

                                DataRow row = m_privivilegesGridDS.NewRow();
                                row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = theName;
                                row[OracleUIVPrivilegesDialog.GRANT_COLL] = grant;
                                row[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = withGrant;
                                this.m_privivilegesGridDS.Rows.Add(row);
                            }
                        }
                        break;
                }
                // finally fill the table
                this.m_privsGridView.DataSource = this.m_privivilegesGridDS;

                // set up title and admin options
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // With several objects of synonym or user-defined type selected,
                        // privileges not common to all of them become read-only rows. Other types
                        // leave those rows editable.
                        if (this.m_uimode1ObjectNamesListBox.SelectedItems.Count > 1)
                        {
                            if (string.Compare(m_objectTypeCmbBx.Text, m_typeSynonym, false, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                                string.Compare(m_objectTypeCmbBx.Text, m_typeUserDefinedType, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                            {
                                // disable privileges which are not common to all the selected objects
                                foreach (DataGridViewRow dgvRow in this.m_privsGridView.Rows)
                                {
                                    // Cells[0] holds the name, and a count of 0 makes the whole
                                    // row read-only, which CellPainting then draws grey.
                                    if ((int)privilegeCountHashTbl[dgvRow.Cells[0].Value.ToString()] == 0)
                                        dgvRow.ReadOnly = true;
                                }
                            }
                        }
                        // When a role is selected in mode 1, the grant option column is hidden.
                        m_privsGridView.Columns[2].Visible = !this.m_uimode1roleRadioBtn.Checked;
                        m_privsGridView.Columns[0].HeaderText = m_privilegesLbl;
                        m_privsGridView.Columns[2].HeaderText = m_withGrantOptionLbl;
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // The column 0 header names privileges or roles to match the mode 2 object
                        // type.
                        if (IsGrantingSystemPrivileges)
                            m_privsGridView.Columns[0].HeaderText = m_privilegesLbl;
                        else
                            m_privsGridView.Columns[0].HeaderText = m_rolesLbl;
                        // Mode 2 always shows column 2, labelled as the admin option.
                        m_privsGridView.Columns[2].Visible = true;
                        m_privsGridView.Columns[2].HeaderText = m_withAdminOptionLbl;
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // When roles are selected in mode 3, the grant option column is hidden, as
                        // in mode 1.
                        m_privsGridView.Columns[2].Visible = !this.m_uimode3roleRadioBtn.Checked;
                        m_privsGridView.Columns[0].HeaderText = m_privilegesLbl;
                        m_privsGridView.Columns[2].HeaderText = m_withGrantOptionLbl;
                        break;
                }
                // The column 1 header is the same in every mode.
                m_privsGridView.Columns[1].HeaderText = m_grantLbl;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.RefreshPrivilegesGrid", "Exception when refreshing privileges data grid", 0, e);
                throw (e);
            }
        }

        /// <summary>
        /// Updates the working copy of data tables based on the user selection in the privilege grid for grant/revoke
        /// </summary>
        /// <param name="colIndex">column index of the current cell changed</param>
        /// <param name="rowIndex">row index of the current cell changed</param>
        private void UpdateWorkingDataTbls(int colIndex, int rowIndex)
        {
            // Copies the grid's new checkbox values into every working row that the clicked grid
            // row stands for: all selected objects in mode 1, or all selected grantees in modes 2
            // and 3. Clearing grant also clears the option, and setting the option also sets
            // grant. UpdateChangesDataTbls must run after this, because it diffs these working
            // rows against the originals.
            StringBuilder theSelectStatement = new StringBuilder(string.Empty, 300);
            DataRow[] datarow = null;
            try
            {
                // Column 0 holds the privilege name that keys the filter.
                string privilegeName = m_privsGridView[0, rowIndex].Value.ToString();
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // get all the selected common privileges or able to grant/revoke with admin options
                        if (m_uimode1ObjectNamesListBox.SelectedItems.Count > 0 && this.m_uimode1userRoleCmbBox.SelectedItem != null)
                        {
                            // The filter matches the grantee, the schema, this privilege and any
                            // of the selected objects.
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.GRANTEE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode1userRoleCmbBox.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(this.m_schemaCmbBx.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(privilegeName).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(GetORExpression(OracleUIVPrivilegesDialog.OBJECTNAME_COLL, this.m_uimode1ObjectNamesListBox.SelectedItems));

                            // Only the working table is selected; the original stays untouched.
                            datarow = w_objectPrivsDtbl.Select(theSelectStatement.ToString());
                        }
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // get all the selected common privileges or able to grant/revoke with admin options
                        if (this.m_uimode2UserRoleListBox.SelectedItems.Count > 0)
                        {
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(privilegeName)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode2UserRoleListBox.SelectedItems));

                            // The working table is chosen by object type, matching the table the
                            // grid was built from.
                            if (IsGrantingSystemPrivileges)
                                datarow = w_sysPrivsDtbl.Select(theSelectStatement.ToString());
                            else
                                datarow = w_roleRolesDtbl.Select(theSelectStatement.ToString());
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // get all the selected common privileges or able to grant/revoke with admin options
                        if (this.m_uimode3UserRoleListBox.SelectedItems.Count > 0 && this.m_uimode3ObjectNamesCmbBox.SelectedItem != null)
                        {
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.OBJECTNAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(this.m_uimode3ObjectNamesCmbBox.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(privilegeName).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode3UserRoleListBox.SelectedItems));

                            datarow = w_objectPrivsDtbl.Select(theSelectStatement.ToString());
                        }
                        break;
                }

                // Every matched row gets the same value. For example, checking Grant with objects
                // A and B selected sets GRANT true on both rows.
                foreach (DataRow row in datarow)
                {
                    // The values are read from the grid, where the click handler has already
                    // committed them through EndEdit.
                    bool grantValue = (bool)m_privsGridView[1, rowIndex].Value;
                    bool grantWithAdminValue = (bool)m_privsGridView[2, rowIndex].Value;
                    if (colIndex == 1)
                    {
                        row[OracleUIVPrivilegesDialog.GRANT_COLL] = grantValue;

                        // if grant is disabled than disable grant with grant option as well
                        if (!grantValue)
                        {
                            row[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = false;
                            // The option cell is repainted, because its image is drawn from the
                            // tables by CellPainting.
                            m_privsGridView.InvalidateCell(2, rowIndex);
                        }
                    }
                    if (colIndex == 2)
                    {
                        row[OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL] = grantWithAdminValue;

                        // if grant with grant option is enabled than enable grant as well
                        if (grantWithAdminValue)
                        {
                            row[OracleUIVPrivilegesDialog.GRANT_COLL] = true;
                            // Setting the option forces grant as well, and the grant cell is
                            // repainted to show it.
                            m_privsGridView.InvalidateCell(1, rowIndex);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.UpdateWorkingDataTbls", "Exception when updating data tables", 0, e);
                throw (e);
            }
        }

        /// <summary>
        /// Updates the changes datatable
        /// </summary>
        /// <param name="rowIndex">row index of the current cell for which the changes datatable needs to be updated</param>
        private void UpdateChangesDataTbls(int rowIndex)
        {
            // Reconciles the changes table for the clicked privilege. Each matching original row
            // is paired by index with its working row, and GetOperationForChangesTbls gives the
            // operation. The change row is then added, updated or removed. Index pairing relies on
            // both Select calls returning rows in the same order, which holds because both tables
            // are filled identically. New change rows start with INCLUDED false.
            StringBuilder theSelectStatement = new StringBuilder(string.Empty, 300);
            DataTable changesTable = null;
            DataRow changesTableRow = null;
            DataRow[] privilegesRows = null;
            DataRow[] workingTableprivilegesRows = null;
            DataRow newRow = null;
            bool newGrant = false;
            bool newWithGrant = false;
            bool origGrant = false;
            bool origWithGrant = false;
            // The key buffers are kept in primary key order and reused for every row; Find reads
            // their contents at the time of each call.
            object[] objectChngsKeys = new object[]{ string.Empty, string.Empty, string.Empty, string.Empty };
            object[] sysOrRolesChngsKeys = new object[]{ string.Empty, string.Empty };
            try
            {
                string privilegeName = m_privsGridView[0, rowIndex].Value.ToString();
                GROperations gROperation = GROperations.NONE;
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        if (this.m_uimode1ObjectNamesListBox.SelectedItems.Count > 0 && this.m_uimode1userRoleCmbBox.SelectedItem != null)
                        {
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.GRANTEE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode1userRoleCmbBox.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(privilegeName).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(GetORExpression(OracleUIVPrivilegesDialog.OBJECTNAME_COLL, this.m_uimode1ObjectNamesListBox.SelectedItems));

                            // The same filter runs on the original and the working table, giving
                            // rows that can be paired by index.
                            privilegesRows = objectPrivsDtbl.Select(theSelectStatement.ToString());
                            workingTableprivilegesRows = w_objectPrivsDtbl.Select(theSelectStatement.ToString());

                            // get all the objects which have the privilege selected common privilege for the selected user
                            changesTable = objectChangesDtbl;
                            // The loop covers one row per selected object for this grantee and
                            // privilege.
                            for (int i = 0; i < privilegesRows.Length; i++)
                            {
                                origGrant = (bool)privilegesRows[i][OracleUIVPrivilegesDialog.GRANT_COLL];
                                origWithGrant = (bool)privilegesRows[i][OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL];
                                newGrant = (bool)workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.GRANT_COLL];
                                newWithGrant = (bool)workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL];
                                objectChngsKeys[0] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.GRANTEE_COLL];
                                objectChngsKeys[1] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL];
                                objectChngsKeys[2] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.OBJECTNAME_COLL];
                                objectChngsKeys[3] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.PRIVILEGE_COLL];

                                changesTableRow = changesTable.Rows.Find(objectChngsKeys);
                                // The operation compares the original pair with the new pair of
                                // grant and option values.
                                gROperation = GetOperationForChangesTbls(origGrant, origWithGrant, newGrant, newWithGrant);
                                if (changesTableRow != null)
                                {
                                    // When the working state is back to the original, the pending
                                    // change is dropped. For example, checking and then unchecking
                                    // Grant leaves no change row.
                                    if (gROperation == GROperations.NONE)
                                    {
                                        changesTable.Rows.Remove(changesTableRow);
                                    }
                                    else
                                    {
                                        // The stored value is the Int32 code. For example,
                                        // GRANTWITHGRANTOPTION stores 2.
                                        changesTableRow[OracleUIVPrivilegesDialog.GR_OPERATION_COLL] = m_grantRevokeOperationsHash[gROperation];
                                    }
                                }
                                else
                                {
                                    if (gROperation != GROperations.NONE)
                                    {
                                        newRow = changesTable.NewRow();
                                        newRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = objectChngsKeys[0];
                                        newRow[OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL] = objectChngsKeys[1];
                                        newRow[OracleUIVPrivilegesDialog.OBJECTNAME_COLL] = objectChngsKeys[2];
                                        newRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = objectChngsKeys[3];
                                        newRow[OracleUIVPrivilegesDialog.GR_OPERATION_COLL] = m_grantRevokeOperationsHash[gROperation];
                                        // New rows start not included, so the mode 1 statement
                                        // grouping can pick them up.
                                        newRow[OracleUIVPrivilegesDialog.INCLUDED_COLL] = false;
                                        changesTable.Rows.Add(newRow);
                                    }
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        if (this.m_uimode2UserRoleListBox.SelectedItems.Count > 0)
                        {
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(privilegeName)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode2UserRoleListBox.SelectedItems));

                            // The original and working tables are chosen by object type, the same
                            // way the grid picked them.
                            if (IsGrantingSystemPrivileges)
                            {
                                privilegesRows = sysPrivsDtbl.Select(theSelectStatement.ToString());
                                workingTableprivilegesRows = w_sysPrivsDtbl.Select(theSelectStatement.ToString());
                            }
                            else
                            {
                                privilegesRows = roleRolesDtbl.Select(theSelectStatement.ToString());
                                workingTableprivilegesRows = w_roleRolesDtbl.Select(theSelectStatement.ToString());
                            }
                            
                            // get all the grantees which have the selected common privilege
                            changesTable = sysOrRolesChangesDtbl;
                            // The loop covers one row per selected grantee that has a row for this
                            // privilege or role.
                            for (int i = 0; i < privilegesRows.Length; i++)
                            {
                                origGrant = (bool)privilegesRows[i][OracleUIVPrivilegesDialog.GRANT_COLL];
                                origWithGrant = (bool)privilegesRows[i][OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL];
                                newGrant = (bool)workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.GRANT_COLL];
                                newWithGrant = (bool)workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL];
                                sysOrRolesChngsKeys[0] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.GRANTEE_COLL];
                                sysOrRolesChngsKeys[1] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.PRIVILEGE_COLL];

                                changesTableRow = changesTable.Rows.Find(sysOrRolesChngsKeys);
                                gROperation = GetOperationForChangesTbls(origGrant, origWithGrant, newGrant, newWithGrant);
                                if (changesTableRow != null)
                                {
                                    if (gROperation == GROperations.NONE)
                                    {
                                        changesTable.Rows.Remove(changesTableRow);
                                    }
                                    else
                                    {
                                        changesTableRow[OracleUIVPrivilegesDialog.GR_OPERATION_COLL] = m_grantRevokeOperationsHash[gROperation];
                                    }
                                }
                                else
                                {
                                    if (gROperation != GROperations.NONE)
                                    {
                                        newRow = changesTable.NewRow();
                                        newRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = sysOrRolesChngsKeys[0];
                                        newRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = sysOrRolesChngsKeys[1];
                                        newRow[OracleUIVPrivilegesDialog.GR_OPERATION_COLL] = m_grantRevokeOperationsHash[gROperation];
                                        newRow[OracleUIVPrivilegesDialog.INCLUDED_COLL] = false;
                                        changesTable.Rows.Add(newRow);
                                    }
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        if (this.m_uimode3UserRoleListBox.SelectedItems.Count > 0 && this.m_uimode3ObjectNamesCmbBox.SelectedItem != null)
                        {
                            theSelectStatement.Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.OBJECTNAME_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode3ObjectNamesCmbBox.Text)).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append("'").Append(privilegeName).Append("'")
                                .Append(" ")
                                .Append("AND").Append(" ")
                                .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode3UserRoleListBox.SelectedItems));
                            
                            // Mode 3 pairs the original and working rows of every selected grantee
                            // on the single object.
                            privilegesRows = objectPrivsDtbl.Select(theSelectStatement.ToString());
                            workingTableprivilegesRows = w_objectPrivsDtbl.Select(theSelectStatement.ToString());

                            changesTable = objectChangesDtbl;
                            for (int i = 0; i < privilegesRows.Length; i++)
                            {
                                origGrant = (bool)privilegesRows[i][OracleUIVPrivilegesDialog.GRANT_COLL];
                                origWithGrant = (bool)privilegesRows[i][OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL];
                                newGrant = (bool)workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.GRANT_COLL];
                                newWithGrant = (bool)workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL];
                                objectChngsKeys[0] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.GRANTEE_COLL];
                                objectChngsKeys[1] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL];
                                objectChngsKeys[2] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.OBJECTNAME_COLL];
                                objectChngsKeys[3] = workingTableprivilegesRows[i][OracleUIVPrivilegesDialog.PRIVILEGE_COLL];

                                changesTableRow = changesTable.Rows.Find(objectChngsKeys);
                                gROperation = GetOperationForChangesTbls(origGrant, origWithGrant, newGrant, newWithGrant);
                                if (changesTableRow != null)
                                {
                                    if (gROperation == GROperations.NONE)
                                    {
                                        changesTable.Rows.Remove(changesTableRow);
                                    }
                                    else
                                    {
                                        changesTableRow[OracleUIVPrivilegesDialog.GR_OPERATION_COLL] = m_grantRevokeOperationsHash[gROperation];
                                    }
                                }
                                else
                                {
                                    if (gROperation != GROperations.NONE)
                                    {
                                        newRow = changesTable.NewRow();
                                        newRow[OracleUIVPrivilegesDialog.GRANTEE_COLL] = objectChngsKeys[0];
                                        newRow[OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL] = objectChngsKeys[1];
                                        newRow[OracleUIVPrivilegesDialog.OBJECTNAME_COLL] = objectChngsKeys[2];
                                        newRow[OracleUIVPrivilegesDialog.PRIVILEGE_COLL] = objectChngsKeys[3];
                                        newRow[OracleUIVPrivilegesDialog.GR_OPERATION_COLL] = m_grantRevokeOperationsHash[gROperation];
                                        newRow[OracleUIVPrivilegesDialog.INCLUDED_COLL] = false;
                                        changesTable.Rows.Add(newRow);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.UpdateChangesDataTbls", "Exception when updating changes in data tables", 0, e);
                throw (e);
            }
        }

        /// <summary>
        /// Determines the Grant/Revoke operation based on the orignial state of privilege and the new state of privilege
        /// </summary>
        /// <param name="origGrantValue">original value for the privilege grant state</param>
        /// <param name="origGrantWithAdminValue">original value for the privilege grant with grant option state</param>
        /// <param name="newGrantValue">new value for the privilege grant state</param>
        /// <param name="newGrantWithAdminValue">new value for the privilege grant with grant option state</param>
        private GROperations GetOperationForChangesTbls(bool origGrantValue, bool origGrantWithAdminValue, bool newGrantValue, bool newGrantWithAdminValue)
        {
            // Maps the original and new grant and option flags to one operation. (false,false) to
            // (true,false) gives GRANT, and to (true,true) gives GRANTWITHGRANTOPTION. (true,true)
            // to (false,false) gives REVOKE, and to (true,true) to (true,false) gives
            // REVOKEWITHGRANTOPTION. (true,false) to (true,true) gives GRANTWITHGRANTOPTION.
            // Identical pairs give NONE.
            if (origGrantValue == newGrantValue && origGrantWithAdminValue == newGrantWithAdminValue)
            {
                return GROperations.NONE;
            }

            // A change in grant decides alone: revoke if it was granted, otherwise grant with or
            // without the option depending on the new option flag.
            if (origGrantValue != newGrantValue)
            {
                if (origGrantValue)
                    return GROperations.REVOKE;
                // else give or give with admin
                if (newGrantWithAdminValue)
                    return GROperations.GRANTWITHGRANTOPTION;
                else
                    return GROperations.GRANT;
            }
            else
            {
                // origGrantValue == newGrantValue
                if (origGrantWithAdminValue)
                {
                    // revoke with admin or revoke
                    if (newGrantValue)
                        return GROperations.REVOKEWITHGRANTOPTION;
                    else
                        return GROperations.REVOKE;
                }
                else
                {
                    // give with admin
                    if 
                        (newGrantWithAdminValue)
                        return GROperations.GRANTWITHGRANTOPTION;
                    else
                        return GROperations.GRANT;
                }
            }
        }

        /// <summary>
        /// This method refreshes the privilege group box label based on the current selection
        /// </summary>
        private void UpdatePrivilegeGridGrpBoxLabel()
        {
            // Both parts default to the placeholder, so an empty selection produces a caption such
            // as Privileges on <...>.
            string objectNames = NO_OBJ_USER_ROLE_SELECTED;
            string userRoles = NO_OBJ_USER_ROLE_SELECTED;
            switch (UIMODE)
            {
                case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                    if (this.m_uimode1ObjectNamesListBox.SelectedItem != null)
                    {
                        // A single selected object shows its name, and several show the
                        // selected-objects text.
                        if (m_uimode1ObjectNamesListBox.SelectedItems.Count == 1)
                        {
                            objectNames = this.m_uimode1ObjectNamesListBox.SelectedItem.ToString();
                        }
                        else
                        {
                            objectNames = SELECTEDOBJECTS;
                        }
                    }
                    if (this.m_uimode1userRoleCmbBox.SelectedItem != null)
                    {
                        userRoles = this.m_uimode1userRoleCmbBox.Text;
                    }
                    // OBJPRIVTEXT receives the object part as its first argument and the grantee
                    // part as its second.
                    this.m_privilegesGrpBx.Text = string.Format(OBJPRIVTEXT, objectNames, userRoles);
                    break;
                case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                    if (this.m_uimode3ObjectNamesCmbBox.SelectedItem != null)
                    {
                        objectNames = this.m_uimode3ObjectNamesCmbBox.Text;
                    }
                    if (this.m_uimode3UserRoleListBox.SelectedItem != null)
                    {
                        if (this.m_uimode3UserRoleListBox.SelectedItems.Count == 1)
                        {
                            userRoles = this.m_uimode3UserRoleListBox.SelectedItem.ToString();
                        }
                        else if (this.m_uimode3UserRadioBtn.Checked)
                        {
                            userRoles = SELECTEDUSERS;
                        }
                        else
                        {
                            userRoles = SELECTEDROLES;
                        }
                    }
                    this.m_privilegesGrpBx.Text = string.Format(OBJPRIVTEXT, objectNames, userRoles);
                    break;
                case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                    // System privileges and roles use different one-argument formats, but the
                    // grantee part is worked out identically in both branches.
                    if (string.Compare(m_objectTypeCmbBx.Text, m_typeSystemPrivilege, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        if (this.m_uimode2UserRoleListBox.SelectedItem != null)
                        {
                            if (this.m_uimode2UserRoleListBox.SelectedItems.Count == 1)
                            {
                                userRoles = this.m_uimode2UserRoleListBox.SelectedItem.ToString();
                            }
                            else if (this.m_uimode2userRadioBtn.Checked)
                            {
                                userRoles = SELECTEDUSERS;
                            }
                            else
                            {
                                userRoles = SELECTEDROLES;
                            }
                        }
                        this.m_privilegesGrpBx.Text = string.Format(SYSPRIVITEXT, userRoles);
                    }
                    else
                    {
                        if (this.m_uimode2UserRoleListBox.SelectedItem != null)
                        {
                            if (this.m_uimode2UserRoleListBox.SelectedItems.Count == 1)
                            {
                                userRoles = this.m_uimode2UserRoleListBox.SelectedItem.ToString();
                            }
                            else if (this.m_uimode2userRadioBtn.Checked)
                            {
                                userRoles = SELECTEDUSERS;
                            }
                            else
                            {
                                userRoles = SELECTEDROLES;
                            }
                        }
                        this.m_privilegesGrpBx.Text = string.Format(ROLESTEXT, userRoles);
                    }
                    break;
            }
        }

        /// <summary>
        /// This method enables or disables preview and apply button based on the input value
        /// </summary>
        private void UpdatePreviewAndApplyBtn(bool enable)
        {
            // The OK button is not affected here. It runs ApplyChanges even when nothing is
            // pending, which then executes nothing.
            this.m_previewSqlBtn.Enabled = enable;
            this.m_applyBtn.Enabled = enable;
        }

        /// <summary>
        /// Event invoked on change of object type dropdown, this method in turn refreshes user/admin list and the privileges for the first object type
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void objectTypeCmbBx_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Switching the object type discards all unapplied edits in every mode. It picks mode
            // 2 for system privileges or roles and mode 1 otherwise, refills the lists, and
            // selects defaults. Handlers of the controls it changes are detached around each
            // change, so they do not start their own refresh. A single reload of tables, caption
            // and grid runs at the end.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // first of all reset the working table to originial state
                w_sysPrivsDtbl.Clear();
                // The working tables become fresh copies of the originals. The fetched caches
                // stay, so grantees already loaded are not fetched again.
                w_sysPrivsDtbl = sysPrivsDtbl.Copy();
                w_roleRolesDtbl.Clear();
                w_roleRolesDtbl = roleRolesDtbl.Copy();
                w_objectPrivsDtbl.Clear();
                w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                // Pending changes are cleared for both change tables, since the type switch can
                // change mode.
                sysOrRolesChangesDtbl.Clear();
                objectChangesDtbl.Clear();
                
                string objType = m_objectTypeCmbBx.Text;
                // This is an exact, culture-invariant comparison against the localized type names.
                if (string.Compare(objType, m_typeSystemPrivilege, false, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                    string.Compare(objType, m_typeRole, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    UIMODE = UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE;
                    m_uimode1Panel.Visible = false;
                    m_uimode2panel.Visible = true;
                    m_uimode3Panel.Visible = false;

                    m_onUsersRoleRadioBtn.Enabled = false;
                    m_onObjectsRadioBtn.Enabled = false;
                    m_operationLbl.Enabled = false;
                    this.m_schemaCmbBx.Enabled = false;

                    // The handler is detached while the user radio is forced, so its own list
                    // refresh and table reset do not run in the middle of the switch.
                    m_uimode2userRadioBtn.CheckedChanged -= new System.EventHandler(this.m_uimode2userRadioBtn_CheckedChanged);
                    m_uimode2userRadioBtn.Checked = true;
                    m_uimode2userRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode2userRadioBtn_CheckedChanged);
                }
                else
                {
                    UIMODE = UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE;
                    m_uimode1Panel.Visible = true;
                    m_uimode2panel.Visible = false;
                    m_uimode3Panel.Visible = false;

                    m_onUsersRoleRadioBtn.Enabled = true;
                    m_onObjectsRadioBtn.Enabled = true;
                    m_operationLbl.Enabled = true;
                    this.m_schemaCmbBx.Enabled = true;

                    // The on-objects radio is forced, because mode 1 is the only object mode
                    // entered from here.
                    m_onObjectsRadioBtn.CheckedChanged -= new System.EventHandler(this.m_onObjectsRadioBtn_CheckedChanged);
                    m_onObjectsRadioBtn.Checked = true;
                    m_onObjectsRadioBtn.CheckedChanged += new System.EventHandler(this.m_onObjectsRadioBtn_CheckedChanged);

                    m_uimode1userRadioBtn.CheckedChanged -= new System.EventHandler(this.m_uimode1userRadioBtn_CheckedChanged);
                    m_uimode1userRadioBtn.Checked = true;
                    m_uimode1userRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode1userRadioBtn_CheckedChanged);
                }

                // RefreshObjectNamesControls returns early for system privileges and roles. The
                // grantee list is always refilled with users, matching the radios forced above.
                RefreshObjectNamesControls();
                RefreshUserRoleNamesControls(true);
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        if (this.m_uimode1ObjectNamesListBox.Items.Count > 0)
                        {
                            // The list handler is detached so that SetObjectNamesSelectedIndex's
                            // selection does not start ListBox_SelectedIndexChanged. The refresh
                            // runs once at the end instead.
                            this.m_uimode1ObjectNamesListBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
                            SetObjectNamesSelectedIndex();
                            this.m_uimode1ObjectNamesListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                        }
                        if (this.m_uimode1userRoleCmbBox.Items.Count > 0)
                        {
                            this.m_uimode1userRoleCmbBox.SelectedIndexChanged -= new System.EventHandler(this.m_uimode1userRoleCmbBox_SelectedIndexChanged);
                            this.m_uimode1userRoleCmbBox.SelectedIndex = 0;
                            this.m_uimode1userRoleCmbBox.SelectedIndexChanged += new System.EventHandler(this.m_uimode1userRoleCmbBox_SelectedIndexChanged);
                        }
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        if (this.m_uimode2UserRoleListBox.Items.Count > 0)
                        {
                            this.m_uimode2UserRoleListBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
                            this.m_uimode2UserRoleListBox.SelectedIndex = 0;
                            this.m_uimode2UserRoleListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                        }
                        break;
                }

                // One refresh at the end: buttons off, tables fetched, caption set, grid rebuilt.
                UpdatePreviewAndApplyBtn(false);
                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                // Errors are logged and swallowed, so the dialog stays open with whatever state
                // was reached.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.objectTypeCmbBx_SelectedIndexChanged", "Exception when processing user selection change in object type combobox", 0, exp);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Event invoked on change of schema dropdown, this method in turn refreshes object names list and the privileges for the first selected object
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_schemaCmbBx_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A new schema discards pending object edits, refills the object names for that
            // schema, and reselects defaults with handlers detached before reloading. System
            // privilege and role state is left alone, since mode 2 does not use the schema.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only the object working table and its changes are reset.
                w_objectPrivsDtbl.Clear();
                w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                objectChangesDtbl.Clear();

                //call functions to update the datatables
                RefreshObjectNamesControls();
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        if (this.m_uimode1ObjectNamesListBox.Items.Count > 0)
                        {
                            this.m_uimode1ObjectNamesListBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
                            SetObjectNamesSelectedIndex();
                            this.m_uimode1ObjectNamesListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                        }
                        if (this.m_uimode1userRoleCmbBox.Items.Count > 0)
                        {
                            this.m_uimode1userRoleCmbBox.SelectedIndexChanged -= new System.EventHandler(this.m_uimode1userRoleCmbBox_SelectedIndexChanged);
                            this.m_uimode1userRoleCmbBox.SelectedIndex = 0;
                            this.m_uimode1userRoleCmbBox.SelectedIndexChanged += new System.EventHandler(this.m_uimode1userRoleCmbBox_SelectedIndexChanged);
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // Mode 3 selects the first object that still exists and the first grantee,
                        // each with its own handler detached.
                        if (this.m_uimode3ObjectNamesCmbBox.Items.Count > 0)
                        {
                            this.m_uimode3ObjectNamesCmbBox.SelectedIndexChanged -= new System.EventHandler(this.m_uimode3ObjectNamesCmbBox_SelectedIndexChanged);
                            SetObjectNamesSelectedIndex();
                            this.m_uimode3ObjectNamesCmbBox.SelectedIndexChanged += new System.EventHandler(this.m_uimode3ObjectNamesCmbBox_SelectedIndexChanged);
                        }
                        if (this.m_uimode3UserRoleListBox.Items.Count > 0)
                        {
                            this.m_uimode3UserRoleListBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
                            // Selecting the first grantee gives the mode 3 grid a row source.
                            this.m_uimode3UserRoleListBox.SelectedIndex = 0;
                            this.m_uimode3UserRoleListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                        }
                        break;
                }
                UpdatePreviewAndApplyBtn(false);
                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_schemaCmbBx_SelectedIndexChanged", "Exception when processing user selection change in schema name combobox", 0, exp);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// objects or roles/users radio button selection event. This method in turn refreshes user/admin list and object names list and the privileges.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_onObjectsRadioBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            // The handler fires for changes of either operation radio, because they share a
            // container: checking one unchecks the other. Checked means mode 1 and unchecked means
            // mode 3, unless the type is system privileges or roles, which forces mode 2. Pending
            // object edits are discarded and the lists refilled, as in the type handler.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only the object working table and changes are reset here, since this radio
                // switches between the object modes.
                w_objectPrivsDtbl.Clear();
                w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                objectChangesDtbl.Clear();

                string objType = m_objectTypeCmbBx.Text;
                // Checked selects the one-grantee, many-objects layout.
                if (this.m_onObjectsRadioBtn.Checked)
                {
                    if (string.Compare(objType, m_typeSystemPrivilege, false, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                        string.Compare(objType, m_typeRole, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        UIMODE = UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE;
                        m_uimode1Panel.Visible = false;
                        m_uimode2panel.Visible = true;
                        m_uimode3Panel.Visible = false;

                        m_onUsersRoleRadioBtn.Enabled = false;
                        m_onObjectsRadioBtn.Enabled = false;
                        m_operationLbl.Enabled = false;

                        m_uimode2userRadioBtn.CheckedChanged -= new System.EventHandler(this.m_uimode2userRadioBtn_CheckedChanged);
                        m_uimode2userRadioBtn.Checked = true;
                        m_uimode2userRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode2userRadioBtn_CheckedChanged);
                    }
                    else
                    {
                        UIMODE = UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE;
                        m_uimode1Panel.Visible = true;
                        m_uimode2panel.Visible = false;
                        m_uimode3Panel.Visible = false;

                        m_onUsersRoleRadioBtn.Enabled = true;
                        m_onObjectsRadioBtn.Enabled = true;
                        m_operationLbl.Enabled = true;
                        m_uimode1userRadioBtn.CheckedChanged -= new System.EventHandler(this.m_uimode1userRadioBtn_CheckedChanged);
                        m_uimode1userRadioBtn.Checked = true;
                        m_uimode1userRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode1userRadioBtn_CheckedChanged);
                    }
                }
                else
                {
                    if (string.Compare(objType, m_typeSystemPrivilege, false, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                        string.Compare(objType, m_typeRole, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        UIMODE = UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE;
                        m_uimode1Panel.Visible = false;
                        m_uimode2panel.Visible = true;
                        m_uimode3Panel.Visible = false;

                        m_onUsersRoleRadioBtn.Enabled = false;
                        m_onObjectsRadioBtn.Enabled = false;
                        m_operationLbl.Enabled = false;

                        m_uimode2userRadioBtn.CheckedChanged -= new System.EventHandler(this.m_uimode2userRadioBtn_CheckedChanged);
                        m_uimode2userRadioBtn.Checked = true;
                        m_uimode2userRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode2userRadioBtn_CheckedChanged);
                    }
                    else
                    {
                        // Unchecked with an object type enters mode 3: one object, many grantees.
                        UIMODE = UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE;
                        m_uimode1Panel.Visible = false;
                        m_uimode2panel.Visible = false;
                        m_uimode3Panel.Visible = true;

                        m_onUsersRoleRadioBtn.Enabled = true;
                        m_onObjectsRadioBtn.Enabled = true;
                        m_operationLbl.Enabled = true;
                        m_uimode3UserRadioBtn.CheckedChanged -= new System.EventHandler(this.m_uimode3UserRadioBtn_CheckedChanged);
                        m_uimode3UserRadioBtn.Checked = true;
                        m_uimode3UserRadioBtn.CheckedChanged += new System.EventHandler(this.m_uimode3UserRadioBtn_CheckedChanged);
                    }
                }
                // Object names and users are refilled for whichever mode was chosen above.
                RefreshObjectNamesControls();
                RefreshUserRoleNamesControls(true);
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        if (this.m_uimode1ObjectNamesListBox.Items.Count > 0)
                        {
                            this.m_uimode1ObjectNamesListBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
                            SetObjectNamesSelectedIndex();
                            this.m_uimode1ObjectNamesListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                        }
                        if (this.m_uimode1userRoleCmbBox.Items.Count > 0)
                        {
                            this.m_uimode1userRoleCmbBox.SelectedIndexChanged -= new System.EventHandler(this.m_uimode1userRoleCmbBox_SelectedIndexChanged);
                            this.m_uimode1userRoleCmbBox.SelectedIndex = 0;
                            this.m_uimode1userRoleCmbBox.SelectedIndexChanged += new System.EventHandler(this.m_uimode1userRoleCmbBox_SelectedIndexChanged);
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        if (this.m_uimode3ObjectNamesCmbBox.Items.Count > 0)
                        {
                            this.m_uimode3ObjectNamesCmbBox.SelectedIndexChanged -= new System.EventHandler(this.m_uimode3ObjectNamesCmbBox_SelectedIndexChanged);
                            SetObjectNamesSelectedIndex();
                            this.m_uimode3ObjectNamesCmbBox.SelectedIndexChanged += new System.EventHandler(this.m_uimode3ObjectNamesCmbBox_SelectedIndexChanged);
                        }
                        if (this.m_uimode3UserRoleListBox.Items.Count > 0)
                        {
                            this.m_uimode3UserRoleListBox.SelectedIndexChanged -= new System.EventHandler(this.ListBox_SelectedIndexChanged);
                            this.m_uimode3UserRoleListBox.SelectedIndex = 0;
                            this.m_uimode3UserRoleListBox.SelectedIndexChanged += new System.EventHandler(this.ListBox_SelectedIndexChanged);
                        }
                        break;
                }
                // As in the other selection handlers, the refresh runs once at the end.
                UpdatePreviewAndApplyBtn(false);
                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_onObjectsRadioBtn_CheckedChanged", "Exception when processing state change in objects radio button", 0, exp);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Internal utility to set object type selection in the object names list based on selection criteria.
        /// This method is designed for use before the event handlers are attached to inside this class.
        /// This method uses GetOmoObject, therefore if this mehtod is to be used after the event handlers are attached then, its caller would reattach the 
        /// event handler as it is attached to subsequent method as well.
        /// </summary>
        private void SetObjectNamesSelectedIndex()
        {
            // Selects the first listed object that still resolves, probing each in order with
            // GetOmoObject in silent mode, and falls back to index 0 when none resolve. Each
            // failed probe purges that object's rows, and every probe is a lookup. Callers detach
            // the control's handler around this call, because setting SelectedIndex would
            // otherwise start a refresh.
            try
            {
                bool objectNameFound = false;
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // objects names are retrieved after the object selection
                        // find the first existing object and set the item as default
                        foreach (string objName in m_uimode1ObjectNamesListBox.Items)
                        {
                            // Warnings are suppressed so that probing a list with deleted objects
                            // shows no message boxes.
                            OmoObject omoObject = GetOmoObject(m_schemaCmbBx.Text, objName, true);
                            if (omoObject != null)
                            {
                                // first find this name in the ArrayList
                                int index = m_uimode1ObjectNamesListBox.Items.IndexOf(objName);
                                // IndexOf gives the position in the sorted list, and the first
                                // object that resolves wins.
                                if (index > -1)
                                {
                                    m_uimode1ObjectNamesListBox.SelectedIndex = index;
                                    objectNameFound = true;
                                    break;
                                }
                            }
                        }

                        // if no object is found to be valid then by default select first item.
                        if (!objectNameFound && m_uimode1ObjectNamesListBox.Items.Count > 0)
                        {
                            // When nothing resolves, the first item is still selected so that the
                            // controls have a selection.
                            m_uimode1ObjectNamesListBox.SelectedIndex = 0;
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        // objects names are retrieved after the object selection
                        // find the first existing object and set the item as default
                        foreach (string objName in m_uimode3ObjectNamesCmbBox.Items)
                        {
                            OmoObject omoObject = GetOmoObject(m_schemaCmbBx.Text, objName, true);
                            if (omoObject != null)
                            {
                                // first find this name in the ArrayList
                                int index = m_uimode3ObjectNamesCmbBox.Items.IndexOf(objName);
                                if (index > -1)
                                {
                                    m_uimode3ObjectNamesCmbBox.SelectedIndex = index;
                                    objectNameFound = true;
                                    break;
                                }
                            }
                        }

                        // if no object is found to be valid then by default select first item.
                        if (!objectNameFound && m_uimode3ObjectNamesCmbBox.Items.Count > 0)
                        {
                            m_uimode3ObjectNamesCmbBox.SelectedIndex = 0;
                        }
                        break;
                }
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.SetObjectNamesSelectedIndex", "Exception when setting user selection for object names", 0, exp);
                throw (exp);
            }
        }

        /// <summary>
        /// Privileges grid view table content click event. This method in turn computes the changes datatable and updates the buttons state.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_privsGridView_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Handles a click on an editable checkbox cell. It commits the toggle, applies the
            // grant/option coupling in the grid and commits again. It then pushes the values into
            // the working tables and reconciles the changes table. Preview and Apply are enabled
            // only while changes remain.
            try
            {
                // Header clicks, which have RowIndex -1, and read-only cells are ignored.
                if (e.RowIndex >= 0 && m_privsGridView[e.ColumnIndex, e.RowIndex].ReadOnly == false)
                {
                    // we need this to enable/disable Gratn/Grant with admin options using click event of other side
                    m_privsGridView.EndEdit(DataGridViewDataErrorContexts.Commit);

                    bool grantValue = false;
                    bool grantWithAdminValue = false;
                    // Unchecking Grant also clears the option in the same row; for example, a row
                    // with both boxes checked ends with both unchecked.
                    if (e.ColumnIndex == 1)
                    {
                        grantValue = (bool)m_privsGridView[1, e.RowIndex].Value;
                        if (!grantValue)
                            m_privsGridView[2, e.RowIndex].Value = false;
                    }
                    else if (e.ColumnIndex == 2)
                    {
                        // Checking the option also checks Grant, the reverse of the rule above.
                        grantWithAdminValue = (bool)m_privsGridView[2, e.RowIndex].Value;
                        if (grantWithAdminValue)
                            m_privsGridView[1, e.RowIndex].Value = true;
                    }

                    // we need this because the thechecbox states would only be updated in the grid once the row/column on which cell click event occured looses focus
                    // we can use the rowindex/colindex parameters to invalidate tht particulat row/column od the grid so data will be refreshed in the grid
                    // or we can use the end edit mechanism -- which has been utilized here
                    m_privsGridView.EndEdit(DataGridViewDataErrorContexts.Commit);
                    
                    // now we are logging any grnat/revoke or grant win admin or revoke win admin changes to update the underlying data table
                    // after clicking on grant checkbox first time, both underlying tables should get updated to have same value
                    // when while it is still yet to be commited in the grid, user makes a change by clicking similar checkbox again (which toggles its value) in grid,
                    // then the grid will throw data erros in the datatbles linked to it -- so it is desirbale to keep datatabkes without any dependency with the grid and relevant user logic, and update them spearately
                    // as user logic changes, and then bind fresh data table to the grid as grids are not UI to preserve data immaterial to app logic
                    UpdateWorkingDataTbls(e.ColumnIndex, e.RowIndex);
                    // This runs after UpdateWorkingDataTbls, so the diff sees the new working
                    // values.
                    UpdateChangesDataTbls(e.RowIndex);

                    // enable the preview and apply buttons only if there are pending changes
                    UpdatePreviewAndApplyBtn(IsChanged);
                }
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_privsGridView_CellContentClick", "Exception when processing user selection changes in privileges data grid", 0, exp);
            }
        }

        /// <summary>
        /// Privileges grid view table button painting event. This method in turn programmatically paints appropriate cell content based on the state, and
        /// figures out state of the check box.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_privsGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Owner-draws every data cell of columns 0 to 2. Column 0 gets the name as text.
            // Columns 1 and 2 get a bitmap chosen from the matching working rows: all true gives
            // selected, none true gives not-selected, a mix gives applies-to-some, and read-only
            // gives disabled. A red frame marks cells where any working row differs from its
            // original, and the chosen state is stored in the cell Tag.
            try
            {
                StringBuilder theSelectStatement = new StringBuilder(string.Empty, 300);
                string theName = string.Empty;
                string colName = string.Empty;
                // This starts true and is ANDed over the working rows, so it stays true when no
                // row matches.
                bool applyState = true;
                // This is ORed over the working rows and becomes true if any row holds the value.
                bool grantState = false;
                DataRow[] privilegesRows = null;
                DataRow[] workingTableprivilegesRows = null;

                DataTable privilegesTable = null;
                DataTable workingTable = null;

                // Header cells, with row -1, and any further columns fall through to the grid's
                // default painting.
                if (e.ColumnIndex >= 0 && e.ColumnIndex < 3)
                {
                    if (e.RowIndex >= 0)
                    {
                        theName = this.m_privsGridView[0, e.RowIndex].Value.ToString();

                        // A new set of brushes and a pen is created for each painted cell and
                        // disposed when the block ends.
                        using (Brush gridBrush = new SolidBrush(this.m_privsGridView.GridColor))
                        using (Brush backColorBrush = new SolidBrush(e.CellStyle.BackColor))
                        using (Brush disabledBrush = new SolidBrush(Color.LightGray))
                        using (Pen borderPen = new Pen(gridBrush))
                        {
                            // Set the cell background color only if not disabled cells
                            if (this.m_privsGridView[e.ColumnIndex, e.RowIndex].ReadOnly)
                            {
                                // for checkbox cell
                                if (this.m_privsGridView[1, e.RowIndex].ReadOnly)
                                {
                                    // disable the complete row
                                    e.Graphics.FillRectangle(disabledBrush, e.CellBounds);
                                }
                                else
                                {
                                    // disbale cell
                                    e.Graphics.FillRectangle(backColorBrush, e.CellBounds);
                                }
                            }
                            else
                            {
                                // for checkbox
                                e.Graphics.FillRectangle(backColorBrush, e.CellBounds);
                            }
                                
                            // The bottom and right grid lines are drawn by hand, because setting
                            // e.Handled suppresses the default painting.
                            e.Graphics.DrawLine(borderPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                            e.Graphics.DrawLine(borderPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                           
                            if (e.ColumnIndex == 0)
                            {
                                // The name is drawn 3 pixels in from the cell's top-left corner,
                                // using the form font.
                                e.Graphics.DrawString(theName, this.Font, Brushes.Black, e.CellBounds.X + 3, e.CellBounds.Y + 3);
                                e.Handled = true;
                            }
                            else // column index 1 and 2
                            {
                                if (e.ColumnIndex == 1)
                                {
                                    colName = OracleUIVPrivilegesDialog.GRANT_COLL;
                                }
                                else 
                                {
                                    colName = OracleUIVPrivilegesDialog.WITHGRANTOPTION_COLL;
                                }

                                // get checkbox size -- doesnt matter what state to find fixed glyph size
                                Size glyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled);
                                Point matchUpPoint = e.CellBounds.Location;
                                // This centres the glyph. For example, a 100 by 22 cell and a 13
                                // by 13 glyph give an offset of (43, 4).
                                matchUpPoint.Offset((e.CellBounds.Width - glyphSize.Width - 1) / 2, (e.CellBounds.Height - glyphSize.Height - 1) / 2);
                                Rectangle rectangle = new Rectangle(matchUpPoint, glyphSize);
                                
                                // get the state 
                                switch (UIMODE)
                                {
                                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                                        if (this.m_uimode1ObjectNamesListBox.SelectedItems.Count > 0 && this.m_uimode1userRoleCmbBox.SelectedItem != null)
                                        {
                                            theSelectStatement.Append(OracleUIVPrivilegesDialog.GRANTEE_COLL).Append(" ")
                                                .Append("=").Append(" ")
                                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode1userRoleCmbBox.Text)).Append("'")
                                                .Append(" ")
                                                .Append("AND").Append(" ")
                                                .Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                                .Append("=").Append(" ")
                                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                                .Append(" ")
                                                .Append("AND").Append(" ")
                                                .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                                .Append("=").Append(" ")
                                                .Append("'").Append(theName).Append("'")
                                                .Append(" ")
                                                .Append("AND").Append(" ")
                                                .Append(GetORExpression(OracleUIVPrivilegesDialog.OBJECTNAME_COLL, this.m_uimode1ObjectNamesListBox.SelectedItems));

                                            privilegesTable = objectPrivsDtbl;
                                            workingTable = w_objectPrivsDtbl;
                                        }
                                        break;
                                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                                        if (this.m_uimode2UserRoleListBox.SelectedItems.Count > 0)
                                        {
                                            theSelectStatement.Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                                .Append("=").Append(" ")
                                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(theName)).Append("'")
                                                .Append(" ")
                                                .Append("AND").Append(" ")
                                                .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode2UserRoleListBox.SelectedItems));

                                            if (IsGrantingSystemPrivileges)
                                            {
                                                privilegesTable = sysPrivsDtbl;
                                                workingTable = w_sysPrivsDtbl;
                                            }
                                            else
                                            {
                                                privilegesTable = roleRolesDtbl;
                                                workingTable = w_roleRolesDtbl;
                                            }
                                        }
                                        break;
                                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                                        if (this.m_uimode3UserRoleListBox.SelectedItems.Count > 0 && this.m_uimode3ObjectNamesCmbBox.SelectedItem != null)
                                        {
                                            theSelectStatement.Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                                .Append("=").Append(" ")
                                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_schemaCmbBx.Text)).Append("'")
                                                .Append(" ")
                                                .Append("AND").Append(" ")
                                                .Append(OracleUIVPrivilegesDialog.OBJECTNAME_COLL).Append(" ")
                                                .Append("=").Append(" ")
                                                .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(m_uimode3ObjectNamesCmbBox.Text)).Append("'")
                                                .Append(" ")
                                                .Append("AND").Append(" ")
                                                .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                                .Append("=").Append(" ")
                                                .Append("'").Append(theName).Append("'")
                                                .Append(" ")
                                                .Append("AND").Append(" ")
                                                .Append(GetORExpression(OracleUIVPrivilegesDialog.GRANTEE_COLL, this.m_uimode3UserRoleListBox.SelectedItems));

                                            privilegesTable = objectPrivsDtbl;
                                            workingTable = w_objectPrivsDtbl;
                                        }
                                        break;
                                }
                                
                                // Null tables mean the selection is incomplete, so the cell shows
                                // only its background and lines.
                                if (privilegesTable != null && workingTable != null)
                                {
                                    privilegesRows = privilegesTable.Select(theSelectStatement.ToString());
                                    workingTableprivilegesRows = workingTable.Select(theSelectStatement.ToString());

                                    bool privilegesValue = false;
                                    bool workingTableValue = false;
                                    bool isChanged = false;

                                    if (workingTableprivilegesRows != null && workingTableprivilegesRows.Length > 0)
                                    {
                                        // Original and working rows are paired by index, the same
                                        // way UpdateChangesDataTbls pairs them.
                                        for (int i = 0; i < workingTableprivilegesRows.Length; i++)
                                        {
                                            privilegesValue = privilegesRows[i][colName].ToString() == TRUE;
                                            workingTableValue = workingTableprivilegesRows[i][colName].ToString() == TRUE;
                                            applyState &= workingTableValue;
                                            grantState |= workingTableValue;
                                            if (privilegesValue != workingTableValue)
                                            {
                                                isChanged = true;
                                            }
                                        }
                                    }
                                    if (isChanged)
                                    {
                                        // A 4-pixel red frame around the glyph marks an unapplied
                                        // change in this column.
                                        e.Graphics.DrawRectangle(
                                            new Pen(Brushes.Red, 4.0f),
                                            rectangle);
                                    }
                                    
                                    // finally update the controls state from datatables
                                    OracleUIVPrivilegesDialog.CheckBoxStateForTag state = CheckBoxStateForTag.Checked;
                                    // Read-only is checked first, so a disabled cell never shows a
                                    // checked image.
                                    if (m_privsGridView[e.ColumnIndex, e.RowIndex].ReadOnly)
                                    {
                                        state = CheckBoxStateForTag.UnChecked;
                                        e.Graphics.DrawImage(this.m_disabledNotSelectedBmp, matchUpPoint);
                                    }
                                    else if (applyState)
                                    {
                                        state = CheckBoxStateForTag.Checked;
                                        e.Graphics.DrawImage(this.m_selectedBmp, matchUpPoint);
                                    }
                                    else if (!grantState)
                                    {
                                        state = CheckBoxStateForTag.UnChecked;
                                        e.Graphics.DrawImage(this.m_notSelectedBmp, matchUpPoint);
                                    }
                                    else
                                    {
                                        state = CheckBoxStateForTag.Intermediate;
                                        e.Graphics.DrawImage(this.m_appliesToSomeBmp, matchUpPoint);
                                    }
                                    // The state is stored in the cell Tag.
                                    m_privsGridView[e.ColumnIndex, e.RowIndex].Tag = state;
                                    e.Handled = true;
                                } // end of privilegesTable != null && workingTable != null
                                else
                                {
                                    // suppress default painting
                                    e.Handled = true;
                                }
                            } // end of column index 1 or 2
                        }
                    }
                } // end of col index in range
            }
            catch (Exception exp)
            {
                // Errors are logged, and painting carries on for the other cells.
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_privsGridView_CellPainting", "Exception when processing user selection changes in privileges data grid", 0, exp);
            }
        }

        /// <summary>
        /// Checks if user is granting system privileges or role privileges
        /// </summary>
        /// <returns> Returns true if user is granting system privileges and returns false for role privileges </returns>
        private bool IsGrantingSystemPrivileges
        {
            // The result is true only for the exact System Privileges text, so any other type, not
            // just Role, counts as roles.
            get
            {
                if (string.Compare(m_objectTypeCmbBx.Text, m_typeSystemPrivilege, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return true;
                }
                // roles case
                return false;
            }
        }

        /// <summary>
        /// Converts supplied collection to OR list of query expression to be applied on datatables.
        /// For example: (A or B or C) for ListBox.SelectedObjectCollection A,B,C
        /// For single item, (A) will be returned for ListBox.SelectedObjectCollection A
        /// </summary>
        /// <param name="columnName">column name to be compared</param>
        /// <param name="coll">listbox collection</param>
        /// <returns>OR expression of column equality comparisons enclosed in parentheses</returns>
        private string GetORExpression(string columnName, ListBox.SelectedObjectCollection coll)
        {
            // Builds a parenthesised OR of escaped equality tests. For example, column GRANTEE
            // with items A and B gives (GRANTEE = 'A' OR GRANTEE = 'B'), and an empty collection
            // gives just the parentheses.
            StringBuilder strBldr = new StringBuilder(string.Empty, 200);
            strBldr.Append("(");
            bool first = true;
            // Each item is cast to string, so the list must hold strings, as every list in this
            // dialog does.
            foreach (string objectName in coll)
            {
                if (!first)
                {
                    strBldr.Append(" ").Append("OR").Append(" ");
                }
                else
                {
                    first = false;
                }
                strBldr.Append(columnName);
                strBldr.Append(" ").Append("=").Append(" ");
                strBldr.Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(objectName)).Append("'");
            }
            strBldr.Append(")");
            return strBldr.ToString();
        }

        /// <summary>
        /// Indicates if user has modified any selection in the Grant/Revoke privileges dialog
        /// </summary>
        /// <returns>Returns true if user has modified any selection in the Grant/Revoke privileges dialog else returns false</returns>
        private bool IsChanged
        {
            // Modes 1 and 3 read objectChangesDtbl and mode 2 reads sysOrRolesChangesDtbl. Any row
            // means a pending change, and errors yield false.
            get
            {
                try
                {
                    DataTable changesTable = null;
                    switch (UIMODE)
                    {
                        case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                            changesTable = objectChangesDtbl;
                            break;
                        case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                            changesTable = sysOrRolesChangesDtbl;
                            break;
                    }
                    if (changesTable.Rows.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e.Message);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.IsChanged", "Exception when checking if user made any changes in privileges data grid", 0, e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns array list of privileges to be executed by the editor
        /// </summary>
        /// <returns>array list of grant/revoke SQL statements</returns>
        private ArrayList GetStmtToExecute()
        {
            // Turns the current mode's changes table into grant/revoke statements through
            // m_sqlGenerator, visiting the four operation codes in the Hashtable's enumeration
            // order. Mode 1 emits one statement per object and privilege, grouping grantees. Modes
            // 2 and 3 put all grants of one code into a single statement but emit revokes row by
            // row. Revoking the option is expressed as a revoke followed by a grant without it. On
            // any error the list is emptied.
            ArrayList sqlStmtsALst = new ArrayList();
            StringBuilder theSelectStmt = new StringBuilder(string.Empty, 300);
            string privilege = string.Empty;
            string schemaName = string.Empty;
            string objectName = string.Empty;
            string role = string.Empty;
            ArrayList ObjectALst = new ArrayList();
            ArrayList grantTOALst = new ArrayList();
            // This privilege name is handled separately: it goes through GetGrantRevokeARMPrivsSql
            // once per grantee, and the remaining privileges go through the generic system
            // privilege statement.
            string ARMPrivName = "ADMINISTER RESOURCE MANAGER";
            
            try
            {
                // Only the Queue type switches to the queue generator; Queue Table uses the object
                // generator.
                bool isQueueOrQueueTablePrivilege = false;
                if (string.Compare(m_objectTypeCmbBx.Text, m_typeQueue, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    isQueueOrQueueTablePrivilege = true;
                }

                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        // Hashtable key order is not insertion order, so statements for different
                        // operations can appear in any order relative to each other.
                        foreach (GROperations gR in m_grantRevokeOperationsHash.Keys)
                        {
                            theSelectStmt.Length = 0;
                            theSelectStmt.Append(OracleUIVPrivilegesDialog.GR_OPERATION_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append(m_grantRevokeOperationsHash[gR]);
                            
                            // These are all change rows that carry this operation code.
                            DataRow[] datarow = objectChangesDtbl.Select(theSelectStmt.ToString());
                            foreach (DataRow row in datarow)
                            {
                                privilege = row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString();
                                role = row[OracleUIVPrivilegesDialog.GRANTEE_COLL].ToString();
                                objectName = row[OracleUIVPrivilegesDialog.OBJECTNAME_COLL].ToString();
                                schemaName = row[OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL].ToString();
                                // In mode 1 each change row gives a privilege list of exactly one
                                // name.
                                grantTOALst.Clear();
                                grantTOALst.Add(privilege);
                                theSelectStmt.Length = 0;
                                // The filter selects the rows with the same code, object and
                                // privilege that are not yet included. In mode 1 these differ only
                                // in grantee.
                                theSelectStmt.Append(OracleUIVPrivilegesDialog.GR_OPERATION_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append(m_grantRevokeOperationsHash[gR])                                                 // gr operation
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(OracleUIVPrivilegesDialog.OWNERSCHEMANAME_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(schemaName)).Append("'")          // owner schema name
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(OracleUIVPrivilegesDialog.OBJECTNAME_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(Oracle.Management.Omo.Utils.EscapeSpecialStringLiteralCharacters(objectName)).Append("'")            // objectname
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(OracleUIVPrivilegesDialog.PRIVILEGE_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(privilege).Append("'")                                                                           // privilege
                                    .Append(" ")
                                    .Append("AND").Append(" ")
                                    .Append(OracleUIVPrivilegesDialog.INCLUDED_COLL).Append(" ")
                                    .Append("=").Append(" ")
                                    .Append("'").Append(OracleUIVPrivilegesDialog.FALSE).Append("'");
                                // The second argument of Select is the sort expression, so
                                // grantees come out in name order.
                                DataRow[] datarow2 = objectChangesDtbl.Select(theSelectStmt.ToString(), OracleUIVPrivilegesDialog.GRANTEE_COLL);
                                ObjectALst.Clear();
                                foreach (DataRow row2 in datarow2)
                                {
                                    // Rows are marked included so that later rows of the same
                                    // group in the outer loop find no matches and produce no
                                    // duplicate statement.
                                    row2[OracleUIVPrivilegesDialog.INCLUDED_COLL] = true;
                                    // Grantee names are wrapped in double quotes for the SQL.
                                    role = "\"" + row2[OracleUIVPrivilegesDialog.GRANTEE_COLL].ToString() + "\"";
                                    if (!ObjectALst.Contains(role))
                                    {
                                        ObjectALst.Add(role);
                                    }
                                }
                                theSelectStmt.Length = 0;
                                // The object reference is built as "schema"."object" from the
                                // change row's values.
                                theSelectStmt.Append("\"").Append(schemaName).Append("\"")
                                    .Append(".")
                                    .Append("\"").Append(objectName).Append("\"");

                                // Groups already emitted have an empty grantee list and are
                                // skipped.
                                if (grantTOALst.Count > 0 && ObjectALst.Count > 0)
                                {
                                    if (gR == GROperations.GRANT)
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                        else
                                        {
                                            // The queue generator returns a collection of
                                            // statements, which is why AddRange is used.
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                    }
                                    else if (gR == GROperations.GRANTWITHGRANTOPTION)
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), true));
                                        }
                                        else
                                        {
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), true));
                                        }
                                    }
                                    else if (gR == GROperations.REVOKEWITHGRANTOPTION)
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            // The generator's first flag means revoke. This change
                                            // is emitted as a revoke followed by a grant without
                                            // the option.
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                        else
                                        {
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                    }
                                    else if (gR == GROperations.REVOKE)
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                        else
                                        {
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        foreach (GROperations gR in m_grantRevokeOperationsHash.Keys)
                        {
                            theSelectStmt.Length = 0;
                            theSelectStmt.Append(OracleUIVPrivilegesDialog.GR_OPERATION_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append(m_grantRevokeOperationsHash[gR]);

                            DataRow[] datarow = sysOrRolesChangesDtbl.Select(theSelectStmt.ToString());
                            // For grant codes, every distinct grantee and every distinct privilege
                            // of this code is collected into the two lists that one statement
                            // receives.
                            if (gR == GROperations.GRANT || gR == GROperations.GRANTWITHGRANTOPTION)
                            {
                                grantTOALst.Clear();
                                ObjectALst.Clear();
                                foreach (DataRow row in datarow)
                                {
                                    role = "\"" + row[OracleUIVPrivilegesDialog.GRANTEE_COLL].ToString() + "\"";
                                    if (!ObjectALst.Contains(role))
                                    {
                                        ObjectALst.Add(role);
                                    }
                                    // Role names are quoted as identifiers, while system privilege
                                    // names stay bare.
                                    if (string.Compare(m_objectTypeCmbBx.Text, m_typeRole, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        privilege = "\"" + row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString() + "\"";
                                    else
                                        privilege = row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString();
                                    if (!grantTOALst.Contains(privilege))
                                    {
                                        grantTOALst.Add(privilege);
                                    }
                                }
                                if (grantTOALst.Count > 0 && ObjectALst.Count > 0)
                                {
                                    if (gR == GROperations.GRANT)
                                    {
                                        // When the special privilege is the only one, one
                                        // statement per grantee comes from its dedicated
                                        // generator.
                                        if (grantTOALst.Count == 1 && grantTOALst.Contains(ARMPrivName))
                                        {
                                            foreach (string s in ObjectALst)
                                            {
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(false, s, false));
                                            }
                                        }
                                        else if (grantTOALst.Contains(ARMPrivName))
                                        {
                                            // The special name is removed, the rest go into one
                                            // statement, and then one special statement is added
                                            // per grantee.
                                            grantTOALst.Remove(ARMPrivName);
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, grantTOALst, ObjectALst, false));
                                            foreach (string s in ObjectALst)
                                            {
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(false, s, false));
                                            }
                                        }
                                        else
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, grantTOALst, ObjectALst, false));
                                        }
                                    }
                                    else
                                    {
                                        if (grantTOALst.Count == 1 && grantTOALst.Contains(ARMPrivName))
                                        {
                                            foreach (string s in ObjectALst)
                                            {
                                                // The last argument of true carries the admin option
                                                // for the special privilege.
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(false, s, true));
                                            }
                                        }
                                        else if (grantTOALst.Contains(ARMPrivName))
                                        {
                                            grantTOALst.Remove(ARMPrivName);
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, grantTOALst, ObjectALst, true));
                                            foreach (string s in ObjectALst)
                                            {
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(false, s, true));
                                            }
                                        }
                                        else
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, grantTOALst, ObjectALst, true));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Revoke codes are emitted one change row at a time, each with its
                                // own grantee and privilege.
                                foreach (DataRow row in datarow)
                                {
                                    grantTOALst.Clear();
                                    ObjectALst.Clear();
                                    role = "\"" + row[OracleUIVPrivilegesDialog.GRANTEE_COLL].ToString() + "\"";
                                    ObjectALst.Add(role);
                                    if (string.Compare(m_objectTypeCmbBx.Text, m_typeRole, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        privilege = "\"" + row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString() + "\"";
                                    else
                                        privilege = row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString();
                                    grantTOALst.Add(privilege);

                                    if (gR == GROperations.REVOKEWITHGRANTOPTION)
                                    {
                                        if (grantTOALst.Count == 1 && grantTOALst.Contains(ARMPrivName))
                                        {
                                            foreach (string s in ObjectALst)
                                            {
                                                // Each grantee gets a revoke of the special
                                                // privilege followed by a grant without the option.
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(true, s, false));
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(false, s, false));
                                            }
                                        }
                                        else if (grantTOALst.Contains(ARMPrivName))
                                        {
                                            grantTOALst.Remove(ARMPrivName);
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(true, grantTOALst, ObjectALst, false));
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, grantTOALst, ObjectALst, false));

                                            foreach (string s in ObjectALst)
                                            {
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(true, s, false));
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(false, s, false));
                                            }
                                        }
                                        else
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(true, grantTOALst, ObjectALst, false));
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, grantTOALst, ObjectALst, false));
                                        }
                                    }
                                    else if (gR == GROperations.REVOKE)
                                    {
                                        if (grantTOALst.Count == 1 && grantTOALst.Contains(ARMPrivName))
                                        {
                                            foreach (string s in ObjectALst)
                                            {
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(true, s, false));
                                            }
                                        }
                                        else if (grantTOALst.Contains(ARMPrivName))
                                        {
                                            grantTOALst.Remove(ARMPrivName);
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(true, grantTOALst, ObjectALst, false));

                                            foreach (string s in ObjectALst)
                                            {
                                                sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeARMPrivsSql(true, s, false));
                                            }
                                        }
                                        else
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(true, grantTOALst, ObjectALst, false));
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        foreach (GROperations gR in m_grantRevokeOperationsHash.Keys)
                        {
                            theSelectStmt.Length = 0;
                            theSelectStmt.Append(OracleUIVPrivilegesDialog.GR_OPERATION_COLL).Append(" ")
                                .Append("=").Append(" ")
                                .Append(m_grantRevokeOperationsHash[gR]);

                            // These are the change rows for this code on the single mode 3 object.
                            DataRow[] datarow = objectChangesDtbl.Select(theSelectStmt.ToString());
                            
                            theSelectStmt.Length = 0;
                            // The object reference is built from the current controls rather than
                            // from the change rows.
                            theSelectStmt.Append("\"").Append(m_schemaCmbBx.Text).Append("\"")
                                .Append(".")
                                .Append("\"").Append(m_uimode3ObjectNamesCmbBox.Text).Append("\"");

                            if (gR == GROperations.GRANT || gR == GROperations.GRANTWITHGRANTOPTION)
                            {
                                grantTOALst.Clear();
                                ObjectALst.Clear();
                                foreach (DataRow row in datarow)
                                {
                                    role = "\"" + row[OracleUIVPrivilegesDialog.GRANTEE_COLL].ToString() + "\"";
                                    if (!ObjectALst.Contains(role))
                                    {
                                        ObjectALst.Add(role);
                                    }
                                    if (string.Compare(m_objectTypeCmbBx.Text, m_typeRole, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        privilege = "\"" + row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString() + "\"";
                                    else
                                        privilege = row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString();
                                    if (!grantTOALst.Contains(privilege))
                                    {
                                        grantTOALst.Add(privilege);
                                    }
                                }
                                if (grantTOALst.Count > 0 && ObjectALst.Count > 0)
                                {
                                    if (gR == GROperations.GRANT)
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                        else
                                        {
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                    }
                                    else
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), true));
                                        }
                                        else
                                        {
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), true));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (DataRow row in datarow)
                                {
                                    grantTOALst.Clear();
                                    ObjectALst.Clear();
                                    role = "\"" + row[OracleUIVPrivilegesDialog.GRANTEE_COLL].ToString() + "\"";
                                    ObjectALst.Add(role);
                                    if (string.Compare(m_objectTypeCmbBx.Text, m_typeRole, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        privilege = "\"" + row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString() + "\"";
                                    else
                                        privilege = row[OracleUIVPrivilegesDialog.PRIVILEGE_COLL].ToString();
                                    grantTOALst.Add(privilege);

                                    if (gR == GROperations.REVOKEWITHGRANTOPTION)
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                        else
                                        {
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(false, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                    }
                                    else if (gR == GROperations.REVOKE)
                                    {
                                        if (!isQueueOrQueueTablePrivilege)
                                        {
                                            sqlStmtsALst.Add(m_sqlGenerator.GetGrantRevokeObjectPrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                        else
                                        {
                                            sqlStmtsALst.AddRange(m_sqlGenerator.GetGrantRevokeQueuePrivsSQL(true, grantTOALst, ObjectALst, theSelectStmt.ToString(), false));
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
                return sqlStmtsALst;
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
                // if we have reached inside the catch block, we are returning empty array list obj as there can be valid reasons to be here
                // we dont want to fail the current operation for which this is an auxiliary method
                sqlStmtsALst.Clear();
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.GetStmtToExecute", "Exception when getting SQL statements to execute", 0, e);
                return sqlStmtsALst;
            }
        }

        /// <summary>
        /// This method prepares SQL Statements and executes them by calling OMO and updates the schema browser
        /// </summary>
        private void ApplyChanges()
        {
            // Runs the statements from GetStmtToExecute one at a time on the connection, echoing
            // each one and its outcome to the output pane. After a failure before the last
            // statement, the user may stop; statements already executed stay in effect. With no
            // statements, nothing is written.
            ArrayList sqlStmtsALst = GetStmtToExecute();
            int sqlStmtsCount = sqlStmtsALst.Count;

            if (sqlStmtsCount > 0)
            {
                // The header is written only when there is at least one statement to run.
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(GROUTPUTSTR);
                string sqlStmtStr = null;
                
                // iterate through the list of current sql statements
                for (int i = 0; i < sqlStmtsCount; i++)
                {
                    sqlStmtStr = sqlStmtsALst[i] as string;
                    try
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(sqlStmtStr);
                        // first execute the current sql statement
                        m_uilPrivilegesDialog.ConnCtx.UILConn.OmoConn.ExecuteGrantRevokePrivilege(sqlStmtStr);
                        // A success line follows each statement that ran without an exception.
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    }
                    catch (Exception e)
                    {
                        // The failing statement text is logged with the exception.
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.ApplyChanges", string.Format("Exception when executing sql statements for user changes in Grant/Revoke privileges dialog. Error Executing: {0}. Do you want to continue?", sqlStmtStr), 0, e);
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
                        StringBuilder errMsgStr = new StringBuilder(string.Empty, 200);
                        errMsgStr.Append(OracleSVCRes.GetString(OracleRESStr.LblGRErrorExecuting))
                                    .Append("\r\n")
                                    .Append(string.Format(OracleSVCRes.GetString(OracleRESStr.LblGRErrorMessage), "\"" + e.Message + "\""));
                        // If this was not the last statement, the user is asked whether to
                        // continue, with No as the default button.
                        if (i < sqlStmtsCount - 1)
                        {
                            // if not last statement, ask user to continue
                            errMsgStr.Append("\r\n").Append("\r\n")
                                    .Append(string.Format(OracleSVCRes.GetString(OracleRESStr.LblGRContinue)));
                            OracleVSGMsgBoxBtn retValue = OracleUILGlobal.VSGPkg.ShowMessageBox(
                                OracleUILGlobal.UILContext.MessageBoxTitle,
                                errMsgStr.ToString(),
                                0,
                                OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No,
                                OracleVSGMsgBoxIcon.Query);
                            // Answering No stops the loop, but the footer below is still written.
                            if (retValue.DialogResult == DialogResult.No)
                                break;
                        }
                        else
                        {
                            // A failure on the last statement gets an OK-only message.
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                errMsgStr.ToString(),
                                0,
                                OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.NoIcon);
                        }
                    }
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
        }

        /// <summary>
        /// Removes the rows (or objects) from the data table if any rows exist for provided table and grantee. This is called while refreshing the dialog
        /// to have fresh list of user privileges over objects.
        /// </summary>
        /// <param name="dt">table to be processed. Note this is ref paramter so the rows removed will retected in the dt object passed by reference</param>
        /// <param name="strGrantee">grantee for which rows need to be removed</param>
        private void RemoveRowsFromDataTableForGrantee(ref DataTable dt, string strGrantee)
        {
            // now as the changes have been applied we need to clear up the anticipated and mirror data tables and reset the dialog so the end user can either cancel or work
            // note that we can still have the changes table as such as the changes were applied to the database and the user can choose to continue to work on the same grantee
            // for current grantee, we need to clean up each of the existing privileges datatables, and this seperate method does this cleanup for ease of understanding
            DataRow datarow;
            // The loop walks backwards, so removing row i does not shift the rows still to be
            // visited.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                datarow = dt.Rows[i];
                // The as-string cast yields null for DBNull, which Equals treats as no match.
                if (strGrantee.Equals(datarow[OracleUIVPrivilegesDialog.GRANTEE_COLL] as string))
                {
                    // this removes the record form the object list which was queried earlier and matches the grantee
                    dt.Rows.Remove(datarow);
                }
            }
        }

        /// <summary>
        /// Event invoked on Apply button click, this method in turn applies all the changes by calling ApplyChanges method
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void applyBtn_Click(object sender, System.EventArgs e)
        {
            // Applies the pending changes, then drops the affected grantees' original and working
            // rows and their fetched markers so that UpdateDataTables reloads them. It clears the
            // changes table and refreshes, and the dialog stays open for more edits.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // This executes all pending statements before the cached rows are discarded.
                ApplyChanges();
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                        string grantee = m_uimode1userRoleCmbBox.Text;

                        // Mode 1 has one grantee, and every object row of that grantee is removed,
                        // including rows of other schemas or types.
                        RemoveRowsFromDataTableForGrantee(ref objectPrivsDtbl, grantee);
                        RemoveRowsFromDataTableForGrantee(ref w_objectPrivsDtbl, grantee);

                        // last, but not least, remove the user/role combination from the list of fetched information
                        objectFetchedPrivsList.Remove(grantee);

                        // now clear any changes made
                        objectChangesDtbl.Clear();
                        break;
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        foreach (string grantees in m_uimode3UserRoleListBox.SelectedItems)
                        {
                            RemoveRowsFromDataTableForGrantee(ref objectPrivsDtbl, grantees);
                            RemoveRowsFromDataTableForGrantee(ref w_objectPrivsDtbl, grantees);

                            // last, but not least, remove the user/role combination from the list of fetched information
                            objectFetchedPrivsList.Remove(grantees);
                        }

                        // now clear any changes made
                        objectChangesDtbl.Clear();
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        foreach (string grantees in m_uimode2UserRoleListBox.SelectedItems)
                        {

                            // In mode 2, only the tables for the current type are cleared for each
                            // selected grantee.
                            if (IsGrantingSystemPrivileges)
                            {
                                RemoveRowsFromDataTableForGrantee(ref sysPrivsDtbl, grantees);
                                RemoveRowsFromDataTableForGrantee(ref w_sysPrivsDtbl, grantees);

                                // last, but not least, remove the user/role combination from the list of fetched information
                                sysFetchedPrivsList.Remove(grantees);
                            }
                            else
                            {
                                RemoveRowsFromDataTableForGrantee(ref roleRolesDtbl, grantees);
                                RemoveRowsFromDataTableForGrantee(ref w_roleRolesDtbl, grantees);
                                roleFetchedRolesList.Remove(grantees);
                            }
                        }
                        // now clear any changes made
                        sysOrRolesChangesDtbl.Clear();
                        break;
                }

                UpdatePreviewAndApplyBtn(false);
                // The reload fetches fresh state for the same selection.
                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.applyBtn_Click", "Exception when processing Apply Button Click in Privileges dialog", 0, exp);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Event invoked on Ok button click, this method in turn applies all the changes by calling ApplyChanges method
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void okBtn_Click(object sender, System.EventArgs e)
        {
            // The OK button's DialogResult is OK, so a modally shown form closes after this
            // handler whether or not statements failed.
            try
            {
                // The changes are applied without any table refresh, since the form is closing.
                ApplyChanges();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.okBtn_Click", "Exception when processing OK Button Click in Privileges dialog", 0, exp);
            }
        }

        /// <summary>
        /// Event invoked on Preview SQL button click, this method in turn pulls all the new changes that have been selected by user in the privileges dialog and 
        /// displays them in the Preview SQL dialog.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_previewSqlBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Shows the pending statements in the preview dialog, each followed by a line
                // holding a slash, with consecutive statements separated by a line break.
                // Afterwards it resets the included flag of every change row, so the same
                // statements are generated again.
                StringBuilder sqlStatmentsSB = new StringBuilder(string.Empty);

                bool newSqlStatementPulledIn = true;

                // GetStmtToExecute sets INCLUDED on mode 1 rows, which must be reset below, or the
                // next call would skip them.
                ArrayList statements = GetStmtToExecute();
                foreach (string sqlStmt in statements)
                {
                    if (newSqlStatementPulledIn)
                    {
                        newSqlStatementPulledIn = false;
                    }
                    else
                    {
                        sqlStatmentsSB.Append("\r\n");
                    }
                    // ReplaceCntlChar is applied to each statement before it is shown.
                    sqlStatmentsSB.Append(OracleUILHelper.ReplaceCntlChar(sqlStmt)).Append("\r\n/");
                }

                // Launch Preview SQL Dialog
                OracleUILPreviewSqlDialog previewSQLDlg = new OracleUILPreviewSqlDialog(sqlStatmentsSB, string.Empty, string.Empty, OracleUILObjectType.Privilege, m_uilPrivilegesDialog.ConnCtx);
                // This runs the preview dialog over the collected text.
                previewSQLDlg.Run();

                // once the user is done, reset the included flag so the statements are pulled in again next time
                DataTable dt = null;
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        dt = objectChangesDtbl;
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        dt = sysOrRolesChangesDtbl;
                        break;
                }
                // Every change row of the current mode gets INCLUDED set back to false, so Apply
                // or a later preview regenerates the same statements.
                foreach (DataRow row in dt.Select())
                {
                    row[OracleUIVPrivilegesDialog.INCLUDED_COLL] = false;
                }
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_previewSqlBtn_Click", "Exception when processing Preview SQL Button Click in Privileges dialog", 0, exp);
            }
        }

        /// <summary>
        /// Event invoked on Help button click, this method in turn loads appropriate help topic
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_helpBtn_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The Help button opens the same topic as F1.
                DisplayF1Help("Oracle.ODT.VSDevTools.Grant_Revoke_Privileges_Dialog");
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_helpBtn_Click", "Exception when processing Help Button Click in Privileges dialog", 0, exp);
            }
        }

        /// <summary>
        /// Event invoked on F1 key press, this method in turn loads appropriate help topic
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Grant_Revoke_Privileges_Dialog");
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp);
                // The event is left unhandled on failure, so the default help processing can still
                // run.
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.OnHelpRequested", "Exception when launching F1 help for the Privileges dialog", 0, exp);
                return;
            }
            // Success marks the F1 request as handled.
            e.Handled = true;
        }

        /// <summary>
        /// This method is invoked when user changes selection of a list box. In turn this method resets the pending changes and refreshes the privileges.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void ListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Shared by the three multi-select lists: any selection change discards the mode's
            // unapplied edits by recopying the working table and clearing the changes, then
            // reloads for the new selection. In mode 2 only the table for the current type is
            // reset.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Modes 1 and 3 share the object tables, so the reset is the same for both.
                switch (UIMODE)
                {
                    case UIMODEENUM.OBJPRIV_TO_SINGLE_USER_OR_ROLE:
                    case UIMODEENUM.OBJPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        w_objectPrivsDtbl.Clear();
                        w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                        objectChangesDtbl.Clear();
                        break;
                    case UIMODEENUM.SYSTEMPRIV_TO_MULTIPLE_USER_OR_ROLE:
                        if (IsGrantingSystemPrivileges)
                        {
                            w_sysPrivsDtbl.Clear();
                            w_sysPrivsDtbl = sysPrivsDtbl.Copy();
                        }
                        else
                        {
                            w_roleRolesDtbl.Clear();
                            w_roleRolesDtbl = roleRolesDtbl.Copy();
                        }
                        sysOrRolesChangesDtbl.Clear();
                        break;
                }

                UpdatePreviewAndApplyBtn(false);
                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.ListBox_SelectedIndexChanged", "Exception when user selection changed in list box in Privileges dialog", 0, exp);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Event for disabling the sort mechanism for privileges grid view table
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_privsGridView_ColumnAdded(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
        {
            // Sorting is disabled, so rows stay in the order RefreshPrivilegesGrid built them.
            e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// user or role radio button selection event for UIMODE1. This method in turn refreshes the user/role list.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_uimode1userRadioBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            // The handler fires for both mode 1 radios, since they share a group box. The list is
            // refilled with users or roles and the first one is selected.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                w_objectPrivsDtbl.Clear();
                w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                objectChangesDtbl.Clear();

                // The list is refilled for users or roles according to the user radio's new state.
                RefreshUserRoleNamesControls(m_uimode1userRadioBtn.Checked);
                if (this.m_uimode1userRoleCmbBox.Items.Count > 0)
                {
                    // Selecting index 0 starts m_uimode1userRoleCmbBox_SelectedIndexChanged, which
                    // reloads the tables and grid; this handler does not reload them itself.
                    this.m_uimode1userRoleCmbBox.SelectedIndex = 0;
                }
                UpdatePreviewAndApplyBtn(false);
            }
            catch (Exception e1)
            {
                OracleSVCDbg.WriteLine(e1.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_uimode1userRadioBtn_CheckedChanged", "Exception when processing user/role radio button check changed in Privileges dialog", 0, e1);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Event invoked on change of user/role names dropdown, this method in turn refreshes privileges
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_uimode1userRoleCmbBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A new grantee discards the edits and then reloads the tables, caption and grid in
            // that order.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                w_objectPrivsDtbl.Clear();
                w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                objectChangesDtbl.Clear();
                UpdatePreviewAndApplyBtn(false);

                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_uimode1userRoleCmdBox_SelectedIndexChanged", "Exception when processing object name combobox user selection changed in Privileges dialog", 0, exp);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// user or role radio button selection event for UIMODE2. This method in turn refreshes the user/role list.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_uimode2userRadioBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both the system and the role working tables are reset, since mode 2 can hold either.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                w_sysPrivsDtbl.Clear();
                w_sysPrivsDtbl = sysPrivsDtbl.Copy();
                w_roleRolesDtbl.Clear();
                w_roleRolesDtbl = roleRolesDtbl.Copy();
                sysOrRolesChangesDtbl.Clear();

                RefreshUserRoleNamesControls(m_uimode2userRadioBtn.Checked);
                if (this.m_uimode2UserRoleListBox.Items.Count > 0)
                {
                    // Selecting the first grantee starts ListBox_SelectedIndexChanged, which
                    // performs the reload.
                    this.m_uimode2UserRoleListBox.SelectedIndex = 0;
                }
                UpdatePreviewAndApplyBtn(false);
            }
            catch (Exception e1)
            {
                OracleSVCDbg.WriteLine(e1.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_uimode2RadioBtn_CheckedChanged", "Exception when processing user/role radio button user selection changed in Privileges dialog", 0, e1);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// user or role radio button selection event for UIMODE3. This method in turn refreshes the user/role list.
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_uimode3UserRadioBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            // The user/role switch in mode 3 resets only the object tables and relies on the list
            // selection below to trigger the reload.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                w_objectPrivsDtbl.Clear();
                w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                objectChangesDtbl.Clear();

                RefreshUserRoleNamesControls(m_uimode3UserRadioBtn.Checked);
                if (this.m_uimode3UserRoleListBox.Items.Count > 0)
                {
                    // Selecting the first grantee starts ListBox_SelectedIndexChanged, which
                    // fetches and redraws.
                    this.m_uimode3UserRoleListBox.SelectedIndex = 0;
                }
                UpdatePreviewAndApplyBtn(false);
            }
            catch (Exception e1)
            {
                OracleSVCDbg.WriteLine(e1.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_uimodeUserRadioBtn_CheckedChanged", "Exception when processing user/role radio button selection changed in Privileges dialog", 0, e1);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Event invoked on change of object names dropdown, this method in turn refreshes privileges
        /// </summary>
        /// <param name="sender">The object which sends this event</param>
        /// <param name="e">The event parameters</param>
        private void m_uimode3ObjectNamesCmbBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A new mode 3 object discards pending object edits and then reloads the tables,
            // caption and grid.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                w_objectPrivsDtbl.Clear();
                w_objectPrivsDtbl = objectPrivsDtbl.Copy();
                objectChangesDtbl.Clear();
                UpdatePreviewAndApplyBtn(false);

                UpdateDataTables();
                UpdatePrivilegeGridGrpBoxLabel();
                RefreshPrivilegesGrid();
            }
            catch (Exception exp)
            {
                OracleSVCDbg.WriteLine(exp.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVPrivilegesDialog.m_uimode3ObjectNamesCmbBox_SelectedIndexChanged", "Exception when processing object name user selection changed in Privileges dialog", 0, exp);
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        #endregion Privilege Dialog Private Member Definitions
    }
}
