using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Singleton class used to store all user selected settings
    /// </summary>
    class OracleScComparisonOptions : ICloneable
    {
        /// <summary>
        /// Holds the entity state tree built from the Model structure. It describes which objects
        /// take part in comparison.
        /// </summary>
        protected OracleScObjectEntityState m_vObjectModelState;
        public OracleScObjectEntityState ObjectModelState
        {
            get
            {
                return m_vObjectModelState;
            }
        }

        /// <summary>
        /// Static member variable used to hold the current options selected by the user from the settings page
        /// Must be cloned whenever used since we don't want modification by our algorithms
        /// </summary>
        protected static OracleScComparisonOptions s_vCurrentOptions;

        /// <summary>
        /// Callers should clone this before changing it. The setter replaces the shared instance
        /// for everyone.
        /// </summary>
        public static OracleScComparisonOptions CurrentOptions
        {
            set
            {
                s_vCurrentOptions = value;
            }

            get
            {
                return s_vCurrentOptions;
            }
        }

        /// <summary>
        /// Singleton instance used to store all valid comparison settings
        /// </summary>
        public static readonly OracleScComparisonOptions s_vInstance;

        static OracleScComparisonOptions()
        {
            s_vInstance = new OracleScComparisonOptions();
            // The current options begin as a copy, so later edits never touch s_vInstance.
            s_vCurrentOptions = ( OracleScComparisonOptions )s_vInstance.Clone();
        }

        public OracleScComparisonOptions()
        {
            OracleScObjectModelStructure structure = OracleScObjectModelStructure.s_vInstance;
            m_vObjectModelState = OracleScObjectEntityState.BuildStateFromStructure( structure.ObjectsStructure[ OracleScObjectType.Model ] );
        }

        protected OracleScComparisonOptions( OracleScComparisonOptions options )
        {
            // A deep copy of the state, through its Clone, so a clone can be changed
            // independently.
            m_vObjectModelState = ( OracleScObjectEntityState )options.ObjectModelState.Clone();
        }

        public object Clone()
        {
            return new OracleScComparisonOptions( this );
        }
    }
}
