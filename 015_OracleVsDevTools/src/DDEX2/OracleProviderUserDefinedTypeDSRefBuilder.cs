using System;
using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// We need this sub-class to build the DSRef for constructing a user-defined type
	/// that is ReflectionDefinition, aka "Precise Type" in .net
	/// </summary>
	internal class OracleProviderUserDefinedTypeDSRefBuilder:OracleProviderDSRefBuilder
	{
		/// <summary>Constructor.</summary>
		public OracleProviderUserDefinedTypeDSRefBuilder():base()
		{
		}

		/// <summary>
		/// We override this function because we need to determine if we need to add the ReflectionDefinition, aka Precise Type:
		/// This is determined by figuring out if the class being instantiated is an object type or a collection type
		/// </summary>
		/// <param name="dsRef">The ref we are building.</param>
		/// <param name="typeName">Name of the type we are writing out. Will be Microsoft.VStudio.Data.Entity.Design.SchemaObjectName or Microsoft.VStudio.Data.Entity.Design.FunctionImportSchemaObjectName</param>
		/// <param name="identifier">Array of identifiers</param>
		/// <param name="parameters">Array of parameters</param>
		protected override void AppendToDSRef (object dsRef, string typeName, object[] identifier, object[] parameters)
		{
			if (typeName == null) 
			{
				throw new ArgumentNullException("typeName");
			}
			if (identifier == null) 
			{
				throw new ArgumentNullException("identifier");
			}
			if (parameters == null) 
			{
				throw new ArgumentNullException("parameters");
			}

			// Zero means no precise type was found. In that case the reflection step is skipped
			// and the reference is built by base.AppendToDSRef with the parameters unchanged.
			int reflectionDefn = 0; // if we get something back then this is a 9g last introduced type
			// The identifier order is type name first, then owner.
			string userDefinedTypeName = identifier[0] as string;
			string ownerName = identifier[1] as string;
			OracleProviderConnectionSupport connectionSupport = this.ConnectionSupport;
			OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(null);
			UserDefinedTypeBase userDefinedType = connCtx.GetUserDefinedType(ownerName, userDefinedTypeName);
			if ( userDefinedType != null )
			{
				// An object type maps to 16, a table collection to 18, and any other collection to
				// 17. A type that is not found, or is neither kind, keeps 0.
				if (userDefinedType.DatabaseObjectType == TypeOfDatabaseObject.ObjectType)
				{
					reflectionDefn = 16;
				}
				else if (userDefinedType is CollectionType)
				{
					CollectionType collectionType = userDefinedType as CollectionType;
					if (collectionType.CollectionsType == CollType.NestedTable)
					{
						reflectionDefn = 18;
					}
					else
					{
						reflectionDefn = 17;
					}
				}
			}

			if (reflectionDefn == 0)
			{
				base.AppendToDSRef(dsRef, typeName, identifier, parameters);
				return; // we don't need to append the reflection definition as part of the parameters
			}

			// if we get here then add the ReflectionDefinition to parameters
			object[] parameterGuidValue = null;
			for (int i = 0; i < parameters.Length; i++)
			{ 
				Guid guid = System.Guid.Empty;				
				
				// Every parameter must be a DictionaryEntry whose Value is an object[]. Otherwise
				// the cast or the Length access throws.
				DictionaryEntry parameterObject = (DictionaryEntry) parameters[i];
				parameterGuidValue = parameterObject.Value as object[];

				// The needed entry sits at index 4, so at least five elements are required.
				if (parameterGuidValue.Length >= 5) // Guid is in slot 5
				{
					if (parameterGuidValue[4] is DictionaryEntry)
					{
						// we are going to dig to see what is inside this DictionaryEntry
						DictionaryEntry pairs = (DictionaryEntry) parameterGuidValue[4]; // there should only be 1 pair (i.e. the guid, bool) inside this pair
						// The inner entry's value is an array of DictionaryEntry items keyed by a
						// Guid, or by a Guid string.
						object []guidWraper = pairs.Value as object[]; // this should be a 1 d array with 1 entry that is a DictionaryEntry that has Guid, 1

                        // loop through and find the guid that we need to modify
						object pair = null; 
						for (int j = 0; j < guidWraper.Length; j++)
						{
							pair = guidWraper[j];
							if (pair is DictionaryEntry)
							{
								pair = ((DictionaryEntry) pair).Key;
								if (pair is System.Guid)
								{
									guid = (System.Guid) pair;
								}
								else if (pair is String)
								{
									// A string key must parse as a Guid, otherwise the constructor
									// throws FormatException.
									guid = new System.Guid((string)pair);
								}

								// A key that is neither a Guid nor a string leaves guid holding
								// the value from the previous entry, or Empty.
								if (guid.CompareTo(OracleDSRefConstants.GUID_OraclePreciseType) == 0)
								{
									DictionaryEntry dict =(DictionaryEntry)guidWraper[j];
									dict.Value = new object[]{reflectionDefn}; // put the refelection defn here...
									// DictionaryEntry is a struct, so the modified copy must be
									// written back into the array. Only the first matching entry
									// in each parameter is replaced.
									guidWraper[j] = dict;
									break;
								}
							}
						}									
					}
				}// if (parameterGuidValue.Length)
			}// for (int i = 0; i < parameters.Length; i++)

            base.AppendToDSRef(dsRef, typeName, identifier, parameters);
		}
	}
}
