using System;

namespace Oracle.VsDevTools.DDEX2
{
    //Class: OracleFilterConditionStringRepresentationAttribute
    //Description: OracleFilterConditionStringRepresentationAttribute
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class OracleFilterConditionStringRepresentationAttribute : Attribute
    {
        // This field holds the string representation. It is initialized 
        // by the constructor.
        private string m_vStringRepresentation;

        /// <summary>
        /// Read only after construction; the text is fixed when the attribute is applied to a
        /// field.
        /// </summary>
        internal string StringRepresentation { get { return m_vStringRepresentation; } }
        
        // Create the custom attribute:
        internal OracleFilterConditionStringRepresentationAttribute(string stringRepresentation)
        {
            // Stored as given, with no null or empty check.
            m_vStringRepresentation = stringRepresentation;
        }
    }

}
