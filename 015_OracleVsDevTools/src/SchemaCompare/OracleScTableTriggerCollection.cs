namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Typed collection of table triggers that reports its collection kind and element type.
	/// </summary>
	internal class OracleScTableTriggerCollection : OracleScObjectCollection<OracleScTableTrigger>
    {
        public override OracleScObjectsCollectionType CollectionType
        {
			get { return OracleScObjectsCollectionType.TableTriggers; }
        }

		public override OracleScObjectType ElementObjectType
		{
			get { return OracleScObjectType.TableTrigger; }
		}
    }
}
