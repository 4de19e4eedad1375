/*
 * Wraps an object that lives in a designer host and reaches its properties and methods by name
 * through reflection and TypeDescriptor. Factory methods resolve type names with the host's
 * ITypeResolutionService. They either ask the host to create a named component or invoke a
 * constructor directly. Values going in are unwrapped, and enums are re-created from the
 * host-resolved type. Values coming out are returned as they are when primitive or string,
 * re-parsed when enum, and otherwise wrapped in a new OracleVSGFormObject. Property writes on
 * components are bracketed by IComponentChangeService notifications.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Text;

namespace Oracle.VsDevTools
{
    public sealed class OracleVSGFormObject
    {
        #region Constructor Helpers
        //Removes any non-alphanumeric characters from the name.
        public static string TrimSpecialChars(string name)
        {
            // For example, "Emp_Name 2" becomes "EmpName2". Char.IsLetter also keeps non-ASCII
            // letters.
            StringBuilder sb = new StringBuilder(name.Length);
            foreach (char ch in name)
            {
                if (Char.IsDigit(ch) || Char.IsLetter(ch))
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        
        //Converts the name to CamelCase, dropping leading digits and any non-alphanumeric characters.
        public static string ToCamelCase(string name)
        {
            StringBuilder sb = new StringBuilder(name.Length);
            // bDigitSeen is true only before the first appended character, so leading digits are
            // dropped and the first letter is lower-cased. bLetterSeen is true right after an
            // appended letter and is cleared by a skipped character or a digit, so the next letter
            // is upper-cased. Example: "my_table 2nd" gives "myTable2Nd", and "12ab" gives "ab".
            bool bDigitSeen = true;
            bool bLetterSeen = false;
            foreach (char ch in name)
            {
                bool bDigit = Char.IsDigit(ch);
                bool bLetter = Char.IsLetter(ch);
                if (!bLetter)
                {
                    if (bDigitSeen || !bDigit)
                    {
                        bLetterSeen = false;
                        continue;
                    }
                }

                char ch2;
                if (bDigit)
                {
                    ch2 = ch;
                }
                else
                {
                    if (bDigitSeen || bLetterSeen)
                    {
                        ch2 = Char.ToLower(ch);
                    }
                    else
                    {
                        ch2 = Char.ToUpper(ch);
                    }
                }
                sb.Append(ch2);
                bDigitSeen = false;
                bLetterSeen = !bDigit;
            }
            return sb.ToString();
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Without a baseName, the host names the component itself. With one, the name is baseName
        /// plus the next free number, and it falls back to host naming if INameCreationService
        /// rejects it.
        /// </summary>
        public static OracleVSGFormObject CreateComponent(IDesignerHost host, string typeName, string baseName)
        {
            Type formType = GetFormType(host, typeName);

            string genName;
            if (baseName == null)
            {
                genName = null;
            }
            else
            {
                int nBeginNum = 1;
                string baseName2 = baseName.ToUpper();
                // Site names are compared upper-cased and trimmed against the upper-cased
                // baseName. Any integer suffix at or above the running number pushes it one past.
                // Example: with Button1 and Button3 present, "Button" yields Button4.
                foreach (IComponent comp in host.Container.Components)
                {
                    if (comp.Site != null)
                    {
                        string compName = comp.Site.Name.ToUpper().Trim();
                        if (compName.StartsWith(baseName2))
                        {
                            string sNum = compName.Substring(baseName2.Length);
                            int nNum;
                            try
                            {
                                // Suffixes that do not parse, such as an empty suffix or letters,
                                // are skipped. Negative numbers parse but never reach nBeginNum.
                                nNum = int.Parse(sNum);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            if (nNum >= nBeginNum)
                            {
                                nBeginNum = nNum + 1;
                            }
                        }
                    }
                }
                INameCreationService nameSvc = (INameCreationService)host.GetService(typeof(INameCreationService));
                OracleSVCDbg.Assert(nameSvc != null, "Could not obtain INameCreationService", new object[0]);
                genName = baseName + nBeginNum;
                if (nameSvc.IsValidName(genName) == false)
                {
                    genName = null;
                }
            }

            IComponent comp2;
            if (genName == null)
            {
                comp2 = host.CreateComponent(formType);
            }
            else
            {
                comp2 = host.CreateComponent(formType, genName);
            }
            return new OracleVSGFormObject(comp2, host);
        }

        public static OracleVSGFormObject CreateComponent(IDesignerHost host, string typeName)
        {
            return CreateComponent(host, typeName, null);
        }

        public static OracleVSGFormObject Create(IDesignerHost host, string typeName, string[] ctorParamTypeNames, object[] ctorParamValues)
        {
            // Resolves the type and each constructor parameter type through the host, then
            // converts the argument values to designer form before calling the matching
            // constructor. The new object is wrapped, but it is not added to the host container.
            Type formType = GetFormType(host, typeName);
            Type[] ctorParamTypes = GetFormTypes(host, ctorParamTypeNames);
            ctorParamValues = ConvertValuesToForm(host, ctorParamValues);

            ConstructorInfo ctorInfo = formType.GetConstructor(ctorParamTypes);
            return new OracleVSGFormObject(ctorInfo.Invoke(ctorParamValues), host);                        
        }

        public static OracleVSGFormObject Create(IDesignerHost host, string typeName, params object[] ctorParamValues)
        {
            // Parameter types are inferred from the runtime types of the arguments. A null
            // argument is typed as object, and a wrapped argument takes the type of its inner
            // object.
            return Create(host, typeName, GetTypeNames(ctorParamValues), ctorParamValues);
        }

        private static string[] GetTypeNames(object[] values)
        {
            string[] typeNames = new string[values.Length];
            int nIndex = 0;
            foreach (object value in values)
            {
                object value2 = value;
                if (value2 is OracleVSGFormObject)
                {
                    value2 = ((OracleVSGFormObject)value).m_obj;
                }
                Type valueType;
                if (value2 == null)
                {
                    valueType = typeof(object);
                }
                else
                {
                    valueType = value2.GetType();
                }

                typeNames[nIndex++] = valueType.FullName;
            }

            return typeNames;
        }

        private static string[] GetTypeNames(Type[] types)
        {
            string[] typeNames = new string[types.Length];
            int nIndex = 0;
            foreach (Type type in types)
            {
                typeNames[nIndex++] = type.FullName;
            }

            return typeNames;
        }

        private static Type GetFormType(IDesignerHost host, string typeName)
        {
            // The host must supply ITypeResolutionService. GetType returns null for a name it
            // cannot resolve.
            ITypeResolutionService tsvc = (ITypeResolutionService)host.GetService(typeof(ITypeResolutionService));
            Type typeName2 = tsvc.GetType(typeName);
            return typeName2;
        }

        private static Type[] GetFormTypes(IDesignerHost host, string[] typeNames)
        {
            ITypeResolutionService tsvc = (ITypeResolutionService)host.GetService(typeof(ITypeResolutionService));
            Type[] typeName2 = new Type[typeNames.Length];
            int nIndex = 0;
            foreach (string typeName in typeNames)
            {
                typeName2[nIndex++] = tsvc.GetType(typeName);
            }

            return typeName2;
        }

        private static object[] ConvertValuesToForm(IDesignerHost host, object[] values)
        {
            object[] values2 = new object[values.Length];
            int nIndex = 0;
            foreach (object value in values)
            {
                values2[nIndex++] = ConvertValueToForm(host, value);
            }

            return values2;
        }

        /// <summary>
        /// Outgoing direction. An enum is parsed by member name into the type that Type.GetType
        /// finds for its assembly-qualified name, or into its own type if that lookup returns null.
        /// Anything that is not primitive, string or enum is wrapped.
        /// </summary>
        private static object ConvertValueFromForm(IDesignerHost host, object value)
        {
            if (value == null)
            {
                return value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || typeof(string).IsInstanceOfType(value))
            {
                return value;
            }
            else if (type.IsEnum)
            {
                string value2 = Enum.GetName(type, value);
                return Enum.Parse(Type.GetType(type.AssemblyQualifiedName) ?? type, value2);
            }

            return new OracleVSGFormObject(value, host);
        }

        /// <summary>
        /// Incoming direction. An enum is mapped by member name onto the same-named enum type
        /// resolved through the host. A wrapper gives back its inner object. Other values, unlike
        /// in ConvertValueFromForm, pass through unwrapped.
        /// </summary>
        private static object ConvertValueToForm(IDesignerHost host, object value)
        {
            if (value == null)
            {
                return value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || typeof(string).IsInstanceOfType(value))
            {
                return value;
            }
            else if (type.IsEnum)
            {
                string value2 = Enum.GetName(type, value);
                return Enum.Parse(GetFormType(host, type.FullName), value2);
            }
            else if (value is OracleVSGFormObject)
            {
                return ((OracleVSGFormObject)value).m_obj;
            }

            return value;
        }

        /// <summary>
        /// Object and m_obj start equal, but DestroyComponent clears only m_obj, so Object keeps
        /// the reference afterwards.
        /// </summary>
        public OracleVSGFormObject(object obj, IDesignerHost host)
        {
            m_obj = obj;
            this.Object = m_obj;
            m_host = host;
            m_comChgSvc = (IComponentChangeService)m_host.GetService(typeof(IComponentChangeService));
        }
        #endregion

        #region Indexer
        public object this[string propName]
        {
            get
            {
                return this.GetProperty(propName);
            }
            set
            {
                this.SetProperty(propName, value);
            }
        }
        #endregion

        #region Property Handlers
        private PropertyDescriptor GetPropertyDescriptor(string propName)
        {
            // Among the properties with this name, the first one found is taken. A later one
            // replaces it when its ComponentType derives from the current pick's, or when m_obj is
            // not an instance of its ComponentType. The result is null if no property has the
            // name.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(m_obj);
            PropertyDescriptor propRet = null;
            foreach (PropertyDescriptor prop in pdc)
            {
                if (prop.Name != propName)
                {
                    continue;
                }

                if (propRet == null)
                {
                    propRet = prop;
                    continue;
                }

                Type propType = prop.ComponentType;
                if (propType.IsSubclassOf(propRet.ComponentType))
                {
                    propRet = prop;
                    continue;
                }

                if (false == propType.IsInstanceOfType(m_obj))
                {
                    propRet = prop;
                    continue;
                }
            }

            return propRet;
        }

        public object GetProperty(string propName)
        {
            // Passing the raw value through ConvertValueFromForm means a non-primitive, non-enum
            // result comes back wrapped.
            PropertyDescriptor prop = GetPropertyDescriptor(propName);
            object o = prop.GetValue(m_obj);
            return ConvertValueFromForm(m_host, o);
        }

        public void SetProperty(string propName, object value)
        {
            PropertyDescriptor prop = GetPropertyDescriptor(propName);

            // For components, the old value is captured and OnComponentChanging is raised before
            // the write, with OnComponentChanged raised after it, so the designer sees the change.
            // Non-components are set directly. The caller's value, not the converted one, is
            // reported as the new value.
            object oldValue = null;
            if (m_obj is IComponent)
            {
                oldValue = prop.GetValue(m_obj);
                m_comChgSvc.OnComponentChanging(m_obj, prop);
            }
            prop.SetValue(m_obj, ConvertValueToForm(m_host, value));
            if (m_obj is IComponent)
            {
                m_comChgSvc.OnComponentChanged(m_obj, prop, oldValue, value);
            }
        }
        #endregion

        #region Method Handlers
        public object Invoke(string methName, params object[] paramValues)
        {
            return Invoke(methName, GetTypeNames(paramValues), paramValues);
        }

        public object Invoke(string methName, string[] paramTypeNames, object[] paramValues)
        {
            // Parameter type names are resolved through the host before the method is looked up,
            // so the overload is chosen by those resolved types. Arguments are then unwrapped to
            // match.
            Type[] paramTypes = GetFormTypes(m_host, paramTypeNames);
            MethodInfo meth = m_obj.GetType().GetMethod(methName, paramTypes);
            object[] values = ConvertValuesToForm(m_host, paramValues);
            object retVal = meth.Invoke(m_obj, values);
            // The result is converted from the designer form; other objects are returned wrapped.
            return ConvertValueFromForm(m_host, retVal);
        }
        #endregion

        #region Destructor
        public void DestroyComponent()
        {
            // m_obj is cleared, so a second call does nothing. The cast requires the wrapped
            // object to be an IComponent.
            if (m_obj != null)
            {
                m_host.DestroyComponent((IComponent)m_obj);
                m_obj = null;
            }
        }
        #endregion

        #region Variables
        public readonly object Object;
        private object m_obj;
        private IDesignerHost m_host;
        private IComponentChangeService m_comChgSvc;
        #endregion
    }
}
