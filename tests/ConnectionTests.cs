/*
 * Connects to the local FTP server and sshd that ServerFixture starts, the same way the FTP
 * browser does. Each test builds attribute markup, turns it into a ServerConstruct with
 * Utilities.GetFtpServer and opens it with Utilities.GetFtpBase. It then browses and logs off in a
 * finally block. The tests cover FTP log overwrite and append, refusal of a wrong password, and
 * SFTP host-key checking and storing. IClassFixture makes xUnit start the servers once for all
 * tests in the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoMate.Plugins;
using AutoMate.Plugins.Ftp;
using AutoMate.Plugins.Ftp.Constructs;
using AutoMate.Plugins.Ftp.Core;
using AutoMate.Plugins.Ftp.UI;
using AutoMate.Plugins.Ftp.UI.Actions;
using Engine.Activities.Exceptions;
using Xunit;

/// <summary>
/// Connects through Utilities as the FTP browser does, to the fixture's servers
/// </summary>
public class ConnectionTests : IClassFixture<ServerFixture>
{
    /// <summary>
    /// Shared server setup: its ports, temp root, served folder and client key file.
    /// </summary>
    private readonly ServerFixture fixture;
    private readonly FtpPresentation action = new FtpPresentation();

    public ConnectionTests(ServerFixture fixture)
    {
        this.fixture = fixture;
    }

    [Fact]
    public void FtpBrowsesTheSiteAndLogsTheLogon()
    {
        string log = Path.Combine(fixture.Root, "ftp.log");
        // Stale content must be gone after the first logon, which gives no OVERWRITELOG.
        File.WriteAllText(log, "stale");
        string step = FtpStep(ServerFixture.FtpPassword) + string.Format(" LOGFILE=\"{0}\"", log);

        FtpBase ftp = Connect(step + " MEASURE=\"seconds\" PASSIVEMODE=\"yes\"");
        try
        {
            // pyftpdlib serves the fixture's site folder as its root, so the session starts at
            // "/".
            Assert.Equal("/", ftp.GetWorkingDirectory());
            List<FileConstruct> list = ftp.GetLongList(string.Empty);
            FileConstruct file = Assert.Single(list, f => f.Name == "file.txt");
            // The fixture writes "12345" into file.txt, hence a size of 5.
            Assert.Equal(5, file.Size);
            Assert.False(file.IsDirectory);
            Assert.True(Assert.Single(list, f => f.Name == "sub").IsDirectory);

            ftp.ChangeFolder("/sub");
            Assert.Equal("/sub", ftp.GetWorkingDirectory());
            Assert.Empty(ftp.GetLongList(string.Empty));
            // SendCommand returns the raw reply; any 2xx code means the server accepted CDUP.
            Assert.StartsWith("2", ftp.SendCommand("CDUP"));
            Assert.Equal("/", ftp.GetWorkingDirectory());
            Assert.Contains(ftp.GetLongList(string.Empty), f => f.Name == "sub");
            // Commands sent are collected in the server's communication log.
            Assert.Contains("CDUP", ftp.Server.LogOptions.LogCommunication);
        }
        finally
        {
            // Logging off in finally closes the server session even when an assertion fails.
            ftp.Logoff();
        }

        string first = File.ReadAllText(log);
        Assert.DoesNotContain("stale", first);
        // "Date : " opens each logon block in the log file.
        Assert.Contains("Date : ", first);
        Assert.Contains("230 Login successful", first);

        // active mode this time, and the logon block is appended
        Connect(step + " OVERWRITELOG=\"no\"").Logoff();
        string both = File.ReadAllText(log);
        Assert.StartsWith(first, both);
        // Splitting on the marker gives one piece more than the number of blocks, so two blocks
        // give three pieces.
        Assert.Equal(2, both.Split("Date : ").Length - 1);
    }

    [Fact]
    public void FtpRefusesAWrongPassword()
    {
        ActivityException refused = Assert.Throws<ActivityException>(() => Connect(FtpStep("wrong")));
        // ErrorCode carries an FtpErrors value, cast back here for the comparison.
        Assert.Equal(FtpErrors.UnAuthorized, (FtpErrors)refused.ErrorCode);
    }

    [Fact]
    public void SftpChecksTheHostKeyAndBrowsesToTheRoot()
    {
        // Logs on as the current OS user with the fixture's key. The passphrase is encrypted, as a
        // stored step holds it.
        string step = string.Format("SERVER=\"127.0.0.1\" USERNAME=\"{0}\" TYPE=\"sftp\" PORT=\"{1}\" PRIVATEKEYFILE=\"{2}\" PASSPHRASE=\"{3}\" SFTPHOSTKEY=\"Validate\"",
            Environment.UserName, fixture.SshPort, fixture.KeyFile, action.Encrypt(ServerFixture.KeyPassphrase));
        string keys = InfoManager.GetSftpHostKeyFilePath();
        // The fixture points XDG_CONFIG_HOME at its temp root, so the known-hosts file written
        // here stays inside the fixture and is deleted with it.
        Assert.StartsWith(fixture.Root, keys);

        // an unknown key is refused before the client logs in
        ServerConstruct unknown = Utilities.GetFtpServer(AmPluginComponent.CreateParam("<AMFTP " + step + " />"), action);
        // Without SFTPHOSTKEYNOTFOUND an unknown host key fails the connection.
        ActivityException refused = Assert.Throws<ActivityException>(() => Utilities.GetFtpBase(unknown));
        Assert.Equal(FtpErrors.ErrorValidateSftpHostKey, (FtpErrors)refused.ErrorCode);
        // The key is logged before the refusal, and no logon happens.
        Assert.Contains("Host key: ", unknown.LogOptions.LogCommunication);
        Assert.DoesNotContain("Logged in", unknown.LogOptions.LogCommunication);

        Connect(step + " SFTPHOSTKEYNOTFOUND=\"Store\"").Logoff();
        Connect(step + " SFTPHOSTKEYNOTFOUND=\"Store\"").Logoff();
        // Connecting twice with Store leaves one line, so a key already known is not added again.
        string stored = Assert.Single(File.ReadAllLines(keys));

        FtpBase sftp = Connect(step);
        try
        {
            // Stored lines are host, port and server key joined by "|".
            Assert.Equal(string.Format("127.0.0.1|{0}|{1}", fixture.SshPort, sftp.Server.ServerKey), stored);
            // internal-sftp has no chroot here, so the SFTP root is the file system's "/".
            Assert.Equal("/", sftp.Server.RootDirectory);

            sftp.ChangeFolder(fixture.FtpFolder);
            Assert.EndsWith("/site", sftp.GetWorkingDirectory());
            List<FileConstruct> list = sftp.GetLongList(string.Empty);
            Assert.Equal(5, Assert.Single(list, f => f.Name == "file.txt").Size);
            Assert.True(Assert.Single(list, f => f.Name == "sub").IsDirectory);

            sftp.ChangeFolder(sftp.Server.CurrentDirectory + "/sub");
            Assert.EndsWith("/site/sub", sftp.Server.CurrentDirectory);
            // Climbs one folder at a time until the root; the cap of 20 steps keeps the loop
            // finite if the root is never reached.
            for (int up = 0; up < 20 && sftp.Server.CurrentDirectory != sftp.Server.RootDirectory; up++)
            {
                sftp.ChangeFolder(Utilities.GetDirectoryName(sftp.Server.CurrentDirectory));
            }

            Assert.Equal("/", sftp.GetWorkingDirectory());
            // The machine's root folder is expected to list tmp.
            Assert.Contains(sftp.GetLongList(string.Empty), f => f.Name == "tmp" && f.IsDirectory);
        }
        finally
        {
            sftp.Logoff();
        }
    }

    private string FtpStep(string password)
    {
        // The password goes in encrypted, as Utilities decrypts it.
        return string.Format("SERVER=\"127.0.0.1\" USERNAME=\"{0}\" PASSWORD=\"{1}\" PORT=\"{2}\"", ServerFixture.FtpUser, action.Encrypt(password), fixture.FtpPort);
    }

    /// <summary>
    /// Returns a connected FtpBase; the caller must call Logoff.
    /// </summary>
    private FtpBase Connect(string attributes)
    {
        AmlParam param = AmPluginComponent.CreateParam("<AMFTP " + attributes + " />");
        return Utilities.GetFtpBase(Utilities.GetFtpServer(param, action));
    }
}
