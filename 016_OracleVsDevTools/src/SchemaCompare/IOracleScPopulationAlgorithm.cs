/*
 * Contract for loading schema-compare objects in bulk. Each Populate method takes a set of parent
 * objects, a request type, the property descriptor for one collection, field or aggregate
 * container, and an entity state. The Associate methods take the parents and an already loaded set
 * of children as separate sequences, and RetrieveChildObjectsProperties returns the children of
 * one object type. Every method works on whole sets of parents rather than one at a time.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces;
using System.Collections;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal interface IOracleScPopulationAlgorithm
  {
    void PopulateCollections(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScCollectionPropertyDescriptor collectionPopertyDescriptor, OracleScObjectEntityState state);
    void PopulateFields(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScFieldPropertyDescriptor fieldPopertyDescriptor, OracleScObjectEntityState state);
    void PopulateAggregateContainers(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScAggregateContainerPropertyDescriptor aggregateContainerPopertyDescriptor, OracleScObjectEntityState state);
    /// <summary>
    /// Parents and children arrive as two independent sequences, so each implementation must work
    /// out which child belongs to which parent.
    /// </summary>
    void AssociateCollectionsToParents(IEnumerable<IOracleScObject> setOfParentObjects, IEnumerable<IOracleScObject> setOfChildObjects, OracleScCollectionPropertyDescriptor collectionPopertyDescriptor);
    void AssociateFieldsToParents(IEnumerable<IOracleScObject> setOfParentObjects, IEnumerable<IOracleScObject> setOfChildObjects, OracleScFieldPropertyDescriptor fieldPopertyDescriptor);
    IEnumerable<IOracleScObject> RetrieveChildObjectsProperties(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType);
  }
}
