using System;
using Microsoft.Win32;

namespace Siemens.VirtualPlatform.LicenseUtilities
{
    /// <summary>
    /// Both methods use the same Software\Siemens\MotionControl\Licensing path under HKLM, so a
    /// value saved here is the one read back.
    /// </summary>
    public class LicenseRegistryAccess
    {
        // Constants to decribe the registry keys we want to access
        private const string KEY_SOFTWARE = @"Software";
        /// <summary>
        /// Changing any of these names moves the value, and paths saved under the old names will no
        /// longer be read.
        /// </summary>
        private const string KEY_BUSINESS_UNIT = @"MotionControl";
        private const string KEY_COMPANY_NAME = @"Siemens";
        private const string KEY_LICENSING = @"Licensing";
        private const string KEY_LICENSE_PATHS_REGISTRY_NAME = @"LicensePaths";

        /// <summary>
        /// Used only to build the read path; saving walks the same keys one level at a time
        /// instead.
        /// </summary>
        private const string BACKSLASH = @"\";

        /// <summary>
        /// Read the LICENSEPATHS name value inside the Software\Siemens\MotionControl\Licensing
        /// registry key in the HKLM branch of the registry
        /// </summary>
        /// <returns>The license paths read from the registry entry</returns>
        public static string ReadLicensePathsFromRegistry()
        {
            // Prepare the path to read
            string keyPath = KEY_SOFTWARE + BACKSLASH + 
                             KEY_COMPANY_NAME + BACKSLASH + 
                             KEY_BUSINESS_UNIT + BACKSLASH + 
                             KEY_LICENSING;
            
            // A missing LicensePaths value makes GetValue return null, so ToString throws and the
            // catch turns it into an empty string, the same result as a missing key or denied
            // access.
            try
            {
                // Open the Licensing key in the registry
                using (RegistryKey licensingKey = Registry.LocalMachine.OpenSubKey(keyPath))
                {
                    // If it opened ok
                    if (licensingKey != null)
                    {
                        // The key is open, get the license paths from the registry and return to the caller
                        return licensingKey.GetValue(KEY_LICENSE_PATHS_REGISTRY_NAME).ToString();
                    }
                }

                // Reached only when the Licensing key does not exist; callers cannot tell this
                // apart from a read failure.
                return string.Empty;
            }
            catch (Exception)
            {
                // Something bad happened, just return an empty string
                return string.Empty;
            }
        }


        /// <summary>
        /// Save the license paths in a string variable into the LICENSEPATHS name value inside the 
        /// Software\Siemens\MotionControl\Licensing registry key in the HKLM branch of the registry,
        /// Please note that your process needs admin rights for this to work
        /// </summary>
        /// <param name="licenseString">String containing all the license paths</param>
        /// <param name="error">Error received from the system call if any</param>
        /// <returns>true if saved, false if not</returns>
        public static bool SaveLicensePathsToRegistry(string licenseString, out string error)
        {
            // Empty string to begin with
            error = string.Empty;

            // Any failure, including missing admin rights on HKLM or a null key from OpenSubKey,
            // ends in the catch below, so the method never throws to the caller.
            try
            {
                // Open the registry key
                using (RegistryKey openKey = Registry.LocalMachine.OpenSubKey(KEY_SOFTWARE, true))
                {
                    // Create the company name key if required
                    openKey.CreateSubKey(KEY_COMPANY_NAME);
                    // Now open the key just created uptill now
                    using (RegistryKey siemensKey = openKey.OpenSubKey(KEY_COMPANY_NAME, true))
                    {
                        // Company key opened, now create the Business unit key if required
                        siemensKey.CreateSubKey(KEY_BUSINESS_UNIT);
                        // Open the newly created Business unit key
                        using (RegistryKey businessUnitKey = siemensKey.OpenSubKey(KEY_BUSINESS_UNIT, true))
                        {
                            // Create the Licensing key if required
                            businessUnitKey.CreateSubKey(KEY_LICENSING);
                            // Now open this key up
                            using (RegistryKey licensingKey = businessUnitKey.OpenSubKey(KEY_LICENSING, true))
                            {
                                // licensing key now opened, write the license paths to it as a string
                                licensingKey.SetValue(KEY_LICENSE_PATHS_REGISTRY_NAME, licenseString);
                            }
                        }
                    }

                    // Reached only after SetValue succeeded on every level of the key chain.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Something bad happened, write back to the caller
                error = "Failed to save the license(s) into the registry! The error message was: " + ex.Message;
                // Keys created before the failure are left in place, so a later save simply reuses
                // them.
                return false;
            }
        }
    }
}
