/*
 * Describes a scalar property whose two values are compared with an IComparer<T>. Compare reads
 * each object's value through the inherited getter and orders the two values. CompareProperty
 * wraps that result in a property-difference record that also covers a missing left or right
 * object. When no priority is given, it defaults to 99999.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;

   internal class OracleScObjectValuePropertyDescriptor<T>
      : OracleScObjectTypedPropertyDescriptor<T>,
      IOracleScGenericObjectValuePropertyDescriptor
   {
      public override OracleScPropertyDescriptorType Type
      {
         get
         {
            return OracleScPropertyDescriptorType.Value;
         }
      }

      /// <summary>
      /// Chains to the full constructor with priority 99999.
      /// </summary>
      public OracleScObjectValuePropertyDescriptor(string name,
         OracleScPropertyDescriptorKind kind,
         GetTypedPropertyValueDelegate<T> getDel,
         SetTypedPropertyValueDelegate<T> setDel, T defaultValue,
         uint flags, uint stateFlags, IComparer<T> comparer)
         : this(name, kind, getDel, setDel, defaultValue, flags, stateFlags, comparer, 99999)
      {
      }

      public OracleScObjectValuePropertyDescriptor(string name,
         OracleScPropertyDescriptorKind kind,
         GetTypedPropertyValueDelegate<T> getDel,
         SetTypedPropertyValueDelegate<T> setDel, T defaultValue,
         uint flags, uint stateFlags, IComparer<T> comparer, int priority)
         : base(name, kind, getDel, setDel, defaultValue, flags,
         stateFlags, priority)
      {
         // The comparer is required because Compare calls it without a null check.
         if(comparer == null)
         {
            throw new ArgumentNullException("comparer");
         }

         m_vValueDataComparer = comparer;
      }

      public virtual int Compare(IOracleScObject x, IOracleScObject y)
      {
         // Both values come from the same getter delegate, so x and y must be objects that the
         // delegate can handle. Null objects are rejected by GetTypedValue.
         return m_vValueDataComparer.Compare(GetTypedValue(x), GetTypedValue(y));
      }

      public virtual IOracleScBaseDifference CompareProperty(IOracleScObject leftOperand,
         IOracleScObject rightOperand)
      {
         OracleScObjectPropertyDifference difference = new OracleScObjectPropertyDifference();
         difference.LeftOperand = leftOperand;
         difference.RightOperand = rightOperand;
         difference.PropertyDescriptor = this;

         // When bit 32 of the construction flags is set, the difference is marked DontPropagate
         // before its type is decided, whatever the operands contain.
         if((m_vFlags & 32u) != 0)
         {
            difference.Propagation = OracleScDifferencePropagationType.DontPropagate;
         }

         // A null operand means the object exists on one side only. Both operands null is a caller
         // error and throws.
         if(leftOperand == null)
         {
            if(rightOperand == null)
               throw new ArgumentException("Both left and right operands are null!");

            difference.Type = OracleScDifferenceType.LeftOperandMissing;
         }
         else if(rightOperand == null)
         {
            difference.Type = OracleScDifferenceType.RightOperandMissing;
         }
         else
         {
            // Any non-zero comparer result counts as Different. The sign, meaning which side is
            // greater, is discarded.
            if(Compare(leftOperand, rightOperand) != 0)
            {
               difference.Type = OracleScDifferenceType.Different;
            }
            else
            {
               difference.Type = OracleScDifferenceType.Identical;
            }
         }

         return difference;
      }

      protected IComparer<T> m_vValueDataComparer;
   }
}
