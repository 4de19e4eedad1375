using System;
using System.Data;
using System.Collections;
using System.Xml.Xsl;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Oracle.Management.Omo;
using System.Resources;


namespace Oracle.VsDevTools
{
	/// <summary>
	/// Encapsulates all the information about an Oracle Parameter node in the Visual Studio ServerExplorer UI
	/// </summary>
	sealed internal class OracleUILParameterNode : OracleUILConnChildNodeBase
	{
		/// <summary>
		/// Return values use the fixed ID "Parameter@ReturnValue"; other parameters use the prefix
		/// plus the parameter name.
		/// </summary>
		public const string TypeId = "Parameter@";

        private Parameter m_param;
		private bool m_isInLineUDT;

        /// <summary>
        /// Initializes a new instance of the OracleUILParameterNode class
        /// </summary>
        /// <param name="connCtx"></param>
        /// <param name="param"></param>
        /// <param name="paramOrdinal"></param>
        /// <param name="isSynonymChildNode"></param>
        /// <param name="isInLineUDT"></param>
        public OracleUILParameterNode(OracleUILConnCtx connCtx, Parameter param, int paramOrdinal, bool isSynonymChildNode, bool isInLineUDT)
			: base(connCtx, isSynonymChildNode)
		{
			m_isInLineUDT = isInLineUDT;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Parameter;
		
			// param may be null here; see the note further down.
			if ((param != null) && param.Direction == System.Data.ParameterDirection.ReturnValue)
			{
				m_id = TypeId + "ReturnValue";
				m_caption = g_strRetVal;
				m_icon = OracleRESOENodeIcon.ReturnValue;
			}
			else
			{
				m_id = TypeId + ((param != null) ? param.Name : String.Empty);
				m_caption = (param != null) ? param.Name : String.Empty;
				// A direction not listed here leaves m_icon at its base value.
				if (param != null)
				switch (param.Direction)
				{
					case ParameterDirection.Input:
						m_icon =  OracleRESOENodeIcon.InParam; 
						break;
					case ParameterDirection.InputOutput:
						m_icon =  OracleRESOENodeIcon.InoutParam; 
						break;
					case ParameterDirection.Output:
						m_icon = OracleRESOENodeIcon.OutParam; 
						break;
				}

			}
			
			// The ordinal becomes the rank, so parameters sort in declared order.
			m_rank = paramOrdinal;
			
			//if it is not udt, then it is leaf node
            // sometimes param can be null - for methods on a SYS_ORACLE_REDEFINITION method,
            // typenames that have methods without params, 
            // like INT4, sys.ODCINUMBERLIST.EXTEND and SYS.ODCINUMBERLIST.TRIM
            // or
            // SYS.XMLTYPE.FRAGMENT - not sure why
            if ((param != null)
				&& param.DataType.PLSQLType == PLSQLType.USERDEFINEDTYPE)
			{
				IsLeaf = false;
			}
			else
			{
				IsLeaf = true;
			}

			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			if(IsSynonymChildNode)
			{
				m_ctxMenuId = 4098;
			}
			else
			{
				m_ctxMenuId = 4151;
			}
			
			m_typeName = g_strTypeName;
			// RefreshParent is set on every parameter node.
			RefreshParent = true;
			
			m_param = param;
		}
	

