/*
 * Carries one encounter note row; the constructor presets the practice, indicator, audit-user and
 * modify-time values so a caller only fills the fields read from each input line.
 */
using System;

namespace ManagedServiceIntegrator.NordeRia.Data.Objects
{
    public class Note
    {
        public string PracticeId { get; set; }
        public string EncounterNumber { get; set; }
        public DateTime CreatedTimestamp { get; set; }
        public string Subject { get; set; }
        public string TextData { get; set; }
        public string Description { get; set; }
        public string PersonNumber { get; set; }
        public char DeletedIndicator { get; set; }
        public int CreatedBy { get; set; }
        public int ModifiedBy { get; set; }
        public DateTime ModifiedTimestamp { get; set; }
        public char LockoutIndicator { get; set; }

        public Note()
        {
            PracticeId = "0001";
            DeletedIndicator = 'N';
            CreatedBy = -39999;
            ModifiedBy = -39999;
            // Taken when the object is built, so notes created in one run carry slightly different
            // modify times.
            ModifiedTimestamp = DateTime.Now;
            LockoutIndicator = 'N';
        }
    }
}
