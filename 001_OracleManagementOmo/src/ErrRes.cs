using System;
namespace Oracle.Management.Omo {
  
  //Class contains internal omo errors specific to resource package
  
	internal class ErrRes
	{
	
  //"Operation not supported."
  internal const int OPERATION_NOT_SUPPORTED = -1457;

  /* "Multiple objects in the same collection cannot have the same identifier."
  * In case of case sensitive collection, object ids are case sensitive
  * */
  internal const int SAME_ID_OBJ_ALREADY_IN_COLL = -1458;

  /*"Object added to a case sensitive collection cannot have a null or empty string as identifier. 
  That is, the object name cannot be an empty string , or a null value if the object is added 
  to a part of the database where lookups are case-sensitive."*/
  internal const int INVALID_NAME_OBJ_ADDED_IN_COLL = -1459;
  
  
  /// <summary>
  /// The class only holds error codes, so the private constructor keeps it from being instantiated.
  /// </summary>
  private ErrRes() {
		}
		
		
		/// <summary>
		/// Unlike the const codes above, these are static fields. They are read at run time and
		/// cannot be used where a compile-time constant is required, such as a case label.
		/// </summary>
		internal static int CONN_NOPENERR = -1000;
    internal static int TABLE_WITH_NO_COL = -1051;
    internal static int INVALID_CNSTR_TYPE_IN_VIEW = -1076;
    internal static int INVALID_CNSTR_STATE_IN_VIEW = -1077;
    internal static int OBJECT_DELETED = -1451;
    internal static int OMO_INTERNAL_ERR = -1452;
    internal static int OBJ_IN_MULT_COLL = -1453;
    internal static int QRY_PARAM_NULL_EMPTY = -1454;
    internal static int NOT_SUPPORTED_IN_THIS_VERSION = -1455;
    internal static int PARENT_NOT_INITIALIZED = -1456;    
    internal static int SOURCE_WRAPPED = -1176;    
    internal static int PARAMETER_TYPE_NOT_SUPPORTED = -1177;
    internal static int INVALID_OPR_IN_SYNONYM = -1401;
    internal static int CONSTR_RENAME_ON_VIEW = -1101;
    internal static int NON_STATIC_METHOD_EXEC = -1251;
	}
}
