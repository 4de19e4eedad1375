using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;

using Microsoft.VisualStudio.VCProjectEngine;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The following class uses a CodeDOM to generate code for the UDTs selected in the .ora file
    /// </summary>
    public sealed class OracleUILCodeDomClass
    {
        #region Private Members
        /// <summary>
        /// Back slash variable to be used when building file path
        /// </summary>
        public const string BackSlash = "\\";
        /// <summary>
        /// String constant for []
        /// </summary>
        public const string SquareBrackets = "[]";
        /// <summary>
        /// System namespace
        /// </summary>
        public const string SystemNameSpace = "System";
        /// <summary>
        /// Oracle client namespace
        /// </summary>
        public const string OracleClientNameSpace = "Oracle.DataAccess.Client";
        /// <summary>
        /// Oracle types namespace
        /// </summary>
        public const string OracleTypesNameSpace = "Oracle.DataAccess.Types";
        /// <summary>
        /// Xml schema namespace
        /// </summary>
        public const string XmlSchemaNameSpace = "System.Xml.Schema";
        /// <summary>
        /// Xml serialization namespace
        /// </summary>
        public const string XmlSerializationNameSpace = "System.Xml.Serialization";
        /// <summary>
        /// String constant for Object
        /// </summary>
        public const string ObjectStr = "Object";
        /// <summary>
        /// String constant for INullable
        /// </summary>
        public const string INullableStr = "INullable";
        /// <summary>
        /// String constant for IOracleCustomType
        /// </summary>
        public const string IOracleCustomTypeStr = "IOracleCustomType";
        /// <summary>
        /// String constant for IXmlSerializable
        /// </summary>
        public const string IXmlSerializableStr = "IXmlSerializable";
        /// <summary>
        /// String constant for IOracleCustomTypeFactory
        /// </summary>
        public const string IOracleCustomTypeFactoryStr = "IOracleCustomTypeFactory";
        /// <summary>
        /// String constant for "Factory" appended to name of class factories
        /// </summary>
        public const string FactoryStr = "Factory";
        /// <summary>
        /// String constant for IsNull property
        /// </summary>
        public const string IsNullStr = "IsNull";
        /// <summary>
        /// MemberVariable for IsNull
        /// </summary>
        public const string IsNullMemberStr = "m_IsNull";
        /// <summary>
        /// String constant for Null
        /// </summary>
        public const string NullStr = "Null";
        /// <summary>
        /// System.Boolean type
        /// </summary>
        public const string BoolType = "System.Boolean";
        /// <summary>
        /// OracleUdtStatus string
        /// </summary>
        public const string OracleUdtStatusStr = "OracleUdtStatus";
        /// <summary>
        /// OracleUdt string
        /// </summary>
        public const string OracleUdtStr = "OracleUdt";
        /// <summary>
        /// GetValue method name
        /// </summary>
        public const string GetValueMethod = "GetValue";
        /// <summary>
        /// SetValue method name
        /// </summary>
        public const string SetValueMethod = "SetValue";
        /// <summary>
        /// ToCustom object string
        /// </summary>
        public const string ToCustomObjectMethod = "ToCustomObject";
        /// <summary>
        /// Comment for factory class. This is inserted for every factory class
        /// </summary>
        public const string FactoryClassComment = "Factory to create an object for the above class";
        /// <summary>
        /// Comment for Constructor
        /// </summary>
        public const string ConstructorComment = "TODO : Add code to initialise the object";
        /// <summary>
        /// Comment for the ToString methid
        /// </summary>
        public const string ParseStringComment = "TODO : Add code to initialise the object based on the given string ";
        /// <summary>
        /// OracleObjectMapping attribute
        /// </summary>
        public const string OrclObjMappingAttr = "OracleObjectMappingAttribute";
        /// <summary>
        /// OracleCustomTypeMapping attribute
        /// </summary>
        public const string OrclCustomTypeMappingAttr = "OracleCustomTypeMappingAttribute";
        /// <summary>
        /// OracleArrayMapping attribute
        /// </summary>
        public const string OrclArrayMappingAttr = "OracleArrayMappingAttribute";
        /// <summary>
        /// CreateObject method
        /// </summary>
        public const string CreateObjectStr = "CreateObject";
        /// <summary>
        /// ReadXml method for IXmlSerialiazable interface
        /// </summary>
        public const string ReadXmlStr = "ReadXml";
        /// <summary>
        /// Comment to add for the ReadXml method
        /// </summary>
        public const string ReadXmlComment = "TODO : Read Serialized Xml Data";
        /// <summary>
        /// WriteXml method for IXmlSerialiazable interface
        /// </summary>
        public const string WriteXmlStr = "WriteXml";
        /// <summary>
        /// GetSchema method for IXmlSerialiazable interface
        /// </summary>
        public const string GetSchemaMethod = "GetSchema";
        /// <summary>
        /// XmlSchema string
        /// </summary>
        public const string XmlSchemaStr = "XmlSchema";
        /// <summary>
        /// ToString method to override
        /// </summary>
        public const string ToStringMethod = "ToString";
        /// <summary>
        /// Parse method for parsing a object reperesentation given by a string
        /// </summary>
        public const string ParseMethod = "Parse";
        /// <summary>
        /// Placeholder comment for write xml method
        /// </summary>
        public const string writeXmlMethodComment = "TODO : Serialize object to xml data";
        /// <summary>
        /// Placeholder comment for GetSchema method
        /// </summary>
        public const string getSchemaMethodComment = "TODO : Implement GetSchema";
        /// <summary>
        /// Placeholder comment for Parse method
        /// </summary>
        public const string parseMethodComment = "TODO : Add code needed to parse the string and get the object represented by the string";
        /// <summary>
        /// String constant for the IOracleArrayTypeFactory interface
        /// </summary>
        public const string IOracleArrayTypeFactoryStr = "IOracleArrayTypeFactory";
        /// <summary>
        /// CreateArray method for the Factory class of the collection type
        /// </summary>
        public const string CreateArrayMethod = "CreateArray";
        /// <summary>
        /// CreateStatusArray method for the Factory class of the collection type
        /// </summary>
        public const string CreateStatusArrayMethod = "CreateStatusArray";
        /// <summary>
        /// String constant for parameter objecttatusArray
        /// </summary>
        public const string ObjectStatusArrayString = "objectStatusArray";
        /// <summary>
        /// m_statusArray variable
        /// </summary>
        public const string statusArrMemberVar = "m_statusArray";
        /// <summary>
        /// statusArray variable
        /// </summary>
        public const string statusArrPropertyVar = "StatusArray";
        /// <summary>
        /// #include header
        /// </summary>
        public const string IncludePreCompiledHdrs = "#include \"{0}\"";
        /// <summary>
        /// OracleUILCodeClassGenWizard
        /// </summary>
        private OracleUILClassGenWizard m_uilCodeGenClass = null;

        /// <summary>
        /// Project type
        /// </summary>
        private OracleVsProjType m_projType;
        /// <summary>
        /// project path
        /// </summary>
        private string m_projPath;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uilCodeGenClass">OracleUILCodeGenClass type to wrap</param>
        /// <param name="prjDetails">ProjectDetails struct of the class wrapped by uilCodeGenClass</param>
        public OracleUILCodeDomClass(OracleUILClassGenWizard uilCodeGenClass, OracleUILClassGenWizard.ProjectDetails prjDetails)
		{
            // The wizard is kept for its DbProvider type lookups and its UDTDetails table. The
            // project type and path are copied once here.
            m_uilCodeGenClass = uilCodeGenClass;
            m_projType = prjDetails.SelProjectType;
            m_projPath = prjDetails.SelProjectPath;
		}

        /// <summary>
        /// Public function to generate language specific translation of the compile unit passed
        /// </summary>
        /// <param name="compileunit">CodeCompileUnit containing the code document to be translated</param>
        /// <param name="filename">File to write on disk</param>
        /// <param name="projType">Project type</param>
        public void GenerateLangSpecficCode(CodeCompileUnit compileunit, string filename, OracleVsProjType projType, EnvDTE.Project project )
        {
            try
            {
                CodeDomProvider codeProvider = null;
                // Create a code provider and output the code
                switch (projType)
                {
                    case OracleVsProjType.CSPROJECT:
                        // Each project type maps to one CodeDOM provider, which determines the
                        // language of the output file.
                        codeProvider = new Microsoft.CSharp.CSharpCodeProvider();
                        break;
                    case OracleVsProjType.VBPROJECT:
                        codeProvider = new Microsoft.VisualBasic.VBCodeProvider();
                        break;
                    case OracleVsProjType.VCPROJECT:
                        // The C++ provider (Microsoft.VisualC.CppCodeProvider) comes with Visual C++; it is
                        // reached through its CodeDOM registration rather than a reference.
                        codeProvider = CodeDomProvider.CreateProvider("cpp");
                        break;
                    default:
                        break;
                }

                // Generate source code using the code generator.
                // Create an IndentedTextWrapper writer connected to the file
                // so that the output code is formatted.
                IndentedTextWriter tw = new IndentedTextWriter(new StreamWriter(filename, false), "    ");

                // add #include "PreCompiledHeader.h" for visual C++ projects
                if (projType.Equals(OracleVsProjType.VCPROJECT))
                {
                    string vsVersion = OracleUILGlobal.VSGPkg.VisualStudioVersion;
                    bool bVCProj2010OrHigher = true;
                    if (vsVersion != null && vsVersion.Length > 0)
                    {
                        // Only a version string that starts with '9' is treated as older than
                        // 2010. A null or empty version counts as 2010 or higher.
                        if (vsVersion[0] == '9')
                            bVCProj2010OrHigher = false;
                    }
                    if (bVCProj2010OrHigher)
                    {
                        string precompileHeaderName = GetPreCompiledHeaderName(project);
                        // The #include is written before the CodeDOM output so that it is the
                        // first line of the file. An empty header name writes nothing.
                        if (!precompileHeaderName.Equals(String.Empty))
                            tw.WriteLine(String.Format(IncludePreCompiledHdrs, precompileHeaderName));
                    }
                }

                codeProvider.GenerateCodeFromCompileUnit(compileunit, tw, new CodeGeneratorOptions());
                // Closing the writer also closes the underlying StreamWriter, which flushes the
                // generated text to disk.
                tw.Close();
            }
            catch (System.Exception ex)
            {
                // The exception is logged to the activity log and then passed on to the caller.
                // GenerateCode also reports it in the output pane.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCodeDomClass.GenerateLangSpecificCode", "Exception when generating language specific code for project type " + projType, 0, ex);
                throw ex;
            }
        }

        public void GenerateCode(OracleUILUDTDetails objDetails)
        {
            try
            {
                if (objDetails.IsObjectSelected)
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgGeneratingCodeForObjectType), objDetails.SchemaName + "." + objDetails.OracleObjType));
                    // This adds a single separator only when the project path lacks a trailing
                    // backslash. For example, "C:\Proj" with "A.cs" gives "C:\Proj\A.cs".
                    string filePath = (m_projPath.EndsWith("\\")) ? m_projPath + objDetails.FileName : m_projPath + "\\" + objDetails.FileName;
                    // If the file already exists, ask user to see if its OK to overwrite the file
                    if (File.Exists(filePath))
                    {
                        // Yes is the default button. Any answer other than No goes on and
                        // overwrites the file.
                        OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblWizardTitle), 
                                                                                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFileAlreadyExists), filePath), 
                                                                                        0, 
                                                                                        OracleVSGMsgBoxBtns.YesNo, 
                                                                                        OracleVSGMsgBoxBtn.Yes, 
                                                                                        OracleVSGMsgBoxIcon.Warning);
                        if (btn == OracleVSGMsgBoxBtn.No)
                        {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgUserCanceledFileOverwrite),
                                                                                                objDetails.FileName));
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgClassNotGenerated),
                                                                                                objDetails.NameSpace + "." + objDetails.ClassName));

                            // The object is marked as not generated before returning. The return
                            // skips the success message, but the finally block still writes the
                            // footer.
                            objDetails.IsClassGenerated = false;
                            return;
                        }
                        else
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFileInProjectUpdated),
                                                                                                objDetails.FileName,
                                                                                                objDetails.NameSpace + "." + objDetails.ClassName));
                    }
                    else
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFileAddedToProject),
                                                                                                objDetails.FileName));
                    }
                    GenerateCodeCompileUnit(objDetails);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgClassAddedToFile),
                                                                                                objDetails.NameSpace + "." + objDetails.ClassName,
                                                                                                objDetails.FileName));
                }
                // The success message is shown even when the object was not selected and nothing
                // was written.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
            }
            catch (System.Exception e)
            {
                // Failure is reported in the output pane and the activity log, and then rethrown.
                // The finally block still closes the section with the footer.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCodeDomClass.GenerateCode", "Exception when generating code for object " + objDetails.SchemaName + "." + objDetails.Name, 0, e);

                throw e;
            }
            finally
            {
                // This runs on every path, including the overwrite-declined return and a rethrown
                // exception.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
        }

        /// <summary>
        /// Method to generate code with CodeDom. Use this method only if custom properties are selected
        /// </summary>
        /// <param name="objDetails"></param>
        public void GenerateCodeCompileUnit(OracleUILUDTDetails objDetails)
		{
            // Create a compile unit that encapsulates the code document
            CodeCompileUnit udtCompileUnit = new CodeCompileUnit();
            // Create a namespace for the UDT
            CodeNamespace udtNameSpace = new CodeNamespace(objDetails.NameSpace);
            // CodeDOM writes members in the order they are added. The order of the calls below is
            // therefore the order of the members in the generated file.
            udtCompileUnit.Namespaces.Add(udtNameSpace);
            // Add all the namespaces we need for the UDT
            ImportNameSpaces(udtNameSpace);

            // Add the class
            CodeTypeDeclaration udtClass = AddClassToNameSpace(udtNameSpace, objDetails);

            // Add Class factory
            AddClassFactoryToNameSpace(udtNameSpace, objDetails.ClassName, objDetails.SchemaName + "." + objDetails.OracleObjType, objDetails);

            // Add a constructor
            if (objDetails is OracleUILCollectionDetails)
                AddConstructor(udtClass, new System.Collections.ArrayList());

            // Add attribute variables
            AddAttributes(udtClass);

            // Add IsNull property
            if (objDetails.SuperClass.Length > 0)
                AddProperty(udtClass, true);
            else
                AddProperty(udtClass, false);

            // Add IOracleCustomType interface methods
            if (objDetails is OracleUILCollectionDetails)
                AddIOracleCustomTypeMethods(udtClass, objDetails as OracleUILCollectionDetails);
            else
                AddIOracleCustomTypeMethods(udtClass, objDetails as OracleUILObjectDetails);

            // Add IXmlSerializable interface functions
            if (objDetails.SuperClass.Length > 0)
                AddIXmlSerializableMethods(udtClass, true);
            else
                AddIXmlSerializableMethods(udtClass, false);

            // ToString method
            AddToStringMethod(udtClass);

            // Parse method
            AddParseMethod(udtClass);

            // Add members and their properties
            if( objDetails is OracleUILCollectionDetails )
                AddCollTypeElement(udtClass, objDetails as OracleUILCollectionDetails);
            else
            {
                // This returns the names of the private IsNull fields created for value-type
                // attributes. The parameterless constructor sets each of them to true.
                System.Collections.ArrayList initStatements = AddCustomAttributes(udtClass, (objDetails as OracleUILObjectDetails).AttributesCollection, objDetails.IsFinal);
                
                // Add a constructor
                AddConstructor(udtClass, initStatements);
            }

            // Any project type other than C# or VB is labelled VC++ in this message.
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgGeneratingCodeForLang), m_projType == OracleVsProjType.CSPROJECT ? "C#" : m_projType == OracleVsProjType.VBPROJECT ? "VB.NET" : "VC++", objDetails.NameSpace + "." + objDetails.ClassName));

            // The path is always built with a backslash here, unlike the existence check in
            // GenerateCode.
            GenerateLangSpecficCode(udtCompileUnit, m_projPath + "\\" + objDetails.FileName, m_projType, objDetails.ProjectDetails.SelEnvDTEProject);

            // The flag is set only after the file has been written. An exception above leaves it
            // unchanged.
            objDetails.IsClassGenerated = true;

		}

        #region constituent code generation functions of GenerateCode

        /// <summary>
        /// Adds all the namespaces required by the code
        /// </summary>
        /// <param name="udtNameSpace">CodeNamespace object</param>
        private void ImportNameSpaces(CodeNamespace udtNameSpace)
        {
            // The System import is skipped for C++ projects. The Oracle and XML namespaces are
            // imported for every language.
            if( m_projType != OracleVsProjType.VCPROJECT )
                udtNameSpace.Imports.Add(new CodeNamespaceImport(SystemNameSpace));

            udtNameSpace.Imports.Add(new CodeNamespaceImport(OracleClientNameSpace));
            udtNameSpace.Imports.Add(new CodeNamespaceImport(OracleTypesNameSpace));
            udtNameSpace.Imports.Add(new CodeNamespaceImport(XmlSerializationNameSpace));
            udtNameSpace.Imports.Add(new CodeNamespaceImport(XmlSchemaNameSpace));
        }

        /// <summary>
        /// Function to add the class to namespace
        /// </summary>
        /// <param name="objectNameSpace"></param>
        /// <param name="udtDetails"></param>
        /// <returns></returns>
        private CodeTypeDeclaration AddClassToNameSpace(CodeNamespace objectNameSpace, OracleUILUDTDetails udtDetails)
        {
            // Create the class declaration
            CodeTypeDeclaration udtClass = new CodeTypeDeclaration(udtDetails.ClassName);
            objectNameSpace.Types.Add(udtClass);

            // Declare the class as a class definition
            udtClass.IsClass = true;

            // Implement INulllable, IOracleCustomType, IXmlSerializable interfaces
            if (udtDetails.SuperClass.Length > 0)
            {
                // With a superclass, that class is the first base type, and the interfaces follow
                // it.
                udtClass.BaseTypes.Add(new CodeTypeReference(udtDetails.SuperClass));
            }
            else if (m_projType == OracleVsProjType.VBPROJECT)
            {
                // In the VB generator, the first base type of a class becomes Inherits and the
                // rest become Implements. Adding Object first keeps INullable and the other
                // interfaces on Implements.
                udtClass.BaseTypes.Add(new CodeTypeReference(ObjectStr));
            }
            udtClass.BaseTypes.Add(new CodeTypeReference(INullableStr));
            udtClass.BaseTypes.Add(new CodeTypeReference(IOracleCustomTypeStr));
            udtClass.BaseTypes.Add(new CodeTypeReference(IXmlSerializableStr));

            return udtClass;
        }

        /// <summary>
        /// Function to add the IOracleCustomTypeFactory interface class to namespace
        /// </summary>
        /// <param name="udtNameSpace"></param>
        /// <param name="className"></param>
        /// <param name="oracleDbType"></param>
        private void AddClassFactoryToNameSpace(CodeNamespace udtNameSpace, string className, string oracleDbType, OracleUILUDTDetails objDetails)
        {
            // Create the factory class declaration
            CodeTypeDeclaration udtClass = new CodeTypeDeclaration(className + FactoryStr);
            udtNameSpace.Types.Add(udtClass);

            // Declare the class as a class definition
            udtClass.IsClass = true;

            // Derive from Object for VB projects and implement IOracleCustomTypeFactory
            if (m_projType == OracleVsProjType.VBPROJECT)
            {
                // Object is listed first here for VB, so IOracleCustomTypeFactory is emitted as an
                // implemented interface.
                udtClass.BaseTypes.Add(new CodeTypeReference(ObjectStr));
            }

            udtClass.BaseTypes.Add(new CodeTypeReference(IOracleCustomTypeFactoryStr));

            // Add Comments
            udtClass.Comments.Add(new CodeCommentStatement(FactoryClassComment));

            // Add a method CreateObject
            AddCreateObjectMethod(udtClass, className);

            // Add IOracleArrayTypeFactory interface methods
            if (objDetails is OracleUILCollectionDetails)
            {
                // implement IOracleArrayTypeFactory interface
                udtClass.BaseTypes.Add(new CodeTypeReference(IOracleArrayTypeFactoryStr));
                AddIOracleArrayTypeMethods(udtClass, objDetails);
            }

            // Add custom attributes
            CodeAttributeArgument arg = new CodeAttributeArgument();
            // The mapping attribute receives the database type as "SCHEMA.TYPE", the value built
            // by the caller from SchemaName and OracleObjType.
            arg.Value = new CodePrimitiveExpression(oracleDbType);
            udtClass.CustomAttributes.Add(new CodeAttributeDeclaration(OrclCustomTypeMappingAttr, arg));
        }

        /// <summary>
        /// Function to add a constructor for the given class
        /// </summary>
        /// <param name="udtClass">UDT class to which this constructor is to be added</param>
        /// <param name="initStatements">ArrayList of attributes to be initialised for each of the custom properties</param>
        private void AddConstructor(CodeTypeDeclaration udtClass, System.Collections.ArrayList initStatements)
        {
            CodeConstructor constructor = new CodeConstructor();
            constructor.Attributes = MemberAttributes.Public;
            constructor.Statements.Add(new CodeCommentStatement(ConstructorComment));
            udtClass.Members.Add(constructor);

            // add constructor with a string parameter as well
            CodeConstructor constructor1 = new CodeConstructor();
            constructor1.Attributes = MemberAttributes.Public;
            CodeParameterDeclarationExpression par = new CodeParameterDeclarationExpression(typeof(string), "str");
            constructor1.Parameters.Add(par);
            constructor1.Statements.Add(new CodeCommentStatement(ParseStringComment));
            udtClass.Members.Add(constructor1);

            foreach (string elem in initStatements)
            {
                // Only the parameterless constructor marks value-type attributes as null. The
                // string constructor gets just the placeholder comment.
                constructor.Statements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), elem), new CodePrimitiveExpression(true)));
            }
        }

        /// <summary>
        /// Function to add a IsNull property. This property returns whether the object is null or not
        /// </summary>
        /// <param name="udtClass">UDT class to which this method is to be added</param>
        /// <param name="bInherited"></param>
        private void AddProperty(CodeTypeDeclaration udtClass, bool bInherited)
        {
            CodeMemberProperty property = new CodeMemberProperty();

            property.Name = IsNullStr;
            property.Attributes = MemberAttributes.Public;
            if (bInherited)
            {
                // The property is an override when the class has a superclass, matching the other
                // IsNull and interface members.
                property.Attributes |= MemberAttributes.Override;
            }

            property.Type = new CodeTypeReference(System.Type.GetType(BoolType));
            
            property.HasGet = true;
            property.HasSet = false;
            property.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), IsNullMemberStr)));
            
            // Implement INullable interface
            property.ImplementationTypes.Add(INullableStr);

            udtClass.Members.Add(property);


            // Add Null property
            CodeMemberProperty nullProperty = new CodeMemberProperty();

            nullProperty.Name = NullStr;
            // Null is a static read-only property. Each read builds a new instance whose m_IsNull
            // is true, so callers never share one null object.
            nullProperty.Attributes = MemberAttributes.Static | MemberAttributes.Public | MemberAttributes.Final;
            nullProperty.Type = new CodeTypeReference(udtClass.Name);

            nullProperty.HasGet = true;
            nullProperty.HasSet = false;

            // Declare a variable named "obj" of type tempUdtClass
            CodeVariableDeclarationStatement declaration = new CodeVariableDeclarationStatement(udtClass.Name, "obj");

            // declare a create expression for tempUdtClass and assign it to the variable "obj"
            CodeObjectCreateExpression udtClassObjExp = new CodeObjectCreateExpression(udtClass.Name);

            declaration.InitExpression = udtClassObjExp;
            nullProperty.GetStatements.Add(declaration);

            nullProperty.GetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeVariableReferenceExpression("obj"), IsNullMemberStr), new CodePrimitiveExpression(true)));

            // An argument reference is used for the local "obj". CodeDOM emits only the name, so
            // the return refers to the variable declared above.
            nullProperty.GetStatements.Add(new CodeMethodReturnStatement(new CodeArgumentReferenceExpression("obj")));
            udtClass.Members.Add(nullProperty);
            
        }

        /// <summary>
        /// Function to add methods of the IOracleCustomType object
        /// </summary>
        /// <param name="objectClass">UDT class to which these methods are to be added</param>
        /// <param name="objDetails">UDT details object wrapping the current UDT class to which these methods are to added</param>
        private void AddIOracleCustomTypeMethods(CodeTypeDeclaration objectClass, OracleUILObjectDetails objDetails)
        {
            // Add two methods public member methods
            CodeMemberMethod fromCustObjMethod = new CodeMemberMethod();
            fromCustObjMethod.Name = "FromCustomObject";
            fromCustObjMethod.ImplementationTypes.Add(IOracleCustomTypeStr);

            CodeMemberMethod toCustObjMethod = new CodeMemberMethod();
            toCustObjMethod.Name = ToCustomObjectMethod;
            toCustObjMethod.ImplementationTypes.Add(IOracleCustomTypeStr);

            if (objDetails.SuperClass.Length > 0)
            {
                fromCustObjMethod.Attributes = MemberAttributes.Public | MemberAttributes.Override;
                toCustObjMethod.Attributes = MemberAttributes.Public | MemberAttributes.Override;
            }
            else
            {
                fromCustObjMethod.Attributes = MemberAttributes.Public;
                toCustObjMethod.Attributes = MemberAttributes.Public;
            }


            // The same parameter declarations are added to both methods, so FromCustomObject and
            // ToCustomObject always have the same signature (con, pUdt).
            CodeParameterDeclarationExpression conParam = new CodeParameterDeclarationExpression(m_uilCodeGenClass.DbProvider.GetProviderType("OracleConnection"), "con");

            fromCustObjMethod.Parameters.Add(conParam);
            toCustObjMethod.Parameters.Add(conParam);


            CodeParameterDeclarationExpression paramUDT = new CodeParameterDeclarationExpression(typeof(System.IntPtr), "pUdt");

            fromCustObjMethod.Parameters.Add(paramUDT);
            toCustObjMethod.Parameters.Add(paramUDT);

            if (objDetails.SuperClass.Length > 0)
            {
                // For derived types, both methods first call the base implementation with the same
                // arguments, so base attributes are handled before this class's attributes.
                CodeExpression[] customObjParams = new CodeExpression[2];
                customObjParams[0] = new CodeArgumentReferenceExpression("con");
                customObjParams[1] = new CodeArgumentReferenceExpression("pUdt");

                CodeExpression updateExpr = new CodeMethodInvokeExpression(new CodeBaseReferenceExpression(), "FromCustomObject", customObjParams);
                fromCustObjMethod.Statements.Add(updateExpr);
                updateExpr = new CodeMethodInvokeExpression(new CodeBaseReferenceExpression(), ToCustomObjectMethod, customObjParams);
                toCustObjMethod.Statements.Add(updateExpr);
            }

            // Only attributes selected in the wizard produce code. The order follows the
            // Hashtable's enumeration, not the order of the attributes in the database type.
            foreach (OracleUILAttributes udtAttribute in objDetails.AttributesCollection.Values)
            {
                if (udtAttribute.IsSelected)
                {
                    // Get the value using the OracleUdt.GetValue method
                    CodeExpression[] getValueParams = new CodeExpression[3];
                    getValueParams[0] = new CodeArgumentReferenceExpression("con");
                    getValueParams[1] = new CodeArgumentReferenceExpression("pUdt");
                    // The database attribute name is passed as a string literal to
                    // OracleUdt.GetValue.
                    getValueParams[2] = new CodePrimitiveExpression(udtAttribute.AttribName);

                    CodeExpression getValueMethodName = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(m_uilCodeGenClass.DbProvider.GetProviderType(OracleUdtStr)), GetValueMethod, getValueParams);

                    // assign the value to the property
                    Type propertyType = null;
                    CodeExpression valueToBeAssigned;
                    // For user-defined attributes, the value is cast to the generated class name.
                    // propertyType stays null, so no IsNull guard is generated.
                    if (udtAttribute.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
                    {
                        valueToBeAssigned = new CodeCastExpression(udtAttribute.ClassName, getValueMethodName);
                    }
                    else
                    {
                        // A type name without "System" is looked up in the provider first and then
                        // tried with a "System." prefix. For example, "Int32" becomes
                        // "System.Int32".
                        if (udtAttribute.DotNetDataType.IndexOf(SystemNameSpace) < 0)
                        {
                            propertyType = m_uilCodeGenClass.DbProvider.GetProviderType(udtAttribute.DotNetDataType);
                            if (propertyType == null)
                                propertyType = System.Type.GetType(SystemNameSpace + "." + udtAttribute.DotNetDataType);
                        }
                        else
                        {
                            propertyType = System.Type.GetType(udtAttribute.DotNetDataType);
                        }

                        valueToBeAssigned = new CodeCastExpression(propertyType, getValueMethodName);
                    }

                    CodeAssignStatement updateExpr = new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), udtAttribute.PropertyName), valueToBeAssigned);

                    // Wrap the assignment in a null check for value types, which keep a separate IsNull flag
                    if (((propertyType != null) && (!propertyType.IsClass)))
                    {
                        CodeAssignStatement assignStat = new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), udtAttribute.AttribName+IsNullStr), new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(m_uilCodeGenClass.DbProvider.GetProviderType(OracleUdtStr)), "IsDBNull", getValueParams));
                        toCustObjMethod.Statements.Add(assignStat);
                        CodeConditionStatement cond = new CodeConditionStatement(new CodeBinaryOperatorExpression(new CodeTypeReferenceExpression(udtAttribute.AttribName+IsNullStr), CodeBinaryOperatorType.ValueEquality, new CodePrimitiveExpression(false)), updateExpr);
                        toCustObjMethod.Statements.Add(cond);
                    }
                    else
                    {
                        toCustObjMethod.Statements.Add(updateExpr);
                    }
                }
            }

            foreach (OracleUILAttributes udtAttrib in objDetails.AttributesCollection.Values)
            {
                if (udtAttrib.IsSelected)
                {
                    // Get the value from a variable
                    CodeExpression[] setValueParams = new CodeExpression[4];
                    setValueParams[0] = new CodeArgumentReferenceExpression("con");
                    setValueParams[1] = new CodeArgumentReferenceExpression("pUdt");
                    setValueParams[2] = new CodePrimitiveExpression(udtAttrib.AttribName);
                    setValueParams[3] = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), udtAttrib.PropertyName);

                    CodeExpression setValueMethodName = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(m_uilCodeGenClass.DbProvider.GetProviderType(OracleUdtStr)), SetValueMethod, setValueParams);
                    CodeExpressionStatement updateExpr = new CodeExpressionStatement(setValueMethodName);

                    Type propertyType = null;
                    // User-defined attributes skip the provider lookup here and go to
                    // Type.GetType. A null result from Type.GetType leaves the SetValue call
                    // unguarded.
                    if ((udtAttrib.DotNetDataType.IndexOf(SystemNameSpace) < 0)&&(!udtAttrib.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType))))
                    {
                        propertyType = m_uilCodeGenClass.DbProvider.GetProviderType(udtAttrib.DotNetDataType);
                        if (propertyType == null)
                            propertyType = System.Type.GetType(SystemNameSpace + "." + udtAttrib.DotNetDataType);
                    }
                    else
                    {
                        propertyType = System.Type.GetType(udtAttrib.DotNetDataType);
                    }

                    // Wrap the call in a null check for value types, which keep a separate IsNull flag
                    if ((propertyType != null) && (!propertyType.IsClass))
                    {
                        // SetValue is skipped for a value-type attribute whose IsNull flag is
                        // true, so a null value is never written as the type's default.
                        CodeConditionStatement cond = new CodeConditionStatement(new CodeBinaryOperatorExpression(new CodeTypeReferenceExpression(udtAttrib.AttribName + IsNullStr), CodeBinaryOperatorType.ValueEquality, new CodePrimitiveExpression(false)), updateExpr);
                        fromCustObjMethod.Statements.Add(cond);
                    }
                    else
                    {
                        fromCustObjMethod.Statements.Add(updateExpr);
                    }
                }
            }

            // FromCustomObject is added before ToCustomObject. This fixes their order in the
            // generated file.
            objectClass.Members.Add(fromCustObjMethod);
            objectClass.Members.Add(toCustObjMethod);

        }

        /// <summary>
        /// Function to add methods of the IOracleCustomType object
        /// </summary>
        /// <param name="collClass">UDT CollectionClass to which these methods are to be added</param>
        /// <param name="collDetails">UDT details object wrapping the current UDT class to which these methods are to added</param>
        private void AddIOracleCustomTypeMethods(CodeTypeDeclaration collClass, OracleUILCollectionDetails collDetails)
        {
            // Add two methods public member methods
            CodeMemberMethod fromCustObjMethod = new CodeMemberMethod();
            fromCustObjMethod.Name = "FromCustomObject";
            fromCustObjMethod.Attributes = MemberAttributes.Public;
            fromCustObjMethod.ImplementationTypes.Add(IOracleCustomTypeStr);

            // first parameter
            CodeParameterDeclarationExpression conParam = new CodeParameterDeclarationExpression(m_uilCodeGenClass.DbProvider.GetProviderType("OracleConnection"), "con");
            fromCustObjMethod.Parameters.Add(conParam);

            // second parameter
            CodeParameterDeclarationExpression paramUDT = new CodeParameterDeclarationExpression(typeof(System.IntPtr), "pUdt");
            fromCustObjMethod.Parameters.Add(paramUDT);


            CodeMemberMethod toCustObjMethod = new CodeMemberMethod();
            // Add two methods public member methods
            toCustObjMethod.Name = ToCustomObjectMethod;
            toCustObjMethod.Attributes = MemberAttributes.Public;
            toCustObjMethod.ImplementationTypes.Add(IOracleCustomTypeStr);
            toCustObjMethod.Parameters.Add(conParam);
            toCustObjMethod.Parameters.Add(paramUDT);

            CodeExpression[] setValueParams;
            // Collections of user-defined types call SetValue with four arguments. Other
            // collections also pass a status array as a fifth argument.
            if (collDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                // Get the value using the OracleUdt.SetValue method
                setValueParams = new CodeExpression[4];

                CodeArgumentReferenceExpression con = new CodeArgumentReferenceExpression("con");
                CodeArgumentReferenceExpression pUdt = new CodeArgumentReferenceExpression("pUdt");
                // The literal 0 addresses the collection by attribute index 0 rather than by name.
                CodePrimitiveExpression noOfParams = new CodePrimitiveExpression(0);
                CodeFieldReferenceExpression attribName = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), collDetails.AttributeName);

                setValueParams[0] = con;
                setValueParams[1] = pUdt;
                setValueParams[2] = noOfParams;
                setValueParams[3] = attribName;
            }
            else
            {
                // Declare the status array variable in both methods
                CodeVariableDeclarationStatement objStatus1 = new CodeVariableDeclarationStatement(System.Type.GetType("System.Object"), ObjectStatusArrayString);
                // ToCustomObject starts with a null local. The out argument of GetValue fills it.
                objStatus1.InitExpression = new CodePrimitiveExpression(null);
                toCustObjMethod.Statements.Add(objStatus1);

                CodeVariableDeclarationStatement objStatus = new CodeVariableDeclarationStatement(System.Type.GetType("System.Object"), ObjectStatusArrayString);
                // FromCustomObject passes the m_statusArray field, cast to object, as the status
                // array for SetValue.
                CodeExpression castExpr = new CodeCastExpression(System.Type.GetType("System.Object"), new CodeTypeReferenceExpression(statusArrMemberVar));
                objStatus.InitExpression = castExpr;
                fromCustObjMethod.Statements.Add(objStatus);

                // Get the value using the OracleUdt.SetValue method
                setValueParams = new CodeExpression[5];

                CodeArgumentReferenceExpression con = new CodeArgumentReferenceExpression("con");
                CodeArgumentReferenceExpression pUdt = new CodeArgumentReferenceExpression("pUdt");
                CodePrimitiveExpression noOfParams = new CodePrimitiveExpression(0);
                CodeFieldReferenceExpression attribName = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), collDetails.AttributeName);
                CodeArgumentReferenceExpression status = new CodeArgumentReferenceExpression(ObjectStatusArrayString);

                setValueParams[0] = con;
                setValueParams[1] = pUdt;
                setValueParams[2] = noOfParams;
                setValueParams[3] = attribName;
                setValueParams[4] = status;
            }

            // The plain name OracleUdt is emitted here, which relies on the imported
            // Oracle.DataAccess.Types namespace.
            CodeExpression setValueMethodName = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(OracleUdtStr), SetValueMethod, setValueParams);
            CodeExpressionStatement updateExpr = new CodeExpressionStatement(setValueMethodName);

            fromCustObjMethod.Statements.Add(updateExpr);

            CodeExpression[] getValueParams;
            if (collDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                // Get the value using the OracleUdt.GetValue method
                getValueParams = new CodeExpression[3];
                getValueParams[0] = new CodeArgumentReferenceExpression("con");
                getValueParams[1] = new CodeArgumentReferenceExpression("pUdt");
                getValueParams[2] = new CodePrimitiveExpression(0);
            }
            else
            {
                // Get the value using the OracleUdt.GetValue method
                getValueParams = new CodeExpression[4];
                getValueParams[0] = new CodeArgumentReferenceExpression("con");
                getValueParams[1] = new CodeArgumentReferenceExpression("pUdt");
                getValueParams[2] = new CodePrimitiveExpression(0);
                // The status array is passed as an out argument, so GetValue returns the
                // per-element null status through it.
                getValueParams[3] = new CodeDirectionExpression(FieldDirection.Out, new CodeArgumentReferenceExpression( ObjectStatusArrayString ));
            }

            CodeExpression getValueMethodName = new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(OracleUdtStr), GetValueMethod, getValueParams);

            // assign the value to the property
            Type arrType = m_uilCodeGenClass.DbProvider.GetProviderType(collDetails.DotNetDataType + SquareBrackets);
            if (arrType == null)
                arrType = System.Type.GetType( SystemNameSpace + "." + collDetails.DotNetDataType + SquareBrackets );

            CodeExpression valueToBeAssigned;
            if (collDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                // For collections of user-defined types, the value is cast to the generated
                // element class array, such as "EmpType[]".
                valueToBeAssigned = new CodeCastExpression(collDetails.CollClassType + SquareBrackets, getValueMethodName);
            }
            else
            {
                valueToBeAssigned = new CodeCastExpression(arrType, getValueMethodName);
            }

            CodeAssignStatement assignStat = new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), collDetails.AttributeName), valueToBeAssigned);

            toCustObjMethod.Statements.Add(assignStat);

            if (!collDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                // The status array is copied into m_statusArray after GetValue has filled it, so
                // this assignment must stay after the value assignment.
                CodeCastExpression castExpression = new CodeCastExpression(new CodeTypeReference("OracleUdtStatus[]"), new CodeTypeReferenceExpression(ObjectStatusArrayString));
                CodeAssignStatement assignStat1 = new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), statusArrMemberVar), castExpression);
                toCustObjMethod.Statements.Add(assignStat1);
            }

            collClass.Members.Add(fromCustObjMethod);
            collClass.Members.Add(toCustObjMethod);
        }


        /// <summary>
        /// Function to add the IsNull member variable. This variable is used to store whether an object has been initialised or not
        /// </summary>
        /// <param name="udtClass">UDT class to which this member variable is to be added.</param>
        private void AddAttributes(CodeTypeDeclaration udtClass)
        {
            // Add a member variable m_IsNull
            CodeMemberField field = new CodeMemberField(System.Type.GetType(BoolType), IsNullMemberStr);
            // m_IsNull starts as false, so only instances created through Null, or explicitly set,
            // report themselves as null.
            field.Attributes = MemberAttributes.Private;
            udtClass.Members.Add(field);
        }

        /// <summary>
        /// Function to add the custom properties for attibutes selected in the .ora wizard page
        /// </summary>
        /// <param name="udtClass">UDT class from which the attributes are to be selected</param>
        /// <param name="attributesCollection">Hashtable of attributes to be added. The class OracleUILAttributes wraps each of the attributes in the .ora wizard page</param>
        /// <param name="bIsFinal">whether to add final modifier to attributes</param>
        /// <returns></returns>
        private System.Collections.ArrayList AddCustomAttributes(CodeTypeDeclaration udtClass, System.Collections.Hashtable attributesCollection, bool bIsFinal)
        {
            System.Collections.ArrayList retArr = new System.Collections.ArrayList();
            foreach (OracleUILAttributes attribute in attributesCollection.Values)
            {
                if (attribute.IsSelected)
                {
                    // Add member variable for attribute
                    CodeMemberField field = new CodeMemberField();
                    // The backing field is "m_" plus the database attribute name. The IsNull
                    // property below removes those two characters again.
                    field.Name = "m_" + attribute.AttribName;
                    field.Attributes = MemberAttributes.Private;

                    // Add property for member variable  ();
                    CodeMemberProperty property = new CodeMemberProperty();
                    property.Name = attribute.PropertyName;
                    // The wizard's access choice applies to the value property. The IsNull
                    // companion property is always public.
                    property.Attributes = GetAccessModifier(attribute.PropertyAccess);
                    if (bIsFinal)
                    {
                        property.Attributes |= MemberAttributes.Final;
                    }

                    Type outParamType = null;
                    if (attribute.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
                    {
                        CodeTypeReference typeReference = new CodeTypeReference(attribute.ClassName);
                        field.Type = typeReference;
                        property.Type = typeReference;
                    }
                    else
                    {
                        if (attribute.DotNetDataType.IndexOf(SystemNameSpace) < 0)
                        {
                            outParamType = m_uilCodeGenClass.DbProvider.GetProviderType(attribute.DotNetDataType);
                            if (outParamType == null)
                                outParamType = System.Type.GetType(SystemNameSpace + "." + attribute.DotNetDataType);
                        }
                        else
                        {
                            outParamType = System.Type.GetType(attribute.DotNetDataType);
                        }

                        CodeTypeReference typeReference = new CodeTypeReference(outParamType);
                        field.Type = typeReference;
                        property.Type = typeReference;
                    }

                    // set the property value
                    property.HasGet = true;
                    property.HasSet = true;
                    property.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field.Name)));
                    property.SetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field.Name), new CodePropertySetValueReferenceExpression()));

                    udtClass.Members.Add(field);

                    // Add attribute atribute annotation
                    CodeAttributeArgument arg = new CodeAttributeArgument();
                    arg.Value = new CodePrimitiveExpression(attribute.PropertyName);
                    // The mapping attribute is given the property name.
                    property.CustomAttributes.Add(new CodeAttributeDeclaration(OrclObjMappingAttr, arg));

                    udtClass.Members.Add(property);

                    // Add a IsNull Property for every conditionally generated object
                    if ((outParamType != null) && (!outParamType.IsClass))
                    {
                        CodeMemberField field1 = new CodeMemberField(System.Type.GetType(BoolType), field.Name+IsNullStr);
                        field1.Attributes = MemberAttributes.Private;
                        udtClass.Members.Add(field1);

                        CodeMemberProperty property1 = new CodeMemberProperty();
                        // Substring(2) strips the "m_" prefix, so the property name matches the
                        // AttribName+"IsNull" name used in ToCustomObject and FromCustomObject.
                        property1.Name = field.Name.Substring(2) + IsNullStr;
                        property1.Attributes = MemberAttributes.Public;
                        if (bIsFinal)
                        {
                            property1.Attributes |= MemberAttributes.Final;
                        }
                        property1.Type = new CodeTypeReference(System.Type.GetType(BoolType));
                        property1.HasGet = true;
                        property1.HasSet = true;
                        property1.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field1.Name)));
                        property1.SetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field1.Name), new CodePropertySetValueReferenceExpression()));
                        udtClass.Members.Add(property1);

                        // The field name, not the property name, is returned, because the
                        // constructor assigns the field directly.
                        retArr.Add(field1.Name);
                    }
                }
            }

            return retArr;
        }

        /// <summary>
        /// Method returns the Access Modifier wrapper type converted to CodeDom MemberAttributes enum type
        /// </summary>
        /// <param name="accessModifier">Read Write access permission type supported by the VSG framework</param>
        /// <returns>CodeDom MemberAttributes enum type</returns>
        private MemberAttributes GetAccessModifier(OracleUILAccessModifier accessModifier)
        {
            MemberAttributes attribs;
            switch (accessModifier)
            {
                case OracleUILAccessModifier.Public :
                    attribs = MemberAttributes.Public;
                    break;
                case OracleUILAccessModifier.Private :
                    attribs = MemberAttributes.Private;
                    break;
                case OracleUILAccessModifier.Internal :
                    attribs = MemberAttributes.Assembly;
                    break;
                case OracleUILAccessModifier.Protected :
                    attribs = MemberAttributes.Family;
                    break;
                // Any unrecognised access value falls back to public.
                default :
                    attribs = MemberAttributes.Public;
                    break;
            }
            return attribs;
        }

        /// <summary>
        /// Function to add a collection type element.
        /// This method is used only when generating code for collection types.
        /// </summary>
        /// <param name="collClass">UDT class to which this element has to be added</param>
        /// <param name="collDetails">UDT details object wrapping the current UDT class to which this element has to be added.</param>
        private void AddCollTypeElement(CodeTypeDeclaration collClass, OracleUILCollectionDetails collDetails)
        {
            // Add member variable for attribute
            CodeMemberField field = new CodeMemberField();
            field.Name = collDetails.AttributeName;
            field.Attributes = MemberAttributes.Private;

            // Add property for member variable  ();
            CodeMemberProperty property = new CodeMemberProperty();
            property.Name = collDetails.PropertyName;
            property.Attributes = GetAccessModifier(collDetails.PropertyAccess);

            Type arrType = m_uilCodeGenClass.DbProvider.GetProviderType(collDetails.DotNetDataType + SquareBrackets);
            if (arrType == null)
                arrType = System.Type.GetType( SystemNameSpace + "." + collDetails.DotNetDataType + SquareBrackets );

            if (collDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                // Collections of user-defined types use the generated element class array. Other
                // collections use the resolved framework or provider array type.
                CodeTypeReference typeReference = new CodeTypeReference(collDetails.CollClassType + SquareBrackets);
                field.Type = typeReference;
                property.Type = typeReference;
            }
            else
            {
                CodeTypeReference typeReference = new CodeTypeReference(arrType);
                field.Type = typeReference;
                property.Type = typeReference;
            }
            // set the property value
            property.HasGet = true;
            property.HasSet = true;
            property.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field.Name)));
            property.SetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field.Name), new CodePropertySetValueReferenceExpression()));

            collClass.Members.Add(field);

            // Add custom serialisation attributes for properties and fields
            property.CustomAttributes.Add(new CodeAttributeDeclaration(OrclArrayMappingAttr));
            collClass.Members.Add(property);

            /**************************************************************************************************************************************
             * Create two more members: m_statusArray and its associated StatusArray property whose type is OracleUdtStatus[]. This is used only if 
             * if the collection class is not a collection of user defined type
             **************************************************************************************************************************************/
            if (!collDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                CodeMemberField field1 = new CodeMemberField();
                field1.Name = statusArrMemberVar;
                field1.Attributes = MemberAttributes.Private;
                field1.Type = new CodeTypeReference("OracleUdtStatus[]");

                collClass.Members.Add(field1);

                CodeMemberProperty property1 = new CodeMemberProperty();
                property1.Name = statusArrPropertyVar;
                property1.Attributes = MemberAttributes.Public;
                property1.Type = new CodeTypeReference("OracleUdtStatus[]");

                // set the property value
                property1.HasGet = true;
                property1.HasSet = true;
                property1.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field1.Name)));
                property1.SetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), field1.Name), new CodePropertySetValueReferenceExpression()));

                collClass.Members.Add(property1);
            }
        }

        /// <summary>
        /// Function to add the CreateObject method to the factory class
        /// </summary>
        /// <param name="udtClass">UDT Factory class to which the CreateObject method has to be added</param>
        /// <param name="className">Name of the corresponding class for which this is a factory class</param>
        private void AddCreateObjectMethod(CodeTypeDeclaration udtClass, string className)
        {
            CodeMemberMethod createObjMethod = new CodeMemberMethod();
            createObjMethod.Name = CreateObjectStr;
            createObjMethod.Attributes = MemberAttributes.Public;
            createObjMethod.ReturnType = new CodeTypeReference(IOracleCustomTypeStr);
            createObjMethod.ImplementationTypes.Add(IOracleCustomTypeFactoryStr);

            // The concrete class is created, but the method returns it typed as IOracleCustomType,
            // as the factory interface requires.
            CodeVariableDeclarationStatement declaration = new CodeVariableDeclarationStatement(className, "obj");
            CodeObjectCreateExpression createVarExp = new CodeObjectCreateExpression(className);

            declaration.InitExpression = createVarExp;
            createObjMethod.Statements.Add(declaration);
            createObjMethod.Statements.Add(new CodeMethodReturnStatement(new CodeArgumentReferenceExpression("obj")));

            udtClass.Members.Add(createObjMethod);
        }

        /// <summary>
        /// Function to add the methods of the IXmlSerializable Interface
        /// </summary>
        /// <param name="udtClass">UDT class to which the above mentioned methods are to be added</param>
        private void AddIXmlSerializableMethods(CodeTypeDeclaration udtClass, bool bInherited)
        {
            // Add ReadXml method
            CodeMemberMethod readXmlMethod = new CodeMemberMethod();
            readXmlMethod.Name = ReadXmlStr;
            readXmlMethod.Attributes = MemberAttributes.Public;
            if (bInherited)
            {
                readXmlMethod.Attributes |= MemberAttributes.Override;
            }

            CodeParameterDeclarationExpression readerParam = new CodeParameterDeclarationExpression(typeof(XmlReader), "reader");
            readXmlMethod.Parameters.Add(readerParam);
            readXmlMethod.Statements.Add(new CodeCommentStatement(ReadXmlComment));
            // Implement IXmlSerializable interface
            readXmlMethod.ImplementationTypes.Add(IXmlSerializableStr);

            udtClass.Members.Add(readXmlMethod);

            // Add WriteXml method
            CodeMemberMethod writeXmlMethod = new CodeMemberMethod();
            writeXmlMethod.Name = WriteXmlStr;
            writeXmlMethod.Attributes = MemberAttributes.Public;
            if (bInherited)
            {
                writeXmlMethod.Attributes |= MemberAttributes.Override;
            }

            readerParam = new CodeParameterDeclarationExpression(typeof(XmlWriter), "writer");
            writeXmlMethod.Parameters.Add(readerParam);
            writeXmlMethod.Statements.Add(new CodeCommentStatement(writeXmlMethodComment));
            // Implement IXmlSerializable interface
            writeXmlMethod.ImplementationTypes.Add(IXmlSerializableStr);

            udtClass.Members.Add(writeXmlMethod);

            // Add GetSchema method
            CodeMemberMethod getSchemaMethod = new CodeMemberMethod();
            getSchemaMethod.Name = GetSchemaMethod;
            getSchemaMethod.Attributes = MemberAttributes.Public;
            if (bInherited)
            {
                getSchemaMethod.Attributes |= MemberAttributes.Override;
            }

            getSchemaMethod.ReturnType = new CodeTypeReference(XmlSchemaStr);

            getSchemaMethod.Statements.Add(new CodeCommentStatement(getSchemaMethodComment));
            // The generated GetSchema returns null until it is filled in by hand.
            getSchemaMethod.Statements.Add(new CodeMethodReturnStatement(new CodePrimitiveExpression(null)));
            // Implement IXmlSerializable interface
            getSchemaMethod.ImplementationTypes.Add(IXmlSerializableStr);

            udtClass.Members.Add(getSchemaMethod);

        }

        /// <summary>
        /// Function to add a overriden TOString method to the UDT Class
        /// </summary>
        /// <param name="udtClass">UDT Class to add the ToString method to.</param>
        private void AddToStringMethod(CodeTypeDeclaration udtClass)
        {
            CodeMemberMethod toStringMethod = new CodeMemberMethod();

            toStringMethod.Name = ToStringMethod;
            toStringMethod.Attributes = MemberAttributes.Public | MemberAttributes.Override;
            toStringMethod.ReturnType = new CodeTypeReference(typeof(string));

            toStringMethod.Statements.Add(new CodeCommentStatement("TODO : Return a string that represents the current object"));
            // The generated ToString returns an empty string until it is filled in by hand.
            toStringMethod.Statements.Add(new CodeMethodReturnStatement(new CodePrimitiveExpression("")));

            udtClass.Members.Add(toStringMethod);
        }

        /// <summary>
        /// Function to add a Parse function
        /// </summary>
        /// <param name="udtClass">UDT Class to add the Parse method to.</param>
        private void AddParseMethod(CodeTypeDeclaration udtClass)
        {
            CodeMemberMethod parseMethod = new CodeMemberMethod();

            parseMethod.Name = ParseMethod;
            parseMethod.Attributes = MemberAttributes.Public | MemberAttributes.Static;

            CodeParameterDeclarationExpression par = new CodeParameterDeclarationExpression(typeof(string), "str");
            parseMethod.Parameters.Add(par);

            parseMethod.ReturnType = new CodeTypeReference(udtClass.Name);

            parseMethod.Statements.Add(new CodeCommentStatement(parseMethodComment));
            // The generated Parse ignores its argument and returns a new default instance.
            parseMethod.Statements.Add(new CodeMethodReturnStatement(new CodeObjectCreateExpression(udtClass.Name)));

            udtClass.Members.Add(parseMethod);
        }

        /// <summary>
        /// Function to add IOracleArrayTypeFactory methods
        /// </summary>
        /// <param name="collClassFactory"></param>
        /// <param name="objDetails"></param>
        private void AddIOracleArrayTypeMethods(CodeTypeDeclaration collClassFactory, OracleUILUDTDetails objDetails)
        {
            AddCreateArrayMethod(collClassFactory, objDetails);
            AddCreateStatusArrayMethod(collClassFactory, objDetails);
        }

        /// <summary>
        /// Function to add CreateArray method to the factory object
        /// </summary>
        /// <param name="collClassFactory"></param>
        /// <param name="objDetails"></param>
        private void AddCreateArrayMethod(CodeTypeDeclaration collClassFactory, OracleUILUDTDetails objDetails)
        {
            CodeMemberMethod createArrayMethod = new CodeMemberMethod();
            createArrayMethod.Name = CreateArrayMethod;
            createArrayMethod.Attributes = MemberAttributes.Public;
            createArrayMethod.ReturnType = new CodeTypeReference(typeof(System.Array));

            CodeParameterDeclarationExpression lengthVar = new CodeParameterDeclarationExpression(typeof(int), "length");
            createArrayMethod.Parameters.Add(lengthVar);

            createArrayMethod.ImplementationTypes.Add(IOracleArrayTypeFactoryStr);

            string dataType;
            // The collection details are fetched again from the wizard by name. The cast fails if
            // that entry is not a collection.
            if (((OracleUILCollectionDetails)(m_uilCodeGenClass.UDTDetails[objDetails.Name])).DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                dataType = ((OracleUILCollectionDetails)(m_uilCodeGenClass.UDTDetails[objDetails.Name])).CollClassType;
            }
            else
            {
                dataType = ((OracleUILCollectionDetails)(m_uilCodeGenClass.UDTDetails[objDetails.Name])).DotNetDataType;
            }

            // The generated CreateArray returns a new array of the element type with the requested
            // length. For example, length 3 gives three empty elements.
            CodeArrayCreateExpression arrCreateExpression = new CodeArrayCreateExpression(dataType, new CodeVariableReferenceExpression("length"));
            CodeVariableDeclarationStatement collElemList = new CodeVariableDeclarationStatement(dataType + SquareBrackets, "collElem", arrCreateExpression);
            createArrayMethod.Statements.Add(collElemList);

            createArrayMethod.Statements.Add(new CodeMethodReturnStatement(new CodeArgumentReferenceExpression("collElem")));

            collClassFactory.Members.Add(createArrayMethod);
        }

        /// <summary>
        /// Function to add CreateStatusArray method to the factory object
        /// </summary>
        /// <param name="collClassFactory"></param>
        /// <param name="objDetails"></param>
        private void AddCreateStatusArrayMethod(CodeTypeDeclaration collClassFactory, OracleUILUDTDetails objDetails)
        {
            CodeMemberMethod createArrayMethod = new CodeMemberMethod();
            createArrayMethod.Name = CreateStatusArrayMethod;
            createArrayMethod.Attributes = MemberAttributes.Public;
            createArrayMethod.ReturnType = new CodeTypeReference(typeof(System.Array));

            CodeParameterDeclarationExpression lengthVar = new CodeParameterDeclarationExpression(typeof(int), "length");
            createArrayMethod.Parameters.Add(lengthVar);

            createArrayMethod.ImplementationTypes.Add(IOracleArrayTypeFactoryStr);

            // Only non-UDT collections get a real status array from CreateStatusArray.
            if (!((OracleUILCollectionDetails)(m_uilCodeGenClass.UDTDetails[objDetails.Name])).DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
            {
                CodeArrayCreateExpression arrCreateExpression1 = new CodeArrayCreateExpression(OracleUdtStatusStr, new CodeVariableReferenceExpression("length"));
                CodeVariableDeclarationStatement collElemList1 = new CodeVariableDeclarationStatement("OracleUdtStatus[]", "udtStatus", arrCreateExpression1);
                createArrayMethod.Statements.Add(collElemList1);

                createArrayMethod.Statements.Add(new CodeMethodReturnStatement(new CodeArgumentReferenceExpression("udtStatus")));
            }
            else
            {
                // Collections of user-defined types return null from CreateStatusArray.
                createArrayMethod.Statements.Add(new CodeMethodReturnStatement(new CodePrimitiveExpression(null)));
            }

            collClassFactory.Members.Add(createArrayMethod);
        }
        #endregion

        private string GetPreCompiledHeaderName(EnvDTE.Project project)
        {
            // This assumes the DTE project is a VC project, because its Object is used as a
            // VCProject.
            VCProject vcProject = project.Object as VCProject;
            IVCCollection configs = vcProject.Configurations as IVCCollection;
            EnvDTE.ConfigurationManager configManager = project.ConfigurationManager;  
            // Project-engine collections are indexed from 1, so this loop runs from 1 to Count
            // inclusive.
            for (int i = 1; i <= configs.Count; i++)
            {
                VCConfiguration vcConfig = null;
                try
                {
                    // A configuration that cannot be read is logged and left null. The null check
                    // below then skips it, and the loop goes on to the next index.
                    vcConfig = configs.Item( i ) as VCConfiguration;
                }
                catch( System.Exception ex )
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCodeDomClass.GetPreCompiledHeaderName", "Exception when getting project configuration from configuration manager", 0, ex);
                }

                try
                {
                    EnvDTE.Configuration activeConfig = null;
                    activeConfig = configManager.ActiveConfiguration;
                    // A VC configuration name has the form "Configuration|Platform", for example
                    // "Debug|Win32". It is built here from the active configuration so that only
                    // the active configuration's compiler settings are read.
                    if ((vcConfig != null) && (vcConfig.Name.Equals(activeConfig.ConfigurationName + "|" + activeConfig.PlatformName)))
                    {
                        IVCCollection tools = vcConfig.Tools as IVCCollection;
                        for (int j = 0; j < tools.Count; j++)
                        {
                            VCCLCompilerTool clTool = null;
                            try
                            {
                                clTool = tools.Item( j ) as VCCLCompilerTool;
                            }
                            catch( System.Exception ex )
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCodeDomClass.GetPreCompiledHeaderName", "Exception when getting compiler tool from project engine", 0, ex);
                            }
                            if (clTool != null)
                            {
                                // The first compiler tool found in the active configuration
                                // decides the header. Its PrecompiledHeaderThrough value is
                                // returned as is.
                                return clTool.PrecompiledHeaderThrough;
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCodeDomClass.GetPreCompiledHeaderName", "Exception when getting precompiled header names from project", 0, e);
                    // Any failure while reading the active configuration or its tools gives an
                    // empty name. The caller then writes no #include line.
                    return String.Empty;
                }
            }
            
            // An empty name is also returned when no configuration matches or no compiler tool is
            // found.
            return String.Empty;
        }
    }
}
