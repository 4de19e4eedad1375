/*
 * Imports encounter notes. It reads the bucket and file name from the task's JSON, downloads the
 * file into the local Download folder, parses each pipe-delimited line into a Note and inserts the
 * whole list in one repository call. The path check runs before the download and the reading.
 */
using ManagedServiceIntegrator.Framework;
using ManagedServiceIntegrator.Framework.Interfaces;
using ManagedServiceIntegrator.Framework.Messages;
using ManagedServiceIntegrator.NordeRia.Data;
using ManagedServiceIntegrator.NordeRia.Data.Objects;
using ManagedServiceIntegrator.NordeRia.Messages;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace ManagedServiceIntegrator.NordeRia
{
    public class InsertNotes : IModule
    {
        public void Run(TaskData taskData, string connString, bool obscure)
        {
            var noteMetaData = JsonConvert.DeserializeObject<NoteMetaData>(taskData.Etc);

            var db = new Database(connString);

            var key = "Download/" + noteMetaData.FileName;

            // Both paths are made absolute and the folder gets a trailing separator, so a name
            // like ../x.txt that resolves outside, or a sibling folder such as DownloadOld, fails
            // the prefix test.
            var downloadFolder = Path.GetFullPath("Download").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(key).StartsWith(downloadFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The note file name must refer to a file inside the Download folder.");
            }

            var notes = new List<Note>();

            Aws.DownloadFile(key, noteMetaData.BucketName, noteMetaData.FileName);

            using (StreamReader file = new StreamReader(key))
            {
                string line;
                while ((line = file.ReadLine()) != null)
                {
                    // Field 2 is skipped; a line with fewer than six fields throws, and field 4 is
                    // parsed with the current culture.
                    var dataLines = line.Split('|');
                    var note = new Note
                    {
                        PersonNumber = dataLines[0],
                        EncounterNumber = dataLines[1],
                        TextData = dataLines[3],
                        CreatedTimestamp = Convert.ToDateTime(dataLines[4]),
                        Description = dataLines[5]
                    };

                    notes.Add(note);
                }
            }

            db.Notes.InsertNotes(notes);

        }
    }
}
