/*
 * Holds two SQL templates for Java class objects; each binds :TYPE and places SqlListBase's
 * WhereClsMarker where further WHERE conditions go.
 */
namespace Oracle.Management.Omo {
  internal class JavaClassSqlList:SqlListBase {
    /// <summary>
    /// Lists matching objects from ALL_OBJECTS, adding each object's long name through
    /// DBMS_JAVA.LONGNAME.
    /// </summary>
    internal const string JavaClassRefreshQuery = "\r\n" +
    "SELECT  OWNER,\r\n" +
    "        OBJECT_NAME,\r\n" +
    "        DBMS_JAVA.LONGNAME (OBJECT_NAME) AS OBJECT_LONG_NAME,\r\n" +
    "        CREATED,\r\n" +
    "        LAST_DDL_TIME,\r\n" +
    "        STATUS \r\n" +
    "FROM    ALL_OBJECTS \r\n" +
    "WHERE   OBJECT_TYPE = :TYPE \r\n" +
    "AND     " + WhereClsMarker + " ";

    /// <summary>
    /// Reads ALL_SOURCE text; ORDER BY LINE returns rows in source line order.
    /// </summary>
    internal const string JavaClassSourceQuery = "\r\n" +
    "SELECT  OWNER,\r\n" +
    "        NAME,\r\n" +
    "        DBMS_JAVA.LONGNAME (NAME) AS OBJECT_LONG_NAME,\r\n" +
    "        TEXT \r\n" +
    "        FROM ALL_SOURCE\r\n" +
    "WHERE   TYPE = :TYPE\r\n" +
    "AND     " + WhereClsMarker + " \r\n" +
    "ORDER BY LINE";

    /// <summary>
    /// The private constructor blocks instantiation, since only the constants are meant for use.
    /// </summary>
    private JavaClassSqlList() { }
  }
}
