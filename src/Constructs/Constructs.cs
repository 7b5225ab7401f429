using System;
using AutoMate.Plugins.Ftp.Actions;

namespace AutoMate.Plugins.Ftp.Constructs
{
    /// <summary>
    /// The connection to an FTP, FTPS or SFTP server, built from a step's parameters
    /// </summary>
    public class ServerConstruct
    {
        private string host = string.Empty;
        private int port = 21;
        private string username;
        private string password;
        private ConnectionType connectionType;
        private int timeout = 30000;
        private int uploadBufferSize = 65536;
        private string ftpOption;
        private string sftpMacAlgorithms;
        private bool passiveMode;
        private bool useCompression;
        private bool useFips;
        private bool encryptDataChannel;
        private bool ignoreServerCertificate;
        private bool clearCommandChannel;
        private bool isTumbleweed;
        private CertificateSource certSource;
        private string certificateIssuer;
        private string certificateSerial;
        private string certificatePath;
        private string certificatePassword;
        private string certificatePrivateKey;
        private string sftpPrivateKey;
        private string sftpKeyPassPhrase;
        private SftpHostKey hostKey;
        private SftpHostKeyValidateOptions validationOptions;
        private string serverKey;
        private string currentDirectory = string.Empty;
        private string rootDirectory = string.Empty;
        private LogConstruct logOptions = new LogConstruct();
        private ProxyConstruct proxy = new ProxyConstruct();

