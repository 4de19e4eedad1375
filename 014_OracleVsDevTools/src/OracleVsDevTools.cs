/*
 * Supplies design-time helpers for data components: a type converter that serializes a value as a
 * call to its parameterless constructor, a designer that loads an implementation assembly chosen
 * by the host product's major version and forwards its work there through reflection, and a
 * command designer that controls whether its component shows in the component tray. The wizard's
 * constructor must create the inner designer before Initialize, Verbs, the hint properties or
 * PreFilterProperties run, since all of them read m_compDesigner. The hint and association
 * properties are added to the component's property list by PreFilterProperties and resolve back to
 * the wrapper's forwarding accessors.
 */
using System;
using System.Collections;
using System.Reflection;
using Microsoft.Win32;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
namespace Oracle.VsDevTools
{
	public class OracleVSGOracleParameterTypeConverter:TypeConverter
	{
		public OracleVSGOracleParameterTypeConverter():base()
		{
		}
		/// <summary>
		/// Reports InstanceDescriptor as a possible target so code serialization can emit a
		/// constructor call; other target types are left to the base converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{	
			return (destinationType == typeof(InstanceDescriptor) 	|| base.CanConvertTo(context, destinationType));
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			try
			{	
				// For a non-null value the descriptor names the value's public parameterless
				// constructor with no arguments, and false marks it incomplete so the serializer
				// also writes the value's properties; any exception falls through to the base
				// conversion.
				if (value != null && destinationType == typeof(InstanceDescriptor)) 
				{				
					ConstructorInfo ctor = value.GetType().GetConstructor(new Type[]{});
					return new InstanceDescriptor(ctor, new object[]{}, false);
				} 
			}	
			catch {}
    
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	/// <summary>
	/// Wraps one inner designer created from a version-specific assembly and forwards verbs,
	/// associated components, initialization and the hint properties to it.
	/// </summary>
	public class OracleVSGDataAdapterWizard : ComponentDesigner
	{
		public OracleVSGDataAdapterWizard() : base()
		{	
			try
			{
				// The host executable's file version is read from the application base folder
				// joined with the application name, and its product major part picks the
				// implementation assembly.
				FileVersionInfo version 
					= FileVersionInfo.GetVersionInfo(AppDomain.CurrentDomain.SetupInformation.ApplicationBase 
					+ AppDomain.CurrentDomain.SetupInformation.ApplicationName);

				Assembly assm = null;                               

				// Example: a major part of 11 loads the assembly whose name ends in 11.0; any
				// value other than 10, 11 or 12 leaves assm null, so the check after the try
				// throws.
				if(version.ProductMajorPart == 10)
				{
					assm = AppDomain.CurrentDomain.Load("Oracle.VsDevTools.10.0, Version=4.121.2.0, Culture=neutral, PublicKeyToken=89b483f429c47342"); 
				}
				else if(version.ProductMajorPart == 11)
				{
					assm = AppDomain.CurrentDomain.Load("Oracle.VsDevTools.11.0, Version=4.121.2.0, Culture=neutral, PublicKeyToken=89b483f429c47342"); 
				}
				else if(version.ProductMajorPart == 12)
				{
					assm = AppDomain.CurrentDomain.Load("Oracle.VsDevTools.12.0, Version=4.121.2.0, Culture=neutral, PublicKeyToken=89b483f429c47342"); 
				}
                                                                                                            
				if (assm != null)
				{
					// The inner type is created by its full name through its public parameterless
					// constructor; the as cast yields null when the type is missing or is not a
					// ComponentDesigner.
					m_compDesigner = assm.CreateInstance("Oracle.VsDevTools.OracleVSGDataAdapterWizardImpl") as ComponentDesigner;
					if(m_compDesigner == null) 
					{
						// Thrown only to reach the catch below; the constructor reports every
						// failure, so a failed load stops the designer from being created.
						throw new System.EntryPointNotFoundException();
					}
				}
			}  
			catch (System.Exception exception)
			{
				// Load and creation errors are rethrown wrapped, with the original kept as the
				// inner exception.
				throw new System.InvalidOperationException("The designer implementation could not be loaded.", exception);
			}
			// Reached with null when no assembly matched the version, so construction never
			// completes without an inner designer.
			if (m_compDesigner == null)
			{
				throw new System.InvalidOperationException("The designer implementation could not be loaded.");
			}
		}
                                                          
