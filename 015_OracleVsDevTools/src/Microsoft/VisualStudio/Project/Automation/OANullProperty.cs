using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using EnvDTE;

namespace Microsoft.VisualStudio.Project.Automation
{
    #region OANullProperty
    /// <summary>
    /// This class is returned when the user attempts to access a property
    /// that doesn't exist (due to a lack of support for it in the CATID_PropertiesProvider
    /// component, most likely). This allows us to expose a property that has the same name
    /// as one in our EnvDTE object model, but will not cause our object from showing up in the dictionary
    /// for the Properties EnvDTE object model. If trying to get any of the properties, empty string will
    /// be the returned value.
    /// </summary>
    [ComVisible(true)]
    public class OANullProperty : Property
    {
        #region fields
        /// <summary>
        /// This members holds on to the Automation object that created this instance.
        /// </summary>
        private OAProperties parent;
        #endregion
        #region ctors
        /// <summary>
        /// Constructor for the OANullProperty class.
        /// </summary>
        public OANullProperty(OAProperties parent)
        {
            // parent may be stored as null, but the Object getter dereferences it and then throws.
            this.parent = parent;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns the EnvDTE.Property object that contains this EnvDTE.Property object.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "System.String", Justification = "Required to be a string by the core automation model")]
        public object Application
        {
            get 
            {
                // Returns an empty string instead of an application object, so callers must not
                // cast this value to an automation type.
                return string.Empty; 
            }
        }

        /// <summary>
        /// Gets the EnvDTE.Properties collection in which the EnvDTE.Property object is contained (as a child object).
        /// </summary>
        public EnvDTE.Properties Collection
        {
            get 
            {
                // Collection and Parent return the same OAProperties instance.
                return this.parent; 
            }
        }


        /// <summary>
        /// Gets the top-level extensibility object.
        /// </summary>
        public EnvDTE.DTE DTE
        {
            get 
            { 
                // Unlike the string getters, this returns null, so callers must check it before
                // use.
                return null; 
            }
        }

        /// <summary>
        /// Sets the value of the indexed property. Also parameters index1, index2, index3, and index4 are defined by the type of indexed property being set.
        /// </summary>
        /// <param name="index1">Required, index into the parameter</param>
        /// <param name="index2">Optional, second index into a parameter.</param>
        /// <param name="index3">Optional, third index into a parameter.</param>
        /// <param name="index4">Optional, fourth index into a parameter.</param>
        /// <returns>Returns the object.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "Required to be this name per the core automation model")]
        public object get_IndexedValue(object index1, object index2, object index3, object index4)
        {
            // All four indices are ignored and the value is always an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Sets the value of the indexed property. Also, parameters index1, index2, index3, and index4 are defined by the type of indexed property being set.
        /// </summary>
        /// <param name="value">Required, the value of the parameter. Data type depends on the property being set.</param>
        public void let_Value(object value)
        {
        }

        /// <summary>
        /// Gets the name of the property. For parameterized properties setting this simply returns the property without parameters.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "System.String", Justification = "Required to be a string by the core automation model")]
        public string Name
        {
            get
            {
                // An empty name means this placeholder is never mistaken for a real named
                // property.
                return string.Empty; 
            }
        }

        /// <summary>
        /// Gets the number of index parameters for a given property.
        /// </summary>
        public Int16 NumIndices
        {
            get 
            { 
                // Zero indices tells callers not to try indexed access.
                return (short)0;
            }
        }

        /// <summary>
        /// Gets or sets the underlying Property object.
        /// </summary>
        public object Object 
        {
            get 
            { 
                // This is the only member that reaches real data, the parent's Target. Assignments
                // to it are ignored.
                return this.parent.Target; 
            }
            set 
            {
            }
        }


        /// <summary>
        /// Gets the parent object for the DTE object, which is the object that contains the DTE object.
        /// </summary>
        public Properties Parent
        {
            get 
            { 
                return this.parent;
            }
        }

        /// <summary>
        /// Sets the value of the indexed property. Also parameters index1, index2, index3, and index4 are defined by the type of indexed property being set.
        /// </summary>
        /// <param name="index1">Required, index into the parameter.</param>
        /// <param name="index2">Optional, second index into a parameter.</param>
        /// <param name="index3">Optional, third index into a parameter.</param>
        /// <param name="index4">Optional, fourth index into a parameter.</param>
        /// <param name="value">Sets the value of the parameter. Data type depends on the property being set.</param>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "Required to be this name per the core automation model")]
        public void set_IndexedValue(object index1, object index2, object index3, object index4, object value)
        {
        }

        /// <summary>
        /// Gets or sets the value of the property represented by the Property object.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Value", Justification = "Required to be this name per the core automation model")]
        public object Value
        {
            get 
            {
                return string.Empty; 
            }
            // Assigned values are discarded, so the getter keeps returning an empty string.
            set 
            {
            }
        }
        #endregion
    }
    #endregion
}
