/*
 * Compares owner-valued properties of two objects, counting an owner as a difference only when it
 * departs from the schema each object belongs to.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScOwnerValuePropertyDescriptor<T> : OracleScObjectValuePropertyDescriptor<T>
    {
        #region Constructors
        public OracleScOwnerValuePropertyDescriptor(string name, OracleScPropertyDescriptorKind kind, GetTypedPropertyValueDelegate<T> getDel, SetTypedPropertyValueDelegate<T> setDel, T defaultValue, uint flags, uint stateFlags, System.Collections.Generic.IComparer<T> comparer, int priority)
            : base(name, kind, getDel, setDel, defaultValue, flags, stateFlags, comparer, priority)
        {
        }
        #endregion

        public override OracleScPropertyDescriptorType Type
        {
            get { return (OracleScPropertyDescriptorType.OwnerValue); }
        }

        /// <summary>
        /// A null owner falls back to the object's schema name. The result is 0 or 1, never
        /// negative: 1 only when both owners are non-empty, unequal, and at least one differs from
        /// its own schema name. Owners HR and SCOTT in schemas HR and SCOTT give 0; x owning HR in
        /// schema SCOTT against y owning SCOTT in schema SCOTT gives 1.
        /// </summary>
        public override int Compare (IOracleScObject x, IOracleScObject y)
        {
            T val_x = GetTypedValue(x);
            T val_y = GetTypedValue(y);
            string name_x = OracleScSqlGeneratorUtils.GetSchemaName(x);
            string name_y = OracleScSqlGeneratorUtils.GetSchemaName(y);


            string strObjOwner_x = val_x != null ? val_x.ToString() : name_x;
            string strObjOwner_y = val_y != null ? val_y.ToString() : name_y;

            if (String.Equals(strObjOwner_x, strObjOwner_y) == true)
            {
                return 0;
            }

            if (!String.IsNullOrEmpty(strObjOwner_x) && !String.IsNullOrEmpty(strObjOwner_y))
            {
                if (String.Equals(strObjOwner_x, name_x) == false || 
                    String.Equals(strObjOwner_y, name_y) == false)
                {
                    return 1;
                }
            }

            return 0;
        }
    }

}
