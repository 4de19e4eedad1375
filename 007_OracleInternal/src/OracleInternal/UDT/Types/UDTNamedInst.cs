/*
 * Tracks a named UDT instance's state as combinable flags, and the instance counts as null only
 * while the state equals Null.
 */
using OracleInternal.UDT.Common;

namespace OracleInternal.UDT.Types
{
	internal abstract class UDTNamedInst : UDTInst
	{
		protected UDTState m_state = UDTState.Null;

		public override bool IsNull
        {
            get
            {
                if (m_state == UDTState.Null)
                {
                    return true;
                }
                return false;
            }
        }

        protected UDTNamedInst(UDTNamedType udtType)
            : base(udtType)
        {
        }

        /// <summary>
        /// Null replaces every flag, while any other state is ORed in and keeps earlier flags. Only
        /// a Null state or Reset clears them.
        /// </summary>
        internal void SetState(UDTState state)
        {
            if (state == UDTState.Null)
            {
                m_state = UDTState.Null;
            }
            else
            {
                m_state |= state;
            }
        }

        public virtual void Reset()
        {
            m_state = UDTState.Null;
        }
    }
}
