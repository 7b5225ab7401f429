/*
 * Provides the property pane for an FXP activity, which moves a file between a source and a
 * destination FTP session. It uses the same lifecycle as the other FTP panes: ActivityChanged
 * loads the binder, ActivityValidating checks the fields, and ActivityChanging saves them. Both
 * file fields fill their text from an FtpBrowser dialog, and each one uses its own callback to
 * route the picked path to the matching text box.
 */
using System;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.Ftp.Activities.Ftp;
using AutoMate.Plugins.Ftp.Binders.Ftp;
using AutoMate.Plugins.UI;
using AutoMate.Resources.Plugins.Ftp;
using System.Windows.Controls;
using System.Windows;

namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    [ActivityPresentation(Presents = typeof(FxpActivity))]
    public partial class FxpEditor : ActivityPropertyPane
    {
        public FxpEditor()
        {
            InitializeComponent();
            this.ActivityChanged += new ActivityChangedEventHandler(FxpEditor_ActivityChanged);
            this.ActivityChanging += new ActivityChangingEventHandler(FxpEditor_ActivityChanging);
            this.ActivityValidating += new ActivityValidateEventHandler(FxpEditor_ActivityValidating);
        }

        public FxpBinder Binder
        {
            get
            {
                return (FxpBinder)this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Both sessions and both file paths must be non-empty. Checks stop at the first failure,
        /// and the two session checks share one error message.
        /// </summary>
        void FxpEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            args.IsValid = false;

            if (!Validate(cmbSession, !string.IsNullOrEmpty(cmbSession.Text), R.ErrorFtpMissingSession))
                return;
            
             if (!Validate(cmbDestinationSession, !string.IsNullOrEmpty(cmbDestinationSession.Text), R.ErrorFtpMissingSession))
                return;

            if (!Validate(txtRemoteFile, !string.IsNullOrEmpty(txtRemoteFile.Text), R.ErrorFtpMissingSourceFile))
                return;

            if (!Validate(txtLocalFile, !string.IsNullOrEmpty(txtLocalFile.Text), R.ErrorFtpMissingDestinationFile))
                return;

            args.IsValid = true;
        }

        /// <summary>
        /// Saving depends on Binder having been set by ActivityChanged; if it is null, this call
        /// throws.
        /// </summary>
        void FxpEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            this.Binder.Save(args.Parameters, this);
        }

        void FxpEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // The file expander is opened so the required fields are visible when an activity is
            // loaded.
            this.Binder = args.Binder as FxpBinder;
            this.expFile.IsExpanded = true;
        }

        /// <summary>
        /// Opens a modal FtpBrowser and picks the source path into txtRemoteFile through
        /// ftpBrowser_ftpBrowserHandler.
        /// </summary>
        private void txtRemoteFile_FileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args)
        {
            try
            {
                Controls.FtpBrowser frmBrowser = new Controls.FtpBrowser();
                frmBrowser.Owner = this.ActionWindow;
                frmBrowser.ActionForm = this.Action;
                frmBrowser.ActivityPane = this;
                frmBrowser.ftpBrowserHandler += new Controls.FtpBrowser.FtpBrowserHandler(ftpBrowser_ftpBrowserHandler);
                frmBrowser.ftpBrowserCancel += new Controls.FtpBrowser.FtpBrowserCancel(ftpBrowser_ftpBrowserCancel);
                // ShowDialog blocks until the browser closes, so the chosen path is in place when
                // this handler returns.
                frmBrowser.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any error from creating or showing the browser is shown to the user instead of
                // propagating.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The click is marked handled in every case, including failure.
                args.Handled = true;
            }
        }

        /// <summary>
        /// Identical to the remote handler except for the callback, so the destination path also
        /// comes from the FTP browser and lands in txtLocalFile.
        /// </summary>
        private void txtLocalFile_FileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args)
        {
            try
            {
                Controls.FtpBrowser frmBrowser = new Controls.FtpBrowser();
                frmBrowser.Owner = this.ActionWindow;
                frmBrowser.ActionForm = this.Action;
                frmBrowser.ActivityPane = this;
                frmBrowser.ftpBrowserHandler += new Controls.FtpBrowser.FtpBrowserHandler(ftpBrowser_ftpBrowserHandlerLocal);
                frmBrowser.ftpBrowserCancel += new Controls.FtpBrowser.FtpBrowserCancel(ftpBrowser_ftpBrowserCancel);
                frmBrowser.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                args.Handled = true;
            }
        }
        /// <summary>
        /// Both browse handlers share this cancel callback, which closes the dialog that raised it.
        /// </summary>
        private void ftpBrowser_ftpBrowserCancel(object sender)
        {
            (sender as Controls.FtpBrowser).Close();
        }

        void ftpBrowser_ftpBrowserHandler(string ftpFile)
        {
            txtRemoteFile.Text = ftpFile;
        }

        void ftpBrowser_ftpBrowserHandlerLocal(string ftpFile)
        {
            txtLocalFile.Text = ftpFile;
        }
    }
}
