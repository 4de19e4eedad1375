/*
 * Deployment enums and two delegates. DPYACT and DPYSEC use OracleEnumTypeConverter, so
 * TypeConverter-aware UI converts their values through it, and each member carries an
 * OracleDisplayName key string.
 */
using System.ComponentModel;

using Oracle.VsDevTools.DDEX2;


namespace Oracle.VsDevTools {
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum DPYACT
    {
    
        [OracleDisplayName("StrEnmVsProjDpyactBoth")]
        DPYACT_BOTH     = 0,
        
        [OracleDisplayName("StrEnmVsProjDpyactCopyAssembly")]
        DPYACT_COPYASSEMBLY = 1,

        [OracleDisplayName("StrEnmVsProjDpyactGenSQL")]
        DPYACT_GENERATESQL  = 2
    }

    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum DPYSEC
    {
        [OracleDisplayName("StrEnmVsProjDpysecSafe")]
        Safe     = 0,
        [OracleDisplayName("StrEnmVsProjDpysecExternal")]
        External = 1,
        [OracleDisplayName("StrEnmVsProjDpysecUnSafe")]
        Unsafe       = 2
    }

    /// <summary>
    /// Handlers receive the sender and an ImpTblDVFilterChangedEventArgs.
    /// </summary>
    internal delegate void DataViewFilterChangedEventHandler(object sender, ImpTblDVFilterChangedEventArgs e);

    /// <summary>
    /// Takes no arguments, so handlers learn neither the sender nor any result.
    /// </summary>
    public delegate void DeployDoneEventHandler();
}
