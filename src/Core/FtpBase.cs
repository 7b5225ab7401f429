using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Authentication;
using AutoMate.Plugins.Ftp.Constructs;
using Renci.SshNet;

namespace AutoMate.Plugins.Ftp.Core
{
    /// <summary>
    /// A connection to an FTP, FTPS or SFTP server, and the choices the editors offer for one
    /// </summary>
    public abstract class FtpBase
    {
        private readonly ServerConstruct server;

        protected FtpBase(ServerConstruct server)
        {
            this.server = server;
        }

        /// <summary>
        /// Gets the server this connection was built from
        /// </summary>
        public ServerConstruct Server
        {
            get { return server; }
        }

        public abstract void Login();

        public abstract void Logoff();

        public abstract string GetWorkingDirectory();

        /// <summary>
        /// Lists a folder; an empty path lists the working folder
        /// </summary>
        public abstract List<FileConstruct> GetLongList(string path);

        public abstract void ChangeFolder(string path);

        public abstract string SendCommand(string command);

        /// <summary>
        /// Appends a line to the communication the browser shows and the log file gets
        /// </summary>
        protected void Log(string line)
        {
            server.LogOptions.LogCommunication += line + Environment.NewLine;
        }

        /// <summary>
        /// Puts a failure to connect in the words Utilities.GetFtpBase looks for
        /// </summary>
        /// <param name="ex">The library's exception</param>
        /// <returns>A timeout or a host name that doesn't resolve in those words; null for any other failure, which keeps its own message</returns>
        protected Exception ConnectFailure(Exception ex)
        {
            for (Exception inner = ex; inner != null; inner = inner.InnerException)
            {
                SocketException socket = inner as SocketException;

                if (inner is TimeoutException || inner is Renci.SshNet.Common.SshOperationTimeoutException || (socket != null && socket.SocketErrorCode == SocketError.TimedOut))
                {
                    return new Exception("Timeout exceeded", ex);
                }

                if (socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.NoData || socket.SocketErrorCode == SocketError.TryAgain))
                {
                    return new Exception("Unable to resolve hostname " + server.Host, ex);
                }
            }

            return null;
        }

        #region Choices

        public static List<string> GetSftpVersionsNames()
        {
            return new List<string> { "Sftp2,Sftp3,Sftp4", "Sftp3" };
        }

        public static List<string> GetSftpAuthTypeNames()
        {
            return new List<string> { "Auto", "Password", "PublicKey", "KeyboardInteractive" };
        }

        public static List<string> GetSftpMacAlgosNames()
        {
            return WithFirst("All", SshAlgorithms().HmacAlgorithms.Keys);
        }

        public static List<string> GetSftpEncryptAlgosNames()
        {
            return WithFirst("All", SshAlgorithms().Encryptions.Keys);
        }

        public static List<string> GetSftpKeyExchangeAlgosNames()
        {
            return WithFirst("All", SshAlgorithms().KeyExchangeAlgorithms.Keys);
        }

        public static List<string> GetSftpPublicKeyAlgosNames()
        {
            return WithFirst("All", SshAlgorithms().HostKeyAlgorithms.Keys);
        }

        public static List<string> GetFtpOptionsNames()
        {
            return new List<string> { "None" };
        }

        public static List<string> GetTlsCiphersNames()
        {
            return new List<string> { "All" };
        }

        public static List<string> GetTlsOptionsNames()
        {
            return new List<string> { "None" };
        }

        public static List<string> GetSSLVersionsNames()
        {
            return Enum.GetNames(typeof(SslProtocols)).ToList();
        }

        private static ConnectionInfo SshAlgorithms()
        {
            return new ConnectionInfo("localhost", "user", new PasswordAuthenticationMethod("user", string.Empty));
        }

        private static List<string> WithFirst(string first, IEnumerable<string> names)
        {
            List<string> list = new List<string> { first };
            list.AddRange(names);
            return list;
        }

        #endregion
    }
}
