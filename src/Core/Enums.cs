namespace AutoMate.Plugins.Ftp.Actions
{
    /// <summary>
    /// The kind of connection; the second names are the ones the older callers use.
    /// </summary>
    public enum ConnectionType
    {
        FTP = 0,
        Unencrypted = 0,
        Ftps = 1,
        Ssl = 1,
        FtpsExplicit = 2,
        FtpSSL = 2,
        Scp = 3,
        SftpSSH1 = 3,
        Sftp = 4,
        SftpSSH2 = 4,
        SFPT = 4
    }

    public enum Measure
    {
        Seconds,
        Minutes,
        Hours
    }

    public enum CertificateSource
    {
        None = 0,
        Anonymous = 0,
        Store,
        File
    }

    public enum ProxyType
    {
        None = 0,
        NoProxy = 0,
        System,
        Socks4,
        Socks5,
        HTTP,
        Unregistered
    }

    public enum SftpHostKey
    {
        Ignore = 0,
        Validate = 1,
        CheckPolicy = 1
    }

    public enum SftpHostKeyValidateOptions
    {
        Fail,
        Store
    }

    public enum SftpCipherSelection
    {
        Auto,
        All,
        Manual
    }

    public enum HostTypeConnection
    {
        Normal,
        FromExistSession
    }

    public enum Provider
    {
        Connecto = 0,
        None = 1,
        FTP
    }

    public enum FtpCommand
    {
        Longlist,
        Shortlist,
        Download,
        Mget,
        Upload,
        Mput,
        Delete,
        Mdelete,
        Rename,
        Passive,
        Command_Abort,
        System,
        Help,
        Ascii,
        Binary,
        UpOneFolder,
        CreateFolder,
        RemoveFolder,
        ChangeFolder,
        Pwd,
        Site,
        User_Define,
        FileExist,
        FolderExist,
        CheckSum
    }
}

namespace AutoMate.Plugins.Ftp
{
    /// <summary>
    /// The error codes the FTP activities raise.
    /// </summary>
    public enum FtpErrors
    {
        ErrorConnecting = 1,
        UnAuthorized,
        ErrorConnectionRefuse,
        errorConnectionTimeout,
        ErrorCoundNotConnectToServer,
        ErrorDNSLookupFailure,
        ErrorValidateSftpHostKey
    }

    /// <summary>
    /// The FTP plug-in, which the plug-in presentation names.
    /// </summary>
    public class FtpPlugin
    {
    }
}

namespace AutoMate.Plugins.Ftp.Actions
{
    /// <summary>
    /// The FTP action, which the action presentation presents.
    /// </summary>
    public class FtpAction
    {
    }
}

namespace AutoMate.Plugins.Ftp.Activities.Ftp
{
    // The activities of the FTP action, which the editors present.
    public class LogonActivity { }
    public class LogoffActivity { }
    public class ChangeFolderActivity { }
    public class CreateFolderActivity { }
    public class RemoveFolderActivity { }
    public class DeleteActivity { }
    public class RenameActivity { }
    public class DownloadActivity { }
    public class UploadActivity { }
    public class FxpActivity { }
    public class SynchronizeFolderActivity { }
    public class AdvancedActivity { }
}
