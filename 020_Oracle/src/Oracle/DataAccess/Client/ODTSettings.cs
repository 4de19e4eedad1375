using System;
using System.Collections;

namespace Oracle.DataAccess.Client {
    /// <summary>Settings the Oracle Developer Tools hand to the driver.</summary>
    internal static class ODTSettings {
        /// <summary>Told when an entity data model starts to use the driver.</summary>
        internal delegate void EdmInUseEvent(object sender);

        internal static EdmInUseEvent m_edmInUseEvent;

        /// <summary>The schemas the tools show, by name.</summary>
        internal static Hashtable m_schemaFilterHashtable;

        /// <summary>Entity models map long strings and binaries to the 32K VARCHAR2, NVARCHAR2 and RAW of 12c.</summary>
        internal static bool m_bUse32DataTypes;

        /// <summary>Entity models use the types of 12c (identity columns).</summary>
        internal static bool m_bUse12cTypes;
    }
}
