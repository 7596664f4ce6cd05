using System;
using UI.Theme;
using Xunit;

namespace PlusOneReporter.Tests
{
    /// <summary>
    /// The registry cipher, the trial and the key format, through UIManager as MainWindow makes it.
    /// </summary>
    public class UIThemeTests
    {
        [Fact]
        public void ReservedHolderGivesTheTextBackWithItsKeyOnly()
        {
            string encrypted = ReservedHolder.Encrypt("REG 2026", "");

            Assert.Equal("REG 2026", ReservedHolder.Decrypt(encrypted, ""));
            Assert.NotEqual("REG 2026", ReservedHolder.Decrypt(encrypted, "other key"));
            Assert.Null(ReservedHolder.Decrypt("not cipher text", ""));
            Assert.Null(ReservedHolder.Decrypt(null, ""));
        }

        [Fact]
        public void FirstRunStartsTheTrialQuietly()
        {
            using (var registration = new TestRegistration())
            {
                UIManager manager = registration.NewManager();

                Assert.False(manager.Redrawable);
                Assert.False(manager.TreeOver);
                Assert.Equal(string.Empty, manager.CheckDateMessage);
                Assert.Equal(DateTime.Now.ToShortDateString(), ReservedHolder.Decrypt(registration.Values.Read(@"REG-CHECKED"), ""));
            }
        }

        [Theory]
        [InlineData(6, "您已試用時間在6天以上。")]
        [InlineData(12, "該軟件試用時間為12天之後")]
        public void TrialDaysGiveTheirNotice(int daysAgo, string notice)
        {
            using (var registration = new TestRegistration())
            {
                registration.Values.Write(@"REG-CHECKED", ReservedHolder.Encrypt(DateTime.Now.AddDays(-daysAgo).ToShortDateString(), ""));

                UIManager manager = registration.NewManager();

                Assert.StartsWith(notice, manager.CheckDateMessage);
                Assert.False(manager.TreeOver);
            }
        }

        [Theory]
        [InlineData(13, "DEMO")]
        [InlineData(0, "LEFTOVER")]
        public void TrialEndsPastItsPeriodOrOnAnotherAuthValue(int daysAgo, string authValue)
        {
            using (var registration = new TestRegistration())
            {
                registration.Values.Write(@"REG-CHECKED", ReservedHolder.Encrypt(DateTime.Now.AddDays(-daysAgo).ToShortDateString(), ""));
                registration.Values.Write(@"REG-AUTHKEY", ReservedHolder.Encrypt(authValue, ""));

                UIManager manager = registration.NewManager();

                Assert.True(manager.TreeOver);
                Assert.False(manager.Redrawable);
                Assert.Contains("您的試用許可证已不復存在", manager.CheckDateMessage);
                Assert.Equal("DEMO", ReservedHolder.Decrypt(registration.Values.Read(@"REG-AUTHKEY"), ""));
            }
        }

        [Theory]
        [InlineData("ABC 123")]
        [InlineData("ABCD-1234")]
        public void MalformedKeyIsRefusedWithoutAsking(string key)
        {
            using (var registration = new TestRegistration())
            {
                string message;

                Assert.False(registration.NewManager().SetWindowTitle(key, out message));
                Assert.StartsWith("注冊号需要為非連續的至少8位字符或數字", message);
                Assert.Null(registration.Values.Read(@".THEME"));
            }
        }
    }
}
