using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace Oracle.DataAccess.Client
{
	/// <include file='../../../Core/doc/Client/OracleParameterTypeConverter.uex' path='docs/ShouldSerializeValue/*' />
    public class OracleParameterTypeConverter : TypeConverter
    {
        /// <summary>
        /// Return whether the given Type can be converted to another Type.
        /// 
        /// If the target Type is InstanceDescriptor, then this method will return true.
        /// 
        /// Otherwise, the return result from Base's CanConvertTo will be returned.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context.
        /// </param>
        /// <param name="destinationType">
        /// A Type that is converted to.
        /// </param>
        /// <returns>
        /// True if the destinationType is InstanceDescriptor
        /// </returns>
		/// <include file='../../../Core/doc/Client/OracleParameterTypeConverter.uex' path='docs/CanConvertTo/*' />
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // This converter can only convert to an InstanceDescriptor.
            if (destinationType == typeof(InstanceDescriptor))
            {
                // Answering true makes designers ask ConvertTo for an InstanceDescriptor when they
                // generate code for the parameter.
                return true;
            }
            // Let base determine whether this converter can convert
            // to the target type.
            return base.CanConvertTo(context, destinationType);
        }


        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">
        /// An ITypeDescriptorContext that provides a format context.
        /// </param>
        /// <param name="culture">
        /// An optional CultureInfo object that is the CultureInfo to use as the current culture.
        /// </param>
        /// <param name="value">
        /// The Object to convert.
        /// </param>
        /// <param name="destinationType">
        /// The Type to convert the value parameter to.
        /// </param>
        /// <returns>
        /// The converted object.  If value is an OracleParameter, then an InstanceDescriptor is the
        /// return type.
        /// 
        /// For all other cases, the value is converted per the TypeConverter.ConvertTo method.
        /// </returns>
		/// <include file='../../../Core/doc/Client/OracleParameterTypeConverter.uex' path='docs/ConvertTo/*' />
        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destinationType)
        {
            // Any failure here, such as a value type with no public parameterless constructor, is
            // swallowed so the base converter can either convert or throw its own exception.
            try
            {
                // A designer serializes a parameter to code through an InstanceDescriptor; a null
                // value skips this path and goes to the base converter.
                if ((value != null) && (destinationType == typeof(InstanceDescriptor)))
                {
                    // Since OracleParameter has a default constructor, and because all the properties
                    // are read/write, no arguments to the constructor are needed.
                    ConstructorInfo ci = value.GetType().GetConstructor(new Type[] { });
                    // The final false marks the descriptor as incomplete, so the serializer writes
                    // the parameterless constructor call and then assigns each property
                    // separately.
                    return (new InstanceDescriptor(ci, new object[] { }, false));
                }
            }
            catch 
            {
                // intentionally ignore any errors during conversion
            }


            // Note: If we are here, and we are trying to convert an OracleParameter to any type, other than an
            //       InstanceDescriptor, an exception will be generated during the base.ConvertTo call.

            // Allow the base TypeConverter to convert the object on our behalf.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
