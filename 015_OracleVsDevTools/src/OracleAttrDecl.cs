using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using VSCommandTable = Microsoft.VisualStudio.Shell.Interop.Constants;

namespace Oracle.VsDevTools
{
    public class OracleUILConnEventArgs : System.EventArgs
    {
        public readonly OracleUILConn Conn;
        
        public OracleUILConnEventArgs (OracleUILConn conn) { Conn = conn; }
    }

    /// <summary>
    /// Raised when a connection's state changes. It carries the previous state, and the new one is
    /// read from Conn.State.
    /// </summary>
    public class OracleUILConnStateChangedEventArgs : OracleUILConnEventArgs
    {
        public readonly OracleUILConnState OldState;

        public OracleUILConnStateChangedEventArgs (OracleUILConn conn, 
            OracleUILConnState oldState) : base (conn)
        {
            OldState = oldState;
        }

        /// <summary>
        /// The set of state flags reported for this event, derived from OldState and the
        /// connection's current State when the property is read rather than when the event is
        /// raised.
        /// </summary>
        public OracleUILConnState ChangedState
        {
            // The flags that differ between OldState and the current State.
            get { return OldState ^ Conn.State; }
        }
    }

    /// <summary>
    /// Raised when connection properties change. The dictionary passed by the raiser is stored
    /// as-is, without copying.
    /// </summary>
    public class OracleUILConnPropsChangedEventArgs : OracleUILConnEventArgs
    {
        public readonly System.Collections.IDictionary PropsChanged;

        public OracleUILConnPropsChangedEventArgs (OracleUILConn conn, 
            System.Collections.IDictionary propsChanged)
            : base (conn) { PropsChanged = propsChanged; }
    }

    /// <summary>
    /// Per-connection values held so they need not be fetched again. Both type lists are always
    /// non-null after construction.
    /// </summary>
    internal class OracleUILOmoConnCachedProperties
    {
        internal Oracle.Management.Omo.TypeUtilsBase TypeUtilsBaseInstance { get; private set; }
        internal string DefaultLoggedInSchemaName { get; private set; }
        internal System.Collections.ArrayList SupportedPlstypes { get; private set; }
        internal System.Collections.ArrayList SupportedDBTypes { get; private set; }
        internal OracleUILOmoConnCachedProperties(Management.Omo.TypeUtilsBase typeUtilsBase,
            string defSchameName, System.Collections.ArrayList suppPlStypes, System.Collections.ArrayList suppDbTypes)
        {
            TypeUtilsBaseInstance = typeUtilsBase;
            DefaultLoggedInSchemaName = defSchameName;
            // A copy is made so that later changes to the caller's list are not seen here, and a
            // null argument becomes an empty list.
            SupportedPlstypes = new System.Collections.ArrayList();
            if (suppPlStypes != null)
            {
                SupportedPlstypes.AddRange(suppPlStypes);
            }
            SupportedDBTypes = new System.Collections.ArrayList();
            if (suppDbTypes != null)
            {
                SupportedDBTypes.AddRange(suppDbTypes);
            }
        }

        /// <summary>
        /// The clone shares the same TypeUtilsBase instance, but the constructor builds new lists.
        /// Adding to or removing from the clone's type lists therefore leaves the original's lists
        /// unchanged, while the list elements themselves are shared.
        /// </summary>
        internal OracleUILOmoConnCachedProperties Clone()
        {
            return new OracleUILOmoConnCachedProperties(TypeUtilsBaseInstance, DefaultLoggedInSchemaName, SupportedPlstypes, SupportedDBTypes); 
        }

    }
    #region OracleUILUDTDetails
    /// <summary>
    /// UDT General Attributes to be  used for generating a class
    /// </summary>
    public class OracleUILUDTDetails
    {
        private string m_Name;
        private string m_FileName;
        private string m_NameSpace;
        private string m_Classname;
        private string m_schemaName;
        private string m_Superclass;
        private string m_OrclObjType;
        private bool m_isPrimitiveType;
        private bool m_isClassGenerated;
        private bool m_isFileAddedToProject;
        private bool m_isFinal;
        private bool m_isObjectSelected;
        private OracleUILClassGenWizard.ProjectDetails m_prjDetails;
        private bool m_inheritFromProject;
        
        /// <summary>
        /// get and set the Name of the attribute
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// get and set the filename where the class to be generated
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        /// <summary>
        /// get and set the namespace of the project in which file to be generated
        /// </summary>
        public string NameSpace
        {
            get { return m_NameSpace; }
            set { m_NameSpace = value; }
        }

        /// <summary>
        /// get and set the classname of the file to be generated
        /// </summary>
        public string ClassName
        {
            get { return m_Classname; }
            set { m_Classname = value; }
        }

        /// <summary>
        /// SchemaName of the Db to from where UDTs are selected
        /// </summary>
        public string SchemaName
        {
            get { return m_schemaName; }
            set { m_schemaName = value; }
        }

        /// <summary>
        /// get and set Inheritance details
        /// </summary>
        public string SuperClass
        {
            get { return m_Superclass; }
            set { m_Superclass = value; }
        }
        
