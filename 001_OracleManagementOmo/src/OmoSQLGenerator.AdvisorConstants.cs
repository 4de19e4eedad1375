using System;

namespace Oracle.Management.Omo
{
    #region Enumerations

    /// <summary>
    /// Specifies the action for a recommendation
    /// </summary>
    public enum ActionCode //Should be identical with kwrcnAction
    {
        /// <summary>
        /// Undefined action
        /// </summary>
        Undefined = 0,                          //KWRCNVBASE

        /// <summary>
        /// Action can be tagged with a RunSQLTuningAdvisor recommendation.
        /// </summary>
        RunSQLTuningAdvisor = 1,                //KWRCNVRUNSQLTUNINGADVISOR

        /// <summary>
        /// Action can be tagged with a CreateIndex recommendation.
        /// </summary>
        CreateIndex = 2,                        //KWRCNVCREATEINDEX

        /// <summary>
        /// Action can be tagged with a CreateMaterializedView recommendation.
        /// </summary>
        CreateMaterializedView = 3,             //KWRCNVCREATEMV

        /// <summary>
        /// Action can be tagged with a CreateMaterializedViewLog recommendation.
        /// </summary>
        CreateMaterializedViewLog = 4,          //KWRCNVCREATEMVLOG

        /// <summary>
        /// Action can be tagged with a NeverCreateIndex recommendation.
        /// </summary>
        NeverCreateIndex = 5,                   //KWRCNVNCREATEINDEX

        /// <summary>
        /// Action can be tagged with a NeverCreateMaterializedView recommendation.
        /// </summary>
        NeverCreateMaterializedView = 6,        //KWRCNVNCREATEMV

        /// <summary>
        /// Action can be tagged with a NeverCreateMaterializedViewLog recommendation.
        /// </summary>
        NeverCreateMaterializedViewLog = 7,     //KWRCNVNCREATEMVLOG

        /// <summary>
        /// Action can be tagged with a NeverDropIndex recommendation.
        /// </summary>
        NeverDropIndex = 8,                     //KWRCNVNDROPINDEX

        /// <summary>
        /// Action can be tagged with a NeverDropMaterializedView recommendation.
        /// </summary>
        NeverDropMaterializedView = 9,          //KWRCNVNDROPMV

        /// <summary>
        /// Action can be tagged with a NeverModifyIndex recommendation.
        /// </summary>
        NeverModifyIndex = 10,                  //KWRCNVNMODIFYINDEX

        /// <summary>
        /// Action can be tagged with a SetIndexMaximumCount recommendation.
        /// </summary>
        SetIndexMaximumCount = 11,              //KWRCNVSETMAXINDEXCOUNT

        /// <summary>
        /// Action can be tagged with a SetIndexSchema recommendation.
        /// </summary>
        SetIndexSchema = 12,                    //KWRCNVSETINDEXSCHEMA

        /// <summary>
        /// Action can be tagged with a SetIndexTablespace recommendation.
        /// </summary>
        SetIndexTablespace = 13,                //KWRCNVSETINDEXTBSP

        /// <summary>
        /// Action can be tagged with a SetMaterializedViewSchema recommendation.
        /// </summary>
        SetMaterializedViewSchema = 14,         //KWRCNVSETMVSCHEMA

        /// <summary>
        /// Action can be tagged with a SetMaterializedViewTablespace recommendation.
        /// </summary>
        SetMaterializedViewTablespace = 15,     //KWRCNVSETMVTBSP

        /// <summary>
        /// Action can be tagged with a SetStorageSize recommendation.
        /// </summary>
        SetStorageSize = 16,                    //KWRCNVSETSIZE

        /// <summary>
        /// Action can be tagged with a DropIndex recommendation.
        /// </summary>
        DropIndex = 17,                         //KWRCNVDROPINDEX

        /// <summary>
        /// Action can be tagged with a DropMaterializedView recommendation.
        /// </summary>
        DropMaterializedView = 18,              //KWRCNVDROPMV

        /// <summary>
        /// Action can be tagged with a DropMaterializedViewLog recommendation.
        /// </summary>
        DropMaterializedViewLog = 19,           //KWRCNVDROPMVLOG

        /// <summary>
        /// Action can be tagged with a RetainIndex recommendation.
        /// </summary>
        RetainIndex = 20,                       //KWRCNVRETAININDEX

        /// <summary>
        /// Action can be tagged with a RetainMaterializedView recommendation.
        /// </summary>
        RetainMaterializedView = 21,            //KWRCNVRETAINMV

        /// <summary>
        /// Action can be tagged with a RetainMaterializedViewLog recommendation.
        /// </summary>
        RetainMaterializedViewLog = 22,         //KWRCNVRETAINMVLOG

