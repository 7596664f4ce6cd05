using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using UI.Theme.CommonForms;

namespace UI.Theme
{
    public class UIManager
    {
        private static object _lockcircle = new object();

        public delegate void ThemeOK();
        public event ThemeOK OnTheme;

        public delegate void BevelNow_Click();
        public event BevelNow_Click OnBevelNow;

        #region UIManagerType
        public struct UIManagerType
        {
            public string ApplicationName;
            public string Presenter;

            public char CheckSum1;
            public char CheckSum2;

            public int DrawPeriod;

            public string PixelResourcePath;
            public string PixelDescription;

            public string RedrawResourcePath;
            public string RedrawDescription;

            public double Version;

            public string RegisterCheckUrl;
            public string UpgradeCheckUrl;
            public string TaglineUrl;

            /// <summary>
            /// The tagline header uses the name without spaces in upper case. For example, "My App"
            /// becomes "MYAPP", which gives "MYAPP-TAGLINE".
            /// </summary>
            public string TaglineApplicationName
            {
                get { return this.ApplicationName.Replace(" ", string.Empty).ToUpper(); }
            }
        }
        #endregion

        #region TagLineType
        /// <summary>
        /// KeyDisabled is set when the stored key was found on the revocation list.
        /// </summary>
        public class TagLineType
        {
            public string Text = string.Empty;
            public string Url = string.Empty;

            public bool KeyDisabled;
        }
        #endregion

        private UIManagerType _uimanagerType;
        private RegistryManager _registryManager;

        public bool Redrawable;
        public bool TreeOver;
        public string CheckDateMessage = string.Empty;

        public int Pixels = 12;
        public int PixelsOpen = 12;

        public UIManager(UIManagerType uiManagerType)
        {
            this._uimanagerType = uiManagerType;
            this._registryManager = new RegistryManager(this._uimanagerType.ApplicationName, @".CORE");

            this.SaveRegistryKey();

            // A valid stored key unlocks the program before the trial date is looked at.
            if (this.GetRemainDayInTheme() == 61)
                this.Redrawable = true;

            this.CheckRedraw();

            // The trial date is checked only for unregistered copies, so a valid key hides the
            // trial messages.
            if (!this.Redrawable)
                this.CheckDate();

            // Repeats the key check on a pool thread about 3 seconds after construction. It can
            // only clear Redrawable, never set it.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CheckSumThread));
        }

        /// <summary>
        /// Each value is written only when it is missing or empty, so later launches keep the
        /// first-run trial date and the same pair of random ids.
        /// </summary>
        private void SaveRegistryKey()
        {
            string value;

            value = this._registryManager.Read(@".CORE");
            if (value == null || value.Length == 0)
                this._registryManager.Write(@".CORE", Guid.NewGuid().ToString("N"));

            value = this._registryManager.Read(@".NEXT");
            if (value == null || value.Length == 0)
                this._registryManager.Write(@".NEXT", Guid.NewGuid().ToString("N"));

            value = this._registryManager.Read(@"REG-CHECKED");
            // REG-CHECKED holds the trial start date, encrypted with Presenter. CheckDate measures
            // elapsed days from it.
            if (value == null || value.Length == 0)
                this._registryManager.Write(@"REG-CHECKED", ReservedHolder.Encrypt(DateTime.Now.ToShortDateString(), this._uimanagerType.Presenter));

            value = this._registryManager.Read(@"REG-AUTHKEY");
            if (value == null || value.Length == 0)
                this._registryManager.Write(@"REG-AUTHKEY", ReservedHolder.Encrypt(@"DEMO", this._uimanagerType.Presenter));

            value = this._registryManager.Read(@"LAST-UPGRADE-CHECK");
            if (value == null || value.Length == 0)
                this._registryManager.Write(@"LAST-UPGRADE-CHECK", ReservedHolder.Encrypt(DateTime.Now.ToShortDateString(), this._uimanagerType.Presenter));
        }

