/*
 * Checks the activation file by pointing the application-data folder at a new temporary folder on
 * Linux, so each test starts without a file and leaves nothing behind. Saving succeeds only while
 * no activation is stored, and reading gives empty values when there is no file or no key.
 */
using System;
using System.IO;
using Xunit;

namespace SyroMex.Tests
{
    // The activation saved by the Register dialog, and read at start
    public class RegistrationFileTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test keeps runs apart; its parent folder is what Dispose deletes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "config");
        /// <summary>
        /// Null when unset; setting null back in Dispose removes the variable again.
        /// </summary>
        private readonly string appData = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public RegistrationFileTests()
        {
            // The application-data folder, on Linux; the program's folder lands beside it, as "config\SyroMex"
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Directory.Delete(Path.GetDirectoryName(folder), true);
        }

        [LinuxFact]
        public void SaveWritesOnceAndKeepsTheExistingRegistration()
        {
            Assert.True(RegistrationFile.SaveRegistration("someone@example.com", "22222-22222-22222-22222-22222"));
            // The second save reports false and must leave the first email and key in place.
            Assert.False(RegistrationFile.SaveRegistration("other@example.com", "33333-33333-33333-33333-33333"));

            RegInfo read = RegistrationFile.ReadRegistration();
            Assert.Equal("someone@example.com", read.EmailAddress);
            Assert.Equal("22222-22222-22222-22222-22222", read.RegistrationKey);
        }

        [LinuxFact]
        public void ReadGivesEmptyValuesWithoutAFileOrWithoutAKey()
        {
            RegInfo none = RegistrationFile.ReadRegistration();
            Assert.Equal("", none.EmailAddress);
            Assert.Equal("", none.RegistrationKey);

            // An email alone, without a key, counts as no registration: both values come back
            // empty.
            File.WriteAllText(RegistrationFile.GetRegistrationFileName(), "someone@example.com");
            RegInfo noKey = RegistrationFile.ReadRegistration();
            Assert.Equal("", noKey.EmailAddress);
            Assert.Equal("", noKey.RegistrationKey);
        }
    }

    // Only Linux takes the application-data folder from the environment: elsewhere the tests would touch the real registration
    public sealed class LinuxFactAttribute : FactAttribute
    {
        public LinuxFactAttribute()
        {
            // On other systems xUnit reports the test as skipped instead of running it.
            if (!OperatingSystem.IsLinux())
                Skip = "The application-data folder is redirected on Linux only";
        }
    }
}