        /// <summary>
        /// Action can be tagged with a CreateSubMaterializedView recommendation.
        /// </summary>
        CreateSubMaterializedView = 23,         //KWRCNVCREATESUBMV

        /// <summary>
        /// Action can be tagged with a DropSubMaterializedView recommendation.
        /// </summary>
        DropSubMaterializedView = 24,           //KWRCNVDROPSUBMV

        /// <summary>
        /// Action can be tagged with a CreateRewriteEquivalence recommendation.
        /// </summary>
        CreateRewriteEquivalence = 25,          //KWRCNVCREATEREWRITE

        /// <summary>
        /// Action can be tagged with a DropRewriteEquivalence recommendation.
        /// </summary>
        DropRewriteEquivalence = 26,            //KWRCNVDROPREWRITE

        /// <summary>
        /// Action can be tagged with a AlterMaterializedViewLog recommendation.
        /// </summary>
        AlterMaterializedViewLog = 27,          //KWRCNVALTERMVLOG

        /// <summary>
        /// Action can be tagged with a GatherTableStatistics recommendation.
        /// </summary>
        GatherTableStatistics = 28,             //KWRCNVGATHERTABLESTATS

        /// <summary>
        /// Action can be tagged with a GatherIndexStatistics recommendation.
        /// </summary>
        GatherIndexStatistics = 29,             //KWRCNVGATHERINDEXSTATS

        /// <summary>
        /// Action can be tagged with a SetUndoRetention recommendation.
        /// </summary>
        SetUndoRetention = 30,                  //KWRCNVSETUNDORETENTION

        /// <summary>
        /// Action can be tagged with a SetUndoTablespaceSize recommendation.
        /// </summary>
        SetUndoTablespaceSize = 31,             //KWRCNVSETUNDOSIZE

        /// <summary>
        /// Action can be tagged with a AcceptSQLProfile recommendation.
        /// </summary>
        AcceptSQLProfile = 32,                  //KWRCNVACCEPTSQLPROF

        /// <summary>
        /// Action can be tagged with a REWRITE_QUERY recommendation.
        /// </summary>
        RewriteQuery = 33,                      //KWRCNVREWRITEQUERY

        /// <summary>
        /// Action can be tagged with a SEGMENT_ADVISOR recommendation.
        /// </summary>
        RunSegmentAdvisor = 34,                 //KWRCNVRUNSEGMENTADVISOR

        /// <summary>
        /// Action can be tagged with a ALTER_PARAMETER recommendation.
        /// </summary>
        AlterParameter = 35,                    //KWRCNVALTERPARAM

        /// <summary>
        /// Action can be tagged with a SHRINK_SPACE_COMPACT recommendation.
        /// </summary>
        ShrinkSize = 36,                        //KWRCNVSHRINKSIZE

        /// <summary>
        /// Action can be tagged with a REORG_OBJECT recommendation.
        /// </summary>
        ReorgObject = 37,                       //KWRCNVREORGOJECT

        /// <summary>
        /// Action can be tagged with a PARTITION_TABLE recommendation. Table analysis.
        /// </summary>
        PartitionTable = 38,                    //KWRCNVPARTITIONTABLE

        /// <summary>
        /// Action can be tagged with a PARTITION_INDEX recommendation. Index analysis.
        /// </summary>
        PartitionIndex = 39,                    //KWRCNVPARTITIONINDEX

        /// <summary>
        /// Action can be tagged with a PARTITION_MATERIALIZEDVIEW recommendation.
        /// </summary>
        PartitionMaterializedView = 40,         //KWRCNVPARTITIONMV

        /// <summary>
        /// Action can be tagged with a AcceptSQLPatch recommendation.
        /// </summary>
        AcceptSQLPatch = 41,                    //KWRCNVACCEPTSQLPATCH
    }  // ActionCode

    #endregion

    /// <summary>
    /// Generates for executing Advisors.
    /// </summary>
    public partial class OmoSQLGenerator
    {
        //These constants should be consistent with DBMS_ADVISOR.INTERNAL_ANY_ID
        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_OwnerID     = -2;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_WorkloadID  = -3;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_SqlwkldID   = -4;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_ImportTableID = -5;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_SnapshotToNameID = -5;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_SnapshotFromNameID = -6;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_SqlTable  = -7;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_ProjectOwner = -8;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_ProjectName  = -9;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_SnapshotName = -10;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_OriginalName = -11;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_DatabaseName = -12;

        /// <summary>
        /// Internal constant
        /// </summary>
        public static readonly long  Constant_SnapshotID = -13;
    }  // OmoSQLGenerator

}  // Oracle.Management.Omo
