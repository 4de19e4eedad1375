/*
 * Holds a list of properties together with an instance name and a type name, and raises one
 * Changed event per batch of edits. Every mutation calls OnChange, which sets a shared flag inside
 * its own BeginUpdate/EndUpdate pair. EndUpdate raises Changed only when the nesting counter is
 * back at zero and the flag is set. Outside a batch, each change raises the event at once. Inside
 * a caller's BeginUpdate/EndUpdate, the event waits for the outermost EndUpdate.
 */
using System;
using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public sealed class OracleUILPropertyContainer
    {
        /// <summary>
        /// Created in the constructor with a reference back to this container, and never reassigned
        /// because it is readonly.
        /// </summary>
        public readonly OracleVSGPropertyContainer VSGPropertyContainer;

        private string m_instanceName;
        private string m_typeName;

        private ArrayList m_properties;

        /// <summary>
        /// Nesting depth of open BeginUpdate calls. Each BeginUpdate must be matched by one
        /// EndUpdate, or the event stays suppressed.
        /// </summary>
        private int m_beginUpdates;
        private bool m_changed;
        /// <summary>
        /// Occurs after a change has been made and all updates are complete. 
        /// This event occurs only if EndUpdate() methods have balanced 
        /// the changes made.
        /// </summary>
        public event EventHandler Changed;

        public OracleUILPropertyContainer()
        {
            VSGPropertyContainer = new OracleVSGPropertyContainer(
                    this );


            m_instanceName = null;
            m_typeName = null;

            m_properties = new ArrayList();
        }

        public string InstanceName
        {
            get
            {
                return m_instanceName;
            }
            set
            {
                // String inequality compares values, so assigning an equal string does not raise
                // Changed.
                if ( m_instanceName != value )
                {
                    m_instanceName = value;
                    OnChange();
                }
            }
        }// end of InstanceName


        public string TypeName
        {
            get
            {
                return m_typeName;
            }
            set
            {
                if ( m_typeName != value )
                {
                    m_typeName = value;
                    OnChange();
                }
            }
        }// end of TypeName


        public OracleUILProperty AddProperty( OracleUILProperty property )
        {
            // A property already in the list is ignored, which avoids subscribing the same handler
            // twice. The argument is returned either way.
            if ( !m_properties.Contains( property ) )
            {
                m_properties.Add( property );
                property.Changed += new EventHandler( this.OnPropertyChanged );
                OnChange();
            }

            return property;
        }// end of AddProperty()


        public void RemoveProperty( OracleVSGProperty property )
        {
            // The batch makes the OnChange below raise its event at the closing EndUpdate. The
            // finally block keeps the counter balanced even when the body throws.
            BeginUpdate();

            try
            {
                // The list holds the wrapped properties; removing one also unhooks its handler.
                if ( m_properties.Contains( property.UILProperty ) )
                {
                    m_properties.Remove( property.UILProperty );
                    property.UILProperty.Changed -= new EventHandler( this.OnPropertyChanged );
                    OnChange();
                }
            }
            finally
            {
                EndUpdate();
            }

        }// end of RemoveProperty()

        public void Clear()
        {
            BeginUpdate();

            try
            {
                foreach ( OracleUILProperty property in m_properties )
                {
                    // Every handler is unhooked before the list is emptied, so cleared properties
                    // no longer notify this container.
                    property.Changed -= new EventHandler( this.OnPropertyChanged );
                }
                m_properties.Clear();
                // Flags a change even when the list was already empty.
                OnChange();
            }
            finally
            {
                EndUpdate();
            }
        }// end of Clear


        private void OnPropertyChanged( object sender, EventArgs args )
        {
            try
            {
                // Exceptions from Changed subscribers are logged and swallowed, so they do not
                // propagate back into the property that raised the event.
                OnChange();
            }
            catch ( Exception ex )
            {
                OracleSVCDbg.WriteLine( ex );
            }
        }// end of OnPropertyChanged()


        private void OnChange()
        {
            // Example: outside a batch the counter goes 0→1→0, so EndUpdate fires Changed now.
            // Inside a batch it goes 1→2→1, so the event waits.
            BeginUpdate();
            m_changed = true;
            EndUpdate();
        }// end of OnChange()


        public void BeginUpdate()
        {
            m_beginUpdates++;
        }// end of BeginUpdate()


        public void EndUpdate()
        {
            m_beginUpdates--;

            // The event needs the counter at exactly zero. An extra EndUpdate drives it negative,
            // and no later call can fire the event.
            if ( ( m_beginUpdates == 0 ) && ( m_changed ) && ( Changed != null ) )
            {
                Changed( this, new EventArgs() );
            }
        }// end of EndUpdate()


        public ICollection Properties
        {
            get
            {
                // Returns the list itself rather than a copy.
                return ( m_properties );
            }

        }

    }// end of class OracleUILPropertyContainer
}
