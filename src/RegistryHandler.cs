using System;
using Microsoft.Win32;

namespace SyroMex
{
    internal static class RegistryHandler
    {
        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE. Returns an empty string when the subkey can't be
        /// opened, and null when the subkey exists without the value. A non-string value makes the
        /// cast throw. REG_EXPAND_SZ data comes back with environment variables expanded.
        /// </summary>
        public static String GetValue( String regpath, String name )
        {
            String value = "";

            try
            {
                RegistryKey key = Registry.LocalMachine;
                if( key != null )
                {
                    using RegistryKey subKey = key.OpenSubKey( regpath );
                    if( subKey != null )
                    {
                        value = (String) subKey.GetValue( name );
                    }
                }
            }
            catch( SystemException )
            {
                throw;
            }

            return value;
        }

        /// <summary>
        /// Follows the user's ProgId for .htm files to its open command. Returns that program's
        /// path in lower case with quotes removed, or an empty string when nothing is found or an
        /// error has been shown.
        /// </summary>
        public static String GetSystemDefaultBrowser()
        {
            String name = string.Empty;
            RegistryKey regKey = null;
            RegistryKey httpKey = null;

            try
            {
                // set the registry class
                httpKey = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.htm\UserChoice", false );

                // get the programID from the registry 
                object progId = httpKey?.GetValue( "ProgId" );

                // get the value of the program association
                regKey = Registry.ClassesRoot.OpenSubKey( ( progId != null ? progId.ToString() : null ) + "\\shell\\open\\command", false );

                // assign the program to the name
                name = regKey?.GetValue( null )?.ToString().ToLower().Replace( "\"", "" ) ?? string.Empty;

                // the string is 'likely' to contain arguments after the installation directory - truncate to file path,
                // or to nothing when it names no .exe, so that the caller opens the url itself
                if( name.Length > 0 && !name.EndsWith( "exe" ) )
                {
                    // Cuts after the last .exe: "c:\apps\b.exe" -url "%1" becomes c:\apps\b.exe
                    // once the quotes are gone. With no .exe at all the result is empty.
                    int exeIndex = name.LastIndexOf( ".exe" );
                    name = exeIndex < 0 ? string.Empty : name.Substring( 0, exeIndex + 4 );
                }
            }
            catch( Exception ex )
            {
                System.Windows.MessageBox.Show( string.Format( "ERROR: An exception of type: {0} occurred in method: {1}", ex.GetType(), ex.TargetSite ) );
            }
            finally
            // if something was left open - clean up
            {
                if( regKey != null )
                {
                    regKey.Close();
                }
                if( httpKey != null )
                {
                    httpKey.Close();
                }
            }

            return name;
        }
    }
}
