using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.Ftp.Constructs;
using FluentFTP;
using FluentFTP.Exceptions;
using FluentFTP.Proxy.SyncProxy;
using FluentClient = FluentFTP.FtpClient;

namespace AutoMate.Plugins.Ftp.Core
{
    /// <summary>
    /// A connection to an FTP or FTPS server, on FluentFTP
    /// </summary>
    public class FtpClient : FtpBase
    {
        #region Fields

        private FluentClient client;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FtpClient"/> class; nothing connects until Login
        /// </summary>
        /// <param name="server">The server to connect to</param>
        public FtpClient(ServerConstruct server)
            : base(server)
        {
        }

        #endregion

        #region FtpBase Members

        /// <summary>
        /// Connects and logs in with the server's settings
        /// </summary>
        public override void Login()
        {
            try
            {
                client = CreateClient();
                client.Connect();
            }
            catch (Exception ex)
            {
                Log(ex.Message);

                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }

                FtpCommandException command = ex as FtpCommandException;

                if (command != null && command.CompletionCode == "530")
                {
                    throw new Exception("Login or password incorrect (530): " + ex.Message, ex);
                }

                Exception failure = ConnectFailure(ex);

                if (failure == null)
                {
                    throw;
                }

                throw failure;
            }
        }

        /// <summary>
        /// Disconnects, if connected
        /// </summary>
        public override void Logoff()
        {
            if (client != null)
            {
                try
                {
                    if (client.IsConnected)
                    {
                        client.Disconnect();
                    }
                }
                finally
                {
                    client.Dispose();
                    client = null;
                }
            }
        }

        /// <summary>
        /// Gets the server's working folder
        /// </summary>
        public override string GetWorkingDirectory()
        {
            return client.GetWorkingDirectory();
        }

        /// <summary>
        /// Lists a folder; an empty path lists the working folder
        /// </summary>
        public override List<FileConstruct> GetLongList(string path)
        {
            List<FileConstruct> list = new List<FileConstruct>();

            foreach (FtpListItem item in string.IsNullOrEmpty(path) ? client.GetListing() : client.GetListing(path))
            {
                FileConstruct file = new FileConstruct();
                file.Name = item.Name;
                file.Size = item.Size;
                file.ModifiedDate = item.Modified;
                file.IsDirectory = item.Type == FtpObjectType.Directory;
                list.Add(file);
            }

            return list;
        }

        /// <summary>
        /// Changes the working folder
        /// </summary>
        public override void ChangeFolder(string path)
        {
            client.SetWorkingDirectory(path);
        }

        /// <summary>
        /// Sends a raw command
        /// </summary>
        /// <returns>The reply's code and message</returns>
        public override string SendCommand(string command)
        {
            FtpReply reply = client.Execute(command);
            string verb = command.Trim().Split(' ')[0].ToUpperInvariant();

            if (reply.Success && (verb == "CDUP" || verb == "XCUP"))
            {
                // the library keeps the working folder and only a CWD makes it read it again
                client.Execute("CWD .");
            }

            return reply.Code + " " + reply.Message;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the library's client, through the proxy if one is set, with the server's settings
        /// </summary>
        private FluentClient CreateClient()
        {
            ServerConstruct server = Server;
            ProxyConstruct proxy = server.Proxy;
            FluentClient ftp;

            if (proxy != null && (proxy.Type == ProxyType.Socks4 || proxy.Type == ProxyType.Socks5 || proxy.Type == ProxyType.HTTP))
            {
                FtpProxyProfile profile = new FtpProxyProfile();
                profile.ProxyHost = proxy.Server;
                profile.ProxyPort = proxy.Port;

                if (!string.IsNullOrEmpty(proxy.Username))
                {
                    profile.ProxyCredentials = new NetworkCredential(proxy.Username, proxy.Password);
                }

                if (proxy.Type == ProxyType.Socks4)
                {
                    ftp = new FtpClientSocks4Proxy(profile);
                }
                else if (proxy.Type == ProxyType.Socks5)
                {
                    ftp = new FtpClientSocks5Proxy(profile);
                }
                else
                {
                    ftp = new FtpClientHttp11Proxy(profile);
                }
            }
            else
            {
                // the library reports a host name that doesn't resolve only as a failure to connect
                Dns.GetHostAddresses(server.Host);
                ftp = new FluentClient();
            }

            ftp.Host = server.Host;
            ftp.Port = server.Port;
            ftp.Credentials = new NetworkCredential(server.Username ?? string.Empty, server.Password ?? string.Empty);
            ftp.LegacyLogger = OnLibraryLog;

            FtpConfig config = ftp.Config;

            if (server.Timeout > 0)
            {
                config.ConnectTimeout = server.Timeout;
                config.ReadTimeout = server.Timeout;
                config.DataConnectionConnectTimeout = server.Timeout;
                config.DataConnectionReadTimeout = server.Timeout;
            }

            config.DataConnectionType = server.PassiveMode ? FtpDataConnectionType.AutoPassive : FtpDataConnectionType.AutoActive;

            if (server.ConnectionType == ConnectionType.Ssl || server.ConnectionType == ConnectionType.FtpSSL)
            {
                config.EncryptionMode = server.ConnectionType == ConnectionType.Ssl ? FtpEncryptionMode.Implicit : FtpEncryptionMode.Explicit;
                config.DataConnectionEncryption = server.EncryptDataChannel;
                config.ValidateAnyCertificate = server.IgnoreServerCertificate;

                if (server.CertSource == CertificateSource.File && !string.IsNullOrEmpty(server.CertificatePath))
                {
                    config.ClientCertificates.Add(new X509Certificate2(server.CertificatePath, server.CertificatePassword));
                }
                else if (server.CertSource == CertificateSource.Store)
                {
                    config.ClientCertificates.Add(FindStoreCertificate(server.CertificateIssuer, server.CertificateSerial));
                }
            }
            else
            {
                config.EncryptionMode = FtpEncryptionMode.None;
            }

            return ftp;
        }

        /// <summary>
        /// Finds a certificate in the current user's personal store by its issuer and its serial as the certificate list prints it
        /// </summary>
        private static X509Certificate2 FindStoreCertificate(string issuer, string serial)
        {
            using (X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadOnly);

                foreach (X509Certificate2 certificate in store.Certificates)
                {
                    if (string.Equals(certificate.GetNameInfo(X509NameType.SimpleName, true), issuer, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(SerialText(certificate), (serial ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return certificate;
                    }
                }
            }

            throw new Exception(string.Format("No certificate issued by {0} with serial {1} is in the current user's store", issuer, serial));
        }

        /// <summary>
        /// Prints a serial number as the certificate list does: each byte, most significant first, in hex and followed by a space
        /// </summary>
        private static string SerialText(X509Certificate2 certificate)
        {
            byte[] serial = certificate.GetSerialNumber();
            Array.Reverse(serial);

            string text = string.Empty;

            foreach (byte b in serial)
            {
                text += string.Format("{0:x} ", b);
            }

            return text.Trim();
        }

        /// <summary>
        /// Keeps each command, reply and status line of the library's log
        /// </summary>
        private void OnLibraryLog(FtpTraceLevel level, string line)
        {
            if (level != FtpTraceLevel.Verbose)
            {
                Log(line);
            }
        }

        #endregion
    }
}
