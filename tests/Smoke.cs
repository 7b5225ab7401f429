using AutoMate.Plugins;
using AutoMate.Plugins.Ftp.UI.Actions;
using AutoMate.Plugins.Ftp.Binders.Ftp;
using Xunit;
public class Smoke
{
    [Fact]
    public void Loads()
    {
        var action = new FtpPresentation();
        var p = AmPluginComponent.CreateParam("<AMFTP SERVER=\"a&amp;b\" PASSWORD=\"" + action.Encrypt("pw") + "\" />");
        Assert.Equal("pw", action.Decrypt(p.GetString("PASSWORD")));
        var s = AutoMate.Plugins.Ftp.UI.Utilities.GetFtpServer(p, action);
        Assert.Equal("a&b", s.Host);
        var b = new LogonBinder();
        b.Save(p, action);
        Assert.Contains("a&amp;b", p.Markup);
    }
}
