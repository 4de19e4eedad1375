// One side of the schema compare code difference control (OracleScCodeDifferenceControl): a caption
// label over a code editor; the difference control names the two as m_vCodeEditorLabel and
// m_vCodeEditor of its source and target sides.
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    /// <summary>
    /// A code editor with its caption above it.
    /// </summary>
    internal class OracleScCodeEditorControl : UserControl
    {
        internal Label m_vCodeEditorLabel;
        internal OracleScEditorControl m_vCodeEditor;

        public OracleScCodeEditorControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.m_vCodeEditorLabel = new Label();
            this.m_vCodeEditor = new OracleScEditorControl();
            this.SuspendLayout();
            // 
            // m_vCodeEditorLabel
            // 
            this.m_vCodeEditorLabel.Dock = DockStyle.Top;
            this.m_vCodeEditorLabel.Name = "m_vCodeEditorLabel";
            this.m_vCodeEditorLabel.Size = new Size(262, 17);
            this.m_vCodeEditorLabel.TabIndex = 0;
            // 
            // m_vCodeEditor
            // 
            this.m_vCodeEditor.Dock = DockStyle.Fill;
            this.m_vCodeEditor.Name = "m_vCodeEditor";
            this.m_vCodeEditor.TabIndex = 1;
            // 
            // OracleScCodeEditorControl
            // 
            this.Controls.Add(this.m_vCodeEditor);
            this.Controls.Add(this.m_vCodeEditorLabel);
            this.Name = "OracleScCodeEditorControl";
            this.Size = new Size(262, 226);
            this.ResumeLayout(false);
        }
    }
}
