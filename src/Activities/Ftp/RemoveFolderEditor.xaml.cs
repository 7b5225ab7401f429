/*
 * Provides the WPF property pane for a RemoveFolderActivity. ActivityChanged supplies a
 * RemoveFolderBinder, which is kept as the DataContext for the XAML bindings. ActivityValidating
 * refuses the edit until both the session and the remote folder have text. ActivityChanging then
 * lets the binder save the values into the parameters. Clicking browse shows a modal FtpBrowser,
 * and its selection callback puts the chosen remote path into the folder box.
 */
namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using AutoMate.Plugins.Ftp.Activities.Ftp;
    using AutoMate.Plugins.Ftp.Binders.Ftp;

    using AutoMate.Plugins.Ftp.Activities;
    using AutoMate.Plugins.UI;
    using AutoMate.Plugins.UI.WPF;
    using AutoMate.Plugins.UI.WPF.Controls;    
    using AutoMate.Plugins.Ftp.UI.Controls;
    using AutoMate.Resources.Plugins.Ftp;


    /// <summary>
    /// Interaction logic for RemoveFolderEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(RemoveFolderActivity), AutowireBinder = true)]
    public partial class RemoveFolderEditor : ActivityPropertyPane
    {
		/// <summary>Initializes a new instance of the <see cref="RemoveFolderEditor" /> class.</summary>
        public RemoveFolderEditor()
        {
            // The named controls used by the validation and browse handlers exist only after this
            // call, so it precedes the subscriptions.
            this.InitializeComponent();
            this.ActivityChanged += this.RemoveFolderEditor_ActivityChanged;
            this.ActivityChanging += this.RemoveFolderEditor_ActivityChanging;
            this.ActivityValidating += this.RemoveFolderEditor_ActivityValidating;
        }

        public RemoveFolderBinder Binder
        {
            // A direct cast: a null DataContext reads as null, and any other type throws
            // InvalidCastException.
            get { return (RemoveFolderBinder)this.DataContext; }
            set { this.DataContext = value; }
        }

        private void RemoveFolderEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Start as not valid, and only mark as valid once all
            // validations pass
            args.IsValid = false;

            // Stop at the first failed validation so no other validation
            // functions are run
            bool valid = this.Validate(this.cmbSession, !String.IsNullOrEmpty(this.cmbSession.Text), R.ErrorFtpMissingSession);
            if (!valid) return;

            // Validate remote folder
            valid = this.Validate(this.txtRemoteFolder, !String.IsNullOrEmpty(this.txtRemoteFolder.Text), R.ErrorFtpMissingRemoteFolder);
            if (!valid) return;

            // Only reached when both checks succeed. Text made only of spaces counts as present,
            // because IsNullOrEmpty does not trim it.
            args.IsValid = true;
        }

        private void RemoveFolderEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // This assumes ActivityChanged has run first, because Binder is used without a null
            // check. The pane passes itself so the binder can read from it.
            this.Binder.Save(args.Parameters, this);
        }

        private void RemoveFolderEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // The as-cast leaves Binder null instead of throwing when the host supplies a
            // different binder type.
            this.Binder = args.Binder as RemoveFolderBinder;
            this.expFolder.IsExpanded = true;
        }

        private void txtRemoteFile_FileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args)
		{
			try
			{
				// Each browse creates and wires a new dialog, owned by the action window, so
				// earlier dialogs leave nothing behind.
				FtpBrowser ftpBrowser = new FtpBrowser();
				ftpBrowser.Owner = this.ActionWindow;
                ftpBrowser.ActionForm = this.Action;
				ftpBrowser.ActivityPane = this;
                ftpBrowser.ftpBrowserHandler +=new FtpBrowser.FtpBrowserHandler(ftpBrowser_ftpBrowserHandler);
                ftpBrowser.ftpBrowserCancel +=new FtpBrowser.FtpBrowserCancel(ftpBrowser_ftpBrowserCancel);
				ftpBrowser.ShowDialog();
			}
			catch (Exception ex)
			{
				// A failure while opening the browser is reported in a message box and then
				// swallowed.
				MessageBox.Show(ex.Message);
			}
			finally
			{
				// This runs after both success and failure, so the click is always marked handled.
				args.Handled = true;
			}
		}

        private void ftpBrowser_ftpBrowserCancel(object sender)
        {
            (sender as FtpBrowser).Close();
        }

        private void ftpBrowser_ftpBrowserHandler(string ftpFile)
        {
            // A path ending in "*.*" is passed through Utilities.GetDirectoryName before it is
            // stored. All other paths are stored unchanged.
            if (ftpFile.EndsWith("*.*"))
            {
                ftpFile = Utilities.GetDirectoryName(ftpFile);
            }
            txtRemoteFolder.Text = ftpFile;
        }
	}
}
