namespace Oracle.VsDevTools
{
    using System;
    /// <summary>
    /// Enumeration for SQLPlus Tool Bar Error
    /// </summary>
    public enum OracleSVCSqlplusErrors
    {
        /// <summary>
        /// Indicates that there is no known error.
        /// </summary>
        ERROR_NONE = 0,

        /// <summary>
        /// Indicates that either the ocixx.dll or the orannxx.dll cannot be loaded.
        /// </summary>
        ERROR_UNABLE_TO_LOAD_OCI_DLL,

        /// <summary>
        /// Indicates that the isqlplus dll cannot be loaded.
        /// </summary>
        ERROR_UNABLE_TO_LOAD_ISQLPLUS_DLL,

        /// <summary>
        /// The value is pinned to the top of the 16-bit range, so it stays clear of the small
        /// sequential codes above it however many are added.
        /// </summary>
        GENERIC_ERROR = UInt16.MaxValue,
    }
    
    public enum OracleUILAccessModifier
    {
        Public,
        Private,
        Protected,
        Internal,
    }
}
