using System;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Describes whether a type takes a size and/or a precision.
	/// </summary>
	internal struct TypeProperties
	{
		/// <summary>
		/// Whether the type takes a size
		/// </summary>
		internal bool SizeType;
		/// <summary>
		/// Whether the type takes a precision
		/// </summary>
		internal bool PrecisionType;
		/// <summary>
		/// The type information
		/// </summary>
		internal TypeInfo Type;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="psize">Whether the type takes a size</param>
		/// <param name="pPrecision">Whether the type takes a precision</param>
		/// <param name="pTypeInfo">The type information</param>
		internal TypeProperties(bool psize, bool pPrecision, TypeInfo pTypeInfo)
		{
			// A default TypeProperties has both flags false and Type at its default. Only
			// instances built with this constructor describe a real type.
			SizeType = psize;
			PrecisionType = pPrecision;
			this.Type = pTypeInfo;
		}
	}
}
