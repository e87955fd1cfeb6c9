using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SyroMex
{
	/// <summary>
	/// Dialog box for displaying the About info
	/// </summary>
	public partial class AboutBox : Window
	{
		/// <summary>
		/// Theme setting and constants
		/// </summary>
		private static int MyTheme;
		private const int WM_DWMCOMPOSITIONCHANGED = 798;

		/// <summary>
		/// Constructor
		/// </summary>
		public AboutBox()
		{
			InitializeComponent();

			//Version
			button1.IsEnabled = true;

			FileVersionInfo version = FileVersionInfo.GetVersionInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyroMex.exe"));
			string ver = String.Format(CultureInfo.InvariantCulture, "{0} v{1}.{2}.{3} {4}", version.ProductName, version.ProductMajorPart, version.ProductMinorPart,
				version.ProductBuildPart, version.Comments);
			HogVersion.Content = ver;
			HogCopyright.Content = version.LegalCopyright;
			System.Windows.Point position1 = new System.Windows.Point(0.5, 1);
			System.Windows.Point position2 = new System.Windows.Point(0.5, 0);

			switch ((ThemeSelection)MyTheme)
			{
				case ThemeSelection.EBlack:
					this.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(250, 250, 250), System.Windows.Media.Color.FromRgb(13, 3, 26), position1, position2);
					break;

				case ThemeSelection.ESilver:
					this.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(255, 255, 255), System.Windows.Media.Color.FromRgb(180, 180, 180), position1, position2);
					break;

				case ThemeSelection.EBlue:
					this.Background = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(255, 255, 255), System.Windows.Media.Color.FromRgb(176, 224, 255), position1, position2);
					break;
			}
		}

		/// <summary>
		/// Handler for User clicking the OK button to dismiss this dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button1_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Method to set the static variable to show the correct theme
		/// </summary>
		/// <param name="theme"></param>
		public static void SetTheme(int theme)
		{
			MyTheme = theme;
		}

		/// <summary>
		/// Called after the source is created but before the window is shown
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			if ((Environment.OSVersion.Version.Major >= 6) && (Environment.OSVersion.Version.Minor < 2))
			{
				try
				{
					GlassHelper.ExtendGlassFrame(this, new Thickness(-1, -1, -1, -1));

					System.Windows.Interop.WindowInteropHelper h = new System.Windows.Interop.WindowInteropHelper(this);
					System.Windows.Interop.HwndSource src = System.Windows.Interop.HwndSource.FromHwnd(h.Handle);
					src.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
				}
				catch (InvalidOperationException)
				{
					//it's only optional anyway, so ignore if there is no Glass API on this OS
				}
			}
		}

		/// <summary>
		/// Handler for the messages sent to the window
		/// </summary>
		/// <param name="hwnd"></param>
		/// <param name="msg"></param>
		/// <param name="wParam"></param>
		/// <param name="lParam"></param>
		/// <param name="handled"></param>
		/// <returns></returns>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WM_DWMCOMPOSITIONCHANGED)
			{
				try
				{
					GlassHelper.ExtendGlassFrame(this, new Thickness(-1));
					handled = true;
				}
				catch (InvalidOperationException)
				{
				}
			}
			return IntPtr.Zero;
		}
	}
}