		#region overrides
		/// <summary>
		/// Called when the node is selected
		/// </summary>
		protected override void OnPopProperties()
		{
			base.OnPopProperties();
			object val;

			PLSQLType type = m_param.DataType.PLSQLType;
			string pLType=String.Empty;
			bool isScalarType = false;

			// The type name joins non-empty parts with dots, for schema "HR", package "PKG" and
			// type "T" giving "HR.PKG.T"; empty parts and their dots are left out.
			if ((type == PLSQLType.USERDEFINEDTYPE) || (type == PLSQLType.USERDEFINEDTYPE))
			{
				bool isFirst = false;
                if (m_param.DataType.TypeSchema.Length != 0)
				{
					pLType += m_param.DataType.TypeSchema;
                    isFirst = true;
				}

                if (m_param.DataType.UDTPackageName.Length != 0)
				{
					if (isFirst)
                        pLType += ".";
                    
					pLType += m_param.DataType.UDTPackageName;
                    isFirst = true;
				}
				if (m_param.DataType.UserDefinedType.Length != 0)
				{
                    if (isFirst)
                        pLType += ".";
                    else 
                        isFirst = true;
					pLType += m_param.DataType.UserDefinedType;
				}

                // Object types show the enum name as data type and the qualified name as a
                // separate base type property; UDTs show only the qualified name.
                if (type == PLSQLType.USERDEFINEDTYPE)
				{
					val=Connection.PLSQLTypeEnumValue(type);
					isScalarType = true;
				}
				else
				{
					val = pLType;
				}
			}
			else
			{
				val = Connection.PLSQLTypeEnumValue(type);
			}


			Properties.AddProperty(new OracleUILProperty(
				OracleRESStr.PropNameDataType, val, 
				OracleRESStr.PropDescDataType, 
				OracleRESStr.PropCatMisc)); 
            if(isScalarType)
			{
				Properties.AddProperty(new OracleUILProperty(
					OracleRESStr.PropNameBaseType, pLType, 
					OracleRESStr.PropDescBaseType, 
					OracleRESStr.PropCatMisc)); 
			}
			switch (m_param.Direction)
			{
				case ParameterDirection.Input: 
					val = OracleRESStr.EnumParameterDirectionInput;
					break;
				case ParameterDirection.Output: 
					val = OracleRESStr.EnumParameterDirectionOutput;
					break;
				case ParameterDirection.InputOutput: 
					val = OracleRESStr.EnumParameterDirectionInputOutput;
					break;
				case ParameterDirection.ReturnValue: 
					val = OracleRESStr.EnumParameterDirectionReturnValue;
					break;
				default:
                    // Any other direction asserts in debug builds and shows Unknown.
                    OracleSVCDbg.Assert(false);
					val = OracleRESStr.Unknown;
					break;
			}

			Properties.AddProperty(new OracleUILProperty(
				OracleRESStr.PropNameDirection, val, 
				OracleRESStr.PropDescDirection, 
				OracleRESStr.PropCatMisc)); 

		}

		/// <summary>
		/// Pops all child nodes
		/// </summary>
		protected override void OnPopChildren()
		{
			base.OnPopChildren();
			try
			{
				// Parameters under object type method nodes never get children.
				if(!(Parent is OracleUILObjectTypeMethodNode))
				{
					// A UDT with no package name that is not inline is looked up as an object type
					// first, then as a collection type; if neither is found, no child is added.
					if(m_param.DataType.PLSQLType == PLSQLType.USERDEFINEDTYPE 
						&& (m_param.DataType.UDTPackageName == null 
						|| m_param.DataType.UDTPackageName.Trim().Length == 0)
						&& !m_isInLineUDT)
					{
						//we are dealing with a parameter that is 'known'
						//set as udt, but no pkg name.
						//we will interpret it to mean an object type
						ObjectType ot = ConnCtx.GetObjectType(m_param.DataType.UserDefinedType, m_param.DataType.TypeSchema);
						if (ot != null)
						{
							AddChild(new OracleUILObjectTypeNode(ConnCtx, ot, IsSynonymChildNode, true));
						}
						else
						{
							CollectionType ct = ConnCtx.GetCollectionType(m_param.DataType.UserDefinedType, m_param.DataType.TypeSchema);
							if (ct != null)
							{
								AddChild(new OracleUILCollectionTypeNode(ConnCtx, ct, IsSynonymChildNode, true));
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				OracleSVCDbg.WriteLine(exc);	//	continue on exception
			}
		}

		/// <summary>
		/// the helper method to add help keywords
		/// </summary>
		/// <param name="helpKeywords"></param>
		internal protected override void GetHelpKeywords(ArrayList helpKeywords)
		{
			base.GetHelpKeywords(helpKeywords);
			// Return values and ordinary parameters get different help keywords.
			helpKeywords.Add(m_param.Direction == ParameterDirection.ReturnValue ? "Oracle.ODT.VSDevTools.ServerExplorer.Function Nodes:_Return_Value_Node" : "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure Nodes: Parameter Nodes");
		}
		#endregion

		#region data members
		static private string g_strRetVal = OracleSVCRes.GetString(OracleRESStr.NodeCaptionReturnValue);
		static private string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeParam);
		#endregion
	}
}
