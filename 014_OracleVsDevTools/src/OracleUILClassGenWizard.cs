 /*
  * Collects the default settings for generating .NET classes from an Oracle object or collection
  * type, after checking that the open Visual Studio solution has a project to receive them. The
  * constructor first scans the solution into ProjectDetails entries and stops with OracleIntEx
  * when no project is of the CSPROJECT, VBPROJECT or VCPROJECT kinds. It then walks the source
  * type: a collection goes through FillCollTypeDefaultValues, and an object goes through
  * GetInheritedObjects, which climbs its supertype chain. Each visited type is pushed onto the
  * UDTTypes stack, and its details are stored in UDTDetails under its raw Oracle name, with class,
  * namespace and attribute names passed through RemoveSpecialCharacter. The wizard then hands
  * itself to the OracleUIVClassGenWizard view and fills the table of allowed .NET types for each
  * database type; GenerateCode later passes a details object to OracleUILCodeDomClass.
  */
 using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using EnvDTE;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// srcType must be a CollectionType or an ObjectType. Construction throws OracleIntEx when the
    /// solution holds no recognised project, after CheckValidProject has shown a message box saying
    /// why.
    /// </summary>
    public sealed class OracleUILClassGenWizard : OracleUILDialogBase
    {
        #region Class Constants

        /// <summary>
        /// Name of the single property on a generated collection class. FillCollTypeDefaultValues
        /// also renames the class when its sanitized name equals this text. The comparison is
        /// case-sensitive, so a type named Value becomes Value1, while VALUE is kept.
        /// </summary>
        private const string  DEFAULT_COLL_PROPNAME = "Value";
        #endregion

        /// <summary>
        /// Plain holder for one solution project, filled by CheckValidProject or GetProjectDetails.
        /// SelProjectPath and SelProject stay null when no IVsHierarchy could be obtained for the
        /// project.
        /// </summary>
        public class ProjectDetails
        {
            #region Member Variables

            private OracleVsProjType m_projectType;                     // Type of selected project
            private string m_projectPath;                               // Location of the selected project
            private IVsProject m_project;                               // The Selected Project's IVsProject Object
            private Project m_envDTEProject;                            // the EnvDTE Project 

            #endregion

            #region Properties

            /// <summary>
            /// SelProjectType drives GetProjectExtn, so it decides the file suffix appended to the
            /// generated class names.
            /// </summary>
            public OracleVsProjType SelProjectType
            {
                get
                {
                    return this.m_projectType;
                }

                set
                {
                    this.m_projectType = value;
                }
            }

            /// <summary>
            /// Holds the directory reported by the hierarchy's VSHPROPID_ProjectDir property on the
            /// root item.
            /// </summary>
            public string SelProjectPath
            {
                get
                {
                    return this.m_projectPath;
                }

                set
                {
                    this.m_projectPath = value;
                }
            }

            /// <summary>
            /// IVsProject interface taken from the project's hierarchy by a COM QueryInterface; it
            /// is null when no hierarchy was found.
            /// </summary>
            public IVsProject SelProject
            {
                get
                {
                    return this.m_project;
                }

                set
                {
                    this.m_project = value;
                }
            }

            /// <summary>
            /// The EnvDTE project whose Kind and Name the fill methods read to choose the default
            /// namespace.
            /// </summary>
            public Project SelEnvDTEProject
            {
                get
                {
                    return this.m_envDTEProject;
                }

                set
                {
                    this.m_envDTEProject = value;
                }
            }
            #endregion
        }

        #region Member Variables

        /// <summary>
        /// The view half of the dialog. It is created last in the constructor, with this wizard and
        /// the source type, and is also stored in UIVDialog, which PostRun reads.
        /// </summary>
        private OracleUIVClassGenWizard m_uivClassGenWizard;
        /// <summary>
        /// One ProjectDetails for each recognised project, in the order DTE enumerates them. It
        /// stays null until CheckValidProject adds the first entry, and both fill methods take
        /// their defaults from entry 0.
        /// </summary>
        private ArrayList               m_projectDetailsCollection;
        private OracleUILConnCtx        m_connCtx;
        private bool                    m_IsCollectionType;
        /// <summary>
        /// Maps the database type text from Utils.GetDatabaseType to the .NET type names allowed
        /// for that type; InitializeMappings fills it once.
        /// </summary>
        private Hashtable               m_ValidMappingsHashtable;
        /// <summary>
        /// Every visited OMO type, in push order. For an object, the subtype is pushed before its
        /// supertypes, so the root of the hierarchy ends on top. For a collection, the collection
        /// is pushed before its element types.
        /// </summary>
        private Stack                   m_UDTCollection;
        /// <summary>
        /// Details objects keyed by the unsanitized Oracle type name. Hashtable.Add throws
        /// ArgumentException if the same name is added twice.
        /// </summary>
        private Hashtable               m_UDTDetailsCollection;
        /// <summary>
        /// Set only when the source is a collection. Each FillCollTypeDefaultValues call reassigns
        /// it, so after nested collections it holds the last collection processed; earlier ones
        /// stay reachable through UDTDetails.
        /// </summary>
        private OracleUILCollectionDetails m_colTypeDetails;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the live list rather than a copy, so callers see and can change the wizard's own
        /// entries. After a successful construction it always holds at least one entry.
        /// </summary>
        public ArrayList ProjectDetailsCollection
        {
            get
            {
                return this.m_projectDetailsCollection;
            }
        }

        /// <summary>
        /// The connection context given to the constructor. The fill methods use it to resolve
        /// attribute, element and supertype names to OMO types.
        /// </summary>
        public OracleUILConnCtx ConnCtx
        {
            get
            {
                return this.m_connCtx;
            }
        }

        public bool IsCollectionType
        {
            get
            {
                return m_IsCollectionType;
            }
        }

        /// <summary>
        /// The same table GetParamValidDotNetTypes reads, returned directly rather than copied.
        /// </summary>
        public Hashtable ValidMappings
        {
            get
            {
                return this.m_ValidMappingsHashtable;
            }
        }

        public Stack UDTTypes
        {
            get
            {
                return this.m_UDTCollection;
            }
        }

        /// <summary>
        /// Holds OracleUILObjectDetails for object types and OracleUILCollectionDetails for
        /// collections, both keyed by raw Oracle name.
        /// </summary>
        public Hashtable UDTDetails
        {
            get
            {
                return this.m_UDTDetailsCollection;
            }
        }

        /// <summary>
        /// The setter replaces only this field; the entry already stored in UDTDetails under the
        /// collection's name is left unchanged.
        /// </summary>
        [CLSCompliant(false)]
        public OracleUILCollectionDetails CollTypeDetails
        {
            get
            {
                return this.m_colTypeDetails;
            }
            set
            {
                m_colTypeDetails = value;
            }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here. CheckValidProject must run first because both fill methods read
        /// ProjectDetailsCollection[0]. The details must also exist before the view is built. A
        /// source that is neither a CollectionType nor an ObjectType reaches GetInheritedObjects as
        /// null and fails at Initialize.
        /// </summary>
        [CLSCompliant(false)]
        public OracleUILClassGenWizard(SourceTypeBase srcType, OracleUILConnCtx connCtx)
        {
            // When CheckValidProject returns false it has already shown its message box; the
            // exception only stops construction.
            if (!CheckValidProject())
                throw new OracleIntEx();

            m_ValidMappingsHashtable = new Hashtable();

            if (srcType is CollectionType)
                m_IsCollectionType = true;
            else
                m_IsCollectionType = false;

            // The stack and the table are created before either fill method runs, because both
            // methods push and add into them.
            m_UDTCollection    = new Stack();
            m_UDTDetailsCollection = new Hashtable();
            // Stored before filling, because the fill methods resolve type names through ConnCtx.
            this.m_connCtx = connCtx;

            if (srcType is CollectionType)
            {
                FillCollTypeDefaultValues(srcType as CollectionType);
            }
            else
            {
                GetInheritedObjects(srcType as ObjectType, m_UDTCollection);
            }

            // The view receives the wizard itself, so it can reach the defaults gathered above
            // through the public properties.
            m_uivClassGenWizard = new OracleUIVClassGenWizard(this, srcType);
            this.UIVDialog      = m_uivClassGenWizard;
            // Runs after the view is created; until this line ValidMappings is an empty table.
            InitializeMappings(m_ValidMappingsHashtable);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces each character that is not a letter, a digit or an underscore with an
        /// underscore, one for one, so the length never changes; for example, EMP-ADDR$2 becomes
        /// EMP_ADDR_2. Char.IsLetterOrDigit accepts any Unicode letter, so accented letters pass
        /// through unchanged. A null name throws NullReferenceException at name.Length.
        /// </summary>
        private string RemoveSpecialCharacter(string name)
        {
            // 40 is only the starting capacity; the builder grows for longer names.
            StringBuilder strbldr = new StringBuilder(40);

            for (int index = 0; index < name.Length; index++)
            {

                if (!(Char.IsLetterOrDigit(name[index])) && (name[index].Equals('_') != true))
                {
                    strbldr.Append("_");
                }
                else
                {
                    strbldr.Append(name[index]);
                }
            }

            name = strbldr.ToString();
            return name;
        }


        /// <summary>
        /// Builds an OracleUILObjectDetails for objType, then for each supertype in turn, following
        /// SuperTypeName until GetObjectType returns null. Each level records only the attributes
        /// declared on that level, pushes its type onto udtCollection and registers its details in
        /// UDTDetails. objType must be non-null on entry, because the do-while body runs once
        /// before any check.
        /// </summary>
        private void GetInheritedObjects(ObjectType objType, Stack udtCollection)
       {
            // Shared across all levels of the chain, so each rename caused by a namespace clash
            // gets a fresh suffix: the first clash yields Name + 1, the next Name + 2.
            int index = 1;
            do
            {
                //Force the fetch of the source type
                ((OmoObject)objType).Initialize();
                // Defaults come from entry 0 of ProjectDetailsCollection, which CheckValidProject
                // guarantees exists by the time the constructor calls this method.
                OracleUILClassGenWizard.ProjectDetails prjDetails = ProjectDetailsCollection[0] as OracleUILClassGenWizard.ProjectDetails;

                // Call this method to get the defaults
                string strPrjExt = GetProjectExtn(prjDetails);
                // Project Namespace
                string namespaceStr = (prjDetails.SelEnvDTEProject.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}") ?
                                           string.Empty :
                                           OracleUILHelper.GenerateNamespace(prjDetails.SelEnvDTEProject.Name));

                // The namespace is empty when the project's Kind is the GUID that
                // CheckValidProject maps to VBPROJECT. Otherwise GenerateNamespace derives it from
                // the project name. Either way it is sanitized here, so it can be compared with
                // the sanitized class name below.
                namespaceStr = RemoveSpecialCharacter(namespaceStr);

                // An invariant-culture TextInfo makes ToTitleCase independent of the user's
                // locale. The name is lowercased first because ToTitleCase leaves all-uppercase
                // words as they are: EMPLOYEE would stay EMPLOYEE, whereas employee becomes
                // Employee, which in a C# project gives Employee.cs.
                TextInfo cultureInfo = new CultureInfo(CultureInfo.InvariantCulture.Name).TextInfo;

                // UDT class name remove special characters to avoid error messages
                string udtName = RemoveSpecialCharacter(((OmoObject)objType).Name);

                // CodeGenAttributeName - When underlying Udt name is same as CodeGen Classname
                string strCodeGenAttributeName = cultureInfo.ToTitleCase(RemoveSpecialCharacter(((OmoObject)objType).Name.ToLower(CultureInfo.InvariantCulture))) + strPrjExt;

                // A class named like its namespace is renamed to the raw Oracle name plus the
                // shared counter; for example, namespace Orders and type Orders gives Orders1.
                if (namespaceStr == udtName)
                {
                    udtName = ((OmoObject)objType).Name + index++;
                    //UDT Name = Namespace
                }

                // Passes the raw Oracle name, the title-cased name with the project extension, the
                // namespace, the class name and an empty string, in that order.
                OracleUILObjectDetails objDetails = new OracleUILObjectDetails(((OmoObject)objType).Name,
                                                                                strCodeGenAttributeName,
                                                                                namespaceStr,
                                                                                udtName,
                                                                                "");

                objDetails.IsFinal              = objType.IsFinal;

                // Set other default values to the ObjectDetails structure
                objDetails.SchemaName           = ((OmoObject)objType).OwnerSchemaName;
                // OracleObjType keeps the raw Oracle name, while the class name above is
                // sanitized.
                objDetails.OracleObjType        = ((OmoObject)objType).Name; 
                // Every level of the chain shares the same ProjectDetails instance.
                objDetails.ProjectDetails       = prjDetails;
                objDetails.InheritFromProject   = true;
                // A type with an empty SuperTypeName is the root of its hierarchy and is flagged
                // IsPrimitive. SuperClass sanitizes the supertype name the same way the next
                // iteration derives that supertype's class name.
                objDetails.IsPrimitive          = (objType.SuperTypeName.Equals(string.Empty) ? true : false);
                objDetails.SuperClass           = RemoveSpecialCharacter(objType.SuperTypeName);

                // Add the Collection created into 'UDTDetails Obj Collection
                m_UDTDetailsCollection.Add(((OmoObject)objType).Name, objDetails);

                // Add this Object type into UDTCollection
                udtCollection.Push(objType);

                // Create DotNet user defined types that should be mapped to UDT Attributes
                foreach (ObjectAttribute objAttrib in objType.Attributes)
                {
                    // Inherited attributes are skipped, because the supertype's own iteration
                    // records them on its own details object.
                    if (objAttrib.IsInherited == false)
                    {
                        OracleUILAttributes attrDetails = new OracleUILAttributes();
                        // The sanitized name becomes the attribute name and, unless it clashes
                        // with the class name, the property name too.
                        string attribName = RemoveSpecialCharacter(((OmoObject)objAttrib).Name);

                        attrDetails.AttribName          = attribName;
                        // DbType stores the text form from Utils.GetDatabaseType, the same form
                        // used for the ValidMappings keys.
                        attrDetails.DbType              = Utils.GetDatabaseType(objAttrib.DataType.OracleType);

                        // BFile, Blob and LongRaw default to Byte[], IntervalDS defaults to
                        // TimeSpan, and every other type takes the name of its DataType's DbType
                        // value. Each of these four special defaults also appears in that type's
                        // ValidMappings list.
                        if ((objAttrib.DataType.OracleType == DataBaseType.BFile) ||
                            (objAttrib.DataType.OracleType == DataBaseType.Blob) ||
                            (objAttrib.DataType.OracleType == DataBaseType.LongRaw))
                        {
                            attrDetails.DotNetDataType  = "Byte[]";
                        }
                        else if (objAttrib.DataType.OracleType == DataBaseType.IntervalDS)
                        {
                            attrDetails.DotNetDataType = "TimeSpan";
                        }

                        else
                        {
                            attrDetails.DotNetDataType  = objAttrib.DataType.DbType.ToString();
                        }

                        // C# does not allow a member to share its enclosing type's name. An
                        // attribute whose sanitized name equals the class name therefore gets a 1
                        // suffix; for example, class ADDRESS with attribute ADDRESS yields
                        // property ADDRESS1.
                        if (attribName == udtName)
                        {
                            attrDetails.PropertyName    = attribName + "1";
                            //Attribute Name = UDT Name
                        }
                        else
                        {
                            attrDetails.PropertyName    = attribName;
                        }

                        // For user-defined attributes, ClassName names the generated class to use.
                        // An object type is tried first, then a collection type; if neither
                        // exists, ClassName is left empty.
                        if (objAttrib.DataType.OracleType == DataBaseType.UserDefined)
                        {
                            // Looks the type up in the attribute type's own schema, not the schema
                            // of the type being processed.
                            ObjectType objObjectType = ConnCtx.GetObjectType(objAttrib.DataType.UserDefinedType, objAttrib.DataType.TypeSchema);
                            if (objObjectType != null)
                            {
                                attrDetails.ClassName       = RemoveSpecialCharacter(((OmoObject)objObjectType).Name);
                            }
                            else
                            {
                                // Checked only when no object type of that name exists.
                                CollectionType colType = ConnCtx.GetCollectionType(objAttrib.DataType.UserDefinedType, objAttrib.DataType.TypeSchema);
                                if (colType != null)
                                {
                                    attrDetails.ClassName   = RemoveSpecialCharacter(((OmoObject)colType).Name);
                                }
                                else
                                {
                                    attrDetails.ClassName   = "";
                                }
                            }
                        }
                        else
                        {
                            attrDetails.ClassName = "";
                        }

                        attrDetails.PropertyAccess  = OracleUILAccessModifier.Public;
                        attrDetails.TypeSchema      = objAttrib.DataType.TypeSchema;
                        // Every attribute declared on this level starts selected. IsCollectionType
                        // is reset here and may be set just below.
                        attrDetails.IsSelected      = true;
                        // The raw user-defined type name and its schema are kept so the collection
                        // check below can resolve the type again.
                        attrDetails.UserDefinedType = objAttrib.DataType.UserDefinedType;
                        attrDetails.IsCollectionType = false;

                        // Flags the attribute as a collection only when its database type text
                        // equals the user-defined label from the resources and a collection type
                        // of that name exists. This lookup uses TypeSchema as set above, which is
                        // the schema of the attribute's type.
                        if (attrDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
                        {                            
                            CollectionType colType = ConnCtx.GetCollectionType(attrDetails.UserDefinedType, attrDetails.TypeSchema);

                            if (colType != null)
                            {
                                attrDetails.IsCollectionType = true;
                            }
                        }

                        // Keyed by the raw Oracle attribute name rather than the sanitized one.
                        objDetails.AttributesCollection.Add(((OmoObject)objAttrib).Name, attrDetails);
                    }
                }

                // Moves to the supertype, looked up in the current type's owner schema. A null
                // result, meaning there is no supertype or none was found in that schema, ends the
                // loop.
                objType = m_connCtx.GetObjectType(objType.SuperTypeName, ((OmoObject)objType).OwnerSchemaName);
            } while (objType != null);
        }

        /* Generate Code */
        [CLSCompliant(false)]
        public void GenerateCode(OracleUILUDTDetails objDetails)
        {
            // Builds a code generator for the project recorded on the given details object and
            // delegates all generation to it. objDetails must have ProjectDetails set, as both
            // fill methods do.
            OracleUILCodeDomClass codeDomClass = new OracleUILCodeDomClass(this, objDetails.ProjectDetails);
            codeDomClass.GenerateCode(objDetails);
        }

        /// <summary>
        /// Decides from the view's own DialogResult rather than from the result argument. OK leaves
        /// the wizard as it is; any other value marks it cancelled through SetCancelled(true).
        /// </summary>
        protected override void PostRun(System.Windows.Forms.DialogResult result)
        {
            if (this.UIVDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            else
            {
                SetCancelled(true);
            }
        }

        /* Fill Default values for CollectionType */
        private void FillCollTypeDefaultValues(CollectionType colType)
        {
            // Local rename counter. It restarts at 1 on each recursive call, so a nested
            // collection's renames begin again at 1.
            int index = 1;
            //Force the fetch of the source type
            ((OmoObject)colType).Initialize();
            // Uses the same defaults as GetInheritedObjects: entry 0 of ProjectDetailsCollection,
            // its file extension, and a sanitized namespace that is empty for the kind
            // CheckValidProject maps to VBPROJECT.
            OracleUILClassGenWizard.ProjectDetails prjDetails = ProjectDetailsCollection[0] as OracleUILClassGenWizard.ProjectDetails;

            // Call this method to get the defaults
            string strPrjExt = GetProjectExtn(prjDetails);

            // Project Namespace
            string namespaceStr = (prjDetails.SelEnvDTEProject.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}") ?
                                        string.Empty :
                                        OracleUILHelper.GenerateNamespace(prjDetails.SelEnvDTEProject.Name));

            namespaceStr = RemoveSpecialCharacter(namespaceStr);

            TextInfo cultureInfo = new CultureInfo(CultureInfo.InvariantCulture.Name).TextInfo;

            // UDT class name
            string udtName = RemoveSpecialCharacter(((OmoObject)colType).Name);

            // CodeGenAttributeName - When underlying Udt name is same as CodeGen Classname
            string strCodeGenAttributeName = cultureInfo.ToTitleCase(RemoveSpecialCharacter(((OmoObject)colType).Name.ToLower(CultureInfo.InvariantCulture))) + strPrjExt;
            // The generated collection class exposes its elements through one property named
            // DEFAULT_COLL_PROPNAME.
            string attribName = DEFAULT_COLL_PROPNAME;

            // Two rename checks run in order and share the counter. A collection named Value
            // becomes Value1, so the class name differs from its property. If the namespace is
            // also Value1, the second check rebuilds the name from the raw name as Value2.
            if (udtName == attribName)
            {
                udtName = ((OmoObject)colType).Name + index++;
            }

            if (namespaceStr == udtName)
            {
                udtName = ((OmoObject)colType).Name + index++;
            }

            // Passes the same argument order as the object path: raw name, title-cased name with
            // extension, namespace, class name, empty string.
            m_colTypeDetails = new OracleUILCollectionDetails(((OmoObject)colType).Name,
                                                               strCodeGenAttributeName,
                                                               namespaceStr,
                                                               udtName,
                                                               string.Empty);

            // Element type mapping follows the same rules as object attributes: Byte[] for BFile,
            // Blob and LongRaw, TimeSpan for IntervalDS, and otherwise the name of the element's
            // DbType.
            DataBaseType dbType = colType.ElementType.OracleType;
            m_colTypeDetails.DbType = Utils.GetDatabaseType(dbType);
            if ((dbType == DataBaseType.BFile) ||
                (dbType == DataBaseType.Blob) ||
                (dbType == DataBaseType.LongRaw))
            {
                m_colTypeDetails.DotNetDataType = "Byte[]";
            }
            else if (dbType == DataBaseType.IntervalDS)
            {
                m_colTypeDetails.DotNetDataType = "TimeSpan";
            }

            else
            {
                m_colTypeDetails.DotNetDataType = colType.ElementType.DbType.ToString();
            }

            // The collection shares entry 0's project details, just as object types do.
            m_colTypeDetails.ProjectDetails = prjDetails;
            m_colTypeDetails.InheritFromProject = true;
            // A collection is always flagged IsPrimitive, unlike object types, where the flag
            // depends on SuperTypeName.
            m_colTypeDetails.IsPrimitive = true;

            // Remembered so the recursion at the end can continue into the element type once this
            // collection has been registered.
            ObjectType objObjectType = null;
            CollectionType colObjectType = null;

            // For user-defined elements, CollClassType is the sanitized name of the element's
            // object type or, failing that, its collection type, and AttributeName is m_ plus that
            // name; for example, element type ADDR_T gives m_ADDR_T. Without a resolvable
            // user-defined element, CollClassType is empty and AttributeName is built from the
            // collection's own name.
            if (colType.ElementType.OracleType == DataBaseType.UserDefined)
            {
                // Looked up in the element's TypeSchema, which can differ from the collection's
                // owner schema.
                objObjectType = ConnCtx.GetObjectType(colType.ElementType.UserDefinedType, colType.ElementType.TypeSchema);
                if (objObjectType != null)
                {
                    m_colTypeDetails.CollClassType  = RemoveSpecialCharacter(((OmoObject)objObjectType).Name);
                    m_colTypeDetails.AttributeName  = "m_" + RemoveSpecialCharacter(m_colTypeDetails.CollClassType);
                }
                else
                {
                    colObjectType = ConnCtx.GetCollectionType(colType.ElementType.UserDefinedType, colType.ElementType.TypeSchema);
                    if (colObjectType != null)
                    {
                        m_colTypeDetails.CollClassType  = RemoveSpecialCharacter(((OmoObject)colObjectType).Name);
                        m_colTypeDetails.AttributeName  = "m_" + RemoveSpecialCharacter(m_colTypeDetails.CollClassType);
                    }
                    else
                    {
                        m_colTypeDetails.CollClassType  = "";
                        m_colTypeDetails.AttributeName  = "m_" + RemoveSpecialCharacter(((OmoObject)colType).Name);
                    }
                }
            }
            else
            {
                m_colTypeDetails.CollClassType = "";
                m_colTypeDetails.AttributeName = "m_" + RemoveSpecialCharacter(((OmoObject)colType).Name);
            }

            // PropertyName is always Value, which is why the class name was kept different from it
            // above.
            m_colTypeDetails.PropertyName = attribName;
            m_colTypeDetails.PropertyAccess = OracleUILAccessModifier.Public;

            // SchemaName and OracleObjType keep the unsanitized identity of the database type,
            // while the class names above are sanitized.
            m_colTypeDetails.SchemaName = ((OmoObject)colType).OwnerSchemaName;
            m_colTypeDetails.OracleObjType = ((OmoObject)colType).Name;

            // Add the Collection created into 'UDTDetails Obj Collection
            m_UDTDetailsCollection.Add(((OmoObject)colType).Name, m_colTypeDetails);

            // Add this Object type into UDTCollection
            m_UDTCollection.Push(colType);

            // Registration happens before recursing, so the stack holds this collection beneath
            // its element types. An object element brings in its whole supertype chain. A nested
            // collection recurses here and reassigns m_colTypeDetails.
            if (objObjectType != null)
            {
                GetInheritedObjects(objObjectType, m_UDTCollection);
            }
            else if (colObjectType != null)
            {
                FillCollTypeDefaultValues(colObjectType);
            }
        }

        /// <summary>
        /// Fills ht with 25 entries, one for each supported database type, keyed by the text
        /// Utils.GetDatabaseType returns and holding the .NET type names offered for that type.
        /// Every list starts with an Oracle-specific type name. Number, Float, BinaryFloat and
        /// BinaryDouble share one 15-name list; Varchar2, Varchar, NVarchar, NChar and Char share
        /// another of 16 names. Types not listed, such as UserDefined, get no entry, and
        /// Hashtable.Add throws ArgumentException if two DataBaseType values yield the same key
        /// text.
        /// </summary>
        private void InitializeMappings(Hashtable ht)
        {
            // BFile
            ht.Add(Utils.GetDatabaseType(DataBaseType.BFile), new string[]{"OracleBFile",
                                                                           "Byte[]"});
            // Number
            ht.Add(Utils.GetDatabaseType(DataBaseType.Number), new string[]{"OracleDecimal",
                                                                            "OracleString",
                                                                            "Byte",
                                                                            "Byte[]",
                                                                            "Decimal",
                                                                            "Double",
                                                                            "Int16",
                                                                            "Int32",
                                                                            "Int64",
                                                                            "SByte",
                                                                            "Single",
                                                                            "String",
                                                                            "UInt16",
                                                                            "UInt32",
                                                                            "UInt64"});
            // Float
            ht.Add(Utils.GetDatabaseType(DataBaseType.Float), new string[]{"OracleDecimal",
                                                                           "OracleString",
                                                                           "Byte",
                                                                           "Byte[]",
                                                                           "Decimal",
                                                                           "Double",
                                                                           "Int16",
                                                                           "Int32",
                                                                           "Int64",
                                                                           "SByte",
                                                                           "Single",
                                                                           "String",
                                                                           "UInt16",
                                                                           "UInt32",
                                                                           "UInt64"});
            // Blob
            ht.Add(Utils.GetDatabaseType(DataBaseType.Blob), new string[]{"OracleBlob",
                                                                          "OracleBinary",
                                                                          "Byte[]"});
            // Varchar2
            ht.Add(Utils.GetDatabaseType(DataBaseType.Varchar2), new string[]{"OracleString",
                                                                              "Byte",
                                                                              "Char",
                                                                              "Char[]",
                                                                              "DateTime",
                                                                              "Decimal",
                                                                              "Double",
                                                                              "Int16",
                                                                              "Int32",
                                                                              "Int64",
                                                                              "SByte",
                                                                              "Single",
                                                                              "String",
                                                                              "UInt16",
                                                                              "UInt32",
                                                                              "UInt64"});
            // Clob
            ht.Add(Utils.GetDatabaseType(DataBaseType.Clob), new string[]{"OracleClob",
                                                                          "OracleString",
                                                                          "Byte",
                                                                          "Char",
                                                                          "Char[]",
                                                                          "DateTime",
                                                                          "Decimal",
                                                                          "Double",
                                                                          "Int16",
                                                                          "Int32",
                                                                          "Int64",
                                                                          "SByte",
                                                                          "Single",
                                                                          "String",
                                                                          "UInt16",
                                                                          "UInt32",
                                                                          "UInt64"});
            // Date
            ht.Add(Utils.GetDatabaseType(DataBaseType.Date), new string[]{"OracleDate",
                                                                          "OracleString",
                                                                          "OracleTimeStamp",
                                                                          "OracleTimeStampTZ",
                                                                          "OracleTimeStampLTZ",
                                                                          "Byte[]",
                                                                          "Char[]",
                                                                          "String",
                                                                          "DateTime"});
            // BinaryFloat
            ht.Add(Utils.GetDatabaseType(DataBaseType.BinaryFloat), new string[]{"OracleDecimal",
                                                                                 "OracleString",
                                                                                 "Byte",
                                                                                 "Byte[]",
                                                                                 "Decimal",
                                                                                 "Double",
                                                                                 "Int16",
                                                                                 "Int32",
                                                                                 "Int64",
                                                                                 "SByte",
                                                                                 "Single",
                                                                                 "String",
                                                                                 "UInt16",
                                                                                 "UInt32",
                                                                                 "UInt64"});
            // IntervalDS
            ht.Add(Utils.GetDatabaseType(DataBaseType.IntervalDS), new string[]{"OracleString",
                                                                                "OracleIntervalDS",
                                                                                "Byte[]",
                                                                                "Char",
                                                                                "Char[]",
                                                                                "String",
                                                                                "TimeSpan"});
            // IntervalYM
            ht.Add(Utils.GetDatabaseType(DataBaseType.IntervalYM), new string[]{"OracleIntervalYM",
                                                                                "OracleString",
                                                                                "Byte",
                                                                                "Byte[]",
                                                                                "Char",
                                                                                "Char[]",
                                                                                "Int16",
                                                                                "Int32",
                                                                                "Int64",
                                                                                "String"});
            // Varchar
            ht.Add(Utils.GetDatabaseType(DataBaseType.Varchar), new string[]{"OracleString",
                                                                             "Byte",
                                                                             "Char",
                                                                             "Char[]",
                                                                             "DateTime",
                                                                             "Decimal",
                                                                             "Double",
                                                                             "Int16",
                                                                             "Int32",
                                                                             "Int64",
                                                                             "SByte",
                                                                             "Single",
                                                                             "String",
                                                                             "UInt16",
                                                                             "UInt32",
                                                                             "UInt64"});
            // Raw
            ht.Add(Utils.GetDatabaseType(DataBaseType.Raw), new string[]{"OracleBinary",
                                                                         "Byte[]"});
            // NClob
            ht.Add(Utils.GetDatabaseType(DataBaseType.NClob), new string[]{"OracleString",
                                                                           "OracleClob",
                                                                           "Byte",
                                                                           "Char",
                                                                           "Char[]",
                                                                           "DateTime",
                                                                           "Decimal",
                                                                           "Double",
                                                                           "Int16",
                                                                           "Int32",
                                                                           "Int64",
                                                                           "SByte",
                                                                           "Single",
                                                                           "String",
                                                                           "UInt16",
                                                                           "UInt32",
                                                                           "UInt64"});
            // NVarchar2
            ht.Add(Utils.GetDatabaseType(DataBaseType.NVarchar), new string[]{"OracleString",
                                                                              "Byte",
                                                                              "Char",
                                                                              "Char[]",
                                                                              "DateTime",
                                                                              "Decimal",
                                                                              "Double",
                                                                              "Int16",
                                                                              "Int32",
                                                                              "Int64",
                                                                              "SByte",
                                                                              "Single",
                                                                              "String",
                                                                              "UInt16",
                                                                              "UInt32",
                                                                              "UInt64"});
            // Integer
            ht.Add(Utils.GetDatabaseType(DataBaseType.Integer), new string[]{"OracleDecimal",
                                                                             "OracleString",
                                                                             "Byte",
                                                                             "Byte[]",
                                                                             "Char",
                                                                             "DateTime",
                                                                             "Decimal",
                                                                             "Double",
                                                                             "Int16",
                                                                             "Int32",
                                                                             "Int64",
                                                                             "SByte",
                                                                             "Single",
                                                                             "String",
                                                                             "UInt16",
                                                                             "UInt32",
                                                                             "UInt64"});
            // NChar
            ht.Add(Utils.GetDatabaseType(DataBaseType.NChar), new string[]{"OracleString",
                                                                           "Byte",
                                                                           "Char",
                                                                           "Char[]",
                                                                           "DateTime",
                                                                           "Decimal",
                                                                           "Double",
                                                                           "Int16",
                                                                           "Int32",
                                                                           "Int64",
                                                                           "SByte",
                                                                           "Single",
                                                                           "String",
                                                                           "UInt16",
                                                                           "UInt32",
                                                                           "UInt64"});
            // LongRaw
            ht.Add(Utils.GetDatabaseType(DataBaseType.LongRaw), new string[]{"OracleBinary",
                                                                             "Byte[]"});
            // BinaryDouble
            ht.Add(Utils.GetDatabaseType(DataBaseType.BinaryDouble), new string[]{"OracleDecimal",
                                                                                  "OracleString",
                                                                                  "Byte",
                                                                                  "Byte[]",
                                                                                  "Decimal",
                                                                                  "Double",
                                                                                  "Int16",
                                                                                  "Int32",
                                                                                  "Int64",
                                                                                  "SByte",
                                                                                  "Single",
                                                                                  "String",
                                                                                  "UInt16",
                                                                                  "UInt32",
                                                                                  "UInt64"});
            // Long
            ht.Add(Utils.GetDatabaseType(DataBaseType.Long), new string[]{"OracleString",
                                                                          "Char[]",
                                                                          "String"});
            // TimeStamp
            ht.Add(Utils.GetDatabaseType(DataBaseType.TimeStamp), new string[]{"OracleDate",
                                                                               "OracleString",
                                                                               "OracleTimeStamp",
                                                                               "OracleTimeStampTZ",
                                                                               "OracleTimeStampLTZ",
                                                                               "Byte[]",
                                                                               "Char[]",
                                                                               "String",
                                                                               "DateTime"});
            // TimeStampLTZ
            ht.Add(Utils.GetDatabaseType(DataBaseType.TimeStampLTZ), new string[]{"OracleDate",
                                                                                  "OracleString",
                                                                                  "OracleTimeStamp",
                                                                                  "OracleTimeStampTZ",
                                                                                  "OracleTimeStampLTZ",
                                                                                  "Byte[]",
                                                                                  "Char[]",
                                                                                  "String",
                                                                                  "DateTime"});
            // TimeStampTZ
            ht.Add(Utils.GetDatabaseType(DataBaseType.TimeStampTZ), new string[]{"OracleDate",
                                                                                 "OracleString",
                                                                                 "OracleTimeStamp",
                                                                                 "OracleTimeStampTZ",
                                                                                 "OracleTimeStampLTZ",
                                                                                 "Byte[]",
                                                                                 "Char[]",
                                                                                 "String",
                                                                                 "DateTime"});
            // Rowid
            ht.Add(Utils.GetDatabaseType(DataBaseType.Rowid), new string[]{"OracleString",
                                                                           "Char[]",
                                                                           "String"});
            // Char
            ht.Add(Utils.GetDatabaseType(DataBaseType.Char), new string[]{"OracleString",
                                                                          "Byte",
                                                                          "Char",
                                                                          "Char[]",
                                                                          "DateTime",
                                                                          "Decimal",
                                                                          "Double",
                                                                          "Int16",
                                                                          "Int32",
                                                                          "Int64",
                                                                          "SByte",
                                                                          "Single",
                                                                          "String",
                                                                          "UInt16",
                                                                          "UInt32",
                                                                          "UInt64"});
            // XmlType
            ht.Add(Utils.GetDatabaseType(DataBaseType.XmlType), new string[]{"OracleClob",
                                                                             "OracleString",
                                                                             "OracleXmlType",
                                                                             "Char[]",
                                                                             "String"});
        }

        /// <summary>
        /// Returns the allowed .NET type names for a database type text in the form
        /// Utils.GetDatabaseType produces, such as the DbType stored on an attribute's details. An
        /// unknown key returns null rather than throwing, while a null dbType makes the Hashtable
        /// indexer throw ArgumentNullException. The returned array is the one held in the table, so
        /// changing it affects later lookups.
        /// </summary>
        public string[] GetParamValidDotNetTypes(string dbType)
        {
            return (string[])m_ValidMappingsHashtable[dbType];
        }

        /// <summary>
        /// Maps the project kind to the source-file extension appended to generated names.
        /// UNKNOWNPROJECT or any other unlisted value gives an empty suffix, and a null prjDetails
        /// throws NullReferenceException.
        /// </summary>
        internal string GetProjectExtn(ProjectDetails prjDetails)
        {
            switch (prjDetails.SelProjectType)
            {
                case OracleVsProjType.CSPROJECT:
                    return ".cs";
                case OracleVsProjType.VBPROJECT:
                    return ".vb";
                case OracleVsProjType.VCPROJECT:
                    return ".cpp";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Scans the open solution's projects and adds a ProjectDetails for each whose Kind is one
        /// of the three recognised GUIDs, returning true when at least one was added. Before
        /// returning false it shows one critical message box. MsgNoOpenSolution appears when no
        /// solution is open, and MsgNoValidProject when some unrecognised project has a non-null
        /// Object. MsgNoOpenProject covers the remaining cases, including a solution with no
        /// projects.
        /// </summary>
        private bool CheckValidProject()
        {
            // Initialize as unknown
            OracleVsProjType projType = OracleVsProjType.UNKNOWNPROJECT;
            Project selProject = null;

            bool validProject = false;
            bool isAnyProject = false;

            // The IVsSolution is only used to ask whether a solution is open; the projects
            // themselves are enumerated through DTE.
            IVsSolution solution = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();

            // Check For Solution Open.
            if (OracleUILGlobal.UILOE.VSGOE.IsSolutionOpen(solution))
            {
                // Count is checked first, so a solution without projects skips the loop and falls
                // through to the message logic with validProject still false.
                DTE dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();

                // Check For Dev Projects in the Open Solution.
                if (dte.Solution.Projects.Count > 0)
                {
                    foreach (Project project in dte.Solution.Projects)
                    {
                        // Reset for each project, so the check below sees only a project matched
                        // in this iteration.
                        selProject = null;

                        // Kind is compared with exact, case-sensitive GUID strings. The three
                        // branches set CSPROJECT, VBPROJECT and VCPROJECT respectively.
                        if (project.Kind.Equals("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"))
                        {
                            projType    = OracleVsProjType.CSPROJECT;
                            selProject  = project;
                            validProject = true;
                        }
                        else if (project.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
                        {
                            projType    = OracleVsProjType.VBPROJECT;
                            selProject  = project;
                            validProject = true;
                        }
                        else if (project.Kind.Equals(OracleEXTVs.GuidVCProjKindStr))
                        {
                            projType    = OracleVsProjType.VCPROJECT;
                            selProject  = project;
                            validProject = true;
                        }
                        else
                        {
                            // Unrecognised projects are skipped. One with a non-null Object sets
                            // isAnyProject, which selects MsgNoValidProject over MsgNoOpenProject
                            // if nothing is recognised.
                            if (project.Object != null)
                            {
                                isAnyProject = true;
                            }
                            continue;
                        }

                        if (selProject != null)
                        {
                            // Stick the Project Details into the Array..
                            if (m_projectDetailsCollection == null)
                                m_projectDetailsCollection = new ArrayList();

                            // A new ProjectDetails is made for every recognised project, not just
                            // the first, so the list can hold several entries.
                            ProjectDetails projInfo = new ProjectDetails();

                            projInfo.SelProjectType     = projType;
                            projInfo.SelEnvDTEProject   = selProject;

                            // The hierarchy is looked up by project name. If none comes back, the
                            // entry is still added, with SelProjectPath and SelProject left null.
                            IVsHierarchy hierarchy = OracleUILGlobal.VSGPkg.GetProject(selProject.Name);
                            if (hierarchy != null)
                            {
                                object pVar;
                                // VSHPROPID_ProjectDir on the root item returns the project's
                                // directory as an object, which is then cast to string.
                                hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectDir, out pVar);
                                
                                projInfo.SelProjectPath = (string)pVar;
                                
                                // IVsProject is obtained by taking the hierarchy's IUnknown,
                                // querying it for the IVsProject interface GUID and wrapping the
                                // returned pointer as a managed object.
                                IntPtr pProject = new IntPtr();
                                Guid   prjSolGuid = typeof(IVsProject).GUID;
                                
                                IntPtr pHierarchy;
                                pHierarchy = Marshal.GetIUnknownForObject(hierarchy);
                                Marshal.QueryInterface(pHierarchy, ref prjSolGuid, out pProject);

                                IVsProject prjSol = Marshal.GetObjectForIUnknown(pProject) as IVsProject;

                                projInfo.SelProject = prjSol;
                            }

                            m_projectDetailsCollection.Add(projInfo);
                        }

                    } // End of Foreach()
                } // End of Projects.Count > 0

                // Check if Projects.Count > 0 but none are of types that are supported.
                if (!validProject)
                {
                    // validProject stays false both when there are no projects and when every
                    // project was unrecognised; isAnyProject tells those two cases apart.
                    if (isAnyProject)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblWizardTitle),
                                                              OracleSVCRes.GetString(OracleRESStr.MsgNoValidProject),
                                                              0,
                                                              OracleVSGMsgBoxBtns.Ok,
                                                              OracleVSGMsgBoxBtn.Ok,
                                                              OracleVSGMsgBoxIcon.Critical);
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblWizardTitle),
                                                              OracleSVCRes.GetString(OracleRESStr.MsgNoOpenProject),
                                                              0,
                                                              OracleVSGMsgBoxBtns.Ok,
                                                              OracleVSGMsgBoxBtn.Ok,
                                                              OracleVSGMsgBoxIcon.Critical);
                    }

                    // Returning false makes the constructor throw OracleIntEx after this message.
                    return false;
                }
            }
            else
            {
                // Show the Message Box Stating No/Empty Solution is open.
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblWizardTitle),
                                                      OracleSVCRes.GetString(OracleRESStr.MsgNoOpenSolution),
                                                      0,
                                                      OracleVSGMsgBoxBtns.Ok,
                                                      OracleVSGMsgBoxBtn.Ok,
                                                      OracleVSGMsgBoxIcon.Critical);
                return false;
            }

            // Reached only when at least one recognised project was added, so
            // ProjectDetailsCollection holds one or more entries.
            return true;
        }

        /// <summary>
        /// Builds a fresh ProjectDetails for the first solution project whose Name equals prjName
        /// exactly and whose Object is non-null, and returns null when none matches. Unlike
        /// CheckValidProject, it does not add to ProjectDetailsCollection. Any Kind other than the
        /// two GUIDs mapped to CSPROJECT and VBPROJECT is recorded as VCPROJECT.
        /// </summary>
        internal ProjectDetails GetProjectDetails(string prjName)
        {
            // Initialize as unknown
            OracleVsProjType projType = OracleVsProjType.UNKNOWNPROJECT;
            Project selProject = null;

            ProjectDetails projInfo = null;

            IVsSolution solution = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
            DTE dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();

            foreach (Project project in dte.Solution.Projects)
            {
                // Reset on each iteration, so if the loop ends without a match selProject is null
                // and the method returns null.
                selProject = null;

                if ((project.Object != null) && (project.Name.Equals(prjName)))
                {
                    selProject = project;
                    break;
                }
            }

            if (selProject != null)
            {
                if (selProject.Kind.Equals("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"))
                {
                    projType = OracleVsProjType.CSPROJECT;
                }
                else if (selProject.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
                {
                    projType = OracleVsProjType.VBPROJECT;
                }
                else
                {
                    projType = OracleVsProjType.VCPROJECT;
                }

                projInfo = new ProjectDetails();

                projInfo.SelProjectType = projType;
                projInfo.SelEnvDTEProject = selProject;

                // Uses the same hierarchy lookup and COM query as CheckValidProject. When no
                // hierarchy is found, the path and the IVsProject stay null on the returned
                // object.
                IVsHierarchy hierarchy = OracleUILGlobal.VSGPkg.GetProject(selProject.Name);
                if (hierarchy != null)
                {
                    object pVar;
                    hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectDir, out pVar);

                    projInfo.SelProjectPath = (string)pVar;

                    IntPtr pProject = new IntPtr();
                    Guid prjSolGuid = typeof(IVsProject).GUID;

                    IntPtr pHierarchy;
                    pHierarchy = Marshal.GetIUnknownForObject(hierarchy);
                    Marshal.QueryInterface(pHierarchy, ref prjSolGuid, out pProject);

                    IVsProject prjSol = Marshal.GetObjectForIUnknown(pProject) as IVsProject;

                    projInfo.SelProject = prjSol;
                }
            }
            // Null when no project matched; otherwise a new object the caller owns, separate from
            // ProjectDetailsCollection.
            return projInfo;
        }
        #endregion
    }
}
