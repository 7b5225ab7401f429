/*
 * Checks, without any server, how Utilities.GetFtpServer turns step attributes into a
 * ServerConstruct. It covers timeout units, FTPS-only fields, proxy settings and secret
 * decryption, and it also covers how the path helpers split remote paths. The Server helper wraps
 * the given attributes in a step that already has SERVER, USERNAME and an encrypted PASSWORD.
 */
using AutoMate.Plugins;
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.Ftp.Constructs;
using AutoMate.Plugins.Ftp.UI;
using AutoMate.Plugins.Ftp.UI.Actions;
using Xunit;

/// <summary>
/// Utilities' rules that need no server
/// </summary>
public class UtilitiesTests
{
    private readonly FtpPresentation action = new FtpPresentation();

    [Fact]
    public void GetFtpServerFollowsTheStepsRules()
    {
        // TIMEOUT under each MEASURE, seconds when none is given
        Assert.Equal(5000, Server("TIMEOUT=\"5\"").Timeout);
        // The timeout comes out in milliseconds: 5 seconds gives 5000, 5 minutes gives 5 × 60000 =
        // 300000, and 5 hours gives 5 × 3600000 = 18000000.
        Assert.Equal(300000, Server("TIMEOUT=\"5\" MEASURE=\"minutes\"").Timeout);
        Assert.Equal(18000000, Server("TIMEOUT=\"5\" MEASURE=\"hours\"").Timeout);

        // the SSL fields are read for the two FTPS types only
        string ssl = string.Format("ENCRYPTDATACHANNEL=\"yes\" IGNOREINVALIDCERTIFICATE=\"yes\" CERTIFICATESOURCE=\"file\" CERTIFICATE=\"/c.pfx\" CERTIFICATEPASSPHRASE=\"{0}\"", action.Encrypt("pfx"));
        foreach (string type in new[] { "ftps", "ftpsexplicit" })
        {
            ServerConstruct ftps = Server("TYPE=\"" + type + "\" " + ssl);
            Assert.True(ftps.EncryptDataChannel && ftps.IgnoreServerCertificate);
            Assert.Equal(CertificateSource.File, ftps.CertSource);
            Assert.Equal("/c.pfx", ftps.CertificatePath);
            Assert.Equal("pfx", ftps.CertificatePassword);
        }

        // With no TYPE the same SSL attributes are ignored, leaving the flags false and the
        // certificate fields null.
        ServerConstruct ftp = Server(ssl);
        Assert.False(ftp.EncryptDataChannel || ftp.IgnoreServerCertificate);
        Assert.Null(ftp.CertificatePath);
        Assert.Null(ftp.CertificatePassword);

        // no PROXYTYPE is no proxy; a proxy's fields are read otherwise
        ServerConstruct direct = Server(string.Empty);
        Assert.Equal(ProxyType.None, direct.Proxy.Type);
        Assert.Null(direct.Proxy.Server);

        ServerConstruct proxied = Server(string.Format("TYPE=\"sftp\" PRIVATEKEYFILE=\"/k\" PASSPHRASE=\"{0}\" PROXYTYPE=\"Socks5\" PROXYSERVER=\"proxy\" PROXYPORT=\"1080\" PROXYUSERNAME=\"pu\" PROXYPASSWORD=\"{1}\"",
            action.Encrypt("phrase"), action.Encrypt("proxy-pw")));
        Assert.Equal(ProxyType.Socks5, proxied.Proxy.Type);
        Assert.Equal("proxy", proxied.Proxy.Server);
        Assert.Equal(1080, proxied.Proxy.Port);
        Assert.Equal("pu", proxied.Proxy.Username);

        // passwords are decrypted
        Assert.Equal("pw", proxied.Password);
        Assert.Equal("phrase", proxied.SftpKeyPassPhrase);
        Assert.Equal("proxy-pw", proxied.Proxy.Password);
    }

    [Fact]
    public void PathsSplitAtTheirEdges()
    {
        // The folder of a top-level entry is "/", which is how the climb in ConnectionTests ends
        // at the root.
        Assert.Equal("/", Utilities.GetDirectoryName("/a"));
        Assert.Equal("a", Utilities.GetFileName("/a"));
        // A path with no "/" has an empty folder part.
        Assert.Equal(string.Empty, Utilities.GetDirectoryName("a"));
        Assert.Equal("a", Utilities.GetFileName("a"));
        Assert.Equal("/a", Utilities.GetDirectoryName("/a/b"));
        Assert.Equal("b", Utilities.GetFileName("/a/b"));
    }

    private ServerConstruct Server(string attributes)
    {
        // Secrets go in encrypted, as a saved step holds them.
        string step = string.Format("<AMFTP SERVER=\"host\" USERNAME=\"user\" PASSWORD=\"{0}\" {1} />", action.Encrypt("pw"), attributes);
        return Utilities.GetFtpServer(AmPluginComponent.CreateParam(step), action);
    }
}
