namespace Oracle.VsDevTools
{
	using System;
	using ShellConstants = Microsoft.VisualStudio.Shell.Interop.Constants;

	/// <summary>
	/// Describes one error raised while working on a DocData: its id, display text, optional
	/// continue choice and cause. Every field but Continue is fixed at construction; Continue is
	/// left writable so the handler can record the user's choice.
	/// </summary>
	public class OracleUILDocDataError
	{
		/// <summary>
		/// IdUnexpected is for unexpected errors.
		/// </summary>
		public const int IdUnexpected = 0;

		/// <summary>
		/// IdlGenericError is for regular errors..
		/// </summary>
		public const int IdGenericError = 1;

		/// <summary>
		/// IdConnectionError is for error connecting to physical connection (from connection mgr).
		/// </summary>
		public const int IdConnectionError = 2;

		/// <summary>
		/// Subclasses number their own ids from IdLast, so a new base id must be added before this
		/// line and IdLast moved to it, or subclass ids will overlap it.
		/// </summary>
		public const int IdLast = IdConnectionError;	// this should always be the end.

		/// <summary>
		/// DocData where this error occurred.
		/// </summary>
		public readonly OracleUILDocDataBase DocData;

		/// <summary>
		/// Id of this error.
		/// </summary>
		public readonly int Id;

		/// <summary>
		/// Text for this error to display.
		/// </summary>
		public readonly string Text;

		/// <summary>
		/// True if this error can continue.
		/// </summary>
		public readonly bool CanContinue;

		/// <summary>
		/// Text description for continue.
		/// </summary>
		public readonly string ContinueText;

		/// <summary>
		/// True if keep going.
		/// </summary>
		public bool Continue;

		/// <summary>
		/// Exception for this error.
		/// </summary>
		public readonly Exception Exception;

		/// <summary>
		/// True if this error has already been shown (or doesn't want to be shown).
		/// </summary>
		public readonly bool Silent;

		/// <summary>
		/// Constructs an error with the given data.
		/// </summary>
		/// <param name="docData">DocData where this error occurred.</param>
		/// <param name="id">Error Id.</param>
		/// <param name="text">Error text.</param>
		/// <param name="continueText">Continue text.</param>
		/// <param name="canContinue">True to show a continue button.</param>
		/// <param name="ex">The Exception that caused this error.</param>
		/// <param name="silent">True if already shown this error.</param>
		public OracleUILDocDataError(OracleUILDocDataBase docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent)
		{
			// validate args.
			OracleSVCDbg.Assert(docData != null, "docData cannot be null");
			OracleSVCDbg.Assert(text != null, "text cannot be null");
			// A continue button needs a label, so continueText may be null only when canContinue
			// is false.
			OracleSVCDbg.Assert(canContinue == false || continueText != null, "continueText cannot be null if continue is true");

			DocData = docData;
			Id = id;
			Text = text;
			ContinueText = continueText;
			CanContinue = canContinue;
			Exception = ex;
			Silent = silent;
		}

	}


	/// <summary>
	/// Class to store the error information for Table View Datadoc errors.
	/// </summary>
	public class OracleUILTabViewDataDocDataError : OracleUILDocDataError
	{
		/// <summary>
		/// The first subclass id reuses IdLast, so IdNoLongerExists has the same value as
		/// IdConnectionError (2); code that switches on Id must also check the error type to tell
		/// them apart.
		/// </summary>
		public const int IdNoLongerExists = IdLast;
		public const int IdInvalidType = IdNoLongerExists + 1;
		public const int IdReturningClauseFailed = IdInvalidType + 1;

		public OracleUILTabViewDataDocDataError(OracleUILTableViewDataDocData docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent)
			: base(docData, id, text, continueText, canContinue, ex, silent)
		{
		}

	}


	/// <summary>
	/// Summary description for OracleUILCodeDocData.
	/// </summary>
	public class OracleUILCodeDocData : OracleUILDocDataBase
	{
		internal const string PkgBodyTypeId = "Package Body";
		internal const string PkgTypeId = "Package";
		internal const string SProcTypeId = "Procedure";
		internal const string FuncTypeId = "Function";
		internal const string TrigTypeId = "Trigger";
		internal const string BlockTypeId = "Block";
		internal const string ObjTypeTypeId = "Object Type";
		internal const string ObjTypeBodyTypeId = "Object Type Body";
		internal const string CollTypeTypeId = "Collection Type";
		internal const string PackageMethodTypeId = "Package Method";

		/// <summary>
		/// Starts empty rather than null, so readers get a string before any text is loaded.
		/// </summary>
		private string m_textData = string.Empty;
		private bool m_readOnly = false;
		public bool m_bMarkDirtyOnCreate = false;

		/// <summary>
		/// Constructs a OracleUILCodeDocData
		/// </summary>
		public OracleUILCodeDocData(OracleUILConnCtx connCtx)
			:
			base(connCtx)
		{
		}

		/// <summary>
		/// Passes a null connection context to the base constructor.
		/// </summary>
		public OracleUILCodeDocData()
			:
			this(null)
		{
		}

		/// <summary>
		/// Each call creates a new editor-side document wrapping this instance.
		/// </summary>
		public override OracleVSGDocDataBase CreateVSGDocData()
		{
			return new OracleVSGCodeDocData(this);
		}

		/// <summary>
		/// Code data.
		/// </summary>
		public string TextData
		{
			get
			{
				return m_textData;
			}

			set
			{
				m_textData = value;
			}
		}

		/// <summary>
		/// Indicates whether the object definition is read-only or not.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return m_readOnly;
			}

			set
			{
				// Comparing with true stores the same value that was passed in.
				m_readOnly = (value == true);
			}
		}

		/// <summary>
		/// Indicates whether the file should be marked dirty when created in the editor.
		/// </summary>
		public bool MarkDirtyOnCreate
		{
			get
			{
				return m_bMarkDirtyOnCreate;
			}

			set
			{
				m_bMarkDirtyOnCreate = value;
			}
		}

		/// <summary>
		/// Is the CodeDocData dirty?
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				// Dirty state lives only on the editor-side document, so reading or setting this
				// before VSGDocData exists has nothing to act on.
				return VSGDocData.IsDirty;
			}
			set
			{
				VSGDocData.IsDirty = value;
			}
		}
	}
}
