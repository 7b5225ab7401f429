using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    /// <summary>
    /// Binds the Logoff editor to its step: the session to close.
    /// </summary>
    public class LogoffBinder : FtpActivityBinder
    {
        #region Load and save
        /// <summary>
        /// Loads the step's fields.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            LoadSession(param, action);
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            SaveSession(param, action);
        }
        #endregion
    }
}
