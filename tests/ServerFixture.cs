/*
 * Starts a pyftpdlib FTP server and an sshd as child processes, each on a free loopback port, over
 * files in a fresh temp root. It also points XDG_CONFIG_HOME into that root, so host-key files the
 * plug-in writes stay there. The constructor sets up the folder, keys and configuration, then
 * waits until each server accepts TCP connections. If any step throws, Dispose runs before the
 * exception is rethrown, so a half-started server is still stopped. Dispose kills both servers,
 * restores the variable and deletes the root. Output from every child process goes into one buffer
 * that is quoted in startup errors.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A pyftpdlib server and an sshd on 127.0.0.1 and free ports, each with its own temp folder and settings,
/// stopped by their own process when the tests are done
/// </summary>
public sealed class ServerFixture : IDisposable
{
    /// <summary>
    /// The FTP account passed to pyftpdlib on its command line.
    /// </summary>
    public const string FtpUser = "tester";
    public const string FtpPassword = "secret";
    /// <summary>
    /// Protects the client key file; the host key has no passphrase.
    /// </summary>
    public const string KeyPassphrase = "key-phrase";

    /// <summary>
    /// Read before the constructor changes the variable, so Dispose can put it back. A null value
    /// makes SetEnvironmentVariable remove the variable.
    /// </summary>
    private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    /// <summary>
    /// Shared by all child processes' output handlers, which run on other threads, hence the lock
    /// in OnOutput.
    /// </summary>
    private readonly StringBuilder output = new StringBuilder();
    private Process ftpd;
    private Process sshd;

    public ServerFixture()
    {
        // A GUID in the name keeps concurrent runs from sharing a folder.
        Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ftp-tests-" + Guid.NewGuid().ToString("N"))).FullName;
        try
        {
            // the folder both servers show: a file and a subfolder
            FtpFolder = Directory.CreateDirectory(Path.Combine(Root, "site")).FullName;
            File.WriteAllText(Path.Combine(FtpFolder, "file.txt"), "12345");
            Directory.CreateDirectory(Path.Combine(FtpFolder, "sub"));

            // the host-key file goes under the application-data folder, which follows XDG_CONFIG_HOME
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Root, "config")).FullName);

            FtpPort = FreePort();
            // Binds pyftpdlib to loopback with the fixed user and password, serves FtpFolder, and
            // -w grants write permission.
            ftpd = Start("/usr/bin/python3", "-m", "pyftpdlib", "-i", "127.0.0.1", "-p", FtpPort.ToString(), "-u", FtpUser, "-P", FtpPassword, "-d", FtpFolder, "-w");
            WaitForPort(ftpd, FtpPort);

            string hostKey = Path.Combine(Root, "host_key");
            KeyFile = Path.Combine(Root, "id_ed25519");
            // An empty -N gives a host key without a passphrase, so sshd can load it unattended.
            Run("/usr/bin/ssh-keygen", "-q", "-t", "ed25519", "-N", string.Empty, "-f", hostKey);
            Run("/usr/bin/ssh-keygen", "-q", "-t", "ed25519", "-N", KeyPassphrase, "-f", KeyFile);
            // Authorizing the client's public key makes key logon the only way in.
            File.Copy(KeyFile + ".pub", Path.Combine(Root, "authorized_keys"));
            // sshd refuses to start without this privilege-separation folder.
            Directory.CreateDirectory("/run/sshd");

            SshPort = FreePort();
            string config = Path.Combine(Root, "sshd_config");
            // Password and keyboard-interactive logons are off and PAM is unused. StrictModes no
            // lets sshd accept key files under the temp folder without checking their permissions.
            // The trailing empty string ends the file with a newline.
            File.WriteAllText(config, string.Join("\n",
                "ListenAddress 127.0.0.1",
                "Port " + SshPort,
                "HostKey " + hostKey,
                "PidFile none",
                "AuthorizedKeysFile " + Path.Combine(Root, "authorized_keys"),
                "StrictModes no",
                "UsePAM no",
                "PasswordAuthentication no",
                "KbdInteractiveAuthentication no",
                "PermitRootLogin prohibit-password",
                "Subsystem sftp internal-sftp",
                string.Empty));
            // -D keeps sshd in the foreground, so this Process is the server itself, and -e sends
            // its log to stderr, which is captured in output.
            sshd = Start("/usr/sbin/sshd", "-D", "-e", "-f", config);
            WaitForPort(sshd, SshPort);
        }
        catch
        {
            // Stops whatever already started and restores XDG_CONFIG_HOME before the failure
            // propagates.
            Dispose();
            throw;
        }
    }

    public string Root { get; }

    public string FtpFolder { get; }

    public int FtpPort { get; }

    public int SshPort { get; }

    public string KeyFile { get; }

    public void Dispose()
    {
        Stop(ftpd);
        Stop(sshd);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
        try
        {
            // Deletes recursively; an IOException, such as a file still in use, leaves the folder
            // behind rather than failing the tests.
            Directory.Delete(Root, true);
        }
        catch (IOException)
        {
        }
    }

    private static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port, and stopping the listener frees it for the
        // server to bind.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private Process Start(string file, params string[] args)
    {
        // Output can only be redirected when UseShellExecute is false.
        ProcessStartInfo info = new ProcessStartInfo(file) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string arg in args)
        {
            // ArgumentList passes each argument separately without quoting, so the empty
            // passphrase given to ssh-keygen stays an argument.
            info.ArgumentList.Add(arg);
        }

        Process process = Process.Start(info);
        // Handlers are attached before the asynchronous reads start, so no line is missed.
        process.OutputDataReceived += OnOutput;
        process.ErrorDataReceived += OnOutput;
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }

    private void Run(string file, params string[] args)
    {
        Process process = Start(file, args);
        // Either a run longer than 20 seconds or a nonzero exit code fails setup, and the message
        // includes all output gathered so far.
        if (!process.WaitForExit(20000) || process.ExitCode != 0)
        {
            throw new InvalidOperationException(file + " failed: " + output);
        }
    }

    private void OnOutput(object sender, DataReceivedEventArgs e)
    {
        lock (output)
        {
            // Data is null at the end of a stream, which adds an empty line.
            output.AppendLine(e.Data);
        }
    }

    private void WaitForPort(Process process, int port)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Polls every 100 ms for up to 15 seconds and stops early if the process has exited; the
        // first accepted connection means the server is listening.
        while (watch.ElapsedMilliseconds < 15000 && !process.HasExited)
        {
            try
            {
                using (TcpClient probe = new TcpClient())
                {
                    probe.Connect(IPAddress.Loopback, port);
                    return;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }

        throw new InvalidOperationException(string.Format("{0} did not listen on port {1}: {2}", process.StartInfo.FileName, port, output));
    }

    private static void Stop(Process process)
    {
        if (process != null)
        {
            if (!process.HasExited)
            {
                // Kill(true) also ends the process's descendants, and the wait gives them up to 5
                // seconds.
                process.Kill(true);
                process.WaitForExit(5000);
            }

            process.Dispose();
        }
    }
}
