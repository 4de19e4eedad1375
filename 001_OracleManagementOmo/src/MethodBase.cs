/*
 * Base for callable database methods. It ties a method object to its parent's schema and
 * connection, holds the parameter collection, and routes the public Execute overloads to the
 * abstract Execute(bool) that subclasses implement. Its static helpers turn one row of argument
 * metadata from an OracleDataReader into a Parameter: either the shared return-value object or a
 * named entry in the collection. They also fill that parameter's data type. The return-value flags
 * kept here are set while rows are read and are checked by subclasses to decide whether a return
 * value exists.
 */
using Oracle.DataAccess.Client;
using System;
using System.Collections;
using System.Data;

namespace Oracle.Management.Omo
{
    public abstract class MethodBase : OmoObject
    {
        /// <summary>
        /// Created once by the constructor and kept for the object's life; ReInitialize resets each
        /// parameter in it rather than replacing it.
        /// </summary>
        internal ParameterCollection m_paramColl;
        /// <summary>
        /// Set once parameter default details have been fetched; cleared by ReInitialize so they
        /// are fetched again.
        /// </summary>
        protected internal bool m_bFetcheddefparams;

        protected MethodType m_methodType;
        /// <summary>
        /// Set by ReadParameterDetails when a position-zero row is read, which marks the method as
        /// having a return value.
        /// </summary>
        protected bool m_retrievedReturnValue;
        /// <summary>
        /// True only between StartFetchingParameters and DoneFetchingParameters, while argument
        /// rows are being read.
        /// </summary>
        protected bool m_fetchingReturnValue;

        protected abstract void Execute(bool enableDBMSOut);
        protected internal abstract void GetParamDefaultDetails();
        public abstract ParameterCollection Parameters
        {
            get;
        }
        /// <summary>
        /// The connection comes from the parent's own parent, and the name starts empty. m_conn
        /// must be assigned before GetParameterCollection runs, because the new collection takes
        /// the connection's PreserveCase setting.
        /// </summary>
        protected MethodBase(OmoObject objParent, TypeOfDatabaseObject pdatabaseObjectType)
            : base(pdatabaseObjectType)
        {
            if (objParent == null)
                throw new ArgumentNullException();

            m_parent = objParent;
            m_schema = objParent.m_schema;
            m_ownerSchema = objParent.OwnerSchemaName;
            m_name = String.Empty;
            m_conn = objParent.Parent.m_conn;
            m_paramColl = GetParameterCollection();
        }

        /// <summary>
        /// Returns the existing collection, or a new one when none is set. The new one is not
        /// stored here, so only the constructor's assignment keeps it.
        /// </summary>
        protected ParameterCollection GetParameterCollection()
        {
            if (m_paramColl == null)
            {
                return new ParameterCollection(m_conn.PreserveCase);
            }
            else
            {
                return m_paramColl;
            }
        }

        public void Execute()
        {
            Execute(false);
        }

        public virtual void Execute(ArrayList DBMSOutputStrings)
        {
            // Execute(true) runs with output enabled; the buffered lines are read into the
            // caller's list only afterward, so this order is required.
            Execute(true);
            SrcTypeHelper.GetDBMSOutPut(DBMSOutputStrings, m_conn);
        }