        /// <summary>
        /// Gets or sets the server's host name
        /// </summary>
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// Gets or sets the server's port
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Gets or sets the user name
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Gets or sets the password
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// Gets or sets the kind of connection
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return connectionType; }
            set { connectionType = value; }
        }

        /// <summary>
        /// Gets or sets the timeout in milliseconds
        /// </summary>
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        /// <summary>
        /// Gets or sets the upload buffer size in bytes
        /// </summary>
        public int UploadBufferSize
        {
            get { return uploadBufferSize; }
            set { uploadBufferSize = value; }
        }

        /// <summary>
        /// Gets or sets the FTP options; no library here applies them
        /// </summary>
        public string FtpOption
        {
            get { return ftpOption; }
            set { ftpOption = value; }
        }

        /// <summary>
        /// Gets or sets the SFTP versions
        /// </summary>
        public string SftpMacAlgorithms
        {
            get { return sftpMacAlgorithms; }
            set { sftpMacAlgorithms = value; }
        }

        /// <summary>
        /// Gets or sets whether the data connection is passive
        /// </summary>
        public bool PassiveMode
        {
            get { return passiveMode; }
            set { passiveMode = value; }
        }

        /// <summary>
        /// Gets or sets whether compression is asked for; no library here applies it
        /// </summary>
        public bool UseCompression
        {
            get { return useCompression; }
            set { useCompression = value; }
        }

        /// <summary>
        /// Gets or sets whether FIPS mode is asked for; no library here applies it
        /// </summary>
        public bool UseFips
        {
            get { return useFips; }
            set { useFips = value; }
        }

        /// <summary>
        /// Gets or sets whether the FTPS data channel is encrypted
        /// </summary>
        public bool EncryptDataChannel
        {
            get { return encryptDataChannel; }
            set { encryptDataChannel = value; }
        }

        /// <summary>
        /// Gets or sets whether an invalid server certificate is accepted
        /// </summary>
        public bool IgnoreServerCertificate
        {
            get { return ignoreServerCertificate; }
            set { ignoreServerCertificate = value; }
        }

        /// <summary>
        /// Gets or sets whether the command channel is cleared after login
        /// </summary>
        public bool ClearCommandChannel
        {
            get { return clearCommandChannel; }
            set { clearCommandChannel = value; }
        }

        /// <summary>
        /// Gets or sets whether the server is a Tumbleweed server; no library here applies it
        /// </summary>
        public bool IsTumbleweed
        {
            get { return isTumbleweed; }
            set { isTumbleweed = value; }
        }

        /// <summary>
        /// Gets or sets where the client certificate comes from
        /// </summary>
        public CertificateSource CertSource
        {
            get { return certSource; }
            set { certSource = value; }
        }

        /// <summary>
        /// Gets or sets the client certificate's issuer in the user's store
        /// </summary>
        public string CertificateIssuer
        {
            get { return certificateIssuer; }
            set { certificateIssuer = value; }
        }

        /// <summary>
        /// Gets or sets the client certificate's serial number in the user's store
        /// </summary>
        public string CertificateSerial
        {
            get { return certificateSerial; }
            set { certificateSerial = value; }
        }

        /// <summary>
        /// Gets or sets the client certificate's file
        /// </summary>
        public string CertificatePath
        {
            get { return certificatePath; }
            set { certificatePath = value; }
        }

        /// <summary>
        /// Gets or sets the client certificate file's password
        /// </summary>
        public string CertificatePassword
        {
            get { return certificatePassword; }
            set { certificatePassword = value; }
        }

        /// <summary>
        /// Gets or sets the client certificate's private key file
        /// </summary>
        public string CertificatePrivateKey
        {
            get { return certificatePrivateKey; }
            set { certificatePrivateKey = value; }
        }

        /// <summary>
        /// Gets or sets the SFTP private key file
        /// </summary>
        public string SftpPrivateKey
        {
            get { return sftpPrivateKey; }
            set { sftpPrivateKey = value; }
        }

        /// <summary>
        /// Gets or sets the SFTP private key's passphrase
        /// </summary>
        public string SftpKeyPassPhrase
        {
            get { return sftpKeyPassPhrase; }
            set { sftpKeyPassPhrase = value; }
        }

        /// <summary>
        /// Gets or sets whether the SFTP host key is validated
        /// </summary>
        public SftpHostKey HostKey
        {
            get { return hostKey; }
            set { hostKey = value; }
        }

        /// <summary>
        /// Gets or sets what happens to an SFTP host key that is not known
        /// </summary>
        public SftpHostKeyValidateOptions ValidationOptions
        {
            get { return validationOptions; }
            set { validationOptions = value; }
        }

        /// <summary>
        /// Gets or sets the SFTP server's host key fingerprint, filled by the SSH client
        /// </summary>
        public string ServerKey
        {
            get { return serverKey; }
            set { serverKey = value; }
        }

        /// <summary>
        /// Gets or sets the SFTP current folder, filled by the SSH client
        /// </summary>
        public string CurrentDirectory
        {
            get { return currentDirectory; }
            set { currentDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the SFTP root folder, filled by the SSH client
        /// </summary>
        public string RootDirectory
        {
            get { return rootDirectory; }
            set { rootDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the log options
        /// </summary>
        public LogConstruct LogOptions
        {
            get { return logOptions; }
            set { logOptions = value; }
        }

        /// <summary>
        /// Gets or sets the proxy
        /// </summary>
        public ProxyConstruct Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        /// <summary>
        /// Gets whether the connection is SSH (SCP or SFTP)
        /// </summary>
        public bool IsSftp
        {
            get { return connectionType == ConnectionType.Scp || connectionType == ConnectionType.Sftp; }
        }
    }

    /// <summary>
    /// Where and how a connection is logged
    /// </summary>
    public class LogConstruct
    {
        private bool debug;
        private bool hasLog;
        private string logFile;
        private bool overwriteLog;
        private string logCommunication = string.Empty;

        /// <summary>
        /// Gets or sets whether debug information is logged
        /// </summary>
        public bool Debug
        {
            get { return debug; }
            set { debug = value; }
        }

        /// <summary>
        /// Gets or sets whether a log file is written
        /// </summary>
        public bool HasLog
        {
            get { return hasLog; }
            set { hasLog = value; }
        }

        /// <summary>
        /// Gets or sets the log file
        /// </summary>
        public string LogFile
        {
            get { return logFile; }
            set { logFile = value; }
        }

        /// <summary>
        /// Gets or sets whether the log file is overwritten at logon
        /// </summary>
        public bool OverwriteLog
        {
            get { return overwriteLog; }
            set { overwriteLog = value; }
        }

        /// <summary>
        /// Gets or sets the commands and replies since it was last cleared
        /// </summary>
        public string LogCommunication
        {
            get { return logCommunication; }
            set { logCommunication = value; }
        }
    }

    /// <summary>
    /// The proxy a connection goes through
    /// </summary>
    public class ProxyConstruct
    {
        private ProxyType type;
        private string server;
        private int port;
        private string username;
        private string password;

        /// <summary>
        /// Gets or sets the proxy type
        /// </summary>
        public ProxyType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets the proxy server
        /// </summary>
        public string Server
        {
            get { return server; }
            set { server = value; }
        }

        /// <summary>
        /// Gets or sets the proxy port
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Gets or sets the proxy user name
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Gets or sets the proxy password
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }

    /// <summary>
    /// One item of a server's folder listing
    /// </summary>
    public class FileConstruct
    {
        private string name;
        private long size;
        private DateTime modifiedDate;
        private bool isDirectory;

        /// <summary>
        /// Gets or sets the item name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the size in bytes
        /// </summary>
        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Gets or sets the date it was last modified
        /// </summary>
        public DateTime ModifiedDate
        {
            get { return modifiedDate; }
            set { modifiedDate = value; }
        }

        /// <summary>
        /// Gets or sets whether the item is a folder
        /// </summary>
        public bool IsDirectory
        {
            get { return isDirectory; }
            set { isDirectory = value; }
        }
    }
}
