using System.IO;
using PlusOneReporter.Managers.GooglePlus;
using PlusOneReporter.StandIn;
using UI.Theme;
using Xunit;

namespace PlusOneReporter.Tests
{
    /// <summary>
    /// The count service and the update server, through the stand-in started for each test.
    /// </summary>
    public class StandInTests : System.IDisposable
    {
        private readonly StandInServer _standIn = new StandInServer(StandInServer.DefaultPrefix);

        public void Dispose()
        {
            _standIn.Dispose();
        }

        [Fact]
        public void CountsComeFromTheServiceAndAreEmptyWithoutIt()
        {
            Assert.Equal("12", GooglePlusManager.GetPlusOneCount("http://a.example/x"));
            Assert.Equal("345", GooglePlusManager.GetPlusOneCount("http://b.example/y"));
            Assert.Equal("0", GooglePlusManager.GetPlusOneCount("http://unlisted.example/z"));
            Assert.Equal("67", GooglePlusManager.GetPlusOneCount("http://c.example/p?a=1&b=2#top"));

            _standIn.Dispose();

            Assert.Equal(string.Empty, GooglePlusManager.GetPlusOneCount("http://a.example/x"));
        }

        [Fact]
        public void WellFormedKeyIsRefusedByTheLicenceCheck()
        {
            using (var registration = new TestRegistration())
            {
                UIManager manager = registration.NewManager();
                string message;

                Assert.False(manager.SetWindowTitle("abcd 1234", out message));
                Assert.Contains(StandInServer.RefusalReason, message);
                Assert.Null(registration.Values.Read(@".THEME"));
                Assert.False(manager.Redrawable);
            }
        }

        [Fact]
        public void TaglineIsReadFromTheUpdateServer()
        {
            // The tagline file is headed with the program's name, spaces removed; this name keeps
            // it under a registry key of its own.
            using (var registration = new TestRegistration("신고대타+1수집"))
            {
                string[] lines = File.ReadAllLines(Path.Combine(StandInServer.DataFolder, "PlusOneSyncTagline.txt"));

                UIManager.TagLineType tagline = registration.NewManager().GetTaglineText();

                Assert.Equal(lines[1], tagline.Text);
                Assert.Equal(lines[2], tagline.Url);
                Assert.False(tagline.KeyDisabled);
            }
        }
    }
}
