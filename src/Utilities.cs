/*
 * Static helpers that turn action parameters into a logged-in FTP, FTPS or SFTP client.
 * GetFtpServer reads an AmlParam into a ServerConstruct, decrypting stored secrets through the
 * ActionPresentation and converting the timeout to milliseconds. GetFtpBase picks the client class
 * from the connection type, logs in, and maps login failures to ActivityException codes. It then
 * writes the logon log and, for SFTP under CheckPolicy, checks or records the server's host key in
 * a shared key file. The path helpers split remote paths on forward slashes.
 */
namespace AutoMate.Plugins.Ftp.UI
{
    #region Using Directives

        using System;
        using System.IO;
        using AutoMate.Plugins;
        using AutoMate.Plugins.UI;
        using SBUtils;

        using SBWinCertStorage;
        using SBX509;

        using AutoMate.Plugins.Ftp;
        using AutoMate.Plugins.Ftp.Actions;
        using AutoMate.Plugins.Ftp.Constructs;
        using AutoMate.Plugins.Ftp.Core;
        using AutoMate.Plugins.Ftp.UI.Controls;

        using AutoMate.Resources.Plugins.Ftp;
        using Engine.Activities.Exceptions;
        using AutoMate.Utilities.v10;

        using System.Threading;

    #endregion
    
    public class Utilities
    {

        #region Public Helper Methods

