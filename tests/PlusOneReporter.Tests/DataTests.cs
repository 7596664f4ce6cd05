using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PlusOneReporter.Database.Concrete;
using PlusOneReporter.Managers;
using PlusOneReporter.Managers.GooglePlus;
using PlusOneReporter.Repository.Concrete;
using PlusOneReporter.Types;
using Xunit;

namespace PlusOneReporter.Tests
{
    /// <summary>
    /// The page list, the options and the reports, through the managers as MainWindow uses them.
    /// </summary>
    public class DataTests
    {
        public DataTests()
        {
            TestEnvironment.UseTemporaryData();
        }

        [Fact]
        public void PageListIsSavedInOrderReplacedInPlaceAndRemoved()
        {
            var manager = new WebPageDataManager();
            manager.Add(new WebPageData("http://a.example/x"));
            manager.Add(new WebPageData("http://b.example/y"));
            manager.SaveChanges();

            Assert.Equal(new[] { "http://a.example/x", "http://b.example/y" }, new WebPageDataRepository().GetAll().Select(page => page.Url));

            manager.Add(new WebPageData("http://a.example/x") { PlusOneCount = "7" });
            Assert.Equal(new[] { "7", null }, manager.GetAll().Select(page => page.PlusOneCount));

            manager.Remove(new WebPageData("http://b.example/y"));
            manager.SaveChanges();

            WebPageData stored = Assert.Single(new WebPageDataRepository().GetAll());
            Assert.Equal("http://a.example/x", stored.Url);
            Assert.Equal("7", stored.PlusOneCount);
        }

        [Fact]
        public void OptionIsNewOnAnEmptyStoreAndSavedOnce()
        {
            var manager = new OptionManager();
            Option option = manager.GetOption();
            Assert.Equal(0, option.MaxDelayInSeconds);
            Assert.Empty(new OptionRepository().GetAll());

            option.MaxDelayInSeconds = 5;
            manager.SetOption(option);
            manager.SaveChanges();

            Assert.Equal(5, Assert.Single(new OptionRepository().GetAll()).MaxDelayInSeconds);
        }

        [Fact]
        public void UnreadableStoreThrowsWhenRead()
        {
            string file = Path.Combine(TestEnvironment.Folder, "unreadable.xml");
            Directory.CreateDirectory(TestEnvironment.Folder);
            File.WriteAllText(file, "not XML");

            Assert.Throws<InvalidOperationException>(() => new XmlDatabase<Option>(file).ReadEntities());
        }

        [Fact]
        public void ReportsAreWrittenByFileType()
        {
            var pages = new List<WebPageData>
            {
                new WebPageData("http://a.example/x?a=1&b=2") { PlusOneCount = "12" },
                new WebPageData("http://b.example/y") { PlusOneCount = "" }
            };
            Directory.CreateDirectory(TestEnvironment.Folder);
            string text = Path.Combine(TestEnvironment.Folder, "report.txt");
            string xml = Path.Combine(TestEnvironment.Folder, "report.xml");

            GooglePlusManager.SaveReport(text, pages);
            GooglePlusManager.SaveReport(xml, pages);

            Assert.Equal("Urls; Plusone Counts\nhttp://a.example/x?a=1&b=2;12\nhttp://b.example/y;\n", File.ReadAllText(text));
            string report = File.ReadAllText(xml);
            Assert.StartsWith("<?xml version=\"1.0\"?> <!-- Count date: ", report);
            XElement urls = XDocument.Parse(report).Root;
            Assert.Equal(new[] { "http://a.example/x?a=1&b=2", "http://b.example/y" }, urls.Elements("url").Select(url => (string)url.Element("webaddress")));
            Assert.Equal(new[] { "12", "" }, urls.Elements("url").Select(url => (string)url.Element("plusonecount")));
        }
    }
}
