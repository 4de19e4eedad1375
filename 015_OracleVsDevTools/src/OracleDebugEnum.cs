using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Generic enumerator implementation
    /// </summary>
    /// <typeparam name="T">Enum type</typeparam>
    /// <typeparam name="I">Enum interface type</typeparam>
    class OracleDebugEnum<T, I> where I : class
    {
        /// <summary>
        /// Enumerated data
        /// </summary>
        readonly T[] m_data;

        /// <summary>
        /// Current enumerator position
        /// </summary>
        uint m_position;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Data to enumerate</param>
        public OracleDebugEnum(T[] data)
        {
            // The array is held, not copied, so later changes by the caller show through to
            // enumeration; Clone is not implemented, so every enumerator walks its own array from
            // position zero.
            m_data = data;
            m_position = 0;
        }

        /// <summary>
        /// IEnum.Clone methods
        /// </summary>
        /// <param name="ppEnum">New enumerator</param>
        /// <returns>Result</returns>
        public int Clone(out I ppEnum)
        {
            ppEnum = null;

            // Callers must handle E_NOTIMPL here; no enumerator of this family can be cloned.
            return VSConstants.E_NOTIMPL;
        }

        /// <summary>
        /// IEnum.GetCount method
        /// </summary>
        /// <param name="pcelt">Items count</param>
        /// <returns>Result</returns>
        public int GetCount(out uint pcelt)
        {
            // The count is always the full array length, whatever the current position, so it does
            // not shrink as Next advances.
            pcelt = (uint)m_data.Length;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// IEnum.Next method
        /// </summary>
        /// <param name="celt">Requested items count</param>
        /// <param name="rgelt">Returned items</param>
        /// <param name="celtFetched">Fetched items count</param>
        /// <returns>Result</returns>
        public int Next(uint celt, T[] rgelt, out uint celtFetched)
        {
            // Next and Skip share Move, so both advance the same position under the same lock.
            return Move(celt, rgelt, out celtFetched);
        }

        /// <summary>
        /// IEnum.Reset method
        /// </summary>
        /// <returns>Result</returns>
        public int Reset()
        {
            // Taking the same lock as Move keeps a reset from landing halfway through a fetch on
            // another thread.
            lock (this)
                m_position = 0;

            return VSConstants.S_OK;
        }

        /// <summary>
        /// IEnum.Skip method
        /// </summary>
        /// <param name="celt">Items count to skip</param>
        /// <returns>Result</returns>
        public int Skip(uint celt)
        {
            uint xceltFetched;

            // Passing no output array makes Move advance the position without copying anything, so
            // Skip returns S_FALSE the same way Next does when fewer items remain than were asked
            // for.
            return Move(celt, null, out xceltFetched);
        }

        /// <summary>
        /// Internal method for actual data moving implementing Skip and Next methods
        /// </summary>
        /// <param name="celt">Requested items count</param>
        /// <param name="rgelt">Returned items</param>
        /// <param name="celtFetched">Fetched items count</param>
        /// <returns>Result</returns>
        private int Move(uint celt, T[] rgelt, out uint celtFetched)
        {
            // Example: 5 items, position 3, celt 4 gives celtFetched 2 and S_FALSE; celt 1 gives
            // celtFetched 1 and S_OK; at the end any positive celt gives 0 and S_FALSE, while celt
            // 0 gives S_OK.
            int result;

            lock (this)
            {
                result = VSConstants.S_OK;

                // Calculate number of elements to process
                celtFetched = (uint)m_data.Length - m_position;

                // What do we have to return to caller?
                if (celt > celtFetched)
                    result = VSConstants.S_FALSE; // partial list returned
                else if (celt < celtFetched)
                    celtFetched = celt;

                // Move data to caller
                if (rgelt != null)
                    for (int i = 0; i < celtFetched; i++)
                        rgelt[i] = m_data[m_position + i];

                // The position never passes the array length because celtFetched is capped at what
                // remains.
                m_position += celtFetched;
            }

            return result;
        }
    }

    /// <summary>
    /// IEnumDebugFrameInfo2 implementation
    /// </summary>
    class OracleDebugFrameInfoEnum : OracleDebugEnum<FRAMEINFO, IEnumDebugFrameInfo2>, IEnumDebugFrameInfo2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Data to enumerate</param>
        public OracleDebugFrameInfoEnum(FRAMEINFO[] data) : base(data) {}

        #region IEnumDebugFrameInfo2 Members

        /// <summary>
        /// IEnum.Next method
        /// </summary>
        /// <param name="celt">Requested items count</param>
        /// <param name="rgelt">Returned items</param>
        /// <param name="celtFetched">Fetched items count</param>
        /// <returns>Result</returns>
        public int Next(uint celt, FRAMEINFO[] rgelt, ref uint celtFetched)
        {
            // The interface passes the count by ref while the base takes it out, so the caller's
            // value is always overwritten.
            return base.Next(celt, rgelt, out celtFetched);
        }

        #endregion
    }

    /// <summary>
    /// IEnumDebugBoundBreakpoints2 implementation
    /// </summary>
    class OracleDebugBoundBreakpointsEnum : OracleDebugEnum<IDebugBoundBreakpoint2, IEnumDebugBoundBreakpoints2>, IEnumDebugBoundBreakpoints2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="breakpoints">Data to enumerate</param>
        public OracleDebugBoundBreakpointsEnum(IDebugBoundBreakpoint2[] breakpoints) : base(breakpoints) {}

        #region IEnumDebugBoundBreakpoints2 Members

        /// <summary>
        /// IEnum.Next method
        /// </summary>
        /// <param name="celt">Requested items count</param>
        /// <param name="rgelt">Returned items</param>
        /// <param name="celtFetched">Fetched items count</param>
        /// <returns>Result</returns>
        public int Next(uint celt, IDebugBoundBreakpoint2[] rgelt, ref uint celtFetched)
        {
            return base.Next(celt, rgelt, out celtFetched);
        }

        #endregion
    }

    /// <summary>
    /// IEnumDebugErrorBreakpoints2 implementation
    /// </summary>
    class OracleDebugErrorBreakpointsEnum : OracleDebugEnum<IDebugErrorBreakpoint2, IEnumDebugErrorBreakpoints2>, IEnumDebugErrorBreakpoints2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="breakpoints">Data to enumerate</param>
        public OracleDebugErrorBreakpointsEnum(IDebugErrorBreakpoint2[] breakpoints) : base(breakpoints) {}

        #region IEnumDebugErrorBreakpoints2 Members

        /// <summary>
        /// IEnum.Next method
        /// </summary>
        /// <param name="celt">Requested items count</param>
        /// <param name="rgelt">Returned items</param>
        /// <param name="celtFetched">Fetched items count</param>
        /// <returns>Result</returns>
        public int Next(uint celt, IDebugErrorBreakpoint2[] rgelt, ref uint celtFetched)
        {
            return base.Next(celt, rgelt, out celtFetched);
        }

        #endregion
    }

    /// <summary>
    /// IEnumDebugThreads2 implementation
    /// </summary>
    class OracleDebugThreadEnum : OracleDebugEnum<IDebugThread2, IEnumDebugThreads2>, IEnumDebugThreads2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="threads">Data to enumerate</param>
        public OracleDebugThreadEnum(IDebugThread2[] threads) : base(threads) {}

        #region IEnumDebugThreads2 Members

        /// <summary>
        /// IEnum.Next method
        /// </summary>
        /// <param name="celt">Requested items count</param>
        /// <param name="rgelt">Returned items</param>
        /// <param name="celtFetched">Fetched items count</param>
        /// <returns>Result</returns>
        public int Next(uint celt, IDebugThread2[] rgelt, ref uint celtFetched)
        {
            return base.Next(celt, rgelt, out celtFetched);
        }

        #endregion
    }

    /// <summary>
    /// IEnumDebugPropertyInfo2 members are satisfied by the inherited public methods of the base,
    /// since no Next is redeclared here.
    /// </summary>
    class OracleDebugPropertyInfoEnum : OracleDebugEnum<DEBUG_PROPERTY_INFO, IEnumDebugPropertyInfo2>, IEnumDebugPropertyInfo2
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Data to enumerate</param>
        public OracleDebugPropertyInfoEnum(DEBUG_PROPERTY_INFO[] data) : base(data) {}
    }
}
