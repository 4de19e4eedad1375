/*
 * Builds a minimal binary time zone file byte by byte and checks that TimeZoneFileParser turns it
 * into zone names and transitions with UTC, local and daylight values; a file of zeros must be
 * refused. Separately checks that ChunkedArray grows from a tiny capacity, keeps sparse values,
 * hands out spans addressed relative to their start index and rejects negative indexes.
 */
using System;
using System.IO;
using OracleInternal.Common;
using Xunit;

namespace ManagedDataAccess.Tests
{
  public class TimeZoneAndChunkedArrayTests
  {
    /// <summary>
    /// The header holds one 16-byte entry for each of these 8192 ids.
    /// </summary>
    const int NumIds = 8192;

    /// <summary>
    /// Each transition record is 20 bytes: 2 + 1 + 1 + 1 + 1 + 1 + 4 + 1 + 1 + 1 + 2 + 4. Only the
    /// date and hour vary.
    /// </summary>
    static void WriteTransition(BinaryWriter w, short year, byte month, byte day, byte hour)
    {
      w.Write(year); w.Write(month); w.Write(day); w.Write(hour); w.Write((byte)0); w.Write((byte)0);
      w.Write(0u); w.Write((sbyte)0); w.Write((sbyte)0); w.Write((byte)0); w.Write((ushort)0);
      w.Write(0);
    }

    /// <summary>
    /// A file with one zone (id 5, "Europe/Test") and two transitions: +1h from the end of
    /// 2020-12-31 (hour 24) and +2h daylight time from 2021-03-28 01:00 UTC.
    /// </summary>
    static string MakeZoneFile()
    {
      // The 44 bytes are the fixed fields written on the next two lines (the magic value, sizes,
      // counts and offsets), followed by the id table and 16 trailing zero bytes.
      const int headerSize = 44 + NumIds * 16 + 16;
      // Worked through: transOff = 44 + 131072 + 16 = 131132, tagOff = 131172 (two 20-byte
      // transitions), tagMapOff = 131188 (two 8-byte tags), dstOff = 131192 (two shorts), nidOff =
      // 131194 (two flag bytes), nameOff = 131202 (an 8-byte name record).
      int transOff = headerSize, tagOff = transOff + 2 * 20, tagMapOff = tagOff + 2 * 8, dstOff = tagMapOff + 2 * 2;
      int nidOff = dstOff + 2, nameOff = nidOff + 8;
      string path = Path.GetTempFileName();
      using (BinaryWriter w = new BinaryWriter(File.Create(path)))
      {
        // The 21 written here is the version the parser is later given and that LatestTZVersion
        // must report.
        w.Write(0x4F72545A); w.Write(nameOff + 16); w.Write((short)3); w.Write((short)21); w.Write((short)2);
        w.Write((short)1); w.Write(2); w.Write(2); w.Write(nidOff); w.Write(transOff); w.Write(tagOff); w.Write(tagMapOff); w.Write(dstOff);
        for (int i = 0; i < NumIds; i++)
        {
          // Only id 5 has a nonzero first field (2, matching its two transitions); every entry
          // ends with its own index.
          w.Write(i == 5 ? 2 : 0); w.Write(0); w.Write(0); w.Write(i);
        }
        w.Write(0); w.Write(0); w.Write(0); w.Write(0);
        // Hour 24 of 31 December is read as midnight on 1 January 2021 UTC.
        WriteTransition(w, 2020, 12, 31, 24);
        WriteTransition(w, 2021, 3, 28, 1);
        // There are two tag records, each an offset in seconds plus a uint: 3600 and 7200, which
        // differ by the one-hour daylight duration asserted below.
        w.Write(3600); w.Write(1u); w.Write(7200); w.Write(2u);
        w.Write((short)0); w.Write((short)1);
        // The flag of the second transition is 1, so that transition is daylight time.
        w.Write((byte)0); w.Write((byte)1);
        // The name record links the name at nameOff to zone id 5.
        w.Write(nameOff); w.Write(5);
        w.Write(System.Text.Encoding.UTF8.GetBytes("Europe/Test\0"));
      }
      return path;
    }

    [Fact]
    public void TimeZoneFileIsReadIntoZonesAndTransitions()
    {
      OracleTimeZone tz = new TimeZoneFileParser().ReadBinaryFile(MakeZoneFile(), 21);
      Assert.Equal(21, tz.LatestTZVersion);
      Assert.Equal("Europe/Test", tz.ZoneIdMap[5]);

      Transitions[] t = ((ZoneValue)tz.ZoneIdtoOffsetMap[5]).m_transitions;
      Assert.Equal(2, t.Length);
      // Hour 24 is normalized to the next day; adding the one-hour offset gives local 01:00.
      Assert.Equal(new DateTime(2021, 1, 1, 0, 0, 0), t[0].m_dateTimeInUtc);
      Assert.Equal(TimeSpan.FromHours(1), t[0].m_hourOffset);
      Assert.Equal(new DateTime(2021, 1, 1, 1, 0, 0), t[0].m_dateTimeInLocal);
      Assert.Equal(1, t[1].m_dst);
      Assert.Equal(TimeSpan.FromHours(1), t[1].m_dstDuration);
      Assert.Equal(new DateTime(2021, 3, 28, 2, 0, 0), t[1].m_dateTimeInLocal);
    }

    [Fact]
    public void TimeZoneFileWithWrongMagicIsRefused()
    {
      string path = Path.GetTempFileName();
      // Sixty-four zero bytes do not start with the expected magic value, so parsing must throw.
      File.WriteAllBytes(path, new byte[64]);
      Assert.ThrowsAny<Exception>(() => new TimeZoneFileParser().ReadBinaryFile(path, 1));
    }

    [Fact]
    public void ChunkedArrayGrowsAndKeepsValues()
    {
      // A starting capacity of 1 forces many growth steps on the way to index 99995.
      ChunkedArray<int> array = new ChunkedArray<int>(1);
      for (int i = 0; i < 100000; i += 7)
        array[i] = i;
      for (int i = 0; i < 100000; i += 7)
        Assert.Equal(i, array[i]);
      // An index that was never written reads back as default(int).
      Assert.Equal(0, array[99999]);
      Assert.True(array.Capacity >= 100000);

      // The span comes with its own start index; a position inside it is the index minus start,
      // and here the span is taken to reach 70001 too.
      Span<int> span = array.GetSpanForWrite(70000, out long start);
      span[(int)(70001 - start)] = -1;
      Assert.Equal(-1, array.Get(70001));
      Assert.Equal(-1, array.GetSpanForRead(70001, out long readStart)[(int)(70001 - readStart)]);
      // A negative index throws instead of growing the array.
      Assert.Throws<IndexOutOfRangeException>(() => array[-1] = 1);
    }
  }
}
