using System;
using System.IO;
using PlusOneReporter.StandIn;
using UI.Theme;

namespace PlusOneReporter.Tests
{
    /// <summary>
    /// Keeps the tests off the real page list, options and registration.
    /// </summary>
    internal static class TestEnvironment
    {
        /// <summary>
        /// A folder of its own for the run; it does not exist until something is written there.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "PlusOneReporter.Tests-" + Guid.NewGuid().ToString("N"));

        static TestEnvironment()
        {
            // LocalApplicationData follows XDG_DATA_HOME under Mono; set before any repository.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "data"));
        }

        /// <summary>
        /// Called before the first repository of a test class is made: touching the class runs
        /// its static constructor.
        /// </summary>
        public static void UseTemporaryData()
        {
        }
    }

    /// <summary>
    /// A registry key of a test-only application name, removed when disposed.
    /// </summary>
    internal sealed class TestRegistration : IDisposable
    {
        public readonly string ApplicationName;

        public TestRegistration() : this("PlusOneReporter.Tests-" + Guid.NewGuid().ToString("N"))
        {
        }

        public TestRegistration(string applicationName)
        {
            ApplicationName = applicationName;
        }

        /// <summary>
        /// The values UIManager keeps, under the application's .CORE key.
        /// </summary>
        public RegistryManager Values
        {
            get { return new RegistryManager(ApplicationName, @".CORE"); }
        }

        /// <summary>
        /// A UIManager made as MainWindow makes it, with the stand-in's addresses.
        /// </summary>
        public UIManager NewManager()
        {
            return new UIManager(new UIManager.UIManagerType
            {
                ApplicationName = ApplicationName,
                Presenter = "",
                CheckSum1 = '○',
                CheckSum2 = 'σ',
                DrawPeriod = 12,
                Version = 1d,
                RegisterCheckUrl = StandInServer.DefaultPrefix + "PlusOneCheck.txt",
                UpgradeCheckUrl = StandInServer.DefaultPrefix + "ppc09-upgradeurl.txt",
                TaglineUrl = StandInServer.DefaultPrefix + "PlusOneSyncTagline.txt"
            });
        }

        public void Dispose()
        {
            new RegistryManager(ApplicationName).DeleteSubKeyTree();
        }
    }
}
