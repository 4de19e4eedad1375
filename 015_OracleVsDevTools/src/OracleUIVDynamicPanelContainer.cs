namespace Oracle.VsDevTools {
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.Collections;
	using System.ComponentModel.Design;

	/// <summary>
	/// This control acts as a single panel with its size determined by what
	/// is active in it, which can be set to be any of its children panels.
	/// </summary>
	[Designer(typeof(OracleUIVDynamicPanelContainerDesigner))]
	public class OracleUIVDynamicPanelContainer : UserControl {
		/// <summary>
		/// Custom backing delegate for UsePanelSizeChanged; the event is raised only from the
		/// UsePanelSize setter, and only when the value actually changes.
		/// </summary>
		private EventHandler m_usePanelSizeChanged;
		private OracleUIVDynamicPanel m_activePanel;
		private bool m_drawExtras;
		private bool m_usePanelSize;
		private Size m_noActivePanelSize;
		private bool m_removingControl;

		public event EventHandler UsePanelSizeChanged
		{
			add
			{
				m_usePanelSizeChanged = (EventHandler) System.Delegate.Combine(m_usePanelSizeChanged, value);
			}
			remove
			{
				m_usePanelSizeChanged = (EventHandler) System.Delegate.Remove(m_usePanelSizeChanged, value);
			}
		}

		public OracleUIVDynamicPanelContainer() {
			// Until a panel is active, the container keeps its default size; OnResize later
			// overwrites this with the user's size while UsePanelSize is on and no panel is
			// active.
			m_noActivePanelSize = DefaultSize;
			m_usePanelSize = false;
		}

		protected override void OnCreateControl() 
		{
			// Extras are turned on by default only when the control is created in the designer;
			// DrawExtras can still be toggled afterwards.
			m_drawExtras = DesignMode;
			base.OnCreateControl();
		}

		/// <summary>
		/// Gets or sets which panel is active in the container.
		/// </summary>
		public OracleUIVDynamicPanel ActivePanel {
			get {
				return m_activePanel;
			}
			set {
				if ( value != m_activePanel ) {
					// A panel that is not a direct child is ignored silently rather than throwing,
					// so the active panel stays unchanged.
					if ( (value != null) && (value.Parent != this) ) {
						return;
					}

					if ( m_activePanel != null ) {
						// While a control is being removed, the outgoing panel is not hidden,
						// because its visibility is already being torn down with the removal.
						if ( ! m_removingControl ) {
							SetPanelVisible(m_activePanel, false);
						}
						// Unsubscribe before the field is replaced; otherwise the old panel's
						// resizes would keep relaying out the container.
						m_activePanel.SizeChanged -= new EventHandler(this.OnActivePanelSizeChanged);
					}

					m_activePanel = value;
				
					if ( m_activePanel != null ) {
						// Shown before the SizeChanged subscription, so making it visible does not
						// trigger a relayout before UpdateLayout below runs.
						SetPanelVisible(m_activePanel, true);
						m_activePanel.SizeChanged += new EventHandler(this.OnActivePanelSizeChanged);
					}

					UpdateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the active panel.
		/// </summary>
		public string ActivePanelName {
			get {
				if ( m_activePanel == null ) {
					return null;
				}
				else {
					return m_activePanel.Name;
				}
			}
			set {
				if ( ActivePanelName != value ) {
					if ( value == null ) {
						ActivePanel = null;
					}
					else {
						// Every child is a dynamic panel, because OnControlAdded rejects anything
						// else, so this cast cannot fail. If several panels share the name, the
						// last match wins. An unknown name leaves the active panel unchanged.
						foreach ( OracleUIVDynamicPanel panel in this.Controls ) {
							if ( panel.Name == value ) {
								ActivePanel = panel;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the size that the control defaults to when there is no
		/// active panel.
		/// </summary>
		public Size NoActivePanelSize {
			get {
				return m_noActivePanelSize;
			}
			set {
				if ( m_noActivePanelSize != value ) {
					m_noActivePanelSize = value;

					UpdateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether or not to size the container to the active panel.
		/// </summary>
		public bool UsePanelSize {
			get {
				return m_usePanelSize;
			}
			set {
				if ( m_usePanelSize != value ) {
					m_usePanelSize = value;
					if (m_usePanelSizeChanged != null)
						m_usePanelSizeChanged(this, new EventArgs());

					UpdateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether or not to draw extra information in the designer.
		/// </summary>
		[DesignOnly(true),Category("Design")]
		public bool DrawExtras {
			get {
				return m_drawExtras;
			}
			set {
				if ( m_drawExtras != value ) {
					m_drawExtras = value;
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Calculates and lays out the container size.
		/// </summary>
		private void UpdateLayout() {
			Size size;

			// With UsePanelSize on, the container takes the active panel's size, or
			// NoActivePanelSize when none is active. With it off, the current size is kept, so no
			// resize happens.
			if ( m_usePanelSize ) {
				if ( m_activePanel == null ) {
					size = m_noActivePanelSize;
				}
				else {
					size = m_activePanel.Size;
				}
			}
			else {
				size = this.Size;
			}

			// The size is only assigned when it differs, because setting Size raises OnResize and
			// OnSizeChanged, which call UpdateLayout again; the comparison ends that cycle.
			if ( this.Size != size ) {
				this.Size = size;
			}
		}

		/// <summary>
		/// Sets whether or not the specified panel is visible.
		/// </summary>
		/// <param name="panel">the panel</param>
		/// <param name="visible">whether or not the panel should be visible
		///                       (true) or invisible (false)</param>
		private void SetPanelVisible(OracleUIVDynamicPanel panel, bool visible) {	
			if ( panel.Visible != visible ) {
				// The handler is detached around the change so that OnPanelVisibleChanged does not
				// fight this deliberate visibility change.
				panel.VisibleChanged -= new EventHandler(this.OnPanelVisibleChanged);
				panel.Visible = visible;
				panel.VisibleChanged += new EventHandler(this.OnPanelVisibleChanged);
			}
		}

		protected override void OnResize(EventArgs e) {
			// A user resize is pushed into the source of the size first: the active panel, or
			// NoActivePanelSize. That way UpdateLayout, which reads from that source, does not
			// snap the container back.
			if ( m_usePanelSize ) {
				if ( m_activePanel == null ) {
					m_noActivePanelSize = this.Size;
				}
				else {
					m_activePanel.Size = this.Size;
				}
			}
			if ( DesignMode ) {
				Refresh();
			}
			UpdateLayout();
			base.OnResize(e);
		}

		/// <summary>
		/// Allows only OracleUIVDynamicPanels in the container.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlAdded(ControlEventArgs e) {
			if ( ! (e.Control is OracleUIVDynamicPanel) ) {
				// Any other child type throws here, which keeps the casts in ActivePanelName, the
				// designer verbs and the visibility handler valid.
				throw new Exception("Only OracleUIVDynamicPanel can be added to OracleUIVDynamicPanelContainer");
			}

			base.OnControlAdded(e);

			OracleUIVDynamicPanel panel = (OracleUIVDynamicPanel) e.Control;

			// New panels start hidden; only activating a panel through ActivePanel shows it.
			panel.Visible = false;
			panel.VisibleChanged += new EventHandler(this.OnPanelVisibleChanged);
		}

		/// <summary>
		/// Makes it so that you can't remove the panel from
		/// the container in the designer without first setting
		/// the active panel to null.
		/// 
		/// This basically makes it so that ActivePanel will
		/// always be set to at least "(none)" and that it
		/// won't attempt to remove the panel until ActivePanel
		/// is set back to "(none)".
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlRemoved(ControlEventArgs e) {
			if ( e.Control is OracleUIVDynamicPanel ) {
				OracleUIVDynamicPanel panel = (OracleUIVDynamicPanel) e.Control;

				// The flag stops the ActivePanel setter from calling SetPanelVisible on a panel
				// that is leaving; the finally block clears it even if the setter throws.
				m_removingControl = true;
				try {
					// Removing the active panel clears the active panel; removing any other
					// panel leaves the active panel as it is.
					if ( panel == m_activePanel ) {
						ActivePanel = null;
					}
					panel.VisibleChanged -= new EventHandler(this.OnPanelVisibleChanged);
				}
				finally {
					m_removingControl = false;
				}
			}
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// Draws the extras if this.DrawExtras is true and draws a message for
		/// there being no active panel.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e) {
			if ( DesignMode && m_drawExtras ) {
				DrawDashedRectangle(e.Graphics, 0, 0, Width - 1, Height - 1);

				if ( ! m_usePanelSize ) {
					// The inner rectangle outlines the dock padding area and is drawn only when
					// the container is not sized to the panel. For example, with a padding of 8 on
					// every side and a width of 200, it starts at x=7 and is 185 wide.
					DrawDashedRectangle(e.Graphics, 
						DockPadding.Left - 1,
						DockPadding.Top - 1,
						Width - DockPadding.Left - DockPadding.Right + 1,
						Height - DockPadding.Top - DockPadding.Bottom + 1);
				}

				if ( m_activePanel == null ) {
					PointF point;

					if ( m_usePanelSize ) {
						point = new PointF(1, 1);
					}
					else {
						point = new PointF(DockPadding.Left + 1,
							DockPadding.Top + 1);
					}
					e.Graphics.DrawString("(No active panel)", new Font("Tahoma", 8),
						SystemBrushes.ControlDark, point);
				}
			}

			base.OnPaint(e);
		}

		/// <summary>
		/// Draws a dashed-hatch rectangle.
		/// </summary>
		/// <param name="g">the graphics object to draw with</param>
		/// <param name="x">the x coordinate</param>
		/// <param name="y">the y coordinate</param>
		/// <param name="w">the width</param>
		/// <param name="h">the height</param>
		private void DrawDashedRectangle(Graphics g, int x, int y, int w, int h) {
			HatchBrush brush = new HatchBrush(HatchStyle.DarkDownwardDiagonal,
				SystemColors.ControlDark, BackColor);
			// Four 1-pixel strips form the outline; the right and bottom strips sit at x+w and
			// y+h, so the drawn box covers w+1 by h+1 pixels.
			g.FillRectangles(brush, new Rectangle[] {new Rectangle(x, y, w, 1),
				new Rectangle(x, y, 1, h), new Rectangle(x, y + h, w, 1),
				new Rectangle(x + w, y, 1, h)});
		}

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);
			UpdateLayout();
		}

		/// <summary>
		/// Event handler for visible changes on panels.  If we become
		/// visible, make sure we are the ActivePanel.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPanelVisibleChanged(object sender, EventArgs e) {
			OracleUIVDynamicPanel panel = (OracleUIVDynamicPanel) sender;

			// This forces the rule that only the active panel is ever visible: any outside attempt
			// to show or hide a panel is reverted here. Reassigning Visible raises VisibleChanged
			// again, but the second pass sets the same value and stops.
			panel.Visible = (panel == m_activePanel);
		}

		/// <summary>
		/// Event handler for size change on active panel.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnActivePanelSizeChanged(object sender, EventArgs e) {
			UpdateLayout();
		}
	}

	/// <summary>
	/// Simplistic designer for the OracleUIVDynamicPanelContainer
	/// </summary>
	public class OracleUIVDynamicPanelContainerDesigner : ParentControlDesigner {
		private OracleUIVDynamicPanelContainer m_control;

		public OracleUIVDynamicPanelContainerDesigner() 
		{}

		public override void Initialize(IComponent component) {
			base.Initialize(component);
			m_control = (OracleUIVDynamicPanelContainer) component;
		}

		public override DesignerVerbCollection Verbs {
			get {
				// Verbs are rebuilt on every read, so the list of "Activate" entries always
				// matches the current child panels.
				ArrayList list = new ArrayList();
				list.Add(new DesignerVerb("Select Container", 
					new OracleUIVDynamicPanelSelectContainerVerbHandler(m_control).EventHandler));
				list.Add(new DesignerVerb("Add Panel",
					new OracleUIVDynamicPanelAddPanelVerbHandler(m_control).EventHandler));

				foreach ( OracleUIVDynamicPanel panel in m_control.Controls ) {
					list.Add(new DesignerVerb("Activate " + panel.Name,
						new OracleUIVDynamicPanelActivatePanelVerbHandler(m_control, panel).EventHandler));
				}

				return new DesignerVerbCollection(
					(DesignerVerb[]) list.ToArray(typeof(DesignerVerb)));
			}
		}

		protected override void OnDragDrop
			(System.Windows.Forms.DragEventArgs de) {
			if ( de.Data is OracleUIVDynamicPanel ) {
				de.Effect = DragDropEffects.Copy;
			}
			else {
				de.Effect = DragDropEffects.None;
			}
		}

		protected override void OnDragEnter
			(System.Windows.Forms.DragEventArgs de) {
			if ( de.Data is OracleUIVDynamicPanel ) {
				de.Effect = DragDropEffects.Copy;
			}
			else {
				de.Effect = DragDropEffects.None;
			}
		}

		protected override void OnDragOver
			(System.Windows.Forms.DragEventArgs de) {
			if ( de.Data is OracleUIVDynamicPanel ) {
				de.Effect = DragDropEffects.Copy;
			}
			else {
				de.Effect = DragDropEffects.None;
			}
		}

		protected override void OnGiveFeedback
			(GiveFeedbackEventArgs e) {
			e.UseDefaultCursors = true;
		}

		protected override void PreFilterProperties(IDictionary properties) {
			base.PreFilterProperties (properties);

			// ActivePanelName is hidden from the property grid, so the designer edits only
			// ActivePanel.
			properties.Remove("ActivePanelName");
		}

		/// <summary>
		/// Handles activating a panel as a verb in the designer.
		/// </summary>
		internal class OracleUIVDynamicPanelActivatePanelVerbHandler {
			private OracleUIVDynamicPanelContainer m_container;
			private OracleUIVDynamicPanel m_panel;

			public OracleUIVDynamicPanelActivatePanelVerbHandler
				(OracleUIVDynamicPanelContainer container, 
				OracleUIVDynamicPanel panel) {
				m_container = container;
				m_panel = panel;
			}

			public EventHandler EventHandler {
				get {
					return new EventHandler(OnVerb);
				}
			}

			private void OnVerb(object sender, EventArgs e) {
				m_container.ActivePanel = m_panel;
			}
		}

		/// <summary>
		/// Handles adding a panel as a verb in the designer.
		/// </summary>
		internal class OracleUIVDynamicPanelAddPanelVerbHandler {
			private OracleUIVDynamicPanelContainer m_container;

			public OracleUIVDynamicPanelAddPanelVerbHandler
				(OracleUIVDynamicPanelContainer container) {
				m_container = container;
			}

			public EventHandler EventHandler {
				get {
					return new EventHandler(OnVerb);
				}
			}

			private void OnVerb(object sender, EventArgs e) {
				// Assumes the container is sited in a designer whose container is an
				// IDesignerHost.
				IDesignerHost host = (IDesignerHost) m_container.Site.Container;

				// Created through the host so the new panel gets a designer site and is serialized
				// with the form.
				OracleUIVDynamicPanel panel = (OracleUIVDynamicPanel)
					host.CreateComponent(typeof(OracleUIVDynamicPanel));

				m_container.Controls.Add(panel);

				m_container.ActivePanel = panel;
			}
		}

		/// <summary>
		/// Handles selecting the container as a verb in the designer.
		/// </summary>
		internal class OracleUIVDynamicPanelSelectContainerVerbHandler {
			private OracleUIVDynamicPanelContainer m_container;

			public OracleUIVDynamicPanelSelectContainerVerbHandler
				(OracleUIVDynamicPanelContainer container) {
				m_container = container;
			}

			public EventHandler EventHandler {
				get {
					return new EventHandler(OnVerb);
				}
			}

			private void OnVerb(object sender, EventArgs e) {
				IDesignerHost host = (IDesignerHost) m_container.Site.Container;
				ISelectionService selService = (ISelectionService)
					host.GetService(typeof(ISelectionService));

				selService.SetSelectedComponents(new Control[] {m_container});
			}		
		}
	}
}
