using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SyroMex
{
	/// <summary>
	/// Class to display warning dialog to the user about to perform an irreversible operation
	/// </summary>
	public partial class ConfirmDeleteDialog : Window
	{
		/// <summary>
		/// Local variables
		/// </summary>
		private bool isOK;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="globalData"></param>
		public ConfirmDeleteDialog(GlobalData globalData)
		{
			InitializeComponent();

			System.Windows.Point position1 = new System.Windows.Point(0.5, 1);
			System.Windows.Point position2 = new System.Windows.Point(0.5, 0);

			switch (globalData?.MyTheme)
			{
				case ThemeSelection.EBlack:
					tabControl1.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(250, 250, 250), System.Windows.Media.Color.FromRgb(200, 200, 200), position1, position2);
					this.Background = new SolidColorBrush(Color.FromRgb(0, 0, 0));
					break;

				case ThemeSelection.ESilver:
					tabControl1.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(255, 255, 255), System.Windows.Media.Color.FromRgb(235, 235, 235), position1, position2);
					this.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(150, 150, 150), System.Windows.Media.Color.FromRgb(210, 210, 210), position1, position2);
					break;
			}
		}

		/// <summary>
		/// Handler for User Confirming the operation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			isOK = true;
			Close();
		}

		/// <summary>
		/// Handler for User Cancelling the operation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Access to private variables
		/// </summary>
		public bool Ok
		{
			get { return isOK; }
		}

		public bool DoNotAskAgain
		{
			get { return checkBoxNoAsk.IsChecked.Value; }
		}
	}
}
