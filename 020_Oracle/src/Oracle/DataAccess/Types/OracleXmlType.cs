using System;
using System.Text;
using System.Xml;
using Oracle.DataAccess.Client;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle XMLType, held as its XML text. A value handed over by the external-procedure host is
/// a value context holding the text as UTF-16.
/// </summary>
public sealed class OracleXmlType : IDisposable, INullable, ICloneable
{
    #region Private variables declaration
    private bool m_bNotNull = true;
    private bool m_doneDispose;
    private string m_value;
    private OracleConnection m_connection;
    #endregion

    public static readonly OracleXmlType Null = new OracleXmlType();

    #region Constructors
    private OracleXmlType()
    {
        m_bNotNull = false;
    }

    /// <summary>
    /// An XMLType on the connection holding xmlData, which must be well-formed XML.
    /// </summary>
    public OracleXmlType(OracleConnection con, string xmlData)
    {
        if (con == null)
            throw new ArgumentNullException("con");
        m_connection = con;
        m_value = CheckXml(xmlData);
    }

    /// <summary>
    /// An XMLType of the external-procedure session holding xmlData, which must be well-formed XML.
    /// </summary>
    public OracleXmlType(string xmlData)
    {
        m_value = CheckXml(xmlData);
    }

    /// <summary>
    /// The XMLType the external-procedure host handed over.
    /// </summary>
    public OracleXmlType(IntPtr xmlLocator, bool bCaching)
    {
        m_value = Encoding.Unicode.GetString(OpoValCtx.ReadBytes(xmlLocator));
    }
    #endregion

    #region Properties
    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public OracleConnection Connection
    {
        get { return m_connection; }
    }

    public string Value
    {
        get
        {
            CheckValid();
            return m_value;
        }
    }
    #endregion

    #region Methods
    public XmlDocument GetXmlDocument()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Value);
        return doc;
    }

    /// <summary>
    /// Creates a value context holding the XML text for the external-procedure host.
    /// </summary>
    public IntPtr AllocValCtxFromCtx()
    {
        return OpoValCtx.AllocBytes(Encoding.Unicode.GetBytes(Value));
    }

    public object Clone()
    {
        CheckValid();
        return MemberwiseClone();
    }

    public void Close()
    {
        Dispose();
    }

    public void Dispose()
    {
        m_doneDispose = true;
    }

    private void CheckValid()
    {
        if (m_doneDispose)
            throw new ObjectDisposedException(GetType().Name);
        if (!m_bNotNull)
            throw new OracleNullValueException();
    }

    private static string CheckXml(string xmlData)
    {
        if (xmlData == null)
            throw new ArgumentNullException("xmlData");
        new XmlDocument().LoadXml(xmlData);
        return xmlData;
    }
    #endregion
}