        /// <summary>
        /// Type of of the Oracle Type
        /// </summary>
        public string OracleObjType
        {
            get { return m_OrclObjType; }
            set { m_OrclObjType = value; }
        }

        /// <summary>
        /// get and set as to whether this is a primitive type
        /// </summary>
        public bool IsPrimitive
        {
            get { return m_isPrimitiveType; }
            set { m_isPrimitiveType = value; }
        }

        /// <summary>
        /// Class containing all stuff needed for generating a class excluding attributes or elements
        /// </summary>
        public OracleUILUDTDetails(string udtName, string fileName, string namespaceName, 
            string className, string superClassName)
        {
            m_Name = udtName;
            m_FileName = fileName;
            m_NameSpace = namespaceName;
            m_Classname = className;
            m_isClassGenerated = false;
            m_isFileAddedToProject = false;
            // New details start selected, with no class generated and no file added. IsFinal,
            // IsPrimitive and InheritFromProject start false, and SchemaName, OracleObjType and
            // ProjectDetails start null until set.
            m_isObjectSelected = true;
            m_Superclass = superClassName;
        }

        /// <summary>
        /// get and set whether a class is generated for the source or not
        /// </summary>
        public bool IsClassGenerated
        {
            get { return m_isClassGenerated; }
            set { m_isClassGenerated = value; }
        }

        /// <summary>
        /// get and set whether the file is added to project or not
        /// </summary>
        public bool IsFileAddedToProject
        {
            get { return m_isFileAddedToProject; }
            set { m_isFileAddedToProject = value; }
        }

        /// <summary>
        /// get and set as to wether this class can be inherited or not
        /// </summary>
        public bool IsFinal
        {
            get { return m_isFinal; }
            set { m_isFinal = value; }
        }

        /// <summary>
        /// get and set whether the class file needs to be regenerated or is an already generated file
        /// </summary>
        public bool IsObjectSelected
        {
            get { return m_isObjectSelected; }
            set { m_isObjectSelected = value; }
        }

        /// <summary>
        /// get and set the project details related to this UDT
        /// </summary>
        public OracleUILClassGenWizard.ProjectDetails ProjectDetails
        {
            get { return m_prjDetails; }
            set { m_prjDetails = value; }
        }

        /// <summary>
        /// Get/set to know whether the udt inherits its base class from the project
        /// </summary>
        public bool InheritFromProject 
        {
            get { return m_inheritFromProject; }
            set { m_inheritFromProject = value; }
        }

    }
    #endregion

    #region OracleUILCollectionDetails
    /// <summary>
    /// Class containing all attributes for generating a Oracle Collection File
    /// </summary>
    public sealed class OracleUILCollectionDetails : OracleUILUDTDetails
    {
        private string m_dbAttributeName;
        private string m_dbType;
        private string m_dotnetDataType;
        private string m_CollClassType;
        private string m_propertyName;
        private OracleUILAccessModifier m_propertyAccess;
        
        /// <summary>
        /// get and set the attribute name in the database
        /// </summary>
        public string AttributeName
        {
            get { return m_dbAttributeName; }
            set { m_dbAttributeName = value; }
        }

        /// <summary>
        /// get and set the database type of the element
        /// </summary>
        public string DbType
        {
            get { return m_dbType; }
            set { m_dbType = value; }
        }

        /// <summary>
        /// get and set the related .net data type
        /// </summary>
        public string DotNetDataType
        {
            get { return m_dotnetDataType; }
            set { m_dotnetDataType = value; }
        }
        
        /// <summary>
        /// get and sets the name of the array class in .net
        /// </summary>
        public string CollClassType
        {
            get { return m_CollClassType; }
            set { m_CollClassType = value; }
        }

        /// <summary>
        /// get and set the name of the .net property
        /// </summary>
        public string PropertyName
        {
            get { return m_propertyName; }
            set { m_propertyName = value; }
        }

        /// <summary>
        /// get and set the access modifier of the property
        /// </summary>
        public OracleUILAccessModifier PropertyAccess
        {
            get { return m_propertyAccess; }
            set { m_propertyAccess = value; }
        }
        
        /// <summary>
        /// Collection details class
        /// </summary>
        public OracleUILCollectionDetails(string collName, string fileName, string namespaceName, 
            string className, string superClassName):
            base(collName, fileName, namespaceName, className, superClassName)
        {
        }
    }
    #endregion

    #region OracleUILObjectDetails
    /// <summary>
    /// Class containing all attributes for generating a Oracle Object File
    /// </summary>
    public sealed class OracleUILObjectDetails : OracleUILUDTDetails
    {
        private System.Collections.Hashtable m_attributesCollection;

        /// <summary>
        /// get and set the attributes of the object
        /// </summary>
        public System.Collections.Hashtable AttributesCollection
        {
            get { return m_attributesCollection; }
            set { m_attributesCollection = value; }
        }

        /// <summary>
        /// Object details class
        /// </summary>
        public OracleUILObjectDetails(string objectName, string fileName, string namespaceName, 
            string className, string superClassName):
            base(objectName, fileName, namespaceName, className, superClassName)
        {
            // The attribute table starts empty rather than null, so callers can add to it
            // directly, although the setter may still replace it with null.
            m_attributesCollection = new System.Collections.Hashtable();
        }
    }
    #endregion

