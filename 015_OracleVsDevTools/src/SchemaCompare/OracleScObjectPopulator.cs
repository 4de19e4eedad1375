/*
 * Defines the population contract that fills schema-compare model objects. PopulateObjects returns
 * objects for a set of parents. PopulateObjectData(OracleScObject) hands the object back to
 * itself, so its concrete type can call the typed overload for its own class. Each typed overload
 * here throws NotImplementedException, so a concrete populator overrides just the types it
 * handles, and any other type fails at run time. A DataRowView overload and a GCS entry point
 * serve an alternative route, and the GCS entry defaults to PopulateObjects.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal abstract class OracleScObjectPopulator
    {
        /// <summary>
        /// Single-letter text constants that derived populators share.
        /// </summary>
        protected const string s_strY = "Y";
        protected const string s_strN = "N";

        #region other object data populator methods

        /// <summary>
        /// Returns the objects for setOfParentObjects under the given request type;
        /// OracleScObjectDbPopulator implements it with a database reader.
        /// </summary>
        public abstract IEnumerable<IOracleScObject> PopulateObjects(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType);

        public OracleScObjectPopulator()
        {
        }

        /// <summary>
        /// The entry point for filling any object: the virtual call reaches the concrete class,
        /// which selects one of the overloads below. A null obj throws NullReferenceException.
        /// </summary>
        public void PopulateObjectData(OracleScObject obj)
        {
            obj.PopulateObjectData(this);
        }

        /// <summary>
        /// Typed overloads like this one throw unless a derived populator overrides them, so a
        /// missing override shows up only when an object of that type is populated.
        /// </summary>
        public virtual void PopulateObjectData(OracleScRelationalTable relTable)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScRelationalView relView)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScTableColumn tableColumn)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScViewColumn viewColumn)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScSchema schema)
        {
            throw new NotImplementedException();
        }
        public virtual void PopulateObjectData(OracleScIndex index)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScTableIndex tableIndex)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScViewIndex viewIndex)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScClusterIndex clusterIndex)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScIndexColumn indexColumn)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScIndexExpression indexExpression)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScConstraint constraint)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScTrigger trigger)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScConstraintColumn constraintColumn)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScForeignKeyReferencedConstraintColumn constraintColumn)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScProcedure procedure)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScProcedureArgument procedureArgument)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScFunction function)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScFunctionArgument functionArgument)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScPackage package)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScPackageBody packageBody)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScPackageMethod packageMethod)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScPackageMethodArgument packageMethodArgument)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScSequence sequence)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScSynonym synonym)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScDbLink dbLink)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Populating PL/SQL settings goes through the same throw-unless-overridden pattern as the
        /// object types.
        /// </summary>
        public virtual void PopulateObjectData(OracleScCodeObjectPlSqlSettings plSqlSettings)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScUser user)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScXMLTable xmlTable)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScXMLView xmlView)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScXMLTableColumn xmlTableColumn)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScXMLViewColumn xmlViewColumn)
        {
            throw new NotImplementedException();
        }
        public virtual void PopulateObjectData(OracleScRole role)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScIdentityColumn identityColumn)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScIOTMappingProp iotMappingTable)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScIOTOverFlowSegment iotOverFlowSegment)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScTableStorageProperties storageproperties)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScIdxStorageProperties storageproperties)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScTableIndexStorageProperties storageProperties)
        {
            throw new NotImplementedException();
        }

        public virtual void PopulateObjectData(OracleScBMapJoinIdxCondition bitmapJoinCondition)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Without an override, the GCS route is the same as PopulateObjects, so callers can always
        /// call this entry point.
        /// </summary>
        internal virtual IEnumerable<IOracleScObject> PopulateObjectsGCS(
            IEnumerable<IOracleScObject> setOfParentObjects,
            OracleScPopulationAlgorithmRequestType requestType)
        {
            return PopulateObjects(setOfParentObjects, requestType);
        }

        /// <summary>
        /// Takes IOracleScObject and a row view instead of a concrete type, so it is called
        /// directly on the DataView route and not through the object's own dispatch.
        /// </summary>
        protected virtual void PopulateObjectData(IOracleScObject obj, System.Data.DataRowView drv)
        {
            throw new NotImplementedException();
        }
      public virtual void PopulateObjectData(OracleScForeignKeyReferencedConstraint relTable)
      {
        throw new NotImplementedException();
      }

        #endregion
    }
}
