using Microsoft.SystemCenter.Orchestrator.Integration;

namespace Evmeto.IntegrationPack.Oracle.Extensions
{

    /// <summary>
    /// Defines filter relation extension methods.
    /// </summary>
    public static class FilterRelationsExtensions
    {
        /// <summary>
        /// Verifies if the relation should add escape character.
        /// </summary>
        public static bool IsEscapeCharRequired(this Relation relation)
        {
            // True for the pattern-match relations, whose operands need an escape character so
            // wildcard characters in the value are matched literally.
            switch (relation)
            {
                case Relation.EndsWith:
                case Relation.Contains:
                case Relation.StartsWith:
                case Relation.DoesNotContain:
                    return true;
                default: return false;
            }
        }
    }
}
