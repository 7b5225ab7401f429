// PLACEHOLDER: compile-only skeleton; the real binders replace this file.
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    public class SessionBinder : ActivityBinder
    {
        public HostTypeConnection HostTypeConnection { get; set; }
        public bool IsAnonymouseLogon { get; set; }
        public string ServerPassword { get; set; }
        public string CertificatePassphrase { get; set; }
        public string ProxyPassword { get; set; }
        public string SFTPKeyPassphrase { get; set; }
        public string Host { get; set; }
        public Provider Mode { get; set; }
        public string SessionName { get; set; }
        public string Port { get; set; }
        public ProxyType ProxyType { get; set; }
        public bool IsUseAuthentication { get; set; }
    }
    public class LogonBinder : SessionBinder { }
    public class DownloadFileBinder : SessionBinder { }
    public class UploadFileBinder : SessionBinder { }
    public class LogoffBinder : ActivityBinder { }
    public class ChangeFolderBinder : ActivityBinder { }
    public class CreateFolderBinder : ActivityBinder { }
    public class RemoveFolderBinder : ActivityBinder { }
    public class DeleteFileBinder : ActivityBinder { }
    public class RenameFileBinder : ActivityBinder { }
    public class FxpBinder : ActivityBinder { }
    public class SynchronizeFolderBinder : ActivityBinder { }
    public class AdvancedBinder : ActivityBinder { public FtpCommand FtpCommand { get; set; } }
}
