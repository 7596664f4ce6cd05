using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace PlusOneReporter
{
    /// <summary>
    /// BuyNow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BuyNow : Window
    {
        #region Constructors

        public BuyNow()
        {
            // 메인폼 지정!
            Owner = Application.Current.MainWindow;

            InitializeComponent();
        }

        #endregion Constructors

        #region Event Methods

        /// <summary>
        /// Opens the request page in the default browser, as the Register window does.
        /// </summary>
        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink link = (Hyperlink)e.Source;
            if (link != null) Process.Start(link.NavigateUri.ToString());
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion Event Methods
    }
}
