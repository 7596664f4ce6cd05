using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using PlusOneReporter.Managers;
using PlusOneReporter.Managers.GooglePlus;
using PlusOneReporter.Types;
using PlusOneReporter.Types.Interface;
using UI.Theme;

namespace PlusOneReporter
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields

        /// <summary>
        /// Address cap that applies while _UIManager.Redrawable is false. Both manual add and file
        /// import check it.
        /// </summary>
        private int _MaxPixelRegisterCount = 10;
        private WebPageDataManager _WebPageDataManager = new WebPageDataManager();
        private OptionManager _OptionManager = new OptionManager();
        private UIManager _UIManager = new UIManager(new UIManager.UIManagerType
                               {
                                   ApplicationName = "신고대타 +1 수집",
                                   Presenter = "",
                                   CheckSum1 = '○',
                                   CheckSum2 = 'σ',
                                   DrawPeriod = 12,                                   
                                   PixelResourcePath = "bevel_pixel_10",
                                   PixelDescription = "5만건수집완료버전",
                                   RedrawResourcePath = "bevel_blanket_redraw0220",
                                   RedrawDescription = @"본 솔루션은 구글플러스 검색을 통해
구글플러스 상위노출을 근본적으로 개선해주는 솔루션입니다.
1.1.8 업그레이드를 통해 URL에 따라 /page(올바른 검색결과) 페이지 또는 
/posts(오염된 검색결과)페이지를 가리키도록 개선되었습니다.
구글플러스 URL내에 page라는 단어가 존재할때 정확한 검색결과를 오염,
posts라는 단어가 존재할때 오염된 검색결과를 가르치기 때문에 검색결과는 항상
정확하게 검색됩니다.
타사 노출 또는 친구가 나의 게시물 주소를 SHARE했을때도 항상 정확한 URL을 
가르치기 때문에 오염된 URL이 검색되는 경우는 없습니다.
구글 데이타베이스는 정확한계산결과는 붉은색으로 표시하기 때문에 검색결과만으로는 
정확한 +1 결과를 계산하기 어려웠기 때문에 붉은색 닷으로만 남겨두었는데,
에러가 발생하더라도 자동으로 에러를 보고하고 재시도하기 때문에 견고함을 유지할 수 있습니다.
그렇다면 왜 붉은색을 표시하냐구요??? 
내 게시물에 PLEASE AUTO RELOAD THIS PAGE 하시면서 반응을 보냈던 눈물겨운 분들이 아주  
간혹있었는데, 그런 분들때문에 이런 표시 방식을 유지합니다.
(솔직히 이전버전에서도 특정적인 에러는 붉은색으로만 출력되고 정확하게 계산된 경우가 있었어요)
오염된 URL이 있어도 우측에 출력한 노출리포트를 저장한 후, 파일을 열어서 ctrl + f를 눌러서
적절한 검색식을 통해 잘못된 도메인을 선택적으로 제거할 수 있습니다.
예를 들어 spam-site.example을 제거하고 싶다면, <textbox.Text>spam-site.example|</textbox.Text>
이라는 검색식을 쓰면 끝입니다. 또는 google.com.tw 혹은 다른 타국가별 search같은 것도 다
dc2.google.com을 사용하기 때문에 이런 경우는 없었지만, 이런 경우도 검색식을 사용하면 쉽게 
변별할 수 있습니다.
                                   ",
Version = 1d,
RegisterCheckUrl = "http://updates.example/PlusOneCheck.txt",
UpgradeCheckUrl = "http://updates.example/ppc09-upgradeurl.txt",
TaglineUrl = "http://updates.example/PlusOneSyncTagline.txt"
                               });


        #endregion Fields

        #region Constructors

        public MainWindow()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Loaded handler. The two event handlers are attached before the check is queued, so they
        /// are already in place when CheckRedrawableOver runs.
        /// </summary>
        public void MainWindow_OnThemeMenu_Click(object sender, RoutedEventArgs e)
        {
            _UIManager.OnTheme += new UIManager.ThemeOK(StatusCodeChart_Click);
            _UIManager.OnBevelNow += new UIManager.BevelNow_Click(OnBuyNow);
            // Going through the thread pool and back via Dispatcher.Invoke defers
            // CheckRedrawableOver until after this handler returns. It still runs on the UI
            // thread.
            ThreadPool.QueueUserWorkItem(McwalBrothers_Delayed);
            LoadWebPageData();
        }

        private void MainWindow_Delayed(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MainWindow_OnTheme_Click(object sender, RoutedEventArgs e)
        {
            // At or above the cap, adding is refused. Answering Yes only calls PaintRedraw, and
            // the method returns either way, so the add dialog never opens on this path.
            if (_UIManager.Redrawable == false &&
                ListViewDataSource.Items.Count >= _MaxPixelRegisterCount)
            {
                var resultQuestion =
                    MessageBox.Show(
                        "정적작업은 " + _MaxPixelRegisterCount + "건을 초과할 수 없어요. " +
                        "기존건수는 조작상의 한계로 출력결과가 노출되지 않으나 정적으로 등록된 리포트가 맞습니다." +
                        " 솔루션의 성능을 고려하여 해당 건수만 허용합니다." +
                        " 등록하신 리포트는 잘 보관하세요.\n\n" +
                        "혹시 유저회원님 인줄 알고 있었는데 우호회원님는 처음이신가요? 그렇담 죄송" +
                        " ㅠ_ㅠ 하지만 아래 선택이 정확하단 '예'", "주의", MessageBoxButton.YesNo,
                        MessageBoxImage.Question);

                if (resultQuestion == MessageBoxResult.Yes)
                {
                    _UIManager.PaintRedraw();
                }

                return;
            }

            var f = new AddUrl();

            // ShowDialog returns bool?, and null is treated like Cancel.
            if (f.ShowDialog() ?? false)
            {
                var wpData = new WebPageData(f.UrlTextBox.Text);

                _WebPageDataManager.Add(wpData);
                // Each manual add is saved at once, then the list is reloaded so the view shows
                // the new entry.
                _WebPageDataManager.SaveChanges();

                LoadWebPageData();
            }
        }

        private void BevelNow_Click(object sender, RoutedEventArgs e)
        {
            foreach (object item in ListViewDataSource.SelectedItems)
            {
                var wpData = item as WebPageData;
                _WebPageDataManager.Remove(wpData);
            }

            // With nothing selected, the loop removed nothing and only the error message appears.
            if (ListViewDataSource.SelectedItems.Count > 0)
            {
                _WebPageDataManager.SaveChanges();

                LoadWebPageData();
            }
            else
            {
                MessageBox.Show("리스트에서 삭제할 항목을 선택하세요.", "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void MainWindow_ShowFileFolder(object sender, RoutedEventArgs e)
        {
            try
            {
                // The results folder is "Accumulated" beside the executable. If it does not exist,
                // Start throws and the catch reports it.
                string outputPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Accumulated";

                var procStart = new Process();
                procStart.StartInfo.FileName = outputPath;
                procStart.Start();
            }
            catch (Exception exception)
            {
                MessageBox.Show("파일폴더를 열수 없습니다. " + exception.Message,
                    "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
            }            
        }

        private void CheckUpgrade(object sender, RoutedEventArgs e)
        {
            // While Redrawable is false, the button calls PaintRedraw instead of checking for
            // upgrades.
            if (_UIManager.Redrawable == false)
            {
                _UIManager.PaintRedraw();
            }
            else
            {
                _UIManager.CheckUpgrade();
            }

            ListViewDataSource.Focus();
        }

        private void Options_Click(object sender, RoutedEventArgs e)
        {
            var options = new Options();
            options.ShowDialog();
        }

        private void LatestVersion_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink link = (Hyperlink)e.Source;
            if (link != null) Process.Start(link.NavigateUri.ToString());
        }

        private void ListView_MouseMove(object sender, MouseEventArgs e)
        {
            // OriginalSource is the innermost element under the pointer, such as a cell's text.
            // Walking up finds the row. Over the header or empty space the tooltip keeps its last
            // URL.
            var item = FindAncestor<ListViewItem>((DependencyObject)e.OriginalSource);

            if (item != null)
            {
                var wpData = item.Content as WebPageData;
                ListViewDataSource.ToolTip = wpData.Url;
            }
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click behaves like the :GET button, so it acts on the current selection.
            ProgressItem_Click(sender, e);
        }

        private void MainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ResizeListviewColumn();
        }        

        #endregion Methods

        #region Control Methods

        bool _mouseDown;

        private void MainWindow_MouseDown(object sender, EventArgs e)
        {
            _mouseDown = true;
        }

        /// <summary>
        /// Resizes at most once per preceding MouseDown. The flag is cleared first.
        /// </summary>
        private void MainWindow_MouseUp(object sender, EventArgs e)
        {
            if (_mouseDown)
            {
                _mouseDown = false;

                ResizeListviewColumn();
            }
        }

        void LoadWebPageData()
        {
            ListViewDataSource.ItemsSource = _WebPageDataManager.GetAll();
        }


        /// <summary>
        /// Stretches the last column over the width left by the others. For example, a list 780
        /// wide with 60 and 140 columns gives 780 - 200 - 8 = 572. The GridView needs at least one
        /// column, or the index is -1.
        /// </summary>
        private void ResizeListviewColumn()
        {
            GridView gv = ListViewDataSource.View as GridView;

            if (gv != null)
            {
                GridViewColumn lastColumn = gv.Columns[gv.Columns.Count - 1];

                if (lastColumn != null)
                {
                    double totalWidth = ListViewDataSource.ActualWidth;

                    for (int c = 0; c < gv.Columns.Count - 1; c++)
                    {
                        totalWidth -= gv.Columns[c].ActualWidth;
                    }

                    double autoFillColumnWidth = totalWidth - 8;

                    // Keeps the width at 1 or more when the fixed columns already exceed the list
                    // width.
                    if (autoFillColumnWidth < 1)
                    {
                        autoFillColumnWidth = 1;
                    }

                    lastColumn.Width = autoFillColumnWidth;
                }
            }
        }

        /// <summary>
        /// Tests current itself first, then its visual parents. Returns null if no ancestor is a T.
        /// current must not be null on entry.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }

                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);

            return default(T);
        }

        /// <summary>
        /// On OK the report is written and then opened with the shell's default handler for .html.
        /// Cancel writes nothing.
        /// </summary>
        void WriteReport(List<WebPageData> lstWpData)
        {
            var f = new System.Windows.Forms.SaveFileDialog();
            f.Filter = "HTML 파일|*.html";
            f.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            f.Title = "노출수집 결과보기 저장";
            f.FileName = "노출수집 리포트";
        
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GooglePlusManager.SaveReport(f.FileName, lstWpData);

                var procStart = new Process();
                procStart.StartInfo.FileName = f.FileName;
                procStart.StartInfo.UseShellExecute = true;
                procStart.Start();
            }            
        }

        /// <summary>
        /// UI work here goes through Dispatcher.Invoke, so this may run off the UI thread. The
        /// Thread.Sleep calls block whichever thread runs it.
        /// </summary>
        void GeneratingPlusOneCount(IProgressContext progressContext, object e)
        {
            WebPageData lastAdded = null;
            
            // e must be a GeneratingProgressType. Otherwise progressType is null and the loop
            // throws.
            var progressType = e as GeneratingProgressType;
            var progressCounter = 0;
            var generatedCounter = 0;
            var rnd = new Random((int)DateTime.Now.Ticks);
            var maxDelayInSeconds = _OptionManager.GetOption().MaxDelayInSeconds;
            
            foreach (var wpData in progressType.EntityList)
            {
                if (progressContext.Cancelled) break;

                progressCounter++;
                // Progress is updated before each lookup. With 4 items, the third lookup starts at
                // 0.75, and 1.0 is reached as the last one starts.
                progressContext.UpdateProgress((double)progressCounter / progressType.EntityList.Count);
                progressContext.UpdateStatus(wpData.Url);
                progressContext.UpdateSubStatus("구글 플러스1 노출을 계산중입니다.");
                
                // The pause is uniform in [0, max × 1000) ms. A max of 5 gives up to 4999 ms, and
                // 0 gives no pause.
                int rand = (int)(rnd.NextDouble() * (maxDelayInSeconds*1000));
                Thread.Sleep(rand);
                progressContext.UpdateSubStatus("... 임의지연 후 계산중입니다.");
                
                try
                {
                    // On failure the entry keeps its previous count and date, and it is not passed
                    // to Add below.
                    wpData.PlusOneCount = GooglePlusManager.GetPlusOneCount(wpData.Url);
                    wpData.DateLastGenerated = DateTime.Now;
                }
                catch (Exception ex)
                {
                    // Silent is true for the all-items run and false for the selected-items run.
                    // Only the latter shows per-address errors.
                    if (!progressType.Silent)
                    {
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
                        {                            
                            string errCode = String.Empty;
                            // The message shows the deepest of up to two inner exceptions. If
                            // there is no inner exception, the outer message is used.
                            if (ex.InnerException != null && ex.InnerException.InnerException != null)
                            {
                                errCode = "[" + ex.InnerException.InnerException.Message + "]";
                            }

                            MessageBox.Show(wpData.Url + " 주소의 계산에 실패했습니다. " +
                                            (ex.InnerException != null ? (!String.IsNullOrEmpty(errCode) ? errCode : "[" + ex.InnerException.Message + "]") : "[" + ex.Message + "]"),
                                            "신고대타 +1 수집",
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                        }));
                    }        
                    
                    continue;
                }

                _WebPageDataManager.Add(wpData);

                // lastAdded only marks that at least one lookup succeeded. If all fail or the run
                // is cancelled first, nothing is saved and no report is offered.
                if (lastAdded == null)
                {
                    lastAdded = wpData;
                }

                generatedCounter++;
            }
            
            // Finish runs before saving and the report, and also after a cancel.
            progressContext.Finish();

            if (lastAdded != null)
            {
                _WebPageDataManager.SaveChanges();
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
                {
                    LoadWebPageData();
                }));

                // The suffix is dropped when exactly one address was processed.
                string reasonParticle = "는 ";
                if (progressCounter == 1)
                    reasonParticle = "";

                string msg = "작성하신 리포트 " + generatedCounter + "건 중 1건 이상 연속으로 노출 계산에 실패하였습니다. 실패사유" + reasonParticle +
                  "계산 캡챠오류 이거나 홍길동님의 컴퓨터가 디도스 공격을 오인했습니다.";

                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
                {
                    // The warning appears only when some processed addresses failed. Addresses
                    // skipped by a cancel are not counted.
                    if (generatedCounter < progressCounter)
                    {
                        MessageBox.Show(msg, "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Asterisk);    
                    }

                    // The report covers the whole EntityList, including failed or unprocessed
                    // entries with their old values.
                    WriteReport(progressType.EntityList);
                }));
            }
        }

        void GenerateStatus(List<WebPageData> lstWpData, bool silent)
        {
            // In this state no lookup runs at all.
            if (_UIManager.Redrawable == false && _UIManager.TreeOver)
            {
                _UIManager.PaintPixel();
                return;
            }

            // The empty check uses the whole list, not lstWpData. The add handler ignores its
            // arguments, so nulls are passed.
            if (ListViewDataSource.Items.Count == 0)
            {
                MessageBox.Show("리스트에 등록된 리포트가 없습니다. 먼저 리포트를 등록하세요.", "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
                MainWindow_OnTheme_Click(null, null);
                return;
            }

            var progressType = new GeneratingProgressType(lstWpData, silent);
            var f = new GeneratingProgress(GeneratingPlusOneCount, progressType, true);
            f.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var lstWpData = new List<WebPageData>();

            foreach (object item in ListViewDataSource.Items)
            {
                var wpData = item as WebPageData;
                lstWpData.Add(wpData);
            }

            // Silent run, so per-address errors are not shown.
            GenerateStatus(lstWpData, true);
        }

        private void ProgressItem_Click(object sender, RoutedEventArgs e)
        {
            if (ListViewDataSource.SelectedItems.Count == 0)
            {
                MessageBox.Show("리스트에서 선택한 항목이 없습니다.", "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var lstWpData = new List<WebPageData>();

            foreach (object item in ListViewDataSource.SelectedItems)
            {
                var wpData = item as WebPageData;
                lstWpData.Add(wpData);
            }

            GenerateStatus(lstWpData, false);
        }

        private void MakeReport_Click(object sender, RoutedEventArgs e)
        {
            var f = new System.Windows.Forms.OpenFileDialog();
            f.Filter = "텍스트, HTML 파일(*.txt, *.html)|*.txt;*.html";
            f.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            f.Title = "노출수집 파일(URL리스트)가져오기";

            // Cancel leaves the list untouched.
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                int addedItems = 0;
                bool beforeChecked = false;
                using (var streamReader = new StreamReader(f.FileName))
                {
                    while (!streamReader.EndOfStream && beforeChecked == false)
                    {
                        var text = streamReader.ReadLine();
                        // A URL is matched only at line start or after whitespace. It needs at
                        // least one dot and ends at whitespace, '<' or '>'.
                        var rx = new Regex(@"((^|\s)(http|https)://(([^\s]+?)\.)+[^\s\<\>]+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

                        foreach (Match m in rx.Matches(text))
                        {
                            if (m.Success)
                            {
                                // The match may begin with the whitespace before the address.
                                var url = m.Value.Trim();

                                if (!Regex.IsMatch(url, "^https?://", RegexOptions.IgnoreCase))
                                {
                                    url = url.Insert(0, "http://");
                                }

                                // Addresses containing "plus.google.com" or "google.com/+" are
                                // skipped. The comparison ignores case.
                                if (url.ToLower().IndexOf("plus.google.com") == -1 &&
                                    url.ToLower().IndexOf("google.com/+") == -1)
                                {
                                    var wpData = new WebPageData(url);
                                    _WebPageDataManager.Add(wpData);

                                    addedItems++;

                                    // The cap is checked after Add, so one address is still added
                                    // even when the list is already at the cap. Reaching it ends
                                    // both loops and the rest of the file.
                                    if (_UIManager.Redrawable == false &&
                                        _WebPageDataManager.GetAll().Count  >= _MaxPixelRegisterCount)
                                    {
                                        var resultQuestion =
                                            MessageBox.Show("정적작업은 " + _MaxPixelRegisterCount + "건을 초과할 수 없어요. " +
                                                            "기존건수은 조작상의 한계로 출력결과가 노출되지 않으나 정적으로 등록된 리포트가 맞습니다." +
                                                            " 솔루션의 성능을 고려하여 해당 건수만 허용합니다." +
                                                            " 등록하신 리포트는 잘 보관하세요." +
                                                            "\n\n혹시 유저회원님 인줄 알고 있었는데 우호회원님느 처음이신가요? 그렇담 죄송" +
                                                            " ㅠ_ㅠ 하지만 아래 선택이 정확하단 '예'", "주의",
                                                            MessageBoxButton.YesNo, MessageBoxImage.Question);

                                        if (resultQuestion == MessageBoxResult.Yes)
                                        {
                                            _UIManager.PaintRedraw();
                                        }

                                        beforeChecked = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Entries added before the cap was hit are saved here as well.
                if (addedItems > 0)
                {
                    MessageBox.Show(addedItems + "건의 유효한 리포트가 " + f.SafeFileName +
                                    "에서 :POST 버튼 리스트 위에 등록되었습니다." +
                                    "\n\n내가 얻고 싶은 리포트 리스트만 '체크박스'로 체크한 후" +
                                    "\n:GET을 클릭하세요.",
                                    "신고대타 +1 수집", MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);

                    _WebPageDataManager.SaveChanges();
                    LoadWebPageData();
                }
                else
                {
                    MessageBox.Show("선택하신 파일 " + f.SafeFileName + "에서는 유효한 구글플러스1 리포트를 찾을 수 없습니다.",
                                    "신고대타 +1 수집",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread. Any exception, including a null Text, is swallowed and leaves the
        /// notification blank.
        /// </summary>
        void AkismetRegisterUrl(object e)
        {
            try
            {
                UIManager.TagLineType taglineResponse;

                taglineResponse = _UIManager.GetTaglineText();

                // Empty tagline text is replaced by a fixed fallback text and link.
                if (taglineResponse.Text.Length == 0)
                {
                    taglineResponse.Text = "Sorry GooglePlus Manager.";
                    taglineResponse.Url = "https://tagline.example/posts";
                }

                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
                {
                    var link = new Hyperlink(new Run(taglineResponse.Text));
                    link.NavigateUri = new Uri(taglineResponse.Url);
                    link.RequestNavigate += LatestVersion_RequestNavigate;

                    txbNotification.Inlines.Clear();
                    txbNotification.Inlines.Add(link);
                }));
            }
            catch
            {
                /* ignored */
            }
        }

        private void StatusCodeChart_Click()
        {
            // FindResource throws if "BtnClickNotConfirm" is not found anywhere in the resource
            // lookup.
            StatusCodeChart.Content = "차트 출력중입니다.";
            StatusCodeChart.Background = PictureBox.Background;
            StatusCodeChart.Style = (Style)FindResource("BtnClickNotConfirm");

            // Cleared now and refilled by the background fetch queued below.
            txbNotification.Text = String.Empty;

            ThreadPool.QueueUserWorkItem(AkismetRegisterUrl);
        }

        void OnBuyNow()
        {
            var win = new BuyNow();
            win.ShowDialog();
        }

        /// <summary>
        /// Invoke blocks this pool thread until CheckRedrawableOver finishes on the UI thread.
        /// </summary>
        private void McwalBrothers_Delayed(object e)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(CheckRedrawableOver));
        }

        private void CheckRedrawableOver()
        {
            // A false result shuts down the whole application before any upgrade check.
            if (_UIManager.HandleTheme() == false)
            {
                Application.Current.Shutdown();
                return;
            }
            if (_UIManager.Redrawable)
            {
                _UIManager.AutoCheckUpgrade();
            }
        }
        #endregion Control Methods
    }
}
