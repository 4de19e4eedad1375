using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX {
  internal class OracleSourceVersionComparer : DataSourceVersionComparer {
    public OracleSourceVersionComparer() {
    }

    #region Override and implement interface methods of base class DataSourceVersionComparer
    /// <summary>
    /// Compares dotted numeric versions segment by segment, e.g. "10.2" against "10.10" gives -1
    /// because 2 &lt; 10. A null on either side compares equal.
    /// </summary>
    public override int Compare( string versionA, string versionB ) {
      if ( versionA == null || versionB == null ) {
        return 0;
      }

      int iCurrentSegmentA = 0;
      int iCurrentSegmentB = 0;
      int iLengthA = versionA.Length;
      int iLengthB = versionB.Length;
      int iSegmentA = 0;
      int iSegmentB = 0;

      // Loop until we walk off the end of the string
      while ( true ) {
        // If we've got to the end of the A version then there are no more segments left to be compared
        //      - we determine the relative "age" of A and B by flushing B (to the end of the segment) and
        //        comparing the final segment
        if ( iCurrentSegmentA >= iLengthA ) {
          // Pick up the B version segment
          char ch;
          // Digits are taken as char minus 48 with no check, so non-digit characters yield
          // arbitrary segment values.
          while ( iCurrentSegmentB < iLengthB && ( ch = versionB[iCurrentSegmentB++] ) != '.' ) {
            iSegmentB = iSegmentB * 10 + ( int ) ( ch - 48 );
          }

          if ( iSegmentA < iSegmentB ) {
            return -1;
          }
          else if ( iSegmentB < iSegmentA ) {
            return 1;
          }
          else {
            // When A ends, only B's next segment is compared, so "11" and "11.5" compare equal.
            break;
          }
        }

        char chA;
        // Process the A version
        if ( ( chA = versionA[iCurrentSegmentA++] ) == '.' ) {
          // Get the B segment
          char ch;
          while ( iCurrentSegmentB < iLengthB && ( ch = versionB[iCurrentSegmentB++] ) != '.' ) {
            iSegmentB = iSegmentB * 10 + ( int ) ( ch - 48 );
          }

          if ( iSegmentA < iSegmentB ) {
            return -1;
          }

          if ( iSegmentB < iSegmentA ) {
            return 1;
          }

          // Stops once B is exhausted, so any further segments of A are ignored: "11.2.5" equals
          // "11.2".
          if ( iCurrentSegmentB >= iLengthB ) {
            break;
          }

          // Both accumulators reset so the next segment pair starts from zero.
          iSegmentA = iSegmentB = 0;
        }
        else {
          iSegmentA = iSegmentA * 10 + ( int ) ( chA - 48 );
        }
      }

      return 0;
    }
    #endregion
  }
}