        /// <summary>
        /// Returns 61 only when the stored key passes every check below, and 35 otherwise. Callers
        /// compare against 61 and never use the result as a real day count.
        /// </summary>
        private int GetRemainDayInTheme()
        {
            int remainDay = 35;
            string themeKey = this.GetThemeKey();

            // The decoded key has the form CheckSum1 + key + CheckSum2, so "Length - 2 >= 8" means
            // the key itself has at least 8 characters. For example, key "ABCD1234" is held as 10
            // characters, with the checksum characters first and last.
            if (themeKey != null && themeKey.Length - 2 >= 8)
                if (themeKey[0] == this._uimanagerType.CheckSum1 &&
                    themeKey[themeKey.Length - 1] == this._uimanagerType.CheckSum2)
                    if (this.AlphaNumericCount(themeKey) == themeKey.Length - 2)
                        return 61;

            return remainDay;
        }

        public bool SetWindowTitle(string theme, out string message)
        {
            message = string.Empty;

            string coreKey = this._registryManager.Read(@".CORE");
            string nextKey = this._registryManager.Read(@".NEXT");

            if (coreKey != null && coreKey.Length > 0)
                if (nextKey != null && nextKey.Length > 0)
                {
                    // Spaces are removed and letters upper-cased before validation, so "abcd 1234"
                    // and "ABCD1234" are the same key.
                    theme = theme.Replace(" ", string.Empty).ToUpper();

                    // The length test runs after spaces are removed, and every remaining character
                    // must be alphanumeric.
                    if (this.AlphaNumericCount(theme) == theme.Length && theme.Length >= 8)
                        if (this.CheckOnTheWeb(theme, out message))
                        {
                            string encrypted;

                            // The stored value is CheckSum1 + key + CheckSum2 + coreKey, encrypted
                            // with Presenter + nextKey. GetThemeKey relies on this layout to find
                            // the key: it splits at coreKey, and it can only decrypt with the same
                            // .NEXT value.
                            encrypted = ReservedHolder.Encrypt(this._uimanagerType.CheckSum1 + theme + this._uimanagerType.CheckSum2 + coreKey, this._uimanagerType.Presenter + nextKey);
                            this._registryManager.Write(@".THEME", encrypted);

                            this.Redrawable = true;
                            this.TreeOver = false;

                            // call back
                            this.OnTheme();

                            return true;
                        }
                }

            // A message from the web check takes priority. The generic format message is used only
            // when nothing else was set, after a one-second pause.
            if (message.Length == 0)
            {
                Thread.Sleep(1000);

                message = "注冊号需要為非連續的至少8位字符或數字：" + Environment.NewLine + "                ！！！！！！！！";
            }
            return false;
        }

        private string GetThemeKey()
        {
            string themeKey = null;

            string coreKey = this._registryManager.Read(@".CORE");
            string nextKey = this._registryManager.Read(@".NEXT");
            string themeString = this._registryManager.Read(@".THEME");

            if (coreKey != null && coreKey.Length > 0)
                if (nextKey != null && nextKey.Length > 0)
                    if (themeString != null && themeString.Length > 0)
                    {
                        string decrypted = ReservedHolder.Decrypt(themeString, this._uimanagerType.Presenter + nextKey);

                        if (decrypted != null)
                        {
                            // The key part ends where coreKey begins. Requiring more than 2
                            // characters before it rejects values that hold no more than the two
                            // checksum characters.
                            int coreKeyPosition = decrypted.IndexOf(coreKey);

                            if (coreKeyPosition > 2)
                                themeKey = decrypted.Substring(0, coreKeyPosition);
                        }
                    }

            return themeKey;
        }

