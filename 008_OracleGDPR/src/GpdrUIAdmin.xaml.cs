/*
 * Code-behind for an admin user control that exposes its three text boxes as a typed purge date
 * range and a year count, converting the text on every read and write.
 */
using System;
using System.Windows.Controls;

namespace Oracle.GDPR
{
    /// <summary>
    /// Interaction logic for GpdrUIAdmin.xaml
    /// </summary>
    public partial class GpdrUIAdmin : UserControl
    {
        private IGdprDataController m_controller;
        public IGdprDataController Controller
        {
            get { return m_controller; }
            set { m_controller = value; }
        }

        public GpdrUIAdmin()
        {
            InitializeComponent();
        }

        public DateTime PurgeFrom
        {
            get
            {
                // Parses with the current culture on each read, so text that isn't a date,
                // including an empty box, throws FormatException.
                return Convert.ToDateTime(this.TextBox1.Text);
            }
            set
            {
                // Written with the current culture, which is the culture the getter parses, so a
                // value that is set reads back to the second.
                this.TextBox1.Text = value.ToString();
            }
        }

        public DateTime PurgeTo
        {
            get
            {
                return Convert.ToDateTime(this.TextBox2.Text);
            }
            set
            {
                this.TextBox2.Text = value.ToString();
            }
        }

        public int AutoPurgeYears
        {
            get
            {
                // Empty or non-numeric text throws FormatException, and a number beyond the Int32
                // range throws OverflowException.
                return Convert.ToInt32(this.TextBox3.Text);
            }
            set
            {
                this.TextBox3.Text = value.ToString();
            }
        }
    }
}
