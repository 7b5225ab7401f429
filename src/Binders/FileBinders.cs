using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    /// <summary>
    /// Binds the Delete editor to its step.
    /// </summary>
    public class DeleteFileBinder : FtpActivityBinder
    {
        #region Fields
        private string remoteFile = string.Empty;
        private string traversalMode = "This folder only";
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the remote file (REMOTEFILE)
        /// </summary>
        public string RemoteFile
        {
            get { return remoteFile; }
            set
            {
                remoteFile = value;
                OnPropertyChanged("RemoteFile");
            }
        }

        /// <summary>
        /// Gets or sets whether subfolders are included (TRAVERSALMODE, omitted when This folder only)
        /// </summary>
        public string TraversalMode
        {
            get { return traversalMode; }
            set
            {
                traversalMode = value;
                OnPropertyChanged("TraversalMode");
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
            RemoteFile = param.GetString("REMOTEFILE");
            TraversalMode = param.GetString("TRAVERSALMODE", "This folder only");
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            SaveSession(param, action);
            SaveString(param, "REMOTEFILE", RemoteFile);
            SaveString(param, "TRAVERSALMODE", TraversalMode, "This folder only");
        }
        #endregion
    }

    /// <summary>
    /// Binds the Rename editor to its step.
    /// </summary>
    public class RenameFileBinder : FtpActivityBinder
    {
        #region Fields
        private string remoteFile = string.Empty;
        private string newName = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the remote file (REMOTEFILE)
        /// </summary>
        public string RemoteFile
        {
            get { return remoteFile; }
            set
            {
                remoteFile = value;
                OnPropertyChanged("RemoteFile");
            }
        }

        /// <summary>
        /// Gets or sets the new name (NEWNAME)
        /// </summary>
        public string NewName
        {
            get { return newName; }
            set
            {
                newName = value;
                OnPropertyChanged("NewName");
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
            RemoteFile = param.GetString("REMOTEFILE");
            NewName = param.GetString("NEWNAME");
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            SaveSession(param, action);
            SaveString(param, "REMOTEFILE", RemoteFile);
            SaveString(param, "NEWNAME", NewName);
        }
        #endregion
    }

    /// <summary>
    /// Binds the FXP editor to its step: a file sent from the session's server to the destination session's.
    /// </summary>
    public class FxpBinder : FtpActivityBinder
    {
        #region Fields
        private string destinationSession = string.Empty;
        private string sourceFile = string.Empty;
        private string destinationFile = string.Empty;
        private string dataset = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the destination session (DESTINATIONSESSION)
        /// </summary>
        public string DestinationSession
        {
            get { return destinationSession; }
            set
            {
                destinationSession = value;
                OnPropertyChanged("DestinationSession");
            }
        }

        /// <summary>
        /// Gets or sets the file on the source server (SOURCEFILE)
        /// </summary>
        public string SourceFile
        {
            get { return sourceFile; }
            set
            {
                sourceFile = value;
                OnPropertyChanged("SourceFile");
            }
        }

        /// <summary>
        /// Gets or sets the file on the destination server (DESTINATIONFILE)
        /// </summary>
        public string DestinationFile
        {
            get { return destinationFile; }
            set
            {
                destinationFile = value;
                OnPropertyChanged("DestinationFile");
            }
        }

        /// <summary>
        /// Gets or sets the dataset the sent files are listed in (DATASET)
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
        #endregion

        #region Load and save
        /// <summary>
        /// Loads the step's fields.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            LoadSession(param, action);
            DestinationSession = param.GetString("DESTINATIONSESSION");
            SourceFile = param.GetString("SOURCEFILE");
            DestinationFile = param.GetString("DESTINATIONFILE");
            Dataset = param.GetString("DATASET");
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            SaveSession(param, action);
            SaveString(param, "DESTINATIONSESSION", DestinationSession);
            SaveString(param, "SOURCEFILE", SourceFile);
            SaveString(param, "DESTINATIONFILE", DestinationFile);
            SaveString(param, "DATASET", Dataset);
        }
        #endregion
    }
}