        /// <summary>
        /// Splits on '/' only: "/a/b.txt" gives "/a", "/b.txt" gives "/" because the slash at index
        /// 0 is kept as the root, and "b.txt" gives an empty string.
        /// </summary>
        public static String GetDirectoryName(String fullPath)
        {
            int lastIndex = fullPath.LastIndexOf(Path.AltDirectorySeparatorChar);

            if (lastIndex == 0)
            {
                return fullPath.Substring(0, 1);
            }
            else
            {
                if (lastIndex > 0)
                {
                    return fullPath.Substring(0, lastIndex);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the text after the last '/': "/a/b.txt" gives "b.txt"; with no slash LastIndexOf
        /// returns -1, so index 0 returns the whole string; a trailing slash gives an empty string.
        /// </summary>
        public static String GetFileName(String fullPath)
        {
            return fullPath.Substring(fullPath.LastIndexOf(Path.AltDirectorySeparatorChar) + 1);
        }

        public static ServerConstruct GetFtpServer(AmlParam p, ActionPresentation actionPresentation)
        {
            ServerConstruct server = new ServerConstruct();
            
            server.Host = p.GetString("SERVER", false);

            // Anonymous login ignores any USERNAME and PASSWORD parameters and sets fixed
            // anonymous credentials.
            if (p.GetBoolean("ANONYMOUSLOGIN"))
            {
                server.Username = "anonymous";
                server.Password = "guest@127.0.0.1";
            }
            else
            {
                server.Username = p.GetString("USERNAME", false);
                // The stored password is encrypted and is decrypted only when present; otherwise
                // Password keeps its ServerConstruct default.
                if (p.Has("PASSWORD"))
                {
                    server.Password = actionPresentation.Decrypt(p.GetString("PASSWORD"));
                }
            }

            server.Port = p.GetInt("PORT", 21);

            // TYPE is mapped with Unencrypted as fallback; this value decides which option blocks
            // below are read and, in GetFtpBase, which client class is built.
            ConnectionType ftpType = StringUtilities.StringToEnum<ConnectionType>(p.GetString("TYPE"), ConnectionType.Unencrypted);

            server.ConnectionType = ftpType;

            var logOptions = new LogConstruct();

            logOptions.Debug = p.GetBoolean("DEBUG");

            // A log is written only when LOGFILE is set; OVERWRITELOG defaults to true, so by
            // default LogonLog replaces the file at each logon.
            if (p.Has("LOGFILE"))
            {
                logOptions.HasLog = true;
                logOptions.LogFile = p.GetString("LOGFILE");
                logOptions.OverwriteLog = p.GetBoolean("OVERWRITELOG", true);
            }

            server.LogOptions = logOptions;

            // TIMEOUT counts units named by MEASURE (default 30 seconds) and ends up in
            // milliseconds: 30 seconds gives 30000, 5 minutes 5 * 1000 * 60 = 300000, 2 hours
            // 7200000; any other Measure treats the number as milliseconds. Non-numeric text makes
            // Convert.ToInt32 throw.
            var timeoutValue = p.GetString("TIMEOUT", "30");
            var measureType = StringUtilities.StringToEnum<Measure>(p.GetString("MEASURE"), Measure.Seconds);
            var timeout = 30000;

            if (!string.IsNullOrEmpty(timeoutValue))
            {
                if (measureType == Measure.Seconds)
                {
                    timeout = Convert.ToInt32(timeoutValue) * 1000;
                }
                else if (measureType == Measure.Minutes)
                {
                    timeout = Convert.ToInt32(timeoutValue) * 1000 * 60;
                }
                else if (measureType == Measure.Hours)
                {
                    timeout = Convert.ToInt32(timeoutValue) * 1000 * 60 * 60;
                }
                else
                {
                    timeout = Convert.ToInt32(timeoutValue);
                }
            }

            server.Timeout = timeout;

            server.UploadBufferSize = p.GetInt("UPLOADBUFFERSIZE", 65536);

            if (p.Has("FTPOPTIONS"))
            {
                server.FtpOption = p.GetString("FTPOPTIONS");
            }

            server.SftpMacAlgorithms = p.GetString("SFTPVERSIONS", "Sftp2,Sftp3,Sftp4");

            // Passive mode is an FTP data-channel setting, so it is read for every type except the
            // two SFTP ones.
            if (ftpType != ConnectionType.SftpSSH2 && ftpType != ConnectionType.SftpSSH1)
            {
                server.PassiveMode = p.GetBoolean("PASSIVEMODE");
            }

            server.UseCompression = p.GetBoolean("COMPRESSION");

            server.UseFips = p.GetBoolean("FIPS");

            // SSL/TLS Options

            if (ftpType == ConnectionType.FtpSSL || ftpType == ConnectionType.Ssl)
            {
                // These TLS options are read only for FtpSSL and Ssl; other types keep the
                // ServerConstruct defaults.
                server.EncryptDataChannel = p.GetBoolean("ENCRYPTDATACHANNEL");

                server.IgnoreServerCertificate = p.GetBoolean("IGNOREINVALIDCERTIFICATE");

                server.ClearCommandChannel = p.GetBoolean("CLEARCOMMANDCHANNEL");

                server.IsTumbleweed = p.GetBoolean("TUMBLEWEEDSERVER");

                var certSource = StringUtilities.StringToEnum<CertificateSource>(p.GetString("CERTIFICATESOURCE"), CertificateSource.Anonymous);

                server.CertSource = certSource;

                // A store certificate is identified by issuer and serial number; a file
                // certificate by path, optional encrypted passphrase and private key; the
                // Anonymous fallback reads neither.
                if (certSource == CertificateSource.Store)
                {
                    server.CertificateIssuer = p.GetString("CERTIFICATEISSUERID");
                    server.CertificateSerial = p.GetString("CERTIFICATESERIAL");
                }
                else if (certSource == CertificateSource.File)
                {
                    server.CertificatePath = p.GetString("CERTIFICATE");

                    if (p.Has("CERTIFICATEPASSPHRASE")) server.CertificatePassword = actionPresentation.Decrypt(p.GetString("CERTIFICATEPASSPHRASE"));

                    server.CertificatePrivateKey = p.GetString("CERTIFICATEPRIVATEKEY");
                }
            }
            
            // SSH/SFTP Options
            if (ftpType == ConnectionType.SftpSSH2)
            {
                server.SftpPrivateKey = p.GetString("PRIVATEKEYFILE", false);

                if (p.Has("PASSPHRASE")) server.SftpKeyPassPhrase = actionPresentation.Decrypt(p.GetString("PASSPHRASE"));
            }


            // Unknown Host Key
            if (ftpType == ConnectionType.SftpSSH2 || ftpType == ConnectionType.SftpSSH1)
            {
                // Host key settings are read for both SSH versions and enforced after login in
                // GetFtpBase.
                server.HostKey = p.GetEnum<SftpHostKey>("SFTPHOSTKEY", default(SftpHostKey), false);
                server.ValidationOptions = p.GetEnum<SftpHostKeyValidateOptions>("SFTPHOSTKEYNOTFOUND", default(SftpHostKeyValidateOptions), false);
            }

            ProxyConstruct proxyConstruct = new ProxyConstruct();
            
            // Unregistered is the fallback for PROXYTYPE and becomes None; any other type reads
            // server, port (default 1028) and credentials.
            proxyConstruct.Type = StringUtilities.StringToEnum<ProxyType>(p.GetString("PROXYTYPE"), ProxyType.Unregistered);
            
            if (proxyConstruct.Type == ProxyType.Unregistered)
            {
                proxyConstruct.Type = ProxyType.None;
            }
            else
            {
                proxyConstruct.Server = p.GetString("PROXYSERVER", false);
                proxyConstruct.Port = p.GetInt("PROXYPORT", 1028);
                // Proxy credentials are set only when both name and password exist; a lone
                // username is ignored.
                if (p.Has("PROXYUSERNAME") && p.Has("PROXYPASSWORD"))
                {
                    proxyConstruct.Username = p.GetString("PROXYUSERNAME");
                    proxyConstruct.Password = actionPresentation.Decrypt(p.GetString("PROXYPASSWORD"));
                }
            }

            server.Proxy = proxyConstruct;

            return server;
        }

        public static FtpBase GetFtpBase(ServerConstruct server)
        {
            FtpBase ftpBase = null;

            try
            {
                // Unencrypted, FtpSSL and Ssl use FtpClient; every other connection type uses
                // SftpClient.
                if (server.ConnectionType != ConnectionType.Unencrypted && server.ConnectionType != ConnectionType.FtpSSL && server.ConnectionType != ConnectionType.Ssl)
                {
                    ftpBase = new SftpClient(server);
                }
                else
                {
                    ftpBase = new FtpClient(server);
                }

                // Login runs inside the try so any failure is translated below; the finally block
                // writes the logon log whether login succeeded or not.
                ftpBase.Login();
            }
            catch (Exception ex)
            {
                // Failures are classified by searching the lowercased message for known phrases in
                // order; the first match picks the ActivityException code, and anything unmatched
                // becomes ErrorConnecting carrying the original message.
                string errorMessage = !string.IsNullOrEmpty(ex.Message) ? ex.Message.ToLower() : string.Empty;

                if (errorMessage.Contains("login or password incorrect (530)") || errorMessage.Contains("authentication type [4] failed") || errorMessage.Contains("authentication type [2] failed") || errorMessage.Contains("login incorrect (530)"))
                {
                    throw new ActivityException(FtpErrors.UnAuthorized, R.ErrorUnAuthorized);
                }
                else if (errorMessage.Contains("no connection could be made because the target machine actively refused it"))
                {
                    throw new ActivityException(FtpErrors.ErrorConnectionRefuse, R.ErrorConnectionRefuse);
                }
                else if (errorMessage.Contains("timeout exceeded") || errorMessage.Contains("connection timed out"))
                {
                    throw new ActivityException(FtpErrors.errorConnectionTimeout, R.ErrorConnectionTimeout);
                }
                else if (errorMessage.Contains("a connection attempt failed because the connected party did not properly respond after a period of time, or established connection failed because connected host has failed to respond") || errorMessage.Contains("sftp component not connected"))
                {
                    throw new ActivityException(FtpErrors.ErrorCoundNotConnectToServer, R.ErrorCoundNotConnectToServer);
                }
                else  if (errorMessage.Contains("unable to resolve hostname"))
                {
                    throw new ActivityException(FtpErrors.ErrorDNSLookupFailure, R.ErrorDNSLookupFailure);
                }
                else if (errorMessage.Contains("host key could not be verified"))
                {
                    throw new ActivityException(FtpErrors.ErrorValidateSftpHostKey, R.ErrorValidateSftpHostKey);
                }

                throw new ActivityException(FtpErrors.ErrorConnecting, R.ErrorFtpFailed_f, ex.Message);
            }
            finally
            {
                // Log Logon information and communication
                LogonLog(server.LogOptions);
            }

            // Host key handling runs only for SFTP, only after a successful login, and only when
            // HostKey is CheckPolicy.
            if (ftpBase.Server.IsSftp)
            {
                StreamReader sr = null;
                StreamWriter sw = null;

                if (ftpBase.Server.HostKey == SftpHostKey.CheckPolicy)
                {
                    // With Fail the key must already be listed: a missing file or a missing entry
                    // both throw ErrorValidateSftpHostKey, and nothing is written.
                    if (ftpBase.Server.ValidationOptions == SftpHostKeyValidateOptions.Fail)
                    {
                        try
                        {
                            string filePath = InfoManager.GetSftpHostKeyFilePath();

                            if (File.Exists(filePath))
                            {
                                sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read));

                                string hostKeys = sr.ReadToEnd();
                                // Entries have the form host|port|key, e.g. srv|22|K for host srv
                                // on port 22 with server key K, and are found by substring search
                                // over the whole file.
                                string serverKey = String.Format("{0}|{1}|{2}", ftpBase.Server.Host, ftpBase.Server.Port, ftpBase.Server.ServerKey);

                                if (hostKeys.Contains(serverKey) == false)
                                {
                                    throw new ActivityException(FtpErrors.ErrorValidateSftpHostKey, R.ErrorValidateSftpHostKey);
                                }
                            }
                            else
                            {
                                throw new ActivityException(FtpErrors.ErrorValidateSftpHostKey, R.ErrorValidateSftpHostKey);
                            }
                        }
                        finally
                        {
                            if (sr != null) sr.Close();
                        }
                    }
                    else
                    {
                        // Any other validation option accepts the key and records it, writing the
                        // entry only if not yet present, so repeated logins add no duplicates.
                        try
                        {
                            string filePath = InfoManager.GetSftpHostKeyFilePath();

                            string hostKeys = string.Empty;

                            // Check to see if the file exists if it does open it for reading and read the content
                            // Else create the Directory
                            if (File.Exists(filePath))
                            {
                                try
                                {
                                    sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read));

                                    hostKeys = sr.ReadToEnd();
                                }
                                finally
                                {
                                    if (sr != null)
                                    {
                                        sr.Close();
                                    }
                                }

                                // The reader was closed in its own finally before the file is
                                // reopened for append, so only one stream holds the file at a
                                // time.
                                sw = new StreamWriter(new FileStream(filePath, FileMode.Append, FileAccess.Write));
                            }
                            else
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                                sw = new StreamWriter(new FileStream(filePath, FileMode.Create, FileAccess.Write));
                            }

                            string serverKey = String.Format("{0}|{1}|{2}", ftpBase.Server.Host, ftpBase.Server.Port, ftpBase.Server.ServerKey);

                            if (hostKeys.Contains(serverKey) == false)
                                sw.WriteLine(serverKey);
                        }
                        finally
                        {
                            if (sw != null) sw.Close();
                        }
                    }
                }
            }

