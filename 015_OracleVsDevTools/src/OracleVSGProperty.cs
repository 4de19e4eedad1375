/*
 * Exposes one OracleUILProperty as a read-only PropertyDescriptor, so a property grid can show it
 * under its category with its description. Every value is read from the wrapped property at call
 * time. GetValue returns its Value whatever component is passed, and PropertyType is that value's
 * runtime type. Writes and resets are ignored, and ShouldSerializeValue and CanResetValue return
 * false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Oracle.VsDevTools
{
    public sealed class OracleVSGProperty : PropertyDescriptor
    {
        /// <summary>
        /// The wrapped property. Every getter reads it at call time, so changes to it show up
        /// without recreating the descriptor.
        /// </summary>
        public readonly OracleUILProperty UILProperty;

        // The descriptor's name is the wrapped property's display name (a member name may not be
        // empty, so an unnamed property gets its type's name).
        public OracleVSGProperty(OracleUILProperty uilProperty)
            : base(String.IsNullOrEmpty(uilProperty.DisplayName) ? typeof(OracleUILProperty).Name : uilProperty.DisplayName, null)
        {
            UILProperty = uilProperty;
        }

        public override bool CanResetValue(object component)
        {
            try
            {
                return false;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                throw x;
            }
        }
        public override bool IsReadOnly
        {
            get
            {
                try
                {
                    return true;
                }
                catch (Exception x)
                {
                    OracleSVCDbg.WriteLine(x);
                    throw x;
                }
            }
        }
        /// <summary>
        /// Ignores the value; the descriptor is read-only through both IsReadOnly and
        /// ReadOnlyAttribute.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }
        public override void ResetValue(object component)
        {
        }
        public override bool ShouldSerializeValue(object component)
        {
            try
            {
                return false;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                throw x;
            }
        }

        public override string Category
        {
            get
            {
                try
                {
                    return UILProperty.Category;
                }
                catch (Exception x)
                {
                    OracleSVCDbg.WriteLine(x);
                    throw x;
                }
            }
        }

        public override Type ComponentType
        {
            get
            {
                try
                {
                    // Reports OracleVSGPropertyContainer as the owning type, although GetValue
                    // ignores its component argument.
                    return typeof(OracleVSGPropertyContainer);
                }
                catch (Exception x)
                {
                    OracleSVCDbg.WriteLine(x);
                    throw x;
                }
            }
        }

        public override string DisplayName
        {
            get
            {
                try
                {
                    // A null display name shows as empty here, while the descriptor's Name falls
                    // back to the type name.
                    if (UILProperty.DisplayName == null)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        return UILProperty.DisplayName;
                    }
                }
                catch (Exception x)
                {
                    OracleSVCDbg.WriteLine(x);
                    throw x;
                }
            }
        }
        protected override void FillAttributes(System.Collections.IList attributeList)
        {
            try
            {
                // The description is added only when present. Browsable follows the wrapped
                // Visible flag, and the property is marked read-only and not design-only.
                if (UILProperty.Description != null)
                {
                    attributeList.Add(new DescriptionAttribute(UILProperty.Description));
                }

                attributeList.Add(new DesignOnlyAttribute(false));
                attributeList.Add(new BrowsableAttribute(UILProperty.Visible));
                attributeList.Add(new ReadOnlyAttribute(true));
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                throw x;
            }
        }

        public override object GetValue(object component)
        {
            try
            {
                return UILProperty.Value;
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                throw x;
            }
        }
        public override Type PropertyType
        {
            get
            {
                try
                {
                    // Derived from the current value, so the type can change as the value does: a
                    // value of 42 gives Int32, and null gives object.
                    if (UILProperty.Value == null)
                    {
                        return typeof(object);
                    }
                    else
                    {
                        return UILProperty.Value.GetType();
                    }
                }
                catch (Exception x)
                {
                    OracleSVCDbg.WriteLine(x);
                    throw x;
                }
            }
        }

        private static int g_nextId;
    }

}
