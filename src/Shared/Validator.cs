using System;
using System.Text;
using System.Security.Cryptography;

namespace SyroMex
{
	//**************************************************************
	//**************************************************************
	//
	//	This class embodies a standard function to validate
	//	a given registration key against a given id, such
	//	as an email address.
	//
	//**************************************************************
	//**************************************************************



	// Static class to help validate a user
	static class Validator
	{
		#region Static members

		// Method to validate a key
		public static bool ValidateKey(string id, string key)
		{
			// Remove separator characters
			string		inKey = key.Replace("-", "");

			// Validate
			return CheckKey(id, inKey);
		}

		private static bool CheckKey(string id, string key)
		{
			String	VersionSalt = "SALT_PLACEHOLDER";

			char[] charset = new char[]
			{
				'2', '3', '4', '7', '9',
				'A', 'C', 'E', 'F', 'H',
				'K', 'M', 'N', 'P', 'R',
				'T', 'W', 'X', 'Y', 'Z'
			};

			Boolean	valid = false;
			if ( key.Length == 25  &&  id.Length > 4)
			{
				// Hash it
				// build a unicode string from the two strings
				string clearstr = VersionSalt + id;
				byte[] hardCodedKey;
				// get the bytes from that string
				byte[] clearbytes = new byte[clearstr.Length];
				for (int i = 0; i < clearstr.Length; i++)
					clearbytes[i] = (byte)(clearstr[i]);

				// derive a 256-bit key from the data
				HashAlgorithm hash = null;
				try
				{
					hash = new SHA256Managed();
					hardCodedKey = hash.ComputeHash(clearbytes);
				}
				catch (Exception)
				{
					throw;
				}
				finally
				{
					hash?.Dispose();
				}

				// Check the control character
				key += charset[hardCodedKey[12] >> 4].ToString();

				// Assume that this is a valid key
				valid = true;

				StringBuilder	sb = new StringBuilder(30);
				for (int i = 0; i < 13; i++)
				{
					char	c1 = charset[hardCodedKey[i] & 0x0F];
					char	c2 = charset[hardCodedKey[i] >> 4];
					sb.AppendFormat("{0}{1}", c1, c2);
				}
				string	s2 = sb.ToString();

				// Look at each byte, and if any don't match, make invalid and break from loop
				for (int i = 0; i < 13; i++)
				{
					char	c1 = key[2*i];
					char	c2 = key[2*i+1];
					char	cc1 = charset[hardCodedKey[i] & 0x0F];
					char	cc2 = charset[hardCodedKey[i] >> 4];

					if ((c1 != cc1) || (c2 != cc2))
					{
						valid = false;
						break;
					}
				}
			}

			// Return the result
			return valid;
		}
		#endregion Static members
	}
}
