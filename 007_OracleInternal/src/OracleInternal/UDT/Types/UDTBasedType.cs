/*
 * Defines the abstract base for the types that attributes of Oracle user-defined types can have.
 * It covers reading values from a pickled image, turning them into .NET values, writing them back,
 * and emitting JSON. Each instance carries a UDT type code fixed at construction and a custom type
 * code that selects which .NET shape values take. The short overloads of GetNullCustomValue and
 * GetCustomValue pass the stored custom type code to the abstract overloads, so that code should
 * be set before they are called. IsNullValue is the shared null test that subclass null checks
 * build on.
 */
using System;
using System.Text.Json;
using System.Xml.Serialization;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.UDT.Common;
using OracleInternal.UDT.Types;


namespace OracleInternal.UDT.Types
{
    /// <summary>
    /// Subclasses supply parsing, instance creation, conversion, null handling and pickling. This
    /// class keeps only the two type codes and the shared null test.
    /// </summary>
    internal abstract class UDTBasedType
    {

        /// <summary>
        /// Set once by the constructor and exposed read-only through UDTTypeCode.
        /// </summary>
        internal UDTDbType m_udtDbType;// UDT Type Code
        /// <summary>
        /// Holds the enum's default value until the CustomTypeCode setter runs. The short
        /// GetNullCustomValue and GetCustomValue overloads read this field, so they see that
        /// default if the setter was never called.
        /// </summary>
        protected Oracle.ManagedDataAccess.Client.CustomTypeCode m_customTypeCode; // Custom Type Code
		
		// Constructor
        //------------------------------------------------------------------------------
        protected UDTBasedType(UDTDbType typecode)
        {
            m_udtDbType = typecode;
        } // Constructor

        // Properties

        internal abstract bool IsUDTType { get; }
        internal abstract bool IsXmlType { get;}
        internal abstract bool IsSupportedAttributeType { get; }
        internal abstract bool MightHasResource { get;}
        internal UDTDbType UDTTypeCode
        {
            get
            {
                return m_udtDbType;
            }
        } //UDTTypeCode

        /// <summary>
        /// Virtual so a subclass can override it; the base getter and setter only read and write
        /// m_customTypeCode.
        /// </summary>
        internal virtual CustomTypeCode CustomTypeCode {
            get
            {
                return m_customTypeCode;
            } //get

			set
			{
				m_customTypeCode = (CustomTypeCode) value;
			} // set
        } // CustomTypeCode
        
		/// <summary>
		/// The name reported for this type; each subclass decides where it comes from, such as a
		/// name passed to its constructor.
		/// </summary>
		internal abstract string	FullTypeName{ get; }
         
        //------------------------------------------------------------------------------
        // ParseTypeInfo()
        //------------------------------------------------------------------------------
        internal abstract void ParseTypeInfo(OracleConnection conn, int index, OracleInternal.UDT.Common.UDTTDSReader tdsReader);
        //------------------------------------------------------------------------------
        // CreateAttrInstance()
        //------------------------------------------------------------------------------
        internal abstract IUDTPickleInst CreateAttrInstance(OracleConnection conn,
            IUDTPickleInst pickleInst, UDTPickleContextReader udtImageReader);

        //------------------------------------------------------------------------------
        // CreateAttrInstance()
        //------------------------------------------------------------------------------
        internal abstract IUDTPickleInst CreateAttrInstance(OracleConnection conn,
            IUDTPickleInst pickleInst, UDTPickleContextReader udtImageReader, byte lenFlags);

        //------------------------------------------------------------------------------
        // CreateAttrInstance()
        //------------------------------------------------------------------------------
        internal abstract IUDTCustomInst CreateAttrInstance(OracleConnection conn, int attrIndex,
            object attrValue, object udtStatusArray);

        //------------------------------------------------------------------------------
        // CreateNullCustomInstance()
        //------------------------------------------------------------------------------
        internal IUDTCustomInst CreateNullCustomInstance()
        {
            // Always null, because a null attribute is represented by having no custom instance at
            // all; the built-in CreateAttrInstance returns this for null input.
            return null;
        } // CreateNullCustomInstance
        
