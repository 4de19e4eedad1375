/*
 * Writes notes to the encounter_notes table over SQL Server. Each note becomes one parameterized
 * insert that looks up the encounter and person ids from the supplied encounter and person
 * numbers, so callers pass those numbers rather than internal ids. The repository keeps only the
 * connection string and opens a fresh connection for each InsertNotes call.
 */
using ManagedServiceIntegrator.NordeRia.Data.Objects;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ManagedServiceIntegrator.NordeRia.Data.Repositories
{
    public class NoteRepository
    {
        private readonly string _connectionString;
        public NoteRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Runs one insert per note on one open connection, reusing a single command; an empty
        /// sequence opens and closes the connection without writing anything. Rows are executed one
        /// at a time with no enclosing transaction here, so an exception on a later note leaves the
        /// earlier rows already inserted.
        /// </summary>
        public void InsertNotes(IEnumerable<Note> notes)
        {
            using (var conn = new SqlConnection(_connectionString))
            using (var command = conn.CreateCommand())
            {
                conn.Open();
                // Each subquery takes one matching id (top 1 with no ordering, so which row wins
                // is unspecified if several match); when nothing matches, the subquery yields NULL
                // and that NULL is inserted for the column.
                command.CommandText = @"
                    insert into encounter_notes 
                    (
                        practice_id, 
                        enc_id, 
                        create_timestamp, 
                        subject, 
                        textdata, 
                        description, 
                        person_id, 
                        delete_ind, 
                        created_by, 
                        modified_by, 
                        modify_timestamp, 
                        lockout_ind
                    )
                    values
                    (
	                    @practiceId,
	                    (
		                    select top 1 enc_id
		                    from patient_encounter
		                    where enc_nbr = @encounterNumber
	                    ),
	                    @createTimestamp,
	                    @subject,
	                    @textData,
	                    @description,
	                    (
		                    select top 1 person_id
		                    from person
		                    where person_nbr = @personNumber
	                    ),
	                    @deletedIndicator,
	                    @createdBy,
	                    @modifiedBy,
	                    @modifyTimestamp,
	                    @lockoutIndicator
                    );
                ";

                foreach (var note in notes)
                {
                    // Needed because the same command is reused; without clearing, the second note
                    // would add a second set of parameters with the same names.
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@practiceId", note.PracticeId);
                    command.Parameters.AddWithValue("@encounterNumber", note.EncounterNumber);
                    command.Parameters.AddWithValue("@createTimestamp", note.CreatedTimestamp);
                    // Subject is never set by the importer; a null value is sent as DBNull.
                    command.Parameters.AddWithValue("@subject", (object)note.Subject ?? DBNull.Value);
                    command.Parameters.AddWithValue("@textData", note.TextData);
                    command.Parameters.AddWithValue("@description", note.Description);
                    command.Parameters.AddWithValue("@personNumber", note.PersonNumber);
                    command.Parameters.AddWithValue("@deletedIndicator", note.DeletedIndicator);
                    command.Parameters.AddWithValue("@createdBy", note.CreatedBy);
                    command.Parameters.AddWithValue("@modifiedBy", note.ModifiedBy);
                    command.Parameters.AddWithValue("@modifyTimestamp", note.ModifiedTimestamp);
                    command.Parameters.AddWithValue("@lockoutIndicator", note.LockoutIndicator);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
