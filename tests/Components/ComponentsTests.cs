using Xunit;

namespace Suite.Tests.Components
{
    // 002's abCrypt as 002 calls it, on the converter (stubs/MibelixConvert6).
    [Collection("MIBELIX_SETTINGS")]
    public class ComponentsTests
    {
        // Key string: the password "geheim" and blanks in every third place from the third on, the key in the others.
        const string LoginKey = "ABgCDeEFhGHeIJiKLmMN OP QR ST UV WX YZ ab cd ef gh ijklm";

        [Fact]
        public void AbCryptRoundTrip()
        {
            abCrypt.ExtractAndSetKey(LoginKey);
            string s = abCrypt.Crypt("Müller");
            Assert.NotEqual("Müller", s);
            Assert.Equal("Müller", abCrypt.DeCrypt(s));
            Assert.Equal("", abCrypt.DeCrypt(""));
        }
    }
}
