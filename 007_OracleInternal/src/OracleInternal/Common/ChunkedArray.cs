/*
 * Stores a growable, long-indexed sequence of T across separately allocated chunks, so that no
 * single array holds every element. The first 20 chunks double from 32 elements up to 2^24, and
 * each later chunk stays at 2^24. The chunk for an index is found by arithmetic alone, without a
 * search. Reads and writes first try one cached chunk and otherwise take a slow path that locates
 * the chunk and re-caches it, so reads also change shared state. Writes allocate every chunk up to
 * their target, while reads of unallocated positions return default without allocating.
 */
using System;
using System.Runtime.CompilerServices;

namespace OracleInternal.Common
{
  sealed class ChunkedArray<T>
  {
    /// <summary>
    /// Chunk 0 is allocated and cached at once, so the fast paths never meet a null cached array.
    /// At least one slot is kept so that this allocation has room.
    /// </summary>
    internal ChunkedArray(int initialChunkSlotCapacity = 8)
    {
      _chunks = new T[Math.Max(initialChunkSlotCapacity, 1)][];

      EnsureChunkAllocated(0);
      _chunkCount = 1;
      CacheChunk(0);
    }

    /// <summary>
    /// With only chunk 0 this is 0 + 32 = 32. Chunks 0 through _chunkCount - 1 are always
    /// allocated.
    /// </summary>
    internal long Capacity => GetChunkStart(_chunkCount - 1) + GetChunkSize(_chunkCount - 1);

