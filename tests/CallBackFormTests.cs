/*
 * Checks that CallBackForm writes 16- and 32-bit numbers high byte first and reads them back the
 * same way.
 */
using Biomedical;
using Xunit;

namespace Tests
{
    public class CallBackFormTests
    {
        [Fact]
        public void NumbersAreWrittenHighByteFirst()
        {
            Assert.Equal(new byte[] { 0x12, 0x34 }, CallBackForm.intToBytes2((ushort)0x1234));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, CallBackForm.intToBytes2(0x12345678u));
            Assert.Equal(0x1234, CallBackForm.byteToUInt16(new byte[] { 0x12, 0x34 }));
            Assert.Equal(0x12345678u, CallBackForm.byteToUInt32(new byte[] { 0x12, 0x34, 0x56, 0x78 }));
        }
    }
}
