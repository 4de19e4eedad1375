/*
 * Recycles OsonGeneratorState objects through a queue that is reachable only through a weak
 * reference, so the garbage collector may drop the whole pool when nothing else holds it. GetState
 * takes a pooled state or builds a new one tied to this pool and the given stream. PutState
 * returns a state and starts a new queue when the old one has been collected.
 */
using System;
using System.Collections.Concurrent;

namespace OracleInternal.Json.Binary
{
    internal class OsonGeneratorStatePool
    {
        /// <summary>
        /// Volatile so that a queue replaced in PutState is seen by other threads. It stays null
        /// until the first PutState call.
        /// </summary>
        internal volatile WeakReference<ConcurrentQueue<OsonGeneratorState>> m_queue;

        internal OsonGeneratorState GetState(System.IO.Stream outStream)
        {
            ConcurrentQueue<OsonGeneratorState> q = GetQueue();
            OsonGeneratorState state = null;
            if (q != null)
            {
                q.TryDequeue(out state);
            }
            if (state == null)
            {
                state = new OsonGeneratorState(this, outStream);
            }

            return state;
        }

        internal void PutState(OsonGeneratorState state)
        {
            ConcurrentQueue<OsonGeneratorState> q = GetQueue();
            if (q == null)
            {
                q = new ConcurrentQueue<OsonGeneratorState>();
                q.Enqueue(state);
                this.m_queue = new WeakReference<ConcurrentQueue<OsonGeneratorState>>(q);
            }
            else
            {
                q.Enqueue(state);
            }
        }

        internal ConcurrentQueue<OsonGeneratorState> GetQueue()
        {
            ConcurrentQueue<OsonGeneratorState> q = null;
            // The field is read once into a local so that the null check and TryGetTarget both use
            // the same reference.
            WeakReference<ConcurrentQueue<OsonGeneratorState>> m_ref = this.m_queue;
            if (m_ref != null)
            {
                m_ref.TryGetTarget(out q);
            }
            return q;
        }
    }
}