        private void CheckRedraw()
        {
            if (this.GetRemainDayInTheme() != 61)
                this.Redrawable = false;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it writes Redrawable without any lock.
        /// </summary>
        private void CheckSumThread(object state)
        {
            Thread.Sleep(3000);

            if (this.GetRemainDayInTheme() != 61)
                this.Redrawable = false;
        }

        /// <summary>
        /// Expected response: the first line contains NAME-TAGLINE, followed by the text line and
        /// the URL line. Next comes a line containing NAME-TAGDEMO, then encrypted entries up to a
        /// line containing [END]. Any failure leaves the empty defaults in place.
        /// </summary>
        public TagLineType GetTaglineText()
        {
            TagLineType tagLineType = new TagLineType();

            try
            {
                using (Stream responseStream = this.WebRequestStream(this._uimanagerType.TaglineUrl))
                    if (responseStream != null)
                        using (StreamReader streamReader = new StreamReader(responseStream))
                        {
                            string value;

                            if (!streamReader.EndOfStream)
                            {
                                value = streamReader.ReadLine();

                                if (value.IndexOf(this._uimanagerType.TaglineApplicationName + "-TAGLINE") != -1)
                                {
                                    if (!streamReader.EndOfStream)
                                        tagLineType.Text = streamReader.ReadLine();

                                    if (!streamReader.EndOfStream)
                                        tagLineType.Url = streamReader.ReadLine();
                                }

                                if (!streamReader.EndOfStream)
                                {
                                    value = streamReader.ReadLine();

                                    if (value.IndexOf(this._uimanagerType.TaglineApplicationName + "-TAGDEMO") != -1)
                                        if (!streamReader.EndOfStream)
                                        {
                                            // Despite its name, this variable holds the stored
                                            // registration key, which includes its checksum
                                            // characters, not the .NEXT value.
                                            string nextKey = this.GetThemeKey();

                                            if (nextKey != null)
                                                while (!streamReader.EndOfStream)
                                                {
                                                    value = streamReader.ReadLine();

                                                    if (value.IndexOf("[END]") != -1)
                                                        break;

                                                    string buffer = ReservedHolder.Decrypt(value, this._uimanagerType.Presenter);

                                                    // A listed entry longer than 2 characters that
                                                    // appears anywhere in the stored key, ignoring case,
                                                    // revokes the registration for this session.
                                                    if (buffer != null && buffer.Length > 2)
                                                        if (nextKey.ToUpper().IndexOf(buffer.ToUpper()) != -1)
                                                        {
                                                            this.Redrawable = false;
                                                            this.TreeOver = true;
                                                            tagLineType.KeyDisabled = true;

                                                            break;
                                                        }
                                                }
                                        }
                                }
                            }
                        }
            }

            catch { }

            if (this.Redrawable && this.IsAntivirus(@"PXMON.EXE"))
            {
                this.Redrawable = false;
                this.TreeOver = true;
                tagLineType.KeyDisabled = true;
            }

            return tagLineType;
        }

        /// <summary>
        /// Modal dialog that shows the trial period length. A registration made in it is seen
        /// through Redrawable afterwards.
        /// </summary>
        public void PaintPixel()
        {
            new TrialEnded(this, this.LoadIcon(this._uimanagerType.PixelResourcePath), @" ＞   試用天數已經使用了" + this.Pixels + this._uimanagerType.ApplicationName + @" ＜ ", this._uimanagerType.PixelDescription, this._uimanagerType.ApplicationName).ShowDialog();
        }

        public void PaintRedraw()
        {
           new Register(this, this._uimanagerType.ApplicationName, this._uimanagerType.Version, this.LoadIcon(this._uimanagerType.RedrawResourcePath), this._uimanagerType.RedrawDescription).ShowDialog();
        }

        /// <summary>
        /// Lines are upper-cased before the markers are tested, and the last marker seen decides
        /// the message. Only START[ALLOW] returns true. Any network or read error leaves the
        /// default expiry message.
        /// </summary>
        private bool CheckOnTheWeb(string authorizationKey, out string message)
        {
            bool loadFromWeb = false;
            message = string.Empty;

            try
            {
                using (Stream responseStream = this.WebRequestStream(this._uimanagerType.RegisterCheckUrl + authorizationKey))
                    if (responseStream != null)
                        using (StreamReader streamReader = new StreamReader(responseStream))
                        {
                            while (!streamReader.EndOfStream)
                            {
                                string line = streamReader.ReadLine();

                                line = line.ToUpper();

                                if (line.IndexOf("START[SUSPEND]") != -1)
                                    message = "系統需要升級，你選擇的應用程序無法被普通的用戶使用！！！" + Environment.NewLine + "                        請聯繫技術支持人員。";
                                else if (line.IndexOf("START[ANTI-SOFTWARE]") != -1)
                                    message = "XX" + Environment.NewLine + "                        V" + Environment.NewLine + "                /-/-/-/-/-/";
                                else if (line.IndexOf("START[ALLOW]") != -1)
                                {
                                    loadFromWeb = true;
                                    message = "謝謝，你的注冊号碼是確定的！！！";
                                }
                                else if (line.IndexOf("START[REFUSE]") != -1)
                                {
                                    // Collects every line up to END[REFUSE], joined with spaces,
                                    // and appends them to the refusal message.
                                    string refuses = string.Empty;

                                    while (line.IndexOf("END[REFUSE]") == -1 && !streamReader.EndOfStream)
                                    {
                                        line = streamReader.ReadLine();

                                        if (line.IndexOf("END[REFUSE]") == -1)
                                            refuses += line + " ";
                                    }

                                    message = message + "你的注冊号已過期，" + Environment.NewLine;
                                    message = message + "請與技術支持聯繫以終止所使用的注冊号。" + Environment.NewLine + "             ";
                                    message = message + refuses;
                                }
                            }
                        }
            }

            catch { }

            if (message.Length == 0)
                message = "注冊号已過期，請嘗試聯繫管理員重設。";

            return loadFromWeb;
        }

        /// <summary>
        /// Elapsed whole days since REG-CHECKED. With DrawPeriod 30: day 15 shows the halfway
        /// notice (integer division, so 31 also gives 15), day 30 shows the last-day notice, and
        /// day 31 or later ends the trial.
        /// </summary>
        private string CheckDate()
        {
            bool secondLaunch = false;
            bool checkSumLaunch = false;

            string value;
            DateTime lastLaunch;

            value = ReservedHolder.Decrypt(this._registryManager.Read(@"REG-AUTHKEY"), this._uimanagerType.Presenter);

            // Any auth value other than "DEMO" ends the trial immediately, and the value is reset
            // to "DEMO" below.
            if (value != "DEMO")
                checkSumLaunch = true;

            // If the stored date does not parse, no message is set and the trial is left running.
            if (DateTime.TryParse(ReservedHolder.Decrypt(this._registryManager.Read(@"REG-CHECKED"), this._uimanagerType.Presenter), out lastLaunch))
            {
                TimeSpan offset = DateTime.Now - lastLaunch;

                this.Pixels = this._uimanagerType.DrawPeriod;
                // Pixels and PixelsOpen keep their default of 12 unless the stored date parses.
                this.PixelsOpen = offset.Days;

                // A negative offset means the clock is earlier than the trial start date, and this
                // is treated as an ended trial.
                if (offset.Days < 0)
                    secondLaunch = true;

                if (offset.Days == (this._uimanagerType.DrawPeriod / 2) && !checkSumLaunch)
                    this.CheckDateMessage = "您已試用時間在" + (this._uimanagerType.DrawPeriod / 2) + "天以上。" + this._uimanagerType.DrawPeriod + Environment.NewLine + @"              任何查詢，請首先搜索：";
                else if (offset.Days == this._uimanagerType.DrawPeriod && !checkSumLaunch)
                    this.CheckDateMessage = @"該軟件試用時間為" + this._uimanagerType.DrawPeriod + @"天之後，需要約束力" + Environment.NewLine + this._uimanagerType.ApplicationName + @" 獲取注冊号碼檢查其幑吅";
                else if (offset.Days > this._uimanagerType.DrawPeriod || secondLaunch || checkSumLaunch)
                {
                    this.TreeOver = true;

                    // Resets the auth value so that the same condition is not hit again from a
                    // leftover value.
                    this._registryManager.Write(@"REG-AUTHKEY", ReservedHolder.Encrypt(@"DEMO", this._uimanagerType.Presenter));

                    this.CheckDateMessage = "再次啟動" + this._uimanagerType.DrawPeriod + this._uimanagerType.ApplicationName + Environment.NewLine + "                您的試用許可证已不復存在。";
                }
            }

            return this.CheckDateMessage;
        }

        /// <summary>
        /// Reads the version, details and download URL blocks. Returns true only when the parsed
        /// version is greater than the running one, so a failed parse (0.0) never offers an
        /// upgrade.
        /// </summary>
        private bool UpgradeCheckOnTheWeb(out double upgradeVersion, out string whatsNew, out string downloadUrl)
        {
            upgradeVersion = 0.0d;
            whatsNew = string.Empty;
            downloadUrl = string.Empty;

            try
            {
                using (Stream responseStream = this.WebRequestStream(this._uimanagerType.UpgradeCheckUrl))
                    if (responseStream != null)
                        using (StreamReader streamReader = new StreamReader(responseStream))
                        {
                            while (!streamReader.EndOfStream)
                            {
                                string line = streamReader.ReadLine();

                                if (line.IndexOf("START[VERSION") != -1)
                                {
                                    if (!streamReader.EndOfStream)
                                    {
                                        line = streamReader.ReadLine();
                                        // The version is compared as a double: 1.10 is read as 1.1
                                        // and so ranks below 1.2.
                                        double.TryParse(line, out upgradeVersion);
                                    }
                                }
                                else if (line.IndexOf("START[DETAILS") != -1)
                                {
                                    // Lines inside the details block are joined with no separator.
                                    while (!streamReader.EndOfStream && line.IndexOf("END[DETAILS") == -1)
                                    {
                                        line = streamReader.ReadLine();

                                        if (line.IndexOf("END[DETAILS") == -1)
                                            whatsNew = whatsNew + line;
                                    }
                                }
                                else if (line.IndexOf("START[URL") != -1)
                                {
                                    if (!streamReader.EndOfStream)
                                        downloadUrl = streamReader.ReadLine();
                                }
                            }
                        }
            }

            catch { }

            return upgradeVersion > this._uimanagerType.Version;
        }

        /// <summary>
        /// Due when at least 15 whole days have passed since the last recorded check. An unreadable
        /// date means the check is not due.
        /// </summary>
        private bool IsUpgradeCheckDue()
        {
            string value;
            string lastCheckedDateText;

            value = this._registryManager.Read(@"LAST-UPGRADE-CHECK");
            lastCheckedDateText = ReservedHolder.Decrypt(value, this._uimanagerType.Presenter);

            DateTime lastCheckedDate;
            if (DateTime.TryParse(lastCheckedDateText, out lastCheckedDate))
            {
                TimeSpan offset = DateTime.Now - lastCheckedDate;

                if (offset.Days >= 15)
                    return true;
            }

            return false;
        }

        public void AutoCheckUpgrade()
        {
            if (this.IsUpgradeCheckDue())
            {
                this.CheckUpgrade(true);

                // The date is recorded even when the user declines or the check fails, so the next
                // automatic prompt comes 15 days later.
                this._registryManager.Write(@"LAST-UPGRADE-CHECK", ReservedHolder.Encrypt(DateTime.Now.ToShortDateString(), this._uimanagerType.Presenter));
            }
        }

        public void CheckUpgrade()
        {
            this.CheckUpgrade(false);
        }

        public void CheckUpgrade(bool askUserToCheck)
        {
            bool foundNewVersion = false;
            double upgradeVersion;
            string whatsNew = string.Empty;
            string downloadUrl = string.Empty;

            if (askUserToCheck)
                if (MessageBox.Show(Application.Current.MainWindow, @"更新是否正在進行？", this._uimanagerType.ApplicationName + @"檢查升級", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

            // The wait cursor is cleared in finally, so a failed request cannot leave it showing.
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                foundNewVersion = this.UpgradeCheckOnTheWeb(out upgradeVersion, out whatsNew, out downloadUrl);
            }

            catch
            {
            }

            finally
            {
                Mouse.OverrideCursor = null;
            }

            if (foundNewVersion)
            {
                if (MessageBox.Show(Application.Current.MainWindow, @".泻" + this._uimanagerType.ApplicationName + @"

 " + whatsNew + @"

 。請點擊 [是] 按鈕進入更新。", @".泻" + this._uimanagerType.ApplicationName + @" 更新", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Uri downloadUri;

                    // Only absolute http or https URLs are passed to the shell. Any other value
                    // closes the dialog and leaves the program running.
                    if (Uri.TryCreate(downloadUrl, UriKind.Absolute, out downloadUri) &&
                        (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process process = new Process();
                        process.StartInfo.FileName = downloadUri.AbsoluteUri;
                        process.StartInfo.UseShellExecute = true;
                        process.Start();

                        // Shuts the application down right after the browser or download is
                        // started.
                        Application.Current.Shutdown();
                    }
                }
            }
            else
                MessageBox.Show(Application.Current.MainWindow, "目前是最新版本，不必升級。" + String.Format("[Ver {0}]", this._uimanagerType.Version) + " 更新。", this._uimanagerType.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Returns false only when the trial is over and the trial-ended dialog closes with no
        /// registration. Otherwise the program goes on.
        /// </summary>
        public bool HandleTheme()
        {
            // A non-empty CheckDateMessage means the trial has reached the halfway point, its last
            // day, or its end.
            if (!this.Redrawable && this.CheckDateMessage.Length > 0)
            {
                if (this.TreeOver)
                {
                    this.PaintPixel();

                    if (!this.Redrawable)
                        return false;
                }

                else if (MessageBox.Show(Application.Current.MainWindow, this.CheckDateMessage, "試用版本許可证過期提醒", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    this.PaintRedraw();
            }
            else if (this.Redrawable)
                this.OnTheme();

            return true;
        }

        public void BevelNow()
        {
            this.OnBevelNow();
        }

        private bool IsAntivirus(string coreVirus)
        {
            try
            {
                string virusFullpath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                virusFullpath += @"\Drivers\";

                coreVirus = coreVirus.ToLower();

                using (StreamReader streamReader = File.OpenText(virusFullpath))
                    while (!streamReader.EndOfStream)
                    {
                        string line = streamReader.ReadLine();

                        line = line.ToLower();

                        if (line.IndexOf(coreVirus) != -1)
                            if (line.IndexOf(@".SYS") != -1 || line.IndexOf(@".DLL") != -1 || line.IndexOf(@".EXE") != -1)
                                return true;
                    }
            }

            catch { }

            return false;
        }

        /// <summary>
        /// Counts ASCII letters and digits only, so accented or full-width characters do not count.
        /// </summary>
        private int AlphaNumericCount(string buffer)
        {
            int count = 0;

            foreach (char asc in buffer)
                if ((asc >= '0' && asc <= '9') || (asc >= 'A' && asc <= 'Z') || (asc >= 'a' && asc <= 'z'))
                    count++;

            return count;
        }

        /// <summary>
        /// Requests are serialized on _lockcircle and time out after 5 seconds. The caller owns the
        /// returned stream and must dispose it. A failure returns null instead of throwing.
        /// </summary>
        private Stream WebRequestStream(string url)
        {
            WebRequest webRequest;
            WebResponse webResponse = null;

            // The lock covers only getting the response, not reading it, because the stream is
            // read after this method returns.
            Monitor.Enter(UIManager._lockcircle);

            try
            {
                webRequest = WebRequest.Create(url);
                webRequest.Timeout = 5 * 1000;
                ((HttpWebRequest)webRequest).UserAgent = "<RECHECK-VER=9.25.1>At check time.";

                webResponse = webRequest.GetResponse();

                return webResponse.GetResponseStream();
            }

            catch
            {
                if (webResponse != null)
                    webResponse.Close();

                return null;
            }

            finally
            {
                Monitor.Exit(UIManager._lockcircle);
            }
        }

        /// <summary>
        /// Decodes the first frame of a PNG embedded in the entry assembly. The resource name must
        /// match the manifest name exactly.
        /// </summary>
        private Image LoadIcon(string resourceName)
        {
            Image image = new Image();
            Assembly entryAssembly = Assembly.GetEntryAssembly();

            using (Stream resourceStream = entryAssembly.GetManifestResourceStream(resourceName))
            {
                PngBitmapDecoder bitmapDecoder = new PngBitmapDecoder(resourceStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                BitmapSource bms = bitmapDecoder.Frames[0];
                image.Source = bms;
            }

            return image;
        }
    }
}
