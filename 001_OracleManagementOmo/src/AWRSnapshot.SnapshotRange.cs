using System;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Specifies the level of snapshot capture.
    /// </summary>
    public enum AWRSnapshotLevel
    {
        /// <summary>
        /// Gather the typical set of performance data.
        /// </summary>
        Typical = 1,

        /// <summary>
        /// Gather all performance data.
        /// </summary>
        All = 2
    }  // AWRSnapshotLevel

    /// <summary>
    /// Encapsulates an AWR Snapshot
    /// </summary>
    public partial class AWRSnapshot : OmoObject, ISnapshot
    {
        /// <summary>
        /// A snapshot id range. Both ids are stored as given, with no check that low does not
        /// exceed high.
        /// </summary>
        private int lowSnapId;
        private int highSnapId;
    
        private DateTime startSnapTime;
        private DateTime endSnapTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="AWRSnapshot"/> class
        /// given the lowest and highest snapshot id.
        /// </summary>
        /// <param name="low">A lower snapshot id. </param>
        /// <param name="high">A upper snapshot id. </param>
        public AWRSnapshot( int low, int high) 
            : base(TypeOfDatabaseObject.AWRSnapshot)
        {
            lowSnapId = low;
            highSnapId = high;

            // MinValue marks times that are unknown because only the ids were supplied.
            startSnapTime = DateTime.MinValue;
            endSnapTime = DateTime.MinValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AWRSnapshot"/> class
        /// given a snapshot.
        /// </summary>
        /// <param name="snap">A snapshot. </param>
        public AWRSnapshot(ISnapshot snap)
            : base(TypeOfDatabaseObject.AWRSnapshot)
        {
            // The ids and times are value types, so they are copied. Later changes to the given
            // snapshot do not reach this object.
            lowSnapId = snap.GetLowSnapshotId();
            highSnapId = snap.GetHighSnapshotId();

            startSnapTime = snap.GetTimeOfLowSnapshot();
            endSnapTime = snap.GetTimeOfHighSnapshot();
        }
    
        /// <summary>
        /// Returns the lower snapshot Id
        /// </summary>
        public int GetLowSnapshotId()
        {
            return lowSnapId;
        }

        /// <summary>
        /// Returns the higher snapshot Id
        /// </summary>
        public int GetHighSnapshotId()
        {
            return highSnapId;
        }

        /// <summary>
        /// Returns the start time of the lower snapshot id
        /// </summary>
        public DateTime GetTimeOfLowSnapshot()
        {
            return startSnapTime;
        }

        /// <summary>
        /// Returns the end time of the higher snapshot id
        /// </summary>
        public DateTime GetTimeOfHighSnapshot()
        {
            return endSnapTime;
        }
    
        /// <summary>
        /// convert ISnapshot collection to AWRSnapshotCollection collection
        /// </summary>
        public static AWRSnapshotCollection ConvertSnapCollection(SnapshotCollection snapshotCollection)
        {
            if (snapshotCollection == null)
            {
                throw new ArgumentNullException();
            }

            // Each element is copied into a new AWRSnapshot. An empty input gives an empty result.
            AWRSnapshotCollection snapColl = new AWRSnapshotCollection(false);

            foreach (ISnapshot snap in snapshotCollection)
            {
                AWRSnapshot awrSnap = new AWRSnapshot(snap);
                snapColl.Add(awrSnap);
            }
            
            return snapColl;
        }
    
        /// <summary>
        /// convert AWRSnapshotCollection collection to ISnapshot collection
        /// </summary>
        public static SnapshotCollection ConvertSnapCollection(AWRSnapshotCollection awrCollection)
        {
            if (awrCollection == null)
            {
                throw new ArgumentNullException();
            }

            SnapshotCollection snapshotCollection = new SnapshotCollection();

            // This direction adds the same AWRSnapshot objects without copying them, unlike the
            // overload above.
            foreach (AWRSnapshot awrSnap in awrCollection)
            {
                snapshotCollection.Add(awrSnap);
            }

            return snapshotCollection;
        }
    }  // AWRSnapshot
}  // Oracle.Management.Omo
