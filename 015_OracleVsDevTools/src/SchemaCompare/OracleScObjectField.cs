/*
 * Generic base for a field holding a single schema object of type T, which makes itself that
 * object's Parent whenever a different object is assigned. Its name is derived once from the field
 * type a subclass reports and then cached in a static field.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    abstract class OracleScObjectField<T> : IOracleScObjectField<T>
        where T : OracleScObject
    {
         protected static string s_vName;
        
        protected IOracleScParentEntity m_vParentObject;
        protected T m_vObject;

        public OracleScObjectField()
        {
        }

        public abstract OracleScObjectType FieldType
        {
            get;
        }

          public IOracleScObject Data
          {
              get
              {
                  return m_vObject;
              }

              // Assigning the object already held does nothing, so its Parent is not reset; any
              // other value is cast to T, which throws InvalidCastException for an object of
              // another type.
              set
              {
                  if ( m_vObject != value )
                  {
                      m_vObject = ( T )value;
                      m_vObject.Parent = this;
                  }
              }
          }

          public T TypedData
          {
              get
              {
                  return m_vObject;
              }

              set
              {
                  if ( m_vObject != value )
                  {
                      m_vObject = value;
                      m_vObject.Parent = this;
                  }
              }
          }

          public string Name
          {
              [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults" )]
              get
              {
                  // The static cache is shared by all fields with the same T, and the setter below
                  // discards its value.
                  if ( s_vName == null )
                  {
                      System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter( typeof( OracleScObjectType ) );
                      s_vName = converter.ConvertToString( FieldType );
                  }

                  return s_vName;
              }

              set
              {
              }
        }

        public OracleScObjectContainerType ContainerType
          {
              get
              {
                  return OracleScObjectContainerType.Field;
              }
          }

          public IOracleScParentEntity Parent
        {
              get
              {
                  return m_vParentObject;
              }

              set
              {
                  m_vParentObject = value;
              }
          }
    }
}
