/*
 * Models the PL/SQL LONG RAW type as a reference type with a fixed signature and finds its
 * maximum-length field. Create builds the instance through the private constructor, runs
 * Initialize and returns its result. Callers must check that result before using the type, because
 * the out parameter is set even when it is false.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlLongRawType : JDWPPlsqlType
    {
        /// <summary>
        /// Set by InitializeType; it stays null when no field matches.
        /// </summary>
        private JDWPField m_maxLengthField;

        /// <summary>
        /// Gets the MaxLengthField
        /// </summary>
        internal JDWPField MaxLengthField
        {
            get { return m_maxLengthField; }
        }

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="virtualMachine">Our parenet virutal machine</param>
        /// <param name="typeTag">The type tag for this type</param>
        /// <param name="id">The ID of this type</param>
        /// <param name="status">The initial status of this type</param>
        private JDWPPlsqlLongRawType(JDWPVirtualMachine virtualMachine,
                                          JDWPTypeTag typeTag,
                                          byte[] id,
                                          JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/LONGRAW;", status, JDWPTypeEnum.LONGRAW)
        {
        }

        internal static bool Create(JDWPVirtualMachine virtualMachine,
                                         JDWPTypeTag typeTag,
                                         byte[] id,
                                         JDWPClassStatus status,
                                         out JDWPPlsqlLongRawType type)
        {

            type = new JDWPPlsqlLongRawType(virtualMachine, typeTag, id, status);

            return type.Initialize();

        }

        #endregion

        #region protected methods

        /// <summary>
        /// Initialize the fields of this type
        /// </summary>
        protected override bool InitializeType()
        {
            bool bRetVal = false;

            if( base.InitializeType() )
            {
                // Field names are compared ignoring case, and only the first match is kept. The
                // method succeeds only when the base initialization succeeds and such a field
                // exists, so a type without _maxLength fails to initialize.
                foreach ( JDWPField field in m_lstFields )
                {
                    if ( field.Name.Equals("_maxLength", StringComparison.OrdinalIgnoreCase) )
                    {
                        m_maxLengthField = field;
                        bRetVal = true;
                        break;
                    }
                }
            }

            return bRetVal;

        }
        #endregion

    }
}
