/*
 * Checks that each step editor's binder gives back the step markup it loaded. A binder loads an
 * AmlParam built from the markup and saves into an empty "<AMFTP />" param, and the saved markup
 * is compared with the input as a string, so attribute order and omitted defaults count too.
 * Secret attributes go through the FtpPresentation's Encrypt before loading and through Decrypt
 * after saving. This shows that binders expose secrets decrypted and write them encrypted.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using AutoMate.Plugins;
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.Ftp.Binders.Ftp;
using AutoMate.Plugins.Ftp.UI.Actions;
using AutoMate.Plugins.UI;
using Xunit;

public class BinderTests
{
    /// <summary>
    /// Attribute names that a saved step holds encrypted, matched by local name in MapSecrets and
    /// looked up on the saved param.
    /// </summary>
    private static readonly string[] Secrets = { "PASSWORD", "CERTIFICATEPASSPHRASE", "PASSPHRASE", "PROXYPASSWORD" };
    /// <summary>
    /// Supplies Encrypt, Decrypt and DefaultSessionName to the binders. xUnit builds a new test
    /// class instance for each test, so a DefaultSessionName set in one test does not carry into
    /// another.
    /// </summary>
    private readonly FtpPresentation action = new FtpPresentation();

    // The step's secrets put through f (encrypt or decrypt), the rest as it is
    private static string MapSecrets(string markup, Func<string, string> f)
    {
        // The markup must be a single element; only its attributes are mapped, so child elements
        // would pass through untouched.
        XElement step = XElement.Parse(markup);
        foreach (XAttribute attribute in step.Attributes().Where(a => Secrets.Contains(a.Name.LocalName)))
        {
            attribute.Value = f(attribute.Value);
        }
        // Serialized without formatting so that both sides of the comparison in the round-trip
        // test are written the same way.
        return step.ToString(SaveOptions.DisableFormatting);
    }

    // Steps as LogonControl.Save writes them (secrets in plain text here), plus the Logon editor's session
    [Theory]
    [InlineData("<AMFTP SERVER=\"sftp.example.com\" USERNAME=\"joe\" PASSWORD=\"pw\" TYPE=\"sftp\" PORT=\"2222\" LOGFILE=\"c:\\ftp.log\" OVERWRITELOG=\"no\" TIMEOUT=\"45\" MEASURE=\"seconds\" UPLOADBUFFERSIZE=\"32768\" FIPS=\"yes\" COMPRESSION=\"yes\" SFTPVERSIONS=\"Sftp3\" SFTPAUTHTYPE=\"PublicKey\" CIPHERSELECTION=\"Manual\" SSHMAC=\"hmac-sha2-256\" SFTPHOSTKEY=\"Validate\" SFTPHOSTKEYNOTFOUND=\"Store\" PRIVATEKEYFILE=\"c:\\id_rsa\" PASSPHRASE=\"kp\" PROXYTYPE=\"Socks5\" PROXYSERVER=\"proxy\" PROXYPORT=\"1080\" PROXYUSERNAME=\"pu\" PROXYPASSWORD=\"pp\" SESSION=\"S1\" />")]
    [InlineData("<AMFTP SERVER=\"ftps.example.com\" USERNAME=\"ann\" PASSWORD=\"pw\" TYPE=\"ftpsexplicit\" FTPOPTIONS=\"Opt\" COMPRESSION=\"yes\" PASSIVEMODE=\"yes\" ENCRYPTDATACHANNEL=\"yes\" IGNOREINVALIDCERTIFICATE=\"yes\" CERTIFICATESOURCE=\"file\" CERTIFICATE=\"c:\\c.pfx\" CERTIFICATEPASSPHRASE=\"cp\" TLSCIPHER=\"AES\" PROXYTYPE=\"System\" SESSION=\"S2\" />")]
    [InlineData("<AMFTP SERVER=\"ftp.example.com\" ANONYMOUSLOGIN=\"yes\" PASSIVEMODE=\"yes\" SESSION=\"S3\" />")]
    public void LogonBinderSavesTheStepItLoaded(string plain)
    {
        LogonBinder binder = new LogonBinder();
        // The binder is fed secrets encrypted, as a stored step holds them, while the plain markup
        // is kept for the expectations.
        binder.Load(AmPluginComponent.CreateParam(MapSecrets(plain, action.Encrypt)), action);

        XElement expected = XElement.Parse(plain);
        // Each secret property must come back decrypted, and an absent attribute gives an empty
        // string; in the anonymous case there is no PASSWORD, so ServerPassword must be "".
        Assert.Equal((string)expected.Attribute("PASSWORD") ?? string.Empty, binder.ServerPassword);
        Assert.Equal((string)expected.Attribute("PASSPHRASE") ?? string.Empty, binder.SFTPKeyPassphrase);
        Assert.Equal((string)expected.Attribute("CERTIFICATEPASSPHRASE") ?? string.Empty, binder.CertificatePassphrase);
        Assert.Equal((string)expected.Attribute("PROXYPASSWORD") ?? string.Empty, binder.ProxyPassword);

        AmlParam saved = AmPluginComponent.CreateParam("<AMFTP />");
        binder.Save(saved, action);
        // Only secrets the binder actually wrote are checked; each must differ from its plain
        // text, which shows it was saved encrypted.
        foreach (string secret in Secrets.Where(name => saved.Has(name)))
        {
            Assert.NotEqual(expected.Attribute(secret).Value, saved.GetString(secret));
        }
        // Decrypting the saved secrets must rebuild the plain markup exactly, so no attribute may
        // be added, dropped or reordered.
        Assert.Equal(MapSecrets(plain, s => s), MapSecrets(saved.Markup, action.Decrypt));
    }

    // Every field each editor's binder reads, set off its default, comes back as it was loaded;
    // then a step with no session gets the action's default one, and a field at its default stays out
    [Theory]
    [InlineData(typeof(LogoffBinder), "<AMFTP SESSION=\"S1\" />", null)]
    [InlineData(typeof(ChangeFolderBinder), "<AMFTP SESSION=\"S1\" REMOTEFOLDER=\"/in\" />", null)]
    [InlineData(typeof(CreateFolderBinder), "<AMFTP SESSION=\"S1\" REMOTEFOLDER=\"/new\" />", null)]
    [InlineData(typeof(RemoveFolderBinder), "<AMFTP SESSION=\"S1\" REMOTEFOLDER=\"/Old\" MATCHCASE=\"yes\" />", null)]
    [InlineData(typeof(DeleteFileBinder), "<AMFTP SESSION=\"S1\" REMOTEFILE=\"*.tmp\" TRAVERSALMODE=\"Include subfolders\" />", null)]
    [InlineData(typeof(RenameFileBinder), "<AMFTP SESSION=\"S1\" REMOTEFILE=\"a.txt\" NEWNAME=\"b.txt\" />", null)]
    [InlineData(typeof(FxpBinder), "<AMFTP SESSION=\"S1\" DESTINATIONSESSION=\"S2\" SOURCEFILE=\"/out/a.txt\" DESTINATIONFILE=\"/in/a.txt\" DATASET=\"sent\" />", null)]
    [InlineData(typeof(UploadFileBinder), "<AMFTP SESSION=\"S1\" REMOTEFILE=\"/in/a.txt\" LOCALFILE=\"c:\\a.txt\" DATASET=\"sent\" IFNEWERTHAN=\"yes\" IFOLDERTHAN=\"yes\" TRANSFERTYPE=\"ASCII\" TIMEZONE=\"UTC\" />", null)]
    [InlineData(typeof(SynchronizeFolderBinder), "<AMFTP SESSION=\"S1\" REMOTEFOLDER=\"/in\" LOCALFOLDER=\"c:\\in\" DATASET=\"synced\" SYNCHRONIZATION=\"Remote to local\" OVERWRITE=\"If newer\" TIMEZONE=\"UTC\" />", null)]
    [InlineData(typeof(DeleteFileBinder), "<AMFTP REMOTEFILE=\"a.txt\" TRAVERSALMODE=\"This folder only\" />", "<AMFTP SESSION=\"FTPSession1\" REMOTEFILE=\"a.txt\" />")]
    [InlineData(typeof(SynchronizeFolderBinder), "<AMFTP REMOTEFOLDER=\"/in\" SYNCHRONIZATION=\"Local to remote\" OVERWRITE=\"Always\" />", "<AMFTP SESSION=\"FTPSession1\" REMOTEFOLDER=\"/in\" />")]
    [InlineData(typeof(UploadFileBinder), "<AMFTP SESSION=\"S1\" LOCALFILE=\"c:\\a.txt\" TRANSFERTYPE=\"Binary\" />", "<AMFTP SESSION=\"S1\" LOCALFILE=\"c:\\a.txt\" />")]
    public void StepBindersSaveTheStepTheyLoaded(Type binderType, string markup, string expected)
    {
        // Used by binders when the step has no SESSION; the two cases without one expect
        // SESSION="FTPSession1" in the saved markup.
        action.DefaultSessionName = "FTPSession1";
        // Every binder type listed takes no constructor arguments and derives from ActivityBinder.
        ActivityBinder binder = (ActivityBinder)Activator.CreateInstance(binderType);
        binder.Load(AmPluginComponent.CreateParam(markup), action);

        AmlParam saved = AmPluginComponent.CreateParam("<AMFTP />");
        binder.Save(saved, action);
        // A null expectation means the input itself. The other cases show defaults being left out:
        // TRAVERSALMODE "This folder only", SYNCHRONIZATION "Local to remote" with OVERWRITE
        // "Always", and TRANSFERTYPE "Binary" are all dropped on save.
        Assert.Equal(expected ?? markup, saved.Markup);
    }

    [Fact]
    public void SessionBinderSavesTheSessionOrTheConnection()
    {
        SessionBinder binder = new SessionBinder();
        binder.Load(AmPluginComponent.CreateParam("<AMFTP SESSION=\"S1\" />"), action);
        // A step that names a session loads as a connection through an existing session.
        Assert.Equal(HostTypeConnection.FromExistSession, binder.HostTypeConnection);
        binder.Host = "ftp.example.com";
        // Host and username set while in session mode must not reach the saved step.
        binder.Username = "joe";

        AmlParam saved = AmPluginComponent.CreateParam("<AMFTP />");
        binder.Save(saved, action);
        Assert.Equal("<AMFTP SESSION=\"S1\" />", saved.Markup);

        // In Normal mode the binder writes SERVER, USERNAME and PORT in that order and no SESSION.
        binder.HostTypeConnection = HostTypeConnection.Normal;
        binder.Port = "2121";
        saved = AmPluginComponent.CreateParam("<AMFTP />");
        binder.Save(saved, action);
        Assert.Equal("<AMFTP SERVER=\"ftp.example.com\" USERNAME=\"joe\" PORT=\"2121\" />", saved.Markup);

        // A step saved by SessionBinder loads into DownloadFileBinder as a direct connection to
        // the same host.
        DownloadFileBinder download = new DownloadFileBinder();
        download.Load(saved, action);
        Assert.Equal(HostTypeConnection.Normal, download.HostTypeConnection);
        Assert.Equal("ftp.example.com", download.Host);
    }

    [Fact]
    public void AdvancedBinderKeepsTheCommandByName()
    {
        AdvancedBinder binder = new AdvancedBinder();
        // COMMAND is read by enum member name, so "Mput" becomes FtpCommand.Mput.
        binder.Load(AmPluginComponent.CreateParam("<AMFTP SESSION=\"S1\" COMMAND=\"Mput\" PARAMETERS=\"*.txt\" />"), action);
        Assert.Equal(FtpCommand.Mput, binder.FtpCommand);

        binder.FtpCommand = FtpCommand.CheckSum;
        AmlParam saved = AmPluginComponent.CreateParam("<AMFTP />");
        binder.Save(saved, action);
        // The command is written back as the member name, spelled exactly as "CheckSum".
        // PARAMETERS and SESSION are kept as loaded.
        Assert.Equal("CheckSum", saved.GetString("COMMAND"));
        Assert.Equal("<AMFTP SESSION=\"S1\" COMMAND=\"CheckSum\" PARAMETERS=\"*.txt\" />", saved.Markup);
    }
}
