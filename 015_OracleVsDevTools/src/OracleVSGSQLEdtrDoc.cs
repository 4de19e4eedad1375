/*
 * Wraps one text buffer COM object, created in the constructor, and presents it to the shell under
 * many editor, persistence and command interfaces, and also sends script text to the package's
 * database project services. Each explicit interface member casts the shared m_vsTextBuffer field
 * to its own interface and passes the arguments through. The buffer's HRESULT or out values come
 * straight back, so this class adds no buffer behavior of its own. The constructor must finish
 * first, because every forwarding member reads that field. ExecuteScript uses the package and the
 * hierarchy kept at construction. It runs the script against the project's default database
 * reference, or against one picked in a dialog when no default exists.
 */
using System;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Collections;

namespace Oracle.VsDevTools
{
                        /// <summary>
                        /// Every interface in this list is implemented explicitly further down, so
                        /// those members can only be reached through an interface reference and not
                        /// through the class type. The class's own public surface is the
                        /// constructor, VsTextBuffer, ExecuteScript, MkDocument and
                        /// ProjectHierarchy.
                        /// </summary>
                        public class OracleVSGSQLEdtrDoc: 
		IOleCommandTarget, IObjectWithSite, 
		IPersistFileFormat, 
		IPersistStream, IPersist, 
		IVsCompoundAction, 
		IVsPersistDocData, 
		IVsTextFind, 
		IVsTextLines, 
		IVsTextStream, 
		IVsTextBuffer, 
		IVsTextScanner, 
		IVsUserData, 
		IConnectionPointContainer,
                IDisposable
                        {
                      
		//fields
		private object m_vsTextBuffer;
		/// <summary>
		/// Package passed to the constructor. It supplies CreateInstance for the inner buffer and
		/// DBProjectServices, which both the constructor check and ExecuteScript rely on.
		/// </summary>
		private OracleVSGPkg m_vsgPkg;
		/// <summary>
		/// Holds the hierarchy only when DBProjectServices.IsDBProject accepted it, and stays null
		/// otherwise. A null value makes ExecuteScript return at once and makes ProjectHierarchy
		/// return null.
		/// </summary>
		private IVsHierarchy m_projHierarchy;
		/// <summary>
		/// Order matters here: store the package, decide whether to keep the hierarchy, then create
		/// the inner buffer. Once the constructor returns, every forwarding member below works
		/// against the buffer created at its end.
		/// </summary>
		public OracleVSGSQLEdtrDoc(OracleVSGPkg pkg, String strMkDocument, IVsHierarchy projHierarchy) 
		{
			// The package has to be stored before the next statement, because the DB project check
			// reads DBProjectServices through this field rather than through the parameter.
			m_vsgPkg = pkg;
			//if project kind is not DB proj, just blank it out.
			if (m_vsgPkg.DBProjectServices.IsDBProject(projHierarchy))			
				m_projHierarchy = projHierarchy;


			// The class id comes from the GUID attribute of the interop type VsTextBufferClass.
			// The object created is therefore the text buffer class that this interop type
			// describes.
			Guid clsid = typeof(VsTextBufferClass).GUID;
			// Requesting IUnknown returns the object without a specific interface. Each forwarder
			// later casts it to the interface it needs, and for a COM object that cast queries the
			// object for that interface.
			Guid iid = OracleEXTCom.IID_IUnknown;
			// This single reference is the target of every explicit interface member in the class,
			// including persistence, command routing and disposal. Nothing else in the class keeps
			// buffer state.
			m_vsTextBuffer = pkg.CreateInstance(ref clsid, ref iid, typeof(System.Object));
		}
		/// <summary>
		/// Returns the inner buffer itself, not this wrapper. Code that queries the returned object
		/// reaches the buffer's own interfaces directly and skips the forwarding members below.
		/// </summary>
		public object VsTextBuffer 
		{
			get {return m_vsTextBuffer;}
		}

        /// <summary>
        /// Runs script text through DBProjectServices.ExecuteScript. The default reference and
        /// config come from the project hierarchy. If either is empty, the user picks from all
        /// references in the run-on dialog, and a cancel ends the call without running anything.
        /// The scriptDir and isSelection values are passed along unchanged on both paths.
        /// </summary>
        public void ExecuteScript(String script, String scriptDir, bool isSelection)
		{
			// Only InvalidCastException is caught here. Exceptions of any other type from the
			// hierarchy or the project services go back to the caller.
			try		
			{
				// Both values are filled in by GetDefaultDBReference below. Together they decide
				// between the direct run and the dialog path.
				String dataConnConstr, apiAlias;
				// A C# reference cast of null yields null without an exception, so a document
				// outside a DB project reaches the null check below. A non-null hierarchy that
				// lacks this interface throws InvalidCastException, which the catch block handles.
				IOracleDBProjectHierachy projHierarchy = (IOracleDBProjectHierachy) m_projHierarchy;
				// Documents whose hierarchy was not kept as a DB project end here, and no script
				// runs.
				if (projHierarchy == null)
					return;

				//get default dataconn. Shall show branch-in dialog if not exist.
				//NOTE: Must be synced with logic in ExecSimpleSqlJib
				projHierarchy.GetDefaultDBReference(out dataConnConstr, out apiAlias);				
				
				// Either value being empty selects the dialog path. String == compares by value,
				// so a null value does not equal String.Empty and goes to the direct run instead.
				// On the direct run, apiAlias is passed both as the config and as the components
				// argument.
				if (dataConnConstr == String.Empty || apiAlias == String.Empty)
				{
					//show dia and asking for re-configure
					//get all dataconn
					String dataConnConstrS, apiAliasS;
					// Both out strings hold one entry per line. Entries are paired by position, so
					// the n-th connection string belongs with the n-th config.
					projHierarchy.GetAllDBReferences(out dataConnConstrS, out apiAliasS);

					//make key, value hash
                    Hashtable dataConnAPIHash = new Hashtable();
					
					// The split is on '\n' only. For example, "A\nB" gives ["A", "B"], and an
					// empty string gives one empty entry, which still gets a key in the map below.
					String[] dataConns = dataConnConstrS.Split(new char[]{'\n'});
					String[] configs = apiAliasS.Split(new char[]{'\n'});
					
					// The pairing loop indexes configs by the count of dataConns. The two lists
					// are expected to have the same number of entries, and this check states that
					// rule.
					OracleSVCDbg.Assert(dataConns.Length == configs.Length);

					// Builds a map from connection string to config. Example: "A\nB" with "x\ny"
					// gives A→x and B→y. The Hashtable indexer overwrites on a repeated key, so a
					// connection string listed twice keeps the config of its last occurrence.
					for(int i =0; i < dataConns.Length; i++)
					{
						dataConnAPIHash[dataConns[i]] = configs[i];

					}
					//get selectedRef and RunInSqlScript
					String selectedRef = String.Empty;
					// These three strings and the flag are overwritten by the dialog's out
					// parameters. Their initial values only matter for readability.
					String selectedConfig = String.Empty;
					String components  = String.Empty;
					uint isRunInOSql = 0;
					
					// The dialog gets the full newline-joined lists as they came from the
					// hierarchy, plus two empty strings for its remaining inputs. The chosen
					// reference, config, components and run flag come back through the out
					// parameters.
					m_vsgPkg.DBProjectServices.LaunchRunOnDialog(dataConnConstrS, apiAliasS, String.Empty, String.Empty, out selectedRef, out selectedConfig, out components, out isRunInOSql);
				
					// The dialog returning an empty reference and an empty config together is
					// taken as cancel. The method then returns without executing anything.
					if (selectedRef ==  String.Empty && selectedConfig ==  String.Empty)
						return;//user hit cancel
					// When the flag is 1, the config picked in the dialog is replaced by the
					// config paired with the selected reference in the map. If selectedRef is not
					// a key, the Hashtable returns null and selectedConfig becomes null.
					if (isRunInOSql == 1)
						selectedConfig = (String)dataConnAPIHash[selectedRef];

                    // Runs with the dialog's choices. Unlike the direct run, the components value
                    // here comes from the dialog rather than repeating the config.
                    m_vsgPkg.DBProjectServices.ExecuteScript(selectedRef, selectedConfig, components,  script, scriptDir, isSelection);

				}
				else
                    m_vsgPkg.DBProjectServices.ExecuteScript(dataConnConstr, apiAlias, apiAlias, script, scriptDir, isSelection);
			}
			catch(InvalidCastException ex)
			{
				// The cast failure is logged and swallowed. No script runs, and the caller gets no
				// sign of it.
				OracleSVCDbg.WriteLine(ex);

			}
		
		}
		
		
		
		/// <summary>
		/// Reads the current file name through this object's own IPersistFileFormat.GetCurFile,
		/// which forwards to the inner buffer. The HRESULT from that call is not checked, and the
		/// format index is thrown away.
		/// </summary>
		public String MkDocument
		{
			get
			{
				// Both locals are out arguments, so the callee assigns them and these initial
				// values are not what gets returned.
				String  strMk = ""; uint formatIdx = 0;
				((IPersistFileFormat)this).GetCurFile(out strMk, out formatIdx);
				// Returns whatever file name the inner buffer reported through GetCurFile.
				return strMk;
			}
		}
		/// <summary>
		/// Returns the hierarchy kept at construction. It is null whenever the project was not
		/// recognized as a DB project.
		/// </summary>
		public IVsHierarchy ProjectHierarchy
		{
			get{return m_projHierarchy;}
		}
                 
                         
                                 
                                
                        /// <summary>
                        /// From here to UnlockBufferEx, each IVsTextBuffer member casts the inner
                        /// object to IVsTextBuffer and returns its HRESULT unchanged. This one
                        /// hands back the language service GUID the buffer currently holds.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetLanguageServiceID(out Guid pguidLangService)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetLanguageServiceID(out pguidLangService);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The last line and index come from the buffer's out parameters. No range
                        /// checks happen in this wrapper.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetLastLineIndex(out int piLine, out int piIndex)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetLastLineIndex(out piLine, out piIndex);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line numbers are zero-based in this interface. An out-of-range iLine is
                        /// judged by the buffer, and its HRESULT is returned as is.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetLengthOfLine(int iLine, out int piLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetLengthOfLine(iLine, out piLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The line count is reported by the buffer. Nothing is cached here, so
                        /// each call asks the buffer again.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetLineCount(out int piLineCount)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetLineCount(out piLineCount);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Converts a character position to a line and column. Both out values are
                        /// written by the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetLineIndexOfPosition(iPosition, out piLine, out piColumn);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Converts a line number to the position of its first character. The
                        /// result comes from the buffer unchanged.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetPositionOfLine(int iLine, out int piPosition)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetPositionOfLine(iLine, out piPosition);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Converts a line and index to a stream position. It is the inverse of
                        /// GetLineIndexOfPosition, and both go to the same buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetPositionOfLineIndex(iLine, iIndex, out piPosition);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Total length of the buffer's text, as reported by the inner object.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetSize(out int piLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetSize(out piLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Read-only flags come straight from the buffer. SetStateFlags below
                        /// writes the same state through the same object.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetStateFlags(out uint pdwReadOnlyFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetStateFlags(out pdwReadOnlyFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The undo manager returned belongs to the inner buffer, so undo units
                        /// recorded through it apply to that buffer's text.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.GetUndoManager(out IOleUndoManager ppUndoManager)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).GetUndoManager(out ppUndoManager);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Replaces the buffer's content with the given text and length. The length
                        /// is passed exactly as the caller gave it.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.InitializeContent(string pszText, int iLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).InitializeContent(pszText, iLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// LockBuffer and UnlockBuffer go to the same inner object, so calls made
                        /// through this wrapper must still be paired the way the buffer expects.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.LockBuffer()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).LockBuffer();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The flagged lock variant. It pairs with UnlockBufferEx further down,
                        /// which also reaches the same buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.LockBufferEx(uint dwFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).LockBufferEx(dwFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reloads the buffer's content from its source. The undoable flag is
                        /// passed on, and the buffer decides what it means.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reload(int fUndoable)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reload(fUndoable);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slots still have to be implemented for the interface. Like
                        /// every other member here, this one calls the buffer's member of the same
                        /// name.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved1()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved1();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Same pass-through for the next reserved slot. Its return value comes
                        /// from the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved10()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved10();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged. The buffer supplies the HRESULT.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved2()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved2();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged like those above.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved3()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved3();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextBuffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved4()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved4();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextBuffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved5()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved5();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextBuffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved6()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved6();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextBuffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved7()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved7();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextBuffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved8()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved8();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextBuffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.Reserved9()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).Reserved9();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Sets which language service colors and parses the buffer. The GUID is
                        /// passed by reference exactly as the caller supplied it.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.SetLanguageServiceID(ref Guid guidLangService)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).SetLanguageServiceID(ref guidLangService);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Writes the read-only flags that GetStateFlags reads back. Both go to the
                        /// same inner buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.SetStateFlags(uint dwReadOnlyFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).SetStateFlags(dwReadOnlyFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Releases a lock taken with LockBuffer. The lock count lives in the inner
                        /// buffer, not here.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.UnlockBuffer()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).UnlockBuffer();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Releases a lock taken with LockBufferEx. The flags should match those
                        /// used to lock.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer.UnlockBufferEx(uint dwFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextBuffer) m_vsTextBuffer).UnlockBufferEx(dwFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// From here to UnlockBufferEx, each IVsTextLines member casts the inner
                        /// object to IVsTextLines and forwards. This one registers a sink, and the
                        /// cookie the buffer returns is what UnadviseTextLinesEvents needs later.
                        /// </summary>
                        int  Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.AdviseTextLinesEvents(IVsTextLinesEvents pSink, out uint pdwCookie)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).AdviseTextLinesEvents(pSink, out pdwCookie);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Asks whether replacing the given span with iNewLen characters is
                        /// allowed. The decision is the buffer's, and no edit is made.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.CanReplaceLines(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, int iNewLen)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).CanReplaceLines(iStartLine, iStartIndex, iEndLine, iEndIndex, iNewLen);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Copies text into a caller-owned buffer at pszBuf. pcchBuf is passed by
                        /// reference so the buffer can update the character count.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.CopyLineText(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, IntPtr pszBuf, ref int pcchBuf)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).CopyLineText(iStartLine, iStartIndex, iEndLine, iEndIndex, pszBuf, ref pcchBuf);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Creates an edit point at a line and index. The returned object is
                        /// whatever the inner buffer creates.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.CreateEditPoint(int iLine, int iIndex, out object ppEditPoint)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).CreateEditPoint(iLine, iIndex, out ppEditPoint);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Creates a line marker. ppMarker is an array used as an out slot, filled
                        /// by the buffer in its first element.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.CreateLineMarker(int iMarkerType, int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, IVsTextMarkerClient pClient, IVsTextLineMarker[] ppMarker)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).CreateLineMarker(iMarkerType, iStartLine, iStartIndex, iEndLine, iEndIndex, pClient, ppMarker);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Creates a text point at a line and index. It is produced by the buffer
                        /// and returned as a plain object.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.CreateTextPoint(int iLine, int iIndex, out object ppTextPoint)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).CreateTextPoint(iLine, iIndex, out ppTextPoint);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Enumerates markers in a span. The enumerator belongs to the inner
                        /// buffer, so it reflects that buffer's markers.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.EnumMarkers(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, int iMarkerType, uint dwFlags, out IVsEnumLineMarkers ppEnum)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).EnumMarkers(iStartLine, iStartIndex, iEndLine, iEndIndex, iMarkerType, dwFlags, out ppEnum);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Finds a marker of a given type starting from a line and index. dwFlags
                        /// is passed through untouched.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.FindMarkerByLineIndex(int iMarkerType, int iStartingLine, int iStartingIndex, uint dwFlags, out IVsTextLineMarker ppMarker)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).FindMarkerByLineIndex(iMarkerType, iStartingLine, iStartingIndex, dwFlags, out ppMarker);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// IVsTextLines redeclares the IVsTextBuffer members, so they are
                        /// implemented again here. These casts to IVsTextLines end on the same
                        /// object as the IVsTextBuffer versions above.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLanguageServiceID(out Guid pguidLangService)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLanguageServiceID(out pguidLangService);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Same last-line query as through IVsTextBuffer, now reached through
                        /// IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLastLineIndex(out int piLine, out int piIndex)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLastLineIndex(out piLine, out piIndex);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line length through IVsTextLines. The result matches the IVsTextBuffer
                        /// path because both use one buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLengthOfLine(int iLine, out int piLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLengthOfLine(iLine, out piLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line count through IVsTextLines. It is answered by the same inner
                        /// object.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLineCount(out int piLineCount)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLineCount(out piLineCount);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Fills pLineData and pMarkerData for one line. The data must later be
                        /// handed back through ReleaseLineData and ReleaseMarkerData below.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLineData(int iLine, LINEDATA[] pLineData, MARKERDATA[] pMarkerData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLineData(iLine, pLineData, pMarkerData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The extended line data query. Its results are released through
                        /// ReleaseLineDataEx, which also forwards to this buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLineDataEx(uint dwFlags, int iLine, int iStartIndex, int iEndIndex, LINEDATAEX[] pLineData, MARKERDATA[] pMarkerData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLineDataEx(dwFlags, iLine, iStartIndex, iEndIndex, pLineData, pMarkerData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Position-to-line conversion through IVsTextLines, answered by the same
                        /// buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLineIndexOfPosition(iPosition, out piLine, out piColumn);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Returns the text of a span as a managed string. The start and end are
                        /// line and index pairs, and the buffer checks them.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetLineText(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, out string pbstrBuf)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetLineText(iStartLine, iStartIndex, iEndLine, iEndIndex, out pbstrBuf);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Fills marker data for a range of lines. That data is later released
                        /// through ReleaseMarkerData.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetMarkerData(int iTopLine, int iBottomLine, MARKERDATA[] pMarkerData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetMarkerData(iTopLine, iBottomLine, pMarkerData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Given spans in pSpanIn, the buffer writes the matching pair extents into
                        /// pSpanOut. Both arrays are supplied by the caller.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetPairExtents(TextSpan[] pSpanIn, TextSpan[] pSpanOut)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetPairExtents(pSpanIn, pSpanOut);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line-to-position conversion through IVsTextLines, matching the
                        /// IVsTextBuffer version.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetPositionOfLine(int iLine, out int piPosition)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetPositionOfLine(iLine, out piPosition);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line-and-index to position through IVsTextLines, answered by the same
                        /// buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetPositionOfLineIndex(iLine, iIndex, out piPosition);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Buffer size through IVsTextLines, the same value as the IVsTextBuffer
                        /// path.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetSize(out int piLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetSize(out piLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Read-only flags through IVsTextLines. They are shared with the other
                        /// interfaces because one buffer holds them.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetStateFlags(out uint pdwReadOnlyFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetStateFlags(out pdwReadOnlyFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Undo manager through IVsTextLines. It is the same buffer's manager as
                        /// the IVsTextBuffer path.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.GetUndoManager(out IOleUndoManager ppUndoManager)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).GetUndoManager(out ppUndoManager);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved IVsTextLines member that takes arguments. All three are
                        /// forwarded unchanged.
                        /// </summary>
                        int  Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.IVsTextLinesReserved1(int iLine, LINEDATA[] pLineData, int fAttributes)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).IVsTextLinesReserved1(iLine, pLineData, fAttributes);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Content initialization through IVsTextLines. The text and length are
                        /// passed as given.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.InitializeContent(string pszText, int iLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).InitializeContent(pszText, iLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Locking through IVsTextLines adds to the same buffer's lock state as the
                        /// other interfaces.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.LockBuffer()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).LockBuffer();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Flagged lock through IVsTextLines. Unlock it through any of the three
                        /// UnlockBufferEx paths, since they share one buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.LockBufferEx(uint dwFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).LockBufferEx(dwFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Releases data filled by GetLineData. The array must be the one the
                        /// buffer filled.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.ReleaseLineData(LINEDATA[] pLineData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).ReleaseLineData(pLineData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Releases data filled by GetLineDataEx, handed back to the same buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.ReleaseLineDataEx(LINEDATAEX[] pLineData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).ReleaseLineDataEx(pLineData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Releases marker data filled by GetLineData or GetMarkerData.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.ReleaseMarkerData(MARKERDATA[] pMarkerData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).ReleaseMarkerData(pMarkerData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reload through IVsTextLines, with the same effect as the IVsTextBuffer
                        /// path.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reload(int fUndoable)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reload(fUndoable);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reloads a span with new text at pszText of iNewLen characters. The
                        /// changed span is written to pChangedSpan.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.ReloadLines(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, System.IntPtr pszText, int iNewLen, TextSpan[] pChangedSpan)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).ReloadLines(iStartLine, iStartIndex, iEndLine, iEndIndex, pszText, iNewLen, pChangedSpan);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Replaces a span with text from a caller-owned pointer. The buffer writes
                        /// the resulting span into pChangedSpan[0].
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.ReplaceLines(int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, System.IntPtr pszText, int iNewLen, TextSpan[] pChangedSpan)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).ReplaceLines(iStartLine, iStartIndex, iEndLine, iEndIndex, pszText, iNewLen, pChangedSpan);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Flagged replace. dwFlags and all span arguments go to the buffer
                        /// unchanged.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.ReplaceLinesEx(uint dwFlags, int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, System.IntPtr pszText, int iNewLen, TextSpan[] pChangedSpan)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).ReplaceLinesEx(dwFlags, iStartLine, iStartIndex, iEndLine, iEndIndex, pszText, iNewLen, pChangedSpan);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved IVsTextLines slots start here, each forwarded to the same-named
                        /// member of the inner object.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved1()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved1();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved10()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved10();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved2()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved2();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved3()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved3();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved4()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved4();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved5()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved5();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved6()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved6();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved7()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved7();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved8()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved8();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.Reserved9()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).Reserved9();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Language service GUID through IVsTextLines. Setting it here changes the
                        /// same buffer the other interfaces read.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.SetLanguageServiceID(ref Guid guidLangService)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).SetLanguageServiceID(ref guidLangService);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Read-only flags set through IVsTextLines, stored in the shared inner
                        /// buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.SetStateFlags(uint dwReadOnlyFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).SetStateFlags(dwReadOnlyFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Takes the cookie returned by AdviseTextLinesEvents. The sink list lives
                        /// in the inner buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.UnadviseTextLinesEvents(uint dwCookie)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).UnadviseTextLinesEvents(dwCookie);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Unlock through IVsTextLines, balancing a LockBuffer made through any
                        /// interface here.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.UnlockBuffer()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).UnlockBuffer();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Flagged unlock through IVsTextLines.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextLines.UnlockBufferEx(uint dwFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextLines) m_vsTextBuffer).UnlockBufferEx(dwFlags);                           
                        }
                        
                        
                        
          /// <summary>
          /// Only the inner buffer is disposed. The package and hierarchy references kept by this
          /// object are left as they are.
          /// </summary>
          void System.IDisposable.Dispose()
                        {
                                ((System.IDisposable) m_vsTextBuffer).Dispose();

                        }

                        
                                 
                                
                        /// <summary>
                        /// Every command goes straight to the buffer's command target. This wrapper
                        /// handles none itself, including those from the package's menus.
                        /// </summary>
                        int Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget.Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
                        {
                        return ((Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget) m_vsTextBuffer).Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The buffer fills the cCmds entries of prgCmds with each command's
                        /// status. The wrapper adds nothing.
                        /// </summary>
                        int Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget.QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
                        {
                        return ((Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget) m_vsTextBuffer).QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Class id through IPersist. It is the buffer's id, not one for this
                        /// wrapper.
                        /// </summary>
                        int Microsoft.VisualStudio.OLE.Interop.IPersist.GetClassID(out Guid pClassID)
                        {
                        return ((Microsoft.VisualStudio.OLE.Interop.IPersist) m_vsTextBuffer).GetClassID(out pClassID);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// IPersistStream carries its own GetClassID. It is forwarded to the same
                        /// buffer and gives the same answer.
                        /// </summary>
                        int Microsoft.VisualStudio.OLE.Interop.IPersistStream.GetClassID(out Guid pClassID)
                        {
                        return ((Microsoft.VisualStudio.OLE.Interop.IPersistStream) m_vsTextBuffer).GetClassID(out pClassID);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// These IPersistStream members return void in the managed declaration. A
                        /// failure from the buffer shows up as an exception thrown from the call,
                        /// not as a return code.
                        /// </summary>
                        void Microsoft.VisualStudio.OLE.Interop.IPersistStream.GetSizeMax(ULARGE_INTEGER[] pcbSize)
                        {
                        ((Microsoft.VisualStudio.OLE.Interop.IPersistStream) m_vsTextBuffer).GetSizeMax(pcbSize);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Stream dirty state comes from the buffer. It reflects the same edits
                        /// that IsDocDataDirty and IPersistFileFormat.IsDirty report.
                        /// </summary>
                        int Microsoft.VisualStudio.OLE.Interop.IPersistStream.IsDirty()
                        {
                        return ((Microsoft.VisualStudio.OLE.Interop.IPersistStream) m_vsTextBuffer).IsDirty();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Loads the buffer from the given stream. The stream is read by the inner
                        /// object.
                        /// </summary>
                        void Microsoft.VisualStudio.OLE.Interop.IPersistStream.Load(IStream pstm)
                        {
                        ((Microsoft.VisualStudio.OLE.Interop.IPersistStream) m_vsTextBuffer).Load(pstm);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Saves to the given stream. fClearDirty tells the buffer whether to reset
                        /// its dirty state afterwards.
                        /// </summary>
                        void Microsoft.VisualStudio.OLE.Interop.IPersistStream.Save(IStream pstm, int fClearDirty)
                        {
                        ((Microsoft.VisualStudio.OLE.Interop.IPersistStream) m_vsTextBuffer).Save(pstm, fClearDirty);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Compound actions group edits into one undo unit. Open, Close and Abort
                        /// all go to the same buffer, so they must still be balanced.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction.AbortCompoundAction()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction) m_vsTextBuffer).AbortCompoundAction();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Ends a compound action opened with OpenCompoundAction.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction.CloseCompoundAction()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction) m_vsTextBuffer).CloseCompoundAction();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Flushes pending edit actions in the buffer's current compound action.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction.FlushEditActions()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction) m_vsTextBuffer).FlushEditActions();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Opens a compound action with the given description. It must be closed or
                        /// aborted through this or any other path to the same buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction.OpenCompoundAction(string pszDescription)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsCompoundAction) m_vsTextBuffer).OpenCompoundAction(pszDescription);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Document-data members from here to SetUntitledDocPath let the shell
                        /// treat the buffer as the document's data. Close is forwarded without
                        /// touching this wrapper's fields.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.Close()
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).Close();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The editor type GUID is the buffer's answer.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.GetGuidEditorType(out Guid pClassID)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).GetGuidEditorType(out pClassID);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Dirty state as the shell sees it, read from the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.IsDocDataDirty(out int pfDirty)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).IsDocDataDirty(out pfDirty);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Whether the document can be reloaded, as decided by the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.IsDocDataReloadable(out int pfReloadable)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).IsDocDataReloadable(out pfReloadable);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Loads the document named by pszMkDocument into the buffer. MkDocument
                        /// later reads that name back through GetCurFile.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.LoadDocData(string pszMkDocument)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).LoadDocData(pszMkDocument);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Registration details go to the buffer. The hierarchy passed here is not
                        /// stored in m_projHierarchy.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.OnRegisterDocData(uint docCookie, IVsHierarchy pHierNew, uint itemidNew)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).OnRegisterDocData(docCookie, pHierNew, itemidNew);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reload with flags, forwarded to the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.ReloadDocData(uint grfFlags)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).ReloadDocData(grfFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// A rename updates the buffer's document name. m_projHierarchy keeps the
                        /// hierarchy from construction.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.RenameDocData(uint grfAttribs, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).RenameDocData(grfAttribs, pHierNew, itemidNew, pszMkDocumentNew);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Saving is done by the buffer. It reports the new name and whether the
                        /// user cancelled through the out values.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.SaveDocData(VSSAVEFLAGS dwSave, out string pbstrMkDocumentNew, out int pfSaveCanceled)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).SaveDocData(dwSave, out pbstrMkDocumentNew, out pfSaveCanceled);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Sets the path for an untitled document on the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData.SetUntitledDocPath(string pszDocDataPath)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IVsPersistDocData) m_vsTextBuffer).SetUntitledDocPath(pszDocDataPath);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Searches a span for text with the given flags. The match line and column
                        /// come from the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextFind.Find(string pszText, int iStartLine, int iStartIndex, int iEndLine, int iEndIndex, int iFlags, out int piLine, out int piCol)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextFind) m_vsTextBuffer).Find(pszText, iStartLine, iStartIndex, iEndLine, iEndIndex, iFlags, out piLine, out piCol);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// From here to UnlockBufferEx, each IVsTextStream member casts the inner
                        /// object to IVsTextStream and forwards. This one returns a cookie for
                        /// UnadviseTextStreamEvents.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.AdviseTextStreamEvents(IVsTextStreamEvents pSink, out uint pdwCookie)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).AdviseTextStreamEvents(pSink, out pdwCookie);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Stream form of CanReplaceLines. The position and lengths are character
                        /// counts, and the buffer decides.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.CanReplaceStream(int iPos, int iOldLen, int iNewLen)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).CanReplaceStream(iPos, iOldLen, iNewLen);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Edit point at a stream position rather than at a line and index.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.CreateEditPoint(int iPosition, out object ppEditPoint)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).CreateEditPoint(iPosition, out ppEditPoint);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Creates a stream marker over iLength characters from iPos. It is
                        /// returned in ppMarker[0].
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.CreateStreamMarker(int iMarkerType, int iPos, int iLength, IVsTextMarkerClient pClient, IVsTextStreamMarker[] ppMarker)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).CreateStreamMarker(iMarkerType, iPos, iLength, pClient, ppMarker);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Text point at a stream position, created by the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.CreateTextPoint(int iPosition, out object ppTextPoint)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).CreateTextPoint(iPosition, out ppTextPoint);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Enumerates stream markers in a position range.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.EnumMarkers(int iPos, int iLen, int iMarkerType, uint dwFlags, out IVsEnumStreamMarkers ppEnum)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).EnumMarkers(iPos, iLen, iMarkerType, dwFlags, out ppEnum);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Finds a marker by stream position with the given flags.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.FindMarkerByPosition(int iMarkerType, int iStartingPos, uint dwFlags, out IVsTextStreamMarker ppMarker)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).FindMarkerByPosition(iMarkerType, iStartingPos, dwFlags, out ppMarker);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// IVsTextStream also redeclares the IVsTextBuffer members. These casts end
                        /// on the same object as the IVsTextBuffer and IVsTextLines versions.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetLanguageServiceID(out Guid pguidLangService)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetLanguageServiceID(out pguidLangService);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Last line and index through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetLastLineIndex(out int piLine, out int piIndex)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetLastLineIndex(out piLine, out piIndex);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line length through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetLengthOfLine(int iLine, out int piLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetLengthOfLine(iLine, out piLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line count through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetLineCount(out int piLineCount)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetLineCount(out piLineCount);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Position-to-line conversion through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetLineIndexOfPosition(int iPosition, out int piLine, out int piColumn)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetLineIndexOfPosition(iPosition, out piLine, out piColumn);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line-to-position conversion through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetPositionOfLine(int iLine, out int piPosition)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetPositionOfLine(iLine, out piPosition);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Line-and-index to position through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetPositionOfLineIndex(int iLine, int iIndex, out int piPosition)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetPositionOfLineIndex(iLine, iIndex, out piPosition);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Buffer size through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetSize(out int piLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetSize(out piLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Read-only flags through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetStateFlags(out uint pdwReadOnlyFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetStateFlags(out pdwReadOnlyFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Copies iLength characters from iPos into memory at pszDest. The caller
                        /// provides that memory.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetStream(int iPos, int iLength, System.IntPtr pszDest)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetStream(iPos, iLength, pszDest);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Undo manager through IVsTextStream, the same manager as on the other
                        /// paths.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.GetUndoManager(out IOleUndoManager ppUndoManager)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).GetUndoManager(out ppUndoManager);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Content initialization through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.InitializeContent(string pszText, int iLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).InitializeContent(pszText, iLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Lock through IVsTextStream, counted by the shared buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.LockBuffer()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).LockBuffer();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Flagged lock through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.LockBufferEx(uint dwFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).LockBufferEx(dwFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reload through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reload(int fUndoable)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reload(fUndoable);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reloads iOldLen characters at iPos with iNewLen characters from pszText.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.ReloadStream(int iPos, int iOldLen, System.IntPtr pszText, int iNewLen)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).ReloadStream(iPos, iOldLen, pszText, iNewLen);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Replaces iOldLen characters at iPos with iNewLen characters read from
                        /// the caller's pointer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.ReplaceStream(int iPos, int iOldLen, System.IntPtr pszText, int iNewLen)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).ReplaceStream(iPos, iOldLen, pszText, iNewLen);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Flagged stream replace. piActualLen receives the length the buffer
                        /// actually inserted.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.ReplaceStreamEx(uint dwFlags, int iPos, int iOldLen, System.IntPtr pszText, int iNewLen, out int piActualLen)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).ReplaceStreamEx(dwFlags, iPos, iOldLen, pszText, iNewLen, out piActualLen);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved IVsTextStream slots start here, each forwarded to the inner
                        /// object.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved1()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved1();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved10()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved10();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved2()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved2();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved3()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved3();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved4()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved4();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved5()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved5();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved6()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved6();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved7()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved7();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved8()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved8();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reserved slot, forwarded unchanged to the inner IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.Reserved9()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).Reserved9();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Language service GUID set through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.SetLanguageServiceID(ref Guid guidLangService)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).SetLanguageServiceID(ref guidLangService);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Read-only flags set through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.SetStateFlags(uint dwReadOnlyFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).SetStateFlags(dwReadOnlyFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Removes a sink registered with AdviseTextStreamEvents, using its cookie.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.UnadviseTextStreamEvents(uint dwCookie)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).UnadviseTextStreamEvents(dwCookie);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Unlock through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.UnlockBuffer()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).UnlockBuffer();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Flagged unlock through IVsTextStream.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextStream.UnlockBufferEx(uint dwFlags)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextStream) m_vsTextBuffer).UnlockBufferEx(dwFlags);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Ends a scan begun with OpenScan. The scan state is held by the buffer.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextScanner.CloseScan()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextScanner) m_vsTextBuffer).CloseScan();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Starts a scan. Read calls after it return text pieces until the buffer
                        /// signals the end, then CloseScan should follow.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextScanner.OpenScan()
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextScanner) m_vsTextBuffer).OpenScan();                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Returns the next piece of text and its length from the open scan.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsTextScanner.Read(out string ppszText, out int piLength)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsTextScanner) m_vsTextBuffer).Read(out ppszText, out piLength);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Reads a keyed property stored on the buffer. The key GUID is passed by
                        /// reference unchanged.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsUserData.GetData(ref Guid riidKey, out object pvtData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsUserData) m_vsTextBuffer).GetData(ref riidKey, out pvtData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Stores a keyed property on the buffer. GetData through any path then
                        /// sees it.
                        /// </summary>
                        int Microsoft.VisualStudio.TextManager.Interop.IVsUserData.SetData(ref Guid riidKey, object vtData)
                        {
                        return ((Microsoft.VisualStudio.TextManager.Interop.IVsUserData) m_vsTextBuffer).SetData(ref riidKey, vtData);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Connection point members return void in the managed declaration, so a
                        /// failure is raised as an exception. The enumerator lists the buffer's
                        /// connection points.
                        /// </summary>
                        void Microsoft.VisualStudio.OLE.Interop.IConnectionPointContainer.EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
                        {
                        ((Microsoft.VisualStudio.OLE.Interop.IConnectionPointContainer) m_vsTextBuffer).EnumConnectionPoints(out ppEnum);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Looks up a connection point by interface id. Sinks advised through it
                        /// attach to the inner buffer, not to this wrapper.
                        /// </summary>
                        void Microsoft.VisualStudio.OLE.Interop.IConnectionPointContainer.FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
                        {
                        ((Microsoft.VisualStudio.OLE.Interop.IConnectionPointContainer) m_vsTextBuffer).FindConnectionPoint(ref riid, out ppCP);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// The site is stored on the buffer, so GetSite returns what SetSite gave
                        /// the buffer. These members also return void, and failures become
                        /// exceptions.
                        /// </summary>
                        void Microsoft.VisualStudio.OLE.Interop.IObjectWithSite.GetSite(ref Guid riid, out IntPtr ppvSite)
                        {
                        ((Microsoft.VisualStudio.OLE.Interop.IObjectWithSite) m_vsTextBuffer).GetSite(ref riid, out ppvSite);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Sites the inner buffer. This wrapper keeps no site of its own.
                        /// </summary>
                        void Microsoft.VisualStudio.OLE.Interop.IObjectWithSite.SetSite(object pUnkSite)
                        {
                        ((Microsoft.VisualStudio.OLE.Interop.IObjectWithSite) m_vsTextBuffer).SetSite(pUnkSite);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// File-format members from here to SaveCompleted go to the buffer's
                        /// IPersistFileFormat. The class id is the buffer's.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.GetClassID(out Guid pClassID)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).GetClassID(out pClassID);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// This is the member MkDocument calls internally. It returns the buffer's
                        /// current file name and format index.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.GetCurFile(out string ppszFilename, out uint pnFormatIndex)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).GetCurFile(out ppszFilename, out pnFormatIndex);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Returns the buffer's list of file formats for save dialogs.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.GetFormatList(out string ppszFormatList)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).GetFormatList(out ppszFormatList);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Initializes a new, empty document in the given format.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.InitNew(uint nFormatIndex)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).InitNew(nFormatIndex);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Dirty state through IPersistFileFormat, from the same buffer as the
                        /// other dirty queries.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.IsDirty(out int pfIsDirty)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).IsDirty(out pfIsDirty);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Loads a file by name, with the given mode and read-only flag.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.Load(string pszFilename, uint grfMode, int fReadOnly)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).Load(pszFilename, grfMode, fReadOnly);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Saves to a file. fRemember tells the buffer whether this becomes its
                        /// current file name.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.Save(string pszFilename, int fRemember, uint nFormatIndex)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).Save(pszFilename, fRemember, nFormatIndex);                           
                        }
                                
                        
                                 
                                
                        /// <summary>
                        /// Tells the buffer a save has completed for the given file name.
                        /// </summary>
                        int Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat.SaveCompleted(string pszFilename)
                        {
                        return ((Microsoft.VisualStudio.Shell.Interop.IPersistFileFormat) m_vsTextBuffer).SaveCompleted(pszFilename);                           
                        }                                              
		
	}
}
