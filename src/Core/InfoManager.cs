using System;
using System.IO;

namespace AutoMate.Plugins.Ftp.Core
{
    /// <summary>
    /// Where the FTP plug-in keeps what it stores for the current user
    /// </summary>
    public static class InfoManager
    {
        /// <summary>
        /// Gets the current-user registry path under which each stored connection is a key of its own
        /// </summary>
        /// <returns>The path, ending in a backslash</returns>
        public static string GetFtpConnectionRegistryPath()
        {
            return @"Software\AutoMate.Plugins.Ftp\Connections\";
        }

        /// <summary>
        /// Gets the file that holds the known SFTP host keys, one "host|port|key" line each
        /// </summary>
        public static string GetSftpHostKeyFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "AutoMate.Plugins.Ftp", "SftpHostKeys.txt");
        }
    }
}
