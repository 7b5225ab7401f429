/*
 * Holds the FTP plug-in's user-facing text as compile-time string constants, plus its one action
 * icon. The icon is read from an embedded resource the first time it is asked for and then cached.
 * The constants fall into four groups: error messages, prompts that name an input to fill in,
 * short status messages, and one-sentence descriptions of commands named after each command. The
 * cached icon is the only state.
 */
using System.Drawing;

namespace AutoMate.Resources.Plugins.Ftp
{
    /// <summary>
    /// The FTP plug-in's strings and icon
    /// </summary>
    public static class R
    {
        #region Icons

        /// <summary>
        /// Null until the first successful read of ActionFtp; after that, every get returns this
        /// same Icon instance.
        /// </summary>
        private static Icon actionFtp;

        /// <summary>
        /// Gets the FTP action's icon (a blank placeholder)
        /// </summary>
        public static Icon ActionFtp
        {
            get
            {
                // If loading throws, the field stays null, so the next get tries again rather than
                // caching the failure.
                if (actionFtp == null)
                {
                    // GetManifestResourceStream matches this resource name case-sensitively. If no
                    // embedded resource has that exact name, it returns null and the Icon
                    // constructor throws instead of giving an icon.
                    actionFtp = new Icon(typeof(R).Assembly.GetManifestResourceStream("AutoMate.Resources.Plugins.Ftp.ActionFtp.ico"));
                }
                return actionFtp;
            }
        }

        #endregion

        #region Errors

        /// <summary>
        /// These are const, so their text is copied into every assembly that uses them when that
        /// assembly compiles. After changing a message, rebuild those assemblies too, or they keep
        /// showing the old text.
        /// </summary>
        public const string ErrorUnAuthorized = "The login or password is incorrect.";
        public const string ErrorConnectionRefuse = "The server refused the connection.";
        public const string ErrorConnectionTimeout = "The connection timed out.";
        public const string ErrorCoundNotConnectToServer = "Could not connect to the server.";
        public const string ErrorDNSLookupFailure = "The server's host name could not be resolved.";
        public const string ErrorValidateSftpHostKey = "The SFTP server's host key is not a known key.";
        /// <summary>
        /// A composite format string with one placeholder: string.Format(ErrorFtpFailed_f, "550
        /// denied") gives "The FTP operation failed: 550 denied". Formatting it with no argument
        /// throws a FormatException.
        /// </summary>
        public const string ErrorFtpFailed_f = "The FTP operation failed: {0}";

        /// <summary>
        /// Prompts that each name a single input to fill in, worded as an instruction rather than
        /// as an error.
        /// </summary>
        public const string ErrorFtpMissingServer = "Enter a server.";
        public const string ErrorFtpMissingUsername = "Enter a username.";
        public const string ErrorFtpMissingSession = "Enter a session.";
        public const string ErrorFtpMissingPort = "Enter a port.";
        public const string ErrorFtpMissingTimeout = "Enter a timeout.";
        public const string ErrorFtpMissingUploadBuffer = "Enter an upload buffer size.";
        public const string ErrorFtpMissingSftpKey = "Enter an SFTP private key file.";
        public const string ErrorFtpMissingProxyServer = "Enter a proxy server.";
        public const string ErrorFtpMissingProxyPort = "Enter a proxy port.";
        public const string ErrorFtpMissingProxyUsername = "Enter a proxy username.";
        public const string ErrorFtpMissingProxyPassword = "Enter a proxy password.";
        public const string ErrorFtpMissingRemoteFile = "Enter a remote file.";
        public const string ErrorFtpMissingRemoteFolder = "Enter a remote folder.";
        public const string ErrorFtpMissingLocalFile = "Enter a local file.";
        public const string ErrorFtpMissingLocalFolder = "Enter a local folder.";
        public const string ErrorFtpMissingNewName = "Enter a new name.";
        public const string ErrorFtpMissingSourceFile = "Enter a source file.";
        public const string ErrorFtpMissingDestinationFile = "Enter a destination file.";
        public const string ErrorFtpMissingParameters = "Enter the command's parameters.";

        #endregion

        #region Messages

        /// <summary>
        /// Short prompts and a label; unlike ErrorFtpFailed_f above, none of them takes a format
        /// argument.
        /// </summary>
        public const string MsgSelectFile = "Select a file.";
        public const string MsgSelectConnection = "Select a connection.";
        public const string MsgSelectCertificate = "Select a certificate.";
        public const string CertInfo = "Certificate";

        #endregion

        #region Advanced Commands

        /// <summary>
        /// Each constant is named after a command in capitals and holds a one-sentence description
        /// of what that command does. None contains a format placeholder, so each can be shown as
        /// it stands.
        /// </summary>
        public const string LONGLIST = "Lists the files in a folder with their details.";
        public const string SHORTLIST = "Lists the names of the files in a folder.";
        public const string DOWNLOAD = "Downloads a file.";
        public const string MGET = "Downloads the files that match a mask.";
        public const string UPLOAD = "Uploads a file.";
        public const string MPUT = "Uploads the files that match a mask.";
        public const string DELETE = "Deletes a file.";
        public const string MDELETE = "Deletes the files that match a mask.";
        public const string RENAME = "Renames a file.";
        public const string PASSIVE = "Switches passive mode on or off.";
        public const string CCC = "Clears the command channel.";
        public const string SYST = "Returns the server's system type.";
        public const string HELP = "Returns the server's help text.";
        public const string ASCII = "Sets the transfer type to ASCII.";
        public const string BINARY = "Sets the transfer type to binary.";
        public const string UPONEFOLDER = "Goes up one folder.";
        public const string CREATEFOLDER = "Creates a folder.";
        public const string REMOVEFOLDER = "Removes a folder.";
        public const string CHANGEFOLDER = "Changes the current folder.";
        public const string CURRENTFOLDER = "Returns the current folder.";
        public const string SITE = "Sends a SITE command.";
        public const string USER_DEFINE = "Sends a command of your own.";
        public const string FILEEXIST = "Checks whether a file exists.";
        public const string FOLDEREXIST = "Checks whether a folder exists.";
        public const string CHECKSUM = "Returns a file's checksum.";

        #endregion
    }
}
