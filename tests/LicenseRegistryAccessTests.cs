/*
 * Checks that license paths saved through the registry helper read back unchanged, that reading
 * gives an empty string when the Licensing key or its value is absent, and that saving null fails
 * with an error message. xUnit builds a new instance for each test, so the constructor clears
 * Licensing before every test.
 */
using Microsoft.Win32;
using Siemens.VirtualPlatform.LicenseUtilities;
using Xunit;

namespace Tests
{
    // Runs against the real HKLM (under Mono, /etc/mono/registry), so it needs root.
    public class LicenseRegistryAccessTests
    {
        private const string BusinessUnitPath = @"Software\Siemens\MotionControl";

        public LicenseRegistryAccessTests()
        {
            using (RegistryKey businessUnit = Registry.LocalMachine.OpenSubKey(BusinessUnitPath, true))
            {
                // The false argument makes a missing Licensing subtree no error, and ?. skips
                // deletion when the parent key itself is absent.
                businessUnit?.DeleteSubKeyTree("Licensing", false);
            }
        }

        [Fact]
        public void SavedPathsAreReadBack()
        {
            string error;
            Assert.True(LicenseRegistryAccess.SaveLicensePathsToRegistry(@"C:\Licenses\a.lic;C:\Licenses\b.lic", out error));
            Assert.Equal(string.Empty, error);
            Assert.Equal(@"C:\Licenses\a.lic;C:\Licenses\b.lic", LicenseRegistryAccess.ReadLicensePathsFromRegistry());
        }

        [Fact]
        public void ReadIsEmptyWhenKeyOrValueIsMissing()
        {
            Assert.Equal(string.Empty, LicenseRegistryAccess.ReadLicensePathsFromRegistry());
            // Creating the key without a value moves the second check from the missing-key case to
            // the missing-value case.
            Registry.LocalMachine.CreateSubKey(BusinessUnitPath + @"\Licensing").Dispose();
            Assert.Equal(string.Empty, LicenseRegistryAccess.ReadLicensePathsFromRegistry());
        }

        [Fact]
        public void SaveOfNullFailsWithError()
        {
            string error;
            Assert.False(LicenseRegistryAccess.SaveLicensePathsToRegistry(null, out error));
            // Only the message prefix is checked.
            Assert.StartsWith("Failed to save the license(s) into the registry!", error);
        }
    }
}
