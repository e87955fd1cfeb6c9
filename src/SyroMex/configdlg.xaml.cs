/*
 * Lets the user pick a theme, a font size and four option flags, loading their current values from
 * Settings.Default in the constructor and writing them back only in OKButton_Click. Theme and font
 * picks are kept in mTheme and mFontSize as the user clicks, while checkbox states are read only
 * when OK is pressed. After the dialog closes, the caller reads Ok to learn whether
 * Settings.Default was changed.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SyroMex.Properties;

namespace SyroMex
{
	/// <summary>
	/// Config Dialog is the main User Interface
	/// </summary>
	public partial class ConfigDialog : Window
	{
		/// <summary>
		/// Local variables
		/// </summary>
		private bool mOk;
		/// <summary>
		/// Pending font size: it starts from the saved setting and is replaced whenever FontClicked
		/// runs.
		/// </summary>
		private uint mFontSize;
		private ThemeSelection mTheme;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConfigDialog()
		{
			InitializeComponent();
			mOk = false;

			System.Windows.Point position1 = new System.Windows.Point(0.5, 1);
			System.Windows.Point position2 = new System.Windows.Point(0.5, 0);

			// Any other theme string, including null, takes the Blue branch, which keeps the
			// default backgrounds and selects the third theme entry.
			switch (Settings.Default.Theme)
			{
				case "Black":
					tabControl1.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(250, 250, 250), System.Windows.Media.Color.FromRgb(200, 200, 200), position1, position2);
					this.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));

					ThemeBox.SelectedIndex = 0;
					mTheme = ThemeSelection.EBlack;
					break;

				case "Silver":
					tabControl1.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(255, 255, 255), System.Windows.Media.Color.FromRgb(235, 235, 235), position1, position2);
					this.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(150, 150, 150), System.Windows.Media.Color.FromRgb(210, 210, 210), position1, position2);

					ThemeBox.SelectedIndex = 1;
					mTheme = ThemeSelection.ESilver;
					break;

				case "Blue":
				default:
					ThemeBox.SelectedIndex = 2;
					mTheme = ThemeSelection.EBlue;
					break;
			}

			mFontSize = Settings.Default.FontSize;
			// Maps the size to a FontBox index. Sizes 9 to 12 subtract 9 (11 gives 2), 14 gives 4
			// and 16 gives 5. Any other size selects index 3 (the 12 entry), but mFontSize keeps
			// the unmatched value until the user picks a size.
			switch (mFontSize)
			{
				case 9:
				case 10:
				case 11:
				case 12:
					FontBox.SelectedIndex = (int)(mFontSize - 9);
					break;

				case 14:
					FontBox.SelectedIndex = 4;
					break;

				case 16:
					FontBox.SelectedIndex = 5;
					break;

				default:
					FontBox.SelectedIndex = 3;
					break;
			}

			// The checkbox shows the inverse of NoConfirmation, so checked means confirmation is
			// asked; OK inverts it back.
			WarningCheckBox.IsChecked = !Settings.Default.NoConfirmation;
			ProtectCheckBox.IsChecked = Settings.Default.ProtectSystem;
			RemovableCheckBox.IsChecked = Settings.Default.ScanRemovable;
			MappedCheckBox.IsChecked = Settings.Default.ScanMapped;
		}

		/// <summary>
		/// Return the Status of the dialog on exit
		/// </summary>
		public bool Ok
		{
			get { return mOk; }
		}

		/// <summary>
		/// Handlers for all the events that happen within this dialog
		/// </summary>
		private void BlackThemeClicked(object sender, RoutedEventArgs e)
		{
			mTheme = ThemeSelection.EBlack;
		}

		private void SilverThemeClicked(object sender, RoutedEventArgs e)
		{
			mTheme = ThemeSelection.ESilver;
		}

		private void BlueThemeClicked(object sender, RoutedEventArgs e)
		{
			mTheme = ThemeSelection.EBlue;
		}

		private void FontClicked(object sender, RoutedEventArgs e)
		{
			ComboBoxItem item = (ComboBoxItem)sender;
			// The item's text is parsed with the invariant culture and truncated to uint, so "14"
			// gives 14.
			mFontSize = (uint)double.Parse(item.Content.ToString(), CultureInfo.InvariantCulture);
		}

		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			// mTheme is turned back into the strings the constructor reads, and any other value is
			// saved as "Blue".
			switch (mTheme)
			{
				case ThemeSelection.EBlack:
					Settings.Default.Theme = "Black";
					break;

				case ThemeSelection.ESilver:
					Settings.Default.Theme = "Silver";
					break;

				case ThemeSelection.EBlue:
				default:
					Settings.Default.Theme = "Blue";
					break;
			}

			Settings.Default.FontSize = mFontSize;
			// IsChecked.Value requires each checkbox to hold true or false, not null.
			Settings.Default.NoConfirmation = !WarningCheckBox.IsChecked.Value;
			Settings.Default.ProtectSystem = ProtectCheckBox.IsChecked.Value;
			Settings.Default.ScanRemovable = RemovableCheckBox.IsChecked.Value;
			Settings.Default.ScanMapped = MappedCheckBox.IsChecked.Value;

			// mOk is set only here, so Ok is true only when OK closed the dialog.
			mOk = true;

			Close();
		}
	}
}
