/*
 * Loads synonyms for the data connection into the shared SynonymsDataTable and publishes the
 * result as ObjectDataTable. Each call first discards the connection context's cached synonym
 * collection, clears the table and obtains a fresh collection. When RefreshFromDB is set and both
 * owner and name are given, that one synonym is also initialized and refreshed if found, with
 * failures only logged. Rows are then added according to the restrictions (all synonyms, one
 * owner's, or one owner-qualified name), and an enabled Synonyms category filter is applied as a
 * DataView RowFilter before the table is published.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderSynonymSelector : OracleProviderObjectSelector
    {
        public OracleProviderSynonymSelector()
        {
        }

        public OracleProviderSynonymSelector(IVsDataConnection connection) : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            //-----------BUG #16531112-PROVIDER: AFTER CREATING SYNONYM,IT IS NOT REFRESHED
            string methodName;

            //Throw away the cached Synonyms collection
            ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string).ThrowAwayCachedCollections(OracleUILConnCollectionType.Synonym);

            methodName = "OracleProviderSynonymSelector.RetrieveObjects";
            OracleUILConnCtx oracleUILConnCtx = ConnectionSupport.GetOracleUILConnectionCtx(restrictions[0] as string);

            bool refreshOmoDB = RefreshFromDB;
            DataTable synonymDataTable = ConnectionSupport.SynonymsDataTable;
            // Clearing the shared table first keeps rows from an earlier call out of this result.
            synonymDataTable.Clear();

            SynonymCollection synCollection;
            // On refresh with both owner and name, the collection comes from the parameterless
            // GetSynonyms; otherwise the first GetSynonyms argument follows RefreshFromDB.
            if (refreshOmoDB)
            {
                //---------BUG#16720643 - PROVIDER: LAST SELECTED SYNONYM IS NOT REFRESHED 
                if (restrictions[0] != null && restrictions[1] != null)
                {
                    synCollection = oracleUILConnCtx.GetSynonyms();
                    string owner = restrictions[0] as string;
                    string Name = restrictions[1] as string;
                    Synonym syn1 = oracleUILConnCtx.GetSynonym(Name, owner);
                    // A missing synonym is logged as an error and the method carries on rather
                    // than throwing.
                    if ((syn1 == null) || (syn1.State == ObjectState.Missing))
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName,
                        string.Format("Cannot Refresh synonym object: {0}.{1}. Synonym object does not exist in the database", owner, Name), 0, null);
                    }
                    else
                    {
                        // Initialize runs only when IsInitialized is false, and Refresh follows
                        // unless Initialize throws; both OMO and other exceptions are logged and
                        // swallowed, so the lookup below still runs.
                        try
                        {
                            // call the Initialize method
                            if (!(syn1.IsInitialized))
                                syn1.Initialize();
                            // call the Refresh method
                            syn1.Refresh();
                        }
                        catch (OmoException objEx)
                        {
                            OracleSVCDbg.WriteLine(objEx);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                                "Synonym no longer exists in the database", 0, objEx);
                        }
                        catch (Exception ex)
                        {
                            OracleSVCDbg.WriteLine(ex);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                                "Exception when launching Synonym Designer for existing synonym object", 0, ex);
                        }
                    }
                }
                else
                {
                    synCollection = oracleUILConnCtx.GetSynonyms(true, false);
                }
            }
            else
            {
                synCollection = oracleUILConnCtx.GetSynonyms(false, false);
            }

            //Figure out filters
            string synFilter = null;
            OracleCategoryFilter synFilterObj = ConnectionSupport.ConnectionPersistentData.CategoryFiltersDictionary[OracleFilterCategoryType.Synonyms];
            if (synFilterObj != null && !synFilterObj.Disabled)
            {
                synFilter = synFilterObj.FilterString;
            }

            // restrictions[0] is owner
            // restrictions[1] is synonyName
            if (restrictions[0] == null)
            {
                // Both sub-branches add every synonym in the collection unfiltered; the category
                // filter is applied afterwards in the final filter block.
                if (synFilter != null && synFilter.Length > 0)
                {
                    for (int indx = 0; indx < synCollection.Count; indx++)
                    {
                        FillSynDtbl(synonymDataTable, synCollection[indx] as Synonym);
                      
                    }
                }
                else
                {
                    for (int indx = 0; indx < synCollection.Count; indx++)
                    {
                        FillSynDtbl(synonymDataTable, synCollection[indx]);
                    }
                }
            }
            else if (restrictions[1] == null)
            {
                ArrayList qualifiedSynonymArr = new ArrayList();

                string tmpOwner = restrictions[0] as string;
                foreach (Synonym syn in synCollection)
                {
                    // string.Compare without options is case-sensitive and culture-aware, so owner
                    // "hr" does not match "HR".
                    if (string.Compare(syn.OwnerSchemaName,
                        tmpOwner) == 0)
                        qualifiedSynonymArr.Add(syn);
                }
                int indx;
                for (indx = 0; indx < qualifiedSynonymArr.Count; indx++)
                {
                    FillSynDtbl(synonymDataTable, qualifiedSynonymArr[indx] as Synonym);                                    
                }

                   

                // When a filter exists it is applied to this owner's rows here, and the resulting
                // copy replaces synonymDataTable, which is then filtered again below.
                if (synFilter != null && synFilter.Length > 0)
                {
                    //apply filter to the datatable
                    using (System.Data.DataView dataView = new System.Data.DataView(synonymDataTable))
                    {
                        dataView.RowFilter = synFilter;
                        synonymDataTable = dataView.ToTable();
                    }
                }

                qualifiedSynonymArr = null;
            }
            else
            {
                // Collection keys are the double-quoted owner and name joined by a dot, so owner
                // HR and name EMP give the key "HR"."EMP".
                Synonym synonym = synCollection["\"" + (restrictions[0] as string) +
                    "\".\"" + (restrictions[1] as string) + "\""];
                // Only a synonym whose state is Existent is added; a null or non-existent one
                // leaves the table empty.
                if ((synonym != null) && (synonym.State == ObjectState.Existent))
                {
                    FillSynDtbl(synonymDataTable, synonym); 
                }
            }

            if (synFilter != null && synFilter.Length > 0)
            {
                using (System.Data.DataView dataView = new System.Data.DataView(synonymDataTable))
                {
                    dataView.RowFilter = synFilter;
                    // We need to explicitely accept the changes because the filter change 
                    // is not really a change in the underlying rows.                                
                    int count = dataView.Count;
                    DataRow row = null;
                    for (int k = 0; k < count; k++)
                    {
                        row = dataView[k].Row;
                        row.AcceptChanges();
                        // SetModified works only on an Unchanged row, hence AcceptChanges first;
                        // afterwards just the rows visible through RowFilter are Modified, while
                        // rows hidden by it keep their earlier state.
                        row.SetModified();
                    }
                    // With both RowFilter and the ModifiedCurrent state filter in force, ToTable
                    // copies exactly the rows that passed the filter.
                    dataView.RowStateFilter = DataViewRowState.ModifiedCurrent;
                    DataTable dtbl = dataView.ToTable();
                    synonymDataTable.Dispose();
                    synonymDataTable = dtbl;
                }
            }
            ObjectDataTable = synonymDataTable;
        }

        /// <summary>
        /// Appends one row with six values in this column order: synonym owner, synonym name,
        /// target owner, target name, target type and DBLink, so the target table must have six
        /// columns in that order.
        /// </summary>
        private static void FillSynDtbl(DataTable dtbl, Synonym syn)
        {
            dtbl.Rows.Add(syn.OwnerSchemaName, syn.Name, syn.ObjectOwner, syn.ObjectName, syn.ObjectType, syn.DBLink);
        }


    }
}
