using System;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Abstract class that represents operations that are capable
    /// of comparing two objects.
    /// </summary>
    internal abstract class OracleScObjectComparer
    {
        #region Constructors

        /// <summary>
        /// The base comparer holds no state; subclasses supply the comparison logic.
        /// </summary>
        public OracleScObjectComparer()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Compares two objects and finds out whether they match or not
        /// and if not what are the differences between them.
        /// </summary>
        /// <param name="leftOperand">Source object to be compared.</param>
        /// <param name="rightOperand">Target object to be compared.</param>
        /// <param name="state">Object state in the left model.</param>
        /// <returns>An object containing the comparison result.</returns>
        public abstract OracleScObjectDifference CompareObjects(
            IOracleScObject leftOperand,
            IOracleScObject rightOperand,
            OracleScObjectEntityState state);

        #endregion
    }
}