    internal T this[long index]
    {
      get => Get(index);
      set => Set(index, value);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetChunkIndex(long index)
    {
      if (index < CapRegionStart)
      {
        // Chunk k starts at 32*(2^k - 1), so k is floor(log2(index/32 + 1)). For example, index
        // 100 gives 3 + 1 = 4 and log2 2, which is chunk 2, covering 96..223.
        return Log2(((uint)(index >> BaseSizeLog2) + 1u));
      }

      var capIndex = index - CapRegionStart;
      // Past the growing region all chunks are 2^24 long, so the offset shifted right by 24 counts
      // whole chunks.
      return GrowingChunkCount + (int)(capIndex >> MaxChunkSizeLog2);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static long GetChunkStart(int chunkIndex)
    {
      if (chunkIndex < GrowingChunkCount)
      {
        return BaseSize * ((1L << chunkIndex) - 1L);
      }

      return CapRegionStart + ((long)(chunkIndex - GrowingChunkCount) * MaxChunkSize);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int GetChunkSize(int chunkIndex)
    {
      if (chunkIndex >= GrowingChunkCount)
      {
        return MaxChunkSize;
      }

      return BaseSize << chunkIndex;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static int Log2(uint value)
    {
      // Smearing sets every bit below the highest set bit, so the multiply-and-shift that follows
      // picks the table entry for that bit's position. The input here is always at least 1.
      value |= value >> 1;
      value |= value >> 2;
      value |= value >> 4;
      value |= value >> 8;
      value |= value >> 16;
      return DeBruijnLog2[unchecked(value * 0x7C4ACDD) >> 27];
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal T Get(long index)
    {
      var offset = index - _cachedChunkStart;
      // One unsigned comparison rejects indexes both before the cached chunk, whose negative
      // offset wraps to a huge value, and past its end.
      if ((ulong)offset < (uint)_cachedChunkArray.Length)
      {
        return _cachedChunkArray[offset];
      }

      return GetSlow(index);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private T GetSlow(long index)
    {
      if (index < 0)
      {
        throw new IndexOutOfRangeException(nameof(index));
      }

      var chunkIndex = GetChunkIndex(index);
      if (chunkIndex >= _chunkCount)
      {
        // Positions in chunks never written read as default, and the array does not grow.
        return default!;
      }

      CacheChunk(chunkIndex);
      return _cachedChunkArray[index - _cachedChunkStart];
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal void Set(long index, T value)
    {
      var offset = index - _cachedChunkStart;
      if ((ulong)offset < (uint)_cachedChunkArray.Length)
      {
        _cachedChunkArray[offset] = value;
        return;
      }

      SetSlow(index, value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetSlow(long index, T value)
    {
      if (index < 0)
      {
        throw new IndexOutOfRangeException(nameof(index));
      }

      var chunkIndex = GetChunkIndex(index);
      EnsureChunksUpTo(chunkIndex);

      CacheChunk(chunkIndex);
      _cachedChunkArray[index - _cachedChunkStart] = value;
    }

    /// <summary>
    /// Returns the whole chunk that holds index. The caller writes at index - chunkStartIndex,
    /// stops at the span's end and calls again for the next chunk.
    /// </summary>
    internal Span<T> GetSpanForWrite(long index, out long chunkStartIndex)
    {
      if (index < 0)
      {
        throw new IndexOutOfRangeException(nameof(index));
      }

      var chunkIndex = GetChunkIndex(index);
      EnsureChunksUpTo(chunkIndex);

      CacheChunk(chunkIndex);
      chunkStartIndex = _cachedChunkStart;
      return _cachedChunkArray;
    }

    internal ReadOnlySpan<T> GetSpanForRead(long index, out long chunkStartIndex)
    {
      if (index < 0)
      {
        throw new IndexOutOfRangeException(nameof(index));
      }

      var chunkIndex = GetChunkIndex(index);
      if (chunkIndex >= _chunkCount)
      {
        chunkStartIndex = GetChunkStart(chunkIndex);
        // An unallocated chunk yields an empty span, still reporting the start that chunk would
        // have.
        return [];
      }

      CacheChunk(chunkIndex);
      chunkStartIndex = _cachedChunkStart;
      return _cachedChunkArray;
    }

    private void EnsureChunksUpTo(int chunkIndex)
    {
      if (chunkIndex >= _chunks.Length)
      {
        // Example: 8 slots and chunk 20 give Max(16, 21) = 21 slots.
        var desiredLength = Math.Max(_chunks.Length * 2, chunkIndex + 1);
        Array.Resize(ref _chunks, desiredLength);
      }

      // Filling every gap keeps each chunk below _chunkCount non-null, and GetSlow and
      // GetSpanForRead rely on that.
      for (var i = _chunkCount; i <= chunkIndex; i++)
      {
        EnsureChunkAllocated(i);
      }

      if (chunkIndex >= _chunkCount)
      {
        _chunkCount = chunkIndex + 1;
      }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void EnsureChunkAllocated(int chunkIndex)
    {
      if (_chunks[chunkIndex] == null)
      {
        _chunks[chunkIndex] = new T[GetChunkSize(chunkIndex)];
      }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void CacheChunk(int chunkIndex)
    {
      _cachedChunkStart = GetChunkStart(chunkIndex);
      _cachedChunkArray = _chunks[chunkIndex];
    }

    private const int BaseSize = 1 << BaseSizeLog2;
    private const int BaseSizeLog2 = 5;

    private const int MaxChunkSizeLog2 = 24;
    private const int MaxChunkSize = 1 << MaxChunkSizeLog2;

    private const int GrowingChunkCount = 20; // This is the place where capend and capstart are the same.
    /// <summary>
    /// 32 * (2^20 - 1) = 33,554,400 is the first index of chunk 20. Chunk 19 is already 32 &lt;&lt;
    /// 19 = 2^24 long, so chunk sizes continue without a jump.
    /// </summary>
    private static readonly long CapRegionStart = BaseSize * ((1L << GrowingChunkCount) - 1L);

    private T[][] _chunks;
    private int _chunkCount;

    private long _cachedChunkStart;
    private T[] _cachedChunkArray;

    private static readonly int[] DeBruijnLog2 = new int[32]
{
        0, 9, 1, 10, 13, 21, 2, 29, 11, 14, 16, 18, 22, 25, 3, 30,
        8, 12, 20, 28, 15, 17, 24, 7, 19, 27, 23, 6, 26, 5, 4, 31
};
  }
}
