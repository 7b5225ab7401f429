using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.Binders.Ftp
{
    /// <summary>
    /// Binds the Advanced editor to its step: an FTP command and what it sends and returns.
    /// </summary>
    public class AdvancedBinder : FtpActivityBinder
    {
        #region Fields
        private FtpCommand ftpCommand;
        private string parameters = string.Empty;
        private string transferType = "Binary";
        private string sentData = string.Empty;
        private string returnData = string.Empty;
        private string dataset = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the command (COMMAND, by name)
        /// </summary>
        public FtpCommand FtpCommand
        {
            get { return ftpCommand; }
            set
            {
                ftpCommand = value;
                OnPropertyChanged("FtpCommand");
            }
        }

        /// <summary>
        /// Gets or sets the command's parameters (PARAMETERS)
        /// </summary>
        public string Parameters
        {
            get { return parameters; }
            set
            {
                parameters = value;
                OnPropertyChanged("Parameters");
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
        /// Gets or sets the data sent (SENTDATA)
        /// </summary>
        public string SentData
        {
            get { return sentData; }
            set
            {
                sentData = value;
                OnPropertyChanged("SentData");
            }
        }

        /// <summary>
        /// Gets or sets where the returned data goes (RETURNDATA)
        /// </summary>
        public string ReturnData
        {
            get { return returnData; }
            set
            {
                returnData = value;
                OnPropertyChanged("ReturnData");
            }
        }

        /// <summary>
        /// Gets or sets the dataset a long list goes into (DATASET)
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
            FtpCommand = param.GetEnum<FtpCommand>("COMMAND", FtpCommand.Longlist, false);
            Parameters = param.GetString("PARAMETERS");
            TransferType = param.GetString("TRANSFERTYPE", "Binary");
            SentData = param.GetString("SENTDATA");
            ReturnData = param.GetString("RETURNDATA");
            Dataset = param.GetString("DATASET");
        }

        /// <summary>
        /// Saves the step's fields.
        /// </summary>
        public override void Save(AmlParam param, ActionPresentation action)
        {
            SaveSession(param, action);
            param.Set("COMMAND", FtpCommand);
            SaveString(param, "PARAMETERS", Parameters);
            SaveString(param, "TRANSFERTYPE", TransferType, "Binary");
            SaveString(param, "SENTDATA", SentData);
            SaveString(param, "RETURNDATA", ReturnData);
            SaveString(param, "DATASET", Dataset);
        }
        #endregion
    }
}
