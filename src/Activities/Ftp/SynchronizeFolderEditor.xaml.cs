/*
 * Edits a SynchronizeFolderActivity in a WPF property pane. The overwrite-mode combo is filled
 * with fixed choices and the time-zone combo with the system time zones. ActivityChanged then
 * makes the supplied binder the DataContext. ActivityValidating requires a session, a remote
 * folder and a local folder, in that order. ActivityChanging saves the values through the binder.
 * A browse click opens a modal FtpBrowser whose callback writes the selection into the remote
 * folder box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;


using AutoMate.Plugins.Ftp.Activities.Ftp;
using AutoMate.Plugins.Ftp.Binders.Ftp;

using AutoMate.Plugins.Ftp.Activities;
using AutoMate.Plugins.UI;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.UI.WPF.Controls;
using System.IO;
using AutoMate.Plugins.Ftp.UI.Controls;
using AutoMate.Resources.Plugins.Ftp;


using System.Diagnostics;

namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    /// <summary>
    /// Interaction logic for SynchronizeFolderEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(SynchronizeFolderActivity))]
    public partial class SynchronizeFolderEditor : ActivityPropertyPane
    {
        /// <summary>
        /// Holds the overwrite choices shown in cmbSyncOverwrite, in the order they are added in
        /// the constructor.
        /// </summary>
        public ObservableCollection<string> SyncOverwriteCollection = new ObservableCollection<string>();

        public SynchronizeFolderEditor()
        {
            // This must run before cmbSyncOverwrite and cmbTimeZones are used, because it assigns
            // those named controls.
            this.InitializeComponent();
            // Three display strings are added here, so the combo lists "Always", "Never" and "If
            // newer" in that order.
            this.SyncOverwriteCollection.Add("Always");
            this.SyncOverwriteCollection.Add("Never");
            this.SyncOverwriteCollection.Add("If newer");
            this.cmbSyncOverwrite.ItemsSource = this.SyncOverwriteCollection;
            // The list comes from the operating system, so the choices offered depend on the
            // machine running the editor.
            this.cmbTimeZones.ItemsSource = TimeZoneInfo.GetSystemTimeZones();
            this.ActivityChanged += this.SynchronizeFolderEditor_ActivityChanged;
            this.ActivityChanging += this.SynchronizeFolderEditor_ActivityChanging;
            this.ActivityValidating += this.SynchronizeFolderEditor_ActivityValidating;
        }

        public SynchronizeFolderBinder Binder
        {
            // A direct cast. A null DataContext passes through, but a DataContext of any other
            // type throws InvalidCastException.
            get { return (SynchronizeFolderBinder)this.DataContext; }
            set { this.DataContext = value; }
        }

        private void SynchronizeFolderEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Start as not valid, and only mark as valid once all
            // validations pass
            args.IsValid = false;

            // Stop at the first failed validation so no other validation
            // functions are run
            bool valid = this.Validate(this.cmbSession, !String.IsNullOrEmpty(this.cmbSession.Text), R.ErrorFtpMissingSession);
            if (!valid) return;

            valid = this.Validate(this.txtRemoteFolder, !String.IsNullOrEmpty(this.txtRemoteFolder.Text), R.ErrorFtpMissingRemoteFolder);
            if (!valid) return;

            // The local folder is checked last, so its error only appears once the session and
            // remote folder are filled in.
            valid = this.Validate(this.txtLocalFolder, !String.IsNullOrEmpty(this.txtLocalFolder.Text), R.ErrorFtpMissingLocalFolder);
            if (!valid) return;

            // Whitespace-only text passes all three checks, because IsNullOrEmpty does not trim.
            args.IsValid = true;
        }

        private void SynchronizeFolderEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Binder must already be set by ActivityChanged, since it is used here without a null
            // check.
            this.Binder.Save(args.Parameters, this);
        }

        private void SynchronizeFolderEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // Binder becomes null if the host passes a binder that is not a
            // SynchronizeFolderBinder.
            this.Binder = args.Binder as SynchronizeFolderBinder;
            this.expFile.IsExpanded = true;
        }

		private void txtRemoteFile_FileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args)
		{
			try
			{
				// Each click builds and subscribes a new dialog, owned by the action window and
				// pointed back at this pane.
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
				// A failure while creating or showing the dialog is displayed and not rethrown,
				// and the finally block still marks the click handled.
				MessageBox.Show(ex.Message);
			}
			finally
			{
				args.Handled = true;
			}
		}

		private void ftpBrowser_ftpBrowserCancel(object sender)
		{
			(sender as FtpBrowser).Close();
		}

		private void ftpBrowser_ftpBrowserHandler(string ftpFile)
		{
			// A selection ending in "*.*" is passed through Utilities.GetDirectoryName. Any other
			// path is written to the remote folder box unchanged.
			if (ftpFile.EndsWith("*.*"))
			{
				ftpFile = Utilities.GetDirectoryName(ftpFile);
			}
			txtRemoteFolder.Text = ftpFile;
		}
	}
}