        //------------------------------------------------------------------------------
        // CreateNullPickleInstance()
        //------------------------------------------------------------------------------
        internal abstract IUDTPickleInst CreateNullPickleInstance(IUDTPickleInst pickleInst);

        //------------------------------------------------------------------------------
        // GetNullCustomValue()
        //------------------------------------------------------------------------------
        internal object GetNullCustomValue(OracleConnection conn)
        {
            // Uses the custom type code stored on this instance; call the two-argument overload to
            // ask about a different code.
            return GetNullCustomValue(conn, m_customTypeCode);
        } // GetNullCustomValue

        //------------------------------------------------------------------------------
        // GetNullCustomValue()
        //------------------------------------------------------------------------------
        internal abstract object GetNullCustomValue(OracleConnection conn,
            Oracle.ManagedDataAccess.Client.CustomTypeCode customTypeCode);

        //------------------------------------------------------------------------------
        // GetCustomValue()
        //------------------------------------------------------------------------------
        internal object GetCustomValue(OracleConnection conn, IUDTPickleInst udtInst)
        {
            // Uses the stored custom type code, so the conversion follows whatever the
            // CustomTypeCode setter last assigned.
            return GetCustomValue(conn, m_customTypeCode, udtInst);
        } // GetCustomValue

        //------------------------------------------------------------------------------
        // GetCustomValue()
        //------------------------------------------------------------------------------
        internal abstract object GetCustomValue(OracleConnection conn, CustomTypeCode customTypeCode,
            IUDTPickleInst udtInst);

        //------------------------------------------------------------------------------
        // WriteJson()
        //------------------------------------------------------------------------------
        internal abstract void WriteJson(OracleConnection conn, Utf8JsonWriter writer, string name, IUDTPickleInst udtInst);

        //------------------------------------------------------------------------------
        // WriteJson()
        //------------------------------------------------------------------------------
        internal abstract void WriteJson(OracleConnection conn, Utf8JsonWriter writer, IUDTPickleInst udtInst);


        //------------------------------------------------------------------------------
        // IsNullCustomValue()
        //------------------------------------------------------------------------------
        internal abstract bool IsNullCustomValue(OracleConnection conn, int attrIndex, object value,
			object udtStatusArray);

        //------------------------------------------------------------------------------
        // IsNullValue()
        //------------------------------------------------------------------------------
        internal bool IsNullValue(int attrIndex, object value, object udtStatusArray)
        {
            // Determine null value by looking into the udtStatusArray first.
            if (udtStatusArray != null && udtStatusArray is OracleUdtStatus[])
            {
                // The status array counts only when it is an OracleUdtStatus array; any other
                // object is ignored and only the value itself is checked.
                OracleUdtStatus[] udtStatus = (OracleUdtStatus[])udtStatusArray;
                // An index at or past the end of the array is not an error and just moves on to
                // the value check. For example, with three statuses, attrIndex 5 falls through.
                if (attrIndex < udtStatus.Length)
                {
                    // A Null status wins even when a non-null value was supplied, so an attribute
                    // can be marked null without clearing its value.
                    if (udtStatus[attrIndex] == OracleUdtStatus.Null)
                        return true;
                } // if
            } // if

            // Now check value and see if it contains in itself a "null"
            if (value == null || value == System.DBNull.Value)
                return true;

            // Oracle provider wrappers whose IsNull flag is set are not detected here;
            // IsNullCustomValue in the subclasses checks those.
            return false;
        } // IsNullValue

		//------------------------------------------------------------------------------
        // PickleNull()
        //------------------------------------------------------------------------------
        internal abstract int PickleNull(UDTPickleContextWriter ctx); 

        //------------------------------------------------------------------------------
        // Pickle()
        //------------------------------------------------------------------------------
        internal abstract int Pickle(OracleConnection conn, UDTPickleContextWriter pickleCtxWriter,
            IUDTCustomInst inst);

    } // UDTBasedType
}
