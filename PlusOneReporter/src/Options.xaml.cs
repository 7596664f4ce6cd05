using System.Windows;
using System.Windows.Controls;
using PlusOneReporter.Managers;
using PlusOneReporter.Types;

namespace PlusOneReporter
{
    /// <summary>
    /// Options.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Options : Window
    {
        #region Constructors

        /// <summary>
        /// Owner is set before the window is shown, which CenterOwner needs in order to center on
        /// the main window.
        /// </summary>
        public Options()
        {
            // 메인폼 지정!
            Owner = Application.Current.MainWindow;

            InitializeComponent();
        }

        #endregion Constructors

        #region Event Methods

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Options_Loaded(object sender, RoutedEventArgs e)
        {
            LoadOption();
        }

        /// <summary>
        /// Rejects empty, non-numeric and negative input, and puts focus back on the box each time.
        /// Zero is accepted and means no pause between lookups.
        /// </summary>
        private void SaveAndClose_Click(object sender, RoutedEventArgs e)
        {
            if (txtMaxDelay.Text.Length == 0)
            {
                MessageBox.Show("최대 임의지연 시간을 입력하세요.", "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
                txtMaxDelay.Focus();
                return;
            }

            int maxDelay;

            if (int.TryParse(txtMaxDelay.Text, out maxDelay))
            {
                if (maxDelay < 0)
                {
                    MessageBox.Show("최대 임의지연 시간은 0 이상이어야 합니다.", "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
                    txtMaxDelay.Focus();
                    return;
                }
            }
            else
            {
                MessageBox.Show("최대 임의지연 시간은 숫자만 입력할 수 있습니다.", "신고대타 +1 수집", MessageBoxButton.OK, MessageBoxImage.Error);
                txtMaxDelay.Focus();
                return;
            }

            SaveOption();
            DialogResult = true;
            Close();
        }
        #endregion Event Methods

        #region Methods

        private void LoadOption()
        {
            var optionManager = new OptionManager();
            Option option = optionManager.GetOption();

            txtMaxDelay.Text = option.MaxDelayInSeconds.ToString();
        }

        /// <summary>
        /// Only called after validation, so the parse succeeds. The stored Option is read first so
        /// that only MaxDelayInSeconds changes.
        /// </summary>
        private void SaveOption()
        {
            var optionManager = new OptionManager();
            Option option = optionManager.GetOption();

            int maxDelay = 0;
            if (int.TryParse(txtMaxDelay.Text, out maxDelay))
            {
                option.MaxDelayInSeconds = maxDelay;
            }

            optionManager.SetOption(option);
            optionManager.SaveChanges();
        }

        #endregion Methods
    }
}
