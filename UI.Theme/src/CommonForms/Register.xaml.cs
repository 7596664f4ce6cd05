#region Using directives

using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Navigation;

#endregion

namespace UI.Theme.CommonForms
{
	/// <summary>
	/// Interaction logic for Register.xaml
	/// </summary>
	/// <summary>
	/// constructor 1
	/// 1) initializes the components and loads the resources
	/// constructor 2
	/// this constructor is passed the following parameters
	/// 1) UIManager
	/// 2) name of the application
	/// 3) Version of the ASSemblyFile
	/// 4) Company Logo
	/// 5) Text shown at the right of the logo
	/// </summary>

	public partial class Register : Window
	{
		#region Classname
		/// <summary>
		/// Assigned only by the parameterised constructor; the parameterless one leaves it null, so
		/// handlers that call the manager fail on a window built that way.
		/// </summary>
		UIManager uiManagerReference;
		string strAppName;

		public Register()
		{
			// Debug.Bat:13/11/07 This is to invoke MainWindow as a  parent of the Register Window.
			Owner = Application.Current.MainWindow;
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor, so the owner is set and the controls exist
		/// before the text replacements below touch them.
		/// </summary>
		public Register(UIManager uiManager, string applicationName, double version, Image image, string rightLogoText) : this()
		{
			uiManagerReference = uiManager;
			strAppName = applicationName;
			Title = applicationName + " - " + "Familiar" + uiManagerReference.PixelsOpen + "UI" + uiManagerReference.Pixels;
			// Replaces the XYZ placeholder from the XAML text, e.g. "Tool" and 2.1 give "Tool - V
			// 2.1".
			DescriptionText.Text = DescriptionText.Text.Replace("XYZ", applicationName + " - " + string.Format("V {0}", version));
			// The XAML cannot carry a line break in this attribute, so the {n} marker is swapped
			// for Environment.NewLine here.
			DescriptionText.Text = DescriptionText.Text.Replace("{n}", Environment.NewLine);
			RightLogoText.Text = rightLogoText;
			LogoImage.Source = image.Source;
		}

		/// <summary>
		/// requests the OS to open the link in the default browser
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			Hyperlink link = (Hyperlink)e.Source;
			if ((object)link != null)
				Process.Start(link.NavigateUri.ToString());
		}
		#endregion

		#region CommandHandler

		/// <summary>
		/// closes this window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// this function gathers the key entered into the textbox and forwards it
		/// to the UI manager for validation; the result is shown to the user and
		/// on success the key can no longer be edited
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnApply_Click(object sender, RoutedEventArgs e)
		{
			// Stays at this value if the manager throws, since the empty catch below swallows the
			// exception and leaves isCorect false.
			string Result = Constant.NothingString;
			bool isCorect = false;
			// An empty key never reaches the manager; the user is warned and focus returns to the
			// box.
			if (KeyTextBox.Text.Length == 0)
			{
				MessageBox.Show(Constant.CouldNotValidateKeyChecksumString, strAppName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
				KeyTextBox.Focus();
				return;
			}

			// Restored in the finally block, so the wait cursor is cleared even if the call
			// throws.
			Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				try
				{
					isCorect = uiManagerReference.SetWindowTitle(KeyTextBox.Text, out Result);
				}
				catch
				{
				}
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}

			// Result is shown on both paths, so the manager's message doubles as error text and
			// success text.
			if (!isCorect)
			{
				MessageBox.Show(Result, strAppName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
				return;				
			}
			else
			{
				// we succeeded only here!
				KeyTextBox.IsEnabled = false;
				SubmitButton.IsEnabled = false;
			}

			MessageBox.Show(Result, strAppName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Asterisk);
		}

		/// <summary>
		/// closes this window and applies the bevel settings
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnAcknowlegdeButtonClicked(object sender, RoutedEventArgs e)
		{
			// The manager call runs after Close, so it works on the owner rather than this window.
			Close();			
			uiManagerReference.BevelNow();			
		}
		#endregion
	}
}