		public override void Initialize(IComponent component)
		{
			// Runs first so that Component is set before it is handed to the inner designer.
			base.Initialize(component);
			IDesignerHost host = (IDesignerHost)Component.Site.Container;		
			// The inner designer gets the component through its optional public
			// SetDesignerHostAndComponent method before its own Initialize; if it has no such
			// method the call is skipped.
			MethodInfo m = m_compDesigner.GetType().GetMethod("SetDesignerHostAndComponent");
			if(m != null)
			{								
				m.Invoke(m_compDesigner, new Object[]{Component});
			}					
			m_compDesigner.Initialize(component);			
		}		
                                                          		
		public override DesignerVerbCollection Verbs
		{
			// Verbs come only from the inner designer; this wrapper adds none of its own.
			get {return m_compDesigner.Verbs;}
		}			
		
		/// <summary>
		/// Each hint accessor looks up the same-named public property on the inner designer at
		/// every call and forwards the get or set, so the inner type must expose that property, and
		/// the cast on get requires a value of the matching type.
		/// </summary>
		[DesignOnly(true)]
		[Browsable(false)]
		public string HintConnId
		{
			get {PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintConnId"); return (string)pi.GetValue(m_compDesigner, null);}
			set{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintConnId"); pi.SetValue(m_compDesigner, value, null);}
		}
                                                          
		[DesignOnly(true)]
		[Browsable(false)]
		public int HintSelCmdType
		{
			get {PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintSelCmdType"); return (int)pi.GetValue(m_compDesigner, null);}
			set{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintSelCmdType"); pi.SetValue(m_compDesigner, value, null);}
		}
                                                          
		[DesignOnly(true)]
		[Browsable(false)]
		public int HintInsCmdType
		{
			get{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintInsCmdType"); return (int)pi.GetValue(m_compDesigner, null);}
			set{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintInsCmdType"); pi.SetValue(m_compDesigner, value, null);}
		}
                                                          
		[DesignOnly(true)]
		[Browsable(false)]
		public int HintUpdCmdType
		{
			get{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintUpdCmdType"); return (int)pi.GetValue(m_compDesigner, null);}
			set{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintUpdCmdType"); pi.SetValue(m_compDesigner, value, null);}
		}
                                                          
		[DesignOnly(true)]
		[Browsable(false)]
		public int HintDelCmdType
		{
			get{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintDelCmdType"); return (int)pi.GetValue(m_compDesigner, null);}
			set{PropertyInfo pi = m_compDesigner.GetType().GetProperty("HintDelCmdType"); pi.SetValue(m_compDesigner, value, null);}
		}
                                                          
		[DesignOnly(true)]
		[Browsable(false)]
		public string[] AssocComNames
		{			
			get {PropertyInfo pi = m_compDesigner.GetType().GetProperty("AssocComNames"); return (string[])pi.GetValue(m_compDesigner, null);}
			set{PropertyInfo pi = m_compDesigner.GetType().GetProperty("AssocComNames"); pi.SetValue(m_compDesigner, value, null);}
		}
                                                          
		[DesignOnly(true)]
		[Browsable(false)]
		public bool IsNewCom
		{
			get {PropertyInfo pi = m_compDesigner.GetType().GetProperty("IsNewCom"); return (bool)pi.GetValue(m_compDesigner, null);}
			set{PropertyInfo pi = m_compDesigner.GetType().GetProperty("IsNewCom"); pi.SetValue(m_compDesigner, value, null);}
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			try
			{										
				// Each descriptor is created against this designer type, so the property grid
				// reads and writes these values through the forwarding accessors; an exception at
				// any step ends the method in the catch below, skipping the later steps and the
				// base call.
				PropertyDescriptor pdHintConnId = TypeDescriptor.CreateProperty(typeof(OracleVSGDataAdapterWizard), "HintConnId", typeof(string));                                                      
				properties.Add("HintConnId", pdHintConnId);
			
				PropertyDescriptor pdHintSelCmdType = TypeDescriptor.CreateProperty(typeof(OracleVSGDataAdapterWizard), "HintSelCmdType", typeof(int));
				properties.Add("HintSelCmdType", pdHintSelCmdType);
			
				PropertyDescriptor pdHintInsCmdype = TypeDescriptor.CreateProperty(typeof(OracleVSGDataAdapterWizard), "HintInsCmdType", typeof(int));
				properties.Add("HintInsCmdType", pdHintInsCmdype);
			
				PropertyDescriptor pdHintUpdCmdType = TypeDescriptor.CreateProperty(typeof(OracleVSGDataAdapterWizard), "HintUpdCmdType", typeof(int));
				properties.Add("HintUpdCmdType", pdHintUpdCmdType);
			
				PropertyDescriptor pdHintDelCmdType = TypeDescriptor.CreateProperty(typeof(OracleVSGDataAdapterWizard), "HintDelCmdType", typeof(int));
				properties.Add("HintDelCmdType", pdHintDelCmdType);
			
				PropertyDescriptor pdAssocComNames = TypeDescriptor.CreateProperty(typeof(OracleVSGDataAdapterWizard), "AssocComNames", typeof(string[]));
				properties.Add("AssocComNames", pdAssocComNames);
			
				PropertyDescriptor pdIsNewCom = TypeDescriptor.CreateProperty(typeof(OracleVSGDataAdapterWizard), "IsNewCom", typeof(bool));
				properties.Add("IsNewCom", pdIsNewCom);

				// The TableMappings property is recreated as non-browsable without its
				// original type converter, so that it is not shown as "(Collection)"
				// in the design window.
				PropertyDescriptor pdTableMappings = (PropertyDescriptor)properties["TableMappings"];
                
				properties.Remove("TableMappings");
                                                          
				ArrayList attributeList = new ArrayList();
				foreach (Attribute attrib in pdTableMappings.Attributes)
					if (attrib is BrowsableAttribute) {} // non-browseable for below create property call..
					else attributeList.Add(attrib);
				// The copied list keeps every original attribute except BrowsableAttribute, and
				// Browsable(false) is appended so the rebuilt descriptor is hidden.
				attributeList.Add(new BrowsableAttribute(false));

				PropertyInfo pi = null;
				// The descriptor is rebuilt against the component's runtime type; with no
				// component attached, the inner designer's FormDataAdapter property is tried as
				// the source, and if that also yields null TableMappings stays removed.
				object o = this.Component;
				if(o == null)
				{
					pi = m_compDesigner.GetType().GetProperty("FormDataAdapter", BindingFlags.NonPublic);
					if(pi != null)
					{
						o = pi.GetValue(m_compDesigner, null);
					}
				}
				if (o != null)
				{
					Type t = o.GetType();
					if (t != null)
					{
						// if we got the type, recreate the TableMappings property descriptor
						// and put it back in the properties collection..
						PropertyDescriptor pdTableMappingsNew = TypeDescriptor.CreateProperty(
							t, "TableMappings", pdTableMappings.PropertyType, 
							(Attribute[])attributeList.ToArray(typeof(Attribute)));
						properties.Add("TableMappings", pdTableMappingsNew);
					}
				}
                                                            
				// Base filtering runs after all additions and the TableMappings replacement.
				base.PreFilterProperties(properties);
			}
			catch(System.Exception exception)
			{
				System.String exceptionString = exception.Message; // this is for debug purposes of course
			}
		}
                                                          
		public override System.Collections.ICollection AssociatedComponents
		{
			// Associated components come only from the inner designer.
			get{ return m_compDesigner.AssociatedComponents; }
		}
                                                          
		/// <summary>
		/// Assigned only in the constructor; every other member uses it without a null check and
		/// relies on the constructor throwing when it could not be created.
		/// </summary>
		private ComponentDesigner m_compDesigner;
	}
	public sealed class OracleVSGCommandDesigner : ComponentDesigner
	{		
		private bool m_designTimeVisible;
		/// <summary>
		/// Shared by all instances and read only at construction, so a change affects designers
		/// created afterwards, not existing ones.
		/// </summary>
		static private bool g_createAsVisible = true;

		static public bool CreateAsVisible 
		{
			get { return g_createAsVisible; }
			set{ g_createAsVisible = value; }
		}

		public OracleVSGCommandDesigner() : base()
		{
			m_designTimeVisible = g_createAsVisible;
		}
                                                          		
		[DesignOnly(true)]
		[Browsable(false)]
		public bool DesignTimeVisible
		{
			get
			{
				return m_designTimeVisible; 
			}
			set
			{
				// The refresh makes the host query attributes again, which reruns
				// PreFilterAttributes with the new value.
				m_designTimeVisible = value;
				TypeDescriptor.Refresh(Component);
			}
		}                                                           
                                                          
		protected override void PreFilterAttributes(System.Collections.IDictionary attributes)
		{                                                          	
			// Added before base filtering so the host sees the visibility flag held by this
			// designer.
			attributes.Add("DesignTimeVisible", 
				new DesignTimeVisibleAttribute(m_designTimeVisible));

			base.PreFilterAttributes(attributes);
		}
                                                          
		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{ 
			// The component's own DesignTimeVisible is replaced by this designer's property, so
			// edits go through the setter above that refreshes attributes; removing an absent key
			// does nothing.
			properties.Remove("DesignTimeVisible");		
			PropertyDescriptor pd = TypeDescriptor.CreateProperty(typeof(OracleVSGCommandDesigner), "DesignTimeVisible", typeof(bool));                                                      
			properties.Add("DesignTimeVisible", pd);
			base.PreFilterProperties(properties);
		}
	}
}
