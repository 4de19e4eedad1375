/*
 * Keeps a running in-memory count that callers raise and lower, each change returning the new
 * total; the constructor arguments, RemoveInstance and Dispose have no effect.
 */
namespace OracleInternal.NetStandard {
    public class NetStandardPerfCounter {

        /// <summary>
        /// Starts at zero for every instance, since neither constructor sets it.
        /// </summary>
        private long m_count;

        public NetStandardPerfCounter(string categoryName,
                                      string counterName,
                                      string instanceName,
                                      bool readOnly) {

        }

        public NetStandardPerfCounter() {

        }

        /// <summary>
        /// A negative value lowers the count: a count of 5 with -2 returns 3.
        /// </summary>
        public long IncrementBy(long value) {
            m_count = m_count + value;
            return m_count;
        }

        public long Increment() {
            return ++m_count;
        }

        public long Decrement() {
            return --m_count;
        }
        
        public void RemoveInstance() {

        }
        
        public void Dispose() {
            
        }
    }
}
