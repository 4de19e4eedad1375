/*
 * Parses a binary time zone file into an OracleTimeZone that holds a zone-ID-to-name map and
 * per-zone transition lists. ReadBinaryFile drives the steps. PopulateHead reads and validates the
 * header sequentially from the stream start, and each later table is read by seeking to an
 * absolute offset taken from that header, so the header must come first. Transition dates, tag
 * indexes and DST flags are parallel arrays indexed by transition, and each tag indexes the offset
 * table. PopulateZoneOffsetMapHashtable joins them per region ID into Transitions carrying UTC and
 * local times.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace OracleInternal.Common
{
    internal class TimeZoneFileParser
    {
        private static readonly string VIEW_ROOT_ENV    = "ADE_VIEW_ROOT";
        private static readonly string TIMEZONE_DST     = "TimeZone.dst";
        private static readonly string DST_DATA_PATH_CORE           = "oracore3/zoneinfo";
        private static readonly string DST_DATA_PATH_ODPNET         = "odpnet/zoneinfo";
        private static string DST_FILE_NAME                         = "timezlrg_21.dat";
        private static readonly string OUTPUT_DST_DIR               = "odpnet/odpm/src/client/Resources";
        /// <summary>
        /// Expected first 4-byte value of a valid file; PopulateHead rejects any other value with
        /// LTZERR_BAD_DATA.
        /// </summary>
        private const int LTZ_MAGIC                             = 0x4F72545A;
        /// <summary>
        /// Only this format version is accepted; any other gives LTZERR_BAD_VER.
        /// </summary>
        private const short LTZ_VERSION                         = 3;
        private const short LTZ_CONTENT_VER                     = 21;
        private const short LTZ_TZFILE_SMALL                    = 1; /* small time zone file*/
        private const short LTZ_TZFILE_LARGE                    = 2; /* large time zone file */
        private const short LTZ_TZFILE_DEFAULT                  = LTZ_TZFILE_LARGE;
        private const int LTZ_USER_ID                           = 8000;
        /// <summary>
        /// Upper bound for the size field in the header, 2048 * 1024 = 2,097,152 bytes; a larger
        /// value gives LTZERR_BAD_DATA.
        /// </summary>
        private const int LTZ_MAX_FILE_SIZE                     = 2048 * 1024; /* 2M */

        private const int LTZ_MIN_ID                            = 1;
        /// <summary>
        /// Region IDs use 13 bits, so the header carries 1 &lt;&lt; 13 = 8192 meta entries, for IDs
        /// 0 to 8191.
        /// </summary>
        private const int LTZ_REGID_BITS                        = 13;
        private const int LTZ_NUM_IDS                           = (1 << LTZ_REGID_BITS);
        private const int LTZ_MAX_ID                            = (LTZ_NUM_IDS - 1);

        private const int LTZ_MINSPERHOUR = 60;
        private const int LTZ_SECSPERMIN  = 60;
        private const int LTZ_HOURSPERDAY = 24;
        private const int LTZ_SECSPERHOUR = (LTZ_SECSPERMIN * LTZ_MINSPERHOUR);


        /* Error codes */
        private const int LTZERR_OK                             = 0;
        /// <summary>
        /// PopulateHead sets only LTZERR_OK, LTZERR_BAD_DATA and LTZERR_BAD_VER.
        /// </summary>
        private const int LTZERR_NULL_PTR                       = 1;
        private const int LTZERR_BAD_DATA                       = 2;
        private const int LTZERR_BAD_VER                        = 3;
        private const int LTZERR_INV_ZONE                       = 4;
        private const int LTZERR_NO_DATA                        = 5;
        private const int LTZERR_BAD_ABBRV                      = 6;
        private const int LTZERR_INV_DATE                       = 7;
        private const int LTZERR_BAD_MEM                        = 8;
        /// <summary>
        /// Reads every section of the file and fills a new OracleTimeZone; a bad header throws
        /// before any table is read. The transition, tag, tag map and DST flag arrays must all be
        /// loaded before the offset map is built from them. The using block disposes the reader and
        /// its stream on the exception path as well.
        /// </summary>
        internal OracleTimeZone ReadBinaryFile(string inputFileName, int latestTZVersion)
        {
            // The reader and its file stream are disposed on every path, including the exception
            // thrown below.
            using (BinaryReader binaryReader = new BinaryReader(File.Open(inputFileName, FileMode.Open, FileAccess.Read)))
            {
                LTZHead head = new LTZHead();
                // Placeholder only; the out parameter always overwrites it.
                int tempErrcode = -1;
                // Must run first, since it is the only step that reads from the stream start
                // without seeking.
                head = PopulateHead(binaryReader, out tempErrcode);
                if (tempErrcode != 0)
                {
                    throw new Exception("Errorcode not present, Error in populating the head");
                }
                LdiDateTime[] dttab = ReadTransitionsOfAllZones(head, binaryReader);
                LTZtag[] tagtab = PopulateTagArray(head, binaryReader);
                short[] tagmap = PopulateTagMapArray(head, binaryReader);
                byte[] dstflag = PopulateDSTFlagArray(head, binaryReader);
                Dictionary<int,string> zoneIdMapHashTable = PopulateZoneIdMapHashtable(head, binaryReader);
                Hashtable zoneIdtoOffsetMapHashTable = PopulateZoneOffsetMapHashtable(head, dttab, tagmap, tagtab, dstflag);
                OracleTimeZone oracleTimeZone = new OracleTimeZone();
                oracleTimeZone.SetZoneIdMap(zoneIdMapHashTable);
                oracleTimeZone.SetZoneIdtoOffsetMap(zoneIdtoOffsetMapHashTable);
                oracleTimeZone.SetLatestTZVersion(latestTZVersion);

                return oracleTimeZone;
            }
        }

        /// <summary>
        /// Header layout: section counts and absolute byte offsets, followed by one LTZMeta for
        /// each possible region ID.
        /// </summary>
        internal class LTZHead
        {
            internal int magic_ltzhead;
            internal int size_ltzhead;
            internal short version_ltzhead;
            internal short contver_ltzhead;
            internal short tzfileid_ltzhead;
            internal short nid_ltzhead;
            internal int ntrans_ltzhead;
            internal int ntag_ltzhead;
            internal int nidoff_ltzhead;
            internal int transoff_ltzhead;
            internal int tagoff_ltzhead;
            internal int tagmapoff_ltzhead;
            internal int dstoff_ltzhead;
            internal int cstveroff_ltzhead;
            /// <summary>
            /// Indexed by region ID and allocated at the full 8192 entries, even when the header is
            /// rejected.
            /// </summary>
            internal LTZMeta[] meta_ltzhead = new LTZMeta[LTZ_NUM_IDS];
            internal Int32[] dummy_ltzhead = new Int32[3];
        };

        /// <summary>
        /// ntrans_ltzmeta is the zone's transition count, and trans_ltzmeta is the index of its
        /// first entry in the shared transition, tag map and DST flag arrays.
        /// </summary>
        internal struct LTZMeta
        {
            internal int ntrans_ltzmeta;
            internal int trans_ltzmeta;
            internal int name_ltzmeta;
            internal int primary_id_ltzmeta;
        };

        /// <summary>
        /// gmtoff_ltztag is a UTC offset in seconds and is passed to GetTimeSpan.
        /// </summary>
        internal struct LTZtag
        {
            internal int gmtoff_ltztag;
            internal UInt32 label_ltztag;
        };

        /// <summary>
        /// Fields are in the order ReadTransitionsOfAllZones reads them from the file.
        /// </summary>
        [Serializable]
        internal struct LdiDateTime
        {
            internal Int16 year_LdiDateTime;
            internal byte month_LdiDateTime;
            internal byte day_LdiDateTime;
            internal byte hour_LdiDateTime;
            internal byte minute_LdiDateTime;
            internal byte second_LdiDateTime;
            internal UInt32 fracsec_LdiDateTime;
            internal sbyte tzhour_LdiDateTime;
            internal sbyte tzminute_LdiDateTime;
            internal byte type_LdiDateTime;
            internal ushort regid_LdiDateTime;
        };

        /// <summary>
        /// Reads the fixed 44-byte leading part in order, then checks magic, version and declared
        /// size, and the first failure sets errcode. The 8192 meta entries of 16 bytes each, plus
        /// the four trailing integers, are read only when all checks pass.
        /// </summary>
        private LTZHead PopulateHead(BinaryReader binaryReader, out int errcode)
        {
            LTZHead ltzHead = new LTZHead();
            ltzHead.magic_ltzhead = binaryReader.ReadInt32();
            ltzHead.size_ltzhead = binaryReader.ReadInt32();
            ltzHead.version_ltzhead = binaryReader.ReadInt16();
            ltzHead.contver_ltzhead = binaryReader.ReadInt16();
            ltzHead.tzfileid_ltzhead = binaryReader.ReadInt16();
            ltzHead.nid_ltzhead = binaryReader.ReadInt16();
            ltzHead.ntrans_ltzhead = binaryReader.ReadInt32();
            ltzHead.ntag_ltzhead = binaryReader.ReadInt32();
            ltzHead.nidoff_ltzhead = binaryReader.ReadInt32();
            ltzHead.transoff_ltzhead = binaryReader.ReadInt32();
            ltzHead.tagoff_ltzhead = binaryReader.ReadInt32();
            ltzHead.tagmapoff_ltzhead = binaryReader.ReadInt32();
            ltzHead.dstoff_ltzhead = binaryReader.ReadInt32();
            int tempErrcode = LTZERR_OK;
            if (ltzHead.magic_ltzhead != LTZ_MAGIC)
            {
                tempErrcode = LTZERR_BAD_DATA;
            }
            else if (ltzHead.version_ltzhead != LTZ_VERSION)
            {
                tempErrcode = LTZERR_BAD_VER;
            }
            else if (ltzHead.size_ltzhead > LTZ_MAX_FILE_SIZE)
            {
                tempErrcode = LTZERR_BAD_DATA;
            }
            errcode = tempErrcode;
            if (errcode == LTZERR_OK)
            {
                //initialize
                for (int i = 0; i < LTZ_NUM_IDS; i++)
                {
                     ltzHead.meta_ltzhead[i] = new LTZMeta();
                }
                for (int i = 0; i < LTZ_NUM_IDS; i++)
                {
                    ltzHead.meta_ltzhead[i].ntrans_ltzmeta = binaryReader.ReadInt32();
                    ltzHead.meta_ltzhead[i].trans_ltzmeta = binaryReader.ReadInt32();
                    ltzHead.meta_ltzhead[i].name_ltzmeta = binaryReader.ReadInt32();
                    ltzHead.meta_ltzhead[i].primary_id_ltzmeta = binaryReader.ReadInt32();
                }
                ltzHead.cstveroff_ltzhead = binaryReader.ReadInt32();
                ltzHead.dummy_ltzhead[0] = binaryReader.ReadInt32();
                ltzHead.dummy_ltzhead[1] = binaryReader.ReadInt32();
                ltzHead.dummy_ltzhead[2] = binaryReader.ReadInt32();
            }
            return ltzHead;
        }

        /// <summary>
        /// Each record has 16 bytes of fields plus 4 skipped bytes, 20 in all, read back to back
        /// from transoff_ltzhead.
        /// </summary>
        internal LdiDateTime[] ReadTransitionsOfAllZones(LTZHead head, BinaryReader binaryReader)
        {
            //read from file
            binaryReader.BaseStream.Seek(head.transoff_ltzhead, System.IO.SeekOrigin.Begin);
            //populate transitions of all zones
            LdiDateTime[] dttab = new LdiDateTime[head.ntrans_ltzhead];
            for (int i = 0; i < head.ntrans_ltzhead; i++)
            {
                dttab[i] = new LdiDateTime();
                dttab[i].year_LdiDateTime = binaryReader.ReadInt16();
                dttab[i].month_LdiDateTime = binaryReader.ReadByte();
                dttab[i].day_LdiDateTime = binaryReader.ReadByte();
                dttab[i].hour_LdiDateTime = binaryReader.ReadByte();
                dttab[i].minute_LdiDateTime = binaryReader.ReadByte();
                dttab[i].second_LdiDateTime = binaryReader.ReadByte();
                dttab[i].fracsec_LdiDateTime = binaryReader.ReadUInt32();
                dttab[i].tzhour_LdiDateTime = binaryReader.ReadSByte();
                dttab[i].tzminute_LdiDateTime = binaryReader.ReadSByte();
                dttab[i].type_LdiDateTime = binaryReader.ReadByte();
                dttab[i].regid_LdiDateTime = binaryReader.ReadUInt16();
                // An hour of 24 is rolled into 00:00 of the next day so that DateTime can accept
                // it. Example: 2020-02-29 24:00 matches DaysInMonth 29, so it becomes 2020-03-01
                // 00:00, and 2021-12-31 24:00 becomes 2022-01-01 00:00.
                if (dttab[i].hour_LdiDateTime == LTZ_HOURSPERDAY)
                {
                    dttab[i].hour_LdiDateTime = 0;
                    if (dttab[i].day_LdiDateTime != DateTime.DaysInMonth(dttab[i].year_LdiDateTime, dttab[i].month_LdiDateTime))
                    {
                        dttab[i].day_LdiDateTime = (byte)(dttab[i].day_LdiDateTime + 1);
                    }
                    else
                    {
                        dttab[i].day_LdiDateTime = 1;
                        if (dttab[i].month_LdiDateTime != 12)
                        {
                            dttab[i].month_LdiDateTime = (byte)(dttab[i].month_LdiDateTime + 1);
                        }
                        else
                        {
                            dttab[i].month_LdiDateTime = 1;
                            dttab[i].year_LdiDateTime = (short)(dttab[i].year_LdiDateTime + 1);
                        }
                    }
                }
                //the 4 bytes that gets added at the end comes from the binary file (see binary file spec).
                binaryReader.ReadInt32();
            }
            return dttab;
        }
           
        /// <summary>
        /// Each tag takes 8 bytes, a signed offset followed by an unsigned label.
        /// </summary>
        internal LTZtag[] PopulateTagArray(LTZHead head, BinaryReader binaryReader)
        {
            //read from file
            binaryReader.BaseStream.Seek(head.tagoff_ltzhead, System.IO.SeekOrigin.Begin);
            //populate tags of all zones
            LTZtag[] tagtab = new LTZtag[head.ntag_ltzhead];
            for (int i = 0; i < head.ntag_ltzhead; i++)
            {
                tagtab[i] = new LTZtag();
                tagtab[i].gmtoff_ltztag = binaryReader.ReadInt32();
                tagtab[i].label_ltztag = binaryReader.ReadUInt32();
            }
            return tagtab;
        }

        /// <summary>
        /// One 16-bit tagtab index per transition, parallel to the transition array.
        /// </summary>
        internal short[] PopulateTagMapArray(LTZHead head, BinaryReader binaryReader)
        {
            short[] tagmap = new short[head.ntrans_ltzhead];
            binaryReader.BaseStream.Seek(head.tagmapoff_ltzhead, System.IO.SeekOrigin.Begin);
            for (int i = 0; i < head.ntrans_ltzhead; i++)
            {
                tagmap[i] = binaryReader.ReadInt16();
            }
            return tagmap;
        }

        /// <summary>
        /// One flag byte per transition, parallel to the transition array; a nonzero flag makes
        /// PopulateZoneOffsetMapHashtable subtract the DST duration from local time.
        /// </summary>
        internal byte[] PopulateDSTFlagArray(LTZHead head, BinaryReader binaryReader)
        {
            byte[] dstflag = new byte[head.ntrans_ltzhead];
            binaryReader.BaseStream.Seek(head.dstoff_ltzhead, System.IO.SeekOrigin.Begin);
            for (int i = 0; i < head.ntrans_ltzhead; i++)
            {
                dstflag[i] = binaryReader.ReadByte();
            }
            return dstflag;
        }

        /// <summary>
        /// The ID table holds 8-byte entries: a string offset, then a zone ID. Each name is read
        /// from its offset up to a zero char and decoded with the reader's encoding, which is UTF-8
        /// because ReadBinaryFile sets none. When an ID repeats, the first name is kept.
        /// </summary>
        internal Dictionary<int, string> PopulateZoneIdMapHashtable(LTZHead head, BinaryReader binaryReader)
        {
            int numOfZones = head.nid_ltzhead;
            int offset = head.nidoff_ltzhead;
            Dictionary<int, string> zoneIdNameDictionary = new Dictionary<int, string>();
            for (int i = 0; i < numOfZones; i++)
            {
                // Seeks for each entry because reading the name moves the stream elsewhere.
                binaryReader.BaseStream.Seek(offset + 8 * i, System.IO.SeekOrigin.Begin);
                int stroffset = binaryReader.ReadInt32();
                int zoneID = binaryReader.ReadInt32();
                binaryReader.BaseStream.Seek(stroffset, System.IO.SeekOrigin.Begin);
                StringBuilder stringBuilder = new StringBuilder();
                for (char c = binaryReader.ReadChar(); c != (char)0; c = binaryReader.ReadChar())
                {
                    stringBuilder.Append(c);
                }
                string zoneName = stringBuilder.ToString();
                if (!zoneIdNameDictionary.ContainsKey(zoneID))
                {                    
                    zoneIdNameDictionary.Add(zoneID, zoneName);
                }
            }
            return zoneIdNameDictionary;
        }

        /// <summary>
        /// Walks all 8192 region IDs and skips those with no transitions, so only populated IDs
        /// become keys.
        /// </summary>
        internal Hashtable PopulateZoneOffsetMapHashtable(LTZHead head, LdiDateTime[] dttab, short[] tagmap, LTZtag[] tagtab, byte[] dstflag)
        {
            Hashtable zoneIdtoOffsetMapHashTable = new Hashtable();
            for (int i = 0; i < LTZ_NUM_IDS; i++)
            {
                ZoneValue zone = new ZoneValue();
                LTZMeta meta = head.meta_ltzhead[i];
                uint ntrans = (uint)meta.ntrans_ltzmeta;
                if (ntrans > 0)
                {
                    zone.m_transitions = new Transitions[ntrans];
                    int previousOffset = 0;
                    for (int j = 0; j < ntrans; j++)
                    {
                        // Index into the parallel arrays; the tag found there selects the offset
                        // entry in tagtab.
                        int tempIndex = meta.trans_ltzmeta + j;
                        LdiDateTime time = dttab[tempIndex];
                        short tag = tagmap[tempIndex];
                        LTZtag labelData = tagtab[tag];
                        zone.m_transitions[j] = new Transitions();
                        // The transition instant is taken as UTC, built from the date and time
                        // fields alone.
                        zone.m_transitions[j].m_dateTimeInUtc = new DateTime(time.year_LdiDateTime, time.month_LdiDateTime, time.day_LdiDateTime, time.hour_LdiDateTime, time.minute_LdiDateTime, time.second_LdiDateTime);
                        zone.m_transitions[j].m_hourOffset = GetTimeSpan(labelData.gmtoff_ltztag);
                        // Obtaining the DST and DST Duration
                        zone.m_transitions[j].m_dst = dstflag[tempIndex];
                        // Local time starts as UTC plus the new offset.
                        zone.m_transitions[j].m_dateTimeInLocal = (zone.m_transitions[j].m_dateTimeInUtc).Add(zone.m_transitions[j].m_hourOffset);
                        // The DST duration is the absolute change from the previous transition's
                        // offset, counted from 0 for the first transition. Example: offsets 3600
                        // then 7200 with the DST flag set give a duration of 3600, so local time
                        // is UTC + 7200 - 3600 = UTC + 1 h.
                        int dstDuration = labelData.gmtoff_ltztag - previousOffset;
                        if (dstDuration < 0)
                        {
                            dstDuration = -dstDuration;
                        }
                        zone.m_transitions[j].m_dstDuration = GetTimeSpan(dstDuration);
                        if (zone.m_transitions[j].m_dst != 0)
                        {
                            zone.m_transitions[j].m_dateTimeInLocal = (zone.m_transitions[j].m_dateTimeInLocal).Add(GetTimeSpan(-dstDuration));
                        }
                        previousOffset = labelData.gmtoff_ltztag;
                    }
                    zoneIdtoOffsetMapHashTable.Add(i, zone);
                }
            }
            return zoneIdtoOffsetMapHashTable;
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds by truncating division, so all parts
        /// share the input's sign. Example: 19800 gives 5:30:00, and -12600 gives -3 h and -30 min,
        /// which is minus 3.5 hours.
        /// </summary>
        private static TimeSpan GetTimeSpan(int hourMinuteSecond)
        {
            int hours = hourMinuteSecond / LTZ_SECSPERHOUR;
            hourMinuteSecond = hourMinuteSecond % LTZ_SECSPERHOUR;
            int mins = hourMinuteSecond / LTZ_SECSPERMIN;
            int seconds = hourMinuteSecond % LTZ_SECSPERMIN;
            TimeSpan timeSpan = new TimeSpan(hours, mins, seconds);
            return timeSpan;
        }

        /// <summary>
        /// Returns the largest n among files named timezlrg_n.dat directly in path, or 0 when none
        /// match. The number is the second underscore-separated part of the name, and a non-numeric
        /// part makes Convert.ToInt32 throw.
        /// </summary>
        private static int GetLatestVersionTimezone(string path)
        {
            string[] files = Directory.GetFiles(path);
            int maxVersion = 0;
            foreach (string file in files)
            {
                if (file.StartsWith(Path.Combine(path, "timezlrg_")) && file.EndsWith(".dat"))
                {
                    int ver = Convert.ToInt32(Path.GetFileNameWithoutExtension(file).Split('_')[1]);
                    if (ver > maxVersion)
                    {
                        maxVersion = ver;
                    }
                }
            }
            return maxVersion;
        }
    }
}
