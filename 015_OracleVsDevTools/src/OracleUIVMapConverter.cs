/*
 * Translates a value into another one by looking it up in a list. The item whose value-member
 * property equals the input supplies its converted-member property, and the result is then coerced
 * to the requested type. Descriptors for the two member properties are resolved on the first
 * conversion and cached, and the DataSource, ValueMember and ConvertedMember setters clear that
 * cache. Values with no match get the configured default or go to ConvertUnhandled subscribers.
 * The OnConvert handlers log errors and swallow them, while Convert runs the same lookup and lets
 * errors reach the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public class OracleUIVMapConverter
    {
        /// <summary>
        /// Prebuilt delegates over the two OnConvert overloads, for subscribing to binding or
        /// column-style convert events; both lead to the same lookup in OnConvertImpl.
        /// </summary>
        public readonly ConvertEventHandler ConvertEventHandler;
        public readonly OracleUIVDataGridColumnStyleConvertEventHandler ColStyleConvertEventHandler;

        IList m_dataSource;
        String m_valueMember;
        String m_convertedMember;
        bool m_useDefaultConverted;
        object m_defaultConverted;

        /// <summary>
        /// Cached member descriptors; null means not yet resolved, and the lookup fetches both
        /// again whenever either one is null.
        /// </summary>
        PropertyDescriptor m_valueProperty;
        PropertyDescriptor m_convertedProperty;

        public OracleUIVMapConverter(IList dataSource, String valueMember, String convertedMember,
                                   bool useDefaultConverted, object defaultConverted)
        {
            m_dataSource = dataSource;
            m_valueMember = valueMember;
            m_convertedMember = convertedMember;
            m_useDefaultConverted = useDefaultConverted;
            m_defaultConverted = defaultConverted;

            ConvertEventHandler = new ConvertEventHandler(this.OnConvert);
            ColStyleConvertEventHandler = new OracleUIVDataGridColumnStyleConvertEventHandler(this.OnConvert);
        }

        /// <summary>
        /// Supplying a default turns on UseDefaultConverted, so unmatched values map to
        /// defaultConverted instead of raising ConvertUnhandled.
        /// </summary>
        public OracleUIVMapConverter(IList dataSource, String valueMember, String convertedMember, object defaultConverted)
            : this(dataSource, valueMember, convertedMember, true, defaultConverted)
        {
        }

        public OracleUIVMapConverter(IList dataSource, String valueMember, String convertedMember)
            : this(dataSource, valueMember, convertedMember, false, null)
        {
        }

        /// <summary>
        /// Leaves the source and both member names null; they must be set before converting, since
        /// the lookup first checks that none of them is null.
        /// </summary>
        public OracleUIVMapConverter()
            : this(null, null, null, false, null)
        {
        }

        public IList DataSource
        {
            get
            {
                return m_dataSource;
            }
            set
            {
                m_dataSource = value;
                m_valueProperty = null;
                m_convertedProperty = null;
            }
        }

        public String ValueMember
        {
            get
            {
                return m_valueMember;
            }
            set
            {
                m_valueMember = value;
                // Only the value descriptor is cleared, but the lookup resolves both descriptors
                // again when either one is null.
                m_valueProperty = null;
            }
        }

        public String ConvertedMember
        {
            get
            {
                return m_convertedMember;
            }
            set
            {
                m_convertedMember = value;
                m_convertedProperty = null;
            }
        }

        public bool UseDefaultConverted
        {
            get
            {
                return m_useDefaultConverted;
            }
            set
            {
                m_useDefaultConverted = value;
            }
        }

        public object DefaultConverted
        {
            get
            {
                return m_defaultConverted;
            }
            set
            {
                // Assigning a default, even null, also enables its use for unmatched values.
                m_useDefaultConverted = true;
                m_defaultConverted = value;
            }
        }

        /// <summary>
        /// Runs the lookup directly with this converter as sender; unlike the OnConvert handlers,
        /// any exception reaches the caller.
        /// </summary>
        public object Convert(object value, Type desiredType)
        {
            ConvertEventArgs cevt = new ConvertEventArgs(value, desiredType);
            OnConvertImpl(this, cevt);
            return cevt.Value;
        }

        /// <summary>
        /// Column-style args go to the same ConvertEventArgs lookup; an exception is written to the
        /// debug log and swallowed, and args.Value then misses the final coercion to DesiredType.
        /// </summary>
        public void OnConvert(object sender, OracleUIVDataGridColumnStyleConvertEventArgs args)
        {
            try
            {
                OnConvertImpl(sender, args);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        public void OnConvert(object sender, ConvertEventArgs args)
        {
            try
            {
                OnConvertImpl(sender, args);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        private void OnConvertImpl(object sender, ConvertEventArgs args)
        {
            // Set only after the lookup completes without throwing, so the finally block coerces
            // the value only on success and lets an exception pass through uncoerced.
            bool done = false;
            try
            {
                OracleSVCDbg.ThrowIf(m_dataSource == null || m_valueMember == null ||
                                m_convertedMember == null);

                // Descriptors come from the ITypedList when the source is one; for any other list
                // they are taken from its first item.
                if (m_dataSource is ITypedList)
                {
                    if (m_valueProperty == null || m_convertedProperty == null)
                    {
                        ITypedList typedList = (ITypedList)m_dataSource;
                        PropertyDescriptorCollection propColl =
                            typedList.GetItemProperties(new PropertyDescriptor[0]);
                        m_valueProperty = propColl[m_valueMember];
                        OracleSVCDbg.ThrowIf(m_valueProperty == null);
                        m_convertedProperty = propColl[m_convertedMember];
                        OracleSVCDbg.ThrowIf(m_convertedProperty == null);
                    }
                }
                else if ((m_valueProperty == null || m_convertedProperty == null) &&
                         m_dataSource.Count > 0)
                {
                    // For a plain list, descriptors come from the first item, and only when the
                    // list is non-empty; an empty list leaves them unresolved, the loop below
                    // visits nothing and the value counts as unmatched.
                    PropertyDescriptorCollection propColl =
                        TypeDescriptor.GetProperties(m_dataSource[0]);
                    m_valueProperty = propColl[m_valueMember];
                    OracleSVCDbg.ThrowIf(m_valueProperty == null);
                    m_convertedProperty = propColl[m_convertedMember];
                    OracleSVCDbg.ThrowIf(m_convertedProperty == null);
                }

                bool found = false;
                foreach (object item in m_dataSource)
                {
                    object v = m_valueProperty.GetValue(item);
                    // Matches by reference or by Equals, so a boxed 5 matches another boxed 5, and
                    // a null input matches only an item whose value is null.
                    if (v == args.Value ||
                        (args.Value != null && args.Value.Equals(v)))
                    {
                        args.Value = m_convertedProperty.GetValue(item);
                        found = true;
                        // The first match wins when several items share a value.
                        break;
                    }
                }

                if (!found)
                {
                    // The default takes priority; ConvertUnhandled is raised only when no default
                    // is enabled, and with neither the original value passes on to coercion.
                    if (m_useDefaultConverted)
                    {
                        args.Value = m_defaultConverted;
                    }
                    else if (this.ConvertUnhandled != null)
                    {
                        this.ConvertUnhandled(sender, args);
                    }
                }

                done = true;
            }
            finally
            {
                if (done)
                {
                    // Coerces whatever args.Value now holds to DesiredType, whether it is the
                    // match, the default, a handler's result or the original value.
                    args.Value = OracleUIVHelper.ConvertValue(args.Value,
                                                              args.DesiredType);
                }
            }
        }

        #region ConvertUnhandled

        /// <summary>
        /// Raised with the caller's sender and args for unmatched values when no default is
        /// enabled; a subscriber supplies the result by setting args.Value.
        /// </summary>
        public event ConvertEventHandler ConvertUnhandled;

        #endregion
    }
}
