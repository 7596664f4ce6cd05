/*
 * Shows a window owned by the application's main window with a caption, logo and message passed
 * in, and offers three buttons: acknowledge closes it and asks the UIManager to redraw, details
 * shows contact text built around the application name, and close only closes it. The
 * parameterized constructor chains to the parameterless one so the owner is set and the XAML is
 * loaded before its named elements are filled.
 */
#region Using directives

using System.Diagnostics;
using System.Windows;

#endregion

namespace UI.Theme.CommonForms
{
	/// <summary>
	/// Interaction logic for TrialEnded.xaml
	/// </summary>
	public partial class TrialEnded : Window
	{
		string strAppName = string.Empty;
		UIManager uiManagerReference;

		public TrialEnded()
		{
			// Debug.Bat:13/11/07 This is to invoke MainWindow as a  parent of the Register Window.
			Owner = Application.Current.MainWindow;
			InitializeComponent();
		}

		public TrialEnded(UIManager uiManager, System.Windows.Controls.Image image, string caption, string text, string applicationName) : this()
		{
			uiManagerReference = uiManager;
			this.Title = caption;
			// Copies only the image's Source into this window's own logo control.
			this.LogoImage.Source = image.Source;
			this.MessageText.Text = text;
			strAppName = applicationName;
		}

		#region CommandHandler

		private void OnAcknowlegdeButtonClicked(object sender, RoutedEventArgs e)
		{
			// Close runs first, so the redraw follows the window's closing; this handler needs the
			// constructor that supplies a UIManager.
			this.Close();
			uiManagerReference.PaintRedraw();
		}

		private void OnDetailsButtonClicked(object sender, RoutedEventArgs e)
		{
			// strAppName is placed into the name, email, web and caption text, and stays empty
			// when the parameterless constructor was used.
			System.Windows.MessageBox.Show("Name: "+ strAppName +
				"\n\nTelephone: +00 (0) 000 0000-0000  \nEMail: " + strAppName + "@support.example " +
				"\nWeb:www." + strAppName + "-world.example for further information." +
				"\nMobile Support http://mobile.example/int/" +
				"\nThe information provided to you for the above contact subjects is via the Internet and is not guaranteed to be correct, current or complete.\n",
				strAppName, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
