using System;
using System.Drawing;
using System.Data;
using System.Collections;
using System.Windows.Forms ;
using Microsoft.Win32;
using System.Text;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// OracleUIVDataGridTreeViewColumnStyle draws the specified column to appears like the treeview control.
	/// </summary>
	public class OracleUIVDataGridTreeViewColumnStyle : System.Windows.Forms.DataGridTextBoxColumn
	{
		const int SEPARATION_WIDTH = 1;
		const int SEPARATION_TEXT_WIDTH = 3;
		private const int FILE_NODE = 1;
		private const int TREENODE_EXPAND = 2;
		private const int TREENODE_COLLAPSE = 3;
		private const int ROOT_TREENODE_EXPAND = 4;
		private const int ROOT_TREENODE_COLLAPSE = 5;
		private const int FILE_LAST_NODE = 6;
		private const int LAST_TREENODE_EXPAND = 7;
		private const int LAST_TREENODE_COLLAPSE = 8;

		/// <summary>
		/// Used system bitmap
		/// </summary>
		System.Drawing.Bitmap m_imageTreeNodeFile = null;
		System.Drawing.Bitmap m_imageRootTreeNodeCollapse = null;
		System.Drawing.Bitmap m_imageRootTreeNodeExpand = null;
		System.Drawing.Bitmap m_imageTreeNodeCollapse = null;
		System.Drawing.Bitmap m_imageLastTreeNodeCollapse = null;
		System.Drawing.Bitmap m_imageTreeNodeExpand = null;
		System.Drawing.Bitmap m_imageLastTreeNodeExpand = null;
		System.Drawing.Bitmap m_imageTreeNode = null;
		System.Drawing.Bitmap m_imageLastTreeNode = null;
		System.Drawing.Bitmap m_imageFolderOpen = null;
		System.Drawing.Bitmap m_imageFolderClose = null;
		System.Drawing.Bitmap m_imageVerticalLine = null;

		/// <summary>
		/// Contains whole rows in plan_table
		/// int : id(Field name is id and value is used as a key),
		/// PlanTableRowInfo : PlanTableRowInfo Class
		/// </summary>
		private Hashtable m_rows = null ;

		/// <summary>
		/// Contains collapsed rows Element : id.
		/// If no collapsed node, GetItemInfo method is not called in Paint method.
		/// So each draw time, calculation is not needed.
		/// </summary>
		private Hashtable m_collapseItems = null ;

		/// <summary>
		/// This is a zero based index of the column in the grid
		/// </summary>
		private int m_columnNum;

		/// <summary>
		/// Constructor
		/// </summary>
		public OracleUIVDataGridTreeViewColumnStyle( System.Data.DataTable dt, int colNum)
		{
			try
			{
				m_collapseItems = new Hashtable() ;
				m_columnNum = colNum;

				// Get bitmap image
				m_imageTreeNodeFile = OracleSVCRes.GetBitmap(OracleRESBmp.File);
				m_imageRootTreeNodeCollapse = OracleSVCRes.GetBitmap(OracleRESBmp.RootTreeNodeCollapse);
				m_imageRootTreeNodeExpand = OracleSVCRes.GetBitmap(OracleRESBmp.RootTreeNodeExpand);
				m_imageTreeNodeCollapse = OracleSVCRes.GetBitmap(OracleRESBmp.TreeNodeCollapse);
				m_imageLastTreeNodeCollapse = OracleSVCRes.GetBitmap(OracleRESBmp.LastTreeNodeCollapse);
				m_imageTreeNodeExpand = OracleSVCRes.GetBitmap(OracleRESBmp.TreeNodeExpand);
				m_imageLastTreeNodeExpand = OracleSVCRes.GetBitmap(OracleRESBmp.LastTreeNodeExpand);
				m_imageTreeNode = OracleSVCRes.GetBitmap(OracleRESBmp.TreeNode);
				m_imageLastTreeNode = OracleSVCRes.GetBitmap(OracleRESBmp.LastTreeNode);
				m_imageFolderOpen = OracleSVCRes.GetBitmap(OracleRESBmp.FolderOpen);				
				m_imageFolderClose = OracleSVCRes.GetBitmap(OracleRESBmp.FolderClose);
				m_imageVerticalLine = OracleSVCRes.GetBitmap(OracleRESBmp.VerticalLine);
                                            
				// Creates planTable rows
				m_rows = PopulatePlanTable(dt) ;
			}
			catch( System.Exception e )
			{
				// Failures during setup are only written to the console, so the column can exist
				// with missing images or a partially filled m_rows.
				System.Console.WriteLine( e.ToString() ) ;
			}
		}
    
		/// <summary>
		/// Returns a nodes parent id.
		/// If node is root node, return -1.(root node has no parent)
		/// </summary>
		/// <param name="dt">DataTable object to which the grid is bound</param>
		/// <param name="id">specified row id</param>
		private int GetNodeParentId(System.Data.DataTable dt, int id)
		{	
			string filter = PlanTableDDF.ID + " = " + id.ToString();			
			DataRow[] findrows = dt.Select( filter );			
			if( findrows.Length > 0 )
			{
				string parentId = findrows[0][PlanTableDDF.PARENT_ID].ToString();
                // An empty PARENT_ID, which is how DBNull converts to a string, marks a top-level
                // row and gives -1.
                if (parentId != null && parentId.Length > 0)
				{
					return System.Convert.ToInt32(parentId);
				}
			}
			return -1;
		}
    
		/// <summary>
		/// Returns a depth of specified node.
		/// depth variable is passed by reference
		/// </summary>
		/// <param name="dt">DataTable object to which the grid is bound</param>
		/// <param name="id">specified row</param>
		/// <param name="depth">depth of specified row(return value)</param>
		private void GetNodeDepth(System.Data.DataTable dt, int id, ref int depth)
		{
			int parentId = GetNodeParentId(dt, id);
			if( (parentId != -1) )
			{				
				depth = depth + 1 ;				
				GetNodeDepth(dt, parentId, ref depth);
			}
		}
    
		/// <summary>
		/// Returns a parent id which belongs to specified arguments
		/// </summary>
		/// <param name="dt">DataTable object to which the grid is bound</param>
		/// <param name="id">specified row</param>
		/// <param name="depth">depth</param>
		private int GetNodeParentIdInDepth(System.Data.DataTable dt, int id, int depth)
		{
			// The loop runs depth + 1 times, so this returns the ancestor depth + 1 levels up, or
			// -1 once the chain ends.
			for( int i = 0; i <= depth; i++)
			{
				id = GetNodeParentId(dt, id);
				if (id == -1)
				{
					break;
				}
			}
			return id;
		}
    
		/// <summary>
		/// Returns sibling rows object
		/// </summary>
		/// <param name="dt">DataTable object to which the grid is bound</param>
		/// <param name="id">An id of parent node</param>
		/// <returns>result datarow array</returns>
		private DataRow[] GetNodeSiblings(System.Data.DataTable dt, int id)
		{
			string filter = PlanTableDDF.PARENT_ID + " = " + id.ToString() ;			
			DataRow[] findrows = dt.Select( filter ) ;			
			if( findrows.Length <= 0 )
			{
				// Callers must check for null; an empty result is never returned as an array.
				return null;
			}
			return findrows;
		}

		/// <summary>
		/// Returns child exapnde node count of specified row info.       
		/// childNodeExpCnt variable is passed by reference with adding proper value.        
		/// </summary>
		/// <param name="rowInfo">PlanTableRowInfo</param>
		/// <param name="childNodeExpCnt">child node count(return value)</param>
		private void GetChildNodeExpandCount(PlanTableRowInfo rowInfo, ref int childNodeExpCnt)
		{
			// Status 0 counts as one visible row and stops the walk. Otherwise only an expanded
			// parent counts itself and then its children.
			if(rowInfo.status == 0)			
				childNodeExpCnt += 1;						
			else			
				if (rowInfo.IsExpand() && rowInfo.HasChild() )				
				{
					childNodeExpCnt += 1;

					for (int i=0; i < rowInfo.childs.Length; i++)
					{
						GetChildNodeExpandCount((PlanTableRowInfo)m_rows[rowInfo.childs[i]], ref childNodeExpCnt);
					}
				}		
		}

		/// <summary>
		/// Returns Hashtable object that contains whole PlanTableRowInfo objects.
		/// </summary>
		/// <param name="dt">DataTable object to which the grid is bound</param>
		private Hashtable PopulatePlanTable(System.Data.DataTable dt)
		{
			DataRowCollection drc = dt.Rows ;
			Hashtable planTable = new Hashtable() ;			

			int    id = -1 ;
			int    depth = 0 ;
			int [] childs = null ;

			try
			{
				DataRow[] childRows ;
				PlanTableRowInfo rowInfo ;
				Position[] positions ;

				for( int row_count = 0 ; row_count < drc.Count ; row_count++ )
				{					
					id = System.Convert.ToInt32( drc[row_count][PlanTableDDF.ID] ) ;					
					depth = 0 ;										//root node										
					// Depth counts parent links up to a row whose PARENT_ID is empty. A cycle in
					// the parent links makes this recursion run without end.
					GetNodeDepth(dt, id, ref depth) ;				//get specified row node depth

					// Index 0 of positions is never filled. Entries 1 to depth describe the
					// sibling groups of the ancestors from the top level down, and entry depth is
					// the group this row belongs to.
					positions = new Position[depth + 1] ;                                        
					int nodeCnt;
					for(nodeCnt = 1; nodeCnt <= depth; nodeCnt++)
					{
						// Walking depth - nodeCnt + 1 parents up from this row lands on the parent
						// of the sibling group at level nodeCnt. For example, at depth 2, nodeCnt
						// 1 gives the grandparent and nodeCnt 2 gives the direct parent.
						int parentId = GetNodeParentIdInDepth(dt, id, depth - nodeCnt);    
						if(parentId != -1)
						{
							DataRow[] siblingRows = GetNodeSiblings(dt, parentId);							
							if(siblingRows !=null)
							{
								for (int i = 0; i < siblingRows.Length; i++) 					//get this depth's sibling nodes
								{							
									int siblingParentId = GetNodeParentId(dt, System.Convert.ToInt32(siblingRows[i][PlanTableDDF.ID])) ;							
									// GetNodeSiblings already filtered on this parent, so this
									// check repeats that filter. It works out to one more table
									// select per sibling.
									if(parentId == siblingParentId)
									{
										// Position is used as a value type here: fields are
										// assigned in place inside the array with no new. The
										// first match sets startId, and every match moves endId,
										// so the order in which rows come back from Select decides
										// both.
										if (positions[nodeCnt].count == 0) 
										{
											positions[nodeCnt].startId = System.Convert.ToInt32(siblingRows[i][PlanTableDDF.ID]);
										}
										positions[nodeCnt].endId = System.Convert.ToInt32(siblingRows[i][PlanTableDDF.ID]);
										positions[nodeCnt].count += 1;	//count up this depth's children node count				
									}
								}
							}

						}
					} //end of for



					string filter = PlanTableDDF.PARENT_ID + " = " + id.ToString() ;				
					childRows = dt.Select( filter ) ;

					if( childRows.Length > 0 )
					{
						childs = new int[childRows.Length] ;
						{
							DataRow childRow;
							for( int i = 0 ; i < childRows.Length ; i ++ )
							{
								childRow = childRows[i] ;
								childs[i] = System.Convert.ToInt32( childRow[PlanTableDDF.ID] ) ;
							}
						}
					}
					else
					{
						childs = null ;
					}

					rowInfo = new PlanTableRowInfo( id, depth, childs, positions ) ;
					planTable.Add( id, rowInfo ) ;
				}
			}
			catch( System.Exception ex )
			{
				System.Console.WriteLine( ex.ToString() ) ;
			}
			
			return planTable ;
		}

		/// <summary>
		/// Sets specified node's child node to arraylist.
		/// Recursive call. 
		/// If the specified node has childs, recursively findes them.
		/// </summary>
		/// <param name="filterRows">child nodes array</param>
		/// <param name="parentId">specified parent node</param>
		private void GetFilterRows(ArrayList filterRows, int parentId)
		{
			try
			{
				PlanTableRowInfo rowInfo = (PlanTableRowInfo)m_rows[parentId];

				if (rowInfo.HasChild())
				{
					int[] childs = rowInfo.childs;
					for(int i = 0 ; i < childs.Length; i ++ )
					{						
						filterRows.Add( childs[i] ) ;
            
						GetFilterRows(filterRows, childs[i])  ;
					}
				}
			}
			catch(System.Exception e)
			{
				System.Console.WriteLine( e.ToString() );
			}
		}

		/// <summary>
		/// Returns RowFilter of specified DataView object.		 
		/// </summary>		
		private string SetDataViewFilter()
		{
			IDictionaryEnumerator e = m_rows.GetEnumerator();			
			string filter = null;

			e.Reset();

			ArrayList filterRows = new ArrayList();

			while(e.MoveNext())
			{
				PlanTableRowInfo rowInfo = (PlanTableRowInfo)e.Value;

				//if node is colapse, get child nodes
				if(rowInfo.IsCollapse())
				{		
					GetFilterRows(filterRows, rowInfo.id);        
				}
			}


			if(filterRows.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int row = -1;
				// Sorting puts duplicate ids next to each other, so comparing against the previous
				// value is enough to write each id only once.
				filterRows.Sort( new intAscendingComparer() );

				for(int i = 0; i < filterRows.Count; i++)
				{
					if( row != (int)filterRows[i] )
					{
						row = (int)filterRows[i];
						if (i == 0)
						{                             
							// CFRM_ID <> row suffix
							sb.Append("( (") ;	
							sb.Append(PlanTableDDF.ID) ;
							sb.Append(" <> ") ;
							sb.Append( row.ToString() ) ;
							sb.Append(")");
						}
						else					//from second
						{							
							sb.Append(" AND ");	//add AND condition
							sb.Append("(") ;	
							sb.Append(PlanTableDDF.ID) ;
							sb.Append(" <> ") ;
							sb.Append( row.ToString() ) ;
							sb.Append(")");
						}
					}
				}

				sb.Append(")");
				filter = sb.ToString();
			}


			try
			{
				DataView dataView = (DataView)this.DataGridTableStyle.DataGrid.DataSource;            
				dataView.RowFilter = filter;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				MessageBox.Show(filter);
			}
            
			// The filter is applied to the grid's DataView as a side effect. The return value is
			// always null.
			return null;
		}

		/// <summary>
		/// Returns proper node type from PlanTableRowInfo object.
		/// node type : FILE_NODE, TREENODE_EXPAND, TREENODE_COLLAPSE, FILE_LAST_NODE
		/// ROOT_TREENODE_EXPAND, ROOT_TREENODE_COLLAPSE, LAST_TREENODE_EXPAND, LAST_TREENODE_COLLAPSE
		/// </summary>
		/// <param name="rowInfo">PlanTableRowInfo object</param>
		private int GetNodeType(PlanTableRowInfo rowInfo)
		{
			int nodeType = 0;

			//check child
			if (rowInfo.HasChild())		//parent node
			{
				//root node
				if (rowInfo.id == 0)	
				{
					if (rowInfo.IsExpand())
					{
						nodeType = ROOT_TREENODE_EXPAND;
					}
					else
					{
						nodeType = ROOT_TREENODE_COLLAPSE;
					}
				}
				else
				{
					//TREENODE_EXPAND or LAST_TREENODE_EXPAND
					if (rowInfo.IsExpand())
					{
						//if sibling count is 1, last node
						//if endId is less than rowInfo.id, last node, workaround for defect "1265697"
						if (rowInfo.siblings[rowInfo.depth].count > 1 && rowInfo.siblings[rowInfo.depth].endId > rowInfo.id)
							nodeType = TREENODE_EXPAND;						
						else
							nodeType = LAST_TREENODE_EXPAND;						
					}
					//TREENODE_COLLAPSE or LAST_TREENODE_COLLAPSE
					else
					{
						if (rowInfo.siblings[rowInfo.depth].count > 1 && rowInfo.siblings[rowInfo.depth].endId > rowInfo.id)
							nodeType = TREENODE_COLLAPSE;						
						else
							nodeType = LAST_TREENODE_COLLAPSE;
					}
				}
			}
			else		//leaf node
			{				
				//FILE_LAST_NODE
				//check table rows	: if last row
				//check table depth	: if depth of t he next row is less than current row depth
				if( (m_rows.Count - 1) == rowInfo.id || ((PlanTableRowInfo)m_rows[rowInfo.id + 1]).depth != rowInfo.depth)
				{
					nodeType = FILE_LAST_NODE;
				}
				else//FILE_NODE
				{
					nodeType = FILE_NODE;
				}
			}
            
			return nodeType;
		}

		/// <summary>
		/// Returns proper image of specified row, double click whether or not.
		/// </summary>
		/// <param name="nodeType">PlanTableRowInfo.NODE_TYPE</param>
		/// <returns>An image of the node</returns>
		private Bitmap GetItemImage(int nodeType)
		{	
			switch(nodeType)
			{
				case FILE_NODE:
				case FILE_LAST_NODE:
					return this.m_imageTreeNodeFile;
				case TREENODE_EXPAND:
				case ROOT_TREENODE_EXPAND:
				case LAST_TREENODE_EXPAND:
					return this.m_imageFolderOpen;                    
				case TREENODE_COLLAPSE:
				case ROOT_TREENODE_COLLAPSE:
				case LAST_TREENODE_COLLAPSE:
					return this.m_imageFolderClose;
			}

			return null;
		}
    
		/// <summary>
		/// Returns tree view node type
		/// </summary>
		/// <param name="nodeType">PlanTableRowInfo.NODE_TYPE</param>
		/// <returns>An image of the node</returns>
		private Bitmap GetButtonImage(int nodeType)
		{	
			switch(nodeType)
			{            
				case FILE_NODE:
					return m_imageTreeNode;    
				case FILE_LAST_NODE:
					return m_imageLastTreeNode;
				case ROOT_TREENODE_EXPAND:
					return m_imageRootTreeNodeExpand;
				case ROOT_TREENODE_COLLAPSE:
					return m_imageRootTreeNodeCollapse;
				case TREENODE_EXPAND:                    
					return m_imageTreeNodeExpand;                                
				case LAST_TREENODE_EXPAND:
					return m_imageLastTreeNodeExpand; 
				case TREENODE_COLLAPSE:                    
					return m_imageTreeNodeCollapse;                                
				case LAST_TREENODE_COLLAPSE:
					return m_imageLastTreeNodeCollapse;                 
			}

			return null;
		}

		/// <summary>
		/// Returns proper item image
		/// </summary>
		/// <param name="rowInfo">PlanTableRowInfo class object</param>
		private Bitmap GetItemImage(PlanTableRowInfo rowInfo)
		{
			return GetItemImage(GetNodeType(rowInfo));			
		}

		/// <summary>
		/// Returns proper item image
		/// </summary>
		/// <param name="rowInfo">PlanTableRowInfo class object</param>
		private Bitmap GetButtonImage(PlanTableRowInfo rowInfo)
		{
			return GetButtonImage(GetNodeType(rowInfo));			
		}

		/// <summary>
		/// Override
		/// This method starts editing a grid cell.
		/// Edit Operation don't need in tree view control.
		/// This method provides ReadOnly editing.
		/// </summary>
		protected override void Edit(System.Windows.Forms.CurrencyManager source,
			int rowNum,
			Rectangle bounds,
			bool readOnly,
			string instantText,
			bool cellIsVisible)
		{
			//Nothing to do.
		}
    
		/// <summary>
		/// Could be collapsed or expanded node.
		/// If clicked button image's top area, visible row is shifted, currency manager class stops call Bind method.
		/// this class expands or collapses node and updates DataView object which is referenced by DataGrid object.
		///  When DataGrid needs data, OnListManagerRowChanged is called and binds DataView.
		/// </summary>
		/// <param name="dg">QueryDataGrid object</param>
		/// <param name="row">Selected row number of the grid</param>
		/// <param name="column">Selected column number of the grid</param>
		/// <param name="IsMouseSingleClick">Whether or not mouse single clicked</param>
		private void NodeExpandOrCollapse(QueryDataGrid dg, int row, int column, bool IsMouseSingleClick)
		{
			if (((row < 0) || column != m_columnNum))
			{
				return;
			}

			DataView dataView = (DataView)this.DataGridTableStyle.DataGrid.DataSource ;
			//get selected row 
			DataRow rowSource = dataView[row].Row ;

			int id = System.Convert.ToInt32( rowSource[PlanTableDDF.ID] ) ; 
			PlanTableRowInfo rowInfo = (PlanTableRowInfo)m_rows[id];
			int rowDepth = rowInfo.depth;
			int nodeType = GetNodeType(rowInfo);
        
			//check button image of TreeNode
			// if the bitmap area is selected, IsMouseSingleClick = true;
			//no bitmap is selected, IsMouseSingleClick = false; 
			if (IsMouseSingleClick)
			{
				Point clientPoint = dg.PointToClient(System.Windows.Forms.Cursor.Position);
				Bitmap imageTmp = GetButtonImage(nodeType);

				//find button area.
				int buttonWidth = m_imageTreeNodeCollapse.Width + SEPARATION_WIDTH + (m_imageFolderOpen.Width - m_imageTreeNodeCollapse.Width) / 2;
				Rectangle cellBounds = dg.GetCellBounds(row, column);
				// Only a click strictly inside the button drawn at this row's indent counts. A
				// click on the folder icon or on the text does nothing here.
				bool inbounds = (clientPoint.X > cellBounds.X + rowDepth * buttonWidth &&
					clientPoint.X < cellBounds.X + rowDepth * buttonWidth + imageTmp.Width);

				//if a button is not selected exit method
				if (!inbounds)
				{
					return;
				}
			}

			Graphics g = Graphics.FromHwnd(dg.Handle);

			//build Filter
			switch(nodeType)
			{
				case TREENODE_EXPAND:
				case ROOT_TREENODE_EXPAND:
				case LAST_TREENODE_EXPAND:
					rowInfo.SetStatusToParentCollapse();
					SetDataViewFilter();
					break;
				case TREENODE_COLLAPSE:
				case ROOT_TREENODE_COLLAPSE:
				case LAST_TREENODE_COLLAPSE:
					// The filter is rebuilt before counting, so the count uses the new status. The
					// grid scrolls only when the rows that become visible exceed what fits on
					// screen.
					rowInfo.SetStatusToParentExpand();
					SetDataViewFilter();
				
					{
						int childNodeExpCnt = 0;
						GetChildNodeExpandCount(rowInfo, ref childNodeExpCnt);

						//if expanded child nodes is greater than DataGrid's VisibleRowCount,
						//DataGrid's vertical scroll bar was updated.
						if (childNodeExpCnt > dg.VisibleRowCount)
							dg.ScrollToSelectRow();
					}
					break;
				case FILE_NODE:
				case FILE_LAST_NODE:
				default :
					break;
			}
			g.Dispose();
			
			//doesn't update when focus was out.
			dg.RowCount = dataView.Count;
		}

		
		/// <summary>
		/// Event handler, called in QueryDataGrid class.
		/// Caused when mouse was double-clicked
		/// </summary>
		/// <param name="sender">Event sender</param>
		public void HandleMouseDoubleClick(Object sender, EventArgs e)			
		{			
			QueryDataGrid dg = sender as QueryDataGrid;
			Point point = dg.PointToClient(System.Windows.Forms.Cursor.Position);
			System.Windows.Forms.DataGrid.HitTestInfo hit = dg.HitTest( point) ;
			NodeExpandOrCollapse(dg, hit.Row, hit.Column, false);
		}

		/// <summary>
		/// Event handler, called in QueryDataGrid class.
		/// Caused when mouse was single-clicked
		/// </summary>
		/// <param name="sender">Event sender</param>
		public void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)			
		{
			QueryDataGrid dg = this.DataGridTableStyle.DataGrid as QueryDataGrid;            		
			System.Windows.Forms.DataGrid.HitTestInfo hit = dg.HitTest( new Point(e.X, e.Y)) ;
			NodeExpandOrCollapse(dg, hit.Row, hit.Column, true);
		}

		
		
		
		
		
		
		
		/// <summary>
		/// Event handler, called in QueryDataGrid class.
		/// Caused when the left or right arrow key was pressed
		/// </summary>
		/// <param name="keyData">Pressed key</param>
		public void HandleLeftRightKeys( System.Windows.Forms.Keys keyData )			
		{

			switch (keyData)
			{
				case System.Windows.Forms.Keys.Left:
				{
					QueryDataGrid dg = this.DataGridTableStyle.DataGrid as QueryDataGrid;
					

					DataGridCell dataGridCell = dg.CurrentCell;
					int row = dataGridCell.RowNumber;

					DataView dataView = (DataView)dg.DataSource ;
					DataRow rowSource = dataView[row].Row ;

					int id = System.Convert.ToInt32( rowSource[PlanTableDDF.ID] ) ; 
					int parentID = 0;
					// Row 0 is assumed to be the root, whose PARENT_ID is empty and would fail
					// conversion.
					if( row > 0 ) // ignore the root node
						parentID = System.Convert.ToInt32( rowSource[PlanTableDDF.PARENT_ID] ) ; 
        
        
					PlanTableRowInfo rowInfo = (PlanTableRowInfo)m_rows[id] ;
        
					if(rowInfo.IsExpand())
					{ 
						// if it is expanded collapse it
						NodeExpandOrCollapse(dg, row, 0, false);
						dg.Select( row );                                
						break ;
					}                            


					// if it is collapsed, select it's parent
					// but first, ensure that the parent is properly set (else the plan is screwed)
					bool foundParent = false ;
					// This searches upward in the visible rows for the parent. If the parent is
					// filtered out, the selection does not change.
					while( (--row) >= 0 )
					{
						if( System.Convert.ToInt32( dataView[row].Row[PlanTableDDF.ID] ) == parentID )
						{
							foundParent = true ;
							break ;
						}
					}

					if( foundParent )
					{
						dg.UnSelect( dg.CurrentCell.RowNumber ) ;
						dg.Select( row );
					}

					break;
				}
				case System.Windows.Forms.Keys.Right:
				{
					QueryDataGrid dg = this.DataGridTableStyle.DataGrid as QueryDataGrid;
					
					// get the parent row that was just expanded
					DataGridCell dataGridCell = dg.CurrentCell;
					int row = dataGridCell.RowNumber;

					DataView dataView = (DataView)dg.DataSource ;
					DataRow rowSource = dataView[row].Row ;

					int id = System.Convert.ToInt32( rowSource[PlanTableDDF.ID] ) ; 

					PlanTableRowInfo rowInfo = (PlanTableRowInfo)m_rows[id] ;
        
					if(rowInfo.IsCollapse())
					{ 
						// expand the node
						NodeExpandOrCollapse(dg, row, 0, false);
						dg.Select( row );
					}
					break;
				}
			}
		}
    
		/// <summary>
		/// Overrides
		/// This method would be called when redrawed (InvalidateRow, Refresh, changed selected area)
		/// </summary>
		/// <param name="g">Graphics object, used by DataGrid</param>
		/// <param name="bounds">A rectangle object to paint</param>
		/// <param name="source">CurrencyManager</param>
		/// <param name="rowNum">Row number to paint</param>
		/// <param name="backBrush">Brush used on selected cell</param>
		/// <param name="foreBrush">Brush used on unseleted cell</param>
		/// <param name="alignToRight">Used in case of right-align text</param>
		protected override void Paint ( Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, 
			Brush backBrush, Brush foreBrush, bool alignToRight )
		{
			//shortcut DataGridTableStyle.DataGrid
			DataGrid dg = this.DataGridTableStyle.DataGrid;
			

			if (!dg.IsSelected(rowNum) && dg.CurrentRowIndex == rowNum)
			{
				int columnNum = dg.CurrentCell.ColumnNumber;			
			}        
        
			Color backColor, foreColor;

			//select the backBrush and foreBrush with some tests
			//rowNum = alternate color
			//rowNum =  selected back and fore color
			if ( dg.IsSelected( rowNum ) )
			{
				backColor = DataGridTableStyle.SelectionBackColor;
				foreColor = DataGridTableStyle.SelectionForeColor;
			}
			else
			{
				if (rowNum % 2 == 0)
					backColor = DataGridTableStyle.BackColor;
				else
					backColor = DataGridTableStyle.AlternatingBackColor;

				foreColor = DataGridTableStyle.ForeColor;
			}

			// The whole cell is filled first, so images and text are drawn over a clean
			// background.
			g.FillRectangle(new SolidBrush(backColor), bounds);			
			
			//Paint the text on the column
			string node_text = GetColumnValueAtRow( source, rowNum ).ToString();
        
			DataView dataView = (DataView)this.DataGridTableStyle.DataGrid.DataSource ;
			DataRow rowSource = dataView[rowNum].Row ;


			//query text...
			int id = System.Convert.ToInt32( rowSource[PlanTableDDF.ID] ) ;    
			// This is the horizontal step for each depth level: the button width plus
			// SEPARATION_WIDTH plus half of the extra width of the folder icon over the button.
			// For example, a 9-pixel button and a 16-pixel folder give 9 + 1 + (16 - 9) / 2 = 13
			// pixels, using integer division.
			int buttonWidth = m_imageTreeNodeCollapse.Width + SEPARATION_WIDTH + (m_imageFolderOpen.Width - m_imageTreeNodeCollapse.Width) / 2;
        
			PlanTableRowInfo rowInfo = (PlanTableRowInfo)m_rows[id];
			int rowDepth = rowInfo.depth;
			
			//paint left vertical line
			for(int i = 0; i < rowDepth; i++)
			{
				// A vertical line is drawn at level i only when this row lies strictly between the
				// first and last sibling recorded for that level. This comparison assumes that
				// sibling ids increase down the grid.
				if (rowInfo.siblings[i].count > 1 && rowInfo.siblings[i].startId < rowInfo.id && rowInfo.siblings[i].endId > rowInfo.id)
				{
					g.DrawImage(this.m_imageVerticalLine, bounds.X + i * buttonWidth, bounds.Y);
				}
			}
        
			int itemLeft = bounds.X + rowDepth * buttonWidth;
			int itemTop = bounds.Y;


			//workaround
			//if smaller value is assigned, bitmap is expanded.
			//in case of larger value, bitmap is expanded as is.
			int rowHeight = DataGridTableStyle.PreferredRowHeight;                         
			Bitmap imageTmp;            

			imageTmp = GetButtonImage(rowInfo);
			if (imageTmp != null)
			{
				// Images shorter than the preferred row height are centred vertically. Taller ones
				// are drawn from the top of the cell.
				if (rowHeight > imageTmp.Height)
				{
					itemTop = bounds.Y + (rowHeight - imageTmp.Height) / 2;
				}
				else
				{
					itemTop = bounds.Y;
				}
				g.DrawImage(imageTmp, itemLeft, itemTop);
				itemLeft += imageTmp.Width + SEPARATION_WIDTH;
        
			}        
			
			imageTmp = GetItemImage(rowInfo);
			if (imageTmp != null)
			{
				if (rowHeight > imageTmp.Height)
				{
					itemTop = bounds.Y + (rowHeight - imageTmp.Height) / 2;
				}
				else
				{
					itemTop = bounds.Y;
				}
				g.DrawImage(imageTmp, itemLeft, itemTop);
				itemLeft += imageTmp.Width + SEPARATION_TEXT_WIDTH;
			}        

			Rectangle tx = new Rectangle(itemLeft, bounds.Y + 2, bounds.Width - itemLeft, bounds.Height - 2);				
			// The text rectangle's width subtracts itemLeft, which already includes bounds.X, so
			// the width is measured from the grid's left edge rather than from the cell's left
			// edge.
			g.DrawString(node_text, dg.Font, new SolidBrush(foreColor), tx);
		} 

		/// <summary>
		/// Returns Hashtable object that contains whole PlanTableRowInfo objects.
		/// </summary>
		public Hashtable PlanTableRows
		{
			get
			{
				return m_rows;
			}
		}
	}

}
