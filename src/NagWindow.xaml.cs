/*
 * Shows a window whose colors follow the chosen theme and whose activate button opens a
 * registration page before closing the window. OpenURL starts the default browser found in the
 * registry with the address as its argument, or hands the address to the shell itself when that
 * lookup yields an empty string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SyroMex
{
    /// <summary>
    /// Interaction logic for NagWindow.xaml
    /// </summary>
    public partial class NagWindow : Window
    {
        public NagWindow( GlobalData globalData )
        {
            this.InitializeComponent();
            // Brush points are relative to the control's bounds, so each gradient runs from bottom
            // centre (p1) to top centre (p2) and its first color sits at the bottom.
            Point p1 = new Point( 0.5, 1 );
            Point p2 = new Point( 0.5, 0 );

            // Themes other than these two leave the backgrounds set in XAML unchanged.
            switch( globalData.MyTheme )
            {
                case ThemeSelection.EBlack:
                    tabControl1.Background = new LinearGradientBrush(
                        Color.FromRgb( 250, 250, 250 ), Color.FromRgb( 200, 200, 200 ), p1, p2 );
                    Background = new SolidColorBrush( Color.FromRgb( 0, 0, 0 ) );
                    break;
                case ThemeSelection.ESilver:
                    tabControl1.Background = new LinearGradientBrush( Color.FromRgb( 255, 255, 255 ),
                        Color.FromRgb( 235, 235, 235 ), p1, p2 );
                    Background = new LinearGradientBrush( Color.FromRgb( 150, 150, 150 ),
                        Color.FromRgb( 210, 210, 210 ), p1, p2 );
                    break;
            }
        }

        void OpenURL( string url )
        {
            string browserPath = RegistryHandler.GetSystemDefaultBrowser();
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = browserPath.Length > 0 ? browserPath : url;
            process.StartInfo.Arguments = browserPath.Length > 0 ? url : string.Empty;
            process.Start();
        }

        void ActivateButton_Click( object sender, RoutedEventArgs e )
        {
            OpenURL( "https://www.vendor.example/register/" );
            Close();
        }
    }
}