            return ftpBase;
        }


        /// <summary>
        /// Writes a separator, the current local time and the LogCommunication text; OverwriteLog
        /// chooses between replacing and appending; nothing happens when HasLog is false.
        /// </summary>
        public static void LogonLog(LogConstruct logConstruct)
        {
            if (logConstruct.HasLog == true)
            {
                FileStream fs = null;
                StreamWriter sw = null;

                try
                {
                    if (logConstruct.OverwriteLog == true)
                        fs = new FileStream(logConstruct.LogFile, FileMode.Create, FileAccess.Write);
                    else
                        fs = new FileStream(logConstruct.LogFile, FileMode.Append, FileAccess.Write);

                    sw = new StreamWriter(fs);
                    sw.WriteLine("------------------------------------------------------------------------");
                    sw.WriteLine("Date : " + DateTime.Now);
                    sw.WriteLine("------------------------------------------------------------------------");
                    sw.WriteLine(logConstruct.LogCommunication);
                }
                catch (Exception ex)
                {
                    // An in-use file is recognised by message text and the entry is dropped; other
                    // errors are rethrown as ErrorConnecting, and when raised from GetFtpBase's
                    // finally block this replaces any login exception in flight.
                    if (ex.Message.ToLower().Contains("because it is being used by another process"))
                    {
                        // The log file is in use; the entry is skipped.
                    }
                    else
                    {
                        throw new ActivityException(FtpErrors.ErrorConnecting, R.ErrorFtpFailed_f, ex.Message);
                    }
                }
                finally
                {
                    // The writer is closed before the stream so its buffered text reaches the file
                    // first.
                    if (sw != null) sw.Close();
                    if (fs != null) fs.Close();
                }
            }
        }

        /// <summary>
        /// Unlike LogonLog, writes no header and always appends whatever OverwriteLog says; errors
        /// are handled the same way.
        /// </summary>
        public static void WriteLog(LogConstruct logConstruct)
        {
            if (logConstruct.HasLog == true)
            {
                FileStream fs = null;
                StreamWriter sw = null;

                try
                {
                    fs = new FileStream(logConstruct.LogFile, FileMode.Append, FileAccess.Write);

                    sw = new StreamWriter(fs);
                    sw.WriteLine(logConstruct.LogCommunication);
                }
                catch (Exception ex)
                {
                    if (ex.Message.ToLower().Contains("because it is being used by another process"))
                    {
                        // The log file is in use; the entry is skipped.
                    }
                    else
                    {
                        throw new ActivityException(FtpErrors.ErrorConnecting, R.ErrorFtpFailed_f, ex.Message);
                    }
                }
                finally
                {
                    if (sw != null) sw.Close();
                    if (fs != null) fs.Close();
                }
            }
        }
        #endregion //End Helper Methods
    }

}
