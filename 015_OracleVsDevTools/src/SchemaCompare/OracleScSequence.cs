/*
 * Represents an Oracle sequence as a schema-compare object. It holds the sequence's owner, bounds,
 * cycle and order flags, increment, cache size and last number. A static constructor builds, once
 * per type, the shared descriptors that give comparison code typed getters and setters for these
 * values. Each descriptor pairs a value with its own default, flags and comparer: nullable bounds
 * use a null-aware decimal comparer, and the other numbers use a plain decimal one. The file and
 * display names are built once from SchemaName and Name and then cached, while SchemaName itself
 * is recomputed on every read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.SchemaCompare{
	internal class OracleScSequence:OracleScObject{
		#region Fields.
		protected string m_vOwner;
		/// <summary>
		/// Null means no bound has been set. This differs from 0, which is a real value, and the
		/// descriptors use a null-aware comparer for these fields.
		/// </summary>
		protected decimal? m_vMinValue=null;
		protected decimal? m_vMaxValue=null;
		protected string m_vCycleFlag;
		protected string m_vOrderFlag;
		/// <summary>
		/// These three are non-nullable, so an unpopulated sequence reads 0, which is also their
		/// descriptor default.
		/// </summary>
		protected decimal m_vIncrementBy;
		protected decimal m_vCacheSize;
		protected decimal m_vLastNumber;
		/// <summary>
		/// Shared by every OracleScSequence instance; it is filled once by the static constructor.
		/// </summary>
		private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

		#endregion
		#region Override properties.
		public override OracleScObjectType ObjectType { get{return  OracleScObjectType.Sequence; } }

		public override OracleScObjectStructuralType StructuralType { get{ return OracleScObjectStructuralType.Simple; } }
		#endregion
		#region Sequence Properties.
		public string Owner { get{return m_vOwner;} set{m_vOwner=value;} }
		public decimal? MinValue { get{return m_vMinValue;} set{m_vMinValue=value;} }
		public decimal? MaxValue { get{return m_vMaxValue;} set{m_vMaxValue=value;} }
		public string CycleFlag { get{return m_vCycleFlag;} set{m_vCycleFlag=value;} }
		public string OrderFlag { get{return m_vOrderFlag;} set{m_vOrderFlag=value;} }
		public decimal IncrementBy { get{return m_vIncrementBy;} set{m_vIncrementBy=value;} }
		public decimal CacheSize { get{return m_vCacheSize;} set{m_vCacheSize=value;} }
		public decimal LastNumber { get{return m_vLastNumber;} set{m_vLastNumber=value;} }
		#endregion
		#region Constructors and Overriden Methods.
		public OracleScSequence(){
		}
		public override string ObjectDisplayType{
			get{
				if(string.IsNullOrEmpty(objectDisplayType)){
                    // The localized label is fetched on first read and cached in the base field.
                    objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgSequence);
				}
				return objectDisplayType;
			}
		}

		public override string FolderName{
			get{
				return "Sequences";
			}
		}
		public override string FileName{
			get{
				if(string.IsNullOrEmpty(fileName)){
					// Built and cached on first read. For example, schema HR and name EMP_SEQ give
					// HR.EMP_SEQ, with no type tag in between.
					fileName=string.Format("{0}.{1}", SchemaName, Name);
				}
				return fileName;
			}
		}
		public override string ObjectDisplayName{
			get{
				if(string.IsNullOrEmpty(objectDisplayName)){
					string  fmt="{0}.{1}";
					// Same HR.EMP_SEQ form as the file name. Once cached, it does not follow later
					// changes to SchemaName or Name.
					objectDisplayName=string.Format(fmt, SchemaName, Name);
				}
				return  objectDisplayName;
			}
		}
		public override string SchemaName{
			// Not cached: every read calls OracleScSqlGeneratorUtils again, so callers pay that
			// lookup each time.
			get{return OracleScSqlGeneratorUtils.GetSchemaName(this);}
		}

		#endregion

		static OracleScSequence(){
			s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
			#region Category - Basic
			OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.SequenceBasic );
			// Category-level flag for the Basic group; each descriptor also sets its own.
			vCategory.StateFlags = (uint)OracleScPropertyDescriptorFlags.DefaultComparable;
			List<IOracleScObjectGenericPropertyDescriptor> vPropList = new List<IOracleScObjectGenericPropertyDescriptor>();
			// Owner is marked only ParentIdentifier and not Comparable. The delegates cast with
			// as, so they must only be given OracleScSequence instances.
			IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner", OracleScPropertyDescriptorKind.SequenceOwner, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScSequence).Owner; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScSequence).Owner = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.ParentIdentifier, 0,OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Name is the sole Identifier and is flagged AlwaysComparable as well as Comparable.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name", OracleScPropertyDescriptorKind.SequenceName, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScSequence).Name; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScSequence).Name = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable | (uint)OracleScPropertyDescriptorFlags.AlwaysComparable | (uint)OracleScPropertyDescriptorFlags.Identifier, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Both bounds default to null and use the null-aware decimal comparer, so an unset
			// bound and a set bound can be compared.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Minimum Value", OracleScPropertyDescriptorKind.SequenceMinimumValue, new GetTypedPropertyValueDelegate<decimal?>(delegate(IOracleScObject x) { return (x as OracleScSequence).MinValue; }),new SetTypedPropertyValueDelegate<decimal?>(delegate(IOracleScObject x, decimal? d) { (x as OracleScSequence).MinValue = d; }), default(decimal?), (uint)OracleScPropertyDescriptorFlags.Comparable|(uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10800);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Maximum Value", OracleScPropertyDescriptorKind.SequenceMaximumValue, new GetTypedPropertyValueDelegate<decimal?>(delegate(IOracleScObject x) { return (x as OracleScSequence).MaxValue; }),new SetTypedPropertyValueDelegate<decimal?>(delegate(IOracleScObject x, decimal? d) { (x as OracleScSequence).MaxValue = d; }), default(decimal?), (uint)OracleScPropertyDescriptorFlags.Comparable|(uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10700);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Cycle and order flags are kept as strings and compared with the default string
			// comparer, defaulting to empty.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Cycle Flag", OracleScPropertyDescriptorKind.SequenceCycleFlag, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScSequence).CycleFlag; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScSequence).CycleFlag = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable|(uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Order Flag", OracleScPropertyDescriptorKind.SequenceOrderFlag, new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScSequence).OrderFlag; }), new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScSequence).OrderFlag = s; }), string.Empty, (uint)OracleScPropertyDescriptorFlags.Comparable|(uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Non-nullable decimals default to 0 and use the plain decimal comparer.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal>("Increment By", OracleScPropertyDescriptorKind.SequenceIncrementBy, new GetTypedPropertyValueDelegate<decimal>(delegate(IOracleScObject x) { return (x as OracleScSequence).IncrementBy; }), new SetTypedPropertyValueDelegate<decimal>(delegate(IOracleScObject x, decimal d) { (x as OracleScSequence).IncrementBy = d; }), 0, (uint)OracleScPropertyDescriptorFlags.Comparable|(uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer, 10400);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Cache Size has Comparable but not DefaultComparable, unlike the preceding value
			// descriptors.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal>("Cache Size", OracleScPropertyDescriptorKind.SequenceCacheSize, new GetTypedPropertyValueDelegate<decimal>(delegate(IOracleScObject x) { return (x as OracleScSequence).CacheSize; }), new SetTypedPropertyValueDelegate<decimal>(delegate(IOracleScObject x, decimal d) { (x as OracleScSequence).CacheSize = d; }), 0, (uint)OracleScPropertyDescriptorFlags.Comparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer, 10300);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );

			// Last Number is the reverse: DefaultComparable without Comparable.
			vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<decimal>("Last Number", OracleScPropertyDescriptorKind.SequenceLastNumber, new GetTypedPropertyValueDelegate<decimal>(delegate(IOracleScObject x) { return (x as OracleScSequence).LastNumber; }), new SetTypedPropertyValueDelegate<decimal>(delegate(IOracleScObject x, decimal d) { (x as OracleScSequence).LastNumber = d; }), 0, (uint)OracleScPropertyDescriptorFlags.DefaultComparable, 0, OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer, 10200);
			vPropertyDescriptor.Category = vCategory;
			vPropList.Add( vPropertyDescriptor );
			// Wrapped read-only so enumerating callers cannot alter the shared descriptor list.
			s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropList);

			#endregion
		}
#region Methods that override method in base class.

		public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
		{
			// Filtering by descriptor type and flags happens in the shared collection.
			return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type,flags);
		}
		public override void PopulateObjectData(OracleScObjectPopulator populator){
			// Passing this as OracleScSequence selects the populator overload for sequences.
			populator.PopulateObjectData(this);
		}

#endregion
	}
}
