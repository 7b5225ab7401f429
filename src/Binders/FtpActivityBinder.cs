using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    /// <summary>
    /// The base of the FTP editors' binders: the session a step works in, and the plain
    /// rules by which a value goes into a step and comes back out of it.
    /// </summary>
    /// <remarks>
    /// A value is written when it is set and differs from its default, and it is read back
    /// with that same default. Flags are written "yes" when set. Secrets are held decrypted
    /// in the binder and written encrypted with the action's Encrypt.
    /// </remarks>
    public abstract class FtpActivityBinder : ActivityBinder
    {
        #region Constants
        /// <summary>The value a flag is written with when it is set.</summary>
        protected const string Yes = "yes";
        #endregion

        #region Fields
        private string sessionName = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of the session the step works in (SESSION)
        /// </summary>
        public string SessionName
        {
            get { return sessionName; }
            set
            {
                sessionName = value;
                OnPropertyChanged("SessionName");
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Reads the session; a step without one gets the action's default session.
        /// </summary>
        protected void LoadSession(AmlParam param, ActionPresentation action)
        {
            SessionName = param.Has("SESSION") ? action.GetSessionName(param) : action.DefaultSessionName;
        }

        /// <summary>
        /// Writes the session when it is set.
        /// </summary>
        protected void SaveSession(AmlParam param, ActionPresentation action)
        {
            if (!string.IsNullOrEmpty(SessionName))
            {
                action.SetSessionName(param, SessionName);
            }
        }

        /// <summary>
        /// Writes a value when it is set and differs from its default.
        /// </summary>
        protected static void SaveString(AmlParam param, string name, string value, string defaultValue)
        {
            if (!string.IsNullOrEmpty(value) && value != defaultValue)
            {
                param.Set(name, value);
            }
        }

        /// <summary>
        /// Writes a value when it is set.
        /// </summary>
        protected static void SaveString(AmlParam param, string name, string value)
        {
            SaveString(param, name, value, string.Empty);
        }

        /// <summary>
        /// Writes a flag as "yes" when it is set.
        /// </summary>
        protected static void SaveFlag(AmlParam param, string name, bool value)
        {
            if (value)
            {
                param.Set(name, Yes);
            }
        }

        /// <summary>
        /// Reads a secret and decrypts it; empty when the step has none.
        /// </summary>
        protected static string LoadSecret(AmlParam param, string name, ActionPresentation action)
        {
            string value = param.GetString(name);
            return string.IsNullOrEmpty(value) ? string.Empty : action.Decrypt(value);
        }

        /// <summary>
        /// Encrypts a secret and writes it when it is set.
        /// </summary>
        protected static void SaveSecret(AmlParam param, string name, string value, ActionPresentation action)
        {
            if (!string.IsNullOrEmpty(value))
            {
                param.Set(name, action.Encrypt(value));
            }
        }
        #endregion
    }
}
