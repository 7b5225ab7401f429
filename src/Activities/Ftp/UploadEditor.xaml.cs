/*
 * Edits the settings of an FTP upload activity in an activity property pane. A shared
 * sessionControl handles the connection settings: it loads after the binder is assigned, validates
 * before the file boxes and saves before the binder. Validation requires a local source file and
 * then a remote target. The remote-file browse button opens a modal FTP browser that writes its
 * selection back into the pane.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AutoMate.Plugins.UI;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.UI.WPF.Controls;
using AutoMate.Plugins.Ftp.Binders.Ftp;
using AutoMate.Plugins.Ftp.Activities.Ftp;

namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    [ActivityPresentation(Presents = typeof(UploadActivity))]
    public partial class UploadEditor : ActivityPropertyPane
    {
        public UploadEditor()
            : base()
        {
            InitializeComponent();
            // Binds the time-zone list once, at construction, to the system's time zones.
            cmbTimeZones.ItemsSource = TimeZoneInfo.GetSystemTimeZones();

            ActivityChanged += UploadEditor_ActivityChanged;
            ActivityChanging += UploadEditor_ActivityChanging;
            ActivityValidating += UploadEditor_ActivityValidating;
        }

        #region Properties

        public UploadFileBinder Binder
        {
            get { return (UploadFileBinder)DataContext; }
            set { DataContext = value; }
        }

        #endregion

        #region Events

        void UploadEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)            
        {
            // Remains false unless the session, local-file and remote-file checks all pass.
            args.IsValid = false;

            // Connection fields are validated by the session control itself; a failure there skips
            // the file checks.
            bool isValid = sessionControl.Validate(this);

            if (isValid == false)
                return;


            // For uploads the local source is checked before the remote target, the reverse of the
            // download pane's order.
            isValid = Validate(txtLocalFile,
                            !string.IsNullOrEmpty(txtLocalFile.Text),
                            AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingLocalFile);

            if (isValid == false)
                return;


            isValid = Validate(txtRemoteFile,
                           !string.IsNullOrEmpty(txtRemoteFile.Text), 
                           AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingRemoteFile);

            if (isValid == false)
                return;

            args.IsValid = true;
        }


        void UploadEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // The session control saves first, then the binder writes into args.Parameters; the
            // binder must already be set by ActivityChanged, or Binder is null and this throws.
            sessionControl.Save();
            Binder.Save(args.Parameters, this);
        }

        void UploadEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            Binder = args.Binder as UploadFileBinder;
            // Called after the binder is assigned, so the session control receives a pane whose
            // data context is already current.
            sessionControl.Load(this);

            expConnection.IsExpanded = true;
            expFile.IsExpanded = true;
        }


        private void txtRemoteFile_FileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args)
        {
            try
            {

                UI.Controls.FtpBrowser browser = new Controls.FtpBrowser();
                // The browser is owned by ActionWindow and gets this pane and the current action
                // before it is shown modally.
                browser.Owner = ActionWindow;
                browser.ActionForm = this.Action;
                browser.ActivityPane = this;
                browser.ftpBrowserHandler += new UI.Controls.FtpBrowser.FtpBrowserHandler(ftpBrowser_ftpBrowserHandler);
                browser.ftpBrowserCancel += new UI.Controls.FtpBrowser.FtpBrowserCancel(ftpBrowser_ftpBrowserCancel);


                browser.ShowDialog();
            }
            catch (Exception exc)
            {
                // Errors from creating or showing the browser are shown to the user and not
                // rethrown; the finally block still marks the click handled.
                MessageBox.Show(exc.Message);
            }
            finally
            {
                args.Handled = true;
            }
        }

        /// <summary>
        /// Closes the browser that raised the cancel callback.
        /// </summary>
        void ftpBrowser_ftpBrowserCancel(object sender)
        {
            (sender as UI.Controls.FtpBrowser).Close();
        }

        /// <summary>
        /// The selected remote path replaces whatever the remote-file box held.
        /// </summary>
        void ftpBrowser_ftpBrowserHandler(string ftpFile)
        {

            txtRemoteFile.Text = ftpFile;
        }

        #endregion


    }
}
