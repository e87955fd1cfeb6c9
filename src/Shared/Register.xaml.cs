/*
 * Runs the registration window: it reads the stored email and key, and if they already validate,
 * locks both boxes and leaves only OK enabled. Otherwise each edit normalizes the text, reruns
 * Validator.ValidateKey, and then flips the OK, Later and Activate buttons and the shared
 * Validated flag. PreviewKeyDown limits keystrokes to the key's character set, and OK saves the
 * registration unless it was already valid. The theme choice sets the background brushes.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;


namespace SyroMex
{
	/// <summary>
	/// Interaction logic for Register.xaml
	/// </summary>
	public partial class Register: Window
	{
		public string email;
		public string key;

		private bool validated;
		private GlobalData myGlobalData;

		/// <summary>
		/// Stays false until the constructor ends, so TextChanged events raised by
		/// InitializeComponent or by filling the boxes below return without changing email, key or
		/// buttons.
		/// </summary>
		private readonly bool initComplete;

		public Register (ref GlobalData globalData)
		{
			this.DataContext = this;
			InitializeComponent();
			myGlobalData = globalData;

			RegInfo reginfo = RegistrationFile.ReadRegistration();
			key = reginfo.RegistrationKey;
			email = reginfo.EmailAddress;
			validated = false;

			if (Validator.ValidateKey(email, key))
			{
				validated = true;
				emailBox.Text = email;
				emailBox.IsReadOnly = true;
				keyBox.Text = key;
				keyBox.IsReadOnly = true;
				OKButton.IsEnabled = true;
				LaterButton.IsEnabled = false;
				ActivateButton.IsEnabled = false;
				ActivateButton.Visibility = Visibility.Hidden;
				this.registrationText.Text = "\n\nThank you for registering!\n\n\n\nThis copy has been registered to:";
			}
			else
				OKButton.IsEnabled = false;

			// Bottom-to-top gradient endpoints. Themes other than EBlack and ESilver keep the
			// backgrounds set in XAML.
			Point point1 = new Point(0.5, 1.0);
			Point point2 = new Point(0.5, 0.0);
			switch (globalData.MyTheme)
			{
				case ThemeSelection.EBlack:
					this.tabControl1.Background = new LinearGradientBrush(Color.FromRgb(250,250,250), Color.FromRgb(200,200,200), point1, point2);
					this.Background = new SolidColorBrush(Color.FromRgb(0,0,0));
					break;

				case ThemeSelection.ESilver:
					this.tabControl1.Background = new LinearGradientBrush(Color.FromRgb (255, 255, 255), Color.FromRgb (235, 235, 235), point1, point2);
					this.Background = new LinearGradientBrush(Color.FromRgb(150,150,150), Color.FromRgb(210,210,210), point1, point2);
					break;
			}

			initComplete = true;
		}

		#region Properties

		public string RegKey
		{
			get { return key; }
			set { key = value; }
		}

		public string Email
		{
			get { return email; }
			set { email = value; }
		}
		#endregion Properties


		#region Control event handlers

		private void OKButton_Click (object sender, RoutedEventArgs e)
		{
			// The || short-circuits, so an already valid registration just closes the window.
			// Otherwise SaveRegistration runs, and the window stays open if it returns false.
			if (validated  || RegistrationFile.SaveRegistration (email, key))
				Close();
		}

		private void EmailBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (initComplete)
			{
				// The caret is saved because assigning Text moves it, and it is restored after the
				// lowercased text is written back.
				int	index = emailBox.CaretIndex;
				email = emailBox.Text.Trim().ToLower();
				emailBox.Text = email;
				emailBox.CaretIndex = index;

				// 29 is 25 key characters plus four dashes, the form the key handler builds. An
				// email must be longer than four characters before the validator is asked.
				bool	unlocked = key.Length == 29
										&&  email.Length > 4
										&&  KeyIsOK();

				this.OKButton.IsEnabled = unlocked;
				this.LaterButton.IsEnabled = !unlocked;
				this.ActivateButton.IsEnabled = !unlocked;
				myGlobalData.Validated = unlocked;
			}
		}

		private void KeyBox_TextChanged (object sender, TextChangedEventArgs e)
		{
			if (initComplete)
			{
				int	index = this.keyBox.CaretIndex;
				this.key = this.keyBox.Text.ToUpper();

				// The loop reads key.Length on every pass because inserts and removals change it.
				// Dashes belong at 5, 11, 17 and 23. Typing "ABCDEF" reaches i=5 with 'F', so
				// "ABCDE-F" is produced and a caret at 6 moves to 7.
				for (int i = 0; i < key.Length; i++)
				{
					if (i > 0  &&  (i+1)%6 == 0)
					{	// Should be a delimiter ('-') here
						if (key[i] != '-')
						{
							this.key = this.key.Insert (i, "-");
							if (index >= i)
								index++;
						}
					}
					else
					{	// Should not be delimiter (or space) here
						if (key[i] == '-'  ||  key[i] == ' ')
						{
							// For positions past zero, stepping i back lets the loop's increment
							// revisit the character that shifted into this slot.
							this.key = this.key.Remove (i, 1);
							if (i > 0)
								i--;
							if (index > 1  &&  index >= i)
								index--;
						}
					}
				}

				this.keyBox.Text = key;
				this.keyBox.CaretIndex = index;

				bool	unlocked = key.Length == 29
										&&  email.Length > 4
										&&  KeyIsOK();

				OKButton.IsEnabled = unlocked;
				LaterButton.IsEnabled = !unlocked;
				ActivateButton.IsEnabled = !unlocked;
				myGlobalData.Validated = unlocked;
			}
		}

		private bool KeyIsOK()
		{
			return Validator.ValidateKey (email, key);
		}

		private void KeyBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			Key		k = e.Key;

			// Let through editing and navigation keys, and only the characters a key can contain
			switch (k)
			{
				case Key.Back:
				case Key.Tab:
				case Key.LeftShift:
				case Key.RightShift:
				case Key.LeftCtrl:
				case Key.RightCtrl:
				case Key.Home:
				case Key.End:
				case Key.Left:
				case Key.Right:
				case Key.Insert:
				case Key.Delete:
				case Key.D2:
				case Key.D3:
				case Key.D4:
				case Key.D7:
				case Key.D9:
				case Key.A:
				case Key.C:
				case Key.E:
				case Key.F:
				case Key.H:
				case Key.K:
				case Key.M:
				case Key.N:
				case Key.P:
				case Key.R:
				case Key.T:
				case Key.W:
				case Key.X:
				case Key.Y:
				case Key.Z:
				case Key.NumPad2:
				case Key.NumPad3:
				case Key.NumPad4:
				case Key.NumPad7:
				case Key.NumPad9:
					break;

				// Ctrl+V is let through so a key can be pasted, and pasted text is then
				// reformatted by KeyBox_TextChanged. A plain V is blocked because V is not a key
				// character.
				case Key.V:
					if (Keyboard.IsKeyDown (Key.LeftCtrl) || Keyboard.IsKeyDown (Key.RightCtrl))
						break;
					e.Handled = true;
					break;

				default:
					e.Handled = true;
					break;
			}
		}
		#endregion Control event handlers


		private void OpenURL(string url)
		{
			Process myProcess = new Process();
			string browserPath = RegistryHandler.GetSystemDefaultBrowser();
			// When the browser path is empty, the URL itself is started as the file with no
			// arguments, leaving the shell to open it.
			myProcess.StartInfo.FileName = browserPath.Length > 0 ? browserPath : url;
			myProcess.StartInfo.Arguments = browserPath.Length > 0 ? url : string.Empty;
			myProcess.Start();
		}


		private void Button_Click(object sender, RoutedEventArgs e)
		{
			OpenURL("https://www.product.example/register/");
		}
	}
}
