/*
 * Builds dense and sparse vectors from arrays and from text, checks their type, size and text
 * form, converts between formats and confirms that malformed text or unsorted indices throw
 * ArgumentException.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Xunit;

namespace ManagedDataAccess.Tests
{
  public class VectorTests
  {
    [Fact]
    public void DenseVectorFromArrayAndStringRoundTrips()
    {
      // A float array gives a Vector_Float32 vector with one dimension per element.
      OracleVector v = new OracleVector(new float[] { 1.5f, -2f, 3.25f });
      Assert.Equal(OracleDbType.Vector_Float32, v.ProviderType);
      Assert.Equal(3, v.Dimensions);
      // The text form is a bracketed comma list with no spaces and no trailing zeros.
      Assert.Equal("[1.5,-2,3.25]", v.ToString());

      OracleVector parsed = new OracleVector(v.ToString());
      Assert.Equal(new float[] { 1.5f, -2f, 3.25f }, parsed.ToFloatArray());

      // Given an explicit type, the text is parsed as Vector_Int8; the Int16 and double views
      // widen the same values.
      OracleVector ints = new OracleVector("[1,-2,3]", OracleDbType.Vector_Int8);
      Assert.Equal(new short[] { 1, -2, 3 }, ints.ToInt16Array());
      Assert.Equal(new double[] { 1, -2, 3 }, ints.ToDoubleArray());
    }

    [Fact]
    public void SparseVectorFromArraysAndStringRoundTrips()
    {
      // A sparse vector is a dimension count plus ascending indices and their values; the text
      // form nests these as [dims,[indices],[values]].
      OracleSparseVector sv = new OracleSparseVector(10, new long[] { 1, 7 }, new double[] { 2.5, -4 });
      Assert.Equal("[10,[1,7],[2.5,-4]]", sv.ToString());
      Assert.Equal(-4.0, sv[7]);
      // Any index that is not listed reads as zero.
      Assert.Equal(0.0, sv[3]);

      OracleSparseVector parsed = new OracleSparseVector(sv.ToString());
      Assert.Equal(new long[] { 1, 7 }, parsed.Indices);
      Assert.Equal(new double[] { 2.5, -4 }, parsed.ToNonZeroDoubleArray());

      // Converting to dense fills the gaps with zeros.
      OracleVector dense = parsed.Convert(OracleDbType.Vector_Float64, OracleVectorType.Dense);
      Assert.Equal(new double[] { 0, 2.5, 0, 0, 0, 0, 0, -4, 0, 0 }, dense.ToDoubleArray());
    }

    [Fact]
    public void BinarySparseVectorKeepsOnlyIndices()
    {
      // With indices and no values, the vector is binary, and its indexer yields bools.
      OracleSparseVector bits = new OracleSparseVector(16, new long[] { 0, 9 });
      Assert.Equal("[16,[0,9]]", bits.ToString());
      Assert.Equal(true, bits[9]);
      Assert.Equal(false, bits[8]);
      OracleVector dense = bits.Convert(OracleDbType.Vector_Binary, OracleVectorType.Dense);
      // The bits are packed most significant first: index 0 sets 0x80 of byte 0, and index 9 is
      // bit 1 of byte 1, or 0x40; 16 dimensions make 2 bytes.
      Assert.Equal(new byte[] { 0x80, 0x40 }, dense.ToByteArray());
    }

    [Fact]
    public void DenseBinaryVectorConvertsToDenseBinary()
    {
      OracleVector bits = new OracleVector(new byte[] { 0x80, 0x40 });
      Assert.Equal(new byte[] { 0x80, 0x40 }, bits.Convert(OracleDbType.Vector_Binary, OracleVectorType.Dense).ToByteArray());
    }

    [Fact]
    public void InvalidVectorTextIsRejected()
    {
      // A non-numeric element makes the dense text invalid.
      Assert.Throws<ArgumentException>(() => new OracleVector("[1, \"x\"]"));
      // A sparse text is not a dense vector.
      Assert.Throws<ArgumentException>(() => new OracleVector("[4,[1],[2.0]]"));
      // Indices must ascend.
      Assert.Throws<ArgumentException>(() => new OracleSparseVector(5, new long[] { 3, 1 }, new float[] { 1, 2 }));
    }
  }
}
