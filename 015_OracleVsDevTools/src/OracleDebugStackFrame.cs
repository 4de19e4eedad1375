/*
 * Exposes one JDWP stack frame of a PL/SQL debug session to the Visual Studio debugger through
 * IDebugStackFrame2. Most calls first run FetchFrameInfo. On first use it reads the frame's
 * variables, program type, schema, names, moniker, arguments, line and return type into a
 * FrameInfo cache, and it never refreshes that cache. GetInfo turns the cache into call-stack text
 * through SetFrameInfo, and EnumProperties turns visible variables that hold values into debug
 * properties. GetCodeContext and GetDocumentContext share one lazily built context pair that
 * points at the frame's line.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
	internal class OracleDebugStackFrame : IDebugStackFrame2
	{
		// Debug engine
		OracleDebugEngine m_engine;

		// JDWP stack frame
		JDWPStackFrame m_jdwpFrame;

		// Debug thread
		OracleDebugThread m_thread;

		/**
		 * Frame information to be lazily fetched
		 */

		class FrameInfo
		{
			// Program Type
			internal PLSQL_PROGRAM_TYPE ProgramType;

			// Variables list
			internal List<JDWPLocalVariable> VariablesList;

			// Boolean to indicate symbol information	
			internal bool HasDebugInfo;

			// Schema Name
			internal string SchemaName;

			// Program Name
			internal string ProgramName;

			// Moniker Name
			internal string MonikerName;

			// Frame Name
			internal string FrameName;

			// List of arguments
			internal List<Tuple<string, string, string>> ArgumentsList;

			// Line number
			internal int LineNumber;

			// File name
			internal string FileName;

			// Function return type
			internal string ReturnType;

			// Is function stack frame
			internal bool IsFunction;
		}

		// Debug frame information
		FrameInfo m_debugFrameInfo;

		// Debug document context
		OracleDebugDocumentContext m_docContext;

		// Debug code context
		OracleDebugCodeContext m_codeContext;

		/**
         * JDWP stack frame
         */
		internal JDWPStackFrame JDWPStackFrame
		{
			get
			{
				return m_jdwpFrame;
			}
		}

		/**
		 * Debug thread
		 */
		internal OracleDebugThread DebugThread
		{
			get
			{
				return m_thread;
			}
		}

		/// <summary>
		/// Triggers the lazy fetch, which parses the schema from the declaring type's signature;
		/// the result is null when the method, its variables or the declaring type could not be
		/// read.
		/// </summary>
		internal string SchemaName
		{
			get
			{
				FetchFrameInfo();
				return m_debugFrameInfo.SchemaName;
			}
		}

		/**
		 * Ctor
		 */
		internal OracleDebugStackFrame(
			OracleDebugEngine engine,
			JDWPStackFrame jdwpFrame,
			OracleDebugThread thread
		)
		{
			// No remote reads happen here; everything about the frame is fetched lazily on the
			// first interface call that needs it.
			m_engine = engine;
			m_jdwpFrame = jdwpFrame;
			m_thread = thread;
		}

		/**
		 * IDebugStackFrame2 methods
		 */
		#region IDebugStackFrame2 members
		int IDebugStackFrame2.EnumProperties(enum_DEBUGPROP_INFO_FLAGS dwFields, uint nRadix,
                                             ref Guid guidFilter, uint dwTimeout,
                                             out uint pcelt, out IEnumDebugPropertyInfo2 ppEnum)
		{
			// The call fails with no enumerator only when the variable list could not be fetched;
			// an empty list still succeeds.
			int iRetVal = Constants.E_FAIL;
			pcelt = 0;
			ppEnum = null;

			FetchFrameInfo();

			if (m_debugFrameInfo.VariablesList != null)
			{
				// Construct list of properties from frame's visible variables
				List<OracleDebugProperty> debugPropsList = new List<OracleDebugProperty>();
				foreach (JDWPLocalVariable variable in m_debugFrameInfo.VariablesList)
				{
					bool hasValue;
					// Only variables that are in scope at this frame and currently hold a value
					// become properties, and a failed value read skips that variable instead of
					// failing the whole call.
					if (variable.IsVisible(m_jdwpFrame, out hasValue))
					{
						if (hasValue)
						{
							JDWPValue variableValue;
							if (m_jdwpFrame.GetValueOfVariable(variable, out variableValue))
							{
								// User-defined types go through
								// OracleDebugUDTProperty.CreateProperty, which may return null,
								// and such variables are left out; all others become plain PL/SQL
								// properties.
								if (!OracleDebugUtils.IsUDTType(variable))
								{
									debugPropsList.Add(new OracleDebugPlsqlProperty(variable.Name, variableValue));
								}
								else
								{
									OracleDebugProperty typeProp = OracleDebugUDTProperty.CreateProperty(variable.Name, variableValue);
									if (typeProp != null)
										debugPropsList.Add(typeProp);
								}
							}
						}
					}
				}

				// Each property is converted with the caller's field mask; with no properties an
				// empty array is still passed, so an enumerator is created and the call succeeds.
				int numProps = debugPropsList.Count;
				DEBUG_PROPERTY_INFO[] propertyInfos;
				if (numProps > 0)
				{
					propertyInfos = new DEBUG_PROPERTY_INFO[numProps];
					for (int i = 0;  i < numProps;  i++)
					{
						propertyInfos[i] = debugPropsList[i].GetPropertyInfo(dwFields);
					}
				}
				else
				{
					propertyInfos = new DEBUG_PROPERTY_INFO[0];  // empty array
				}

				ppEnum = new OracleDebugPropertyInfoEnum(propertyInfos);
				iRetVal = Constants.S_OK;
			}

			return iRetVal;
		}

		int IDebugStackFrame2.GetCodeContext(out IDebugCodeContext2 ppCodeCxt)
		{
			int iRetVal = Constants.E_FAIL;
			ppCodeCxt = null;

			// Both contexts come from the same cached pair, so this fails whenever the frame lacks
			// debug info, a moniker or a usable line number.
			if (CreateCodeDocContexts())
			{
				ppCodeCxt = m_codeContext;
				iRetVal = Constants.S_OK;
			}

			return iRetVal;
		}

		int IDebugStackFrame2.GetDebugProperty(out IDebugProperty2 ppProperty)
		{
			ppProperty = null;
			return Constants.E_NOTIMPL;
		}

		int IDebugStackFrame2.GetDocumentContext(out IDebugDocumentContext2 ppCxt)
		{
			int iRetVal = Constants.E_FAIL;
			ppCxt = null;

			if (CreateCodeDocContexts())
			{
				ppCxt = m_docContext;
				iRetVal = Constants.S_OK;
			}

			return iRetVal;
		}

		int IDebugStackFrame2.GetExpressionContext(out IDebugExpressionContext2 ppExprCxt)
		{
			// Fills the frame cache before handing this frame to a new expression context; the
			// call succeeds even when the fetch found nothing.
			FetchFrameInfo();

			ppExprCxt = new OracleDebugExpressionContext(string.Empty, this);
			return Constants.S_OK;
		}

		int IDebugStackFrame2.GetInfo(enum_FRAMEINFO_FLAGS dwFieldSpec, uint nRadix, FRAMEINFO[] pFrameInfo)
		{
			// Only the first FRAMEINFO element is written, so the caller must pass an array with
			// at least one slot.
			FetchFrameInfo();
			SetFrameInfo(dwFieldSpec, out pFrameInfo[0]);
			return Constants.S_OK;
		}

		int IDebugStackFrame2.GetLanguageInfo(ref string pbstrLanguage, ref Guid pguidLanguage)
		{
			// Same language name that SetFrameInfo writes for FIF_LANGUAGE; keep the two in step.
			pbstrLanguage = "Oracle PL/SQL";
			pguidLanguage = OracleRESSat.guidPLSQLLanguageService;
			return Constants.S_OK;
		}

		int IDebugStackFrame2.GetName(out string pbstrName)
		{
			// Can yield null when the frame's method or variables could not be read, because the
			// cache then keeps its defaults.
			FetchFrameInfo();
			pbstrName = m_debugFrameInfo.FrameName;
			return Constants.S_OK;
		}

		int IDebugStackFrame2.GetPhysicalStackRange(out ulong paddrMin, out ulong paddrMax)
		{
			// We don't keep frame info address for now
			paddrMin = 0;
			paddrMax = 0;
			return Constants.S_OK;
		}

		int IDebugStackFrame2.GetThread(out IDebugThread2 ppThread)
		{
			ppThread = m_thread;
			return Constants.S_OK;
		}
		#endregion


		/**
		 * Internal methods
		 */
		
		internal bool GetValue(JDWPLocalVariable variable, out JDWPValue value)
		{
			// Bypasses the cached frame info and reads straight from the JDWP frame on every call.
			return m_jdwpFrame.GetValueOfVariable(variable, out value);
		}

		/**
		 * Helper methods
		 */

		internal void FetchFrameInfo()
		{
			// Runs the fetch at most once. The FrameInfo is created before any read, so a partial
			// failure leaves a half-filled cache that later calls do not retry.
			if (m_debugFrameInfo == null)
			{
				m_debugFrameInfo = new FrameInfo();

				JDWPMethod frameMethod;
				// If the method or its variables cannot be read, the rest of the cache keeps
				// defaults: HasDebugInfo false, names null, LineNumber 0.
				if (m_jdwpFrame.Location.GetMethod(out frameMethod))
				{
					if (frameMethod.GetVariables(out m_debugFrameInfo.VariablesList))
					{
						m_debugFrameInfo.HasDebugInfo = frameMethod.ContainsLineInfo;

						JDWPRefType declaringType;
						string programName;
						if (m_jdwpFrame.Location.GetDeclaringType(out declaringType))
						{
							// Program type, schema and program name are parsed from the declaring
							// type's signature. They are then combined with the engine's
							// connection id into the moniker that CreateCodeDocContexts needs to
							// open a document.
							JDWPUtils.GetProgramInfo(
								declaringType.Signature,
								out m_debugFrameInfo.ProgramType,
								out m_debugFrameInfo.SchemaName,
								out m_debugFrameInfo.ProgramName
							);

							OracleDebugUtils.GetMonikerName(
								m_engine.ProgramNode.ProgramInfo.ConnectionId,
								m_debugFrameInfo.ProgramType,
								m_debugFrameInfo.SchemaName,
								m_debugFrameInfo.ProgramName,
								out m_debugFrameInfo.MonikerName
							);

							// The frame name depends on the program type. Anonymous blocks get a
							// fixed label. Package bodies join the frame string and method name,
							// for example PKG and PROC give PKG.PROC. Other programs use the frame
							// string as it is.
							if (m_debugFrameInfo.ProgramType == PLSQL_PROGRAM_TYPE.PLTYP_BLK)
							{
								m_debugFrameInfo.FrameName = "ANONYMOUS_BLOCK";
							}
							else if (m_debugFrameInfo.ProgramType == PLSQL_PROGRAM_TYPE.PLTYP_PACKBODY)
							{
								if (m_jdwpFrame.GetFrameString(out programName))
								{
									m_debugFrameInfo.FrameName = string.Format("{0}.{1}", programName, frameMethod.Name);
								}
							}
							else
							{
								m_jdwpFrame.GetFrameString(out m_debugFrameInfo.FrameName);
							}
						}

						// This fallback also covers a missing declaring type, a failed
						// frame-string read and a whitespace-only name.
						if (string.IsNullOrWhiteSpace(m_debugFrameInfo.FrameName))
						{
							// If all other methods fail, let's use the method name.
							m_debugFrameInfo.FrameName = frameMethod.Name;
						}

						// Arguments are stored as (name, type name, display value) tuples in
						// variable-list order. Their values are formatted now by GetArgumentValue,
						// so SetFrameInfo shows a snapshot taken at fetch time.
						m_debugFrameInfo.ArgumentsList = new List<Tuple<string, string, string>>();

						string typeName;
						string valueName;
						foreach (JDWPLocalVariable variable in m_debugFrameInfo.VariablesList)
						{
							if (variable.IsArgument)
							{
								variable.GetTypeName(out typeName);
								GetArgumentValue(variable.Name, out valueName);
								m_debugFrameInfo.ArgumentsList.Add(new Tuple<string, string, string>(variable.Name, typeName, valueName));
							}
						}

						if (m_jdwpFrame.Location.GetLineNumber(out m_debugFrameInfo.LineNumber))
						{
							// The 0-based line number
							m_debugFrameInfo.LineNumber--;
						}

						// The non-short-circuit & still needs both the call to succeed and the
						// flag to be set, so the return type is fetched only for functions.
						if (frameMethod.IsFunction(out m_debugFrameInfo.IsFunction) & m_debugFrameInfo.IsFunction)
						{
							frameMethod.GetReturnTypeName(out m_debugFrameInfo.ReturnType);
						}

						m_jdwpFrame.Location.GetSourceName(out m_debugFrameInfo.FileName);
					}
				}
			}
		}

		internal void SetFrameInfo(enum_FRAMEINFO_FLAGS dwFieldSpec, out FRAMEINFO frameInfo)
		{
			// Fetching here lets this method work when called directly, not only through GetInfo.
			FetchFrameInfo();

			// Each field sets its bit in m_dwValidFields only when it is filled. FIF_RETURNTYPE
			// stays unset for non-functions even when it is requested.
			frameInfo = new FRAMEINFO();

			if ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_LANGUAGE) != 0)
			{
				frameInfo.m_bstrLanguage = "Oracle PL/SQL";
				frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_LANGUAGE;
			}

			if (m_debugFrameInfo.IsFunction && ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_RETURNTYPE) != 0))
			{
				frameInfo.m_bstrReturnType = m_debugFrameInfo.ReturnType;
				frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_RETURNTYPE;
			}

			if ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_FRAME) != 0)
			{
				frameInfo.m_pFrame = this;
				frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_FRAME;
			}

			if ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_DEBUGINFO) != 0)
			{
				frameInfo.m_fHasDebugInfo = m_debugFrameInfo.HasDebugInfo ? 1 : 0;
				frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_DEBUGINFO;
			}

			if ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_FUNCNAME) != 0)
			{
				// Arguments are listed only if names, types or values are requested; with none of
				// them a non-anonymous frame still gets empty parentheses, such as PKG.PROC().
				bool displayArgsName = ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_ARGS_NAMES) != 0);
				bool displayArgsType = ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_ARGS_TYPES) != 0);
				bool displayArgsValue = ((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_ARGS_VALUES) != 0);

				System.Text.StringBuilder funcNameStr = new System.Text.StringBuilder(m_debugFrameInfo.FrameName);

				// Unlike funcion call stack frames, Anonymous blocks don't have arguments.
				if (m_debugFrameInfo.ProgramType != PLSQL_PROGRAM_TYPE.PLTYP_BLK)
				{
					System.Text.StringBuilder argListStr = new System.Text.StringBuilder(string.Empty);

					if (displayArgsName || displayArgsType || displayArgsValue)
					{
						System.Text.StringBuilder tmpArgStr;
						// Each argument is built as type, then name, then value, skipping blank
						// parts. For example, type NUMBER, name P and value 5 with all flags give
						// "NUMBER P = 5", while only the value flag gives "5". Empty results are
						// dropped and the rest are joined with ", ".
						foreach (Tuple<string, string, string> tuple in m_debugFrameInfo.ArgumentsList)
						{
							// tuple.Item1 = name, tuple.Item2 = type, tuple.Item3 = value
							tmpArgStr = new System.Text.StringBuilder();
							if (displayArgsType && !string.IsNullOrWhiteSpace(tuple.Item2))
							{
								tmpArgStr.Append(tuple.Item2);
							}
							if (displayArgsName && !string.IsNullOrWhiteSpace(tuple.Item1))
							{
								if (tmpArgStr.Length > 0)
								{
									tmpArgStr.Append(" ");
								}
								tmpArgStr.Append(tuple.Item1);
							}
							if (displayArgsValue && !string.IsNullOrWhiteSpace(tuple.Item3))
							{
								if (tmpArgStr.Length > 0)
								{
									tmpArgStr.Append(" ").Append("=").Append(" ");
								}
								tmpArgStr.Append(tuple.Item3);
							}

							if (tmpArgStr.Length > 0)
							{
								if (argListStr.Length > 0)
								{
									argListStr.Append(",").Append(" ");
								}
								argListStr.Append(tmpArgStr);
							}
						}
					}

					// Parentheses are always added for non-anonymous frames, for example
					// PKG.PROC(NUMBER P = 5).
					funcNameStr.AppendFormat("({0})", argListStr.ToString());
				}

				// The line suffix is added only when requested and the stored line is not
				// negative; adding one undoes the 0-based storage, so stored 11 shows as "
				// Line=12".
				if (((dwFieldSpec & enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_LINES) != 0) && (m_debugFrameInfo.LineNumber >= 0))
				{
					// <frameName>(<args>) Line=<lineNo>
					funcNameStr.AppendFormat(" {0}={1}", "Line", m_debugFrameInfo.LineNumber + 1);
					frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_LINES;
				}

				// <frameName>(<args>) Line=<lineNo>
				frameInfo.m_bstrFuncName = funcNameStr.ToString();
				frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_FUNCNAME;
				
				// These argument flags are marked valid whenever requested, even for anonymous
				// blocks, where no argument list is added.
				if (displayArgsName)
					frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_ARGS_NAMES;
				if (displayArgsType)
					frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_ARGS_TYPES;
				if (displayArgsValue)
					frameInfo.m_dwValidFields |= enum_FRAMEINFO_FLAGS.FIF_FUNCNAME_ARGS_VALUES;
			}
		}

		/// <summary>
		/// Builds one argument's display text by finding it among the frame's visible variables.
		/// Opaque types give the unsupported-type resource string. Object instances give their type
		/// name in braces, such as {MY_TYPE]. Other values give their text, shortened past 30
		/// characters. It returns false with an empty string only when the variable is not visible,
		/// its type cannot be read, or an instance's type name cannot be read.
		/// </summary>
		bool GetArgumentValue(string argName, out string argValue)
		{
			bool bRet = false;
			argValue = string.Empty;

			JDWPLocalVariable variable;
			if (m_jdwpFrame.VisibleVariableByName(argName, out variable))
			{
				JDWPType jdwpType;
				if (variable.GetJDWPType(out jdwpType))
				{
					if (jdwpType.TypeEnum == JDWPTypeEnum.OPAQUETYPE)
					{
						// Unsupported Pl/SQL types
						argValue = OracleSVCRes.GetString(OracleRESStr.PlsqlDbgUnsupportedType);
						bRet = true;
					}
					else if (jdwpType.TypeEnum == JDWPTypeEnum.INSTANCE)
					{
						string typeName;
						if (((JDWPRefType)jdwpType).GetTypeName(out typeName))
						{
							argValue = string.Format("{{{0}}}", typeName);
							bRet = true;
						}
					}
					else
					{
						JDWPValue varValue;
						string strValue;
						// For varchar and char types, JDWP returns values in a format valid
						// for PL/SQL.  For example, varchar('foobar') as "'foobar'".  So we
						// will limit the length of the returned args for those types.
						if (m_jdwpFrame.GetValueOfVariable(variable, out varValue)
							&& ((JDWPPlsqlValue)varValue).GetValue(out strValue))
						{
							// Values longer than 30 characters are cut. String types keep 29
							// characters and add a double quote, so a 40-character quoted VARCHAR2
							// becomes its first 29 characters plus a quote. Other types keep their
							// first 30. If the PL/SQL type cannot be read, the value stays whole.
							if (strValue.Length > 30)
							{
								JDWPPlsqlType jdwpPlsqlType;
								if (((JDWPPlsqlValue)varValue).GetPlsqlType(out jdwpPlsqlType))
								{
									switch (jdwpPlsqlType.TypeEnum)
									{
										case JDWPTypeEnum.CHAR:
										case JDWPTypeEnum.NCHAR:
										case JDWPTypeEnum.VARCHAR2:
										case JDWPTypeEnum.NVARCHAR2:
										case JDWPTypeEnum.LONG:
											strValue = strValue.Substring(0, 30 - 1) + "\"";
											break;
										default:
											strValue = strValue.Substring(0, 30);
											break;
									}
								}
							}

							argValue = strValue;
							bRet = true;
						}

						// A failed read of a scalar value or its text is shown as NULL and still
						// counts as success.
						if (!bRet)
						{
							argValue = "NULL";
							bRet = true;
						}
					}
				}
			}

			return bRet;
		}

		private bool CreateCodeDocContexts()
		{
			// The pair is built once and then reused. When it cannot be built, each later call
			// tries again, but the cached frame info gives the same answer.
			bool bRet = m_codeContext != null && m_docContext != null;
			if (!bRet)
			{
				FetchFrameInfo();

				if (m_debugFrameInfo.HasDebugInfo &&
					!string.IsNullOrWhiteSpace(m_debugFrameInfo.MonikerName) &&
					(m_debugFrameInfo.LineNumber != -1))
				{
					TEXT_POSITION posStart = new TEXT_POSITION();
					posStart.dwColumn = 0;
					posStart.dwLine = (uint)m_debugFrameInfo.LineNumber;

					TEXT_POSITION posEnd = new TEXT_POSITION();
					posEnd.dwColumn = 0;
					posEnd.dwLine = (uint)m_debugFrameInfo.LineNumber;

					m_docContext = new OracleDebugDocumentContext(
						m_debugFrameInfo.MonikerName,
						posStart,
						posEnd
					);

					// The code context wraps the document context, so both report the same
					// location.
					m_codeContext = new OracleDebugCodeContext(m_docContext);

					bRet = true;
				}
			}

			return bRet;
		}
	}
}
