/*
 * Collects what is needed to generate .NET classes for an Oracle user-defined object or collection
 * type, for the projects of the open Visual Studio solution. The constructor first checks that the
 * solution holds at least one C#, Visual Basic or C++ project and records each one. Then, starting
 * from the chosen type, it walks up through its supertypes and into collection element types. For
 * each type it visited it pushes the type onto a stack and stores per-type class details in a
 * table keyed by the Oracle type name. A view dialog is then built on this wizard, and
 * GenerateCode hands one type's details to a CodeDom generator for the chosen project.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using VSLangProj;
using VSLangProj80;
using Microsoft.Data.Entity.Design;
using System.Collections;
using Microsoft.Data.Entity.Design.Model;
using System.Globalization;
using Microsoft.CSharp;
using System.CodeDom;
using Microsoft.VisualStudio.VCProjectEngine;
using Microsoft.VisualStudio.TextManager.Interop;
using System.Runtime.InteropServices;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Core;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Wizard controller behind the class-generation dialog; the constructor does all the gathering
    /// and throws OracleIntEx when no supported project is open.
    /// </summary>
    public sealed class OracleUILClassGenWizard : OracleUILDialogBase
  {
    /// <summary>
    /// View dialog created last in the constructor, once the type stack and detail table are
    /// filled; it is also assigned to UIVDialog.
    /// </summary>
    OracleUIVClassGenWizard m_uivClassGenWizard;
    /// <summary>
    /// ProjectDetails for every supported project found by CheckValidProject; the type-filling
    /// methods always read element 0.
    /// </summary>
    ArrayList m_projectDetailsCollection;
        OracleUILConnCtx m_connCtx;
        /// <summary>
        /// Property name given to the value of a generated collection class; collection class names
        /// are renamed when they equal it.
        /// </summary>
        private const string DEFAULT_COLL_PROPNAME = "Value";
        
        /// <summary>
        /// Set in the constructor when the source type is a CollectionType, otherwise false.
        /// </summary>
        bool m_IsCollectionType = false;

        /// <summary>
        /// Maps a database type string from Utils.GetDatabaseType to an array of .NET type names,
        /// filled by InitializeMappings.
        /// </summary>
        Hashtable m_ValidMappingsHashtable;
        private DbProvider m_dbProvider;

        /// <summary>
        /// Types pushed in visiting order, so Pop returns the deepest supertype or element type
        /// first and the starting type last.
        /// </summary>
        Stack m_UDTCollection;
        /// <summary>
        /// Keyed by the raw Oracle type name; each value is an OracleUILObjectDetails or
        /// OracleUILCollectionDetails built for that type.
        /// </summary>
        Hashtable m_UDTDetailsCollection;

        /// <summary>
        /// Details of the collection type, set by FillCollTypeDefaultValues; with nested
        /// collections the last recursive call wins, so it holds the innermost collection.
        /// </summary>
        OracleUILCollectionDetails m_colTypeDetails;

        public ArrayList ProjectDetailsCollection
        {
            get
            {
                return this.m_projectDetailsCollection;
            }
        }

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

        public Hashtable ValidMappings
        {
            get
            {
                return this.m_ValidMappingsHashtable;
            }
        }
        
        internal DbProvider DbProvider
        {
            get
            {
                return this.m_dbProvider;
            }
        }

        public Stack UDTTypes
        {
            get
            {
                return this.m_UDTCollection;
            }
        }

        public Hashtable UDTDetails
        {
            get
            {
                return this.m_UDTDetailsCollection;
            }
        }

        /// <summary>
        /// Exposes the collection details to the view, which may replace them through the setter.
        /// </summary>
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
        #region Constructor

        /// <summary>
        /// Order matters: CheckValidProject must fill the project list before the type methods read
        /// its first entry, and the provider and connection must be set before GetInheritedObjects
        /// and FillCollTypeDefaultValues use ConnCtx.
        /// </summary>
        public OracleUILClassGenWizard(SourceTypeBase srcType, OracleUILConnCtx connCtx)
        {
            // No supported project (or no open solution) means a message box has already been
            // shown; the exception stops construction.
            if (!CheckValidProject())
            {
                throw new OracleIntEx();
            }

            // Created here but filled only at the end, after the view dialog exists.
            this.m_ValidMappingsHashtable = new Hashtable();
            if (srcType is CollectionType)
                m_IsCollectionType = true;
            else
                m_IsCollectionType = false;

            this.m_UDTCollection = new Stack();
            this.m_UDTDetailsCollection = new Hashtable();
            this.m_connCtx = connCtx;

            // Provider is taken from the OMO connection behind the UI connection context.
            this.m_dbProvider = connCtx.UILConn.OmoConn.DbProvider;
            // Collections start the recursive collection walk; anything else is treated as an
            // ObjectType and walked up its supertypes.
            if (srcType is CollectionType)
            {
                FillCollTypeDefaultValues(srcType as CollectionType);
            }
            else
            {
                GetInheritedObjects(srcType as ObjectType, m_UDTCollection);
            }
                       

            // Built after the stack and detail table are complete, passing both this wizard and
            // the original source type.
            m_uivClassGenWizard = new OracleUIVClassGenWizard(this, srcType);

            this.UIVDialog = m_uivClassGenWizard;

            // Filled last; GetParamValidDotNetTypes returns null for every key until this runs.
            this.InitializeMappings(this.m_ValidMappingsHashtable);
        }

        #endregion

        #region Get the attribute collection of UDTs and its super types
        /// <summary>
        /// Replaces each character that is not a letter, digit or underscore with an underscore,
        /// keeping the length; for example "MY$TYPE#1" becomes "MY_TYPE_1". Expects a non-null
        /// string, since it reads name.Length.
        /// </summary>
        string RemoveSpecialCharacter(string name)
        {

            StringBuilder sb = new StringBuilder(40);

            for (int cnt = 0; cnt < name.Length; ++cnt)
            {
                if (!(Char.IsLetterOrDigit(name[cnt]) || (name[cnt] == '_')))
                {
                    sb.Append("_");
                }
                else
                {
                    sb.Append(name[cnt]);
                }
            }
            name = sb.ToString();
            return name;

        }
        /// <summary>
        /// Handles one object type per loop pass, then moves to its supertype in the owner schema,
        /// stopping when GetObjectType returns null. Each pass builds an OracleUILObjectDetails
        /// with only the attributes declared at that level, adds it to the detail table and pushes
        /// the type. For a type C under B under A, the stack receives C, B, A, so A is popped
        /// first.
        /// </summary>
        void GetInheritedObjects(ObjectType objType, Stack udtCollection)
        {
            // Shared across all loop passes, so a second namespace clash in a supertype gets
            // suffix 2 rather than 1.
            int counter = 1;
            do
            {
          ((OmoObject)objType).Initialize();
          ProjectDetails prjDetails = this.ProjectDetailsCollection[0]
                    as ProjectDetails;
          // Extension (".cs", ".vb", ".cpp" or empty) appended to the generated file class name
          // below.
          string prjExtn = GetProjectExtn(prjDetails);
          // For the project kind that CheckValidProject maps to VBPROJECT the namespace is left
          // empty; otherwise it is derived from the project name and then sanitized.
          string ns = (prjDetails.SelEnvDTEProject.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
                      ? string.Empty : OracleUILHelper.GenerateNamespace(prjDetails.SelEnvDTEProject.Name);
          ns = RemoveSpecialCharacter(ns);

                TextInfo tiName = new CultureInfo(CultureInfo.InvariantCulture.Name).TextInfo;
          // className keeps the sanitized Oracle casing, while udtClassName is lowercased,
          // sanitized, title-cased and given the extension; for "EMPLOYEE" in a C# project
          // udtClassName is "Employee.cs".
          string className = RemoveSpecialCharacter(((OmoObject)objType).Name);
          string udtClassName = tiName.ToTitleCase(RemoveSpecialCharacter(((OmoObject)objType).Name.
                    ToLower(CultureInfo.InvariantCulture))) + prjExtn;

          // A class may not share the namespace's name; for a type POINT in namespace POINT the
          // class becomes "POINT1", built from the raw Oracle name, not the sanitized one.
          if (ns == className)
          {
            className = ((OmoObject)objType).Name + counter++;
          }

          OracleUILObjectDetails uilObjDetails = new OracleUILObjectDetails(
            ((OmoObject)objType).Name, udtClassName, ns, className, "");

          uilObjDetails.IsFinal = objType.IsFinal;
          uilObjDetails.SchemaName = ((OmoObject)objType).OwnerSchemaName;
          uilObjDetails.OracleObjType = ((OmoObject)objType).Name;
          uilObjDetails.ProjectDetails = prjDetails;
          uilObjDetails.InheritFromProject = true;
          // A type with no supertype is marked primitive; SuperClass is then the sanitized empty
          // string.
          uilObjDetails.IsPrimitive = objType.SuperTypeName.Equals(string.Empty) ? true : false;
          uilObjDetails.SuperClass = RemoveSpecialCharacter(objType.SuperTypeName);

          // Hashtable.Add throws on a key already present, so the same Oracle type name must not
          // reach this table twice through either walk.
          m_UDTDetailsCollection.Add(((OmoObject)objType).Name, uilObjDetails);

          udtCollection.Push(objType);

          // Inherited attributes are skipped because the loop reaches each supertype later and
          // records them in that type's own details.
          foreach (ObjectAttribute objAttrib in objType.Attributes)
          {
            if (!objAttrib.IsInherited)
            {
              OracleUILAttributes uilAttrib = new OracleUILAttributes();
              string attribName = RemoveSpecialCharacter(((OmoObject)objAttrib).Name);
              uilAttrib.AttribName = attribName;
              uilAttrib.DbType =
                  Oracle.Management.Omo.Utils.GetDatabaseType(objAttrib.DataType.OracleType); ;
              // These binary types and day-to-second intervals get fixed .NET names; every other
              // type uses the name of the attribute's DbType value.
              if ((objAttrib.DataType.OracleType == DataBaseType.BFILE) ||
                  (objAttrib.DataType.OracleType == DataBaseType.BLOB) ||
                  (objAttrib.DataType.OracleType == DataBaseType.RAW))
              {
                uilAttrib.DotNetDataType = "Byte[]";
              }
              else if (objAttrib.DataType.OracleType == DataBaseType.INTERVAL_DAY_TO_SECOND)
              {
                uilAttrib.DotNetDataType = "TimeSpan";
              }
              else
              {
                uilAttrib.DotNetDataType = objAttrib.DataType.DbType.ToString();
              }
              // A property may not share the class name, so attribute X in class X becomes
              // property "X1".
              if (attribName == className)
              {
                uilAttrib.PropertyName = attribName + "1";
              }
              else
              {
                uilAttrib.PropertyName = attribName;
              }
              uilAttrib.ClassName = "";
              // ClassName stays empty unless the attribute's type resolves to a user-defined
              // object or collection type, in which case it holds that type's sanitized name.
              if (objAttrib.DataType.OracleType == DataBaseType.USERDEFINEDTYPE)
              {
                UserDefinedTypeBase udtype =
                  ConnCtx.GetUserDefinedType(objAttrib.DataType.UserDefinedType, objAttrib.DataType.TypeSchema);
                if ((udtype != null) &&
                    (TypeOfDatabaseObject.ObjectType == ((OmoObject)udtype).DatabaseObjectType))
                {
                  uilAttrib.ClassName = RemoveSpecialCharacter(((OmoObject)udtype).Name);
                }
                else if ((udtype != null) &&
                         (TypeOfDatabaseObject.CollectionType == ((OmoObject)udtype).DatabaseObjectType))
                {
                  uilAttrib.ClassName = RemoveSpecialCharacter(((OmoObject)udtype).Name);
                }
              }
              uilAttrib.PropertyAccess = OracleUILAccessModifier.Public;
              uilAttrib.TypeSchema = objAttrib.DataType.TypeSchema;
              uilAttrib.IsSelected = true;
              uilAttrib.UserDefinedType = objAttrib.DataType.UserDefinedType;
              uilAttrib.IsCollectionType = false;
              // The DbType string is compared with the localized user-defined-type label; only
              // when the type then resolves to a collection is the attribute flagged as a
              // collection.
              if (uilAttrib.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
              {
                OmoObject omoObj = ConnCtx.GetUserDefinedType(uilAttrib.UserDefinedType, uilAttrib.TypeSchema);
                if ((omoObj != null) && (TypeOfDatabaseObject.CollectionType ==
                                        omoObj.DatabaseObjectType))
                {
                  uilAttrib.IsCollectionType = true;
                }
              }

              // Attributes are keyed by their raw Oracle name, while AttribName and PropertyName
              // use the sanitized form.
              uilObjDetails.AttributesCollection.Add(((OmoObject)objAttrib).Name, uilAttrib);
            }
          }
          // Moves up one level; the supertype is looked up in the current type's owner schema.
          objType = m_connCtx.GetObjectType(objType.SuperTypeName, ((OmoObject)objType).OwnerSchemaName);
            } while (objType != null);
        }
        #endregion

        /// <summary>
        /// Delegates generation of one type to a CodeDom class bound to this wizard and to the
        /// project stored in the details.
        /// </summary>
        public void GenerateCode(OracleUILUDTDetails objDetails)
        {
            OracleUILCodeDomClass ilcc = new OracleUILCodeDomClass(this, objDetails.ProjectDetails);
            ilcc.GenerateCode(objDetails);
        }

        /// <summary>
        /// Reads the view dialog's own DialogResult, not the result argument; anything other than
        /// OK marks the wizard cancelled.
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            if (this.UIVDialog.DialogResult == DialogResult.OK)
            {
                return;
            }
            SetCancelled(true);
        }

        /// <summary>
        /// Builds OracleUILCollectionDetails for the collection, adds it to the detail table and
        /// stack, then follows the element type. An object element continues with
        /// GetInheritedObjects and a nested collection recurses here. For a table of EMP where EMP
        /// is under PERSON, the stack receives the collection, EMP and PERSON, so PERSON is popped
        /// first and the collection last.
        /// </summary>
        private void FillCollTypeDefaultValues(CollectionType colType)
        {
        // Local to this call, unlike GetInheritedObjects' counter; both clash checks below share
        // it, so two renames would give suffixes 1 and 2.
        int counter = 1;
        ((OmoObject)colType).Initialize();
        ProjectDetails prjDetails =
          this.ProjectDetailsCollection[0] as ProjectDetails;
        string prjExtn = GetProjectExtn(prjDetails);

        string ns = (prjDetails.SelEnvDTEProject.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
                    ? string.Empty : OracleUILHelper.GenerateNamespace(prjDetails.SelEnvDTEProject.Name);
        ns = RemoveSpecialCharacter(ns);

        TextInfo tiName = new CultureInfo(CultureInfo.InvariantCulture.Name).TextInfo;
        string className = RemoveSpecialCharacter(((OmoObject)colType).Name);
        string udtClassName = tiName.ToTitleCase(RemoveSpecialCharacter(((OmoObject)colType).Name.ToLower(
                  CultureInfo.InvariantCulture))) +
          prjExtn;

        // The collection's value property name; the class name must differ from it, so a type
        // named Value becomes class "Value1".
        string collPropName = DEFAULT_COLL_PROPNAME;

        if (className == collPropName)
        {
          className = ((OmoObject)colType).Name + counter++;
        }

        // Checked after the property rename, against the possibly renamed class name.
        if (ns == className)
        {
          className = ((OmoObject)colType).Name + counter++;
        }

        this.m_colTypeDetails = new OracleUILCollectionDetails(
          ((OmoObject)colType).Name, udtClassName, ns,
          className, string.Empty);

                // The element type, not the collection itself, decides DbType and DotNetDataType,
                // with the same special cases used for object attributes.
                DataBaseType elementType = colType.ElementType.OracleType;
                this.m_colTypeDetails.DbType =
            Oracle.Management.Omo.Utils.GetDatabaseType(elementType);

                if ((elementType == DataBaseType.BFILE) ||
                    (elementType == DataBaseType.BLOB) ||
                    (elementType == DataBaseType.RAW))
                {
                    this.m_colTypeDetails.DotNetDataType = "Byte[]";
                }
                else if (elementType == DataBaseType.INTERVAL_DAY_TO_SECOND)
                {
                    this.m_colTypeDetails.DotNetDataType = "TimeSpan";
                }
                else
                {
                    this.m_colTypeDetails.DotNetDataType = colType.ElementType.DbType.ToString();
                }

        this.m_colTypeDetails.ProjectDetails = prjDetails;
        this.m_colTypeDetails.InheritFromProject = true;
        // Collections are always marked primitive, since they have no supertype to inherit from.
        this.m_colTypeDetails.IsPrimitive = true;

        UserDefinedTypeBase udtype = null;
                // For an object or collection element, CollClassType is the element's sanitized
                // type name and the backing field is named after it, e.g. "m_EMP"; otherwise
                // CollClassType is empty and the field is named after the collection.
                if (colType.ElementType.OracleType == DataBaseType.USERDEFINEDTYPE)
                {
                    udtype =
                      ConnCtx.GetUserDefinedType(colType.ElementType.UserDefinedType, colType.ElementType.TypeSchema);
                    if ((udtype != null) &&
                        (TypeOfDatabaseObject.ObjectType == ((OmoObject)udtype).DatabaseObjectType))
                    {
                        this.m_colTypeDetails.CollClassType = RemoveSpecialCharacter(((OmoObject)udtype).Name);
                        this.m_colTypeDetails.AttributeName = "m_" + RemoveSpecialCharacter(this.
              m_colTypeDetails.CollClassType);
                    }
                    else if ((udtype != null) &&
                      (TypeOfDatabaseObject.CollectionType == ((OmoObject)udtype).DatabaseObjectType))
                    {
                        this.m_colTypeDetails.CollClassType = RemoveSpecialCharacter(((OmoObject)udtype).Name);
                        this.m_colTypeDetails.AttributeName = "m_" + RemoveSpecialCharacter(this.
                                                m_colTypeDetails.CollClassType);
                    }
                    else
                    {
                        this.m_colTypeDetails.CollClassType = "";
                        this.m_colTypeDetails.AttributeName = "m_" + RemoveSpecialCharacter(((OmoObject)colType).Name);
                    }
                }
                else
                {
                    this.m_colTypeDetails.CollClassType = "";
                    this.m_colTypeDetails.AttributeName = "m_" + RemoveSpecialCharacter(((OmoObject)colType).Name);
                }

        // Every collection class exposes its elements through the single property named by
        // DEFAULT_COLL_PROPNAME.
        this.m_colTypeDetails.PropertyName = collPropName;
        this.m_colTypeDetails.PropertyAccess = OracleUILAccessModifier.Public;
        this.m_colTypeDetails.SchemaName = ((OmoObject)colType).OwnerSchemaName;
        this.m_colTypeDetails.OracleObjType = ((OmoObject)colType).Name;

        // Added and pushed before following the element, so the collection sits below its element
        // types on the stack.
        m_UDTDetailsCollection.Add(((OmoObject)colType).Name, this.m_colTypeDetails);
        m_UDTCollection.Push(colType);
        // udtype is non-null only when the element is a user-defined type that resolved through
        // ConnCtx.
        if ((udtype != null) &&
          (TypeOfDatabaseObject.ObjectType == ((OmoObject)udtype).DatabaseObjectType))
        {
          GetInheritedObjects((udtype as ObjectType), m_UDTCollection);
        }
        else if ((udtype != null) &&
          (TypeOfDatabaseObject.CollectionType == ((OmoObject)udtype).DatabaseObjectType))
        {
          // Recursion replaces m_colTypeDetails with the nested collection's details; the outer
          // collection's details remain only in the detail table.
          FillCollTypeDefaultValues((udtype as CollectionType));
        }
      
    }
        /// <summary>
        /// Each key is the database type string from Utils.GetDatabaseType, matching the DbType
        /// strings set on attribute and collection details, and each value lists the .NET type
        /// names allowed for it, Oracle-specific types first.
        /// </summary>
        private void InitializeMappings(Hashtable ht)
        {
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.BFILE), new string[] 
            {
                "OracleBFile", 
                "Byte[]"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.NUMBER), new string[] 
            {
                "OracleDecimal", 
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.BINARY_FLOAT), new string[] 
            {
                "OracleDecimal", 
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.BLOB), new string[] 
            {
                "OracleBlob", 
                "OracleBinary", 
                "Byte[]"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.VARCHAR2), new string[] 
            {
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.CLOB), new string[] 
            {
                "OracleClob", 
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.DATE), new string[] 
            {
                "OracleDate", 
                "OracleString", 
                "OracleTimeStamp",
                "OracleTimeStampTZ", 
                "OracleTimeStampLTZ", 
                "Byte[]", 
                "Char[]", 
                "String", 
                "DateTime"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.BINARY_DOUBLE), new string[] 
            {
                "OracleDecimal", 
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.INTERVAL_DAY_TO_SECOND), new string[] 
            {
                "OracleString", 
                "OracleIntervalDS", 
                "Byte[]", 
                "Char", 
                "Char[]", 
                "String", 
                "TimeSpan"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.INTERVAL_YEAR_TO_MONTH), new string[] 
            {
                "OracleIntervalYM", 
                "OracleString", 
                "Byte", 
                "Byte[]", 
                "Char", 
                "Char[]", 
                "Int16", 
                "Int32", 
                "Int64",
                "String"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.LONG), new string[] 
            {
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.LONG_RAW), new string[] 
            {
                "OracleBinary", 
                "Byte[]"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.NCLOB), new string[] 
            {
                "OracleString", 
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.NCHAR), new string[] 
            {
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.FLOAT), new string[] 
            {
                "OracleDecimal", 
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.CHAR), new string[] 
            {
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.RAW), new string[] 
            {
                "OracleBinary", 
                "Byte[]"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.NUMBER), new string[] 
            {
                "OracleDecimal", 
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.VARCHAR2), new string[] 
            {
                "OracleString", 
                "Char[]", 
                "String"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.TIMESTAMP), new string[] 
            {
                "OracleDate", 
                "OracleString", 
                "OracleTimeStamp",
                "OracleTimeStampTZ", 
                "OracleTimeStampLTZ", 
                "Byte[]", 
                "Char[]", 
                "String", 
                "DateTime"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE), new string[] 
            {
                "OracleDate", 
                "OracleString", 
                "OracleTimeStamp",
                "OracleTimeStampTZ", 
                "OracleTimeStampLTZ", 
                "Byte[]", 
                "Char[]", 
                "String", 
                "DateTime"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.TIMESTAMP_WITH_TIME_ZONE), new string[] 
            {
                "OracleDate", 
                "OracleString", 
                "OracleTimeStamp",
                "OracleTimeStampTZ", 
                "OracleTimeStampLTZ", 
                "Byte[]", 
                "Char[]", 
                "String", 
                "DateTime"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.UROWID), new string[] 
            {
                "OracleString", 
                "Char[]", 
                "String"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.VARCHAR), new string[] 
            {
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
                "UInt64"
            });
            ht.Add(Management.Omo.Utils.GetDatabaseType(DataBaseType.XMLTYPE), new string[] 
            {
                "OracleClob", 
                "OracleString",
                "OracleXmlType", 
                "Char[]", 
                "String"
            });
        }

        /// <summary>
        /// Returns the allowed .NET type names for a DbType string, or null when the string is not
        /// a key, because the Hashtable indexer returns null for missing keys.
        /// </summary>
        public string[] GetParamValidDotNetTypes(string dbType)
        {
            return (string[])this.m_ValidMappingsHashtable[dbType];
        }

        /// <summary>
        /// File extension for the project's language; unknown project types get an empty string, so
        /// generated names then carry no extension.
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
        /// Scans the open solution's top-level projects, records a ProjectDetails for each C#,
        /// Visual Basic or C++ project and returns true if at least one was found. Otherwise it
        /// shows one of three messages and returns false: no open solution, only unsupported
        /// projects, or no projects at all.
        /// </summary>
        private bool CheckValidProject()
        {
          OracleVsProjType projType = OracleVsProjType.UNKNOWNPROJECT;
          EnvDTE.Project envProj = null;

          // validProject stays true once any supported project is seen; foundProject records an
          // unsupported project with a non-null Object and only picks which message to show.
          bool validProject = false;
          bool foundProject = false;
          IVsSolution ivsSLN = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();

          if (OracleUILGlobal.UILOE.VSGOE.IsSolutionOpen(ivsSLN))
          {
            EnvDTE.DTE dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();
            // With zero projects both flags stay false, so the no-open-project message is shown.
            if (dte.Solution.Projects.Count > 0)
            {
              
              // Check if the solution contains any supported project
              foreach (EnvDTE.Project proj in dte.Solution.Projects)
              {
                envProj = null;
                //Check for C# project
                if (proj.Kind.Equals("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"))
                {
                  projType = OracleVsProjType.CSPROJECT;
                  envProj = proj;
                  validProject = true;
                }
                //Check for Visual Basic .NET project
                else if (proj.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
                {
                  projType = OracleVsProjType.VBPROJECT;
                  envProj = proj;
                  validProject = true;
                }
                //Check for Visual C++ project
                else if (proj.Kind.Equals(OracleEXTVs.GuidVCProjKindStr))
                {
                  projType = OracleVsProjType.VCPROJECT;
                  envProj = proj;
                  validProject = true;
                }
                else
                {
                  // Unsupported projects are skipped and never added to the collection.
                  if (proj.Object != null)
                  {
                    foundProject = true;
                  }
                  continue;
                }
                //For all the supported projects get the details
                // and add to the collection of projects.
                if (envProj != null)
                {
                  // Created lazily, so the collection stays null when no supported project exists,
                  // which is also when the constructor throws.
                  if (this.m_projectDetailsCollection == null)
                    this.m_projectDetailsCollection = new ArrayList();

                  ProjectDetails projDetails = new ProjectDetails();
                  projDetails.SelProjectType = projType;
                  projDetails.SelEnvDTEProject = envProj;
                  // Project directory and IVsProject are filled only if the package can find the
                  // hierarchy by project name; otherwise those two fields stay unset.
                  IVsHierarchy projHier = OracleUILGlobal.VSGPkg.GetProject(envProj.Name);
                  if (projHier != null)
                  {
                    object projPath;
                    projHier.GetProperty(Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectDir, out projPath);
                    projDetails.SelProjectPath = (string)projPath;
                    // The hierarchy's IUnknown is queried for IVsProject and wrapped back into a
                    // managed object; the ProjectDetails holds that reference.
                    IntPtr projItem = IntPtr.Zero;
                    Guid iidProject = typeof(IVsProject).GUID;
                    IntPtr iunknowndata = Marshal.GetIUnknownForObject(projHier);
                    Marshal.QueryInterface(iunknowndata, ref iidProject, out projItem);
                    IVsProject ivsProj = Marshal.GetObjectForIUnknown(projItem) as IVsProject;
                    projDetails.SelProject = ivsProj;
                  }
                  this.m_projectDetailsCollection.Add(projDetails);
                }
              }
            }
            // Message box title and texts come from localized resources.
            if (!validProject)
            {
              if (foundProject)
              {
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                  OracleSVCRes.GetString(OracleRESStr.LblWizardTitle), OracleSVCRes.GetString(OracleRESStr.MsgNoValidProject),
                  0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                  OracleVSGMsgBoxIcon.Critical);
              }
              else
              {
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                  OracleSVCRes.GetString(OracleRESStr.LblWizardTitle), OracleSVCRes.GetString(OracleRESStr.MsgNoOpenProject),
                  0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                  OracleVSGMsgBoxIcon.Critical);
              }
              return false;
            }
          }
          else
          {
            //Display Message "Solution not open",
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblWizardTitle),
              OracleSVCRes.GetString(OracleRESStr.MsgNoOpenSolution),
              0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
              OracleVSGMsgBoxIcon.Critical);
            return false;
          }
          return true;
        }

        /// <summary>
        /// Finds the first project whose Object is non-null and whose name equals prjName
        /// (case-sensitive) and builds its ProjectDetails; returns null when none matches.
        /// </summary>
        internal ProjectDetails GetProjectDetails(string prjName)
        {
            OracleVsProjType projType = OracleVsProjType.UNKNOWNPROJECT;
            EnvDTE.Project envProj = null;
            ProjectDetails retVal = null;

            IVsSolution ivsSLN = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();

            EnvDTE.DTE dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();
            foreach (EnvDTE.Project proj in dte.Solution.Projects)
            {
                envProj = null;
               // envProj is reset on every pass, so it is non-null after the loop only when break
               // was reached.
               if (proj.Object != null && proj.Name.Equals(prjName) )
                {
                    envProj = proj;
                    break;
                }
            }

            // Any kind other than the C# and Visual Basic kinds is treated as C++, unlike
            // CheckValidProject, which skips unknown kinds.
            if (envProj != null)
            {
                if (envProj.Kind.Equals("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}"))
                {
                    projType = OracleVsProjType.CSPROJECT;
                }
                else if (envProj.Kind.Equals("{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"))
                {
                    projType = OracleVsProjType.VBPROJECT;
                }
                else
                {
                    projType = OracleVsProjType.VCPROJECT;
                }
                retVal = new ProjectDetails();
                retVal.SelProjectType = projType;
                retVal.SelEnvDTEProject = envProj;
                // Same hierarchy and IVsProject lookup as in CheckValidProject; when the hierarchy
                // is not found, path and IVsProject stay null.
                IVsHierarchy projHier = OracleUILGlobal.VSGPkg.GetProject(envProj.Name);
                if (projHier != null)
                {
                    object projPath;
                    projHier.GetProperty(Microsoft.VisualStudio.VSConstants.VSITEMID_ROOT, (int)__VSHPROPID.VSHPROPID_ProjectDir, out projPath);
                    retVal.SelProjectPath = (string)projPath;
                    IntPtr projItem = IntPtr.Zero;
                    Guid iidProject = typeof(IVsProject).GUID;
                    IntPtr iunknowndata = Marshal.GetIUnknownForObject(projHier);
                    Marshal.QueryInterface(iunknowndata, ref iidProject, out projItem);
                    IVsProject ivsProj = Marshal.GetObjectForIUnknown(projItem) as IVsProject;
                    retVal.SelProject = ivsProj;
                }
            }
            return retVal;
        }

    /// <summary>
    /// Plain holder for one project's language type, directory, IVsProject and DTE project, filled
    /// by CheckValidProject and GetProjectDetails and read when building type details and
    /// generating code.
    /// </summary>
    public class ProjectDetails
    {
      public ProjectDetails()
      {
      }
  
      OracleVsProjType m_projectType;
      string m_projectPath;
      IVsProject m_project;
      EnvDTE.Project m_envDTEProject;

      public OracleVsProjType SelProjectType
      {
        set
        {
          this.m_projectType = value;
        }
        get
        {
          return this.m_projectType;
        }
      }

      public string SelProjectPath
      {
        set
        {
          this.m_projectPath = value;
        }
        get
        {
          return this.m_projectPath;
        }
      }

      public IVsProject SelProject
      {
        set
        {
          this.m_project = value;
        }
        get
        {
          return this.m_project;
        }
      }

      public EnvDTE.Project SelEnvDTEProject
      {
        set
        {
          this.m_envDTEProject = value;
        }
        get
        {
          return this.m_envDTEProject;
        }
      }

    }
  }
}
