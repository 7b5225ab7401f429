/*
 * Edits the settings of an FTP rename activity in an activity property pane. When the host raises
 * ActivityChanged, the pane takes the supplied binder as its data context and expands the file
 * section. Before the change is accepted, the session, the remote file and the new name must each
 * be non-empty, checked in that order. On ActivityChanging the binder writes the pane's values
 * into the parameters. A modal FTP browser can fill in the remote file.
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
    [ActivityPresentation(Presents = typeof(RenameActivity))]    
    public partial class RenameEditor : ActivityPropertyPane
    {
        public RenameEditor() : base()
        {
            // Creates the controls, cmbSession, txtRemoteFile, txtNewName and expFile among them,
            // that the validation and load handlers use.
            InitializeComponent();

            ActivityChanged  += new ActivityChangedEventHandler(RenameEditor_ActivityChanged);
            ActivityChanging += new ActivityChangingEventHandler(RenameEditor_ActivityChanging);
            ActivityValidating += RenameEditor_ActivityValidating;
            
        }
        #region Properties

        public RenameFileBinder Binder
        {
            // The cast throws if DataContext holds anything but a RenameFileBinder; a null
            // DataContext yields null.
            get { return (RenameFileBinder)DataContext; }
            set { DataContext = value; }
        }
        #endregion

        #region Events
        void RenameEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Pessimistic default: the activity is accepted only if control falls through all
            // three checks to the end.
            args.IsValid = false;

            bool isValid = Validate(cmbSession,
                            !string.IsNullOrEmpty(cmbSession.Text),
                            AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingSession);

            if (isValid == false)
                return;

            isValid = Validate(txtRemoteFile,
                           !string.IsNullOrEmpty(txtRemoteFile.Text), 
                           AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingRemoteFile);

            if (isValid == false)
                return;
            
            // The new name is checked last, so an empty session or remote file is reported ahead
            // of it.
            isValid = Validate(txtNewName,
                           !string.IsNullOrEmpty(txtNewName.Text),
                           AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingNewName);

            if (isValid == false)
                return;


            args.IsValid = true;                        
        }            
        
        void RenameEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Needs the binder set by ActivityChanged; without one, Binder is null and this call
            // throws.
            Binder.Save(args.Parameters, this);
        }

        void RenameEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // A binder of another type becomes null through 'as', leaving the pane unbound.
            Binder = args.Binder as RenameFileBinder;
            // Opens the file section so its fields are visible each time an activity is loaded.
            expFile.IsExpanded = true;
            
        }

        private void txtRemoteFile_FileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args)
        {
            try
            {

                UI.Controls.FtpBrowser browser = new Controls.FtpBrowser();
                // Owning the browser by ActionWindow keeps the modal dialog over that window; the
                // browser also gets the current action and this pane.
                browser.Owner = ActionWindow;
                browser.ActionForm = this.Action;
                browser.ActivityPane = this;
                browser.ftpBrowserHandler += new UI.Controls.FtpBrowser.FtpBrowserHandler(ftpBrowser_ftpBrowserHandler);
                browser.ftpBrowserCancel += new UI.Controls.FtpBrowser.FtpBrowserCancel(ftpBrowser_ftpBrowserCancel);


                // Blocks until the browser closes; the selection and cancel callbacks fire during
                // this call.
                browser.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                // Reports the click as handled even when showing the browser threw.
                args.Handled = true;
            }
        }

        /// <summary>
        /// The cast assumes the sender is an FtpBrowser; this handler is only subscribed on
        /// browsers created above.
        /// </summary>
        void ftpBrowser_ftpBrowserCancel(object sender)
        {
            (sender as UI.Controls.FtpBrowser).Close();
        }

        /// <summary>
        /// Only the remote-file box is filled from the browser; the new name is always typed by
        /// hand.
        /// </summary>
        void ftpBrowser_ftpBrowserHandler(string ftpFile)
        {

            txtRemoteFile.Text = ftpFile;
        }
        #endregion

    }
}
