namespace Oracle.VsDevTools.DDEX
{
    /// <summary>   Invoke events that take an array of object parameters to carry out
    /// responsibilities on another class with the associated items.  </summary>
    /// <param name="actor"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public delegate bool BatchJobProcessingDelegate(object actor, object[] args);

    //IOracleBatchJobItem
    /// <summary>   Job list item: carries out the actual responsibilities of a batch job. </summary>
    public interface IOracleBatchJobItem
    {
        /// <summary>   Occurs when operation processing is taking place. </summary>
        event BatchJobProcessingDelegate ProcessJobItem;

        /// <summary>   Occurs when setup processing is taking place. </summary>
        event BatchJobProcessingDelegate SetupJobItem;

        /// <summary>   Occurs when completion processing is taking place. </summary>
        event BatchJobProcessingDelegate CompletionJobItem;

        /// <summary>   Gets the cancel remaining processing flag. </summary>
        bool CancelRemainingProcessing { get; }


        /// <summary>   Gets a description of the operation.  </summary>
        string Operation { get; }


        /// <summary>   Gets a description of the pre-processing operation.  </summary>
        /// <value> Pre-processing description. </value>
        string PreProcessingOperationDescription { get; }


        /// <summary>   Gets a description of the post processing operation. </summary>
        /// <value> Post-processing description. </value>
        string PostProcessingOperationDescription { get; }


        /// <summary>   Gets a useful string that identifies this item.   </summary>
        string ItemName { get; }

        /// <summary>   Invokes the handler for the job item.  </summary>
        /// <param name="args">    A variable-length parameters list. </param>
        /// <returns>   true if it succeeds, false if it fails. </returns>
        bool DoProcessJobItem(object[] args);


        /// <summary>   Invokes the handler for the setup job item.  </summary>
        /// <param name="args">    A variable-length parameters list. </param>
        /// <returns>   true if it succeeds, false if it fails. </returns>
        bool DoSetupJobItem(object[] args);


        /// <summary>   Invokes the handler for the completion job item.  </summary>
        /// <param name="args">    A variable-length parameters list. </param>
        /// <returns>   true if it succeeds, false if it fails. </returns>
        bool DoCompletionJobItem(object[] args);
    }//public interface IOracleBatchJobItem
}//namespace Oracle.VsDevTools.DDEX
