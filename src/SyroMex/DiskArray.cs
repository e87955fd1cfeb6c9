using System.Collections.Generic;
using System.IO;

namespace SyroMex
{
	/// <summary>
	/// Class to hold application wide data
	/// </summary>
	public static class DiskArray
	{
		/// <summary>
		/// Selected disks for each view
		/// </summary>
		private static string Disks = new string('C', 1);
		/// <summary>
		/// Each list is a sorted string of drive letters, one char per disk, and starts with C
		/// selected.
		/// </summary>
		private static string DupeDisks = new string('C', 1);
		private static string CleanDisks = new string('C', 1);
		public static DriveInfo[] allDrives;

		/// <summary>
		/// Return the current set of checked disks
		/// </summary>
		public static string SelectedDisks
		{
			get
			{
				return Disks;
			}
		}

		/// <summary>
		/// Return the current set of checked disks for the Find Duplicates treeview
		/// </summary>
		public static string SelectedDupeDisks
		{
			get
			{
				return DupeDisks;
			}
		}

		/// <summary>
		/// Return the current set of checked disks for the Clean Directories treeview
		/// </summary>
		public static string SelectedCleanDisks
		{
			get
			{
				return CleanDisks;
			}
		}

		/// <summary>
		/// Add a new disk, or remove an existing one
		/// </summary>
		/// <param name="diskName"></param>
		public static void ToggleDisk(string diskName)
		{
			// Null names and names shorter than two characters leave every list unchanged.
			if (diskName != null)
			{
				//The second char selects the list the disk belongs to
				//- Remove the disk if it is found or insert it in alphabetical order
				if (diskName.Length > 1)
				{
					// Only the first character is stored. The second only picks the list, and
					// anything other than '$' or '&' goes to the main list.
					switch (diskName[1])
					{
						case '$':
							//Clean Directories
							for (int n = 0; n < CleanDisks.Length; n++)
							{
								// This relies on the string staying sorted: the first greater
								// letter marks the slot, so "CF" toggled with "D" becomes "CDF",
								// and toggling it again gives "CF". Letters compare by char code,
								// so 'c' and 'C' are different disks.
								if (CleanDisks.Substring(n, 1) == diskName.Substring(0, 1))
								{
									//Disk found, remove it
									CleanDisks = CleanDisks.Remove(n, 1);
									return;
								}
								else if (diskName[0] < CleanDisks[n])
								{
									//Disk not in the string, insert it sorted
									CleanDisks = CleanDisks.Insert(n, diskName.Substring(0, 1));
									return;
								}
							}
							// Either no letter was greater or the list is empty, so the letter is
							// appended.
							CleanDisks = CleanDisks + diskName[0].ToString();
							break;

						case '&':
							//Duplicates
							for (int n = 0; n < DupeDisks.Length; n++)
							{
								if (DupeDisks.Substring(n, 1) == diskName.Substring(0, 1))
								{
									//Disk found, remove it
									DupeDisks = DupeDisks.Remove(n, 1);
									return;
								}
								else if (diskName[0] < DupeDisks[n])
								{
									//Disk not in the string, insert it sorted
									DupeDisks = DupeDisks.Insert(n, diskName.Substring(0, 1));
									return;
								}
							}
							DupeDisks = DupeDisks + diskName[0].ToString();
							break;

						default:
							//User overwrite
							for (int n = 0; n < Disks.Length; n++)
							{
								if (Disks.Substring(n, 1) == diskName.Substring(0, 1))
								{
									//Disk found, remove it
									Disks = Disks.Remove(n, 1);
									return;
								}
								else if (diskName[0] < Disks[n])
								{
									//Disk not in the string, insert it sorted
									Disks = Disks.Insert(n, diskName.Substring(0, 1));
									return;
								}
							}
							Disks = Disks + diskName[0].ToString();
							break;
					}
				}
			}
		}
	}
}
