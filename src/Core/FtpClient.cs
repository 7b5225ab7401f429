// PLACEHOLDER: compile-only; replaced by the real client.
using System.Collections.Generic;
using AutoMate.Plugins.Ftp.Constructs;
namespace AutoMate.Plugins.Ftp.Core
{
    public class FtpClient : FtpBase
    {
        public FtpClient(ServerConstruct server) : base(server) { }
        public override void Login() { throw new System.NotImplementedException(); }
        public override void Logoff() { throw new System.NotImplementedException(); }
        public override string GetWorkingDirectory() { throw new System.NotImplementedException(); }
        public override List<FileConstruct> GetLongList(string path) { throw new System.NotImplementedException(); }
        public override void ChangeFolder(string path) { throw new System.NotImplementedException(); }
        public override string SendCommand(string command) { throw new System.NotImplementedException(); }
    }
}
