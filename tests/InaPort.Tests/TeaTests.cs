/*
 * Checks that TinyEA round-trips text: bytes encoded into uint words with a 16-byte key decode
 * back to the plain text, compared over the original length only, since decode may return more
 * bytes.
 */
using System.Text;
using com.peltatec.utils.tea;
using Xunit;

namespace InaPort.Tests
{
    public class TeaTests
    {
        [Fact]
        public void EncodeThenDecodeGivesThePlainText()
        {
            var tea = new TinyEA(Encoding.ASCII.GetBytes("0123456789abcdef"));
            byte[] plain = Encoding.ASCII.GetBytes("secret password");
            uint[] enc = tea.encode(plain, plain.Length);
            byte[] dec = tea.decode(enc);
            Assert.Equal("secret password", Encoding.ASCII.GetString(dec, 0, plain.Length));
        }
    }
}
