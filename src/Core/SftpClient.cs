using System;
using System.Collections.Generic;
using System.IO;
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.Ftp.Constructs;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;
using SshSftpClient = Renci.SshNet.SftpClient;

namespace AutoMate.Plugins.Ftp.Core
{
    /// <summary>
    /// A connection to an SSH server (SFTP or SCP), on SSH.NET
    /// </summary>
    public class SftpClient : FtpBase
    {
        #region Fields

        private SshSftpClient client;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SftpClient"/> class; nothing connects until Login
        /// </summary>
        /// <param name="server">The server to connect to</param>
        public SftpClient(ServerConstruct server)
            : base(server)
        {
            server.RootDirectory = "/";
        }

        #endregion

        #region FtpBase Members

        /// <summary>
        /// Connects and logs in with the private key when one is set and with the password when one is given
        /// </summary>
        public override void Login()
        {
            ServerConstruct server = Server;
            string user = server.Username ?? string.Empty;
            bool hasPassword = !string.IsNullOrEmpty(server.Password);

            try
            {
                List<AuthenticationMethod> methods = new List<AuthenticationMethod>();

                if (!string.IsNullOrEmpty(server.SftpPrivateKey))
                {
                    PrivateKeyFile key = new PrivateKeyFile(server.SftpPrivateKey, string.IsNullOrEmpty(server.SftpKeyPassPhrase) ? null : server.SftpKeyPassPhrase);
                    methods.Add(new PrivateKeyAuthenticationMethod(user, key));
                }

                if (hasPassword || methods.Count == 0)
                {
                    methods.Add(new PasswordAuthenticationMethod(user, server.Password ?? string.Empty));
                }

                ProxyConstruct proxy = server.Proxy ?? new ProxyConstruct();
                ConnectionInfo info = new ConnectionInfo(server.Host, server.Port, user, GetProxyType(proxy.Type), proxy.Server, proxy.Port, proxy.Username, proxy.Password, methods.ToArray());

                if (server.Timeout > 0)
                {
                    info.Timeout = TimeSpan.FromMilliseconds(server.Timeout);
                }

                client = new SshSftpClient(info);
                client.ServerIdentificationReceived += client_ServerIdentificationReceived;
                client.HostKeyReceived += client_HostKeyReceived;

                Log(string.Format("Connecting to {0}:{1}", server.Host, server.Port));
                client.Connect();
                Log(string.Format("Logged in as {0}", user));

                server.CurrentDirectory = client.WorkingDirectory;
                Log("Working folder: " + server.CurrentDirectory);
            }
            catch (Exception ex)
            {
                Log(ex.Message);

                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }

                if (ex is SshAuthenticationException)
                {
                    throw new Exception(string.Format("Authentication type [{0}] failed: {1}", hasPassword ? 4 : 2, ex.Message), ex);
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
                    Log("Disconnecting");
                    client.Disconnect();
                }
                finally
                {
                    client.Dispose();
                    client = null;
                }
            }
        }

        /// <summary>
        /// Gets the working folder
        /// </summary>
        public override string GetWorkingDirectory()
        {
            Server.CurrentDirectory = client.WorkingDirectory;
            return Server.CurrentDirectory;
        }

        /// <summary>
        /// Lists a folder; an empty path lists the working folder
        /// </summary>
        public override List<FileConstruct> GetLongList(string path)
        {
            string folder = string.IsNullOrEmpty(path) ? client.WorkingDirectory : path;
            List<FileConstruct> list = new List<FileConstruct>();

            Log("List " + folder);

            foreach (ISftpFile item in client.ListDirectory(folder))
            {
                if (item.Name != "." && item.Name != "..")
                {
                    FileConstruct file = new FileConstruct();
                    file.Name = item.Name;
                    file.Size = item.Length;
                    file.ModifiedDate = item.LastWriteTime;
                    file.IsDirectory = item.IsDirectory;
                    list.Add(file);
                }
            }

            Log(string.Format("{0} items", list.Count));

            return list;
        }

        /// <summary>
        /// Changes the working folder and keeps the server's current folder
        /// </summary>
        public override void ChangeFolder(string path)
        {
            Log("Change folder " + path);
            client.ChangeDirectory(path);
            Server.CurrentDirectory = client.WorkingDirectory;
            Log("Working folder: " + Server.CurrentDirectory);
        }

        /// <summary>
        /// Carries out the folder commands an FTP server knows (PWD, CWD and CDUP); SFTP has no raw commands
        /// </summary>
        /// <returns>The working folder</returns>
        public override string SendCommand(string command)
        {
            string text = (command ?? string.Empty).Trim();
            string verb = text.Split(' ')[0].ToUpperInvariant();

            if (verb == "CDUP")
            {
                ChangeFolder("..");
            }
            else if (verb == "CWD")
            {
                ChangeFolder(text.Substring(3).Trim());
            }
            else if (verb != "PWD")
            {
                throw new NotSupportedException(string.Format("SFTP has no command {0}", text));
            }

            return GetWorkingDirectory();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Logs the server's identification
        /// </summary>
        private void client_ServerIdentificationReceived(object sender, SshIdentificationEventArgs e)
        {
            Log("Server: " + e.SshIdentification);
        }

        /// <summary>
        /// Keeps the host key's fingerprint for the host-key check, and with the Fail policy refuses a key
        /// that the known host keys lack, before any credentials are sent
        /// </summary>
        private void client_HostKeyReceived(object sender, HostKeyEventArgs e)
        {
            Server.ServerKey = "SHA256:" + e.FingerPrintSHA256;
            Log(string.Format("Host key: {0} {1}", e.HostKeyName, Server.ServerKey));

            if (Server.HostKey == SftpHostKey.CheckPolicy && Server.ValidationOptions == SftpHostKeyValidateOptions.Fail)
            {
                string filePath = InfoManager.GetSftpHostKeyFilePath();
                e.CanTrust = File.Exists(filePath) && File.ReadAllText(filePath).Contains(string.Format("{0}|{1}|{2}", Server.Host, Server.Port, Server.ServerKey));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a proxy type to SSH.NET's; None and System connect directly
        /// </summary>
        private static ProxyTypes GetProxyType(ProxyType type)
        {
            switch (type)
            {
                case ProxyType.Socks4:
                    return ProxyTypes.Socks4;
                case ProxyType.Socks5:
                    return ProxyTypes.Socks5;
                case ProxyType.HTTP:
                    return ProxyTypes.Http;
                default:
                    return ProxyTypes.None;
            }
        }

        #endregion
    }
}
