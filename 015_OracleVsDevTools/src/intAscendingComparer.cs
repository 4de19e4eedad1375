/*
 * Orders boxed ints ascending for non-generic sorting; non-int arguments make the casts throw.
 */
using System;

using System.Collections;


namespace Oracle.VsDevTools
{
  public class intAscendingComparer : IComparer 
  {	
    int IComparer.Compare( Object a, Object b )
    {
        int ii = (int) a;
        int jj = (int) b;

      return ii.CompareTo(jj);
    }
  }
}
