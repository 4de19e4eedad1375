/*
 * Parses and checks the header of an OSON binary buffer. It reads the magic and version, then the
 * flags, then for non-scalar documents up to two field-name dictionaries. It then checks the tree
 * segment bounds and reads an optional update header that holds forwarding addresses and an
 * extended tree segment. The constructor fixes this order: each dictionary is checked against the
 * remaining bytes before it is read, and treeSegmentOffset moves forward as each part is consumed.
 * After construction, the Checked* methods turn offsets into absolute positions that lie inside
 * the tree or extended segment, or they throw. GetFieldId maps a key to an id using the FNV-1a
 * style hashes from Ohash.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    ///     OSON header section.
    ///     <p/>
    /// <pre>
    /// 0 1 2 3 4 5 6 7
    /// +---------------+
    /// | magic 0xFF    |
    /// +---------------+
    /// | magic 0x4A    |
    /// +---------------+
    /// | magic 0x5A    |
    /// +---------------+
    /// | version       |
    /// +---------------+
    /// | flags 0x0008  |
    /// +---------------+
    /// | flags ........|
    /// +---------------+
    /// | # of unique   |
    /// | field names   |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | field names   |
    /// | heap size     |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | # of unique   |
    /// | field names 2 |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | field names 2 |
    /// | heap size     |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | tree segment  |
    /// | size          |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | # of tiny     |
    /// | nodes         |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | update flags  |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | # of          |
    /// | forwarding ptr|
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | fptr array    |
    /// | size          |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// | extended tree |
    /// | size          |
    /// .               .
    /// .               .
    /// .               .
    /// +---------------+
    /// </pre>
    /// </summary>
    internal class OsonHeader
    {
        /// <summary>
        /// Caches the UTF-8 bytes of every char code from 0 to 2047, which covers all one- and
        /// two-byte encodings. Ohash and Ub1hash can then hash those chars without calling the
        /// encoder.
        /// </summary>
        static OsonHeader()
        {
            UTF8_MAPPING = new byte[2048][];
            char[] allChars = new char[1];
            for (int i = 0; i < UTF8_MAPPING.Length; i++)
            {
                allChars[0] = (char)i;
                UTF8_MAPPING[i] = Encoding.UTF8.GetBytes(allChars);
            }
        }

        private static byte[][] UTF8_MAPPING;

        /// <summary>
        /// Low byte of the first 4-byte word, accepted only from 1 to 4. Version 3 and above adds
        /// flags2 and the second dictionary's count and heap size.
        /// </summary>
        private int version;

        private short flags;

        private short flags2;

        /// <summary>
        /// Number of names in the first dictionary. GetFieldName uses it to split ids: ids below it
        /// index fieldNames, ids at or above it index fieldNames2.
        /// </summary>
        private int uniqueFields;

        private int[] hashIdArray;

        private string[] fieldNames;

        private int fieldHeapSize;

        private int uniqueFields2;

        private int[] hashIdArray2;

        private string[] fieldNames2;

        private int fieldHeapSize2;

        /// <summary>
        /// Byte width of field ids: 4, 2 or 1, chosen by flag 0x0008 first and then 0x0400. It
        /// stays 0 for scalar documents.
        /// </summary>
        private int ubFieldId;

        private int treeSegmentSize;

        /// <summary>
        /// Absolute buffer position where the tree segment starts. It is first set after the fixed
        /// header and then moved past each dictionary's name heap as that dictionary is read.
        /// </summary>
        internal int treeSegmentOffset;

        private int tinyNodeCount;

        internal int updateFlags;

        /// <summary>
        /// Both this and extendedTreeSegmentSize stay 0 when no update header follows the tree
        /// segment. InSegment then never accepts an extended position.
        /// </summary>
        internal int extendedTreeSegmentOffset;

        internal int extendedTreeSegmentSize;

        /// <summary>
        /// Maps tree-relative source offsets to extended-relative target offsets. It stays null
        /// unless an update header was read.
        /// </summary>
        internal Dictionary<int, int> forwardingAddress;

        internal OsonHeader(OsonBuffer b, IExceptionFactory f)
        {
            ReadHeader(b, f);

            // read dictionary
            treeSegmentOffset = b.Position();

            // Scalar documents have no dictionaries, so only the tree range is checked.
            if (IsScalar())
            {
                ValidateTreeSegment(b, f);
                return;
            }

            // The first dictionary uses 1-byte hash ids and 2- or 4-byte offsets, set by flag
            // 0x0800. Each name needs at least its 1-byte length prefix.
            ValidateDictionaryBudget(b, f, uniqueFields, 1, IsSet(0x0800) ? 4 : 2, fieldHeapSize, 1);

            if (uniqueFields > 0)
            {
                ReadDictionary(b, f);
            }

            // The second dictionary uses 2-byte hash ids and 2-byte length prefixes. Its offsets
            // are 2 bytes when flags2 bit 0x0100 is set and 4 otherwise. Before version 3 its
            // count and heap size are 0, so it passes and is skipped.
            ValidateDictionaryBudget(b, f, uniqueFields2, 2, IsSet2(0x0100) ? 2 : 4, fieldHeapSize2, 2);

            if (uniqueFields2 > 0)
            {
                ReadDictionary2(b, f);
            }

            ValidateTreeSegment(b, f);

            // Non-scalar documents must have both flag bits 0x0004 and 0x0002 set, and all other
            // layouts are rejected.
            if (!IsSet(0x0004) || !IsSet(0x0002))
            {
                throw new NotSupportedException();
            }
            // Bytes past the tree segment are read as an update header. For example, a tree at 40
            // with size 100 and a limit of 200 reads that header from position 140. The long sum
            // keeps a huge size from wrapping to a negative value.
            long offset = (long)treeSegmentOffset + treeSegmentSize;
            if (offset < b.Buffer().Limit())
            {
                b.Position((int)offset);

                ReadUpdateHeader(b, f);
            }
        }

        internal void ReadHeader(OsonBuffer b, IExceptionFactory f)
        {
            // More than 6 bytes must remain. Otherwise the error reports how many bytes are left.
            if (b.Buffer().Remaining() <= 6)
            {
                throw OracleJsonExceptions.CORRUPT2.Create(f, b.m_buffer.Remaining());
            }
            // magic
            long q = b.GetInt();
            // The top three bytes of the first word must equal the magic, and the low byte holds
            // the version.
            if ((q & 0xFFFFFF00L) != 0xFF4A5A00L)
            {
                throw OracleJsonExceptions.CORRUPT.Create(f);
            }
            // version
            version = (int)q & 0xFF;
            if (version < 1 || version > 4)
            {
                throw OracleJsonExceptions.UNSUPPORTED_VERSION.Create(f, version);
            }
            // flags
            flags = (short)b.GetUB2();

            // A scalar header holds only the flags and the tree size: 4 bytes when 0x1000 is set,
            // otherwise 2. It returns early, so the dictionary counts and tinyNodeCount stay 0.
            if (IsScalar())
            {
                treeSegmentSize = IsSet(0x1000) ? b.GetUB4int() : b.GetUB2();
                return;
            }
            if (IsSet(0x0008))
            {
                ubFieldId = 4;
                // # of unique field ids
                uniqueFields = b.GetUB4int();
            }
            else if (IsSet(0x0400))
            {
                ubFieldId = 2;
                // # of unique field ids
                uniqueFields = b.GetUB2();
            }
            else
            {
                ubFieldId = 1;
                // # of unique field ids
                uniqueFields = b.GetUB1();
            }

            // The heap size width follows flag 0x0800, the same flag that sets the offset width in
            // ReadDictionary.
            fieldHeapSize = IsSet(0x0800) ? b.GetUB4int() : b.GetUB2();

            if (version >= 3)
            {
                flags2 = (short)b.GetUB2();
                uniqueFields2 = b.GetUB4int();
                fieldHeapSize2 = b.GetUB4int();
            }

            treeSegmentSize = IsSet(0x1000) ? b.GetUB4int() : b.GetUB2();
            // Read after the tree size as a fixed 2-byte value for every non-scalar version.
            tinyNodeCount = b.GetUB2();
        }

        /// <summary>
        /// Reads, in order, uniqueFields 1-byte hash ids, then uniqueFields offsets, then the name
        /// heap. Each offset is relative to the heap start and points at a 1-byte length followed
        /// by that many UTF-8 bytes.
        /// </summary>
        private void ReadDictionary(OsonBuffer b, IExceptionFactory f)
        {
            int[] fieldIdOffsets = new int[uniqueFields];
            hashIdArray = new int[uniqueFields];
            fieldNames = new string[uniqueFields];
            Ub1(b, hashIdArray);
            if (IsSet(0x0800))
            {
                Ub4int(b, fieldIdOffsets);
            }
            else
            {
                Ub2(b, fieldIdOffsets);
            }
            int namePos = b.Position();
            // The tree is taken to start right after the heap. The position is set back to it at
            // the end because reading the names jumps around inside the heap.
            treeSegmentOffset = b.Position() + fieldHeapSize;
            for (int i = 0; i < fieldIdOffsets.Length; i++)
            {
                // The offset is checked before seeking, so a bad offset never moves the buffer
                // outside the heap.
                ValidateDictionaryOffset(f, fieldIdOffsets[i], fieldHeapSize, 1);
                b.Position(fieldIdOffsets[i] + namePos);
                // length of the field name
                int n = b.GetUB1();
                // The name must end inside the heap. For example, with heap size 10 and offset 6,
                // names may be at most 3 bytes long (10 - 6 - 1).
                ValidateDictionaryEntry(f, fieldIdOffsets[i], fieldHeapSize, 1, n);
                int o;
                // ReadString fills a char buffer and reports in o how many chars were used, which
                // can be fewer than the n bytes read.
                char[] chars = b.ReadString(n, out o);
                fieldNames[i] = new string(chars, 0, o);
            }
            b.Position(treeSegmentOffset);
        }

        /// <summary>
        /// Follows the same steps as ReadDictionary, but with 2-byte hash ids, 2-byte length
        /// prefixes and offsets whose width depends on flags2. treeSegmentOffset moves past this
        /// second heap.
        /// </summary>
        private void ReadDictionary2(OsonBuffer b, IExceptionFactory f)
        {
            int[] fieldIdOffsets = new int[uniqueFields2];
            hashIdArray2 = new int[uniqueFields2];
            fieldNames2 = new string[uniqueFields2];
            Ub2(b, hashIdArray2);
            if (IsSet2(0x0100))
            {
                Ub2(b, fieldIdOffsets);
            }
            else
            {
                Ub4int(b, fieldIdOffsets);
            }
            int namePos = b.Position();
            treeSegmentOffset = b.Position() + fieldHeapSize2;
            for (int i = 0; i < fieldIdOffsets.Length; i++)
            {
                ValidateDictionaryOffset(f, fieldIdOffsets[i], fieldHeapSize2, 2);
                b.Position(fieldIdOffsets[i] + namePos);
                // length of the field name
                int n = b.GetUB2();
                ValidateDictionaryEntry(f, fieldIdOffsets[i], fieldHeapSize2, 2, n);
                int o;
                char[] chars = b.ReadString(n, out o);
                fieldNames2[i] = new string(chars, 0, o);
            }
            b.Position(treeSegmentOffset);
        }

        /// <summary>
        /// Treats both dictionaries as one 0-based range. For example, with 5 names in the first
        /// dictionary, fid 7 returns fieldNames2[2].
        /// </summary>
        internal string GetFieldName(int fid)
        {
            if (fid >= uniqueFields)
            {
                return fieldNames2[fid - uniqueFields];
            }
            return fieldNames[fid];
        }

        /// <summary>
        /// Reads 16 bytes: update flags, the forwarding count n, a skipped 4-byte value, the
        /// forwarding array size p and the extended tree size. The forwarding entries start right
        /// after, and the extended segment starts p bytes later.
        /// </summary>
        private void ReadUpdateHeader(OsonBuffer b, IExceptionFactory f)
        {
            b.CheckRemaining(16, f);
            updateFlags = b.GetUB2();
            int n = b.GetUB2();
            b.GetUB4int();
            int p = b.GetUB4int();
            extendedTreeSegmentSize = b.GetUB4int();
            int width = IsSetUpd(0x0100) ? 4 : 8;
            // Entries are two 2-byte values (width 4) when update flag 0x0100 is set, and two
            // 4-byte values (width 8) otherwise. For example, 3 entries of width 8 need p to be at
            // least 24.
            if ((long)n * width > p)
            {
                throw OracleJsonExceptions.CORRUPT.Create(f);
            }
            b.CheckRange(b.Position(), p, f);
            long offset = (long)b.Position() + p;
            b.CheckRange(offset, extendedTreeSegmentSize, f);
            // The extended bounds must be set before the loops, because ValidateForwardingAddress
            // checks each target against them.
            extendedTreeSegmentOffset = (int)offset;
            forwardingAddress = new Dictionary<int, int>();
            if (IsSetUpd(0x0100))
            {
                for (int i = 0; i < n; i++)
                {
                    int key = b.GetUB2();
                    int value = b.GetUB2();
                    ValidateForwardingAddress(f, key, value);
                    // Dictionary.Add throws on a repeated key, so a source offset that appears
                    // twice makes parsing fail.
                    forwardingAddress.Add(key, value);
                }
            }
            else
            {
                for (int i = 0; i < n; i++)
                {
                    int key = b.GetUB4int();
                    int value = b.GetUB4int();
                    ValidateForwardingAddress(f, key, value);
                    forwardingAddress.Add(key, value);
                }
            }
        }

        /// <summary>
        /// The source must lie inside the tree segment and the target inside the extended segment,
        /// each measured from its own segment start.
        /// </summary>
        private void ValidateForwardingAddress(IExceptionFactory f, int sourceRelativeOffset, int targetRelativeOffset)
        {
            CheckedTreeRelativeOffset(sourceRelativeOffset, f);
            CheckedExtendedRelativeOffset(targetRelativeOffset, f);
        }

        internal bool IsScalar()
        {
            return IsSet(0x0010);
        }

        internal bool IsTinyNodeCount()
        {
            return IsSet(0x2000);
        }

        private void Ub1(OsonBuffer s, int[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = s.GetUB1();
            }
        }

        private void Ub2(OsonBuffer s, int[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = s.GetUB2();
            }
        }

        private void Ub4int(OsonBuffer s, int[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = s.GetUB4int();
            }
        }

        /// <summary>
        /// Rejects a dictionary that cannot fit. An empty dictionary must have an empty heap.
        /// Otherwise the heap must allow the minimum entry for every field, and count × (hash width
        /// + offset width) + heap must not exceed the bytes left. For example, 10 fields with
        /// widths 1 and 2 and heap 50 need 80 remaining bytes.
        /// </summary>
        private void ValidateDictionaryBudget(OsonBuffer b, IExceptionFactory f, int fieldCount, int hashIdWidth, int offsetWidth, int heapSize, int minFieldEntrySize)
        {
            if (fieldCount == 0)
            {
                if (heapSize != 0)
                {
                    throw OracleJsonExceptions.CORRUPT.Create(f);
                }
                return;
            }
            long minHeapSize = (long)fieldCount * minFieldEntrySize;
            long minDictionarySize = (long)fieldCount * (hashIdWidth + offsetWidth) + heapSize;
            if (heapSize < minHeapSize || minDictionarySize > b.Buffer().Remaining())
            {
                throw OracleJsonExceptions.CORRUPT.Create(f);
            }
        }

        /// <summary>
        /// The offset must leave room for the length prefix. With heap 10 and 2-byte lengths,
        /// offsets 0 to 8 pass.
        /// </summary>
        private void ValidateDictionaryOffset(IExceptionFactory f, int fieldNameOffset, int heapSize, int lengthWidth)
        {
            if (fieldNameOffset < 0 || fieldNameOffset > heapSize - lengthWidth)
            {
                throw OracleJsonExceptions.CORRUPT.Create(f);
            }
        }

        private void ValidateDictionaryEntry(IExceptionFactory f, int fieldNameOffset, int heapSize, int lengthWidth, int fieldNameLength)
        {
            ValidateDictionaryOffset(f, fieldNameOffset, heapSize, lengthWidth);
            if (fieldNameLength > heapSize - fieldNameOffset - lengthWidth)
            {
                throw OracleJsonExceptions.CORRUPT.Create(f);
            }
        }

        private void ValidateTreeSegment(OsonBuffer b, IExceptionFactory f)
        {
            b.CheckRange(treeSegmentOffset, treeSegmentSize, f);
        }

        /// <summary>
        /// Accepts an absolute position only when it lies in the tree segment or the extended
        /// segment, and returns it as an int.
        /// </summary>
        internal int CheckedNodeOffset(long offset, IExceptionFactory f)
        {
            if (InSegment(offset, treeSegmentOffset, treeSegmentSize) || InSegment(offset, extendedTreeSegmentOffset, extendedTreeSegmentSize))
            {
                return (int)offset;
            }
            throw OracleJsonExceptions.CORRUPT.Create(f);
        }

        internal int CheckedTreeRelativeOffset(long relativeOffset, IExceptionFactory f)
        {
            return CheckedRelativeOffset(relativeOffset, treeSegmentOffset, treeSegmentSize, f);
        }

        /// <summary>
        /// Only the absolute result is checked, so unlike CheckedTreeRelativeOffset the result may
        /// fall in the extended segment.
        /// </summary>
        internal int CheckedNodeRelativeToTreeStart(long relativeOffset, IExceptionFactory f)
        {
            if (relativeOffset < 0)
            {
                throw OracleJsonExceptions.CORRUPT.Create(f);
            }
            return CheckedNodeOffset(treeSegmentOffset + relativeOffset, f);
        }

        internal int CheckedExtendedRelativeOffset(long relativeOffset, IExceptionFactory f)
        {
            return CheckedRelativeOffset(relativeOffset, extendedTreeSegmentOffset, extendedTreeSegmentSize, f);
        }

        /// <summary>
        /// Bounds the offset by the segment size, then makes it absolute and checks it again. For
        /// example, offset 5 into a segment at 100 of size 20 gives 105.
        /// </summary>
        private int CheckedRelativeOffset(long relativeOffset, int segmentOffset, int segmentSize, IExceptionFactory f)
        {
            if (relativeOffset < 0 || relativeOffset >= segmentSize)
            {
                throw OracleJsonExceptions.CORRUPT.Create(f);
            }
            return CheckedNodeOffset(segmentOffset + relativeOffset, f);
        }

        private bool InSegment(long offset, int segmentOffset, int segmentSize)
        {
            // A zero-size segment contains nothing, even at its own start position.
            return segmentSize > 0 && offset >= segmentOffset && offset < (long)segmentOffset + segmentSize;
        }

        internal int GetTreeSegmentOffset()
        {
            return treeSegmentOffset;
        }

        internal int GetFieldHeapSize()
        {
            return fieldHeapSize;
        }

        internal string[] GetFields()
        {
            return fieldNames;
        }

        internal int[] HashIds()
        {
            return hashIdArray;
        }

        private bool IsSet(int f)
        {
            return (flags & f) != 0;
        }

        private bool IsSet2(int f)
        {
            return (flags2 & f) != 0;
        }

        private bool IsSetUpd(int f)
        {
            return (updateFlags & f) != 0;
        }

        /// <summary>
        /// The bit 0x8000 being set means the names are not sorted.
        /// </summary>
        internal bool FieldsSorted()
        {
            return !IsSet(0x8000);
        }

        internal bool RelativeOffsets()
        {
            return IsSet(0x0001);
        }

        /// <summary>
        /// Keys whose UTF-8 length fits the small limit look only in the first dictionary, unless
        /// it is empty, in which case they fall through to the second. Longer keys, up to the big
        /// limit, look in the second dictionary, and their ids are shifted by uniqueFields. A
        /// result of -1 means not found.
        /// </summary>
        internal int GetFieldId(string key)
        {
            int enc_bytes = Utf8len(key);
            if (enc_bytes <= OsonConstants.MAX_SMALL_KEY_LENGTH && uniqueFields > 0)
            {
                return GetFieldId(key, hashIdArray, fieldNames);
            }
            if (enc_bytes <= OsonConstants.MAX_BIG_KEY_LENGTH && uniqueFields2 > 0)
            {
                int id = GetFieldId(key, hashIdArray2, fieldNames2);
                return id < 0 ? -1 : uniqueFields + id;
            }
            return -1;
        }

        /// <summary>
        /// Array.BinarySearch needs the hash array sorted by hash, and it lands on any entry with
        /// an equal hash. The loop backs up to the first such entry, then compares names across the
        /// run of collisions. A match at index i returns i + 1.
        /// </summary>
        internal int GetFieldId(string key, int[] hashIdArray, string[] fieldNames)
        {
            int hash = Ohash(key, null);
            int sIndex = Array.BinarySearch(hashIdArray, hash);
            if (sIndex < 0)
            {
                return -1;
            }
            while (sIndex > 0 && hashIdArray[sIndex - 1] == hash)
            {
                sIndex--;
            }
            do
            {
                if (fieldNames[sIndex].Equals(key))
                {
                    return sIndex + 1;
                }
                sIndex++;
            }
            while (sIndex < hashIdArray.Length && hashIdArray[sIndex] == hash);
            return -1;
        }

        /// <summary>
        /// Computes FNV-1a over the key's UTF-8 bytes, char by char. ASCII chars are used as they
        /// are, two-byte chars come from the table, and all others, including surrogate pairs, go
        /// through the encoder. If a length is given, it receives the UTF-8 byte count.
        /// </summary>
        internal static int Ohash(string key, AtomicInt length)
        {
            long hash = 2166136261L;
            int strlength = key.Length;
            int utf8bytes = strlength;
            for (int pos = 0; pos < strlength; pos++)
            {
                char c = key[pos];
                if (c <= 127)
                {
                    hash = ((hash ^ c) * 16777619L);
                }
                else if (c <= 2047)
                {
                    utf8bytes++;
                    hash = ((hash ^ (UTF8_MAPPING[c] [0] & 0xFF)) * 16777619L);
                    hash = ((hash ^ (UTF8_MAPPING[c] [1] & 0xFF)) * 16777619L);
                }
                else
                {
                    // A valid surrogate pair is encoded together, and any other surrogate is
                    // encoded on its own.
                    int count = (char.IsHighSurrogate(c) && pos + 1 < strlength && char.IsLowSurrogate(key[pos + 1])) ? 2 : 1;
                    byte[] utf8chunk = Encoding.UTF8.GetBytes(key.Substring(pos, count));
                    pos += count - 1;
                    // utf8bytes started as the char count, so each chunk adds its byte count minus
                    // the chars it consumed. For example, a pair giving 4 bytes adds 2.
                    utf8bytes += utf8chunk.Length - count;
                    hash = HashUtf8(hash, utf8chunk);
                }
            }

            // If the hash's low 16 bits are 0xABCD, a key over the small limit gives 0xCDAB and a
            // shorter key gives 0xCD.
            int labelen = utf8bytes > OsonConstants.MAX_SMALL_KEY_LENGTH ? (int)(((hash & 0xFF) << 8) | ((hash & 0xFF00) >> 8)) : (int)(hash & 0xFF);
            if (length != null)
            {
                length.Value = utf8bytes;
            }
            return labelen;
        }

        /// <summary>
        /// Hashes bytes that are already encoded. For bytes that are a string's UTF-8 encoding, it
        /// gives the same value as Ohash on that string.
        /// </summary>
        internal static int Ohash(byte[] key)
        {
            long hash = HashUtf8(2166136261L, key);
            return key.Length > OsonConstants.MAX_SMALL_KEY_LENGTH ? (int)(((hash & 0xFF) << 8) | ((hash & 0xFF00) >> 8)) : (int)(hash & 0xFF);
        }

        /// <summary>
        /// Counts chars up to 2047 directly. On the first wider char it encodes the whole string
        /// instead.
        /// </summary>
        private static int Utf8len(string key)
        {
            int utf8bytes = 0;
            for (int pos = 0; pos < key.Length; pos++)
            {
                char c = key[pos];
                if (c <= 127)
                {
                    utf8bytes++;
                }
                else if (c <= 2047)
                {
                    utf8bytes += 2;
                }
                else
                {
                    return Encoding.UTF8.GetBytes(key).Length;
                }
            }
            return utf8bytes;
        }

        private static long HashUtf8(long hash, byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++) {
                hash = ((hash ^ (bytes[i] & 0xFF)) * 16777619L);
            }
            return hash;
        }

        /// <summary>
        /// Uses the same FNV-1a loop, but takes table bytes only for chars below 256. The byte
        /// reversal puts hash bits 0 to 7 in the top byte, and the final shift brings them back
        /// down, so the result is the hash's low byte, from 0 to 255.
        /// </summary>
        internal static int Ub1hash(string key)
        {
            long hash = 2166136261L;
            for (int pos = 0; pos < key.Length; pos++)
            {
                char c = key[pos];
                if (c < 128)
                {//0-127
                    hash = ((hash ^ UTF8_MAPPING[c][0]) * 16777619L);
                }
                else if (c < 256)
                {//128 - 255
                    hash = ((hash ^ UTF8_MAPPING[c][0]) * 16777619L);
                    hash = ((hash ^ UTF8_MAPPING[c][1]) * 16777619L);
                }
                else
                {
                    int count = (char.IsHighSurrogate(c) && pos + 1 < key.Length && char.IsLowSurrogate(key[pos + 1])) ? 2 : 1;
                    byte[] utf8chunk = Encoding.UTF8.GetBytes(key.Substring(pos, count));
                    pos += count - 1;
                    for (int i = 0; i < utf8chunk.Length; i++)
                    {
                        hash = ((hash ^ utf8chunk[i]) * 16777619L);
                    }
                }
            }

            long num1 = (hash << 24) & 0xFF000000L;
            long num2 = (hash << 8) & 0x00FF0000L;
            long num3 = (hash >> 8) & 0x0000FF00L;
            long num4 = (hash >> 24) & 0x000000FFL;

            return (int)((0xFF000000L & (num1 | num2 | num3 | num4)) >> 24);
        }

        internal int NumFieldIdBytes()
        {
            return ubFieldId;
        }
    }
}