        public MethodType MethodType
        {
            get { return m_methodType; }
            set
            {
                // An object loaded from the database must be initialized before its type can be
                // changed; objects not yet in the database may set it freely.
                if (ObjectState.InDatabase == m_state && false == m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                m_methodType = value;
            }
        }

        internal bool RetrievedReturnValue
        {
            get { return m_retrievedReturnValue; }
            set { m_retrievedReturnValue = value; }
        }

        internal void StartFetchingParameters()
        {
            m_fetchingReturnValue = true;
        }

        internal void DoneFetchingParameters()
        {
            m_fetchingReturnValue = false;
        }

        /// <summary>
        /// Clears the default-details flag and resets every parameter in place, so the existing
        /// Parameter objects stay in the collection.
        /// </summary>
        internal override void ReInitialize()
        {
            m_bFetcheddefparams = false;
            base.ReInitialize();
            if (m_paramColl != null)
            {
                foreach (Parameter param in m_paramColl)
                {
                    param.ReInitialize();
                }
            }
        }

        #region Common Methods for PackageMethod and FunctionProcedureBase
        /// <summary>
        /// Handles one argument row. POSITION 0 marks the return value: the caller's shared retVal
        /// gets ReturnValue direction and ordinal 0, and the parent is flagged as having one. Any
        /// other position is matched by its quoted name against the collection; a match is reset
        /// and reused, otherwise a new Parameter is added. A row whose ARGUMENT_NAME is null
        /// changes nothing. Every matched or created parameter gets its data type filled and is
        /// marked Database.
        /// </summary>
        internal static void ReadParameterDetails(OracleDataReader reader, Parameter retVal,
            ParameterCollection parameterColl, Connection conn, OmoObject pParent)
        {
            Parameter argument = null;
            ParameterCollection parameter_collection = parameterColl;

            decimal iPos = System.Decimal.Zero;
            Object objTemp = reader["POSITION"];
            iPos = (Decimal)objTemp;

            if (System.Decimal.Zero == iPos)
            {
                FunctionProcedureBase fpb = pParent as FunctionProcedureBase;
                if (fpb != null)
                {
                    // A return-value row is valid only for a function. For a stored procedure, or
                    // a method whose type is still Procedure, it is reported as an internal error,
                    // so the method type must be set before rows are read.
                    if (fpb.ObjectType == SchemaObjectType.StoredProcedure)
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                    else
                        fpb.RetrievedReturnValue = true;
                }

                MethodBase mb = pParent as MethodBase;
                if (mb != null)
                {
                    if (MethodType.Procedure == mb.MethodType)
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                    else
                        mb.RetrievedReturnValue = true;
                }

                retVal.Direction = ParameterDirection.ReturnValue;
                retVal.Ordinal = iPos;
                argument = retVal;
            }
            else
            {
                objTemp = reader["ARGUMENT_NAME"];
                if (!(objTemp is DBNull))
                {
                    // The lookup uses the quoted form of the name, while InternalName below keeps
                    // the raw text from the row.
                    argument = parameter_collection[OmoObject.AddQuotes(objTemp as String)];
                    if (null != argument)
                    {
                        argument.InitAttributes();
                    }
                    else
                    {
                        MethodBase mb = pParent as MethodBase;
                        if (mb != null)
                        {
                            argument = new Parameter(mb);
                        }
                        else
                        {
                            FunctionProcedureBase fpb = pParent as FunctionProcedureBase;
                            if (fpb != null)
                            {
                                argument = new Parameter(fpb);
                            }
                            else
                            {
                                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                            }
                        }
                        // New arguments are appended in the order the query returns rows.
                        parameter_collection.Add(argument);
                    }
                    argument.InternalName = objTemp as String;
                    argument.Ordinal = iPos;
                    objTemp = reader["IN_OUT"];
                    if (!(objTemp is DBNull))
                    {
                        string pInOut = (string)objTemp;
                        // IN_OUT text is mapped to a direction; any value the mapping does not
                        // know yields ENTRY_NOT_FOUND and raises an internal error.
                        ParameterDirection pDir = Utils.GetParamDir(pInOut);
                        if (pDir != (ParameterDirection)Utils.ENTRY_NOT_FOUND)
                        {
                            argument.Direction = pDir;
                        }
                        else
                        {
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                        }
                    }
                }
            }

            if (argument != null)
            {
                FillDataTypeDetails(reader, argument.DataType, conn);
                // Marking the parameter Database lets a caller that first marked all parameters
                // Dropped tell which ones the query still returned.
                argument.SetInternalState(InternalObjectState.Database);
            }
        }

        /// <summary>
        /// Passes the five type columns as raw objects, DBNull included, to the data type together
        /// with the connection's type utilities.
        /// </summary>
        internal static void FillDataTypeDetails(OracleDataReader reader, PLSQLDataType dataType,
            Connection conn)
        {
            Object owner = reader["TYPE_OWNER"];
            Object name = reader["TYPE_NAME"];
            Object subName = reader["TYPE_SUBNAME"];
            Object typeName = reader["DATA_TYPE"];
            Object plsType = reader["PLS_TYPE"];
            dataType.SetParameterDataType(conn.GetTypeUtilsInst(), typeName, plsType, name, subName, owner);
        } 
        #endregion

    }
}
