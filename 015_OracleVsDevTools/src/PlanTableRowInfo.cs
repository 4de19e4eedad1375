/*
 * Tracks one row of a plan-table tree: its id, depth, child ids, sibling positions and a bit-flag
 * status that the setters overwrite and the queries test.
 */
namespace Oracle.VsDevTools
{
    public class PlanTableRowInfo
    {
        public int depth;
        public int id;
        public int status;
        public int[] childs;
        /// <summary>
        /// Status bits: 1 marks a row with children, 2 marks it expanded; a collapsed parent is 1,
        /// an expanded parent is 3.
        /// </summary>
        private static readonly int PARENTROW = 0x01;
        private static readonly int EXPANDROW = 0x02;

        internal Position[] siblings;
        internal PlanTableRowInfo(int id1, int depth1, int[] childs1, Position[] siblings1)
        {
            this.id = id1;
            this.depth = depth1;
            // A row with a null or empty child list starts as status 0; any child starts it
            // expanded, status 3.
            if (childs1 == null || childs1.Length <= 0)
                this.status = 0;
            else
                this.status = PARENTROW|EXPANDROW;
            this.childs = childs1;
            this.siblings = siblings1;
        }


        public void SetStatusToChild()
        {
            this.status = 0;
        }
        
        public void SetStatusToParentExpand()
        {
            this.status = PARENTROW|EXPANDROW;
        }
        
        public void SetStatusToParentCollapse()
        {
            this.status = PARENTROW;
        }

        public bool HasChild()
        {
            if ((this.status & PARENTROW) == 0)
                return false;

            return true;
        }

        public bool IsExpand()
        {
            if ((this.status & EXPANDROW) == 0)
                return false;

            return true;
        }

        public bool IsCollapse()
        {
            return !IsExpand();
        }
    }
}