    /// <summary>
    /// This class describes an attribute/element belonging to a type/object in an Oracle UDT and stored in the OracleUILObjectDetails class
    /// </summary>
    public sealed class OracleUILAttributes
    {
        private string m_attribName;
        private string m_dbType;
        private string m_dotnetDataType;
        private string m_className;
        private string m_propertyName;
        private OracleUILAccessModifier m_propertyAccess;
        private bool m_isSelected;
        private string m_typeSchema;
        private string m_userDefinedType;
        private bool m_isCollType;

        /// <summary>
        /// get and set the attribute name in the database
        /// </summary>
        public string AttribName
        {
            get { return m_attribName; }
            set { m_attribName = value; }
        }

        /// <summary>
        /// get and set the database type of the attribute
        /// </summary>
        public string DbType
        {
            get { return m_dbType; }
            set { m_dbType = value; }
        }

        /// <summary>
        /// get and set the .net datatype of the attribute
        /// </summary>
        public string DotNetDataType
        {
            get { return m_dotnetDataType; }
            set { m_dotnetDataType = value; }
        }

        /// <summary>
        /// get and set the classname associated with the udt object type
        /// </summary>
        public string ClassName
        {
            get { return m_className; }
            set { m_className = value; }
        }

        /// <summary>
        /// get and set the propertyname
        /// </summary>
        public string PropertyName
        {
            get { return m_propertyName; }
            set { m_propertyName = value; }
        }

        /// <summary>
        /// get and set the access modifier of the property
        /// </summary>
        public OracleUILAccessModifier PropertyAccess
        {
            get { return m_propertyAccess; }
            set { m_propertyAccess = value; }
        }
        
        /// <summary>
        /// get and set whether the attribute is selected or not
        /// </summary>
        public bool IsSelected
        {
            get { return m_isSelected; }
            set { m_isSelected = value; }
        }

        /// <summary>
        /// get and set the schema name of the attribute
        /// </summary>
        public string TypeSchema
        {
            get { return m_typeSchema; }
            set { m_typeSchema = value; }
        }


        /// <summary>
        /// get and set the name of the udt object is the datatype is of udt object type
        /// </summary>
        public string UserDefinedType
        {
            get { return m_userDefinedType; }
            set { m_userDefinedType = value; }
        }

        /// <summary>
        /// get and set the attibute information if it is a collection type
        /// </summary>
        public bool IsCollectionType
        {
            // Set when the attribute's type is a collection, which allows it to be told apart from
            // other user-defined attribute types.
            get { return m_isCollType; }
            set
            {
                m_isCollType = value;
            }
        }
    }

    /// <summary>
    /// Base for dialog logic that wraps an OracleUIVDialogBase. Run calls PreRun, shows the dialog,
    /// calls PostRun with its result, and then raises a user-cancel exception if Cancelled was set.
    /// </summary>
    public abstract class OracleUILDialogBase
    {
        private OracleUIVDialogBase m_uivDialog;
        private bool m_cancelled;

        public OracleUILDialogBase()
        {
            m_cancelled = false;
        }

        public OracleUIVDialogBase UIVDialog { get { return m_uivDialog; } set { m_uivDialog = value; } }
        public bool Cancelled
        {
            get { return m_cancelled; }
        }

        protected void SetCancelled(bool value) { m_cancelled = value; }

        /// <summary>
        /// Shows the dialog over the package's default dialog parent.
        /// </summary>
        public virtual void Run()
        {
            Run(OracleUILGlobal.VSGPkg.DialogParent);
        }

        public virtual void Run(System.Windows.Forms.IWin32Window dialogParent)
        {
            // The flag is reset at the start of every run so a cancellation left over from an
            // earlier run does not abort this one.
            m_cancelled = false;
            PreRun();
            // PreRun is the last chance for a derived class to assign UIVDialog; running without
            // one throws through the debug helper before any window is shown.
            OracleSVCDbg.ThrowIf(m_uivDialog == null);
            System.Windows.Forms.DialogResult result = m_uivDialog.Run(dialogParent);
            PostRun(result);
            // Cancellation is read after PostRun, so a derived class can turn any dialog result
            // into a cancel with SetCancelled(true). Callers then see the cancel as an OracleIntEx
            // of type UserCancel rather than a return value.
            if (m_cancelled)
            {
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
        }

        protected virtual void PreRun() { }

        protected virtual void PostRun(System.Windows.Forms.DialogResult result) { }

        /// <summary>
        /// Returns false and warns the user when the collected SQL text is empty, so an apply step
        /// can stop with nothing to run. The argument must not be null, because its Length is read
        /// directly.
        /// </summary>
        protected internal virtual bool CheckPendingChanges(System.Text.StringBuilder sqlList)
        {
            // A builder holding only whitespace still counts as pending, because only Length is
            // tested.
            if (sqlList.Length <= 0)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                    OracleSVCRes.GetString(OracleRESStr.MsgNoPendingSQLChanges), 0u,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

}
