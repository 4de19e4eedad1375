using System;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// A range of snapshots: the lowest and highest snapshot id and their times.
    /// </summary>
    public interface ISnapshot
    {
        int GetLowSnapshotId();
        int GetHighSnapshotId();
        DateTime GetTimeOfLowSnapshot();
        DateTime GetTimeOfHighSnapshot();
    }
}
