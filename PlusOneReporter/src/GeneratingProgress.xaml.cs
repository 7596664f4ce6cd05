using System;
using System.Threading;
using System.Windows;
using PlusOneReporter.Types.Interface;

namespace PlusOneReporter
{
    /// <summary>
    /// GeneratingProgress.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GeneratingProgress : Window, IProgressContext
    {
        #region Fields

        private readonly Action<IProgressContext, object> _work;
        private readonly object _argument;
        private volatile bool _cancelled;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The work starts once the dialog is shown; the Cancel button is offered only when
        /// cancellable is true.
        /// </summary>
        public GeneratingProgress(Action<IProgressContext, object> work, object argument, bool cancellable)
        {
            // 메인폼 지정!
            Owner = Application.Current.MainWindow;

            InitializeComponent();

            _work = work;
            _argument = argument;
            btnCancel.Visibility = cancellable ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion Constructors

        #region IProgressContext

        public bool Cancelled
        {
            get { return _cancelled; }
        }

        public void UpdateProgress(double progress)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                prgGenerating.Value = progress;
            }));
        }

        public void UpdateStatus(string status)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                txbStatus.Text = status;
            }));
        }

        public void UpdateSubStatus(string subStatus)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                txbSubStatus.Text = subStatus;
            }));
        }

        /// <summary>
        /// Closes the dialog, so ShowDialog returns while the work goes on to save and report.
        /// </summary>
        public void Finish()
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(Close));
        }

        #endregion IProgressContext

        #region Event Methods

        /// <summary>
        /// Runs the work on a pool thread, so the dialog keeps drawing while it sleeps between
        /// lookups.
        /// </summary>
        private void GeneratingProgress_Loaded(object sender, RoutedEventArgs e)
        {
            ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                _work(this, _argument);
            });
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _cancelled = true;
            btnCancel.IsEnabled = false;
            txbSubStatus.Text = "취소하는 중입니다.";
        }

        #endregion Event Methods
    }
}
