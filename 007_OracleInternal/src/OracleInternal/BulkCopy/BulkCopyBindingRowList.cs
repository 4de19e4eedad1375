/*
 * Holds a private, initially empty list of BulkCopyBindingRow objects.
 */
using System.Collections.Generic;

namespace OracleInternal.BulkCopy
{    
    internal class BulkCopyBindingRowList
    {
        List<BulkCopyBindingRow> m_bindingRows = new List<BulkCopyBindingRow>();
    }
}
