using System;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Exception event request; every reported exception suspends all threads.
    /// </summary>
    internal class JDWPExceptionRequest : JDWPEventRequest
    {
        #region Constructors
        internal JDWPExceptionRequest(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.EXCEPTION, JDWPSuspendPolicy.ALL)
        {
        }
        #endregion

        #region Methods
        // This method is used to add a class filter which restricts reported events to those in which 
        // the reference type of the event's location matches the given pattern. This pattern can be 
        // an exact type name this pattern specifies a set of types which have a class or interface 
        // somewhere in their ancestry which matches a restricted regular expression. A restricted 
        // regular expression is one which should be less than or equal to 256 characters long and 
        // consist of the following characters - 0-9 a-z A-Z . _ $ - '*' (matches 0 or more occcurances of any character) '?' 
        internal void AddClassFilter(String strPattern)
        {
            // Pattern rules are those listed above; this only forwards to the base.
            base.AddClassFilterInternal(strPattern);
        }

        // This method is used to add a class filter which restricts reported exceptions to those 
        // instances whose class is exactly the given referenceType. Subtypes will not cause a match
        // referenceTypeID The type must be a class, not an interface 
        internal void AddClassOnlyFilter(byte[] refTpeID)
        {
            // The ID must be a class type ID in the VM's reference type ID form.
            base.AddClassOnlyFilterInternal(refTpeID);
        }

        // This method is used to add a class filter which restricts reported events to those 
        // in which the reference type of the event's location does not match the given
        // pattern. The same pattern restrictions apply as to "AddClassFilter". The given 
        // filter always has the lowest priority, i.e. it will be used only if no ClassFilter 
        // matches are found. 
        internal void AddClassExclusionFilter(String strPattern)
        {
            // Forwards to the base; applies only when no inclusion filter matches.
            this.AddClassExclusionFilterInternal(strPattern);
        }
        #endregion
    }
}
