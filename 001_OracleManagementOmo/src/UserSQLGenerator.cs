using System;
using System.Diagnostics;
using System.Text;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Information to construct query for a user maintenance
	/// </summary>
	internal class UserSQLGenerator : OmoSQLGenerator
	{
		//Member variables for statment construction: this array represents all the parts in the generated statements
		//that can take different values. Some of the statements are already filled in in the constructor. All the variable entries 
		//are filled in in the InitCreateAlterStatement procedure for each run of the SQL generation.
        private StringTemps[] m_createAlterStatement; 
        private StringTemps m_tokenCreateOrAlter; 
        private StringTemps m_nameClause; 
        private StringTemps m_identifiedClause; 
        private StringTemps m_defaultTablespaceClause;
        private StringTemps m_tempTablespaceClause; 
        private StringTemps m_tablespaceQuotaClause; 
        private StringTemps m_profileClause; 
        private StringTemps m_passwordExpireClause;
        private StringTemps m_accountLockClause;
        
        //Sub-arrays: they hold the parts for each row in 
        //m_createAlterStatement
        private StringTemps[] m_identifiedClauseSpec;
        private StringTemps[] m_defaultTablespaceClauseSpec;
        private StringTemps[] m_tempTablespaceClauseSpec;
        private StringTemps[] m_tablespaceQuotaClauseSpec;
        private StringTemps[] m_profileClauseSpec;
        private StringTemps[] m_passwordExpireClauseSpec;
        private StringTemps[] m_accountLockClauseSpec;

		/// <summary>
		/// Constructor
		/// </summary>
		internal UserSQLGenerator() : base()
		{
			//Initializing the statement arrays here
            m_createAlterStatement = new StringTemps[10];
            m_tokenCreateOrAlter = new StringTemps();
            m_nameClause = new StringTemps();
            m_identifiedClause = new StringTemps();
            m_defaultTablespaceClause = new StringTemps();
            m_tempTablespaceClause = new StringTemps();
            m_tablespaceQuotaClause = new StringTemps();
            m_profileClause = new StringTemps();
            m_passwordExpireClause = new StringTemps();
            m_accountLockClause = new StringTemps();
            
            // This one line-break-and-indent part is shared by every clause spec, so its value
            // must not be changed. With no space before it, each optional clause starts on its own
            // indented line.
            StringTemps tempSt = new StringTemps("\r\n  ");
            tempSt.AddSpaceBefore = false;
            
            m_createAlterStatement[0] = m_tokenCreateOrAlter;
            // The statement's first word gets no leading space.
            m_tokenCreateOrAlter.AddSpaceBefore = false;
            
            m_createAlterStatement[1] = m_keywordTokens.USER;
            m_createAlterStatement[2] = m_nameClause;
            m_createAlterStatement[3] = m_identifiedClause; 
            
            m_createAlterStatement[4] = m_defaultTablespaceClause;
            m_createAlterStatement[5] = m_tempTablespaceClause;
            m_createAlterStatement[6] = m_tablespaceQuotaClause;
            m_createAlterStatement[7] = m_profileClause;
            m_createAlterStatement[8] = m_passwordExpireClause;
            m_createAlterStatement[9] = m_accountLockClause;

            m_identifiedClauseSpec = new StringTemps[2];
            m_identifiedClauseSpec[0] = tempSt;
            m_identifiedClauseSpec[1] = new StringTemps();
            // The text set here already holds its own IDENTIFIED keywords. It follows the line
            // break directly, with no space between.
            m_identifiedClauseSpec[1].AddSpaceBefore = false;
            
            
            
            m_defaultTablespaceClauseSpec = new StringTemps[3];
            m_defaultTablespaceClauseSpec[0] = tempSt;
            m_defaultTablespaceClauseSpec[1] = new StringTemps("DEFAULT TABLESPACE");
            m_defaultTablespaceClauseSpec[1].AddSpaceBefore = false;
            m_defaultTablespaceClauseSpec[2] = new StringTemps();
            
            m_tempTablespaceClauseSpec = new StringTemps[3];
            m_tempTablespaceClauseSpec[0] = tempSt;
            m_tempTablespaceClauseSpec[1] = new StringTemps("TEMPORARY TABLESPACE");
            m_tempTablespaceClauseSpec[1].AddSpaceBefore = false;
            m_tempTablespaceClauseSpec[2] = new StringTemps();
            
            m_profileClauseSpec = new StringTemps[3];
            m_profileClauseSpec[0] = tempSt;
            m_profileClauseSpec[1] = new StringTemps("PROFILE");
            m_profileClauseSpec[1].AddSpaceBefore = false;
            m_profileClauseSpec[2] = new StringTemps();
            
            m_passwordExpireClauseSpec = new StringTemps[3];
            m_passwordExpireClauseSpec[0] = tempSt;
            m_passwordExpireClauseSpec[1] = new StringTemps("PASSWORD");
            m_passwordExpireClauseSpec[1].AddSpaceBefore = false;
            // EXPIRE is fixed text, so this clause has nothing to fill in per run.
            m_passwordExpireClauseSpec[2] = new StringTemps("EXPIRE");
            
            m_accountLockClauseSpec = new StringTemps[3];
            m_accountLockClauseSpec[0] = tempSt;
            m_accountLockClauseSpec[1] = new StringTemps("ACCOUNT");
            m_accountLockClauseSpec[1].AddSpaceBefore = false;
            m_accountLockClauseSpec[2] = new StringTemps();
		}

		/// <summary>
		/// Initizalizing Tablespace Quota clause arrays with the appropriate values
		/// </summary>
        private void InitTablespaceQuotaClauseSpec()
        {
            // A new array is built on every call rather than reused. Each quota line added to the
            // list therefore gets its own parts.
            m_tablespaceQuotaClauseSpec = new StringTemps[5];
            m_tablespaceQuotaClauseSpec[0] = new StringTemps("\r\n  ");
            m_tablespaceQuotaClauseSpec[0].AddSpaceBefore = false;

            m_tablespaceQuotaClauseSpec[1] = new StringTemps("QUOTA");
            m_tablespaceQuotaClauseSpec[1].AddSpaceBefore = false;
            m_tablespaceQuotaClauseSpec[2] = new StringTemps(); //Return "<size> K|M" or "UNLIMITED"

            m_tablespaceQuotaClauseSpec[3] = new StringTemps("ON");
            m_tablespaceQuotaClauseSpec[4] = new StringTemps(); //Return "<tablespace_name>"
        }

		/// <summary>
		/// Empty the array members before a new SQL generation runs
		/// </summary>
		private void InitCreateAlterStatement()
        {
            // Every slot is emptied before a run. A clause set by an earlier create or alter on
            // this shared generator then cannot show up in the next statement.
            m_tokenCreateOrAlter.Value = String.Empty;
            m_nameClause.Value = String.Empty;
            m_identifiedClause.Value = String.Empty;
            m_defaultTablespaceClause.Value = String.Empty; 
            m_tempTablespaceClause.Value = String.Empty;
            m_tablespaceQuotaClause.Value = String.Empty;
            m_profileClause.Value = String.Empty;
            m_passwordExpireClause.Value = String.Empty;
            m_accountLockClause.Value = String.Empty;
		}

		#region Public Functions

		/// <summary>
		/// Retrieves a create sql for user. 
		/// This function is a wrapper for the underlying sql generation components
		/// </summary>
		/// <param name="obj">User object</param>
		/// <param name="checkRequired">checkRequired is a boolean to be used internally
		///	to avoid certain validations while creation of sql (not valid for user)</param>
		/// <returns>Returns the create sql generated by the underlying components</returns>
		internal string GetCreateSQL(OmoObject obj, bool checkRequired)
		{
			// The slots must be reset before building, because this generator instance is reused
			// across calls.
			InitCreateAlterStatement();
			User objParam = (User)obj;
			return BuildCreateAlterQuery(objParam, checkRequired, true);
		}
		
		/// <summary>
		/// Retrieves the alter query for user based on the changes to the 
		/// user object provided
		/// </summary>
		/// <param name="obj">User object that has the modified properties for a user</param>
		/// <param name="checkRequired">A flag to by-pass validations</param>
		/// <returns>Returns an alter sql wrapping all the property modifications</returns>
		internal string GetAlterSQL(OmoObject obj, bool checkRequired)
		{
			User user = (User) obj;

			string strRet = string.Empty;

			// A user still marked New gets no alter text, and the empty string is returned.
			if (user.m_internalState != InternalObjectState.New)
			{
				bool modified = false;
				if (user.m_internalState == InternalObjectState.Modified)
				{
					modified = true;
				}
				else
				{
					// Changes to quota details are checked only when the user itself is not marked
					// Modified. A new or modified quota alone is enough to produce an alter.
					foreach(TableSpaceQuotaDetails objTemp in user.TableSpaceQuotaDetailsColl)
					{
						if (objTemp.m_internalState == InternalObjectState.Modified || objTemp.m_internalState == InternalObjectState.New)
						{
							modified = true;
							break;
						}
					}
					if (!modified)
					{
						foreach(TableSpaceQuotaDetails removedQuota in user.TableSpaceQuotaDetailsColl.RemovedElements)
						{
							if (removedQuota.m_internalState != InternalObjectState.New)
							{
								modified = true;
								break;
							}
						}
					}
				}
				if (modified)
				{
					InitCreateAlterStatement();
					strRet = BuildCreateAlterQuery(user, checkRequired, false);
				}
			}

			return strRet;
		}
		
		/// <summary>
		/// Retrieves the drop query for this instance of User
		/// </summary>
		/// <param name="obj">Instance of user object</param>
		/// <param name="checkRequired">unused in the context of user statement generation</param>
		/// <returns>Returns drop sql for the object of user</returns>
		internal string GetDropSQL(OmoObject obj, bool checkRequired)
		{
			StringBuilder sqlBuilder = new StringBuilder();
			// CASCADE also drops the objects the user owns. The name is appended as it stands.
			sqlBuilder.Append(" DROP USER ").Append(obj.InternalName);
			sqlBuilder.Append(" CASCADE ");
			return sqlBuilder.ToString();
		}
		
		#endregion

		#region Private Functions
		
		/// <summary>
		/// Based on the parameter "creating" will create either an sql for create or alter
		/// user based on the object of user provided
		/// </summary>
		/// <param name="user">User instance for which create sql will be generated</param>
		/// <param name="checkRequired">A flag to by-pass validations</param>
		/// <param name="creating">flag deteremines wether to generate create query or alter</param>
		/// <returns>the create/alter sql generated for this user</returns>
		private string BuildCreateAlterQuery(User user, bool checkRequired, bool creating)
		{
			// Each clause below fills its slot only when needed. initialState stays true when no
			// optional clause was set, and the method then returns the empty string.
			m_tokenCreateOrAlter.Value = ((creating) ? "CREATE" : "ALTER");
            m_nameClause.Value = user.InternalName;

			bool initialState = true;
			
			//Identified Clause etc
			//----------------------
            // Only generate password change statement for create, or when
            // at least one of the two authentication types AND associated
            // data has actually changed - for example, change between external
            // and global without any change in global name etc.
			if (creating || (!creating && (user.m_dbAttributes != null && 
                (user.m_currAttributes.m_authenticationType != 
                    user.m_dbAttributes.m_authenticationType ||
                (user.m_currAttributes.m_authenticationType == 
                    AuthenticationType.Password &&
                    user.m_currAttributes.m_password != 
                    user.m_dbAttributes.m_password) ||
                (user.m_currAttributes.m_authenticationType == 
                    AuthenticationType.Global &&
                    user.m_currAttributes.m_globalName != 
                    user.m_dbAttributes.m_globalName)))))
			{
				string str = string.Empty;
                
                switch (user.m_currAttributes.m_authenticationType)
                {
                    //Password authentication
                    //------------------------
                    case AuthenticationType.Password:
                        // When checkRequired is false, the password is replaced by a fixed mask,
                        // so the generated text does not carry it.
                        if (checkRequired)
                        {
							str = user.InternalPassword;
                        }
                        else
                        {
                            str = "*******";
                        }
                        m_identifiedClauseSpec[1].Value = "IDENTIFIED BY " + str; 
                        break;

                    //External authentication
                    //------------------------
                    case AuthenticationType.External:
                        m_identifiedClauseSpec[1].Value = "IDENTIFIED EXTERNALLY";
                        break;

                    //Global authentication
                    //---------------------
                    case AuthenticationType.Global:
                        if (user.GlobalName != String.Empty )
                        {
                            // Single quotes are doubled so the name stays one SQL string literal.
                            // For example, a'b becomes 'a''b'.
                            m_identifiedClauseSpec[1].Value = "IDENTIFIED GLOBALLY AS '" + (user.GlobalName == null ? null : user.GlobalName.Replace("'", "''")) + "'";
                        }
                        else
                        {
                            m_identifiedClauseSpec[1].Value = "IDENTIFIED GLOBALLY";
                        }
                        break;
                        
                    default:
                        Debug.Assert(false, "invlaid Authentication type:" + user.m_currAttributes.m_authenticationType);
                        break;
                } 

				//Storing statement
                m_identifiedClause.ValuseAsArray = m_identifiedClauseSpec;
                initialState = false;
            }

			//Default tablesapce
			//------------------
            if( (creating && user.m_currAttributes.m_defaultTableSpace != null && user.m_currAttributes.m_defaultTableSpace.Length != 0) ||
                (!creating && user.m_dbAttributes != null &&
                (user.m_currAttributes.m_defaultTableSpace != user.m_dbAttributes.m_defaultTableSpace)))
            {
                m_defaultTablespaceClauseSpec[2].Value = Utils.AddQuotes(user.m_currAttributes.m_defaultTableSpace);
                m_defaultTablespaceClause.ValuseAsArray = m_defaultTablespaceClauseSpec;
                initialState = false;
            }
            
            if( (creating && user.m_currAttributes.m_temporaryTableSpace != null && user.m_currAttributes.m_temporaryTableSpace.Length != 0) ||
                (!creating && user.m_dbAttributes != null &&
                (user.m_currAttributes.m_temporaryTableSpace != user.m_dbAttributes.m_temporaryTableSpace)))
            {
                m_tempTablespaceClauseSpec[2].Value = Utils.AddQuotes(user.TemporaryTableSpace);
                m_tempTablespaceClause.ValuseAsArray = m_tempTablespaceClauseSpec;
                initialState = false;
            }
            
			//Tablespace Quotas 
			//-----------------
			TableSpaceQuotaDetailsCollection TablespaceQuotaDetailsColl = user.TableSpaceQuotaDetailsColl;
			ArrayList tablespaceQuotaArrayList = new ArrayList();
            // On create, quotas are written only when the collection has elements. On alter, this
            // block is always entered, and it reads RemovedElements from the collection.
            if(creating && TablespaceQuotaDetailsColl != null && TablespaceQuotaDetailsColl.Count > 0 || !creating)
            {
                if (!creating)
                {//Quotas on removed elements if any
                    //-------------------------------------
                    ArrayList removedElements = TablespaceQuotaDetailsColl.RemovedElements;
					foreach (TableSpaceQuotaDetails removedElementQuota in removedElements)
                    {
                        // A removed quota that was never saved needs no statement. A saved one is
                        // set to 0 K, which leaves no space on that tablespace.
                        if (removedElementQuota.m_internalState != InternalObjectState.New)
                        {
                            InitTablespaceQuotaClauseSpec();
                            
                            m_tablespaceQuotaClauseSpec[2].Value = "0 K";
                            m_tablespaceQuotaClauseSpec[4].Value = Utils.AddQuotes(removedElementQuota.TableSpaceName);
                            
                            StringTemps tempSt = new StringTemps();
                            tempSt.ValuseAsArray = m_tablespaceQuotaClauseSpec;
                            tablespaceQuotaArrayList.Add(tempSt);
                        }
                    }//End of foreach
                }//End if (!creating)
                //Quotas on collection elements
                //-------------------------------------
                foreach (TableSpaceQuotaDetails tablespaceQuotaDetail in TablespaceQuotaDetailsColl)
                {
                    // On create every quota is written. On alter, only new or modified quotas are
                    // written.
                    if(creating || 
                       (tablespaceQuotaDetail.m_internalState == InternalObjectState.New ||
                        tablespaceQuotaDetail.m_internalState == InternalObjectState.Modified))
                    {
                        if (checkRequired)
                        {
                            if (creating)
                            {
                                // The tablespace name is validated only when creating with
                                // checkRequired set.
                                Utils.CheckStringParam("TableSpaceQuotaDetails.TableSpaceName", tablespaceQuotaDetail.TableSpaceName);
                            }
                        }
                        InitTablespaceQuotaClauseSpec();
                        
                        //Quota Unlimited or quota number memory units
                        //---------------------------------------------
                        if (tablespaceQuotaDetail.Unlimited == true)
                        {
                            m_tablespaceQuotaClauseSpec[2].Value = "UNLIMITED";    
                        }
                        else
                        {
                            // For example, MaxBytes 500 with unit M gives "500 M". Any unit other
                            // than K is written as M.
                            m_tablespaceQuotaClauseSpec[2].Value = tablespaceQuotaDetail.MaxBytes+" " +
                                ((tablespaceQuotaDetail.MemoryUnit == MemoryUnit.KiloBytes) ? "K" : "M");
                        }
                        //Tablespace name
                        //---------------
                        m_tablespaceQuotaClauseSpec[4].Value = Utils.AddQuotes(tablespaceQuotaDetail.TableSpaceName);
                        //Filling 2-dimentional array
                        //---------------------------
                        StringTemps tempSt = new StringTemps();
                        tempSt.ValuseAsArray = m_tablespaceQuotaClauseSpec;
                        tablespaceQuotaArrayList.Add(tempSt);
						
                    }
                }//End of foreach
                // All quota lines go into the single quota slot, so they come out as consecutive
                // QUOTA lines.
                if (tablespaceQuotaArrayList.Count > 0)
                {
                    StringTemps[] thisArray = new StringTemps[tablespaceQuotaArrayList.Count];
                    tablespaceQuotaArrayList.CopyTo(thisArray);
                    m_tablespaceQuotaClause.ValuseAsArray = thisArray;
                    initialState = false;
                }
            }//End Statment for tablespace quota.
            
			//Profile
			//-------
            if( (creating && user.m_currAttributes.m_profile != null && user.m_currAttributes.m_profile.Length != 0) ||
                (!creating && user.m_dbAttributes != null &&
                (user.m_currAttributes.m_profile != user.m_dbAttributes.m_profile)))
            {
                m_profileClauseSpec[2].Value = Utils.AddQuotes(user.Profile);
                m_profileClause.ValuseAsArray = m_profileClauseSpec;
                initialState = false;
            }
            
            //Password Expiring
            //-----------------
            if(user.m_currAttributes.m_expirePassword == true)
            {
                // Only turning expiry on is emitted. Clearing the flag produces no clause.
                if( (creating) || 
                    (!creating && user.m_dbAttributes != null &&
                    (user.m_currAttributes.m_expirePassword != user.m_dbAttributes.m_expirePassword)))
                {
                    //Storing statment
                    m_passwordExpireClause.ValuseAsArray = m_passwordExpireClauseSpec;
                    initialState = false;
                }
            }
            
            //LockAccount
            //-----------
            if((creating && user.m_currAttributes.m_lockAccount != LockAccount.No) ||
               (!creating && user.m_dbAttributes != null &&
               (user.m_currAttributes.m_lockAccount != user.m_dbAttributes.m_lockAccount)))
            {
                // On create, a clause is written only when the value is not No. Any value other
                // than Yes is written as UNLOCK.
                m_accountLockClauseSpec[2].Value = (user.m_currAttributes.m_lockAccount == LockAccount.Yes) ? "LOCK" : "UNLOCK";
                m_accountLockClause.ValuseAsArray = m_accountLockClauseSpec;
                initialState = false;
            }
            
			//Returning statement
			//-------------------
            if (initialState != true)
            {
                // The slots are joined in array order, and empty slots add nothing.
                return StringTemps.GetStringStmtFromArray(m_createAlterStatement);
            }
            else
                return string.Empty;
		}

		#endregion Private Functions
	}
}
