/*
 * Describes one typed property of a schema-compare object. The getter and setter delegates passed
 * to the constructor do all reads and writes, so the descriptor holds no property value of its
 * own, only metadata: name, kind, default value, flags, priority, category and a version range.
 * Both a typed API (GetTypedValue, SetTypedValue, DefaultTypedValue) and an object-based API
 * (GetValue, SetValue, DefaultValue) call the same two delegates. Subclasses supply only the
 * descriptor Type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
   using System;
   using System.ComponentModel;

   internal abstract class OracleScObjectTypedPropertyDescriptor<T> :
      IOracleScObjectTypedPropertyDescriptor<T>
   {
      /// <summary>
      /// The name and both delegates must be non-null, or ArgumentNullException is thrown. The
      /// default value is stored unchecked, so it may be null for a reference T.
      /// </summary>
      public OracleScObjectTypedPropertyDescriptor(string name,
         OracleScPropertyDescriptorKind kind,
         GetTypedPropertyValueDelegate<T> getDel, SetTypedPropertyValueDelegate<T> setDel,
         T defaultValue, uint flags, uint stateFlags, int priority)
      {
         if(name == null)
            throw new ArgumentNullException("name");

         if(getDel == null)
            throw new ArgumentNullException("getDel");

         if(setDel == null)
            throw new ArgumentNullException("setDel");

         m_vName = name;
         m_vKind = kind;

         m_vGetPropertyDataDelegate = getDel;
         m_vSetPropertyDataDelegate = setDel;

         m_vDefaultValue = defaultValue;

         m_vFlags = flags;
         m_vStateFlags = stateFlags;
         m_vPriority = priority;
      }

      public int Priority
      {
         get
         {
            return m_vPriority;
         }
      }

      public OracleScPropertyDescriptorKind Kind
      {
         get
         {
            return m_vKind;
         }
      }

      /// <summary>
      /// Computed on first read and cached, so a later Name assignment does not change a display
      /// name already produced.
      /// </summary>
      public string DisplayName
      {
         get
         {
            if(m_vDisplayName == null)
            {
               // With kind None there is no enum text to show, so the raw property name is used.
               if(m_vKind == OracleScPropertyDescriptorKind.None)
               {
                  m_vDisplayName = m_vName;
               }
               else
               {
                  // TypeDescriptor returns the converter registered for the enum type, and
                  // ConvertToString turns the kind value into its display text.
                  TypeConverter converter = TypeDescriptor.GetConverter(typeof(OracleScPropertyDescriptorKind));
                  m_vDisplayName = converter.ConvertToString(m_vKind);
               }
            }

            return m_vDisplayName;
         }
      }

      /// <summary>
      /// Validates the object and hands it to the getter delegate. Any cast inside the delegate is
      /// the delegate's own responsibility.
      /// </summary>
      public T GetTypedValue(IOracleScObject scObject)
      {
         if(scObject == null)
         {
            throw new ArgumentNullException("scObject");
         }

         return m_vGetPropertyDataDelegate(scObject);
      }

      public void SetTypedValue(IOracleScObject scObject, T value)
      {
         if(scObject == null)
         {
            throw new ArgumentNullException("scObject");
         }

         m_vSetPropertyDataDelegate(scObject, value);
      }

      public T DefaultTypedValue
      {
         get
         {
            return m_vDefaultValue;
         }
      }

      /// <summary>
      /// Uses the same getter as GetTypedValue, so both APIs always agree. For a value-type T the
      /// result is boxed.
      /// </summary>
      public object GetValue(IOracleScObject scObject)
      {
         if(scObject == null)
         {
            throw new ArgumentNullException("scObject");
         }

         return m_vGetPropertyDataDelegate(scObject);
      }

      public void SetValue(IOracleScObject scObject, object value)
      {
         if(scObject == null)
         {
            throw new ArgumentNullException("scObject");
         }

         // The is check is false for null, so SetValue(obj, null) throws InvalidCastException even
         // when T is a reference type. SetTypedValue passes null straight to the setter.
         if(value is T)
         {
            m_vSetPropertyDataDelegate(scObject, (T)value);
         }
         else
         {
            throw new InvalidCastException(
               String.Format("The passed value is not of expected type {0}",
               typeof(T).ToString()));
         }
      }

      public object DefaultValue
      {
         get
         {
            return m_vDefaultValue;
         }
      }

      /// <summary>
      /// StateFlags is the only flag set that can change after construction. Flags is read-only.
      /// </summary>
      public uint StateFlags
      {
         get
         {
            return m_vStateFlags;
         }
         set
         {
            m_vStateFlags = value;
         }
      }

      public uint Flags
      {
         get
         {
            return m_vFlags;
         }
      }

      public abstract OracleScPropertyDescriptorType Type
      {
         get;
      }

      /// <summary>
      /// Reports the generic argument itself, for example typeof(string) for a string descriptor.
      /// </summary>
      public Type PropertyType
      {
         get
         {
            return typeof(T);
         }
      }

      public IOracleScPropertyDescriptorCategory Category
      {
         get
         {
            return m_vCategory;
         }
         set
         {
            // A null assignment is ignored, so Category keeps its previous value and never becomes
            // null.
            if(value != null)
            {
               m_vCategory = value;
            }
         }
      }

      public IOracleScDbVersion MinVersion
      {
         get
         {
            return m_vMinVersion;
         }
         set
         {
            // Null is ignored here as well, so the bound starts as the shared any-version instance
            // and can only be replaced by a real version object.
            if(value != null)
            {
               m_vMinVersion = value;
            }
         }
      }

      public IOracleScDbVersion MaxVersion
      {
         get
         {
            return m_vMaxVersion;
         }
         set
         {
            if(value != null)
            {
               m_vMaxVersion = value;
            }
         }
      }

      public string Name
      {
         get
         {
            return m_vName;
         }
         set
         {
            m_vName = value;
         }
      }

      protected GetTypedPropertyValueDelegate<T> m_vGetPropertyDataDelegate;
      protected SetTypedPropertyValueDelegate<T> m_vSetPropertyDataDelegate;
      protected T m_vDefaultValue;
      protected uint m_vFlags;
      protected uint m_vStateFlags;
      protected string m_vName;
      protected int m_vPriority;
      protected OracleScPropertyDescriptorKind m_vKind;
      protected string m_vDisplayName;
      /// <summary>
      /// Both bounds start as the same shared any-version object, so a descriptor with no explicit
      /// range is open on both ends.
      /// </summary>
      protected IOracleScDbVersion m_vMinVersion = OracleScDbAnyVersion.s_vOracleScDbAnyVersion;
      protected IOracleScDbVersion m_vMaxVersion = OracleScDbAnyVersion.s_vOracleScDbAnyVersion;
      /// <summary>
      /// Every descriptor starts in the shared all-properties category until a caller assigns
      /// another one.
      /// </summary>
      protected IOracleScPropertyDescriptorCategory m_vCategory =
         OracleScPropertyDescriptorCategory.s_vAllPropertiesCategory;
   }
}
