// Stand-in for the host application's presentation API: the attributes and bases that a plug-in's
// presentations are found by, and the action presentation the editors encrypt and name sessions through.
namespace AutoMate.Plugins.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    [AttributeUsage(AttributeTargets.Class)]
    public class PluginPresentationAttribute : Attribute
    {
        public Type Ui { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActionPresentationAttribute : Attribute
    {
        public Type Presents { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityPresentationAttribute : Attribute
    {
        public Type Presents { get; set; }

        public bool AutowireBinder { get; set; }
    }

    /// <summary>Marks a presentation whose editors are WPF controls.</summary>
    public class WpfUi
    {
    }

    public class AmPresentation
    {
    }

    public abstract class ActionPresentation : AmPresentation
    {
        // The stand-in's own key; the host keeps its own.
        private static readonly byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("AutoMate.Plugins.UI stand-in"));

        private IList<string> sessionNames = new List<string>();
        private string defaultSessionName = string.Empty;

        public abstract Icon ActionIcon16 { get; }

        public abstract Icon ActionIcon32 { get; }

        public abstract Icon ActionIcon48 { get; }

        public abstract Icon ActionIcon64 { get; }

        /// <summary>Gets or sets the session names the host knows in the current task.</summary>
        public IList<string> SessionNames
        {
            get { return sessionNames; }
            set { sessionNames = value; }
        }

        public string DefaultSessionName
        {
            get { return defaultSessionName; }
            set { defaultSessionName = value; }
        }

        public string GetSessionName(AmlParam param)
        {
            return param.GetString("SESSION");
        }

        public void SetSessionName(AmlParam param, string sessionName)
        {
            param.Set("SESSION", sessionName);
        }

        public string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(text);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        public string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }

    public static class IconHelper
    {
        public static Icon GetSize16(Icon icon)
        {
            return new Icon(icon, 16, 16);
        }

        public static Icon GetSize32(Icon icon)
        {
            return new Icon(icon, 32, 32);
        }

        public static Icon GetSize48(Icon icon)
        {
            return new Icon(icon, 48, 48);
        }

        public static Icon GetSize64(Icon icon)
        {
            return new Icon(icon, 64, 64);
        }
    }

    /// <summary>What the host knows of the activity an editor shows: its action and the step's tag.</summary>
    public class ActivityInfo
    {
        private readonly ActionPresentation action;
        private readonly string tag;

        public ActivityInfo(ActionPresentation action, string tag)
        {
            this.action = action;
            this.tag = tag;
        }

        public ActionPresentation Action
        {
            get { return action; }
        }

        public string Tag
        {
            get { return tag; }
        }
    }
}
