using System.Windows;

namespace PlusOneReporter
{
    /// <summary>
    /// AddUrl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AddUrl : Window
    {
        #region Constructors

        public AddUrl()
        {
            // 메인폼 지정!
            Owner = Application.Current.MainWindow;

            InitializeComponent();
        }

        #endregion Constructors

        #region Event Methods

        /// <summary>
        /// An empty box is refused and gets the focus back; otherwise the dialog closes with true.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (UrlTextBox.Text.Length == 0)
            {
                MessageBox.Show("등록할 URL을 입력하세요.", "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
                UrlTextBox.Focus();
                return;
            }

            DialogResult = true;
        }

        #endregion Event Methods
    }
}
