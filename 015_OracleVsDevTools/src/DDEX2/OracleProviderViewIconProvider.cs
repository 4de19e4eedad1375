/*
 * Supplies the Server Explorer node icons for an Oracle data connection. The view hierarchy asks
 * for an icon by item id; GetIcon finds the explorer node, reads its object type name and
 * dispatches through a static table of per-type functions. Each function picks one of the icons
 * preloaded from embedded resources: folders choose between a plain and a filtered icon, and
 * program units choose by debug compile flag and validity status read from node properties. When
 * the site changes, the instance moves its PropertyChanged subscriptions to the collection objects
 * of the new connection support, so a change to a collection raises IconsChanged for the matching
 * top-level folders and their icons are asked for again. The icons and the dispatch table are
 * static and shared by every instance; only the connection link is per instance.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Sited on the view hierarchy through the DataSiteableObject base. Site is both the hierarchy
    /// handed to every icon function and the only route to the explorer connection, so neither
    /// GetIcon nor OnIconChanged can work before a site has been set.
    /// </summary>
    internal class OracleProviderViewIconProvider : DataSiteableObject<IVsDataViewHierarchy>, IVsDataViewIconProvider
    {

        /// <summary>
        /// Maps an explorer object type name to the function that picks that node's icon. It is
        /// filled once in the static constructor and only read afterwards. Keys use the default
        /// string comparer, so they match case-sensitively, and a type name with no entry yields a
        /// null icon in GetIcon. Several keys share one function, for example "Users" and
        /// "Schemas", or the five parameter type names that all go to GetParameterIcons.
        /// </summary>
        protected static Dictionary<string, GetIconsDelegate> s_vIconProvidersDictionary;           

        /// <summary>
        /// Assembly whose manifest resources hold the .ico files; it is needed only for the loads
        /// in the static constructor.
        /// </summary>
        private static Assembly s_vCurrentAssembly;

        /// <summary>
        /// Every Icon field is created once per application domain and returned as-is on each
        /// request, so all callers and all nodes receive the same shared instance, and disposing a
        /// returned icon would spoil it for every later node. Plural names are folder icons, most
        /// with a Filtered twin. Singular names are item icons, and for program units they come in
        /// Error and Debug variants.
        /// </summary>
        private static Icon s_vTablesIcon;
        private static Icon s_vTablesFilteredIcon;
        private static Icon s_vViewsIcon;
        private static Icon s_vViewsFilteredIcon;
        private static Icon s_vProceduresIcon;
        private static Icon s_vProceduresFilteredIcon;
        private static Icon s_vFunctionsIcon;
        private static Icon s_vFunctionsFilteredIcon;
        private static Icon s_vPackagesIcon;
        private static Icon s_vPackagesFilteredIcon;
        private static Icon s_vSynonymsIcon;
        private static Icon s_vSynonymsFilteredIcon;
        private static Icon s_vSequencesIcon;
        private static Icon s_vSequencesFilteredIcon;
        private static Icon s_vXMLDatabaseIcon;
        private static Icon s_vXMLSchemasIcon;
        private static Icon s_vXMLSchemasFilteredIcon;
        private static Icon s_vJavaClassesIcon;
        private static Icon s_vJavaClassesFilteredIcon;
        private static Icon s_vCLRAssembliesIcon;
        private static Icon s_vCLRAssembliesFilteredIcon;
        private static Icon s_vSchemasIcon;
        private static Icon s_vSchemasFilteredIcon;
        private static Icon s_vUserDefinedTypesIcon;
        private static Icon s_vUserDefinedTypesFilteredIcon;
        private static Icon s_vRolesIcon;
        private static Icon s_vRolesFilteredIcon;
        private static Icon s_vADDMTasksIcon;
        private static Icon s_vADDMTasksFilteredIcon;
        private static Icon s_vAWRSnapshotsIcon;
        private static Icon s_vAWRSnapshotsFilteredIcon;
        private static Icon s_vPluggableDBsIcon;
        private static Icon s_vPluggableDBsFilteredIcon;
        private static Icon s_vIndexesIcon;
        /// <summary>
        /// Holds the Constraints.ico resource; GetTableConstraintsTypeIcons returns it for every
        /// constraints folder and never checks a filter flag.
        /// </summary>
        private static Icon s_vConstraintsFilteredIcon;
        private static Icon s_vTriggersIcon;
        private static Icon s_vRelationalTableIcon;
        private static Icon s_vObjectTableIcon;
        private static Icon s_vXMLTableIcon;
        private static Icon s_vRelationalViewIcon;
        private static Icon s_vObjectViewIcon;
        private static Icon s_vXMLViewIcon;
        private static Icon s_vUserDefinedTypeIcon;
        private static Icon s_vUserDefinedTypeErrorIcon;
        private static Icon s_vUserDefinedTypeDebugIcon;
        private static Icon s_vUserDefinedTypeDebugErrorIcon;
        private static Icon s_vUDTCollectionTypeIcon;
        private static Icon s_vUDTCollectionTypeErrorIcon;
        private static Icon s_vUserDefinedTypeInheritedAttributeIcon;
        private static Icon s_vUserDefinedTypeAttributeIcon;
        private static Icon s_vUserDefinedTypeMethodProcedureIcon;
        private static Icon s_vUserDefinedTypeMethodFunctionIcon;
        private static Icon s_vUserDefinedTypeBodyIcon;
        private static Icon s_vUserDefinedTypeBodyErrorIcon;
        private static Icon s_vUserDefinedTypeBodyDebugIcon;
        private static Icon s_vUserDefinedTypeDebugBodyErrorIcon;              
        private static Icon s_vProcedureIcon;
        private static Icon s_vProcedureErrorIcon;
        private static Icon s_vProcedureDebugIcon;
        private static Icon s_vProcedureDebugErrorIcon;
        private static Icon s_vFunctionIcon;
        private static Icon s_vFunctionErrorIcon;
        private static Icon s_vFunctionDebugIcon;
        private static Icon s_vFunctionDebugErrorIcon;
        private static Icon s_vPackageIcon;
        private static Icon s_vPackageErrorIcon;
        private static Icon s_vPackageDebugIcon;
        private static Icon s_vPackageDebugErrorIcon; 
        private static Icon s_vNavigationPreviousIcon;
        private static Icon s_vNavigationNextIcon;
        private static Icon s_vSynonymIcon;
        private static Icon s_vSequenceIcon;
        private static Icon s_vXMLSchemaIcon;
        private static Icon s_vAssemblyIcon;
        private static Icon s_vJavaClassIcon;
        private static Icon s_vSchemaIcon;
        private static Icon s_vRoleIcon;
        private static Icon s_vADDMTaskIcon;
        private static Icon s_vAWRSnapshotIcon;
        private static Icon s_vPluggableDBIcon;
        private static Icon s_vPluggableDBClosedIcon;
        private static Icon s_vColumnIcon;
        private static Icon s_vIndexIcon;
        private static Icon s_vTriggerValidIcon;
        private static Icon s_vTriggerInvalidIcon;
        private static Icon s_vTriggerValidDebugIcon;
        private static Icon s_vTriggerInvalidDebugIcon;
        private static Icon s_vInParameterIcon;
        private static Icon s_vOutParameterIcon;
        private static Icon s_vInOutParameterIcon;
        private static Icon s_vReturnValueIcon;
        private static Icon s_vPackageProcedureIcon;
        private static Icon s_vPackageProcedureErrorIcon;
        private static Icon s_vPackageProcedureDebugIcon;
        private static Icon s_vPackageProcedureDebugErrorIcon;
        private static Icon s_vPackageFunctionIcon;
        private static Icon s_vPackageFunctionErrorIcon;
        private static Icon s_vPackageFunctionDebugIcon;
        private static Icon s_vPackageFunctionDebugErrorIcon;
        private static Icon s_vDBLinkIcon;


        /// <summary>
        /// Connection support looked up through the connection's service provider in
        /// HandleSiteChanged. It stays null when that service is missing or is of another class. It
        /// is kept so that its collections can be unhooked from OnIconChanged at the next site
        /// change.
        /// </summary>
        private OracleProviderConnectionSupport m_vConnectionSupport;
        /// <summary>
        /// Current connection support. It is null until a site has been set whose connection offers
        /// this provider's support class.
        /// </summary>
        public OracleProviderConnectionSupport ConnectionSupport
        {
            get
            {
                return m_vConnectionSupport;
            }
        }

        /// <summary>
        /// Raised only by OnIconChanged, once for each top-level folder whose icon may now differ.
        /// Each event carries the folder's item id, so a listener can call GetIcon again for that
        /// id and pick up the new plain or filtered icon.
        /// </summary>
        public event EventHandler<DataViewNodeEventArgs> IconsChanged;

        /// <summary>
        /// Runs once, before the class is first used: it loads every icon and then fills the
        /// dispatch table. A resource name that is not found makes GetManifestResourceStream return
        /// null and the Icon constructor throw, and a repeated key makes Dictionary.Add throw.
        /// Either failure surfaces as a TypeInitializationException and leaves the whole type
        /// unusable. A new entry therefore needs an embedded resource with exactly matching name
        /// and case, and a key not used before.
        /// </summary>
        static OracleProviderViewIconProvider()
        {
            // Resource names below are resolved against the assembly that contains this code, so
            // the .ico files must be embedded in that same assembly under these exact manifest
            // names.
            s_vCurrentAssembly = Assembly.GetExecutingAssembly();

            s_vTablesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Tables.ico"));
            s_vTablesFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.TablesFiltered.ico"));
            s_vViewsIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Views.ico"));
            s_vViewsFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ViewsFiltered.ico"));
            s_vProceduresIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Procedures.ico"));
            s_vProceduresFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ProceduresFiltered.ico"));
            s_vFunctionsIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Functions.ico"));
            s_vFunctionsFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.FunctionsFiltered.ico"));
            s_vPackagesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Packages.ico"));
            s_vPackagesFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackagesFiltered.ico"));
            s_vSynonymsIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Synonyms.ico"));
            s_vSynonymsFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.SynonymsFiltered.ico"));
            s_vSequencesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Sequences.ico"));
            s_vSequencesFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.SequencesFiltered.ico"));
            s_vXMLDatabaseIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.XMLDatabase.ico"));
            s_vXMLSchemasIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.XMLSchemas.ico"));
            s_vXMLSchemasFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.XMLSchemasFiltered.ico"));
            s_vJavaClassesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.JavaClasses.ico"));
            s_vJavaClassesFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.JavaClassesFiltered.ico"));
            s_vCLRAssembliesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.CLRAssemblies.ico"));
            s_vCLRAssembliesFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.CLRAssembliesFiltered.ico"));
            s_vSchemasIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Schemas.ico"));
            s_vSchemasFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.SchemasFiltered.ico"));
            s_vUserDefinedTypesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypes.ico"));
            s_vUserDefinedTypesFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypes.ico"));
            s_vRolesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Roles.ico"));
            s_vRolesFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.RolesFiltered.ico"));            
            s_vADDMTasksIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ADDMTasks.ico"));
            s_vADDMTasksFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ADDMTasksFiltered.ico"));
            s_vAWRSnapshotsIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.AWRSnapshots.ico"));
            s_vAWRSnapshotsFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.AWRSnapshotsFiltered.ico"));
            // The pluggable database icons live in a different resource folder from the rest, so
            // their names carry the ddex_provider_2_0 segment instead of ddex_provider.
            s_vPluggableDBsIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider_2_0.Resources.PluggableDBs.ico"));
            s_vPluggableDBsFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider_2_0.Resources.PluggableDBsFiltered.ico"));
            s_vIndexesIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Indexes.ico"));
            s_vConstraintsFilteredIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Constraints.ico"));
            s_vTriggersIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Triggers.ico"));            
            s_vRelationalTableIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.RelationalTable.ico"));
            s_vObjectTableIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ObjectTable.ico"));
            s_vXMLTableIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.XMLTable.ico"));
            s_vRelationalViewIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.RelationalView.ico"));
            s_vObjectViewIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ObjectView.ico"));
            s_vXMLViewIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.XMLView.ico"));
            s_vUserDefinedTypeIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataType.ico"));
            s_vUserDefinedTypeErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeError.ico"));
            s_vUserDefinedTypeDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeDebug.ico"));
            s_vUserDefinedTypeDebugErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeDebugError.ico"));
            s_vUDTCollectionTypeIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.CollectionType.ico"));
            s_vUDTCollectionTypeErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.CollectionTypeError.ico"));
            s_vUserDefinedTypeInheritedAttributeIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeInheritedAttribute.ico"));
            s_vUserDefinedTypeAttributeIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeAttribute.ico"));
            s_vUserDefinedTypeMethodProcedureIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeMethodProcedure.ico"));
            s_vUserDefinedTypeMethodFunctionIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeMethodFunction.ico"));
            s_vUserDefinedTypeBodyIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeBody.ico"));
            s_vUserDefinedTypeBodyErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeBodyError.ico"));
            s_vUserDefinedTypeBodyDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeBodyDebug.ico"));
            s_vUserDefinedTypeDebugBodyErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.UserDataTypeBodyDebugError.ico"));
            s_vProcedureIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Procedure.ico"));
            s_vProcedureErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ProcedureError.ico"));
            s_vProcedureDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ProcedureDebug.ico"));
            s_vProcedureDebugErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ProcedureDebugError.ico"));
            s_vFunctionIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Function.ico"));
            s_vFunctionErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.FunctionError.ico"));
            s_vFunctionDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.FunctionDebug.ico"));
            s_vFunctionDebugErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.FunctionDebugError.ico"));
            s_vPackageIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Package.ico"));
            s_vPackageErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageError.ico"));
            s_vPackageDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageDebug.ico"));
            s_vPackageDebugErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageDebugError.ico"));
            s_vNavigationPreviousIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.NavigationPrevious.ico"));
            s_vNavigationNextIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.NavigationNext.ico"));
            s_vSynonymIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.OwnedSynonym.ico"));
            s_vSequenceIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Sequence.ico"));                  
            s_vXMLSchemaIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.XMLSchema.ico"));
            s_vAssemblyIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.CLRAssembly.ico"));
            s_vJavaClassIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.JavaClass.ico"));
            s_vSchemaIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Schema.ico"));
            s_vRoleIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Role.ico"));
            s_vADDMTaskIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ADDMTask.ico"));
            s_vAWRSnapshotIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.AWRSnapshot.ico"));
            s_vPluggableDBIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider_2_0.Resources.PluggableDB.ico"));
            s_vPluggableDBClosedIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider_2_0.Resources.PluggableDBClosed.ico"));
            s_vColumnIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Column.ico"));
            s_vIndexIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.Index.ico"));
            s_vTriggerValidIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.TriggerValid.ico"));
            s_vTriggerInvalidIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.TriggerInvalid.ico"));
            s_vTriggerValidDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.TriggerValidDebug.ico"));
            s_vTriggerInvalidDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.TriggerInvalidDebug.ico"));
            s_vInParameterIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.InParam.ico"));
            s_vOutParameterIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.OutParam.ico"));
            s_vInOutParameterIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.InOutParam.ico"));
            s_vReturnValueIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.ReturnValue.ico"));
            s_vPackageProcedureIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageProcedure.ico"));
            s_vPackageProcedureErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageProcedureError.ico"));
            s_vPackageProcedureDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageProcedureDebug.ico"));
            s_vPackageProcedureDebugErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageProcedureDebugError.ico"));
            s_vPackageFunctionIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageFunction.ico"));
            s_vPackageFunctionErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageFunctionError.ico"));
            s_vPackageFunctionDebugIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageFunctionDebug.ico"));
            s_vPackageFunctionDebugErrorIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.PackageFunctionDebugError.ico"));
            s_vDBLinkIcon = new Icon(s_vCurrentAssembly.GetManifestResourceStream("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.Resources.DBLink.ico"));

            // Keys are explorer object type names, compared with the value GetIcon reads from
            // Object.Type.Name. The first group covers the folders directly under the connection
            // node, which are the only nodes OnIconChanged notifies. The remaining entries cover
            // nodes deeper in the tree. Each static method is turned into a GetIconsDelegate by
            // method group conversion, so its parameter list must match the delegate exactly.
            s_vIconProvidersDictionary = new Dictionary<string, GetIconsDelegate>();

            //Connection Node HelperTypes
            s_vIconProvidersDictionary.Add("Tables", GetTablesIcons);
            s_vIconProvidersDictionary.Add("Views", GetViewsIcons);
            s_vIconProvidersDictionary.Add("Procedures", GetProceduresIcons);
            s_vIconProvidersDictionary.Add("Functions", GetFunctionsIcons);
            s_vIconProvidersDictionary.Add("Packages", GetPackagesIcons);
            s_vIconProvidersDictionary.Add("Synonyms", GetSynonymsIcons);
            s_vIconProvidersDictionary.Add("Sequences", GetSequencesIcons);
            s_vIconProvidersDictionary.Add("XMLDatabase", GetXMLDatabaseIcons);
            // The AQ folder maps to a function that returns the views icon and ignores any filter
            // state.
            s_vIconProvidersDictionary.Add("AQ", GetAQIcons);
            s_vIconProvidersDictionary.Add("JavaClasses", GetJavaClassesIcons);
            s_vIconProvidersDictionary.Add("Assemblies", GetAssembliesIcons);
            s_vIconProvidersDictionary.Add("UserDefinedTypes", GetUserDefinedTypesIcons);
            // "Users" and "Schemas" share GetSchemasIcons, so both folder types show the schema
            // icons and follow the same Filtered flag.
            s_vIconProvidersDictionary.Add("Users", GetSchemasIcons);
            s_vIconProvidersDictionary.Add("Schemas", GetSchemasIcons);
            s_vIconProvidersDictionary.Add("Roles", GetRolesIcons);
            s_vIconProvidersDictionary.Add("ADDMTasks", GetADDMTasksIcons);
            s_vIconProvidersDictionary.Add("AWRSnapshots", GetAWRSnapshotsIcons);
            //v2.0
            s_vIconProvidersDictionary.Add("PluggableDBs", GetPluggableDBsIcons);

            //Specific HelperType          
            s_vIconProvidersDictionary.Add("Table", GetTableIcons);
            // From here on the entries serve nodes below the top-level folders: single objects,
            // their sub-folders and their members.
            s_vIconProvidersDictionary.Add("View", GetViewIcons);
            s_vIconProvidersDictionary.Add("Package", GetPackageIcons);
            s_vIconProvidersDictionary.Add("PackageBody", GetPackageBodyIcons);
            s_vIconProvidersDictionary.Add("PackageMethod", GetPackageMethodIcons);
            // Parameters of package programs, standalone procedures and functions, generic
            // programs and type methods all go to GetParameterIcons, which decides only by ordinal
            // and direction. The node's parent kind makes no difference.
            s_vIconProvidersDictionary.Add("PackageProgramParameter", GetParameterIcons);

            s_vIconProvidersDictionary.Add("ViewColumn", GetViewColumnIcons);
            s_vIconProvidersDictionary.Add("ViewTriggers", GetViewTriggersIcons);
            s_vIconProvidersDictionary.Add("ViewTrigger", GetViewTriggerIcons);

            // The queue entries reuse existing images. Queue folders and queues take the synonym
            // icons, queue tables take the table icons, and subscribers and propagations take the
            // trigger and column icons.
            s_vIconProvidersDictionary.Add("Queues", GetQueuesTypeIcons);
            s_vIconProvidersDictionary.Add("QueueTables", GetQueueTablesTypeIcons);
            s_vIconProvidersDictionary.Add("Queue", GetQueueIcons);
            s_vIconProvidersDictionary.Add("QueueTable", GetQueueTableIcons);
            s_vIconProvidersDictionary.Add("QueueSubscribers", GetSubscribersIcons);
            s_vIconProvidersDictionary.Add("QueuePropagations", GetPropagationsIcons);
            s_vIconProvidersDictionary.Add("QueueSubscriber", GetSubscriberIcons);
            s_vIconProvidersDictionary.Add("QueuePropagation", GetPropagationIcons);

            // User-defined type members are split by role: attributes, the type body, method
            // parameters, the method result and the methods themselves each have their own
            // function.
            s_vIconProvidersDictionary.Add("UserDefinedTypeAttribute", GetUDTAttributesIcons);
            s_vIconProvidersDictionary.Add("UserDefinedTypeBody", GetUDTBodyIcons);
            s_vIconProvidersDictionary.Add("UserDefinedTypeMethodParameter", GetParameterIcons);
            s_vIconProvidersDictionary.Add("UserDefinedTypeMethodResult", GetUDTMethodReturnValueIcons);
            s_vIconProvidersDictionary.Add("UserDefinedTypeMethod", GetUDTMethodIcons);
            s_vIconProvidersDictionary.Add("UserDefinedType", GetUserDefinedTypeIcons); 

            // Table sub-folders and their items, such as columns, constraints, indexes and
            // triggers, mostly return fixed icons; only table triggers look at node properties.
            s_vIconProvidersDictionary.Add("TableColumn", GetTableColumnTypeIcons);
            s_vIconProvidersDictionary.Add("TableConstraints", GetTableConstraintsTypeIcons);
            s_vIconProvidersDictionary.Add("TableConstraint", GetTableConstraintTypeIcons);
            s_vIconProvidersDictionary.Add("TableIndexes", GetTableIndexesTypeIcons);
            s_vIconProvidersDictionary.Add("TableIndex", GetTableIndexTypeIcons);
            s_vIconProvidersDictionary.Add("TableTriggers", GetTableTriggersTypeIcons);
            s_vIconProvidersDictionary.Add("TableTrigger", GetTableTriggerTypeIcons);            
            s_vIconProvidersDictionary.Add("DBLink", GetDBLinkTypeIcons);
            s_vIconProvidersDictionary.Add("Function", GetFunctionIcons);
            s_vIconProvidersDictionary.Add("JavaClass", GetJavaClassIcons);
            s_vIconProvidersDictionary.Add("Assembly", GetAssemblyIcons);
            s_vIconProvidersDictionary.Add("AWRSnapshot", GetAWRSnapShotIcons);           
            s_vIconProvidersDictionary.Add("PluggableDB", GetPluggableDBIcons);
            s_vIconProvidersDictionary.Add("ADDMTask", GetADDMTaskIcons);
            // "User" and "Schema" items both go to GetUserIcons and so show the single schema
            // icon.
            s_vIconProvidersDictionary.Add("User", GetUserIcons);
            s_vIconProvidersDictionary.Add("Schema", GetUserIcons);
            s_vIconProvidersDictionary.Add("Role", GetRoleIcons);
            s_vIconProvidersDictionary.Add("XMLSchema", GetXMLSchemaIcons);
            s_vIconProvidersDictionary.Add("ProgramParameter", GetParameterIcons);
            s_vIconProvidersDictionary.Add("ProcedureParameter", GetParameterIcons);
            s_vIconProvidersDictionary.Add("FunctionParameter", GetParameterIcons);
            s_vIconProvidersDictionary.Add("Synonym", GetSynonymIcons);
            s_vIconProvidersDictionary.Add("XMLSchemas", GetXMLSchemasIcons);
            s_vIconProvidersDictionary.Add("Procedure", GetProcedureIcons);            
            s_vIconProvidersDictionary.Add("Sequence", GetSequenceIcons);
        }

        /// <summary>
        /// Subscribes to SiteChanged so that a Site set later wires this instance to the
        /// connection's collections; until then ConnectionSupport stays null and no IconsChanged
        /// event can be raised.
        /// </summary>
        public OracleProviderViewIconProvider()
            : base()
        {
            SiteChanged += HandleSiteChanged;
        }


        #region IVsDataViewIconProvider members

        /// <summary>
        /// Expanded nodes go through the same lookup as collapsed ones, so a folder shows the same
        /// image whether it is open or closed.
        /// </summary>
        public Icon GetExpandedIcon(int itemId)
        {            
            return GetIcon(itemId);
        }

        /// <summary>
        /// Resolves the item id to its explorer node through the sited connection, so Site must be
        /// set before the call. An unknown item id returns null, and so does a type name with no
        /// table entry. For example, a node whose type is "Procedure", with IsCompiledWithDebug
        /// true and Status "VALID", dispatches to GetProcedureIcons and returns the debug procedure
        /// icon.
        /// </summary>
        public Icon GetIcon(int itemId)
        {
            IVsDataExplorerNode vExplorerNode = Site.ExplorerConnection.FindNode(itemId);
            string vsHelperType;
            Icon vIcon;
            if (vExplorerNode != null)
            {
                // The object type name is the only key used for the table; no other node property
                // takes part in choosing the function.
                vsHelperType = vExplorerNode.Object.Type.Name;
            }
            else
            {
                return null;
            }

            // The catch covers the whole statement. It turns any KeyNotFoundException raised
            // either by the table lookup or inside the chosen function into a null icon. Other
            // exceptions from the function, such as a failed cast, still propagate to the caller.
            try
            {
                vIcon = s_vIconProvidersDictionary[vsHelperType](Site, vExplorerNode);
            }
            catch (KeyNotFoundException)
            {
                vIcon = null;
            }
            return vIcon;
        }

        #endregion
        /// <summary>
        /// Signature shared by every table entry. GetIcon passes Site as the hierarchy together
        /// with the node it found. The icon functions read only the node, its parent or its
        /// siblings, or return a fixed icon; none of them uses the hierarchy argument.
        /// </summary>
        internal delegate Icon GetIconsDelegate(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode);

        /// <summary>
        /// PropertyChanged handler that HandleSiteChanged attaches to each collection object. The
        /// sender is cast directly to OracleProviderCollectionDataObject, so any other sender type
        /// throws. Its Name is compared with the type name of each direct child of the connection
        /// node, and each match raises IconsChanged. For example, when the "Tables" collection
        /// becomes filtered, the Tables folder is notified, and its next GetIcon call goes to
        /// GetTablesIcons and returns the filtered icon.
        /// </summary>
        internal void OnIconChanged(Object sender, PropertyChangedEventArgs args)            
        {
            // With no subscribers there is nothing to notify, so the cast and the walk over the
            // children are skipped entirely.
            if (IconsChanged != null)
            {                
                string sCollectionName = ((OracleProviderCollectionDataObject)sender).Name;
                // Only the immediate children of the connection node are scanned. Nested folders
                // such as table indexes or queue tables are never notified from here, even when
                // their collection changes.
                IVsDataExplorerChildNodeCollection connectionNodeChildren = Site.ExplorerConnection.ConnectionNode.Children;
                foreach (IVsDataExplorerNode child in connectionNodeChildren)
                {
                    // The comparison is exact and case-sensitive, and it fires for every matching
                    // child, so two top-level folders of the same type would each get an event.
                    if (child.Object.Type.Name == sCollectionName)
                    {
                        IconsChanged(this, new DataViewNodeEventArgs(child.ItemId));
                    }
                }
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscriptions from the old connection's collections to the new
        /// one's. It unhooks first, so that re-siting to the same connection does not attach
        /// OnIconChanged twice and double every IconsChanged event. When the site is cleared, the
        /// method returns right after unhooking, and m_vConnectionSupport keeps its old reference
        /// until the next non-null site replaces it.
        /// </summary>
        protected virtual void HandleSiteChanged(object sender, EventArgs e)
        {
            if (m_vConnectionSupport != null)
            {
                Dictionary<string, OracleProviderCollectionDataObject> vsCollections = m_vConnectionSupport.CollectionObjectsDictionary;
                foreach (OracleProviderCollectionDataObject collection in vsCollections.Values)
                {
                    collection.PropertyChanged -= OnIconChanged;
                }
            }

            if (Site == null)
                return;
            // The connection is queried as an IServiceProvider for IVsDataConnectionSupport. The
            // as cast leaves the field null when the service belongs to another class, and in that
            // case no collection is hooked and IconsChanged never fires.
            m_vConnectionSupport = ((IServiceProvider)Site.ExplorerConnection.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            if (m_vConnectionSupport != null)
            {
                // The collections are read from the dictionary at this moment only. A collection
                // added to the dictionary later is not hooked until the next site change.
                Dictionary<string, OracleProviderCollectionDataObject> vsCollections = m_vConnectionSupport.CollectionObjectsDictionary;
                foreach (OracleProviderCollectionDataObject collection in vsCollections.Values)
                {
                    collection.PropertyChanged += OnIconChanged;
                }
            }
        }

        #region CollectionNode Icons
        /// <summary>
        /// Folder icon for tables. It reads the collection object stored in the node's OracleObject
        /// property and returns the filtered twin when that object's Filtered flag is set. The
        /// property must hold an OracleProviderCollectionDataObject: otherwise the as cast yields
        /// null, reading Filtered throws a NullReferenceException, and GetIcon does not catch it.
        /// </summary>
        private static Icon GetTablesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vTablesIcon;
            } else
            {
                return s_vTablesFilteredIcon;
            }          
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the views folder icons.
        /// </summary>
        private static Icon GetViewsIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vViewsIcon;
            }
            else
            {
                return s_vViewsFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the procedures folder icons.
        /// </summary>
        private static Icon GetProceduresIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vProceduresIcon;
            }
            else
            {
                return s_vProceduresFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the functions folder icons.
        /// </summary>
        private static Icon GetFunctionsIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vFunctionsIcon;
            }
            else
            {
                return s_vFunctionsFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the packages folder icons.
        /// </summary>
        private static Icon GetPackagesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vPackagesIcon;
            }
            else
            {
                return s_vPackagesFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the synonyms folder icons.
        /// </summary>
        private static Icon GetSynonymsIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vSynonymsIcon;
            }
            else
            {
                return s_vSynonymsFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the sequences folder icons.
        /// </summary>
        private static Icon GetSequencesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vSequencesIcon;
            }
            else
            {
                return s_vSequencesFilteredIcon;
            }
        }

        /// <summary>
        /// The XML database folder has a single icon and no filtered variant, so the node is never
        /// read.
        /// </summary>
        private static Icon GetXMLDatabaseIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {            
            return s_vXMLDatabaseIcon;
        }

        /// <summary>
        /// Returns the plain views icon for the AQ folder without reading the node, so this folder
        /// never changes appearance when filtered.
        /// </summary>
        private static Icon GetAQIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vViewsIcon;
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the Java classes folder icons.
        /// </summary>
        private static Icon GetJavaClassesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vJavaClassesIcon;
            }
            else
            {
                return s_vJavaClassesFilteredIcon;
            }
        }
        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the CLR assemblies folder icons.
        /// </summary>
        private static Icon GetAssembliesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vCLRAssembliesIcon;
            }
            else
            {
                return s_vCLRAssembliesFilteredIcon;
            }
        }
        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the user-defined types folder icon
        /// pair.
        /// </summary>
        private static Icon GetUserDefinedTypesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vUserDefinedTypesIcon;
            }
            else
            {
                return s_vUserDefinedTypesFilteredIcon;
            }
        }

        /// <summary>
        /// Serves both the "Users" and "Schemas" folders, choosing the plain or filtered schema
        /// icon with the same Filtered rule as GetTablesIcons.
        /// </summary>
        private static Icon GetSchemasIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vSchemasIcon;
            }
            else
            {
                return s_vSchemasFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the roles folder icons.
        /// </summary>
        private static Icon GetRolesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vRolesIcon;
            }
            else
            {
                return s_vRolesFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the ADDM tasks folder icons.
        /// </summary>
        private static Icon GetADDMTasksIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vADDMTasksIcon;
            }
            else
            {
                return s_vADDMTasksFilteredIcon;
            }
        }

        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the AWR snapshots folder icons.
        /// </summary>
        private static Icon GetAWRSnapshotsIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vAWRSnapshotsIcon;
            }
            else
            {
                return s_vAWRSnapshotsFilteredIcon;
            }
        }
        /// <summary>
        /// Same Filtered rule as GetTablesIcons, applied to the pluggable databases folder icons.
        /// </summary>
        private static Icon GetPluggableDBsIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vPluggableDBsIcon;
            }
            else
            {
                return s_vPluggableDBsFilteredIcon;
            }
        }
        #endregion

        #region Specific Icons

        /// <summary>
        /// Picks a table icon from the node's Kind property. The switch matches exactly and
        /// case-sensitively: "RELATIONAL", "OBJECT" and "XML" each get their own icon, while any
        /// other value, a lowercase spelling or a missing Kind returns null. A Kind that is not a
        /// string also becomes null through the as cast and ends in the default branch.
        /// </summary>
        private static Icon GetTableIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            string sKind = ((((IDictionary<string, object>)explorerNode.Object.Properties))["Kind"] as string);                        
            Icon icon = null;
            switch (sKind)
            {
                case "RELATIONAL":
                    icon = s_vRelationalTableIcon;
                break;
                case "OBJECT":
                    icon = s_vObjectTableIcon;
                break;
                case "XML":
                    icon = s_vXMLTableIcon;
                break;                  
                default:
                    break;                   
            }            
            
            return icon;
        }

        /// <summary>
        /// Same Kind rule as GetTableIcons, returning the relational, object or XML view icons. Any
        /// other Kind value yields null.
        /// </summary>
        private static Icon GetViewIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {            
            string sKind = ((((IDictionary<string, object>)explorerNode.Object.Properties))["Kind"] as string);                        
            Icon icon = null;
            switch (sKind)
            {
                case "RELATIONAL":
                    icon = s_vRelationalViewIcon;
                    break;
                case "OBJECT":
                    icon = s_vObjectViewIcon;
                    break;
                case "XML":
                    icon = s_vXMLViewIcon;
                    break;
                default:
                    break;
            }

            return icon;
        }

        /// <summary>
        /// Chooses among four package icons using two node properties. IsCompiledWithDebug must be
        /// a boxed bool, because a null or any other type makes the cast throw. Status counts as an
        /// error only when it equals "Invalid" ignoring case. A null Status compares unequal, so
        /// the package is shown as valid. For example, debug true with Status "INVALID" gives the
        /// debug-error icon, and debug false with "VALID" gives the plain one.
        /// </summary>
        private static Icon GetPackageIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;
            Icon icon = null;
                        
            if (isDebug == true)
            {
                if (isError == true)
                {                    
                    icon = s_vPackageDebugErrorIcon;
                }
                else
                {
                    icon = s_vPackageDebugIcon;
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vPackageErrorIcon;
                }
                else
                {
                    icon = s_vPackageIcon;
                }
            }

            return icon;
        }

        /// <summary>
        /// Package bodies follow the same debug and status rules and return the same four icons as
        /// package specifications, so a body and its specification look alike in the tree.
        /// </summary>
        private static Icon GetPackageBodyIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;
            Icon icon = null;

            if (isDebug == true)
            {
                if (isError == true)
                {
                    icon = s_vPackageDebugErrorIcon;
                }
                else
                {
                    icon = s_vPackageDebugIcon;
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vPackageErrorIcon;
                }
                else
                {
                    icon = s_vPackageIcon;
                }
            }

            return icon;
        }

        /// <summary>
        /// For a package method, the debug flag comes from the package body, the validity comes
        /// from the parent package node, and the IsProcedure property of the method itself picks
        /// the procedure or the function set. Together these give eight possible icons. For
        /// example, a function in an invalid package whose body was compiled with debug gets the
        /// function debug-error icon.
        /// </summary>
        private static Icon GetPackageMethodIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = false;
            // Only the parent's first child is examined as the body. If that child's Name does not
            // start with "PackageBody", isDebug stays false even when a body appears later among
            // the children.
            IVsDataExplorerNode body = explorerNode.Parent.Children[0];

            if (body != null)
            {
                if (body.Name.StartsWith("PackageBody"))
                {
                    isDebug = (bool)((IDictionary<string, object>)body.Object.Properties)["IsCompiledWithDebug"];
                }
            }

            // Status is read from the parent node, so every method under an invalid package shows
            // an error variant, whatever the state of the method itself.
            string valid = (string)((IDictionary<string, object>)explorerNode.Parent.Object.Properties)["Status"];
            // IsProcedure must be a boxed bool; false selects the function icons.
            bool isProcedure = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsProcedure"];
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;

            Icon icon = null;
                        
            if (isProcedure == true)
            {
                if (isDebug == true)
                {
                    if (isError == true)
                    {
                        icon = s_vPackageProcedureDebugErrorIcon; 
                    }
                    else
                    {
                        icon = s_vPackageProcedureDebugIcon;
                    }
                }
                else
                {
                    if (isError == true)
                    {
                        icon = s_vPackageProcedureErrorIcon;
                    }
                    else
                    {
                        icon = s_vPackageProcedureIcon;
                    }
                }
            }
            else
            {
                if (isDebug == true)
                {
                    if (isError == true)
                    {
                        icon = s_vPackageFunctionDebugErrorIcon;
                    }
                    else
                    {
                        icon = s_vPackageFunctionDebugIcon;
                    }
                }
                else
                {
                    if (isError == true)
                    {
                        icon = s_vPackageFunctionErrorIcon;
                    }
                    else
                    {
                        icon = s_vPackageFunctionIcon;
                    }
                }                
            }
            return icon;
        }

        /// <summary>
        /// Sequences always show one fixed icon.
        /// </summary>
        private static Icon GetSequenceIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {            
            return s_vSequenceIcon;
        }
        /// <summary>
        /// Procedure icon, using the same four-way choice as packages: the debug flag first, then
        /// the status. For example, IsCompiledWithDebug false with Status "Valid" gives the plain
        /// procedure icon, and the same flag with Status "invalid" gives the error icon.
        /// </summary>
        private static Icon GetProcedureIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;
            Icon icon = null;

            if (isDebug == true)
            {
                if (isError == true)
                {
                    icon = s_vProcedureDebugErrorIcon;
                } else
                {
                    icon = s_vProcedureDebugIcon;
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vProcedureErrorIcon;
                }
                else
                {
                    icon = s_vProcedureIcon;
                }                
            }
            
            return icon;
        }

        /// <summary>
        /// Function icon, using the same four-way debug and status choice as GetProcedureIcons.
        /// </summary>
        private static Icon GetFunctionIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;
            Icon icon = null;

            if (isDebug == true)
            {
                if (isError == true)
                {
                    icon = s_vFunctionDebugErrorIcon;
                }
                else
                {
                    icon = s_vFunctionDebugIcon;
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vFunctionErrorIcon;
                }
                else
                {
                    icon = s_vFunctionIcon;
                }                
            }

            return icon;
        }

        /// <summary>
        /// Java classes always show one fixed icon.
        /// </summary>
        private static Icon GetJavaClassIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vJavaClassIcon;
        }
        /// <summary>
        /// CLR assemblies always show one fixed icon.
        /// </summary>
        private static Icon GetAssemblyIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vAssemblyIcon;
        }

        /// <summary>
        /// AWR snapshots always show one fixed icon.
        /// </summary>
        private static Icon GetAWRSnapShotIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vAWRSnapshotIcon;
        }

        /// <summary>
        /// A pluggable database shows the closed icon only when OpenMode equals "MOUNTED" exactly,
        /// case included; every other mode keeps the open icon. OpenMode must be a non-null string,
        /// because Equals is called on it, and a missing or non-string value (null after the as
        /// cast) throws.
        /// </summary>
        private static Icon GetPluggableDBIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            string openMode = explorerNode.Object.Properties["OpenMode"] as string;
            Icon icon = s_vPluggableDBIcon;
            if (openMode.Equals("MOUNTED"))
            {
                icon = s_vPluggableDBClosedIcon;
            }                        
            return icon;
        }

        /// <summary>
        /// ADDM tasks always show one fixed icon.
        /// </summary>
        private static Icon GetADDMTaskIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vADDMTaskIcon;
        }

        /// <summary>
        /// Serves both the "User" and "Schema" item types with the one schema icon, ignoring any
        /// property of the node.
        /// </summary>
        private static Icon GetUserIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vSchemaIcon;
        }
        /// <summary>
        /// Roles always show one fixed icon.
        /// </summary>
        private static Icon GetRoleIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vRoleIcon;
        }
        /// <summary>
        /// XML schemas always show one fixed icon.
        /// </summary>
        private static Icon GetXMLSchemaIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vXMLSchemaIcon;
        }
        /// <summary>
        /// Picks a parameter icon from Ordinal and Direction. Ordinal 0 always gives the return
        /// value icon, whatever the direction. For any other ordinal, the direction is compared
        /// case-insensitively with "IN", "OUT" and "IN OUT". Any other text, including "INOUT"
        /// without the space, or a null direction, returns null. For example, Ordinal 3 with
        /// Direction "in out" gives the in-out icon.
        /// </summary>
        private static Icon GetParameterIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            // Direction is cast directly, so a value that is not a string throws an
            // InvalidCastException.
            string sDirection = (string)((((IDictionary<string, object>)explorerNode.Object.Properties))["Direction"]);
            // Ordinal must be a boxed int; a long, a decimal or a null value makes the unboxing
            // cast throw before the direction is checked.
            int iOrdinal = (int)((((IDictionary<string, object>)explorerNode.Object.Properties))["Ordinal"]);
            Icon icon = null;            
            if (iOrdinal == 0)
            {                
                icon = s_vReturnValueIcon;
            }
            else
            {
                if (String.Compare(sDirection, "IN", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    icon = s_vInParameterIcon;
                }
                else
                {
                    if (String.Compare(sDirection, "OUT", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        icon = s_vOutParameterIcon;
                    }
                    else
                    {
                        if (String.Compare(sDirection, "IN OUT", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            icon = s_vInOutParameterIcon;
                        }
                        else
                        {
                            icon = null;
                        }
                    }
                }
            }            
            
            return icon;
        }
        /// <summary>
        /// Synonyms always show one fixed icon.
        /// </summary>
        private static Icon GetSynonymIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vSynonymIcon;
        }

        /// <summary>
        /// Even though it is registered among the specific types, the XML schemas folder uses the
        /// same Filtered rule as GetTablesIcons, with the XML schemas icon pair.
        /// </summary>
        private static Icon GetXMLSchemasIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vXMLSchemasIcon;
            }
            else
            {
                return s_vXMLSchemasFilteredIcon;
            }          
        }

        /// <summary>
        /// View columns always show one fixed column icon.
        /// </summary>
        private static Icon GetViewColumnIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vColumnIcon;
        }
        /// <summary>
        /// View trigger icon. IsCompiledWithDebug selects the debug pair and Status "Invalid" (case
        /// ignored) selects the invalid member of that pair. For example, debug false with Status
        /// "Valid" gives the plain valid-trigger icon. Both properties must be present with the
        /// expected types, or the casts throw.
        /// </summary>
        private static Icon GetViewTriggerIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            Icon icon = null;
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;;

            if (isDebug == true)
            {
                if (isError == true)
                {
                    icon =s_vTriggerInvalidDebugIcon;
                }
                else
                {
                    icon = s_vTriggerValidDebugIcon;
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vTriggerInvalidIcon;
                }
                else
                {
                    icon = s_vTriggerValidIcon;
                }                
            }

            return icon;
        }
        /// <summary>
        /// The view triggers folder shows the fixed triggers icon with no filter check.
        /// </summary>
        private static Icon GetViewTriggersIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vTriggersIcon;
        }

        /// <summary>
        /// Queue folders keep the usual Filtered rule but return the synonyms icon pair, so a
        /// filtered queue folder shows the filtered synonyms image.
        /// </summary>
        private static Icon GetQueuesTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vSynonymsIcon;
            }
            else
            {
                return s_vSynonymsFilteredIcon;
            }
        }
        /// <summary>
        /// A single queue shows the plain synonyms icon.
        /// </summary>
        private static Icon GetQueueIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vSynonymsIcon;
        }
        /// <summary>
        /// A single queue table shows the plain tables folder icon.
        /// </summary>
        private static Icon GetQueueTableIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vTablesIcon;
            
        }
        /// <summary>
        /// Queue table folders follow the Filtered rule of GetTablesIcons and return the same
        /// tables icon pair.
        /// </summary>
        private static Icon GetQueueTablesTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool vbIsFiltered = (explorerNode.Object.Properties["OracleObject"] as OracleProviderCollectionDataObject).Filtered;
            if (vbIsFiltered == false)
            {
                return s_vTablesIcon;
            }
            else
            {
                return s_vTablesFilteredIcon;
            }
        }
        /// <summary>
        /// Subscriber and propagation folders share the triggers icon, and their items share the
        /// column icon; none of them reads the node.
        /// </summary>
        private static Icon GetSubscribersIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vTriggersIcon;
        }
        private static Icon GetSubscriberIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vColumnIcon;
        }
        private static Icon GetPropagationsIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vTriggersIcon;
        }
        private static Icon GetPropagationIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vColumnIcon;
        }
        /// <summary>
        /// User-defined type icon. A TypeCode equal to "OBJECT" (case ignored) gets the four-way
        /// debug and status choice. Any other TypeCode, including null, takes the collection
        /// branch, which ignores the debug flag and chooses only by status. For example, a
        /// non-OBJECT type with Status "Invalid" gets the collection error icon.
        /// </summary>
        private static Icon GetUserDefinedTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            // IsCompiledWithDebug is unboxed even for collection types, where it is never used, so
            // it must still be present as a bool or the call throws.
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            string vsType = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["TypeCode"];
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;
            Icon icon = null;

            if (String.Compare(vsType, "OBJECT", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                if (isDebug == true)
                {
                    if (isError == true)
                    {
                        icon = s_vUserDefinedTypeDebugErrorIcon;
                    }
                    else
                    {
                        icon = s_vUserDefinedTypeDebugIcon;
                    }
                }
                else
                {
                    if (isError == true)
                    {
                        icon = s_vUserDefinedTypeErrorIcon;
                    }
                    else
                    {
                        icon = s_vUserDefinedTypeIcon;
                    }
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vUDTCollectionTypeErrorIcon;
                }
                else
                {
                    icon = s_vUDTCollectionTypeIcon;
                }
            }

            return icon;
        }

        /// <summary>
        /// A type attribute gets the inherited icon only when Inherited equals "YES", ignoring
        /// case. Any other value, such as "NO" or null, gives the plain attribute icon. Inherited
        /// must be a string or null, since it is cast directly.
        /// </summary>
        private static Icon GetUDTAttributesIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            string sInherited = (string)((((IDictionary<string, object>)explorerNode.Object.Properties))["Inherited"]);
            bool bInherited = String.Compare(sInherited, "YES", StringComparison.InvariantCultureIgnoreCase) == 0;
            Icon icon = null;            
            if (bInherited == true)
            {
                icon = s_vUserDefinedTypeInheritedAttributeIcon;
            }
            else
            {
                icon = s_vUserDefinedTypeAttributeIcon;                
            }

            return icon;
        }

        /// <summary>
        /// Type body icon, using the same four-way debug and status choice as packages, with the
        /// body's own images.
        /// </summary>
        private static Icon GetUDTBodyIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            Icon icon = null;
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase ) == 0;

            if (isDebug == true)
            {
                if (isError == true)
                {
                    icon = s_vUserDefinedTypeDebugBodyErrorIcon;
                }
                else
                {
                    icon = s_vUserDefinedTypeBodyDebugIcon;
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vUserDefinedTypeBodyErrorIcon;
                }
                else
                {
                    icon = s_vUserDefinedTypeBodyIcon;
                }    
            }

            return icon;
        }

        /// <summary>
        /// Method icon chosen by MethodType. "Function" is tested first and "Procedure" second,
        /// both ignoring case. Any other value, including null, falls through and returns null.
        /// </summary>
        private static Icon GetUDTMethodIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            string methodType = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["MethodType"];
            bool isFunction = string.Compare(methodType, "Function", StringComparison.InvariantCultureIgnoreCase) == 0;
            bool isProcedure = string.Compare(methodType, "Procedure", StringComparison.InvariantCultureIgnoreCase) == 0;

            Icon icon = null;            
                        
            if (isFunction == true)
            {
                return s_vUserDefinedTypeMethodFunctionIcon;
            }

            if (isProcedure == true)
            {
                return s_vUserDefinedTypeMethodProcedureIcon;
            }

            return icon;
        }
        /// <summary>
        /// Method results always use the return value icon, the same image GetParameterIcons shows
        /// for ordinal 0.
        /// </summary>
        private static Icon GetUDTMethodReturnValueIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vReturnValueIcon;
        }
        /// <summary>
        /// Table columns always show one fixed column icon.
        /// </summary>
        private static Icon GetTableColumnTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vColumnIcon;
        }
        /// <summary>
        /// The constraints folder returns its fixed icon and never checks a filter flag.
        /// </summary>
        private static Icon GetTableConstraintsTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vConstraintsFilteredIcon;
        }
        private static Icon GetTableConstraintTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            object vConstraint = (((IDictionary<string, object>)explorerNode.Object.Properties))["Type"];
            Icon icon = null;
            
            return icon;
        }

        /// <summary>
        /// Single indexes always show one fixed index icon.
        /// </summary>
        private static Icon GetTableIndexTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vIndexIcon;
        }

        /// <summary>
        /// The indexes folder always shows one fixed icon.
        /// </summary>
        private static Icon GetTableIndexesTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vIndexesIcon;
        }

        /// <summary>
        /// The table triggers folder shares the triggers icon with the view and queue folders.
        /// </summary>
        private static Icon GetTableTriggersTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            return s_vTriggersIcon;
        }

        /// <summary>
        /// Table triggers use the same debug and status rules and the same four icons as
        /// GetViewTriggerIcons, so view and table triggers look alike.
        /// </summary>
        private static Icon GetTableTriggerTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {
            bool isDebug = (bool)((IDictionary<string, object>)explorerNode.Object.Properties)["IsCompiledWithDebug"];
            string valid = (string)((IDictionary<string, object>)explorerNode.Object.Properties)["Status"];
            Icon icon = null;
            bool isError = string.Compare( valid, "Invalid", StringComparison.InvariantCultureIgnoreCase) == 0;

            if (isDebug == true)
            {
                if (isError == true)
                {
                    icon =s_vTriggerInvalidDebugIcon;
                }
                else
                {
                    icon = s_vTriggerValidDebugIcon;
                }
            }
            else
            {
                if (isError == true)
                {
                    icon = s_vTriggerInvalidIcon;
                }
                else
                {
                    icon = s_vTriggerValidIcon;
                }                
            }
            
            return icon;
        }
        /// <summary>
        /// Database links always show one fixed icon.
        /// </summary>
        private static Icon GetDBLinkTypeIcons(IVsDataViewHierarchy viewHierarchy, IVsDataExplorerNode explorerNode)
        {            
            return s_vDBLinkIcon;
        }
        #endregion
    }
}
