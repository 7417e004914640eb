/*
 * Checks password grading, keyed encryption, the connection settings file and the licence check
 * without a database. ConnectionDbInfo and UpdateModule hold their results in static members,
 * which carry over between calls.
 */
using ImsPosLibrary.Helpers;
using ImsPosLibraryCore.Helper;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace POS.Tests
{
    public class LoginTests
    {
        [Theory]
        [InlineData("Ab1!", "Weak")]
        [InlineData("abcdefgh1", "Weak")]
        [InlineData("Abcdefgh1", "Medium")]
        [InlineData("Abcdef1!x", "Medium")]
        [InlineData("Abcdefgh123!", "Strong")]
        public void PasswordStrength(string password, string expected)
        {
            // Length alone does not decide: "Ab1!" has all four kinds yet is Weak, nine characters
            // reach Medium with or without a symbol, twelve with all four reach Strong.
            Assert.Equal(expected, PasswordValidator.CheckPasswordStrength(password));
        }

        [Fact]
        public void EncryptIsRepeatableAndKeyed()
        {
            var once = GlobalClass.Encrypt("secret", GlobalClass.PasswordKey);
            Assert.Equal(once, GlobalClass.Encrypt("secret", GlobalClass.PasswordKey));
            Assert.NotEqual(once, GlobalClass.Encrypt("secret", "other key"));
            Assert.NotEqual(once, GlobalClass.Encrypt("Secret", GlobalClass.PasswordKey));
            // Output is the same for the same text and key, changes with key or letter case, and
            // HexEncrypt matches Encrypt under PasswordKey.
            Assert.Equal(once, GlobalClass.HexEncrypt("secret"));
        }

        [Fact]
        public void ConnectionSettingsFile()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "[{\"COMPANYNAME\":\"Shop\",\"SERVER\":\"localhost\",\"DATABASE\":\"IMS\",\"DIVISION\":\"MMX\"}]");
                var list = ConnectionDbInfo.ReadConnectionList(file);
                Assert.Equal("Shop", Assert.Single(list).COMPANYNAME);

                ConnectionDbInfo.SetConnectionString(list[0]);
                Assert.Equal("MMX", ConnectionDbInfo.DIVISION);
                Assert.Contains("Initial Catalog=IMS", ConnectionDbInfo.ConnectionString);
                Assert.Contains("Integrated Security=True", ConnectionDbInfo.SaConnectionString);

                File.WriteAllText(file, "");
                // An empty file, like the missing one after the delete, reads as an empty list.
                Assert.Empty(ConnectionDbInfo.ReadConnectionList(file));
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Empty(ConnectionDbInfo.ReadConnectionList(file));
        }

        [Fact]
        public async Task LicenceRefusedWithoutALicence()
        {
            // CheckAppVersion marks the licence expired first; GetLicense leaves it so, with no
            // warning and a refusal message.
            UpdateModule.CheckAppVersion("POS", true);
            Assert.True(UpdateModule.LicenseExpired);
            await UpdateModule.GetLicense();
            Assert.True(UpdateModule.LicenseExpired);
            Assert.Equal(0, UpdateModule.LicenseWarning);
            Assert.Contains("refused", UpdateModule.LicenseMessage);
        }
    }
}
