using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;

namespace Oracle.VsDevTools
{
	#region OracleVSGDragDropCompToolboxItem

	/// <summary>
	/// Component "tool box" drag and drop logic for VSG.
	/// </summary>
	internal sealed class OracleVSGDragDropCompToolboxItem : ToolboxItem
	{
		#region Private Data

		/// <summary>
		/// Supplies the components; it must be set because CreateComponentsCore calls it without a
		/// null check.
		/// </summary>
		OracleVSGDragDropCompBase m_owner;
		
		#endregion

		#region Constructors
		
		/// <summary>
		/// Creates a OracleVSGDragDropCompToolboxItem with a supplied owner.
		/// </summary>
		/// <param name="owner">
		/// The component that owns this drag/drop item.
		/// </param>
		internal OracleVSGDragDropCompToolboxItem(OracleVSGDragDropCompBase owner)
		{
			m_owner = owner;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Creates components for a drag/drop operation.
		/// </summary>
		/// <param name="host">
		/// The <see cref="IDesignerHost"/> that will host/own created components.
		/// </param>
		/// <returns>
		/// An array containing the component(s) that were created.
		/// </returns>
		protected override IComponent[] CreateComponentsCore(IDesignerHost host)
		{
			try
			{
				// Any exception is logged and turned into an empty array, so a failed drop creates
				// nothing instead of failing inside the designer.
				return m_owner.OnCreateComponents(host);
			}
			catch (Exception e)
			{
				OracleSVCDbg.Assert(false, "Unexpected exception.");
				OracleSVCDbg.WriteLine(e);
				return new IComponent[] {};
			}
		}
		
		#endregion
	}
	#endregion
}
