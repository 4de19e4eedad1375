/*
 * Turns an expression typed into the debugger into an IDebugExpression2 for one PL/SQL stack
 * frame. ParseText first tries the whole text as a visible variable. Failing that,
 * ResolveExpression walks it part by part through collection subscripts, user-defined type fields,
 * package spec and body variables, and schema-qualified package names. A PLS_VARIANT passed by ref
 * carries the walk's state between the helpers: the kind reached, the package types, the current
 * value and any text to resume from. The remaining classes are the debug event objects, each
 * taking its synchronous, asynchronous or stopping attribute from one of three base classes and
 * exposing its interface GUID and payload.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
	internal class OracleDebugExpressionContext : IDebugExpressionContext2
	{
		/// <summary>
		/// Kind of thing the dotted parts resolved so far have reached; EXPR_UNKNOWN means the last
		/// part did not resolve and ends the walk.
		/// </summary>
		private enum EXPR_TYPE
		{
			EXPR_UNKNOWN = -1,
			EXPR_PACK = 0,
			EXPR_PACKVAR = 1,
			EXPR_PLSQL = 2,
			EXPR_UDT = 3
		}

		/// <summary>
		/// Walk state shared by ResolveExpression and the Is* helpers through ref parameters.
		/// Remainder is set only by the schema-qualified branch of IsPackage, to tell the loop
		/// where to resume.
		/// </summary>
		private struct PLS_VARIANT
		{
			internal EXPR_TYPE Type;
			internal JDWPRefType PkgSpec;
			internal JDWPRefType PkgBdy;
			internal JDWPValue Value;
			internal string Remainder;
		}

		private string m_strName;
		/// <summary>
		/// Frame whose visible variables, schema name and virtual machine supply every lookup made
		/// here.
		/// </summary>
		private OracleDebugStackFrame m_stackFrame;


		internal OracleDebugExpressionContext(string strName, OracleDebugStackFrame stackFrame)
		{
			m_strName = strName;
			m_stackFrame = stackFrame;
		}

		int IDebugExpressionContext2.GetName(out string pbstrName)
		{
			pbstrName = m_strName;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Only PARSE_EXPRESSION with non-blank text is parsed; anything else returns E_FAIL with a
		/// null expression. The whole text is tried as a visible variable before ResolveExpression
		/// splits it, so a plain local never goes through the dotted walk.
		/// </summary>
		int IDebugExpressionContext2.ParseText(
			string				pszCode,
			enum_PARSEFLAGS		dwFlags,
			uint				nRadix,
			out IDebugExpression2 ppExpr,
			out string			pbstrError,
			out uint			pichError
			)
		{
			int nResult = VSConstants.E_FAIL;

			ppExpr = null;
			pbstrError = null;
			pichError = 0;

			if ((enum_PARSEFLAGS.PARSE_EXPRESSION == dwFlags) &&
				!string.IsNullOrWhiteSpace(pszCode))
			{
				JDWPLocalVariable localVar;
				JDWPValue refValue;

				if (m_stackFrame.JDWPStackFrame.VisibleVariableByName(pszCode, out localVar) &&
					m_stackFrame.GetValue(localVar, out refValue))
				{
					// PL/SQL values and UDT values get different expression classes;
					// ResolveExpression makes a similar split later, but by the value's type enum.
					if (refValue.IsPlsqlValue)
					{
						ppExpr = new OracleDebugPlsqlExpression(pszCode, m_stackFrame, refValue);
						nResult = VSConstants.S_OK;
					}
					else
					{
						ppExpr = new OracleDebugUDTExpression(pszCode, m_stackFrame, refValue);
						nResult = VSConstants.S_OK;
					}
				}

				if ((VSConstants.S_OK != nResult) && ResolveExpression(pszCode, ref ppExpr))
				{
					nResult = VSConstants.S_OK;
				}
			}

			return nResult;
		}

		/// <summary>
		/// Resolves the text one identifier at a time, feeding each part to the Is* helpers with
		/// the state left by the previous part. Trace, if the pattern splits "pkg.v" into "pkg" and
		/// "v": on the first pass no helper but IsPackage matches "pkg", giving EXPR_PACK; on the
		/// second, IsPackageVariable finds "v" in the spec, giving EXPR_PLSQL or EXPR_UDT, and the
		/// loop ends because the split returned one part. Returns false and leaves ppExpr alone
		/// when the walk ends unresolved.
		/// </summary>
		private bool ResolveExpression(string strCode, ref IDebugExpression2 ppExpr)
		{
			bool bResult = false;
			PLS_VARIANT plsVar = new PLS_VARIANT
			{
				Type = EXPR_TYPE.EXPR_UNKNOWN
			};
			string strVar = strCode;
			string[] arrPartExpr;


			do
			{
				arrPartExpr = JDWPUtils.s_SplitIdentifierPatternDot.Split(strVar, 2);

				// arrPartExpr[0]: identifier (variable or package)
				// arrPartExpr[1]: next part
				if (arrPartExpr.Length > 0)
				{
					string strFirstIdent = arrPartExpr[0];

					strVar = (arrPartExpr.Length > 1) ? arrPartExpr[1] : string.Empty;

					// Order matters: subscripts are stripped first, a name following a UDT is read
					// as a field before as a local, and a name following a package is read as a
					// package variable before as another package. IsUDTMemberVariable resets the
					// kind to unknown when it fails, so the later checks then treat the name as a
					// fresh start.
					if (!IsArray(strFirstIdent, ref plsVar) &&
						!IsUDTMemberVariable(strFirstIdent, ref plsVar) &&
						!IsUDT(strFirstIdent, ref plsVar) &&
						!IsPackageVariable(strFirstIdent, ref plsVar) &&
						!IsPackage(strFirstIdent, strVar, ref plsVar))
					{
						break;
					}

					// Schema-qualified case: for "app.calc.v", IsPackage has consumed "app" and
					// "calc" and left "v", which replaces the text split on the next pass. An
					// empty remainder ("app.calc") ends the walk at EXPR_PACK.
					if (null != plsVar.Remainder)
					{
						strVar = plsVar.Remainder;
						plsVar.Remainder = null;

						if (string.IsNullOrEmpty(strVar))
						{
							break;
						}
					}
				}
				else
				{
					break;
				}
			}
			while ((EXPR_TYPE.EXPR_UNKNOWN != plsVar.Type) && (arrPartExpr.Length != 1));

			// Opaque and object-reference values become UDT expressions and all other values
			// PL/SQL expressions; a walk ending on a package yields a package expression whose
			// body type may be null.
			if ((EXPR_TYPE.EXPR_PACKVAR == plsVar.Type) ||
				(EXPR_TYPE.EXPR_PLSQL == plsVar.Type) ||
				(EXPR_TYPE.EXPR_UDT == plsVar.Type))
			{
				if (((byte)JDWPTypeEnum.OPAQUETYPE == (byte)plsVar.Value.TypeEnum) ||
					((byte)JDWPTypeEnum.OBJREFTYPE == (byte)plsVar.Value.TypeEnum))
				{
					ppExpr = new OracleDebugUDTExpression(strCode, m_stackFrame, plsVar.Value);
				}
				else
				{
					ppExpr = new OracleDebugPlsqlExpression(strCode, m_stackFrame, plsVar.Value);
				}

				bResult = true;
			}
			else if (EXPR_TYPE.EXPR_PACK == plsVar.Type)
			{
				ppExpr = new OracleDebugPackageExpression(strCode, m_stackFrame, plsVar.PkgSpec, plsVar.PkgBdy);
				bResult = true;
			}

			return bResult;
		}

		/// <summary>
		/// Handles a subscripted name: the pattern must give exactly two groups beyond the whole
		/// match, the name and the subscript. The name is resolved through the same member,
		/// local-UDT and package-variable checks, then the subscript is read through a collection
		/// property chosen by the UDT kind. Kinds other than varray, nested table and index table
		/// leave the property null and return false.
		/// </summary>
		private bool IsArray(string strVar, ref PLS_VARIANT plsVar)
		{
			bool bResult = false;
			Match arrMatch = OracleDebugUtils.s_ArrayPattern.Match(strVar);


			if (arrMatch.Success && (3 == arrMatch.Groups.Count))
			{
				string strVariable = arrMatch.Groups[1].Value;
				string strSubVariable = arrMatch.Groups[2].Value;

				if (IsUDTMemberVariable(strVariable, ref plsVar) ||
					IsUDT(strVariable, ref plsVar) ||
					IsPackageVariable(strVariable, ref plsVar))
				{
					// Reset before the element lookup so that a non-collection value or a failed
					// subscript leaves the walk stopped rather than pointing at the whole
					// collection.
					plsVar.Type = EXPR_TYPE.EXPR_UNKNOWN;

					if (plsVar.Value is JDWPRefValue)
					{
						JDWPRefValue refValue = (JDWPRefValue)plsVar.Value;
						UDT_TYPE udtType = UDT_TYPE.UDTTYP_NONE;
						OracleDebugCollectionProperty collectionProperty = null;

						if (JDWPUtils.FindUDTType(refValue, out udtType))
						{
							JDWPValue elementValue;

							switch (udtType)
							{
								case UDT_TYPE.UDTTYP_VARRAY:
									{
										collectionProperty = new OracleDebugVArrayProperty(strVariable, refValue);
										break;
									}

								case UDT_TYPE.UDTTYP_NESTEDTABLE:
									{
										collectionProperty = new OracleDebugNestedTableProperty(strVariable, refValue);
										break;
									}

								case UDT_TYPE.UDTTYP_INDEXTABLE:
									{
										collectionProperty = new OracleDebugIndexTableProperty(strVariable, refValue);
										break;
									}
							}

							if ((null != collectionProperty) &&
								collectionProperty.GetElementValue(strSubVariable, out elementValue))
							{
								plsVar.Value = elementValue;
								// The element becomes the current value, so a following part can
								// read its fields when it is a UDT.
								plsVar.Type = plsVar.Value.IsPlsqlValue ? EXPR_TYPE.EXPR_PLSQL : EXPR_TYPE.EXPR_UDT;
								bResult = true;
							}
						}
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// Reads a frame local of UDT type as the start of a chain. It is skipped right after a
		/// package, where the next part must be a package variable and not a local of the same
		/// name.
		/// </summary>
		private bool IsUDT(string strVar, ref PLS_VARIANT plsVar)
		{
			bool bResult = false;
			JDWPLocalVariable localVar;
			JDWPValue refValue;

			if ((EXPR_TYPE.EXPR_PACK != plsVar.Type) &&
				m_stackFrame.JDWPStackFrame.VisibleVariableByName(strVar, out localVar) &&
				OracleDebugUtils.IsUDTType(localVar) &&
				m_stackFrame.JDWPStackFrame.GetValueOfVariable(localVar, out refValue))
			{
				plsVar.Value = refValue;
				plsVar.Type = EXPR_TYPE.EXPR_UDT;
				bResult = true;
			}

			return bResult;
		}

		/// <summary>
		/// Applies only when the previous part reached a UDT value; the kind is reset first so a
		/// missing field ends the chain. The field is found by name on the value's reference type
		/// and read from that value.
		/// </summary>
		private bool IsUDTMemberVariable(string strVar, ref PLS_VARIANT plsVar)
		{
			bool bResult = false;

			if (EXPR_TYPE.EXPR_UDT == plsVar.Type)
			{
				plsVar.Type = EXPR_TYPE.EXPR_UNKNOWN;

				JDWPRefValue refValue = plsVar.Value as JDWPRefValue;
				JDWPRefType refType;
				JDWPField field;
				JDWPValue fieldValue;

				if (refValue.GetReferenceType(out refType) &&
					refType.GetFieldFromName(strVar, out field) &&
					refValue.GetValueOfField(field, out fieldValue))
				{
					plsVar.Value = fieldValue;
					plsVar.Type = fieldValue.IsPlsqlValue ? EXPR_TYPE.EXPR_PLSQL : EXPR_TYPE.EXPR_UDT;
					bResult = true;
				}
			}

			return bResult;
		}

		/// <summary>
		/// First takes strVar as a package in the frame's schema. Failing that, it takes strVar as
		/// a schema and the first identifier of the rest as the package in it. In both cases the
		/// spec must exist while the body is optional.
		/// </summary>
		private bool IsPackage(string strVar, string strExpr, ref PLS_VARIANT plsVar)
		{
			bool bResult = false;
			JDWPRefType refType;

			if (DoesPackageExist("L$Oracle/Package/", m_stackFrame.SchemaName, strVar, out refType))
			{
				plsVar.Type = EXPR_TYPE.EXPR_PACK;
				plsVar.PkgSpec = refType;

				if (DoesPackageExist("L$Oracle/PackageBody/", m_stackFrame.SchemaName, strVar, out refType))
				{
					plsVar.PkgBdy = refType;
				}

				bResult = true;
			}
			else if (!string.IsNullOrWhiteSpace(strExpr))
			{
				string[] arrPartExpr = JDWPUtils.s_SplitIdentifierPatternDot.Split(strExpr, 2);

				if (arrPartExpr.Length > 0)
				{
					string strPackName = arrPartExpr[0];

					if (DoesPackageExist("L$Oracle/Package/", strVar, strPackName, out refType))
					{
						plsVar.Type = EXPR_TYPE.EXPR_PACK;
						plsVar.PkgSpec = refType;

						if (DoesPackageExist("L$Oracle/PackageBody/", strVar, strPackName, out refType))
						{
							plsVar.PkgBdy = refType;
						}

						// In the schema-qualified case the package name is consumed here, so the
						// next pass starts at the part after it.
						plsVar.Remainder = (arrPartExpr.Length > 1) ? arrPartExpr[1] : string.Empty;
						bResult = true;
					}
				}
			}

			return bResult;
		}

		private bool IsPackageVariable(string strVar, ref PLS_VARIANT plsVar)
		{
			bool bResult = false;

			if (EXPR_TYPE.EXPR_PACK == plsVar.Type)
			{
				// Look in the spec first and then in the body. The body lookup runs only when a
				// body is present.
				if (DoesPackageFieldExist(strVar, plsVar.PkgSpec, ref plsVar) ||
					((null != plsVar.PkgBdy) && DoesPackageFieldExist(strVar, plsVar.PkgBdy, ref plsVar)))
				{
					bResult = true;
				}
			}

			return bResult;
		}

		/// <summary>
		/// Builds the signature header + schema + "/" + name + ";", so "L$Oracle/Package/", "app",
		/// "calc" gives "L$Oracle/Package/app/calc;". Four casings are tried in order: as given,
		/// upper-case schema, upper-case name, both upper-case; the first lookup returning classes
		/// wins and its first class is used.
		/// </summary>
		private bool DoesPackageExist(string strHeader, string strSchema, string strObjName, out JDWPRefType refType)
		{
			bool bResult = false;

			refType = null;

			string strFormat = "{0}{1}/{2};";
			string strSignature = string.Format(strFormat, strHeader, strSchema, strObjName);
			List<JDWPRefType> refTypes;

			if (m_stackFrame.DebugThread.VirtualMachine.GetClassesFromSignature(strSignature, out refTypes) &&
				(0 < refTypes.Count))
			{
				refType = refTypes[0];
				bResult = true;
			}

			// Try upper case schema
			if (!bResult)
			{
				strSignature = string.Format(strFormat, strHeader, strSchema.ToUpperInvariant(), strObjName);

				if (m_stackFrame.DebugThread.VirtualMachine.GetClassesFromSignature(strSignature, out refTypes) &&
					(0 < refTypes.Count))
				{
					refType = refTypes[0];
					bResult = true;
				}
			}

			// Try upper case object
			if (!bResult)
			{
				strSignature = string.Format(strFormat, strHeader, strSchema, strObjName.ToUpperInvariant());

				if (m_stackFrame.DebugThread.VirtualMachine.GetClassesFromSignature(strSignature, out refTypes) &&
					(0 < refTypes.Count))
				{
					refType = refTypes[0];
					bResult = true;
				}
			}

			// Try upper case schema and object
			if (!bResult)
			{
				strSignature = string.Format(strFormat, strHeader, strSchema.ToUpperInvariant(), strObjName.ToUpperInvariant());

				if (m_stackFrame.DebugThread.VirtualMachine.GetClassesFromSignature(strSignature, out refTypes) &&
					(0 < refTypes.Count))
				{
					refType = refTypes[0];
					bResult = true;
				}
			}

			return bResult;
		}

		/// <summary>
		/// Reads the named field from the package's reference type and classifies its value the
		/// same way the UDT member lookup does.
		/// </summary>
		private bool DoesPackageFieldExist(string strVar, JDWPRefType refType, ref PLS_VARIANT plsVar)
		{
			bool bResult = false;
			JDWPField field;
			JDWPValue fieldValue;

			if (refType.GetFieldFromName(strVar, out field) &&
				refType.GetValueOfField(field, out fieldValue))
			{
				plsVar.Type =
					fieldValue.IsPlsqlValue ? EXPR_TYPE.EXPR_PLSQL : EXPR_TYPE.EXPR_UDT;
				plsVar.Value = fieldValue;
				bResult = true;
			}

			return bResult;
		}
	}

	/// <summary>
	/// Base for events flagged EVENT_ASYNCHRONOUS; derived events inherit GetAttributes and add
	/// only their own interface.
	/// </summary>
	internal class OracleDebugAsynchronousEvent : IDebugEvent2
	{
		public const uint Attributes = (uint)enum_EVENTATTRIBUTES.EVENT_ASYNCHRONOUS;

		int IDebugEvent2.GetAttributes(out uint pdwAttrib)
		{
			pdwAttrib = (uint)Attributes;

			return VSConstants.S_OK;
		}
	}

	/// <summary>
	/// Base for events flagged EVENT_ASYNC_STOP, used by the load-complete, entry-point, step,
	/// breakpoint, break and exception events.
	/// </summary>
	internal class OracleDebugStoppingEvent : IDebugEvent2
	{
		public const uint Attributes = (uint)enum_EVENTATTRIBUTES.EVENT_ASYNC_STOP;

		int IDebugEvent2.GetAttributes(out uint pdwAttrib)
		{
			pdwAttrib = (uint)Attributes;

			return VSConstants.S_OK;
		}
	}

	/// <summary>
	/// Base for events flagged EVENT_SYNCHRONOUS, used by program destroy, breakpoint bound,
	/// breakpoint error and output string events.
	/// </summary>
	internal class OracleDebugSynchronousEvent : IDebugEvent2
	{
		public const uint Attributes = (uint)enum_EVENTATTRIBUTES.EVENT_SYNCHRONOUS;

		int IDebugEvent2.GetAttributes(out uint pdwAttrib)
		{
			pdwAttrib = (uint)Attributes;

			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugEngineCreateEvent : OracleDebugAsynchronousEvent, IDebugEngineCreateEvent2
	{
		private IDebugEngine2 m_debugEngine;

		/// <summary>
		/// Returns the GUID of the event interface this class implements; each event class below
		/// has the same kind of property.
		/// </summary>
		public static Guid IID
		{
			get
			{
				return typeof(IDebugEngineCreateEvent2).GUID;
			}
		}

		internal OracleDebugEngineCreateEvent(OracleDebugEngine engine)
		{
			m_debugEngine = engine;
		}

		int IDebugEngineCreateEvent2.GetEngine(out IDebugEngine2 pEngine)
		{
			pEngine = m_debugEngine;
			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugProgramCreateEvent : OracleDebugAsynchronousEvent, IDebugProgramCreateEvent2
	{
		public static Guid IID
		{
			get
			{
				return typeof(IDebugProgramCreateEvent2).GUID;
			}
		}
	}

	internal sealed class OracleDebugLoadCompleteEvent : OracleDebugStoppingEvent, IDebugLoadCompleteEvent2
	{
		public static Guid IID
		{
			get
			{
				return typeof(IDebugLoadCompleteEvent2).GUID;
			}
		}
	}

	internal sealed class OracleDebugEntryPointEvent : OracleDebugStoppingEvent, IDebugEntryPointEvent2
	{
		public static Guid IID
		{
			get
			{
				return typeof(IDebugEntryPointEvent2).GUID;
			}
		}
	}

	internal sealed class OracleDebugStepCompleteEvent : OracleDebugStoppingEvent, IDebugStepCompleteEvent2
	{
		public static Guid IID
		{
			get
			{
				return typeof(IDebugStepCompleteEvent2).GUID;
			}
		}
	}

	/// <summary>
	/// Synchronous event reporting the exit code given at construction.
	/// </summary>
	internal sealed class OracleDebugProgramDestroyEvent : OracleDebugSynchronousEvent, IDebugProgramDestroyEvent2
	{
		private readonly uint m_exitCode;

		public OracleDebugProgramDestroyEvent(uint exitCode)
		{
			m_exitCode = exitCode;
		}

		public static Guid IID
		{
			get
			{
				return typeof(IDebugProgramDestroyEvent2).GUID;
			}
		}

		int IDebugProgramDestroyEvent2.GetExitCode(out uint pdwExit)
		{
			pdwExit = m_exitCode;

			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugThreadCreateEvent : OracleDebugAsynchronousEvent, IDebugThreadCreateEvent2
	{
		public static Guid IID
		{
			get
			{
				return typeof(IDebugThreadCreateEvent2).GUID;
			}
		}
	}

	/// <summary>
	/// Asynchronous event reporting the thread's exit code given at construction.
	/// </summary>
	internal sealed class OracleDebugThreadDestroyEvent : OracleDebugAsynchronousEvent, IDebugThreadDestroyEvent2
	{
		private uint m_exitCode;

		public OracleDebugThreadDestroyEvent(uint exitCode)
		{
			m_exitCode = exitCode;
		}


		public static Guid IID
		{
			get
			{
				return typeof(IDebugThreadDestroyEvent2).GUID;
			}
		}

		int IDebugThreadDestroyEvent2.GetExitCode(out uint pdwExit)
		{
			pdwExit = m_exitCode;

			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugBreakpointBoundEvent : OracleDebugSynchronousEvent, IDebugBreakpointBoundEvent2
	{
		private OracleDebugPendingBreakpoint m_pendingBreakpoint;
		private OracleDebugBoundBreakpoint m_boundBreakpoint;

		public OracleDebugBreakpointBoundEvent(
			OracleDebugPendingBreakpoint pendingBreakpoint,
			OracleDebugBoundBreakpoint boundBreakpoint
			)
		{
			m_pendingBreakpoint = pendingBreakpoint;
			m_boundBreakpoint = boundBreakpoint;
		}

		public static Guid IID
		{
			get
			{
				return typeof(IDebugBreakpointBoundEvent2).GUID;
			}
		}

		/// <summary>
		/// Each call builds a new enumerator over a one-element array holding the single bound
		/// breakpoint.
		/// </summary>
		int IDebugBreakpointBoundEvent2.EnumBoundBreakpoints(out IEnumDebugBoundBreakpoints2 ppEnum)
		{
			IDebugBoundBreakpoint2[] bridArray = new IDebugBoundBreakpoint2[] { m_boundBreakpoint };
			ppEnum = new OracleDebugBoundBreakpointsEnum(bridArray);

			return VSConstants.S_OK;
		}

		int IDebugBreakpointBoundEvent2.GetPendingBreakpoint(out IDebugPendingBreakpoint2 ppPendingBP)
		{
			ppPendingBP = m_pendingBreakpoint;
			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugBreakpointEvent : OracleDebugStoppingEvent, IDebugBreakpointEvent2
	{
		private IEnumDebugBoundBreakpoints2 m_boundBreakpoints;

		public OracleDebugBreakpointEvent(IEnumDebugBoundBreakpoints2 boundBreakpoints)
		{
			m_boundBreakpoints = boundBreakpoints;
		}

		public static Guid IID
		{
			get
			{
				return typeof(IDebugBreakpointEvent2).GUID;
			}
		}

		/// <summary>
		/// Hands out the enumerator received at construction rather than building a new one per
		/// call.
		/// </summary>
		int IDebugBreakpointEvent2.EnumBreakpoints(out IEnumDebugBoundBreakpoints2 ppEnum)
		{
			ppEnum = m_boundBreakpoints;

			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugBreakCompleteEvent : OracleDebugStoppingEvent, IDebugBreakEvent2
	{
		public static Guid IID
		{
			get
			{
				return typeof(IDebugBreakEvent2).GUID;
			}
		}
	}

	internal sealed class OracleDebugBreakpointErrorEvent : OracleDebugSynchronousEvent, IDebugBreakpointErrorEvent2
	{
		private OracleDebugErrorBreakpoint m_errorBreakpoint;

		public OracleDebugBreakpointErrorEvent(OracleDebugErrorBreakpoint errorBreakpoint)
		{
			m_errorBreakpoint = errorBreakpoint;
		}

		public static Guid IID
		{
			get
			{
				return typeof(IDebugBreakpointErrorEvent2).GUID;
			}
		}

		int IDebugBreakpointErrorEvent2.GetErrorBreakpoint(out IDebugErrorBreakpoint2 ppErrorBP)
		{
			ppErrorBP = m_errorBreakpoint;

			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugOutputStringEvent : OracleDebugSynchronousEvent, IDebugOutputStringEvent2
	{
		private string m_outputString;

		public OracleDebugOutputStringEvent(string str)
		{
			m_outputString = str;
		}

		public static Guid IID
		{
			get
			{
				return typeof(IDebugOutputStringEvent2).GUID;
			}
		}

		int IDebugOutputStringEvent2.GetString(out string pbstrString)
		{
			pbstrString = m_outputString;

			return VSConstants.S_OK;
		}
	}

	internal sealed class OracleDebugExceptionEvent : OracleDebugStoppingEvent, IDebugExceptionEvent2
	{
		private OracleDebugEngine m_debugEgine;
		private string m_strProgramName;
		private string m_strExcepLocation;
		private string m_strExceptionName;
		private int m_nExcepLineNum;

		public OracleDebugExceptionEvent(
			OracleDebugEngine debugEngine,
			string strProgramName,
			string strExcepLocation,
			string strExceptionName,
			int nExcepLineNum)
		{
			m_debugEgine = debugEngine;
			m_strProgramName = strProgramName;
			m_strExcepLocation = strExcepLocation;
			m_strExceptionName = strExceptionName;
			m_nExcepLineNum = nExcepLineNum;
		}

		public static Guid IID
		{
			get
			{
				return typeof(IDebugExceptionEvent2).GUID;
			}
		}

		/// <summary>
		/// S_FALSE reports that the exception cannot be passed back to the running program;
		/// PassToDebuggee below accepts the call and does nothing.
		/// </summary>
		int IDebugExceptionEvent2.CanPassToDebuggee()
		{
			return VSConstants.S_FALSE;
		}

		/// <summary>
		/// Fills only the first element, so the caller's array must hold at least one entry. The
		/// engine is reported as the program and the state asks for a stop on first chance.
		/// </summary>
		int IDebugExceptionEvent2.GetException(EXCEPTION_INFO[] pExceptionInfo)
		{
			pExceptionInfo[0].bstrExceptionName = m_strExceptionName;
			pExceptionInfo[0].bstrProgramName = m_strProgramName;
			pExceptionInfo[0].dwCode = 1000;
			pExceptionInfo[0].dwState = enum_EXCEPTION_STATE.EXCEPTION_STOP_FIRST_CHANCE;
			pExceptionInfo[0].guidType = OracleDebugUtils.s_engineGuid;
			pExceptionInfo[0].pProgram = m_debugEgine;

			return VSConstants.S_OK;
		}

		int IDebugExceptionEvent2.GetExceptionDescription(out string pbstrDescription)
		{
			// Resource format receives the exception name, line number and location as arguments
			// 0, 1 and 2.
			pbstrDescription = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrException),
				m_strExceptionName, m_nExcepLineNum, m_strExcepLocation);
			return VSConstants.S_OK;
		}

		int IDebugExceptionEvent2.PassToDebuggee(int fPass)
		{
			return VSConstants.S_OK;
		}
	}
}
