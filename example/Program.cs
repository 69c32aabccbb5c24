using System;
using Siemens.VirtualPlatform.LicenseUtilities;

namespace Example
{
    // Plays a caller of the library: saves the first argument, if any, then reads the value back.
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                string error;
                if (LicenseRegistryAccess.SaveLicensePathsToRegistry(args[0], out error))
                {
                    Console.WriteLine("Saved: " + args[0]);
                }
                else
                {
                    Console.WriteLine(error);
                }
            }

            Console.WriteLine("Read: " + LicenseRegistryAccess.ReadLicensePathsFromRegistry());
        }
    }
}
