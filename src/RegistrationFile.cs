/*
 * Stores one registration as two lines, email address then key, in a text file under the user's
 * roaming application-data folder. Reading yields empty fields when the file or either line is
 * missing, and saving never replaces an existing file.
 */
using System;
using System.IO;

namespace SyroMex
{
    public class RegistrationFile
    {
        public static RegInfo ReadRegistration()
        {
            RegInfo reg = new RegInfo();

            String fileName = RegistrationFile.GetRegistrationFileName();

            if( File.Exists( fileName ) )
            {
                StreamReader reader = new StreamReader( fileName );
                String ea = reader.ReadLine();
                String rk = reader.ReadLine();

                // A file with only one line counts as no registration, so both fields stay empty.
                if( ea != null && rk != null )
                {
                    reg.EmailAddress = ea;
                    reg.RegistrationKey = rk;
                }

                reader.Close();
            }

            return reg;
        }

        public static Boolean SaveRegistration( String emailAddress, String RegistrationKey )
        {
            Boolean fileCreated = false;

            String fileName = RegistrationFile.GetRegistrationFileName();

            // If the file does NOT exist, write the new registration.
            // If the file exists, keep the existing registration.
            if( File.Exists( fileName ) == false )
            {
                using( StreamWriter fileWriter = File.CreateText( fileName ) )
                {
                    fileWriter.WriteLine( emailAddress );
                    fileWriter.WriteLine( RegistrationKey );
                    fileWriter.Close();
                    // The result tells only whether this call wrote the file; false means a file
                    // already existed, not that writing failed.
                    fileCreated = true;
                }
            }

            return fileCreated;
        }

        public static String GetRegistrationFileName()
        {
            return GetAppDataHogFolder() + "\\Saved.txt";
        }

        public static String GetAppDataHogFolder()
        {
            String folder = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + "\\SyroMex";

            // Every path lookup makes sure the folder exists, so callers can create the file
            // directly.
            if( !Directory.Exists( folder ) )
            {
                Directory.CreateDirectory( folder );
            }

            return folder;
        }
    }
}
