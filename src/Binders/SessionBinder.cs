using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    /// <summary>
    /// Binds SessionControl to a step that either connects by itself (Normal: the connection
    /// fields, as the Logon editor saves them) or works in an existing session (FromExistSession:
    /// the session only).
    /// </summary>
    public class SessionBinder : LogonBinder
    {
        #region Fields
        private HostTypeConnection hostTypeConnection;
        private Provider mode;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the step connects by itself or works in an existing session
        /// </summary>
        public HostTypeConnection HostTypeConnection
        {
            get { return hostTypeConnection; }
            set
            {
                hostTypeConnection = value;
                OnPropertyChanged("HostTypeConnection");
                OnPropertyChanged("HostTypeConnectionIndex");
            }
        }

        /// <summary>
        /// Gets or sets <see cref="HostTypeConnection"/> as the index of its tab (Host, Session)
        /// </summary>
        public int HostTypeConnectionIndex
        {
            get { return (int)HostTypeConnection; }
            set { HostTypeConnection = (HostTypeConnection)value; }
        }

        /// <summary>
        /// Gets or sets the provider of the connection: Connecto for a connection of the step's
        /// own, FTP for an existing session. It follows the step and is not saved.
        /// </summary>
        public Provider Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
            }
        }
        #endregion

        #region Load and save
        /// <summary>
        /// Loads the connection and the session; a step that names a session and no server
        /// works in that session.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            LoadConnection(param, action);
            LoadSession(param, action);
            if (string.IsNullOrEmpty(param.GetString("SERVER")) && param.Has("SESSION"))
            {
                HostTypeConnection = HostTypeConnection.FromExistSession;
                Mode = Provider.FTP;
            }
            else
            {
                HostTypeConnection = HostTypeConnection.Normal;
                Mode = Provider.Connecto;
            }
        }

        /// <summary>
        /// Saves the session in FromExistSession, the connection in Normal.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            if (HostTypeConnection == HostTypeConnection.FromExistSession)
            {
                SaveSession(param, action);
            }
            else
            {
                SaveConnection(param, action);
            }
        }
        #endregion
    }

    /// <summary>
    /// The fields the Download and Upload editors share, besides the connection.
    /// </summary>
    public abstract class FileTransferBinder : SessionBinder
    {
        #region Fields
        private string remoteFile = string.Empty;
        private string localFile = string.Empty;
        private string dataset = string.Empty;
        private bool isIfNewerThan;
        private bool isIfOlderThan;
        private string transferType = "Binary";
        private string timeZone = string.Empty;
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
        /// Gets or sets the local file (LOCALFILE)
        /// </summary>
        public string LocalFile
        {
            get { return localFile; }
            set
            {
                localFile = value;
                OnPropertyChanged("LocalFile");
            }
        }

        /// <summary>
        /// Gets or sets the dataset the transferred files are listed in (DATASET)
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
        /// Gets or sets whether only newer files are transferred (IFNEWERTHAN)
        /// </summary>
        public bool IsIfNewerThan
        {
            get { return isIfNewerThan; }
            set
            {
                isIfNewerThan = value;
                OnPropertyChanged("IsIfNewerThan");
            }
        }

        /// <summary>
        /// Gets or sets whether only older files are transferred (IFOLDERTHAN)
        /// </summary>
        public bool IsIfOlderThan
        {
            get { return isIfOlderThan; }
            set
            {
                isIfOlderThan = value;
                OnPropertyChanged("IsIfOlderThan");
            }
        }

        /// <summary>
        /// Gets or sets the transfer type (TRANSFERTYPE, omitted when Binary)
        /// </summary>
        public string TransferType
        {
            get { return transferType; }
            set
            {
                transferType = value;
                OnPropertyChanged("TransferType");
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
        /// Loads the connection or session, then the transfer's fields.
        /// </summary>
        public override void Load(AmlParam param, ActionPresentation action)
        {
            base.Load(param, action);
            RemoteFile = param.GetString("REMOTEFILE");
            LocalFile = param.GetString("LOCALFILE");
            Dataset = param.GetString("DATASET");
            IsIfNewerThan = param.GetBoolean("IFNEWERTHAN");
            IsIfOlderThan = param.GetBoolean("IFOLDERTHAN");
            TransferType = param.GetString("TRANSFERTYPE", "Binary");
            TimeZone = param.GetString("TIMEZONE");
        }

        /// <summary>
        /// Saves the connection or session, then the transfer's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            base.Save(param, action);
            SaveString(param, "REMOTEFILE", RemoteFile);
            SaveString(param, "LOCALFILE", LocalFile);
            SaveString(param, "DATASET", Dataset);
            SaveFlag(param, "IFNEWERTHAN", IsIfNewerThan);
            SaveFlag(param, "IFOLDERTHAN", IsIfOlderThan);
            SaveString(param, "TRANSFERTYPE", TransferType, "Binary");
            SaveString(param, "TIMEZONE", TimeZone);
        }
        #endregion
    }

    /// <summary>
    /// Binds the Download editor to its step.
    /// </summary>
    public class DownloadFileBinder : FileTransferBinder
    {
    }

    /// <summary>
    /// Binds the Upload editor to its step.
    /// </summary>
    public class UploadFileBinder : FileTransferBinder
    {
    }
}
