using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A class to represent database function's argument.
    /// </summary>
    internal class OracleScFunctionArgument : OracleScCodeObjectArgument
    {
        /// <summary>
        /// Instance property.
        /// Object type.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.FunctionArgument; }
        }

        /// <summary>
        /// Instance method.
        /// Constructor.
        /// </summary>
        public OracleScFunctionArgument()
            : base()
        {
        }

        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            // Hands the call back to the populator so it can use its overload for this argument
            // type.
            populator.PopulateObjectData(this);
        }
    }
}
