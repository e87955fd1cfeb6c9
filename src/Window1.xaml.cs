/*
 * Finds large files, duplicate files and clean-up candidates (crash dumps, the hibernation file,
 * *.tmp and *.bak files) on the drives the user picks. The user then moves found files into a
 * second list and deletes them. Each Find starts a worker thread that walks the selected drives
 * and raises private events; their handlers queue the results on the dispatcher, which appends to
 * the found list and updates two status areas, and a final completion event returns the window to
 * its ready state. The duplicate search keeps a size-sorted linked list of candidates, drops files
 * with unique sizes, digests the rest in two passes and regroups equal digests before showing them
 * in sets. The busy flag and the shared globaldata object, with its Aborted flag polled by every
 * walk, tie the UI to the worker, and both visible lists stay ordered by each item's ListPosition
 * so moved items return to their original place.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Microsoft.Windows.Controls.Ribbon;
using System.Reflection;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;

namespace SyroMex
{
    public partial class Window1
    {
        /// <summary>
        /// Win32 error code for a missing file, compared with Win32Exception.NativeErrorCode when
        /// opening a file or folder fails, to pick the message text.
        /// </summary>
        private const int ERROR_FILE_NOT_FOUND = 2;
        /// <summary>
        /// Win32 error code for access denied, used the same way to add a permission hint to the
        /// message box.
        /// </summary>
        private const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// Binary size units: MB is 1,048,576 bytes and GB is declared long, so multiples such as
        /// 1024L * GB (1 TiB) are computed in 64 bits.
        /// </summary>
        private const int MB = 1024 * 1024;
        private const long GB = 1024L * MB;

        /// <summary>
        /// Theme dictionaries taken from the window's merged resources in the constructor; only one
        /// of them stays merged at a time, and SetTheme swaps them.
        /// </summary>
        private readonly ResourceDictionary BlueTheme;
        private readonly ResourceDictionary BlackTheme;
        private readonly ResourceDictionary SilverTheme;

        /// <summary>
        /// Backgrounds as defined in markup, kept so the Blue theme can restore the original
        /// brushes after Black or Silver replaced them.
        /// </summary>
        private readonly LinearGradientBrush WindowBackground;
        private readonly LinearGradientBrush BlueBackground;
        private readonly LinearGradientBrush YellowBackground;
        private readonly LinearGradientBrush StatusBackground;

        /// <summary>
        /// Running totals for the delete list, in bytes and items: SelectItem raises them, and
        /// every path that takes an item out of that list lowers them; ReportSelectionSize displays
        /// them.
        /// </summary>
        private long deleteSize = 0;
        private int deleteCount = 0;
        /// <summary>
        /// Environment.TickCount value at the last "Scan:" status post in the duplicate walk, used
        /// to limit those posts to one per 100 ms.
        /// </summary>
        private int Ticker = 0;
        /// <summary>
        /// Minimum size in bytes for the large-file search, replaced from FileSizeBox each time
        /// that search starts.
        /// </summary>
        private long minSize;
        /// <summary>
        /// Inclusive size window for duplicate candidates, filled from the two size boxes through
        /// GetFileSizeParameter when a duplicate search starts.
        /// </summary>
        private long dMinSize;
        private long dMaxSize;
        /// <summary>
        /// True from GoBusy to GoReady; while set, Find aborts instead of starting, key shortcuts
        /// are ignored and closing the window is cancelled.
        /// </summary>
        private bool busy = false;
        /// <summary>
        /// False while InitializeComponent loads the markup, so the size-box selection handlers
        /// ignore the changes that loading causes; the constructor sets it true later.
        /// </summary>
        private readonly bool InitComplete = false;
        /// <summary>
        /// Ribbon minimized state saved by GoBusy before it forces the ribbon minimized, and
        /// restored by GoReady.
        /// </summary>
        private bool RibbonWasMinimized;
        /// <summary>
        /// Wildcard passed to GetFiles by the large-file and duplicate walks; taken from the tab's
        /// mask box, or "*.*" when that box is empty.
        /// </summary>
        private string searchPattern;
        /// <summary>
        /// Filters copied from the ribbon selection by Find before a worker starts, so the worker
        /// reads plain fields rather than UI state.
        /// </summary>
        private bool includeNormalFiles = false;
        private bool includeSysFiles = false;
        private bool includeHiddenFiles = false;
        private bool includeReadOnlyFiles = false;
        private bool includeOrphanFiles = false;
        private bool includeTmpFiles = false;
        private bool includeBakFiles = false;
        /// <summary>
        /// Which tab was active when GoBusy ran, so GoReady resets the bold font on the same tab
        /// even though all tabs were disabled in between.
        /// </summary>
        private bool LFSelected = false;
        private bool DTSelected = false;
        private bool CUSelected = false;
        
        /// <summary>
        /// Created only when the registration check in the constructor fails; it fires once and
        /// shows the nag dialog.
        /// </summary>
        private readonly DispatcherTimer startupTimer; 

        /// <summary>
        /// Raised on worker threads; the handlers wired in the constructor re-post the work to the
        /// dispatcher rather than touching controls directly.
        /// </summary>
        private event EventHandler<UserRequestEventArgs> OnUserRequest;
        private event EventHandler<FileRequestEventArgs> OnFileRequest;
        private event EventHandler<UserRequestEventArgs> OnStatusUpdate;

        /// <summary>
        /// Which search produced the current found list; it turns duplicate styling on and makes
        /// ReportSelectionSize and SetTheme re-mark duplicate sets.
        /// </summary>
        private ListSelection currentList = ListSelection.eLarge;
        /// <summary>
        /// Worker thread started by the most recent StartFindingLargeFiles, StartFindingDupeFiles
        /// or StartCleanUp call.
        /// </summary>
        private Thread aThread = null;

        /// <summary>
        /// Filter toggles built in the constructor; the keyboard handler flips them together with
        /// FileTypeArray.ToggleType so the button and the selection stay in step.
        /// </summary>
        private readonly RibbonToggleButton TypeNormalButton;
        private readonly RibbonToggleButton TypeSystemButton;
        private readonly RibbonToggleButton TypeHiddenButton;
        private readonly RibbonToggleButton TypeReadonlyButton;
        private readonly RibbonToggleButton CatOrphanButton;
        private readonly RibbonToggleButton CatTempButton;
        private readonly RibbonToggleButton CatBakButton;

        /// <summary>
        /// The found list and the delete list behind the two list views, bound through DataContext
        /// so that collection changes show immediately.
        /// </summary>
        private readonly ObservableCollection<FileData> FoundFileList = new ();
        private readonly ObservableCollection<FileData> DeleteFileList = new ();
        /// <summary>
        /// Duplicate candidates kept in ascending file-size order by AddPotentialDupe; filled by
        /// the duplicate walk and cleared when the duplicate search ends.
        /// </summary>
        private readonly LinkedList<SimpleFileData> CandidateFileList = new ();
        /// <summary>
        /// Saved window rectangle, tested against each monitor's bounds at startup.
        /// </summary>
        private System.Drawing.Rectangle Bounds;


        /// <summary>
        /// State shared with dialogs, file items and the worker threads: counters, the Aborted and
        /// Validated flags and the current theme.
        /// </summary>
        protected GlobalData globaldata = new();

        /// <summary>
        /// Identifies which combo box an index came from, because the same index maps to a
        /// different size in each box.
        /// </summary>
        private enum BoxSelection
        {
            eLargeMinimum = 0,
            eDupeMinimum = 1,
            eDupeMaximum = 2,
        }
        /// <summary>
        /// Kind of search behind the found list, set by Find before the worker starts.
        /// </summary>
        private enum ListSelection
        {
            eLarge = 0,
            eDupes = 1,
            eCleanUp = 2,
        }

        /// <summary>
        /// Restores the saved placement and theme, builds the drive and filter toggles, wires the
        /// worker events to their dispatcher handlers and schedules the nag dialog when no valid
        /// registration is found.
        /// </summary>
        public Window1()
        {
            InitializeComponent();

            // Negative saved coordinates are replaced by 1; the saved width and height are used as
            // they are.
            if ((Properties.Settings.Default.x1 < 0.0))
            { Left = 1; } else { Left = Properties.Settings.Default.x1; }
            if ((Properties.Settings.Default.y1 < 0.0))
            { Top = 1; } else { Top = Properties.Settings.Default.y1; }
            Width = Properties.Settings.Default.x2;
            Height = Properties.Settings.Default.y2;

            // The whole rectangle must fit inside one screen; a window straddling two monitors or
            // saved on a monitor that is gone fails the test and is moved to 1,1 with its size
            // kept.
            Bounds = new System.Drawing.Rectangle((int)Left, (int)Top, (int)Width, (int)Height);

            bool isInScreenBounds = false;

            foreach (System.Windows.Forms.Screen scrn in System.Windows.Forms.Screen.AllScreens)
            {
                if (scrn.Bounds.Contains(Bounds))
                    { isInScreenBounds = true; break; }
            }

            if (!isInScreenBounds)
            {
                Left = 1;
                Top = 1;
            }

            // The markup merges three theme dictionaries in the order Silver, Black, Blue;
            // references to all three are taken before any is removed.
            SilverTheme = ResDict.MergedDictionaries.ElementAt(0);
            BlackTheme = ResDict.MergedDictionaries.ElementAt(1);
            BlueTheme = ResDict.MergedDictionaries.ElementAt(2);
            // The markup brushes are captured before SetTheme can replace them; the casts need
            // those backgrounds to be LinearGradientBrush in the markup.
            BlueBackground = (LinearGradientBrush)FileListBox.Background;
            WindowBackground = (LinearGradientBrush)Background;
            YellowBackground = (LinearGradientBrush)DeleteListBox.Background;
            StatusBackground = (LinearGradientBrush)statusBar1.Background;

            // Index 2 is removed before index 1 so the second removal still hits Black; afterwards
            // only Silver remains, at index 0, which is the slot SetTheme's RemoveAt(0) drops.
            ResDict.MergedDictionaries.RemoveAt(2);
            ResDict.MergedDictionaries.RemoveAt(1);

            // Any saved theme name other than "Black" or "Silver" falls back to Blue.
            switch (Properties.Settings.Default.Theme)
            {
                case "Black": SetTheme(ThemeSelection.EBlack); break;
                case "Silver": SetTheme(ThemeSelection.ESilver); break;
                default: SetTheme(ThemeSelection.EBlue); break;
            }

            DeleteListBox.FontSize = FileListBox.FontSize = Properties.Settings.Default.FontSize;

            FileListBox.DataContext = FoundFileList;
            DeleteListBox.DataContext = DeleteFileList;

            Closing += Window1_Closing;

            // Must be true before InitializeRibbonDiskGroups runs, so that method clears any disk
            // buttons already in the groups; a readonly field can still be assigned here because
            // this is the constructor.
            InitComplete = true;
            InitializeRibbonDiskGroups();

            // Each filter toggle uses a command whose parameter letter matches the one Find and
            // the keyboard handler use with FileTypeArray: N, S, H, R for types and O, T, B for
            // categories. Only Normal and Orphan start checked.
            FileTypeCommand normalCommand = new (
                "Normal",
                new BitmapImage(new Uri("Images\\file.png", UriKind.Relative)),
                null,
                "Files that don't have either System, Hidden or Read-only status.",
                "N");
            TypeNormalButton = new RibbonToggleButton()
            {
                FontSize = 11,
                Command = normalCommand,
                CommandParameter = "N",
                IsChecked = true,
                Name = "NormalButton"
            };
            IncludeGroup.Controls.Add(TypeNormalButton);

            FileTypeCommand systemCommand = new (
                "System",
                new BitmapImage(new Uri("Images\\SysFiles.png", UriKind.Relative)),
                null,
                "Finding and deleting System files may require that you Run this program as admininistrator.\nYou must also be very careful not to delete any files that are essential to the functioning of your computer!",
                "S");
            TypeSystemButton = new RibbonToggleButton()
            {
                FontSize = 11,
                Command = systemCommand,
                CommandParameter = "S"
            };
            IncludeGroup.Controls.Add(TypeSystemButton);

            FileTypeCommand hiddenCommand = new (
                "Hidden",
                new BitmapImage(new Uri("Images\\Hidden.png", UriKind.Relative)),
                null,
                "Hidden files are not visible by default.\nBear in mind that a System file is also often Hidden and Read-only.",
                "H");
            TypeHiddenButton = new RibbonToggleButton()
            {
                FontSize = 11,
                Command = hiddenCommand,
                CommandParameter = "H"
            };
            IncludeGroup.Controls.Add(TypeHiddenButton);

            FileTypeCommand readOnlyCommand = new (
                "Read-only",
                new BitmapImage(new Uri("Images\\readonly.png", UriKind.Relative)),
                null,
                "Protected from over-writing and deletion.\nBear in mind that a System file is also often Hidden and perhaps Read-only.",
                "R");
            TypeReadonlyButton = new RibbonToggleButton()
            {
                FontSize = 11,
                Command = readOnlyCommand,
                CommandParameter = "R"
            };
            IncludeGroup.Controls.Add(TypeReadonlyButton);

            // Index 0 of the large-file size box means 100 MB (see GetFileSizeParameter).
            FileSizeBox.SelectedIndex = 0;

            FileCategoryCommand orphanCommand = new (
                "Orphan",
                new BitmapImage(new Uri("Images\\ofile.png", UriKind.Relative)),
                null,
                "Orphan files include old memory dump files, hibernation image files, etc.",
                "O");
            CatOrphanButton = new RibbonToggleButton()
            {
                FontSize = 11,
                Command = orphanCommand,
                CommandParameter = "O",
                IsChecked = true
            };
            IncludeCats.Controls.Add(CatOrphanButton);

            FileCategoryCommand tempCommand = new (
                "Temp",
                new BitmapImage(new Uri("Images\\tmpfile.png", UriKind.Relative)),
                null,
                "Temp files include files in the Temp directories and other files with a *.TMP extension.",
                "T");
            CatTempButton = new RibbonToggleButton()
            {
                FontSize = 11,
                Command = tempCommand,
                CommandParameter = "T",
            };
            IncludeCats.Controls.Add(CatTempButton);

            FileCategoryCommand backupCommand = new (
                "Backup",
                new BitmapImage(new Uri("Images\\bakfile.png", UriKind.Relative)),
                null,
                "Some programs create local backup copies with a *.BAK extension. You will need to look at the rest of the filename to determine if you want to keep the file.",
                "B");
            CatBakButton = new RibbonToggleButton()
            {
                FontSize = 11,
                Command = backupCommand,
                CommandParameter = "B"
            };
            IncludeCats.Controls.Add(CatBakButton);

            // One command instance serves the Go buttons on all three tabs; Find decides what to
            // search by the selected tab.
            ActionCommand findCommand = new (
                this,
                "Go",
                new BitmapImage(new Uri("Images\\Find.png", UriKind.Relative)),
                new BitmapImage(new Uri("Images\\Find.png", UriKind.Relative)),
                "While searching, the Find button turns into a Stop button, and you can cancel the search by clicking it.");
            GoDupeButton.Command = findCommand;
            GoCleanButton.Command = findCommand;
            GoBigButton.Command = findCommand;

            // Worker events go to handlers that forward to the dispatcher at different priorities,
            // which fixes the order in which the UI sees results and completion.
            OnFileRequest += FileRequestHandler;
            OnUserRequest += UserRequestHandler;
            OnStatusUpdate += StatusUpdateHandler;

            // Starting values only; minSize and the duplicate window are replaced from the combo
            // boxes when a search starts. dMaxSize here is 1024 GB.
            minSize = 5 * MB;
            dMinSize = 1;
            dMaxSize = 1024L * GB;
            searchPattern = "*.*";
            MyRibbon.IsMinimized = Properties.Settings.Default.RibbonMini;
            // Keys pressed in the panel go to MyRibbon_KeyDown.
            MyPanel.KeyDown += MyRibbon_KeyDown;
            DupeTab.Focus();

            // check for registration...

            globaldata.Validated = false;
            RegInfo r = RegistrationFile.ReadRegistration();
            string key = r.RegistrationKey;
            string email = r.EmailAddress;

            // A missing key or email, or a failed Validator.ValidateKey check, schedules the nag
            // dialog on a timer instead of showing it while the window is still being built.
            if ((key.Length == 0) || (email.Length == 0) || (!Validator.ValidateKey(email, key)))
            {
                // The interval is the difference of two DateTime.Now readings taken five seconds
                // apart, so it comes out as roughly five seconds.
                startupTimer = new DispatcherTimer
                {
                    Interval = DateTime.Now.AddSeconds(5) - DateTime.Now
                };
                startupTimer.Tick += OnTimerEvent;
                startupTimer.IsEnabled = true;
            }
        }

        /// <summary>
        /// The timer is disabled first, so the dialog appears once; ShowDialog blocks until the nag
        /// window closes.
        /// </summary>
        private void OnTimerEvent(object source, EventArgs e)
        {
            startupTimer.IsEnabled = false;
            NagWindow nagScreen = new (globaldata)
            {
                Owner = this
            };
            nagScreen.ShowDialog();
        }

        /// <summary>
        /// Flips the drive toggle whose command label equals the key name (Key.D gives "D") in the
        /// disk group of the selected tab, and passes that button's letter-plus-marker parameter to
        /// DiskArray.ToggleDisk. It returns after the first match; a letter with no listed drive
        /// changes nothing.
        /// </summary>
        private void ToggleDisk(Key key)
        {
            string diskname = key.ToString();
            if (diskname.Length > 0)
            {
                if (DupeTab.IsSelected)
                {
                    foreach (RibbonToggleButton button in DFDisks.Controls)
                    {
                        RibbonCommand command = (RibbonCommand)button.Command;
                        if (command != null)
                        {
                            if (command.LabelTitle == diskname)
                            {
                                button.IsChecked = (!button.IsChecked);
                                DiskArray.ToggleDisk((string)button.CommandParameter);
                                return;
                            }
                        }
                    }
                }
                else if (CUTab.IsSelected)
                {
                    foreach (RibbonToggleButton button in CUDisks.Controls)
                    {
                        RibbonCommand command = (RibbonCommand)button.Command;
                        if (command != null)
                        {
                            if (command.LabelTitle == diskname)
                            {
                                button.IsChecked = (!button.IsChecked);
                                DiskArray.ToggleDisk((string)button.CommandParameter);
                                return;
                            }
                        }
                    }
                }
                else if (LFTab.IsSelected)
                {
                    foreach (RibbonToggleButton button in LFDisks.Controls)
                    {
                        RibbonCommand command = (RibbonCommand)button.Command;
                        if (command != null)
                        {
                            if (command.LabelTitle == diskname)
                            {
                                button.IsChecked = (!button.IsChecked);
                                DiskArray.ToggleDisk((string)button.CommandParameter);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the letters C through Z reach ToggleDisk; A, B and every other key are ignored.
        /// </summary>
        private void CheckForDiskToToggle(Key key)
        {
            switch (key)
            {

                case Key.C:
                case Key.D:
                case Key.E:
                case Key.F:
                case Key.G:
                case Key.H:
                case Key.I:
                case Key.J:
                case Key.K:
                case Key.L:
                case Key.M:
                case Key.N:
                case Key.O:
                case Key.P:
                case Key.Q:
                case Key.R:
                case Key.S:
                case Key.T:
                case Key.U:
                case Key.V:
                case Key.W:
                case Key.X:
                case Key.Y:
                case Key.Z:
                    {
                        ToggleDisk(key);
                        break;
                    }
            }
        }

        /// <summary>
        /// Keyboard shortcuts, all ignored while a search runs. Ctrl+letter toggles a drive. Alt
        /// combinations arrive as Key.System, so the other key being held is read with
        /// Keyboard.IsKeyDown.
        /// </summary>
        private void MyRibbon_KeyDown(object sender, KeyEventArgs e)
        {
            if (!busy)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    CheckForDiskToToggle(e.Key);
                    return;
                }
                switch (e.Key)
                {
                    case Key.F1:
                        {
                            System.Windows.Forms.Help.ShowHelp(null, "help.chm");
                            break;
                        }
                    // Alt+L, Alt+C and Alt+D select a tab; they are tested before the filter
                    // letters, so for example Alt+D always selects the Duplicates tab.
                    case Key.System:
                        {
                            if (Keyboard.IsKeyDown(Key.L))
                            {
                                LFTab.IsSelected = true;
                                e.Handled = true;
                                break;
                            }
                            if (Keyboard.IsKeyDown(Key.C))
                            {
                                CUTab.IsSelected = true;
                                e.Handled = true;
                                break;
                            }
                            if (Keyboard.IsKeyDown(Key.D))
                            {
                                DupeTab.IsSelected = true;
                                e.Handled = true;
                                break;
                            }
                            // N, S, H and R toggle file types only on the large-file tab, and O, T
                            // and B toggle categories only on the clean-up tab. Because this is an
                            // else-if chain, the first held letter decides; if it does not apply
                            // to the current tab, nothing happens and the event stays unhandled.
                            if (Keyboard.IsKeyDown(Key.N))
                            {
                                if (LFTab.IsSelected)
                                {
                                    TypeNormalButton.IsChecked = !TypeNormalButton.IsChecked;
                                    FileTypeArray.ToggleType("N");
                                    e.Handled = true;
                                    break;
                                }
                            }
                            else if (Keyboard.IsKeyDown(Key.S))
                            {
                                if (LFTab.IsSelected)
                                {
                                    TypeSystemButton.IsChecked = !TypeSystemButton.IsChecked;
                                    FileTypeArray.ToggleType("S");
                                    e.Handled = true;
                                    break;
                                }
                            }
                            else if (Keyboard.IsKeyDown(Key.H))
                            {
                                if (LFTab.IsSelected)
                                {
                                    TypeHiddenButton.IsChecked = !TypeHiddenButton.IsChecked;
                                    FileTypeArray.ToggleType("H");
                                    e.Handled = true;
                                    break;
                                }
                            }
                            else if (Keyboard.IsKeyDown(Key.R))
                            {
                                if (LFTab.IsSelected)
                                {
                                    TypeReadonlyButton.IsChecked = !TypeReadonlyButton.IsChecked;
                                    FileTypeArray.ToggleType("R");
                                    e.Handled = true;
                                    break;
                                }
                            }
                            else if (Keyboard.IsKeyDown(Key.O))
                            {
                                if (CUTab.IsSelected)
                                {
                                    CatOrphanButton.IsChecked = !CatOrphanButton.IsChecked;
                                    FileTypeArray.ToggleType("O");
                                    e.Handled = true;
                                    break;
                                }
                            }
                            else if (Keyboard.IsKeyDown(Key.T))
                            {
                                if (CUTab.IsSelected)
                                {
                                    CatTempButton.IsChecked = !CatTempButton.IsChecked;
                                    FileTypeArray.ToggleType("T");
                                    e.Handled = true;
                                    break;
                                }
                            }
                            else if (Keyboard.IsKeyDown(Key.B))
                            {
                                if (CUTab.IsSelected)
                                {
                                    CatBakButton.IsChecked = !CatBakButton.IsChecked;
                                    FileTypeArray.ToggleType("B");
                                    e.Handled = true;
                                    break;
                                }
                            }
                            else
                            {
                                // Reached only when none of the filter letters is held: G runs
                                // Find, X, Z and M focus the size and mask boxes of the current
                                // tab, and Alt+Right or Alt+Left move selected items between the
                                // lists.
                                if (Keyboard.IsKeyDown(Key.G))
                                {
                                    Find();
                                    e.Handled = true;
                                    break;
                                }
                                if (Keyboard.IsKeyDown(Key.X))
                                {
                                    if (DupeTab.IsSelected)
                                    {
                                        DMaxFileSizeBox.Focus();
                                        e.Handled = true;
                                        break;
                                    }
                                }
                                else if (Keyboard.IsKeyDown(Key.Z))
                                {
                                    if (LFTab.IsSelected)
                                    {
                                        FileSizeBox.Focus();
                                        e.Handled = true;
                                        break;
                                    }
                                    if (DupeTab.IsSelected)
                                    {
                                        DMinFileSizeBox.Focus();
                                        e.Handled = true;
                                        break;
                                    }
                                }
                                else if (Keyboard.IsKeyDown(Key.M))
                                {
                                    if (LFTab.IsSelected)
                                    {
                                        fileMask.Focus();
                                        e.Handled = true;
                                        break;
                                    }
                                    if (DupeTab.IsSelected)
                                    {
                                        DupeFileMask.Focus();
                                        e.Handled = true;
                                    }
                                }
                                else
                                {
                                    if (Keyboard.IsKeyDown(Key.Right))
                                    {
                                        SelectItems();
                                        e.Handled = true;
                                        break;
                                    }
                                    if (Keyboard.IsKeyDown(Key.Left))
                                    {
                                        UnSelectItems();
                                        e.Handled = true;
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }


        /// <summary>
        /// Settings are saved on every close attempt, and the close is cancelled while a search
        /// runs.
        /// </summary>
        private void Window1_Closing(object sender, CancelEventArgs e)
        {
            SaveDefaults();
            e.Cancel = busy;
        }

        /// <summary>
        /// Rebuilds the three drive groups: each scannable drive gets one toggle in LFDisks, one in
        /// DFDisks and one in CUDisks, and all three share a single DiskCommand for that drive.
        /// </summary>
        private void InitializeRibbonDiskGroups()
        {
            DupeTab.IsSelected = true;
            CUTab.IsSelected = true;
            LFTab.IsSelected = true;

            if (InitComplete)
            {
                // Buttons are copied into a separate collection first, because removing them from
                // Controls while enumerating it would break the enumeration.
                Collection<RibbonToggleButton> lstDF = new ();
                foreach (RibbonToggleButton button in DFDisks.Controls)
                {
                    lstDF.Add(button);
                }
                foreach (RibbonToggleButton button in lstDF)
                {
                    DFDisks.Controls.Remove(button);
                }
                DFDisks.Controls.Clear();

                Collection<RibbonToggleButton> lstCU = new();
                foreach (RibbonToggleButton button in CUDisks.Controls)
                {
                    lstCU.Add(button);
                }
                foreach (RibbonToggleButton button in lstCU)
                {
                    CUDisks.Controls.Remove(button);
                }
                CUDisks.Controls.Clear();

                DupeTab.IsSelected = true;
                Collection<RibbonToggleButton> lstLF = new();
                foreach (RibbonToggleButton button in LFDisks.Controls)
                {
                    lstLF.Add(button);
                }
                foreach (RibbonToggleButton button in lstLF)
                {
                    LFDisks.Controls.Remove(button);
                }
                LFDisks.Controls.Clear();
            }

            BitmapImage imageDisk = new (new Uri("Images\\WinHD2.png", UriKind.Relative));

            // If GetDrives fails, the message is shown and the loop below uses DiskArray.allDrives
            // as it was before this call.
            try
            {
                DiskArray.allDrives = DriveInfo.GetDrives();
            }
            catch (SystemException e)
            {
                MessageBox.Show(e.Message, Properties.Resources.ProgramName);
            }

            // Tab-order base: the n-th listed drive gets 31000 + n in the large-file group, plus
            // 1000 in the duplicate group and plus 2000 in the clean-up group; the first drive
            // gets 31001, 32001 and 33001.
            int index = 31000;

            foreach (var d in DiskArray.allDrives)
            {
                bool isit = false;
                string drtype = "Hard drive";

                try
                {
                    // Fixed drives are always listed. CD-ROM and removable drives need the
                    // ScanRemovable setting and a non-zero TotalSize, network drives need
                    // ScanMapped, and RAM disks must be larger than 4 GB; other types are skipped.
                    // TotalSize throws IOException when the device is not ready, which leaves isit
                    // false.
                    switch (d.DriveType)
                    {
                        case DriveType.CDRom:
                            {
                                drtype = "CD-ROM";
                                try // TotalSize may throw IOException if there is no disk in the drive.
                                {
                                    isit = (Properties.Settings.Default.ScanRemovable) && (d.TotalSize > 0);
                                }
                                catch (IOException)
                                {
                                }

                                break;
                            }
                        case DriveType.Fixed:
                            {
                                isit = true;
                                break;
                            }
                        case DriveType.Ram:
                            {
                                drtype = "RAM Disk";
                                // Only scan RAM drives that are large enough not to be log files, etc.
                                // Tests for TotalSize > 4GB, as this will throw IOException if device not ready.
                                try
                                {
                                    isit = (d.TotalSize > (4 * GB));
                                }
                                catch (IOException)
                                {
                                }
                                break;
                            }
                        case DriveType.Removable:
                            {
                                drtype = "Removable";
                                try // TotalSize may throw IOException if there is no disk in the drive.
                                {
                                    isit = (Properties.Settings.Default.ScanRemovable) && (d.TotalSize > 0);
                                }
                                catch (IOException)
                                {
                                }
                                break;
                            }
                        case DriveType.Network:
                            {
                                drtype = "Network";
                                try
                                {
                                    isit = (Properties.Settings.Default.ScanMapped && (d.TotalSize > 0));
                                }
                                catch (IOException)
                                {
                                }
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
                catch (IOException)
                {
                }

                if (isit)
                {
                    // The drive letter is the first character of Name, so "C:\" gives "C".
                    RibbonCommand rc = new DiskCommand(
                        d.Name.Substring(0, 1),
                        drtype,
                        d.VolumeLabel,
                        d.TotalSize,
                        d.AvailableFreeSpace,
                        imageDisk);
                    // The suffixes ^, & and $ tell DiskArray.ToggleDisk which group's selection to
                    // change. Only drive C starts checked, and the duplicate and clean-up buttons
                    // copy that state.
                    RibbonToggleButton rb = new RibbonToggleButton()
                    {
                        FontSize = 12,
                        Command = rc,
                        TabIndex = ++index,
                        CommandParameter = d.Name.Substring(0, 1) + "^",
                        IsChecked = (d.Name.Substring(0, 1) == "C"),
                        IsTabStop = true
                    };
                    DupeTab.IsSelected = true;
                    LFDisks.Controls.Add(rb);
                    RibbonToggleButton rbDT = new RibbonToggleButton()
                    {
                        FontSize = 12,
                        Command = rc,
                        CommandParameter = d.Name.Substring(0, 1) + "&",
                        IsChecked = rb.IsChecked,
                        TabIndex = index + 1000,
                        IsTabStop = true
                    };
                    CUTab.IsSelected = true;
                    DFDisks.Controls.Add(rbDT);
                    RibbonToggleButton rbCU = new RibbonToggleButton()
                    {
                        FontSize = 12,
                        Command = rc,
                        CommandParameter = d.Name.Substring(0, 1) + "$",
                        IsChecked = rb.IsChecked,
                        TabIndex = index + 2000,
                        IsTabStop = true
                    };
                    DupeTab.IsSelected = true;
                    CUDisks.Controls.Add(rbCU);
                }
            }
            // Each tab's layout is updated, and the Duplicates tab is left selected.
            DupeTab.UpdateLayout();
            CUTab.UpdateLayout();
            LFTab.UpdateLayout();
            DupeTab.IsSelected = true;
        }

        /// <summary>
        /// Puts the UI into search mode: disables the list actions, tabs, quick-access bar and
        /// application menu, bolds the active tab, relabels Find as Stop, minimizes the ribbon and
        /// starts the indeterminate progress bar. GoReady undoes each of these steps.
        /// </summary>
        private void GoBusy()
        {
            busy = true;
            DeleteButton.IsEnabled = false;
            SelectButton.IsEnabled = false;
            UnSelectButton.IsEnabled = false;
            findButton.Content = "_Stop";
            LFSelected = LFTab.IsSelected;
            DTSelected = DupeTab.IsSelected;
            CUSelected = CUTab.IsSelected;
            if (LFSelected)
            {
                LFTab.FontWeight = FontWeights.Bold;
            }
            else if (DTSelected)
            {
                DupeTab.FontWeight = FontWeights.Bold;
            }
            else if (CUSelected)
            {
                CUTab.FontWeight = FontWeights.Bold;
            }
            LFTab.IsEnabled = false;
            DupeTab.IsEnabled = false;
            CUTab.IsEnabled = false;
            QTBar.IsEnabled = false;
            RibbonWasMinimized = MyRibbon.IsMinimized;
            MyRibbon.IsMinimized = true;
            RibbonAppMenu.IsEnabled = false;
            MyProgressBar.IsIndeterminate = true;
        }

        /// <summary>
        /// Leaves search mode. Select follows the current found-list selection and Delete is
        /// enabled only when the delete list has items; UnSelect is left as it is until the
        /// delete-list selection changes.
        /// </summary>
        private void GoReady()
        {
            busy = false;
            SelectButton.IsEnabled = (FileListBox.SelectedItems.Count > 0);
            DeleteButton.IsEnabled = (DeleteFileList.Count > 0);
            findButton.Content = "_Find";
            if (LFSelected)
            {
                LFTab.FontWeight = FontWeights.Normal;
            }
            else if (DTSelected)
            {
                DupeTab.FontWeight = FontWeights.Normal;
            }
            else if (CUSelected)
            {
                CUTab.FontWeight = FontWeights.Normal;
            }
            LFTab.IsEnabled = true;
            DupeTab.IsEnabled = true;
            CUTab.IsEnabled = true;
            QTBar.IsEnabled = true;
            MyRibbon.IsMinimized = RibbonWasMinimized;
            RibbonAppMenu.IsEnabled = true;
            MyProgressBar.IsIndeterminate = false;
        }

        /// <summary>
        /// Assigning the measured width and then NaN makes each auto-sized column measure itself
        /// again after the list is resized.
        /// </summary>
        private void FileListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            foreach (GridViewColumn col in ((GridView)FileListBox.View).Columns)
            {
                if (double.IsNaN(col.Width))
                {
                    col.Width = col.ActualWidth;
                }
                col.Width = double.NaN;
            }
        }

        private void DeleteListView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            foreach (GridViewColumn col in ((GridView)DeleteListBox.View).Columns)
            {
                if (double.IsNaN(col.Width))
                {
                    col.Width = col.ActualWidth;
                }
                col.Width = double.NaN;
            }
        }

        /// <summary>
        /// Runs on the worker thread; BeginInvoke queues the add on the UI thread at Render
        /// priority without waiting for it.
        /// </summary>
        private void FileRequestHandler(object sender, FileRequestEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action<FileRequestEventArgs>(AddFiletoList), e);
        }

        private void AddFiletoList(FileRequestEventArgs e)
        {
            // ListPosition is the found-list count at the time of adding, so the fifth file gets
            // 4; the insert methods use it later to put moved items back in order. Duplicate
            // styling is on only for duplicate searches.
            FileData tmpFD = new (e.FileName, e.Digest, e.FileSize, e.FileAttributes, FoundFileList.Count, e.FirstInSet, (currentList == ListSelection.eDupes));
            FoundFileList.Add(tmpFD);
            // Only the first item receives the shared globaldata here; SetTheme hands it to the
            // first item again after a theme change.
            if (FoundFileList.Count == 1)
            {
                FoundFileList[0].SetGlobalData(globaldata);
            }
        }

        /// <summary>
        /// Handles the completion signal. The message text ("|" from each worker) is not used. It
        /// shows the no-files message when nothing was found, otherwise scrolls to the last item,
        /// and then reports the scanned count in the second status area.
        /// </summary>
        private void UserRequest(string message)
        {
            GoReady();

            if (globaldata.FoundCount == 0)
            {
                MessageTextBlock.Text = Properties.Resources.FilesFoundMsg;
            } else {
                FileListBox.ScrollIntoView(FileListBox.Items.GetItemAt(FileListBox.Items.Count - 1));
            }
            MessageTextBlock2.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ScannedFilesCount, globaldata.ScannedCount);
        }

        private void UserRequestHandler(object sender, UserRequestEventArgs e)
        {
            // Background priority is lower than Render and Input, so this completion runs after
            // the file additions and status updates that the worker had already queued.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<string>(UserRequest), e.MessagePassed);
        }

        /// <summary>
        /// MessageArea 0 goes to the first status text; any other value goes to the second.
        /// </summary>
        private void StatusUpdateHandler(object sender, UserRequestEventArgs e)
        {
            if (e.MessageArea == 0)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action<string>(UpdateStatus), e.MessagePassed);
            } else {
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action<string>(UpdateStatus2), e.MessagePassed);
            }
        }

        private void UpdateStatus(string statusMessage)
        {
            MessageTextBlock.Text = statusMessage;
        }

        private void UpdateStatus2(string statusMessage)
        {
            MessageTextBlock2.Text = statusMessage;
        }

        /// <summary>
        /// Maps a combo-box index to bytes. Large minimum: index i gives (i+1)·100 MB, so 0 → 100
        /// MB, 4 → 500 MB, 9 → 1 GB. Duplicate minimum: 0 → 100 KB, 1 → 1 MB, 2 → 5 MB, 3 to 11 →
        /// (i−2)·100 MB, 12 → 1 GB. Duplicate maximum: 0 → 1 MB, 1 → 5 MB, 2 to 10 → (i−1)·100 MB,
        /// 11 → 1 GB, 12 → 1024 GB.
        /// </summary>
        private long GetFileSizeParameter(int index, BoxSelection theBox)
        {
            long fileSize = 1;
            switch (theBox)
            {
                case BoxSelection.eLargeMinimum:
                    {
                        if (index == 9)
                        {
                            fileSize = GB;
                        }
                        else
                        {
                            fileSize = (index + 1) * 100 * MB;
                        }
                        break;
                    }
                case BoxSelection.eDupeMinimum: {
                        switch (index)
                        {
                            case 0:
                                {
                                    fileSize = 100 * 1024;
                                    break;
                                }
                            case 1:
                                {
                                    fileSize = 1 * MB;
                                    break;
                                }
                            case 2:
                                {
                                    fileSize = 5 * MB;
                                    break;
                                }
                            case 12:
                                {
                                    fileSize = GB;
                                    break;
                                }
                            default:
                                {
                                    // The minimum list runs one step behind the maximum list, so
                                    // minimum index i+1 and maximum index i give the same size;
                                    // minimum 5 and maximum 4 both give 300 MB.
                                    fileSize = (index - 2) * 100 * MB;
                                    break;
                                }
                        }
                        break;
                    }
                case BoxSelection.eDupeMaximum: {
                        switch (index)
                        {
                            case 0:
                                {
                                    fileSize = 1 * MB;
                                    break;
                                }
                            case 1:
                                {
                                    fileSize = 5 * MB;
                                    break;
                                }
                            case 11:
                                {
                                    fileSize = GB;
                                    break;
                                }
                            case 12:
                                {
                                    fileSize = 1024L * GB;
                                    break;
                                }
                            default:
                                {
                                    fileSize = (index - 1) * 100 * MB;
                                    break;
                                }
                        }
                        break;
                    }
            }
            return fileSize;
        }

        /// <summary>
        /// Returns true for folders a walk must skip, by case-insensitive prefix match on the full
        /// path. The Recent folder is always skipped and the Internet cache only when cleanup is
        /// true; the Windows, system, program files, application data, SendTo and Start Menu
        /// folders are skipped only when the ProtectSystem setting is on.
        /// </summary>
        private bool ExcludeSystemDirectory(string folder, bool cleanup)
        {
            if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.Recent), StringComparison.CurrentCultureIgnoreCase))
            { return true; }
            if (cleanup)
            {
                // The clean-up walk skips the Internet cache because CleanupThread lists that
                // folder on its own when Temp files are selected.
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), StringComparison.CurrentCultureIgnoreCase))
                { return true; }
            }
            if (Properties.Settings.Default.ProtectSystem)
            {
                if (folder.StartsWith("C:\\Windows\\", StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.SystemDirectory, StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.Recent), StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.SendTo), StringComparison.CurrentCultureIgnoreCase)) { return true; }
                if (folder.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), StringComparison.CurrentCultureIgnoreCase)) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Recursive large-file walk. Subfolders are walked before the current folder's files, and
        /// Aborted is checked on entry to each folder, so a stop takes effect at the next folder.
        /// </summary>
        private void WalkDirectoriesForLargeFiles(DirectoryInfo di)
        {
            if (ExcludeSystemDirectory(di.FullName, false)) { return; }
            if (globaldata.Aborted) { return; }
            try
            {
                foreach (DirectoryInfo diFolder in di.GetDirectories())
                {
                    WalkDirectoriesForLargeFiles(diFolder);
                }

                foreach (FileInfo fi in di.GetFiles(searchPattern))
                {
                    // Every file that matches searchPattern counts as scanned, whatever its size.
                    globaldata.ScannedCount++;
                    if (fi.Length >= minSize)
                    {
                        bool isIt = true;
                        // A file with none of ReadOnly, Hidden or System counts as Normal.
                        // Otherwise each flag it carries must be enabled: for Hidden+ReadOnly with
                        // Hidden on and Read-only off, isIt is true after the Hidden test and
                        // false after the Read-only test, so the file is left out.
                        if ((fi.Attributes & (FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System)) == 0)
                        {
                            isIt = includeNormalFiles;
                        } else {
                            if ((fi.Attributes & FileAttributes.System) > 0)
                                { isIt = includeSysFiles; }
                            if ((fi.Attributes & FileAttributes.Hidden) > 0)
                                { isIt = isIt && includeHiddenFiles; }
                            if ((fi.Attributes & FileAttributes.ReadOnly) > 0)
                                { isIt = isIt && includeReadOnlyFiles; }
                        }
                        if (isIt) {
                            // Large-file and clean-up results carry an empty digest and firstInSet
                            // true.
                            OnFileRequest(this, new FileRequestEventArgs(fi.FullName, "", fi.Length, (int)fi.Attributes, true));
                            // FoundCount is incremented before formatting, so the first hit shows
                            // "Found: 1".
                            string s = string.Format(CultureInfo.CurrentCulture, "Found: {0}", ++globaldata.FoundCount);
                            OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (UnauthorizedAccessException e)
            {
                // An access error in this folder ends its walk, including its files and any
                // subfolders not yet visited, and is shown in the second status area; the parent
                // folder's walk carries on.
                string s = CreateAuthorizationMessage(e);
                OnStatusUpdate(this, new UserRequestEventArgs(1, s));
            }
            catch (SystemException e)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, e.Message));
            }
        }

        /// <summary>
        /// Adds the administrator hint on Windows NT version 6.1 and later; a major version of 10
        /// passes the first test. Older versions get the bare exception message.
        /// </summary>
        private static string CreateAuthorizationMessage(UnauthorizedAccessException u)
        {
            int major = Environment.OSVersion.Version.Major;
            int minor = Environment.OSVersion.Version.Minor;
            string message;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && (major > 6 || (major == 6 && minor >= 1)))
            {
                message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", u.Message, "Try running as Administrator.");
            } else {
                message = u.Message;
            }
            return message;
        }

        /// <summary>
        /// Worker entry point for the large-file search. Drives are taken in DiskArray.allDrives
        /// order and filtered by their first letter against SelectedDisks.
        /// </summary>
        private void FindLargeFileThread()
        {
            try
            {
                globaldata.FoundCount = 0;
                globaldata.ScannedCount = 0;
                OnStatusUpdate(this, new UserRequestEventArgs(0, Properties.Resources.ScanningMsg));
                foreach (var d in DiskArray.allDrives)
                {
                    if (globaldata.Aborted) { return; }
                    if (DiskArray.SelectedDisks.Contains(d.Name[0]))
                        { WalkDirectoriesForLargeFiles(d.RootDirectory); }
                }
            }
            finally
            {
                // The finally block sends the completion signal after an abort or exception too,
                // so GoReady still runs.
                OnUserRequest(this, new UserRequestEventArgs(0, "|"));
            }
        }

        /// <summary>
        /// Runs on the UI thread: clears both lists and counters, enters busy mode and reads the
        /// mask and size box, so the worker reads only fields.
        /// </summary>
        private void StartFindingLargeFiles()
        {
            FoundFileList.Clear();
            DeleteFileList.Clear();
            GoBusy();
            deleteCount = 0;
            deleteSize = 0;
            globaldata.Aborted = false;
            if (fileMask.Text.Length > 0)
            {
                searchPattern = fileMask.Text;
            } else
            {
                searchPattern = "*.*";
            }
            minSize = GetFileSizeParameter(FileSizeBox.SelectedIndex, BoxSelection.eLargeMinimum);
            // A new Thread is a foreground thread by default; Window1_Closing refuses to close
            // while busy is set.
            aThread = new Thread(FindLargeFileThread);
            aThread.Start();
            globaldata.Aborted = false;
        }

        /// <summary>
        /// Inserts before the first strictly larger candidate. This keeps the list sorted ascending
        /// and puts a new file after the files of equal size already there: with sizes 10, 20, 20,
        /// 30, a new 20 goes before 30. Each insert scans from the head.
        /// </summary>
        private void AddPotentialDupe(FileInfo fri)
        {
            SimpleFileData newFile = new (fri.FullName, (int)fri.Attributes, fri.Length);
            for (LinkedListNode<SimpleFileData> c = CandidateFileList.First; c != null; c = c.Next)
            {
                if (c.Value.FileSize > fri.Length)
                {
                    CandidateFileList.AddBefore(c, newFile);
                    return;
                }
            }
            CandidateFileList.AddLast(newFile);
        }

        /// <summary>
        /// Recursive duplicate walk, with the same folder order, exclusions and error reporting as
        /// the large-file walk.
        /// </summary>
        private void WalkForDupes(DirectoryInfo di)
        {
            if (ExcludeSystemDirectory(di.FullName, false)) { return; }
            if (globaldata.Aborted) { return; }
            try
            {
                foreach (DirectoryInfo diFolder in di.GetDirectories())
                {
                    WalkForDupes(diFolder);
                }

                foreach (FileInfo fi in di.GetFiles(searchPattern))
                {
                    {
                        bool isIt;
                        // Only files inside the inclusive dMinSize..dMaxSize window are
                        // considered; System or Hidden files are excluded and Read-only files are
                        // kept.
                        if ((fi.Length>=dMinSize) && (fi.Length<=dMaxSize))
                        {
                            isIt = true;
                            if ((fi.Attributes & (FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System)) == 0)
                            {
                                isIt = true;
                            } else if ((fi.Attributes & (FileAttributes.System | FileAttributes.Hidden)) > 0)
                            {
                                // Skip both System and Hidden files when scanning for duplicates, since deleting them
                                // could have unintended consequences. Besides, the actively used ones will never be dupes...
                                isIt = false;
                            } else if ((fi.Attributes & FileAttributes.ReadOnly) > 0)
                            {
                                // Scan for dupes but don't allow deletion of Read-only files
                                isIt = true;
                            }
                            if (isIt) { AddPotentialDupe(fi); }
                        }
                    }
                    // Counts every file that matches the pattern, including files outside the size
                    // window.
                    globaldata.ScannedCount++;
                    // TickCount is in milliseconds, and Ticker is reset to 0 for each drive, so
                    // the first file of each drive posts a status at once.
                    if (Environment.TickCount > Ticker + 100) // post status update no more often than 10x/sec...
                    {
                        string s = string.Format(CultureInfo.CurrentCulture, "Scan: {0}", globaldata.ScannedCount.ToString("0,0", CultureInfo.InstalledUICulture));
                        OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                        Ticker = Environment.TickCount;
                    }
                }
            }
            catch (ThreadAbortException) // happens when find thread is aborting, so we don't need to process the message for the user.
            {
            }
            catch (UnauthorizedAccessException e)
            {
                string s = CreateAuthorizationMessage(e);
                OnStatusUpdate(this, new UserRequestEventArgs(1, s));
            }
            catch (SystemException e)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, e.Message));
            }
        }

        /// <summary>
        /// Drops each candidate whose size no other candidate shares, which relies on the list
        /// being sorted by size. With sizes 1, 2, 2, 3: 1 differs from its next and is removed, the
        /// run 2, 2 is skipped over, and 3 has no next and is removed, leaving 2, 2.
        /// </summary>
        private void RemoveFilesWithUniqueSize()
        {
            LinkedListNode<SimpleFileData> tmpFD = CandidateFileList.First;
            while (tmpFD != null)
            {
                bool isDupe = false;
                while ((tmpFD.Next != null) && (tmpFD.Value.FileSize == tmpFD.Next.Value.FileSize))
                {
                    tmpFD = tmpFD.Next;
                    isDupe = true;
                }
                // After a run of equal sizes, this steps past the run's last member so that member
                // is not tested against the next size and removed.
                if (isDupe)
                {
                    tmpFD = tmpFD.Next;
                }
                if (tmpFD != null)
                {
                    if ((tmpFD.Next == null) || (tmpFD.Value.FileSize != tmpFD.Next.Value.FileSize))
                    {
                        LinkedListNode<SimpleFileData> old = tmpFD;
                        tmpFD = tmpFD.Next;
                        CandidateFileList.Remove(old);
                    }
                }
            }
        }

        /// <summary>
        /// Digests every candidate in parallel. totalsize and ct are shared by the parallel bodies,
        /// so they change only through Interlocked, and each body reports its own running count and
        /// megabyte total. complete is copied to each item's CompleteDigest before PerformDigest:
        /// false on the first pass, true on the second.
        /// </summary>
        private void PerformFileDigests(bool complete)
        {
            if (globaldata.Aborted) { return; }
            long totalsize = 0;
            int ct = 0;
            // The total is formatted once, since the list does not change during the loop.
            string totalstr = CandidateFileList.Count.ToString("0,0", CultureInfo.InstalledUICulture);

            Parallel.ForEach(CandidateFileList, x =>
            {
                long size = Interlocked.Add(ref totalsize, x.FileSize);
                string s = string.Format(
                    CultureInfo.CurrentCulture, 
                    "Compare: {0}/{1} MB: {2}", 
                    Interlocked.Increment(ref ct).ToString("0,0", CultureInfo.InstalledUICulture),
                    totalstr,
                    (size/MB).ToString("0,0", CultureInfo.InstalledUICulture));
                OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                // After an abort, the items not yet reached are not digested.
                if (globaldata.Aborted) { return; }
                x.CompleteDigest = complete;
                x.PerformDigest(ref globaldata);
            });

            string waitMessage = complete ? Properties.Resources.SecondPassWait : Properties.Resources.FirstPassWait;
            OnStatusUpdate(this, new UserRequestEventArgs(1, waitMessage));
            // After the loop, this polls every 100 ms while the first candidate reports
            // ThreadsRunning above zero.
            LinkedListNode<SimpleFileData> tmpFD = CandidateFileList.First;
            while ((tmpFD != null) && (tmpFD.Value.ThreadsRunning > 0))
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Walks backwards from x so that equal digests within each size group end up adjacent. It
        /// removes candidates whose digest is null or empty and passes over Busy ones. For each
        /// node, earlier nodes of the same size are checked, and a match that is not already
        /// followed by its own digest is moved to just before the current node; with digests A, B,
        /// A in one size, the first A moves, giving B, A, A.
        /// </summary>
        private void BackCheck(LinkedListNode<SimpleFileData> x)
        {
            LinkedListNode<SimpleFileData> curr = x;
            while (curr != null)
            {
                if (curr.Value.Busy)
                    { curr = curr.Previous; continue; }

                if ((curr.Value.Digest == null) || (curr.Value.Digest.Length == 0))
                {
                    LinkedListNode<SimpleFileData> old = curr;
                    curr = curr.Previous;
                    CandidateFileList.Remove(old);
                    continue;
                }

                LinkedListNode<SimpleFileData> chkd = curr.Previous;
                while ((chkd != null) && (chkd.Value.FileSize == curr.Value.FileSize))
                {
                    if (chkd.Value.Busy)
                    {
                        chkd = chkd.Previous;
                        continue;
                    }
                    if ((chkd.Value.Digest == null) || (chkd.Value.Digest.Length == 0))
                    {
                        LinkedListNode<SimpleFileData> old = chkd;
                        chkd = chkd.Previous;
                        CandidateFileList.Remove(old);
                        continue;
                    }
                    if (chkd.Value.Digest == curr.Value.Digest)
                    {
                        // Make sure that chkd is the first in the set, if necessary. 
                        if (chkd.Value.Digest != chkd.Next.Value.Digest)
                        {
                            // AddBefore creates a new node holding the same item, so the old node
                            // is removed only after chkd has moved to its predecessor.
                            CandidateFileList.AddBefore(curr, chkd.Value);
                            LinkedListNode<SimpleFileData> old = chkd;
                            chkd = chkd.Previous;
                            CandidateFileList.Remove(old);
                            continue;
                        }
                        chkd = chkd.Previous;
                        continue;
                    }
                    chkd = chkd.Previous;
                }

                curr = curr.Previous;
            }
        }

        /// <summary>
        /// Same run logic as RemoveFilesWithUniqueSize, applied to digests: a node survives only
        /// inside a run of equal, non-empty digests. It relies on BackCheck having made equal
        /// digests adjacent.
        /// </summary>
        private void RemoveUniqueFiles()
        {
            LinkedListNode<SimpleFileData> tmpFD = CandidateFileList.First;
            while (tmpFD != null)
            {
                bool isDupe = false;
                while ((tmpFD.Next != null) && (tmpFD.Value.Digest.Length > 0) && (tmpFD.Value.Digest == (tmpFD.Next.Value.Digest)))
                {
                    tmpFD = tmpFD.Next;
                    isDupe = true;
                }
                if (isDupe)
                {
                    tmpFD = tmpFD.Next;
                }
                if (tmpFD != null)
                {
                    if ((tmpFD.Next == null) || (tmpFD.Value.Digest != tmpFD.Next.Value.Digest))
                    {
                        LinkedListNode<SimpleFileData> old = tmpFD;
                        tmpFD = tmpFD.Next;
                        CandidateFileList.Remove(old);
                        }
                }
            }
        }

        /// <summary>
        /// Duplicate pipeline on the worker thread: size filter, first digest pass, regroup and
        /// trim, second digest pass, regroup and trim, then output. Each step works on the list
        /// trimmed by the step before it.
        /// </summary>
        private void ScanForDupeFiles()
        {
            if (CandidateFileList.Count > 0)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, "First pass: eliminating obviously unique files"));
                RemoveFilesWithUniqueSize();
            }
            if (CandidateFileList.Count > 1)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, "First pass: comparing possible duplicate files"));
                PerformFileDigests(false);
                OnStatusUpdate(this, new UserRequestEventArgs(1, "First pass: trimming candidate list"));
                BackCheck(CandidateFileList.Last);
                RemoveUniqueFiles();
                OnStatusUpdate(this, new UserRequestEventArgs(1, "Second pass: comparing likely duplicate files"));
                PerformFileDigests(true);
                BackCheck(CandidateFileList.Last);
                RemoveUniqueFiles();
            }
            if (CandidateFileList.Count > 1)
            {
                LinkedListNode<SimpleFileData> tmpFD = CandidateFileList.First;
                globaldata.UniqueCount = 0;
                while (tmpFD != null)
                {
                    // A node starts a set when it is first or its digest differs from the previous
                    // one. UniqueCount counts sets, so digests A, A, B, B, B give 2 sets and 5 − 2
                    // = 3 dupes in the status text.
                    bool firstInSet = (tmpFD.Previous == null) || (tmpFD.Value.Digest != tmpFD.Previous.Value.Digest);
                    if (firstInSet) { globaldata.UniqueCount++; }
                    OnFileRequest(this,
                        new FileRequestEventArgs(
                            tmpFD.Value.FileName,
                            tmpFD.Value.Digest,
                            tmpFD.Value.FileSize,
                            tmpFD.Value.FileAttributes, firstInSet));
                    string s = string.Format(
                        CultureInfo.CurrentCulture,
                        "Found: {0} unique files with {1} dupes",
                        globaldata.UniqueCount.ToString("0,0", CultureInfo.InstalledUICulture),
                        (CandidateFileList.Count - globaldata.UniqueCount).ToString("0,0", CultureInfo.InstalledUICulture));
                    globaldata.FoundCount++;
                    OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                    tmpFD = tmpFD.Next;
                }
            }
            // Cleared so the next duplicate search starts with an empty candidate list.
            CandidateFileList.Clear();
        }

        /// <summary>
        /// Worker entry point for the duplicate search. An abort breaks out of the drive loop, but
        /// ScanForDupeFiles still runs on whatever was collected.
        /// </summary>
        private void FindDupeFileThread()
        {
            try
            {
                globaldata.FoundCount = 0;
                globaldata.ScannedCount = 0;
                OnStatusUpdate(this, new UserRequestEventArgs(1, "Looking for files with identical content..."));
                foreach (var d in DiskArray.allDrives)
                {
                    if (globaldata.Aborted) { break ; }
                    Ticker = 0;
                    if (DiskArray.SelectedDupeDisks.Contains(d.Name[0]))
                        { WalkForDupes(d.RootDirectory); }
                }
                ScanForDupeFiles();
            }
            catch (ThreadAbortException) // happens when find thread is aborting, so we don't need to process the message for the user.
            {
            }
            catch (SystemException e)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, e.Message));
            }
            finally
            {
                // If candidates remain, for example after an exception, this waits until the first
                // candidate's ThreadsRunning reaches zero before clearing the list.
                if (CandidateFileList.First != null)
                {
                    OnStatusUpdate(this, new UserRequestEventArgs(1, "Waiting for all threads to finish processing..."));

                    while (CandidateFileList.First.Value.ThreadsRunning > 0)
                    {
                        Thread.Sleep(100);
                    }
                    CandidateFileList.Clear();
                }
                OnUserRequest(this, new UserRequestEventArgs(0, "|"));
            }
        }

        /// <summary>
        /// Like StartFindingLargeFiles, but it reads the two duplicate size boxes and the duplicate
        /// mask; errors while starting are shown in a message box.
        /// </summary>
        private void StartFindingDupeFiles()
        {
            try
            {
                FoundFileList.Clear();
                DeleteFileList.Clear();
                GoBusy();
                globaldata.Aborted = false;
                deleteCount = 0;
                deleteSize = 0;
                dMinSize = GetFileSizeParameter(DMinFileSizeBox.SelectedIndex, BoxSelection.eDupeMinimum);
                dMaxSize = GetFileSizeParameter(DMaxFileSizeBox.SelectedIndex, BoxSelection.eDupeMaximum);
                if (DupeFileMask.Text.Length > 0)
                {
                    searchPattern = DupeFileMask.Text;
                } else
                {
                    searchPattern = "*.*";
                }
                aThread = new Thread(FindDupeFileThread);
                aThread.Start();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Recursive clean-up walk. Aborted is also checked between subfolders and between files,
        /// so a stop takes effect inside large folders; every file is examined, not only those
        /// matching searchPattern.
        /// </summary>
        private void WalkDirectoriesForCleanUp(DirectoryInfo di)
        {
            if (globaldata.Aborted) { return; }
            if (ExcludeSystemDirectory(di.FullName, true)) { return; }
            try
            {
                foreach (DirectoryInfo diFolder in di.GetDirectories())
                {
                    if (globaldata.Aborted) { break; }
                    WalkDirectoriesForCleanUp(diFolder);
                }

                foreach (FileInfo fi in di.GetFiles())
                {
                    if (globaldata.Aborted) { break; }
                    globaldata.ScannedCount++;
                    bool isIt = false;
                    // The extension comparison ignores case, so ".TMP" matches. Temp is tested
                    // first, so each file is matched at most once.
                    if (includeTmpFiles && fi.Extension.EndsWith(".tmp", true, CultureInfo.CurrentCulture))
                        { isIt = true; }    // *.TMP might be in use by another program, though ...
                    else if (includeBakFiles && fi.Extension.EndsWith(".bak", true, CultureInfo.CurrentCulture))
                        { isIt = true; }    // *.BAK files are for backup, so might be in use by another program, too.
                    if (isIt)
                    {
                        // System or Hidden files are never listed here; Read-only files depend on
                        // includeReadOnlyFiles, which StartCleanUp sets true.
                        if ((fi.Attributes & (FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System)) != 0)
                        {
                            if ((fi.Attributes & FileAttributes.System) > 0)
                                { isIt = false; }
                            if ((fi.Attributes & FileAttributes.Hidden) > 0)
                                { isIt = false; }
                            if ((fi.Attributes & FileAttributes.ReadOnly) > 0)
                                { isIt = isIt && includeReadOnlyFiles; }
                        }
                        if (isIt)
                        {
                            OnFileRequest(this, new FileRequestEventArgs(fi.FullName, "", fi.Length, (int)fi.Attributes, true));
                            string s = string.Format(CultureInfo.CurrentCulture, "Found: {0}", ++globaldata.FoundCount);
                            OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (UnauthorizedAccessException e)
            {
                string s = CreateAuthorizationMessage(e);
                OnStatusUpdate(this, new UserRequestEventArgs(1, s));
            }
            catch (SystemException e)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, e.Message));
            }
        }

        /// <summary>
        /// Checks one file whose path is plain concatenation of path and name, so path must end
        /// with a separator, as a drive root such as "C:\" does. Each call counts one scanned item,
        /// even when the file is missing.
        /// </summary>
        private void AddFileIfExists(string path, string name)
        {
            try
            {
                string pathname = path + name;
                if (pathname.Length > 0)
                {
                    if (File.Exists(pathname))
                    {
                        FileInfo fri = new (pathname);
                        OnFileRequest(this, new FileRequestEventArgs(fri.FullName, "", fri.Length, (int)fri.Attributes, true));
                        string s = string.Format(CultureInfo.CurrentCulture, "Found: {0}", ++globaldata.FoundCount);
                        OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                    }
                }
                globaldata.ScannedCount++;
            }
            catch (SystemException e)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, e.Message));
            }
        }

//  The following overload for this method is provided for locating special files such  
//  as crashdump and hibernation files, whose locations are not guessable.
        private void AddFileIfExists(string pathname)
        {
            try
            {
                // An empty path, such as an empty registry value, is skipped but still counts as
                // scanned.
                if (pathname.Length > 0)
                {
                    if (File.Exists(pathname))
                    {
                        FileInfo fri = new (pathname);
                        OnFileRequest(this, new FileRequestEventArgs(fri.FullName, "", fri.Length, (int)fri.Attributes, true));
                        string s = string.Format(CultureInfo.CurrentCulture, "Found: {0}", ++globaldata.FoundCount);
                        OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                    }
                }
                globaldata.ScannedCount++;
            }
            catch (SystemException e)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, e.Message));
            }
        }

        /// <summary>
        /// Lists every file in the folder and its subfolders, with no filter on attributes or
        /// extensions. GetFiles with AllDirectories collects the whole tree before the first file
        /// is reported, and an error there ends the call with a single status message.
        /// </summary>
        private void AddDirectoryFilesIfExist(string path)
        {
            try
            {
                if (globaldata.Aborted) { return; }
                if (path.Length > 0)
                {
                    DirectoryInfo tmpDir = new (path);
                    if (tmpDir.Exists)
                    {
                        FileInfo[] files = tmpDir.GetFiles("*.*", SearchOption.AllDirectories);
                        foreach (FileInfo f in files)
                        {
                            if (globaldata.Aborted) { break ; }
                            globaldata.ScannedCount++;
                            OnFileRequest(this, new FileRequestEventArgs(f.FullName, "", f.Length, (int)f.Attributes, true));
                            string s = string.Format(CultureInfo.CurrentCulture, "Found: {0}", ++globaldata.FoundCount);
                            OnStatusUpdate(this, new UserRequestEventArgs(0, s));
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, e.Message));
            }
        }

        /// <summary>
        /// Clean-up worker. Orphans come first: the dump file and minidump folder named under both
        /// control sets in the registry, then hiberfil.sys at each selected drive root. The Temp
        /// and Backup drive walks follow, and the Internet cache is listed last when Temp is
        /// selected. m carries an error text to show after completion.
        /// </summary>
        private void CleanupThread()
        {
            string m = "";
            try
            {
                globaldata.FoundCount = 0;
                globaldata.ScannedCount = 0;
                OnStatusUpdate(this, new UserRequestEventArgs(1, "Looking for files..."));

                if (includeOrphanFiles)
                {
                    string d1 = "";
                    string d2 = "";

                    try
                    {
                        d1 = RegistryHandler.GetValue(@"SYSTEM\ControlSet001\Control\CrashControl", "DumpFile");
                        AddFileIfExists(d1);

                        d2 = RegistryHandler.GetValue(@"SYSTEM\ControlSet002\Control\CrashControl", "DumpFile");
                        // When both control sets name the same path, that path is listed once.
                        if (d2 != d1)
                        {
                            AddFileIfExists(d2);
                        }

                        d1 = RegistryHandler.GetValue(@"SYSTEM\ControlSet001\Control\CrashControl", "MinidumpDir");
                        AddDirectoryFilesIfExist(d1);
                        
                        d2 = RegistryHandler.GetValue(@"SYSTEM\ControlSet002\Control\CrashControl", "MinidumpDir");
                        if (d2 != d1)
                        {
                            AddDirectoryFilesIfExist(d2);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        throw; // rethrow this exception so it will be handled by the outer catch block.
                    }
                    catch (SystemException ex)
                    {
                        // A registry or file error here stops the remaining orphan lookups, but
                        // the drive loop below still runs.
                        m = string.Format(CultureInfo.InvariantCulture, "{0}: \"{1}\"  \"{2}\"", ex.Message, d1, d2);
                        MessageBox.Show(m, Properties.Resources.ProgramName);
                    }
                }

                foreach (DriveInfo d in DiskArray.allDrives)
                {
                    if (globaldata.Aborted) { break; }
                    if (DiskArray.SelectedCleanDisks.Contains(d.Name[0]))
                    {
                        if (includeOrphanFiles)
                            { AddFileIfExists(d.RootDirectory.FullName, "hiberfil.sys"); }
                        if (includeTmpFiles || includeBakFiles)
                            { WalkDirectoriesForCleanUp(d.RootDirectory); }
                    }
                }

                if (!globaldata.Aborted)
                {
                    if (includeTmpFiles)
                    {
                        AddDirectoryFilesIfExist(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache));
                    }
                }
            }
            catch (ThreadAbortException) // happens when find thread is aborting, so we don't need to process the message for the user.
            {
            }
            catch (SystemException e)
            {
                m = e.Message;
                MessageBox.Show(e.Message, Properties.Resources.ProgramName);
            }
            finally
            {
                OnUserRequest(this, new UserRequestEventArgs(0, "|"));
                if (m.Length > 0) { OnStatusUpdate(this, new UserRequestEventArgs(1, m)); }
            }
        }

        /// <summary>
        /// includeReadOnlyFiles is forced true, so read-only clean-up hits are listed and
        /// DeleteButton_Click clears their read-only flag before deleting them.
        /// </summary>
        private void StartCleanUp()
        {
            FoundFileList.Clear();
            DeleteFileList.Clear();
            GoBusy();
            deleteCount = 0;
            deleteSize = 0;
            includeReadOnlyFiles = true;
            globaldata.Aborted = false;
            aThread = new Thread(CleanupThread);
            aThread.Start();
        }

        /// <summary>
        /// Starts the search for the selected tab after checking that at least one drive and, on
        /// the large-file and clean-up tabs, at least one filter is chosen. While busy, it only
        /// sets Aborted, which the walks poll; the worker's completion signal then restores the UI.
        /// </summary>
        public void Find()
        {
            if (!busy)
            {
                if (MyRibbon.SelectedTab == LFTab) // Find Large Files
                {
                    includeNormalFiles = (FileTypeArray.SelectedFileTypes.Contains('N'));
                    includeSysFiles = (FileTypeArray.SelectedFileTypes.Contains('S'));
                    includeHiddenFiles = (FileTypeArray.SelectedFileTypes.Contains('H'));
                    includeReadOnlyFiles = (FileTypeArray.SelectedFileTypes.Contains('R'));

                    if (DiskArray.SelectedDisks.Length == 0)
                    {
                        MessageBox.Show("You have not selected any disks to scan.\n\nPlease select one or more disks and try again.", Properties.Resources.ProgramName);
                        return;
                    }

                    if ((!includeNormalFiles) && (!includeSysFiles) && (!includeHiddenFiles) && (!includeReadOnlyFiles))
                    {
                        MessageBox.Show("You have not selected any file types (Normal, System, Hidden, Read-only) to search for.\n\nPlease select one or more file types and try again.", Properties.Resources.ProgramName);
                        return;
                    }

                    currentList = ListSelection.eLarge;
                    StartFindingLargeFiles();
                }
                else if (MyRibbon.SelectedTab == DupeTab) // Find Dupe Files
                {
                    if (DiskArray.SelectedDupeDisks.Length == 0)
                    {
                        MessageBox.Show("You have not selected any disks to scan for dupes.\n\nPlease select one or more disks and try again.", Properties.Resources.ProgramName);
                        return;
                    }

                    // Forced on so that deleting a read-only duplicate clears its read-only flag
                    // first.
                    includeReadOnlyFiles = true;

                    currentList = ListSelection.eDupes;
                    StartFindingDupeFiles();
                }
                else if (MyRibbon.SelectedTab == CUTab) // Do Cleanup
                {
                    includeOrphanFiles = (FileTypeArray.SelectedFileTypes.Contains('O'));
                    includeTmpFiles = (FileTypeArray.SelectedFileTypes.Contains('T'));
                    includeBakFiles = (FileTypeArray.SelectedFileTypes.Contains('B'));

                    if (DiskArray.SelectedCleanDisks.Length == 0)
                    {
                        MessageBox.Show("You have not selected any disks for cleanup.\n\nPlease select one or more disks and try again.", Properties.Resources.ProgramName);
                        return;
                    }

                    if ((!includeOrphanFiles) && (!includeTmpFiles) && (!includeBakFiles))
                    {
                        MessageBox.Show("You have not selected any file categories (Orphan, Temp, Backup) to search for.\n\nPlease select one or more file categories and try again.", Properties.Resources.ProgramName);
                        return;
                    }

                    currentList = ListSelection.eCleanUp;
                    StartCleanUp();
                }
            }
            else
            {
                globaldata.Aborted = true;
            }
        }

        private void FindButton_Click(object sender, RoutedEventArgs e)
        {
            Find();
        }

        /// <summary>
        /// Shows the delete list's count and size in the second status area, or "Ready" when the
        /// count is zero. It re-marks duplicate sets, because moving items changes which item
        /// starts a set.
        /// </summary>
        private void ReportSelectionSize()
        {
            if (deleteCount == 0)
            {
                OnStatusUpdate(this, new UserRequestEventArgs(1, "Ready"));
            }
            else
            {
                string UnitSize = HogFormat.SizeF(deleteSize);
                OnStatusUpdate(this, new UserRequestEventArgs(1, string.Format(CultureInfo.CurrentCulture, "Selected for deletion: {0},  Total size: {1}", deleteCount, UnitSize)));
            }
            DeleteButton.IsEnabled = DeleteFileList.Count > 0;
            if (currentList == ListSelection.eDupes)
            {
                IdentifyDupeSets();
            }
        }

        /// <summary>
        /// Deletes each file in the delete list after confirmation; the NoConfirmation setting
        /// skips the dialog, and ticking "do not ask again" is saved only when the user confirms.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            bool okGo;
            if (Properties.Settings.Default.NoConfirmation)
            {
                okGo = true;
            }
            else
            {
                ConfirmDeleteDialog dlg = new (globaldata)
                {
                    Owner = this
                };
                dlg.ShowDialog();
                okGo = dlg.Ok;
                if (okGo)
                {
                    Properties.Settings.Default.NoConfirmation = dlg.DoNotAskAgain;
                }
            }
            if (okGo)
            {
                int ct = DeleteFileList.Count;
                DeleteButton.IsEnabled = false;
                try
                {
                    // Walks from the end so RemoveAt(i) does not shift entries not yet visited; a
                    // file that fails shows a message and stays in the list.
                    for (int i = ct - 1; i >= 0; i--)
                    {
                        FileData fd = DeleteFileList[i];

                        try
                        {
                            if (includeReadOnlyFiles)
                            {
                                if ((fd.FileAttributes & (int)FileAttributes.ReadOnly) > 0)
                                {
                                    // Read-only files cannot be deleted, so the attribute is reset
                                    // first; the check uses the attributes recorded at scan time.
                                    File.SetAttributes(fd.FullName, FileAttributes.Normal);
                                }
                            }
                            File.Delete(fd.FullName);
                            deleteCount--;
                            deleteSize = deleteSize - fd.FileSize;
                            DeleteFileList.RemoveAt(i);
                        }
                        catch (SystemException se)
                        {
                            MessageBox.Show(se.Message, se.Source);
                        }
                    }
                } catch (SystemException se)
                {
                    MessageBox.Show(se.Message, se.Source);
                }
                // The counter is re-synced to the list length, and the size is zeroed when the
                // list is empty.
                deleteCount = DeleteFileList.Count;
                if (deleteCount == 0)
                    { deleteSize = 0; }
                ReportSelectionSize();
            }
        }

        private void FileListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectButton.IsEnabled = FileListBox.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Inserts by ListPosition to keep the delete list in found order: with positions 2 and 7,
        /// inserting 5 places it at index 1. Styling and set markers are switched off in this list.
        /// </summary>
        private bool InsertIntoDeleteList(FileData fd)
        {
            try
            {
                fd.FirstInSet = false;
                fd.ApplyStyling = false;
                int ct = DeleteFileList.Count;
                for (int ij = 0; ij < ct; ij++)
                {
                    if (DeleteFileList[ij].ListPosition > fd.ListPosition)
                    {
                        DeleteFileList.Insert(ij, fd);
                        return true;
                    }
                }
                DeleteFileList.Add(fd);
                return true;
            }
            catch (SystemException e)
            {
                MessageBox.Show(e.Message, e.Source);
            }
            return false;
        }

        /// <summary>
        /// Puts an item back before the first found item with a higher ListPosition, restoring its
        /// original place; styling is reapplied only for duplicate results.
        /// </summary>
        private bool InsertIntoFileList(FileData fd)
        {
            try
            {
                fd.ApplyStyling = (currentList == ListSelection.eDupes);
                int cTot = FoundFileList.Count;
                int ij;
                for (ij = 0; ij < cTot; ij++)
                {
                    if (FoundFileList[ij].ListPosition > fd.ListPosition)
                    {
                        FoundFileList.Insert(ij, fd);
                        return true;
                    }
                }
                FoundFileList.Add(fd);
                return true;
            }
            catch (SystemException e)
            {
                MessageBox.Show(e.Message, e.Source);
            }
            return false;
        }

        /// <summary>
        /// Marks the first item, and each item whose digest differs from the one before it, as the
        /// start of a set, then refreshes the view so the markers redraw.
        /// </summary>
        private void IdentifyDupeSets()
        {
            try
            {
                globaldata.UniqueCount = 0;
                if (FoundFileList.Count > 0) { FoundFileList[0].FirstInSet = true; }
                int ct = FoundFileList.Count;
                for (int i = 1; i < ct; i++)
                {
                    FoundFileList[i].FirstInSet = FoundFileList[i].Digest != FoundFileList[i-1].Digest;
                }
                FileListBox.Items.Refresh();
            }
            catch (SystemException e)
            {
                MessageBox.Show(e.Message, e.Source);
            }
        }

        /// <summary>
        /// The found-list removal and the counter update happen only when the insert succeeded, so
        /// a failure leaves the item where it was.
        /// </summary>
        private void SelectItem(FileData fd)
        {
            if (InsertIntoDeleteList(fd))
            {
                deleteCount++;
                deleteSize = deleteSize + fd.FileSize;
                FoundFileList.Remove(fd);
            }
        }

        /// <summary>
        /// A double-click on a found item moves it to the delete list; the sender is the item
        /// container, and its DataContext is the FileData.
        /// </summary>
        private void OnItemDoubleCicked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FileData fd = (FileData)((ListBoxItem)sender).DataContext;
                SelectItem(fd);
                ReportSelectionSize();
            }
            catch (SystemException ex)
            {
                MessageBox.Show(ex.Message, ex.Source);
            }
        }

        /// <summary>
        /// Context-menu Select moves all selected items when there is a selection; otherwise it
        /// moves only the item whose menu was opened.
        /// </summary>
        private void OnItemSelect(object sender, RoutedEventArgs e)
        {
            try
            {
                if (FileListBox.SelectedItems.Count > 0)
                {
                    SelectItems();
                } else {
                    FileData fd = (FileData)((MenuItem)e.Source).DataContext;
                    SelectItem(fd);
                    ReportSelectionSize();
                }
            }
            catch (SystemException ex)
            {
                MessageBox.Show(ex.Message, ex.Source);
            }
        }

        /// <summary>
        /// Moves each selected found item to the delete list. It iterates from the end so removals
        /// do not shift lower indexes. The container index is also used as an index into
        /// FoundFileList, which needs the view to show that collection in its own order. Items with
        /// no generated container are passed over. An out-of-memory error stops the loop; other
        /// errors skip only that item.
        /// </summary>
        private void SelectItems()
        {
            if (FileListBox.SelectedItems.Count > 0)
            {
                for (int ct = FileListBox.Items.Count - 1; ct >= 0; ct--)
                {
                    ListBoxItem lbi = (ListBoxItem)FileListBox.ItemContainerGenerator.ContainerFromIndex(ct);
                    if (lbi != null)
                    {
                        if (lbi.IsSelected)
                        {
                            try
                            {
                                FileData fd = FoundFileList[ct];
                                SelectItem(fd);
                            }
                            catch (OutOfMemoryException e)
                            {
                                MessageBox.Show(e.Message, e.Source);
                                break;
                            }
                            catch (SystemException e)
                            {
                                MessageBox.Show(e.Message, e.Source);
                            }
                        }
                    }
                }
                ReportSelectionSize();
            }
        }

        private void SelectButton_Click(object sender, RoutedEventArgs e)
        {
            SelectItems();
        }

        /// <summary>
        /// Reverse of SelectItem: reinserts the item in the found list, then adjusts the counters
        /// and removes it from the delete list only when the insert succeeded.
        /// </summary>
        private void UnselectItem(FileData fd)
        {
            if (InsertIntoFileList(fd))
            {
                deleteCount--;
                deleteSize = deleteSize - fd.FileSize;
                DeleteFileList.Remove(fd);
            }
        }

        private void OnDeleteItemDoubleCicked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FileData fd = (FileData)((ListBoxItem)sender).DataContext;
                UnselectItem(fd);
                ReportSelectionSize();
            }
            catch (SystemException ex)
            {
                MessageBox.Show(ex.Message, ex.Source);
            }
        }

        private void OnItemUnSelect(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DeleteListBox.SelectedItems.Count > 0)
                {
                    UnSelectItems();
                } else {
                    FileData fd = (FileData)((MenuItem)e.Source).DataContext;
                    UnselectItem(fd);
                    ReportSelectionSize();
                }
            }
            catch (SystemException ex)
            {
                MessageBox.Show(ex.Message, ex.Source);
            }
        }

        /// <summary>
        /// Mirror of SelectItems for the delete list; the selection is cleared afterwards, so
        /// UnSelect becomes disabled.
        /// </summary>
        private void UnSelectItems()
        {
            if (DeleteListBox.SelectedItems.Count > 0)
            {
                for (int ct = DeleteListBox.Items.Count - 1; ct >= 0; ct--)
                {
                    ListBoxItem lbi = (ListBoxItem)DeleteListBox.ItemContainerGenerator.ContainerFromIndex(ct);
                    if (lbi != null)
                    {
                        if (lbi.IsSelected)
                        {
                            try
                            {
                                FileData fd = DeleteFileList[ct];
                                UnselectItem(fd);
                            }
                            catch (OutOfMemoryException e)
                            {
                                MessageBox.Show(e.Message, e.Source);
                                break;
                            }
                            catch (SystemException e)
                            {
                                MessageBox.Show(e.Message, e.Source);
                            }
                        }
                    }
                }
                DeleteListBox.SelectedItems.Clear();
                ReportSelectionSize();
            }
        }

        private void UnSelectButton_Click(object sender, RoutedEventArgs e)
        {
            UnSelectItems();
        }


        private void DeleteListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UnSelectButton.IsEnabled = (DeleteListBox.SelectedItems.Count > 0);
        }

        /// <summary>
        /// Opens the properties dialog for the file under the context menu.
        /// </summary>
        private void OnItemPropertiesClicked(object sender, RoutedEventArgs e)
        {
            FileProperties fp = new FileProperties(((FileData)((MenuItem)e.Source).DataContext).FullName, globaldata) { Owner = this };
            fp.ShowDialog();
        }

        /// <summary>
        /// Deletes a folder tree depth-first: subfolders, then files, then the folder itself, with
        /// a message box for each failure. The returned flag goes to ClearDeletedFiles, which uses
        /// it to decide how to prune the lists.
        /// </summary>
        private bool DeleteFolderTree(DirectoryInfo di)
        {
            bool folderOpsGood = true;
            try
            {
                foreach (DirectoryInfo diFolder in di.GetDirectories())
                {
                    folderOpsGood = DeleteFolderTree(diFolder);
                }
                
                FileInfo[] files = di.GetFiles("*.*");
                foreach (FileInfo f in files)
                {
                    try
                    {
                        f.Delete();
                    }
                    catch (SystemException e)
                    {
                        MessageBox.Show(e.Message, Properties.Resources.ProgramName);
                        folderOpsGood = false;
                    }
                }
                di.Delete();
            }
            catch (SystemException e)
            {
                MessageBox.Show(e.Message, Properties.Resources.ProgramName);
                folderOpsGood = false;
            }
            return folderOpsGood;
        }

        /// <summary>
        /// Removes list entries under the deleted folder. The added backslash keeps a sibling such
        /// as "C:\Temp2\x" from matching "C:\Temp". On complete success, every entry under the
        /// folder goes; otherwise only entries whose file no longer exists. i is decremented after
        /// RemoveAt so the item that shifted into place is not skipped.
        /// </summary>
        private void ClearDeletedFiles(string folder, bool completeSuccess)
        {
            string thePrefix = folder + "\\";
            for (int i = 0; i < FoundFileList.Count; i++)
            {
                if (FoundFileList[i].FullName.StartsWith(thePrefix, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (completeSuccess || (!File.Exists(FoundFileList[i].FullName)))
                    {
                        FoundFileList.RemoveAt(i);
                        i--;
                    }
                }
            }
            for (int i = 0; i < DeleteFileList.Count; i++)
            {
                if (DeleteFileList[i].FullName.StartsWith(thePrefix, StringComparison.Ordinal))
                {
                    if (completeSuccess || (!File.Exists(DeleteFileList[i].FullName)))
                    {
                        deleteCount--;
                        deleteSize -= DeleteFileList[i].FileSize;
                        DeleteFileList.RemoveAt(i);
                        i--;
                    }
                }
            }
            ReportSelectionSize();
        }

        /// <summary>
        /// Context-menu folder delete. The browser starts at the item's folder, but the user may
        /// pick another one; after confirmation the whole tree is deleted and both lists are
        /// pruned.
        /// </summary>
        private void OnFolderItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                FileInfo fri = new (((FileData)((MenuItem)e.Source).DataContext).FullName);
                string oldFolder = fri.DirectoryName;
                {
                    System.Windows.Forms.FolderBrowserDialog dlg = new () 
                    {
                        Description = "Select the folder that you want to delete, including subfolders and all files contained in them",
                        ShowNewFolderButton = false,
                        SelectedPath = oldFolder
                    };
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        oldFolder = dlg.SelectedPath;
                        bool okToGo;
                        if (Properties.Settings.Default.NoConfirmation)
                        {
                            okToGo = true;
                        }
                        else
                        {
                            ConfirmDeleteDialog cdd = new (globaldata) { Owner = this };
                            cdd.ShowDialog();
                            okToGo = cdd.Ok;
                            if (okToGo)
                            {
                                Properties.Settings.Default.NoConfirmation = cdd.DoNotAskAgain;
                            }
                        }
                        if (okToGo)
                        {
                            bool folderOpsGood = DeleteFolderTree(new DirectoryInfo(oldFolder));
                            ClearDeletedFiles(oldFolder, folderOpsGood);
                        }
                    }
                    dlg.Dispose();
                }
            }
            catch (SystemException se)
            {
                MessageBox.Show(se.Message, Properties.Resources.ProgramName);
            }
        }


        /// <summary>
        /// Keeps the minimum index at or below the maximum index. Because the minimum list runs one
        /// step behind, equal indexes still give minimum below maximum; index 2 gives 5 MB to 100
        /// MB. The change this causes in the other box fails its own comparison, so the two
        /// handlers do not loop.
        /// </summary>
        private void DMaxFileSizeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (InitComplete)
            {
                if (DMaxFileSizeBox.SelectedIndex < DMinFileSizeBox.SelectedIndex)
                {
                    DMinFileSizeBox.SelectedIndex = DMaxFileSizeBox.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// Same rule from the other side: raising the minimum above the maximum pulls the maximum
        /// up to the same index.
        /// </summary>
        private void DMinFileSizeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (InitComplete)
            {
                if (DMinFileSizeBox.SelectedIndex > DMaxFileSizeBox.SelectedIndex)
                {
                    DMaxFileSizeBox.SelectedIndex = DMinFileSizeBox.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// Starts a process on the file path; Win32 error codes 2 and 5 get specific advice, and
        /// other codes show the bare message.
        /// </summary>
        private void OnOpenClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                FileData fd = (FileData)((MenuItem)e.Source).DataContext;
                Process p = new ();
                p.StartInfo.FileName = fd.FullName;
                p.Start();
            }
            catch (Win32Exception ex)
            {
                if (ex.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                {
                    MessageBox.Show(ex.Message + ". Check that the file is still there.", Properties.Resources.ProgramName);
                }
                else if (ex.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    MessageBox.Show(ex.Message + ". You do not have permission to access this file.", Properties.Resources.ProgramName);
                }
                else
                {
                    MessageBox.Show(ex.Message + ".", Properties.Resources.ProgramName);
                }
            }
        }

        /// <summary>
        /// Saves placement, the selected tab (0 large files, 1 duplicates, 2 clean-up) and the
        /// ribbon's minimized state.
        /// </summary>
        private void SaveDefaults()
        {
            Properties.Settings.Default.x1 = Left;
            Properties.Settings.Default.y1 = Top;
            Properties.Settings.Default.x2 = Width;
            Properties.Settings.Default.y2 = Height;
            if (CUTab.IsSelected)
            {
                Properties.Settings.Default.RibbonSelection = 2;
            }
            else if (DupeTab.IsSelected)
            {
                Properties.Settings.Default.RibbonSelection = 1;
            }
            else
            {
                Properties.Settings.Default.RibbonSelection = 0;
            }
            Properties.Settings.Default.RibbonMini = MyRibbon.IsMinimized;
            Properties.Settings.Default.Save();
        }


        // Ribbon Command Functions

        private void RibbonCommand_Exit(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void OnMyToolTipOpening(object sender, ToolTipEventArgs e)
        {

        }

        /// <summary>
        /// Context-menu Drop removes found items from the view without deleting any file; the
        /// counters are untouched because they cover only the delete list.
        /// </summary>
        private void OnItemDrop(object sender, RoutedEventArgs e)
        {
            if (FileListBox.SelectedItems.Count > 0)
            {
                for (int ct = FileListBox.Items.Count - 1; ct >= 0; ct--)
                {
                    ListBoxItem lbi = (ListBoxItem)FileListBox.ItemContainerGenerator.ContainerFromIndex(ct);
                    if (lbi != null)
                    {
                        if (lbi.IsSelected)
                        {
                            try
                            {
                                FileData fd = FoundFileList[ct];
                                FoundFileList.Remove(fd);
                            }
                            catch (OutOfMemoryException ex)
                            {
                                MessageBox.Show(ex.Message, ex.Source);
                                return;
                            }
                            catch (SystemException ex)
                            {
                                MessageBox.Show(ex.Message, ex.Source);
                            }
                        }
                    }
                }
            } else {
                FileData fd = (FileData)((MenuItem)e.Source).DataContext;
                FoundFileList.Remove(fd);
            }
        }


        /// <summary>
        /// Drops delete-list items without returning them to the found list, lowering the counters
        /// for each item dropped.
        /// </summary>
        private void OnSelectItemDrop(object sender, RoutedEventArgs e)
        {
            if (DeleteListBox.SelectedItems.Count > 0)
            {
                for (int ct = DeleteListBox.Items.Count - 1; ct >= 0; ct--)
                {
                    ListBoxItem lbi = (ListBoxItem)DeleteListBox.ItemContainerGenerator.ContainerFromIndex(ct);
                    if (lbi != null)
                    {
                        if (lbi.IsSelected)
                        {
                            try
                            {
                                FileData fd = DeleteFileList[ct];
                                deleteCount--;
                                deleteSize -= fd.FileSize;
                                DeleteFileList.Remove(fd);
                            }
                            catch (OutOfMemoryException ex)
                            {
                                MessageBox.Show(ex.Message, ex.Source);
                                break;
                            }
                            catch (SystemException ex)
                            {
                                MessageBox.Show(ex.Message, ex.Source);
                            }
                        }
                    }
                }
                DeleteListBox.SelectedItems.Clear();
                ReportSelectionSize();
            } else {
                FileData fd = (FileData)((MenuItem)e.Source).DataContext;
                DeleteFileList.Remove(fd);
                deleteCount--;
                deleteSize -= fd.FileSize;
                ReportSelectionSize();
            }
        }

        /// <summary>
        /// Opens the containing folder through Process.Start, with the same error-code messages as
        /// OnOpenClicked.
        /// </summary>
        private void OnOpenFolderClicked(object sender, RoutedEventArgs e)
        {
            FileInfo fri = new (((FileData)((MenuItem)e.Source).DataContext).FullName);
            string folder = fri.DirectoryName;
            try
            {
                Process p = new ();
                p.StartInfo.FileName = folder;
                p.Start();
            }
            catch (Win32Exception ex)
            {
                if (ex.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                {
                    MessageBox.Show(ex.Message + ". Check that the file is still there.", Properties.Resources.ProgramName);
                }
                else if (ex.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    MessageBox.Show(ex.Message + ". You do not have permission to access this file.", Properties.Resources.ProgramName);
                }
                else
                {
                    MessageBox.Show(ex.Message + ".", Properties.Resources.ProgramName);
                }
            }
        }

        /// <summary>
        /// Swaps in one theme dictionary: adding the chosen one and then RemoveAt(0) drops the one
        /// that was active, so [Silver] becomes [Silver, Black] and then [Black]. It stores the
        /// theme name for the next start, sets the list, window, splitter and status-bar
        /// backgrounds, records the theme in globaldata and hands it to the first item. Duplicate
        /// sets are re-marked so their styling follows the new theme.
        /// </summary>
        private void SetTheme(ThemeSelection Theme)
        {
            AboutBox.SetTheme((int) Theme);
            switch (Theme)
            {
                case ThemeSelection.EBlack:
                    {
                        Properties.Settings.Default.Theme = "Black";
                        ResDict.MergedDictionaries.Add(BlackTheme);
                        ResDict.MergedDictionaries.RemoveAt(0);
                        // Gradient end points run from bottom centre to top centre of each list.
                        var s = new Point(0.5, 1);
                        var e = new Point(0.5, 0);
                        FileListBox.Background = new LinearGradientBrush(Color.FromRgb(0x50, 0x50, 0x50), Color.FromRgb(0x5A, 0x5A, 0x5A), s, e);
                        DeleteListBox.Background = new LinearGradientBrush(Color.FromRgb(0x96, 0x96, 0x96), Color.FromRgb(0xC8, 0xC8, 0xC8), s, e);
                        Background = new SolidColorBrush(Color.FromRgb(0x0A, 0x0A, 0x0A));
                        GSplit.Background = new SolidColorBrush(Color.FromRgb(0x7D, 0x7D, 0x7D));
                        var statusStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(0x7D, 0x7D, 0x7D), 0),
                            new GradientStop(Color.FromRgb(0xFE, 0xFE, 0xFE), 0.513),
                            new GradientStop(Color.FromRgb(0x96, 0x96, 0x96), 0.996)
                        };
                        // The status bar gradient uses the stops at a 90-degree angle.
                        statusBar1.Background = new LinearGradientBrush(statusStops, 90);
                        globaldata.MyTheme = ThemeSelection.EBlack;
                        if (FoundFileList.Count > 0)
                        {
                            FoundFileList[0].SetGlobalData(globaldata);
                            if (currentList == ListSelection.eDupes)
                            {
                                IdentifyDupeSets();
                            }
                        }
                        break;
                    }
                case ThemeSelection.ESilver:
                    {
                        Properties.Settings.Default.Theme = "Silver";
                        ResDict.MergedDictionaries.Add(SilverTheme);
                        ResDict.MergedDictionaries.RemoveAt(0);
                        var s = new Point(0.5, 1);
                        var e = new Point(0.5, 0);
                        FileListBox.Background = new LinearGradientBrush(Color.FromRgb(0xFF, 0xFF, 0xFF), Color.FromRgb(0xF5, 0xF5, 0xF5), s, e);
                        DeleteListBox.Background = new LinearGradientBrush(Color.FromRgb(0xFC, 0xFC, 0xFC), Color.FromRgb(0xF0, 0xF0, 0xF0), s, e);
                        Background = new LinearGradientBrush(Color.FromRgb(0x96, 0x96, 0x96), Color.FromRgb(0xD2, 0xD2, 0xD2), s, e);
                        GSplit.Background = new SolidColorBrush(Color.FromRgb(0x64, 0x64, 0x64));
                        var statusStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(0x7D, 0x7D, 0x7D), 0),
                            new GradientStop(Color.FromRgb(0xFE, 0xFE, 0xFE), 0.513),
                            new GradientStop(Color.FromRgb(0x96, 0x96, 0x96), 0.996)
                        };
                        statusBar1.Background = new LinearGradientBrush(statusStops, 90);
                        globaldata.MyTheme = ThemeSelection.ESilver;
                        if (FoundFileList.Count > 0)
                        {
                            FoundFileList[0].SetGlobalData(globaldata);
                            if (currentList == ListSelection.eDupes)
                            {
                                IdentifyDupeSets();
                            }
                        }
                        break;
                    }
                default:
                    {
                        Properties.Settings.Default.Theme = "Blue";
                        ResDict.MergedDictionaries.Add(BlueTheme);
                        ResDict.MergedDictionaries.RemoveAt(0);
                        // Blue restores the brushes captured from the markup in the constructor
                        // instead of building new ones.
                        FileListBox.Background = BlueBackground;
                        DeleteListBox.Background = YellowBackground;
                        Background = WindowBackground;
                        GSplit.Background = new SolidColorBrush(Color.FromRgb(0x10, 0xE1, 0xFF));
                        statusBar1.Background = StatusBackground;
                        globaldata.MyTheme = ThemeSelection.EBlue;
                        if (FoundFileList.Count > 0)
                        {
                            FoundFileList[0].SetGlobalData(globaldata);
                            if (currentList == ListSelection.eDupes)
                            {
                                IdentifyDupeSets();
                            }
                        }
                        break;
                    }
            }
        }


        // Configuration Dialog

        private void RibbonCommand_Config(object sender, ExecutedRoutedEventArgs e)
        {
            // The old drive-scan settings are kept so a change can be detected after the dialog
            // closes.
            bool oldScanRemovable = Properties.Settings.Default.ScanRemovable;
            bool oldScanMapped = Properties.Settings.Default.ScanMapped;
            ConfigDialog Dlg = new ()
            {
                Owner = this
            };
            Dlg.ShowDialog();
            if (Dlg.Ok) // Restart the app to pick up the changed settings....
            {
                // Drive buttons are built once at startup from these two settings, so a change
                // saves the settings, launches a new instance of the executable beside the running
                // assembly and closes this window. The rest of this method still runs in the
                // instance that is closing.
                if ((oldScanRemovable != Properties.Settings.Default.ScanRemovable) || (oldScanMapped != Properties.Settings.Default.ScanMapped))
                {
                    Properties.Settings.Default.Save();
                    Process p = new ();
                    string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SyroMex.exe");
                    p.StartInfo.FileName = path;
                    p.Start();
                    Close();
                }
                // Obtain potentially changed settings, and update UI...
                DeleteListBox.FontSize = FileListBox.FontSize = Properties.Settings.Default.FontSize;
                // The font size and theme are reapplied from the settings the dialog may have
                // changed.
                switch (Properties.Settings.Default.Theme)
                {
                    case "Black": SetTheme(ThemeSelection.EBlack); break;
                    case "Silver": SetTheme(ThemeSelection.ESilver); break;
                    default: SetTheme(ThemeSelection.EBlue); break;
                }
            }
        }

        private void RibbonCommand_Activate(object sender, ExecutedRoutedEventArgs e)
        {
            // The activation dialog gets globaldata by reference and sets its Validated flag; when
            // that flag is set afterwards, a thank-you message is shown. The owner is the sender
            // cast to Window.
            Register activation = new(ref globaldata)
            {
                Owner = (Window)sender
            };
            activation.ShowDialog();
            if (globaldata.Validated)
            {
                MessageBox.Show(
                    "Thank you for registering!\nYour copy has now been activated.",
                    "SyroMex",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
        }
    }
}
