/*
 * Two immutable event-argument types for requests: one carries a file's name, digest, size,
 * attribute bits and whether it starts a set, the other a message and its area.
 */
using System;

namespace SyroMex
{
	public class FileRequestEventArgs : EventArgs
	{
		readonly string filename;
		readonly string mdigest;
		readonly long filesize;
		readonly int fileAttributes;
		readonly bool firstInSet;

		public FileRequestEventArgs(string name, string digest, long size, int attributes, bool beginSet)
		{
			filesize = size;
			fileAttributes = attributes;
			filename = name;
			mdigest = digest;
			firstInSet = beginSet;
		}

		public string FileName
		{
			get {return filename; }
		}

		public string Digest
		{
			get {return mdigest; }
		}

		public long FileSize
		{
			get {return filesize; }
		}

		public int FileAttributes
		{
			get { return fileAttributes; }
		}

		public bool FirstInSet
		{
			get { return firstInSet; }
		}
	}

	public class UserRequestEventArgs : EventArgs
	{
		readonly string mMessage;
		readonly long mArea;

		/// <summary>
		/// The area arrives as an int but is kept in a long field, so MessageArea always stays
		/// within int range.
		/// </summary>
		public UserRequestEventArgs(int area, string message)
		{
			mArea = area;
			mMessage = message;
		}

		public string MessagePassed
		{
			get { return mMessage; }
		}

		public long MessageArea
		{
			get { return mArea; }
		}
	}
}
