/*
 * Provides the property pane that edits an advanced FTP activity: the user picks a session, an
 * FtpCommand and optional parameters. The pane follows the host's activity lifecycle through three
 * events: ActivityChanged loads a binder into DataContext, ActivityValidating checks the inputs,
 * and ActivityChanging saves the binder back into the activity's parameters. Controls bind to that
 * binder, so the selection handler reads the chosen command from Binder rather than from the combo
 * box, and then shows, hides or enables controls and sets a description text to match.
 */
using System.Text;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.Ftp.Activities.Ftp;
using AutoMate.Plugins.Ftp.Binders.Ftp;
using AutoMate.Plugins.UI;
using AutoMate.Resources.Plugins.Ftp;
using System.Windows.Controls;
using AutoMate.Plugins.Ftp.Actions;

namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    [ActivityPresentation(Presents = typeof(AdvancedActivity), AutowireBinder = true)]
    public partial class AdvancedEditor : ActivityPropertyPane
    {
        public AdvancedEditor()
        {
            // Controls created by InitializeComponent must exist before the combo's items are set
            // and before the handlers, which use those controls, are attached.
            InitializeComponent();
            // Every FtpCommand enum value becomes one entry in the combo, so a new enum member
            // appears without further changes here.
            this.cmbFtpCommand.ItemsSource = System.Enum.GetValues(typeof(FtpCommand));
            this.ActivityChanged += new ActivityChangedEventHandler(AdvancedEditor_ActivityChanged);
            this.ActivityChanging += new ActivityChangingEventHandler(AdvancedEditor_ActivityChanging);
            this.ActivityValidating += new ActivityValidateEventHandler(AdvancedEditor_ActivityValidating);
        }

        /// <summary>
        /// Typed view of DataContext: the cast throws if DataContext holds another type, and a null
        /// DataContext gives null.
        /// </summary>
        public AdvancedBinder Binder
        {
            get
            {
                return (AdvancedBinder)this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only one error is shown at a time.
        /// </summary>
        void AdvancedEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts invalid so that every early return leaves the activity rejected; only
            // reaching the end marks it valid.
            args.IsValid = false;

            if (!Validate(cmbSession, !string.IsNullOrEmpty(cmbSession.Text), R.ErrorFtpMissingSession))
                return;

            FtpCommand command = Binder.FtpCommand;

            // Commands in this list need no parameter text, so the parameters box is checked only
            // for the others. Longlist and Shortlist are in this list but stay enabled in the
            // selection handler, so text is optional for them.
            if (command != FtpCommand.Help && command != FtpCommand.System && command != FtpCommand.Ascii
                && command != FtpCommand.Binary && command != FtpCommand.Passive && command != FtpCommand.Command_Abort
                && command != FtpCommand.UpOneFolder && command != FtpCommand.Pwd
                && command != FtpCommand.Longlist && command != FtpCommand.Shortlist)
            {
                if (!Validate(txtParameters, !string.IsNullOrEmpty(txtParameters.Text), R.ErrorFtpMissingParameters))
                    return;
            }

            args.IsValid = true;
        }

        void AdvancedEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Writes the binder's current values into the activity's parameters before the host
            // switches activities; it uses Binder, so a binder must have been set by
            // ActivityChanged.
            this.Binder.Save(args.Parameters, this);
        }

        void AdvancedEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // The "as" cast leaves Binder null when the host supplies a binder of another type.
            this.Binder = args.Binder as AdvancedBinder;
            this.expAdvanced.IsExpanded = true;
        }

        /// <summary>
        /// Updates the pane for the newly chosen command. For example, Download shows the transfer
        /// options, enables the parameters box, hides the long-list grid and sets the description
        /// to R.DOWNLOAD.
        /// </summary>
        private void cmbFtpCommand_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FtpCommand command = Binder.FtpCommand;

            // Only the four transfer commands use transfer options.
            if (command == FtpCommand.Download || command == FtpCommand.Upload || command == FtpCommand.Mget || command == FtpCommand.Mput)
            {
                this.cmbTransferOptions.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.cmbTransferOptions.Visibility = System.Windows.Visibility.Collapsed;
            }

            // These commands take no argument, so their parameters box is disabled.
            if (command == FtpCommand.Help
                || command == FtpCommand.System
                || command == FtpCommand.Ascii
                || command == FtpCommand.Binary
                || command == FtpCommand.Passive
                || command == FtpCommand.Command_Abort
                || command == FtpCommand.UpOneFolder
                || command == FtpCommand.Pwd)
            {
                this.txtParameters.IsEnabled = false;
            }
            else
            {
                this.txtParameters.IsEnabled = true;
            }

            // The long-list dataset grid applies only to Longlist.
            if (command == FtpCommand.Longlist)
            {
                this.longListDatasetGrid.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.longListDatasetGrid.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Each command maps to its own resource text; a command that no branch matches leaves
            // the previous description in place.
            if(command == FtpCommand.Longlist)
            {
                ftpCommandText.Text = R.LONGLIST; 
            }
            else if(command == FtpCommand.Shortlist)
            {
                ftpCommandText.Text = R.SHORTLIST;
            }
            else if(command == FtpCommand.Download)
            {
                ftpCommandText.Text = R.DOWNLOAD;
            }
            else if(command == FtpCommand.Mget)
            {
                ftpCommandText.Text = R.MGET;
            }
            else if(command == FtpCommand.Upload)
            {
                ftpCommandText.Text = R.UPLOAD;
            }
            else if(command == FtpCommand.Mput)
            {
                ftpCommandText.Text = R.MPUT;
            }
            else if(command == FtpCommand.Delete)
            {
                ftpCommandText.Text = R.DELETE;
            }
            else if(command == FtpCommand.Mdelete)
            {
               ftpCommandText.Text = R.MDELETE;
            }
            else if(command == FtpCommand.Rename)
            {
               ftpCommandText.Text = R.RENAME;
            }
            else if(command == FtpCommand.Passive)
            {
              ftpCommandText.Text = R.PASSIVE;
            }
            else if (command == FtpCommand.Command_Abort)
            {
                ftpCommandText.Text = R.CCC;
            }
            else if(command == FtpCommand.System)
            {
                ftpCommandText.Text = R.SYST;
            }
            else if(command == FtpCommand.Help)
            {
               ftpCommandText.Text = R.HELP;
            }
            else if(command == FtpCommand.Ascii)
            {
                ftpCommandText.Text = R.ASCII;
            }
            else if(command == FtpCommand.Binary)
            {
                ftpCommandText.Text = R.BINARY;
            }
            else if(command == FtpCommand.UpOneFolder)
            {
               ftpCommandText.Text = R.UPONEFOLDER;
            }
            else if(command == FtpCommand.CreateFolder)
            {
                ftpCommandText.Text = R.CREATEFOLDER;
            }
            else if(command == FtpCommand.RemoveFolder)
            {
              ftpCommandText.Text = R.REMOVEFOLDER;
            }
            else if(command == FtpCommand.ChangeFolder)
            {
               ftpCommandText.Text = R.CHANGEFOLDER;
            }
            else if(command == FtpCommand.Pwd)
            {
                ftpCommandText.Text = R.CURRENTFOLDER;
            }
            else if(command == FtpCommand.Site)
            {
               ftpCommandText.Text = R.SITE;
            }
            else if(command == FtpCommand.User_Define)
            {
               ftpCommandText.Text = R.USER_DEFINE;
            }
            else if(command == FtpCommand.FileExist)
            {
                ftpCommandText.Text = R.FILEEXIST;
            }
            else if(command == FtpCommand.FolderExist)
            {
               ftpCommandText.Text = R.FOLDEREXIST;
            }
            else if(command == FtpCommand.CheckSum)
            {
                ftpCommandText.Text = R.CHECKSUM;
            }
        }
    }
}
