/*
 * Adapts a list of OracleMLSMethod objects to the language service's Methods contract, so method
 * names, descriptions, types and parameter details are served by index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Package;

namespace Oracle.VsDevTools
{
    public class OracleMLSMethods : Methods
    {
        #region Member Variables
        /// <summary>
        /// The caller's list is kept as given. Later changes to it show through every getter.
        /// </summary>
        IList<OracleMLSMethod> m_lstMethods;
        #endregion

        #region Constructors
        public OracleMLSMethods(IList<OracleMLSMethod> methods)
        {
            this.m_lstMethods = methods;
        }
        #endregion

        #region Methods
        public override int GetCount()
        {
            return m_lstMethods.Count;
        }

        /// <summary>
        /// Indexes go straight to the list, so an index outside 0 to GetCount() - 1 throws instead
        /// of returning an empty value.
        /// </summary>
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
            // A null Parameters list is reported as zero parameters. GetParameterInfo does no such
            // check, so it throws when Parameters is null.
            if (this.m_lstMethods[index].Parameters != null)
                return this.m_lstMethods[index].Parameters.Count;

            return 0;
        }

        public override void GetParameterInfo(int index, int paramIndex, out string name, out string display, out string description)
        {
            OracleMLSMethodParameter parameter = m_lstMethods[index].Parameters[paramIndex];
            name = parameter.Name;
            display = parameter.Display;
            description = parameter.Description;
        }
        #endregion
    }
}
