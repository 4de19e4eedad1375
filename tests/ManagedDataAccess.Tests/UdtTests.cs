using Oracle.ManagedDataAccess.Client;
using OracleInternal.UDT.Common;
using OracleInternal.UDT.Types;
using Xunit;

namespace ManagedDataAccess.Tests
{
  public class UdtTests
  {
    [Fact]
    public void TypeDescriptorReaderReadsBigEndianFieldsInsideTheDescriptor()
    {
      // Two bytes of another descriptor, then this one: marker 0x2C, UB2 0x0102, long 0xFFFFFFFF.
      byte[] tds = { 9, 9, 0x2C, 0x01, 0x02, 0xFF, 0xFF, 0xFF, 0xFF };
      UDTTDSReader reader = new UDTTDSReader(tds, 2);
      reader.CheckNextByte(0x2C);
      Assert.Equal(258, reader.ReadUB2());
      Assert.Equal(4294967295L, reader.ReadLong());
      Assert.Equal(7, reader.RelativeOffset);

      // Reading past the end and a wrong marker are both invalid descriptors.
      Assert.Throws<OracleException>(() => reader.ReadByte());
      reader.SkipTo(0);
      Assert.Throws<OracleException>(() => reader.CheckNextByte(0x2D));
      Assert.Equal(1, reader.RelativeOffset);
      Assert.Throws<OracleException>(() => reader.SkipTo(8));
    }

    [Fact]
    public void NestedDescriptorThatRefersBackIsRefused()
    {
      UDTTDSReader outer = new UDTTDSReader(new byte[16], 0);
      outer.EnterTypeDescriptor(4);
      // A second reader sharing the context sees the open descriptor.
      UDTTDSReader inner = new UDTTDSReader(outer.TDS, 4, outer.ParseContext);
      Assert.Throws<OracleException>(() => inner.EnterTypeDescriptor(4));
      outer.ExitTypeDescriptor(4);
      inner.EnterTypeDescriptor(4);
    }

    [Fact]
    public void LegacyNumericConversionKeepsFifteenDigits()
    {
      Assert.Equal(0.333333333333333m, UDTLegacyNumericConversion.ToDecimal(1.0 / 3));
      Assert.Equal(0.1m, UDTLegacyNumericConversion.ToDecimal(0.1));
      Assert.Equal(1.5m, UDTLegacyNumericConversion.ToDecimal(1.5f));
      Assert.Equal(0.1, UDTLegacyNumericConversion.ToDouble(0.1m));
      Assert.Equal(-2.25f, UDTLegacyNumericConversion.ToSingle(-2.25m));
    }
  }
}
