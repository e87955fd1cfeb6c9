// Stand-in for Microsoft's WPF Ribbon preview library (RibbonControlsLibrary.dll): only the members that SyroMex calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Microsoft.Windows.Controls.Ribbon
{
    /// <summary>
    /// The ribbon: the application menu, the quick access toolbar and the title at its top, then the tab strip
    /// and the selected tab's groups (Themes/Generic.xaml). Minimized, it keeps only the tab headers.
    /// </summary>
    public class Ribbon : TabControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(Ribbon));
        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.Register(nameof(IsMinimized), typeof(bool), typeof(Ribbon));
        public static readonly DependencyProperty QuickAccessToolBarProperty =
            DependencyProperty.Register(nameof(QuickAccessToolBar), typeof(RibbonQuickAccessToolBar), typeof(Ribbon));

        static Ribbon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(typeof(Ribbon)));
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        public RibbonQuickAccessToolBar QuickAccessToolBar
        {
            get { return (RibbonQuickAccessToolBar)GetValue(QuickAccessToolBarProperty); }
            set { SetValue(QuickAccessToolBarProperty, value); }
        }

        public RibbonApplicationMenu ApplicationMenu { get; set; }

        public RibbonTab SelectedTab
        {
            get { return SelectedItem as RibbonTab; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (ApplicationMenu != null && GetTemplateChild("PART_ApplicationMenuHost") is Menu host)
            {
                (ApplicationMenu.Parent as Menu)?.Items.Remove(ApplicationMenu);
                host.Items.Add(ApplicationMenu);
            }
        }
    }

    /// <summary>
    /// A tab of the ribbon: its header is its Label, and it holds its groups in a row
    /// </summary>
    [ContentProperty(nameof(Groups))]
    public class RibbonTab : TabItem
    {
        public RibbonTab()
        {
            Groups = RibbonContent.Row(this);
        }

        public UIElementCollection Groups { get; }

        public string Label
        {
            get { return Header as string; }
            set { Header = value; }
        }
    }

    /// <summary>
    /// A box captioned with its Command's LabelTitle, that holds its controls in a row
    /// </summary>
    [ContentProperty(nameof(Controls))]
    public class RibbonGroup : GroupBox
    {
        private RibbonCommand command;

        public RibbonGroup()
        {
            Controls = RibbonContent.Row(this);
        }

        public UIElementCollection Controls { get; }

        public RibbonCommand Command
        {
            get { return command; }
            set { command = value; Header = value?.LabelTitle; }
        }
    }

    /// <summary>
    /// A row of small buttons at the ribbon's top
    /// </summary>
    public class RibbonQuickAccessToolBar : StackPanel
    {
        public RibbonQuickAccessToolBar()
        {
            Orientation = Orientation.Horizontal;
        }
    }
}
