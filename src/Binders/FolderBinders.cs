using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    /// <summary>
    /// The session and remote folder that the folder editors share.
    /// </summary>
    public abstract class RemoteFolderBinder : FtpActivityBinder
    {
        #region Fields
        private string remoteFolder = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the remote folder (REMOTEFOLDER)
        /// </summary>
        public string RemoteFolder
        {
            get { return remoteFolder; }
            set
            {
                remoteFolder = value;
                OnPropertyChanged("RemoteFolder");
            }
        }
        #endregion

        #region Load and save
        /// <summary>
        /// Loads the step's fields.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            LoadSession(param, action);
            RemoteFolder = param.GetString("REMOTEFOLDER");
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            SaveSession(param, action);
            SaveString(param, "REMOTEFOLDER", RemoteFolder);
        }
        #endregion
    }

    /// <summary>
    /// Binds the Change Folder editor to its step.
    /// </summary>
    public class ChangeFolderBinder : RemoteFolderBinder
    {
    }

    /// <summary>
    /// Binds the Create Folder editor to its step.
    /// </summary>
    public class CreateFolderBinder : RemoteFolderBinder
    {
    }

    /// <summary>
    /// Binds the Remove Folder editor to its step.
    /// </summary>
    public class RemoveFolderBinder : RemoteFolderBinder
    {
        #region Fields
        private bool isMatchCase;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the folder name is matched case-sensitively (MATCHCASE)
        /// </summary>
        public bool IsMatchCase
        {
            get { return isMatchCase; }
            set
            {
                isMatchCase = value;
                OnPropertyChanged("IsMatchCase");
            }
        }
        #endregion

        #region Load and save
        /// <summary>
        /// Loads the step's fields.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            base.Load(param, action);
            IsMatchCase = param.GetBoolean("MATCHCASE");
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            base.Save(param, action);
            SaveFlag(param, "MATCHCASE", IsMatchCase);
        }
        #endregion
    }

    /// <summary>
    /// Binds the Synchronize Folder editor to its step.
    /// </summary>
    public class SynchronizeFolderBinder : RemoteFolderBinder
    {
        #region Fields
        private string localFolder = string.Empty;
        private string dataset = string.Empty;
        private string synchronization = "Local to remote";
        private string overwrite = "Always";
        private string timeZone = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the local folder (LOCALFOLDER)
        /// </summary>
        public string LocalFolder
        {
            get { return localFolder; }
            set
            {
                localFolder = value;
                OnPropertyChanged("LocalFolder");
            }
        }

        /// <summary>
        /// Gets or sets the dataset the synchronized files are listed in (DATASET)
        /// </summary>
        public string Dataset
        {
            get { return dataset; }
            set
            {
                dataset = value;
                OnPropertyChanged("Dataset");
            }
        }

        /// <summary>
        /// Gets or sets the direction of the synchronization (SYNCHRONIZATION, omitted when Local to remote)
        /// </summary>
        public string Synchronization
        {
            get { return synchronization; }
            set
            {
                synchronization = value;
                OnPropertyChanged("Synchronization");
            }
        }

        /// <summary>
        /// Gets or sets when a file is overwritten (OVERWRITE, omitted when Always)
        /// </summary>
        public string Overwrite
        {
            get { return overwrite; }
            set
            {
                overwrite = value;
                OnPropertyChanged("Overwrite");
            }
        }

        /// <summary>
        /// Gets or sets the id of the server's time zone (TIMEZONE)
        /// </summary>
        public string TimeZone
        {
            get { return timeZone; }
            set
            {
                timeZone = value;
                OnPropertyChanged("TimeZone");
            }
        }
        #endregion

        #region Load and save
        /// <summary>
        /// Loads the step's fields.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            base.Load(param, action);
            LocalFolder = param.GetString("LOCALFOLDER");
            Dataset = param.GetString("DATASET");
            Synchronization = param.GetString("SYNCHRONIZATION", "Local to remote");
            Overwrite = param.GetString("OVERWRITE", "Always");
            TimeZone = param.GetString("TIMEZONE");
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            base.Save(param, action);
            SaveString(param, "LOCALFOLDER", LocalFolder);
            SaveString(param, "DATASET", Dataset);
            SaveString(param, "SYNCHRONIZATION", Synchronization, "Local to remote");
            SaveString(param, "OVERWRITE", Overwrite, "Always");
            SaveString(param, "TIMEZONE", TimeZone);
        }
        #endregion
    }
}
