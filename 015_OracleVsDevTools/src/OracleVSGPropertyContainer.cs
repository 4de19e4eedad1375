/*
 * Exposes an OracleUILPropertyContainer to component-model consumers such as property grids by
 * implementing ICustomTypeDescriptor over it. The wrapped container supplies the component and
 * class names, the property descriptors (each property's VSGProperty) and the default property,
 * while events, attributes, converter, editor and default event are reported as empty or null. The
 * parameterless GetProperties overload delegates to the filtered one. Each interface method wraps
 * its body in a try/catch that logs the exception through OracleSVCDbg.WriteLine and then rethrows
 * it.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// A class that implements ICustomTypeDescriptor and acts as a wrapper around
    /// OracleUILPropertyContainer so that VSG can get a list of properties to populate
    /// the GUI with.
    /// </summary>
    public class OracleVSGPropertyContainer:ICustomTypeDescriptor
    {
        #region Fields(1)

        /// <summary>
        /// Set once by the constructor and read by the name and property members, which dereference
        /// it directly.
        /// </summary>
        public readonly OracleUILPropertyContainer UILPropertyContainer;

        #endregion Fields

        #region Constructors(1)

        public OracleVSGPropertyContainer(OracleUILPropertyContainer uilPropertyContainer)
        {
            UILPropertyContainer = uilPropertyContainer;
        }

        #endregion Constructors

        #region Methods(12)

        #region ICustomTypeDescriptor Members(12)

        // Returns a type converter for this object.  
        public TypeConverter GetConverter()
        {
            try
            {
              return null;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              // A bare throw rethrows with the original stack trace, so logging here never
              // swallows the exception.
              throw;
            }
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            try
            {
              // An empty collection rather than null lets callers enumerate events without a null
              // check and get zero items.
              return EventDescriptorCollection.Empty;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        /// <summary>
        /// As an explicit interface implementation, this overload is reachable only through an
        /// ICustomTypeDescriptor reference.
        /// </summary>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
          try
            {
                return EventDescriptorCollection.Empty;
            }
            catch (Exception ex)
            {
              OracleSVCDbg.WriteLine(ex);
              throw;
            }
        }

        // Gets the name of this component instance.  
        public string GetComponentName()
        {
            try
            {
                // Maps a null instance name to an empty string, so callers always receive a
                // non-null name.
                if (UILPropertyContainer.InstanceName == null)
                {
                    return string.Empty;
                }
                return UILPropertyContainer.InstanceName;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        // Returns an instance of the object that owns this property. 
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            try
            {
                // Returns the wrapper itself for any descriptor passed in, including one that is
                // not among its properties.
                return this;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        public AttributeCollection GetAttributes()
        {
            try
            {
                return AttributeCollection.Empty;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        // Returns a collection that represents the properties of this component.  
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            try
            {
                ArrayList a = new ArrayList();

                // Attribute filtering supports hiding properties on property
                // grids.
                foreach (OracleUILProperty p in UILPropertyContainer.Properties)
                {
                    // A property is kept only if its descriptor's attributes match every attribute
                    // in the filter, so an empty filter keeps them all.
                    if (p.VSGProperty.Attributes.Matches(attributes))
                    {
                        a.Add(p.VSGProperty);
                    }
                }

                // ToArray with the element type builds a real PropertyDescriptor array so the cast
                // succeeds, and the order follows the container's enumeration order.
                return new PropertyDescriptorCollection((PropertyDescriptor[])
                                                        a.ToArray(typeof(PropertyDescriptor)));
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
          try
            {
                // Passing an empty filter array makes every property match, so this returns the
                // full, unfiltered list.
                return GetProperties(new Attribute[0]);
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        // Returns an editor of the specified type.  
        public object GetEditor(Type editorBaseType)
        {
            try
            {
                // Null tells the caller that no custom editor is provided for this component.
                return null;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        // Returns the default property.  
        public PropertyDescriptor GetDefaultProperty()
        {
            try
            {
                // Without this check, reading Current after MoveNext on an empty collection would
                // throw instead of returning null.
                if (UILPropertyContainer.Properties.Count == 0)
                {
                    return null;
                }
                IEnumerator myEnum = UILPropertyContainer.Properties.GetEnumerator();
                myEnum.MoveNext();
                // The default property is whichever property the container enumerates first.
                return ((OracleUILProperty)myEnum.Current).VSGProperty;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        // Returns the default event.  
        public EventDescriptor GetDefaultEvent()
        {
            try
            {
                return null;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        // Gets the class name of this component.  
        public string GetClassName()
        {
            try
            {
                // Like GetComponentName, this turns a null type name into an empty string.
                if (UILPropertyContainer.TypeName == null)
                {
                    return string.Empty;
                }
                return UILPropertyContainer.TypeName;
            }
            catch (Exception e)
            {
              OracleSVCDbg.WriteLine(e);
              throw;
            }
        }

        #endregion ICustomTypeDescriptor Members

        #endregion Methods
    }
}
