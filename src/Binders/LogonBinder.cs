using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    /// <summary>
    /// Binds the Logon editor to its step: the connection, and the session the logon opens.
    /// </summary>
    /// <remarks>
    /// The connection is read and written with the names, values and defaults that
    /// LogonControl.Load/Save and Utilities.GetFtpServer use, so that a step saved here opens
    /// in the browser's connection form and connects.
    /// </remarks>
    public class LogonBinder : FtpActivityBinder
    {
        #region Constants
        /// <summary>The names TYPE is written with, by <see cref="Actions.ConnectionType"/> value.</summary>
        private static readonly string[] ConnectionTypeNames = { "ftp", "ftps", "ftpsexplicit", "scp", "sftp" };
        #endregion

        #region Fields
        private string host = string.Empty;
        private string username = string.Empty;
        private string serverPassword = string.Empty;
        private bool isAnonymouseLogon;
        private ConnectionType connectionType;
        private string port = "21";
        private string logFile = string.Empty;
        private bool isOverwriteLog = true;
        private string timeout = "30";
        private Measure measure = Measure.Minutes;
        private string uploadBufferSize = "65536";
        private string ftpOptions = "None";
        private bool isPassiveMode;
        private bool isEncryptDataChannel;
        private bool isClearCommandChannel;
        private bool isIgnoreServerCertificate;
        private bool isTumbleweedServer;
        private bool isCompression;
        private bool isFipsMode;
        private CertificateSource certificateSource;
        private string certificateIssuer = string.Empty;
        private string certificateSerial = string.Empty;
        private string certificate = string.Empty;
        private string certificatePassphrase = string.Empty;
        private string certificatePrivateKey = string.Empty;
        private string tlsCiphers = "All";
        private string tlsOptions = "None";
        private string sslVersions = string.Empty;
        private string sftpVersions = "Sftp2,Sftp3,Sftp4";
        private string sftpAuthType = "Auto";
        private SftpCipherSelection cipherSelection;
        private string sshEncryption = "All";
        private string sshMac = "All";
        private string sshKeyExchange = "All";
        private string sshPublicKey = "All";
        private SftpHostKey sftpHostKey;
        private SftpHostKeyValidateOptions sftpHostKeyNotFound;
        private string sftpPrivateKey = string.Empty;
        private string sftpKeyPassphrase = string.Empty;
        private ProxyType proxyType;
        private string proxyServer = string.Empty;
        private string proxyPort = "1028";
        private bool isUseAuthentication;
        private string proxyUsername = string.Empty;
        private string proxyPassword = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the server (SERVER)
        /// </summary>
        public string Host
        {
            get { return host; }
            set
            {
                host = value;
                OnPropertyChanged("Host");
            }
        }

        /// <summary>
        /// Gets or sets the user name (USERNAME)
        /// </summary>
        public string Username
        {
            get { return username; }
            set
            {
                username = value;
                OnPropertyChanged("Username");
            }
        }

        /// <summary>
        /// Gets or sets the password, decrypted (PASSWORD, stored encrypted)
        /// </summary>
        public string ServerPassword
        {
            get { return serverPassword; }
            set
            {
                serverPassword = value;
                OnPropertyChanged("ServerPassword");
            }
        }

        /// <summary>
        /// Gets or sets whether the logon is anonymous (ANONYMOUSLOGIN)
        /// </summary>
        public bool IsAnonymouseLogon
        {
            get { return isAnonymouseLogon; }
            set
            {
                isAnonymouseLogon = value;
                OnPropertyChanged("IsAnonymouseLogon");
            }
        }

        /// <summary>
        /// Gets or sets the kind of connection (TYPE, the lowercase name; omitted for FTP)
        /// </summary>
        public ConnectionType ConnectionType
        {
            get { return connectionType; }
            set
            {
                connectionType = value;
                OnPropertyChanged("ConnectionType");
                OnPropertyChanged("ConnectionTypeIndex");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="ConnectionType"/> as the index of its item in the connection type box
        /// </summary>
        public int ConnectionTypeIndex
        {
            get { return (int)ConnectionType; }
            set { ConnectionType = (ConnectionType)value; }
        }

        /// <summary>
        /// Gets or sets the port (PORT, omitted when 21)
        /// </summary>
        public string Port
        {
            get { return port; }
            set
            {
                port = value;
                OnPropertyChanged("Port");
            }
        }

        /// <summary>
        /// Gets or sets the log file (LOGFILE)
        /// </summary>
        public string LogFile
        {
            get { return logFile; }
            set
            {
                logFile = value;
                OnPropertyChanged("LogFile");
            }
        }

        /// <summary>
        /// Gets or sets whether the log file is overwritten (OVERWRITELOG, written "no" only)
        /// </summary>
        public bool IsOverwriteLog
        {
            get { return isOverwriteLog; }
            set
            {
                isOverwriteLog = value;
                OnPropertyChanged("IsOverwriteLog");
            }
        }

        /// <summary>
        /// Gets or sets the timeout (TIMEOUT, omitted when 30)
        /// </summary>
        public string Timeout
        {
            get { return timeout; }
            set
            {
                timeout = value;
                OnPropertyChanged("Timeout");
            }
        }

        /// <summary>
        /// Gets or sets the unit of the timeout (MEASURE, the lowercase name; omitted for minutes)
        /// </summary>
        public Measure Measure
        {
            get { return measure; }
            set
            {
                measure = value;
                OnPropertyChanged("Measure");
                OnPropertyChanged("MeasureIndex");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="Measure"/> as the index of its item in the timeout unit box
        /// </summary>
        public int MeasureIndex
        {
            get { return (int)Measure; }
            set { Measure = (Measure)value; }
        }

        /// <summary>
        /// Gets or sets the upload buffer size (UPLOADBUFFERSIZE, omitted when 65536)
        /// </summary>
        public string UploadBufferSize
        {
            get { return uploadBufferSize; }
            set
            {
                uploadBufferSize = value;
                OnPropertyChanged("UploadBufferSize");
            }
        }

        /// <summary>
        /// Gets or sets the FTP options (FTPOPTIONS, omitted when None)
        /// </summary>
        public string FtpOptions
        {
            get { return ftpOptions; }
            set
            {
                ftpOptions = value;
                OnPropertyChanged("FtpOptions");
            }
        }

        /// <summary>
        /// Gets or sets whether passive mode is used (PASSIVEMODE)
        /// </summary>
        public bool IsPassiveMode
        {
            get { return isPassiveMode; }
            set
            {
                isPassiveMode = value;
                OnPropertyChanged("IsPassiveMode");
            }
        }

        /// <summary>
        /// Gets or sets whether the data channel is encrypted (ENCRYPTDATACHANNEL)
        /// </summary>
        public bool IsEncryptDataChannel
        {
            get { return isEncryptDataChannel; }
            set
            {
                isEncryptDataChannel = value;
                OnPropertyChanged("IsEncryptDataChannel");
            }
        }

        /// <summary>
        /// Gets or sets whether the command channel is cleared (CLEARCOMMANDCHANNEL)
        /// </summary>
        public bool IsClearCommandChannel
        {
            get { return isClearCommandChannel; }
            set
            {
                isClearCommandChannel = value;
                OnPropertyChanged("IsClearCommandChannel");
            }
        }

        /// <summary>
        /// Gets or sets whether an invalid server certificate is ignored (IGNOREINVALIDCERTIFICATE)
        /// </summary>
        public bool IsIgnoreServerCertificate
        {
            get { return isIgnoreServerCertificate; }
            set
            {
                isIgnoreServerCertificate = value;
                OnPropertyChanged("IsIgnoreServerCertificate");
            }
        }

        /// <summary>
        /// Gets or sets whether the server is a Tumbleweed server (TUMBLEWEEDSERVER)
        /// </summary>
        public bool IsTumbleweedServer
        {
            get { return isTumbleweedServer; }
            set
            {
                isTumbleweedServer = value;
                OnPropertyChanged("IsTumbleweedServer");
            }
        }

        /// <summary>
        /// Gets or sets whether compression is used (COMPRESSION)
        /// </summary>
        public bool IsCompression
        {
            get { return isCompression; }
            set
            {
                isCompression = value;
                OnPropertyChanged("IsCompression");
            }
        }

        /// <summary>
        /// Gets or sets whether FIPS mode is used (FIPS)
        /// </summary>
        public bool IsFipsMode
        {
            get { return isFipsMode; }
            set
            {
                isFipsMode = value;
                OnPropertyChanged("IsFipsMode");
            }
        }

        /// <summary>
        /// Gets or sets where the client certificate comes from (CERTIFICATESOURCE, the lowercase name; omitted for none)
        /// </summary>
        public CertificateSource CertificateSource
        {
            get { return certificateSource; }
            set
            {
                certificateSource = value;
                OnPropertyChanged("CertificateSource");
                OnPropertyChanged("CertificateSourceIndex");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="CertificateSource"/> as the index of its item in the certificate source box
        /// </summary>
        public int CertificateSourceIndex
        {
            get { return (int)CertificateSource; }
            set { CertificateSource = (CertificateSource)value; }
        }

        /// <summary>
        /// Gets or sets the issuer of the certificate from the store (CERTIFICATEISSUERID)
        /// </summary>
        public string CertificateIssuer
        {
            get { return certificateIssuer; }
            set
            {
                certificateIssuer = value;
                OnPropertyChanged("CertificateIssuer");
            }
        }

        /// <summary>
        /// Gets or sets the serial number of the certificate from the store (CERTIFICATESERIAL)
        /// </summary>
        public string CertificateSerial
        {
            get { return certificateSerial; }
            set
            {
                certificateSerial = value;
                OnPropertyChanged("CertificateSerial");
            }
        }

        /// <summary>
        /// Gets or sets the certificate file (CERTIFICATE)
        /// </summary>
        public string Certificate
        {
            get { return certificate; }
            set
            {
                certificate = value;
                OnPropertyChanged("Certificate");
            }
        }

        /// <summary>
        /// Gets or sets the certificate's passphrase, decrypted (CERTIFICATEPASSPHRASE, stored encrypted)
        /// </summary>
        public string CertificatePassphrase
        {
            get { return certificatePassphrase; }
            set
            {
                certificatePassphrase = value;
                OnPropertyChanged("CertificatePassphrase");
            }
        }

        /// <summary>
        /// Gets or sets the certificate's private key file (CERTIFICATEPRIVATEKEY)
        /// </summary>
        public string CertificatePrivateKey
        {
            get { return certificatePrivateKey; }
            set
            {
                certificatePrivateKey = value;
                OnPropertyChanged("CertificatePrivateKey");
            }
        }

        /// <summary>
        /// Gets or sets the TLS ciphers (TLSCIPHER, omitted when All)
        /// </summary>
        public string TlsCiphers
        {
            get { return tlsCiphers; }
            set
            {
                tlsCiphers = value;
                OnPropertyChanged("TlsCiphers");
            }
        }

        /// <summary>
        /// Gets or sets the TLS options (TLSOPTIONS, omitted when None)
        /// </summary>
        public string TlsOptions
        {
            get { return tlsOptions; }
            set
            {
                tlsOptions = value;
                OnPropertyChanged("TlsOptions");
            }
        }

        /// <summary>
        /// Gets or sets the SSL versions (SSLVERSIONS)
        /// </summary>
        public string SslVersions
        {
            get { return sslVersions; }
            set
            {
                sslVersions = value;
                OnPropertyChanged("SslVersions");
            }
        }

        /// <summary>
        /// Gets or sets the SFTP versions (SFTPVERSIONS, omitted when Sftp2,Sftp3,Sftp4)
        /// </summary>
        public string SftpVersions
        {
            get { return sftpVersions; }
            set
            {
                sftpVersions = value;
                OnPropertyChanged("SftpVersions");
            }
        }

        /// <summary>
        /// Gets or sets the SFTP authentication type (SFTPAUTHTYPE, omitted when Auto)
        /// </summary>
        public string SftpAuthType
        {
            get { return sftpAuthType; }
            set
            {
                sftpAuthType = value;
                OnPropertyChanged("SftpAuthType");
            }
        }

        /// <summary>
        /// Gets or sets how the SSH algorithms are chosen (CIPHERSELECTION, omitted for Auto)
        /// </summary>
        public SftpCipherSelection CipherSelection
        {
            get { return cipherSelection; }
            set
            {
                cipherSelection = value;
                OnPropertyChanged("CipherSelection");
                OnPropertyChanged("CipherSelectionIndex");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="CipherSelection"/> as the index of its item in the cipher selection box
        /// </summary>
        public int CipherSelectionIndex
        {
            get { return (int)CipherSelection; }
            set { CipherSelection = (SftpCipherSelection)value; }
        }

        /// <summary>
        /// Gets or sets the SSH encryption algorithms (SSHENCRYPTION, omitted when All)
        /// </summary>
        public string SshEncryption
        {
            get { return sshEncryption; }
            set
            {
                sshEncryption = value;
                OnPropertyChanged("SshEncryption");
            }
        }

        /// <summary>
        /// Gets or sets the SSH MAC algorithms (SSHMAC, omitted when All)
        /// </summary>
        public string SshMac
        {
            get { return sshMac; }
            set
            {
                sshMac = value;
                OnPropertyChanged("SshMac");
            }
        }

        /// <summary>
        /// Gets or sets the SSH key exchange algorithms (SSHKEYEXCHANGE, omitted when All)
        /// </summary>
        public string SshKeyExchange
        {
            get { return sshKeyExchange; }
            set
            {
                sshKeyExchange = value;
                OnPropertyChanged("SshKeyExchange");
            }
        }

        /// <summary>
        /// Gets or sets the SSH public key algorithms (SSHPUBLICKEY, omitted when All)
        /// </summary>
        public string SshPublicKey
        {
            get { return sshPublicKey; }
            set
            {
                sshPublicKey = value;
                OnPropertyChanged("SshPublicKey");
            }
        }

        /// <summary>
        /// Gets or sets whether the SFTP host key is validated (SFTPHOSTKEY, written for Validate only)
        /// </summary>
        public SftpHostKey SftpHostKey
        {
            get { return sftpHostKey; }
            set
            {
                sftpHostKey = value;
                OnPropertyChanged("SftpHostKey");
                OnPropertyChanged("IsIgnoreSftpHostKey");
                OnPropertyChanged("IsValidateSftpHostKey");
            }
        }

        /// <summary>
        /// Gets or sets whether the host key is ignored, for the "ignore" radio button
        /// </summary>
        public bool IsIgnoreSftpHostKey
        {
            get { return SftpHostKey == SftpHostKey.Ignore; }
            set
            {
                if (value)
                {
                    SftpHostKey = SftpHostKey.Ignore;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the host key is validated, for the "validate" radio button
        /// </summary>
        public bool IsValidateSftpHostKey
        {
            get { return SftpHostKey == SftpHostKey.Validate; }
            set
            {
                if (value)
                {
                    SftpHostKey = SftpHostKey.Validate;
                }
            }
        }

        /// <summary>
        /// Gets or sets what is done when the host key is not found (SFTPHOSTKEYNOTFOUND, written for Store only)
        /// </summary>
        public SftpHostKeyValidateOptions SftpHostKeyNotFound
        {
            get { return sftpHostKeyNotFound; }
            set
            {
                sftpHostKeyNotFound = value;
                OnPropertyChanged("SftpHostKeyNotFound");
                OnPropertyChanged("SftpHostKeyNotFoundIndex");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="SftpHostKeyNotFound"/> as the index of its item in the host key not found box
        /// </summary>
        public int SftpHostKeyNotFoundIndex
        {
            get { return (int)SftpHostKeyNotFound; }
            set { SftpHostKeyNotFound = (SftpHostKeyValidateOptions)value; }
        }

        /// <summary>
        /// Gets or sets the SFTP private key file (PRIVATEKEYFILE)
        /// </summary>
        public string SftpPrivateKey
        {
            get { return sftpPrivateKey; }
            set
            {
                sftpPrivateKey = value;
                OnPropertyChanged("SftpPrivateKey");
            }
        }

        /// <summary>
        /// Gets or sets the SFTP private key's passphrase, decrypted (PASSPHRASE, stored encrypted)
        /// </summary>
        public string SFTPKeyPassphrase
        {
            get { return sftpKeyPassphrase; }
            set
            {
                sftpKeyPassphrase = value;
                OnPropertyChanged("SFTPKeyPassphrase");
            }
        }

        /// <summary>
        /// Gets or sets the kind of proxy (PROXYTYPE; omitted for none)
        /// </summary>
        public ProxyType ProxyType
        {
            get { return proxyType; }
            set
            {
                proxyType = value;
                OnPropertyChanged("ProxyType");
                OnPropertyChanged("ProxyTypeIndex");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="ProxyType"/> as the index of its item in the proxy type box
        /// </summary>
        public int ProxyTypeIndex
        {
            get { return (int)ProxyType; }
            set { ProxyType = (ProxyType)value; }
        }

        /// <summary>
        /// Gets or sets the proxy server (PROXYSERVER)
        /// </summary>
        public string ProxyServer
        {
            get { return proxyServer; }
            set
            {
                proxyServer = value;
                OnPropertyChanged("ProxyServer");
            }
        }

        /// <summary>
        /// Gets or sets the proxy port (PROXYPORT, omitted when 1028)
        /// </summary>
        public string ProxyPort
        {
            get { return proxyPort; }
            set
            {
                proxyPort = value;
                OnPropertyChanged("ProxyPort");
            }
        }

        /// <summary>
        /// Gets or sets whether the proxy asks for a user name and password
        /// </summary>
        public bool IsUseAuthentication
        {
            get { return isUseAuthentication; }
            set
            {
                isUseAuthentication = value;
                OnPropertyChanged("IsUseAuthentication");
            }
        }

        /// <summary>
        /// Gets or sets the proxy user name (PROXYUSERNAME)
        /// </summary>
        public string ProxyUsername
        {
            get { return proxyUsername; }
            set
            {
                proxyUsername = value;
                OnPropertyChanged("ProxyUsername");
            }
        }

        /// <summary>
        /// Gets or sets the proxy password, decrypted (PROXYPASSWORD, stored encrypted)
        /// </summary>
        public string ProxyPassword
        {
            get { return proxyPassword; }
            set
            {
                proxyPassword = value;
                OnPropertyChanged("ProxyPassword");
            }
        }
        #endregion

        #region Load and save
        /// <summary>
        /// Loads the connection and the session from the step.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            LoadConnection(param, action);
            LoadSession(param, action);
        }

        /// <summary>
        /// Saves the connection and the session into the step.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            SaveConnection(param, action);
            SaveSession(param, action);
        }

        /// <summary>
        /// Loads the connection fields, with LogonControl.Load's defaults.
        /// </summary>
        protected void LoadConnection(AmlParam param, ActionPresentation action)
        {
            Host = param.GetString("SERVER");
            Username = param.GetString("USERNAME");
            ServerPassword = LoadSecret(param, "PASSWORD", action);
            IsAnonymouseLogon = param.GetBoolean("ANONYMOUSLOGIN");
            ConnectionType = param.GetEnum<ConnectionType>("TYPE", ConnectionType.FTP, false);
            Port = param.GetString("PORT", "21");
            LogFile = param.GetString("LOGFILE");
            IsOverwriteLog = param.GetBoolean("OVERWRITELOG", true);
            Timeout = param.GetString("TIMEOUT", "30");
            Measure = param.GetEnum<Measure>("MEASURE", Measure.Minutes, false);
            UploadBufferSize = param.GetString("UPLOADBUFFERSIZE", "65536");
            FtpOptions = param.GetString("FTPOPTIONS", "None");
            IsPassiveMode = param.GetBoolean("PASSIVEMODE");
            IsCompression = param.GetBoolean("COMPRESSION");
            IsFipsMode = param.GetBoolean("FIPS");

            IsEncryptDataChannel = param.GetBoolean("ENCRYPTDATACHANNEL");
            IsIgnoreServerCertificate = param.GetBoolean("IGNOREINVALIDCERTIFICATE");
            IsClearCommandChannel = param.GetBoolean("CLEARCOMMANDCHANNEL");
            IsTumbleweedServer = param.GetBoolean("TUMBLEWEEDSERVER");
            CertificateSource = param.GetEnum<CertificateSource>("CERTIFICATESOURCE", CertificateSource.None, false);
            CertificateIssuer = param.GetString("CERTIFICATEISSUERID");
            CertificateSerial = param.GetString("CERTIFICATESERIAL");
            Certificate = param.GetString("CERTIFICATE");
            CertificatePassphrase = LoadSecret(param, "CERTIFICATEPASSPHRASE", action);
            CertificatePrivateKey = param.GetString("CERTIFICATEPRIVATEKEY");
            TlsCiphers = param.GetString("TLSCIPHER", "All");
            TlsOptions = param.GetString("TLSOPTIONS", "None");
            SslVersions = param.GetString("SSLVERSIONS");

            SftpVersions = param.GetString("SFTPVERSIONS", "Sftp2,Sftp3,Sftp4");
            SftpAuthType = param.GetString("SFTPAUTHTYPE", "Auto");
            CipherSelection = param.GetEnum<SftpCipherSelection>("CIPHERSELECTION", SftpCipherSelection.Auto, false);
            SshMac = param.GetString("SSHMAC", "All");
            SshEncryption = param.GetString("SSHENCRYPTION", "All");
            SshKeyExchange = param.GetString("SSHKEYEXCHANGE", "All");
            SshPublicKey = param.GetString("SSHPUBLICKEY", "All");
            SftpHostKey = param.GetEnum<SftpHostKey>("SFTPHOSTKEY", SftpHostKey.Ignore, false);
            SftpHostKeyNotFound = param.GetEnum<SftpHostKeyValidateOptions>("SFTPHOSTKEYNOTFOUND", SftpHostKeyValidateOptions.Fail, false);
            SftpPrivateKey = param.GetString("PRIVATEKEYFILE");
            SFTPKeyPassphrase = LoadSecret(param, "PASSPHRASE", action);

            ProxyType = param.GetEnum<ProxyType>("PROXYTYPE", ProxyType.None, false);
            ProxyServer = param.GetString("PROXYSERVER");
            ProxyPort = param.GetString("PROXYPORT", "1028");
            IsUseAuthentication = param.Has("PROXYUSERNAME") && param.Has("PROXYPASSWORD");
            ProxyUsername = param.GetString("PROXYUSERNAME");
            ProxyPassword = LoadSecret(param, "PROXYPASSWORD", action);
        }

        /// <summary>
        /// Saves the connection fields in LogonControl.Save's order: those of the
        /// connection type only, and each only when it differs from its default.
        /// </summary>
        protected void SaveConnection(AmlParam param, ActionPresentation action)
        {
            bool isFtps = ConnectionType == ConnectionType.Ftps || ConnectionType == ConnectionType.FtpsExplicit;
            bool isSsh = ConnectionType == ConnectionType.Sftp || ConnectionType == ConnectionType.Scp;

            SaveString(param, "SERVER", Host);
            SaveString(param, "USERNAME", Username);
            SaveSecret(param, "PASSWORD", ServerPassword, action);
            SaveFlag(param, "ANONYMOUSLOGIN", IsAnonymouseLogon);
            if (ConnectionType != ConnectionType.FTP)
            {
                param.Set("TYPE", ConnectionTypeNames[(int)ConnectionType]);
            }
            SaveString(param, "PORT", Port, "21");

            if (!string.IsNullOrEmpty(LogFile))
            {
                param.Set("LOGFILE", LogFile);
                if (!IsOverwriteLog)
                {
                    param.Set("OVERWRITELOG", "no");
                }
            }
            SaveString(param, "TIMEOUT", Timeout, "30");
            if (Measure != Measure.Minutes)
            {
                param.Set("MEASURE", Measure.ToString().ToLower());
            }
            SaveString(param, "UPLOADBUFFERSIZE", UploadBufferSize, "65536");
            if (!isSsh)
            {
                SaveString(param, "FTPOPTIONS", FtpOptions, "None");
            }

            if (ConnectionType == ConnectionType.FTP)
            {
                SaveFlag(param, "PASSIVEMODE", IsPassiveMode);
            }
            else
            {
                SaveFlag(param, "FIPS", IsFipsMode);
            }
            SaveFlag(param, "COMPRESSION", IsCompression);

            if (isFtps)
            {
                SaveFlag(param, "PASSIVEMODE", IsPassiveMode);
                SaveFlag(param, "ENCRYPTDATACHANNEL", IsEncryptDataChannel);
                SaveFlag(param, "CLEARCOMMANDCHANNEL", IsClearCommandChannel);
                SaveFlag(param, "IGNOREINVALIDCERTIFICATE", IsIgnoreServerCertificate);
                SaveFlag(param, "TUMBLEWEEDSERVER", IsTumbleweedServer);
                if (CertificateSource != CertificateSource.None)
                {
                    param.Set("CERTIFICATESOURCE", CertificateSource.ToString().ToLower());
                }
                if (CertificateSource == CertificateSource.Store)
                {
                    SaveString(param, "CERTIFICATEISSUERID", CertificateIssuer);
                    SaveString(param, "CERTIFICATESERIAL", CertificateSerial);
                }
                else if (CertificateSource == CertificateSource.File && !string.IsNullOrEmpty(Certificate))
                {
                    param.Set("CERTIFICATE", Certificate);
                    SaveSecret(param, "CERTIFICATEPASSPHRASE", CertificatePassphrase, action);
                    SaveString(param, "CERTIFICATEPRIVATEKEY", CertificatePrivateKey);
                }
                SaveString(param, "TLSOPTIONS", TlsOptions, "None");
                SaveString(param, "TLSCIPHER", TlsCiphers, "All");
                SaveString(param, "SSLVERSIONS", SslVersions);
            }

            if (isSsh)
            {
                SaveString(param, "SFTPVERSIONS", SftpVersions, "Sftp2,Sftp3,Sftp4");
                SaveString(param, "SFTPAUTHTYPE", SftpAuthType, "Auto");
                if (CipherSelection != SftpCipherSelection.Auto)
                {
                    param.Set("CIPHERSELECTION", CipherSelection);
                }
                if (CipherSelection == SftpCipherSelection.Manual)
                {
                    SaveString(param, "SSHMAC", SshMac, "All");
                    SaveString(param, "SSHENCRYPTION", SshEncryption, "All");
                    SaveString(param, "SSHKEYEXCHANGE", SshKeyExchange, "All");
                    SaveString(param, "SSHPUBLICKEY", SshPublicKey, "All");
                }
                if (SftpHostKey == SftpHostKey.Validate)
                {
                    param.Set("SFTPHOSTKEY", "Validate");
                    if (SftpHostKeyNotFound == SftpHostKeyValidateOptions.Store)
                    {
                        param.Set("SFTPHOSTKEYNOTFOUND", SftpHostKeyNotFound);
                    }
                }
            }

            if (ConnectionType == ConnectionType.Sftp && !string.IsNullOrEmpty(SftpPrivateKey))
            {
                param.Set("PRIVATEKEYFILE", SftpPrivateKey);
                SaveSecret(param, "PASSPHRASE", SFTPKeyPassphrase, action);
            }

            if (ProxyType != ProxyType.None)
            {
                param.Set("PROXYTYPE", ProxyType);
                if (ProxyType != ProxyType.System)
                {
                    SaveString(param, "PROXYSERVER", ProxyServer);
                    SaveString(param, "PROXYPORT", ProxyPort, "1028");
                    if (IsUseAuthentication)
                    {
                        param.Set("PROXYUSERNAME", ProxyUsername);
                        param.Set("PROXYPASSWORD", action.Encrypt(ProxyPassword ?? string.Empty));
                    }
                }
            }
        }
        #endregion
    }
}
