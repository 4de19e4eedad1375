using System;
using System.Collections;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Carries refresh options. Force is a plain mutable field.
	/// </summary>
	public class OracleUILDocDataRefreshArgs
	{
	    public bool Force;
	}

	public class OracleUILDocDataSaveArgs 
	{
        /// <summary>
        /// Readonly, so the save type cannot change while handlers run.
        /// </summary>
        public readonly OracleUILDocDataSaveType SaveType;
        public OracleUILDocDataSaveArgs(OracleUILDocDataSaveType saveType) {
            this.SaveType=saveType;
        }
	}

    /// <summary>Base class for DocData EventArgs providing constructor and fields.</summary>
    public class OracleUILDocDataEventArgs : EventArgs
    {
        /// <summary>the docdata involved in this event</summary>
        public readonly OracleUILDocDataBase DocData;

        /// <summary>Constructor</summary>
        /// <param name="docData">the docdata involved in this event</param>
        public OracleUILDocDataEventArgs(OracleUILDocDataBase docData) {
            // The check is debug-only. In release builds a null docData is stored as is.
            OracleSVCDbg.Assert(docData!=null, "docData cannot be null.");
            DocData = docData;
        }
    }
    
    /// <summary>EventArgs for the PropsChanged event declared on OracleUILDocDataBase.</summary>
    public class OracleUILDocDataPropsChangedEventArgs : OracleUILDocDataEventArgs {
        public readonly IDictionary PropsChanged;

        /// <summary>Constructor</summary>
        /// <param name="docData">see base.</param>
        /// <param name="propsChanged">the properties that changed.</param>
        public OracleUILDocDataPropsChangedEventArgs(OracleUILDocDataBase docData, IDictionary propsChanged) : base(docData) {
            PropsChanged = propsChanged;
        }
    }

    /// <summary>EventArgs for the BeforeSave/AfterSave event.</summary>
    public class OracleUILDocDataSaveEventArgs : OracleUILDocDataEventArgs {
        public readonly OracleUILDocDataSaveArgs SaveArgs;

        private ArrayList m_errors;
        /// <summary>Doc data errors: see Errors.</summary>
        public readonly ICollection Errors;
        /// <summary>Cancel save.</summary>
        public bool Cancel;

        /// <summary>Constructor</summary>
        /// <param name="docData">see base.</param>
        /// <param name="saveArgs">see SaveArgs</param>
        public OracleUILDocDataSaveEventArgs(OracleUILDocDataBase docData, OracleUILDocDataSaveArgs saveArgs) : base(docData){
            OracleSVCDbg.Assert(saveArgs!=null, "saveArgs cannot be null");

            SaveArgs = saveArgs;

            // Add support for counting errors.
            m_errors = new ArrayList();
            // Errors is a read-only view over m_errors, so it reflects every later OnError call
            // while callers cannot modify it.
            Errors = ArrayList.ReadOnly(m_errors);
        }

        /// <summary>Returns the last error</summary>
        public OracleUILDocDataError LastError {
            get{
                if (0==m_errors.Count) 
                    return null;

                // Null if no errors have been recorded. Otherwise the most recently added error.
                return (OracleUILDocDataError)m_errors[m_errors.Count-1];
            }
        }

        /// <summary>Returns the last fatal error</summary>
        public OracleUILDocDataError LastFatalError 
        {
            get 
            {
                // Using linear search on the assumption that it's the last error but may not
                // be because an invalid value may be added to a proptery and not validated.

                OracleUILDocDataError last = null;

                // Scans from newest to oldest and returns the latest error whose Continue flag is
                // false, or null if there is none.
                for (int i = m_errors.Count-1; i >= 0; i--) 
                {
                    if ( ! ((OracleUILDocDataError)m_errors[i]).Continue )
                    {
                        last = m_errors[i] as OracleUILDocDataError;
                        break;
                    }
                }
                return last;
            }
        }

        /// <summary>Manage errors</summary>
        /// <param name="error">an error</param>
        public void OnError(OracleUILDocDataError error) {
            // Errors are kept in arrival order. A null error is not rejected here, and it would
            // make the casts in LastError and LastFatalError fail.
            m_errors.Add(error);
        }
    }

    /// <summary>EventArgs for the BeforeRefresh/AfterRefresh event.</summary>
    public class OracleUILDocDataRefreshEventArgs : OracleUILDocDataEventArgs {
        public readonly OracleUILDocDataRefreshArgs RefreshArgs;
        private ArrayList m_errors;

        public readonly ICollection Errors;

        /// <summary>Cancel refresh.</summary>
        public bool Cancel;

        /// <summary>Constructor</summary>
        /// <param name="docData">see base.</param>
        /// <param name="refreshArgs">see RefreshArgs</param>
        public OracleUILDocDataRefreshEventArgs(OracleUILDocDataBase docData, OracleUILDocDataRefreshArgs refreshArgs) : base(docData){
            OracleSVCDbg.Assert(refreshArgs!=null, "refreshArgs cannot be null");
            RefreshArgs = refreshArgs;
            // Add support for counting errors.
            m_errors = new ArrayList();
            Errors = ArrayList.ReadOnly(m_errors);
        }

        /// <summary>Returns the last error</summary>
        public OracleUILDocDataError LastError {
            get{
                if (0==m_errors.Count) 
                    return null;

                return (OracleUILDocDataError)m_errors[m_errors.Count-1];
            }
        }

        /// <summary>Indicates if a fatal error condition was returned or not</summary>
        public bool WasFatalError 
        {
            get {
                // An error counts as fatal if either CanContinue or Continue is false. This is
                // stricter than LastFatalError on the save arguments, which checks only Continue.
                foreach ( OracleUILDocDataError error in m_errors ) 
                    if ( !error.CanContinue || !error.Continue ) 
                    {
                        // if it's a fatal error, we found it.  Quit and return.
                        return (true);
                    }

                return (false);
            }
        }

        /// <summary>Manage errors</summary>
        /// <param name="error">an error</param>
        public void OnError(OracleUILDocDataError error) {
            OracleSVCDbg.Assert(error != null, "error cannot be null");
            // Always insert an error.
            m_errors.Insert(m_errors.Count, error);
        }
	}	

}
