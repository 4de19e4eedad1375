/*
 * Builds Oracle ALTER TYPE statements that add, modify or drop one attribute of an object type,
 * and the "name type" fragment that defines an attribute. The constructor sets up two StringTemps
 * arrays as templates, with fixed keywords and blank slots. Each call fills the slots and joins
 * them with StringTemps.GetStringStmtFromArray. The create and drop entry points switch the
 * object's internal state only for the length of one GetAlterSQLs call, and that state alone picks
 * the keyword. The slots are instance fields, so every call overwrites the text left by the
 * previous one.
 */
namespace Oracle.Management.Omo
{
using System.Data.Common;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

    internal class ObjectAttributeSQLGenerator:OmoSQLGenerator
	{
		private StringTemps [] AttributeDefinitionStmt;
		private StringTemps attrName;
		private StringTemps attrDataType;


		private StringTemps [] AttributeAlterStmt;
		private StringTemps typeName;
		private StringTemps attributeAlterType;
		private StringTemps attribAlterDefinition;

		/// <summary>
		/// Parts are joined with single spaces, so adding an attribute to a type whose qualified
		/// name is N gives "ALTER TYPE N ADD ATTRIBUTE( &lt;definition&gt; )".
		/// </summary>
		internal ObjectAttributeSQLGenerator ()
		{
			//for definition
			attrName=new StringTemps ();
			attrDataType=new StringTemps ();
			AttributeDefinitionStmt= new StringTemps [2];
			AttributeDefinitionStmt[0]=attrName;
			AttributeDefinitionStmt[1]=attrDataType;
			
			//for alter grammner
			AttributeAlterStmt=new StringTemps[6];
			attribAlterDefinition=new StringTemps ();
			
			AttributeAlterStmt[0]=new StringTemps ("ALTER TYPE");
			typeName=new StringTemps ();
			AttributeAlterStmt[1]=typeName;
			attributeAlterType=new StringTemps ();
			AttributeAlterStmt[2]=attributeAlterType;
			AttributeAlterStmt[3]=new StringTemps ("ATTRIBUTE(");
			AttributeAlterStmt[4]=attribAlterDefinition;
			AttributeAlterStmt[5]=new StringTemps (")");

		}

		private void InitAttribDef ()
		{
			attrName.Value=string.Empty;
			attrDataType.Value=string.Empty;
		}

		private void InitAlterAttribDef ()
		{
			typeName.Value=string.Empty;
			attributeAlterType.Value=string.Empty;
		}

		/// <summary>
		/// Fills the two definition slots and joins them into the attribute name, a space, then the
		/// statement from DataTypeSQLGenerator. It uses its own template, so GetAlterSQL can call
		/// it after the alter slots are already set.
		/// </summary>
		internal string GetAttributeDefinition (OmoObject pobj, bool pThrowException, bool appendSchemaName)
		{
			InitAttribDef ();

			ObjectAttribute attrb=(ObjectAttribute)pobj;
			
			if (attrb.Name == null || attrb.Name.Length == 0 )
			{
				if ( pThrowException)
				{
					Utils.CheckStringParam ("Name", attrb.InternalName);
				}
			}
			attrName.Value= attrb.InternalName; 
			attrDataType.Value=DataTypeSQLGenerator.GetDataTypeStatement (attrb.m_currAttributes.m_type, attrb.m_conn.GetTypeUtilsInst(), pThrowException, pobj.m_conn.DBVersion, attrb.m_conn, appendSchemaName);

			return StringTemps.GetStringStmtFromArray (AttributeDefinitionStmt);
		}
		
		private string GetAlterSQL (OmoObject obj, bool pThrowEception, bool appendSchemaName)
		{
			InitAlterAttribDef ();
			// The parent is the object type. Its qualified name is computed before the state
			// switch, so this also runs in the Database case that returns nothing.
			typeName.Value= Utils.GetQualifiedName (obj.Parent.m_conn, obj.Parent.InternalOwnerSchemaName, obj.Parent.InternalName, pThrowEception, appendSchemaName);

			switch (obj.m_internalState)
			{
					
				case InternalObjectState.Database:
					// An attribute unchanged since it was read needs no statement; GetAlterSQLs
					// then returns an empty list.
					return string.Empty;
					
				case InternalObjectState.Dropped:
					attributeAlterType.Value="DROP";
					// DROP needs only the attribute name, not its data type.
					attribAlterDefinition.Value= obj.InternalName;
					break;
					
				case InternalObjectState.New:
					attributeAlterType.Value="ADD";
					attribAlterDefinition.Value= GetAttributeDefinition (obj, pThrowEception, appendSchemaName);
					break;
					
				case InternalObjectState.Modified:
					attributeAlterType.Value="MODIFY";
					attribAlterDefinition.Value= GetAttributeDefinition (obj, pThrowEception, appendSchemaName);
					break;

				// Any other state is treated as an internal error, or yields no statement when
				// exceptions are off.
				default:
					if ( pThrowEception )
					{
						throw new OmoException(ErrRes.OMO_INTERNAL_ERR, (string [])null);
					}
					return string.Empty;
							
			}
			
			return StringTemps.GetStringStmtFromArray (AttributeAlterStmt);
		}
		
		/// <summary>
		/// Wraps the single statement in a list and leaves the list empty when no statement is
		/// needed.
		/// </summary>
		internal override System.Collections.ArrayList GetAlterSQLs (OmoObject obj, bool pThrowException, bool appendSchemaName)
		{
			System.Collections.ArrayList tmpArr= new System.Collections.ArrayList ();
			string tmpStr=this.GetAlterSQL (obj, pThrowException, appendSchemaName);
			if (tmpStr != null && tmpStr.Length != 0)
			{
				tmpArr.Add(tmpStr);
			}
			return tmpArr;
		}
		
		internal override System.Collections.ArrayList GetDropSQLs (OmoObject obj, bool pThrowException, bool appendSchema)
		{
			// The saved state is restored in finally, so the caller's object keeps its state even
			// if generation throws.
			InternalObjectState tmpState= obj.m_internalState;
			obj.m_internalState=InternalObjectState.Dropped;
			System.Collections.ArrayList tmpArray;
			try
			{
				tmpArray= GetAlterSQLs  (obj, pThrowException, appendSchema);
			}
			finally
			{
				obj.m_internalState=tmpState;
			}
			
			return tmpArray;
		}
		
		internal override System.Collections.ArrayList GetCreateSQLs (OmoObject obj, bool pThrowException, bool appendSchemaName)
		{
			// Same pattern as GetDropSQLs, with New selecting the ADD form.
			InternalObjectState tmpState= obj.m_internalState;
			obj.m_internalState=InternalObjectState.New;
			System.Collections.ArrayList tmpArray;
			try
			{
				tmpArray= GetAlterSQLs  (obj, pThrowException, appendSchemaName);
			}
			finally
			{
				obj.m_internalState=tmpState;
			}
			
			return tmpArray;
		}
	}
}
