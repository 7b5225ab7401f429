/*
 * Lets the user edit a ChangeFolderActivity in a WPF property pane. The host hands over a binder
 * through ActivityChanged, and the pane makes it the DataContext so its controls bind to it.
 * ActivityValidating checks that the session and remote folder boxes have text. ActivityChanging
 * then asks the binder to save into the activity parameters. A browse click opens a modal
 * FtpBrowser, whose selection callback writes the chosen path into the remote folder box.
 */
namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    using System;
    using System.Windows;
    using AutoMate.Plugins.Ftp.Activities.Ftp;
    using AutoMate.Plugins.Ftp.Binders.Ftp;

    using AutoMate.Plugins.Ftp.Activities;
    using AutoMate.Plugins.UI;
    using AutoMate.Plugins.UI.WPF;
    using AutoMate.Plugins.UI.WPF.Controls;    
    using AutoMate.Plugins.Ftp.UI.Controls;
    using AutoMate.Resources.Plugins.Ftp;

	using System.Diagnostics;

    [ActivityPresentation(Presents = typeof(ChangeFolderActivity), AutowireBinder = true)]
	public partial class ChangeFolderEditor : ActivityPropertyPane
	{
		/// <summary>Initializes a new instance of the <see cref="ChangeFolderEditor" /> class.</summary>
		public ChangeFolderEditor()
		{
			// This must come first, because it assigns the named controls that the handlers below
			// read and write.
			this.InitializeComponent();
			this.ActivityChanged += this.ChangeFolderEditor_ActivityChanged;
			this.ActivityChanging += this.ChangeFolderEditor_ActivityChanging;
			this.ActivityValidating += this.ChangeFolderEditor_ActivityValidating;
		}

		public ChangeFolderBinder Binder
		{
			// A direct cast. A null DataContext passes through, but a DataContext of any other
			// type throws InvalidCastException.
			get { return (ChangeFolderBinder)this.DataContext; }
			set { this.DataContext = value; }
		}

		private void ChangeFolderEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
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

			args.IsValid = true;
		}

		private void ChangeFolderEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
		{
			// This depends on ActivityChanged having already stored a ChangeFolderBinder, because
			// Binder is dereferenced with no null check.
			this.Binder.Save(args.Parameters, this);
		}

		private void ChangeFolderEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
		{
			// The as-cast yields null instead of throwing when the host supplies a binder of
			// another type.
			this.Binder = args.Binder as ChangeFolderBinder;
			this.expFolder.IsExpanded = true;
		}

		private void  txtRemoteFile_FileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args)
		{
			try
			{
				// Each click builds a new dialog with its own handler subscriptions, so no state
				// carries over between browses.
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
				// A failure while building or showing the dialog is shown to the user instead of
				// propagating.
				MessageBox.Show(ex.Message);
			}
			finally
			{
				// This runs on success and on failure alike, so the click is always marked
				// handled.
				args.Handled = true;
			}
		}

        private void ftpBrowser_ftpBrowserCancel(object sender)
        {
            (sender as FtpBrowser).Close();
        }

        private void ftpBrowser_ftpBrowserHandler(string ftpFile)
        {
            // A selection ending in "*.*" is passed through Utilities.GetDirectoryName before it
            // is stored. Any other path goes into the box unchanged.
            if (ftpFile.EndsWith("*.*"))
            {
                ftpFile = Utilities.GetDirectoryName(ftpFile);
            }
            txtRemoteFolder.Text = ftpFile;
        }
	}
}
