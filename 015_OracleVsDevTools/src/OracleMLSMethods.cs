/*
 * Presents a list of OracleMLSMethod entries through the language service's Methods class. Method
 * tips read names, descriptions, types and parameters by index straight from the list passed to
 * the constructor. Indexes come from the caller and are not checked here.
 */
using System.Collections.Generic;
using System;
using Microsoft.VisualStudio.Package;

namespace Oracle.VsDevTools
{
    public class OracleMLSMethods : Methods
    {
        /// <summary>
        /// The list given to the constructor is the one that is read; it is not copied.
        /// </summary>
        private IList<OracleMLSMethod> m_lstMethods;

        public OracleMLSMethods(IList<OracleMLSMethod> methods)
        {
            m_lstMethods = methods;
        }

        public override int GetCount()
        {
            return m_lstMethods.Count;
        }

        public override string GetName(int index)
        {
            return m_lstMethods[index].Name;
        }

        public override string GetDescription(int index)
        {
            return m_lstMethods[index].Description;
        }

        public override string GetType(int index)
        {
            return m_lstMethods[index].Type;
        }

        public override int GetParameterCount(int index)
        {
            // A null Parameters list counts as zero parameters. GetParameterInfo has no such
            // check, so it should be called only when paramIndex is below GetParameterCount.
            if (m_lstMethods[index].Parameters != null)
                return m_lstMethods[index].Parameters.Count;
            else
                return 0;
        }

        public override void GetParameterInfo(int index, int paramIndex, out string name, out string display, out string description)
        {
            OracleMLSMethodParameter param = m_lstMethods[index].Parameters[paramIndex];
            name = param.Name;
            display = param.Display;
            description = param.Description;
        }
    }
}
