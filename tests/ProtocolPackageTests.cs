/*
 * Checks the outer frame of the protocol. A frame is built from a user id, an operation byte and a
 * body, and SetAnalyzeMessagePackage parses one frame from the front of a buffer, sets
 * isAnalyzeSuccess and returns the bytes after it. The tests cover a clean round trip, two frames
 * in one buffer, one altered byte, an encrypted body opened with SetKey on the receiving side, and
 * the register body, including a packet too short to read.
 */
using System;
using System.Linq;
using System.Text;
using Biomedical;
using Xunit;

namespace Tests
{
    public class ProtocolPackageTests
    {
        static byte[] Frame(string pui, byte po, byte[] pd)
        {
            CaltaVioProtocolPackage p = new CaltaVioProtocolPackage { PUI = pui, PO = po, PD = pd };
            return p.getAnalyzeMessagePackage();
        }

        [Fact]
        public void BuiltFrameParsesBack()
        {
            byte[] frame = Frame("1000000000000042", 12, new byte[] { 1, 2, 3 });
            CaltaVioProtocolPackage p = new CaltaVioProtocolPackage();
            // The return value is what follows the parsed frame; a buffer holding exactly one
            // frame leaves nothing.
            byte[] rest = p.SetAnalyzeMessagePackage(frame);
            Assert.True(p.isAnalyzeSuccess);
            Assert.Equal("1000000000000042", p.PUI);
            Assert.Equal(12, p.PO);
            Assert.Equal(new byte[] { 1, 2, 3 }, p.PD);
            Assert.Empty(rest);
        }

        [Fact]
        public void TwoFramesInOneBufferComeOutInTurn()
        {
            byte[] tail = { 0x24, 0x00 };
            // Two frames and a two-byte tail too short to be a frame; each call takes one frame,
            // and the tail comes back untouched.
            byte[] buffer = Frame("1000000000000001", 1, new byte[] { 7 }).Concat(Frame("1000000000000002", 2, new byte[] { 8, 9 })).Concat(tail).ToArray();
            CaltaVioProtocolPackage p = new CaltaVioProtocolPackage();
            byte[] rest = p.SetAnalyzeMessagePackage(buffer);
            Assert.Equal("1000000000000001", p.PUI);
            rest = p.SetAnalyzeMessagePackage(rest);
            Assert.True(p.isAnalyzeSuccess);
            Assert.Equal(new byte[] { 8, 9 }, p.PD);
            Assert.Equal(tail, rest);
        }

        [Fact]
        public void ChangedByteIsRejected()
        {
            byte[] frame = Frame("1000000000000042", 12, new byte[] { 1, 2, 3 });
            // Changing any one byte inside the frame must make parsing fail.
            frame[27]++;
            CaltaVioProtocolPackage p = new CaltaVioProtocolPackage();
            p.SetAnalyzeMessagePackage(frame);
            Assert.False(p.isAnalyzeSuccess);
        }

        [Fact]
        public void EncryptedBodyComesBackWithTheKey()
        {
            byte[] key = Encoding.ASCII.GetBytes("0123456789abcdef");
            byte[] body = Encoding.UTF8.GetBytes("sensor data 123");
            CaltaVioProtocolPackage sender = new CaltaVioProtocolPackage { PO = 5 };
            sender.SetKey(key);
            // PET is set after the key; the body is a copy, so body stays the plaintext whatever
            // the sender does to PD.
            sender.PET = 1;
            sender.PD = (byte[])body.Clone();
            byte[] frame = sender.getAnalyzeMessagePackage();
            Assert.Equal(frame, sender.getAnalyzeMessagePackage()); // a resend is encrypted once, too

            CaltaVioProtocolPackage receiver = new CaltaVioProtocolPackage();
            receiver.SetAnalyzeMessagePackage(frame);
            Assert.True(receiver.isAnalyzeSuccess);
            // Parsing alone leaves the body encrypted; it matches the plaintext only after the
            // receiver's SetKey.
            Assert.NotEqual(body, receiver.PD);
            receiver.SetKey(key);
            // Once SetKey has decrypted the body, PET reads 0.
            Assert.Equal(0, receiver.PET);
            Assert.Equal(body, receiver.PD);
        }

        [Fact]
        public void RegisterBodyRoundTripAndShortPacket()
        {
            CaltaVioApplyRegisterAccount a = new CaltaVioApplyRegisterAccount { PSW = "密码123", NA = "paraburn" };
            CaltaVioApplyRegisterAccount b = new CaltaVioApplyRegisterAccount();
            Assert.True(b.SetAnalyzeMessagePackage(a.getAnalyzeMessagePackage()));
            Assert.Equal("密码123", b.PSW);
            Assert.Equal("paraburn", b.NA);

            CaltaVioApplyRegisterAccount c = new CaltaVioApplyRegisterAccount();
            // Two bytes are too few for a register body: parsing returns false and leaves its
            // reason in exmsg.
            Assert.False(c.SetAnalyzeMessagePackage(new byte[] { 5, 0x31 }));
            Assert.NotNull(c.exmsg);
        }
    }
}
