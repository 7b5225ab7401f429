/*
 * Property pane for the logon activity. The constructor fills the protocol, cipher, option and
 * authentication combo boxes from FtpBase name lists and wires the changed, changing and
 * validating handlers. The password boxes are filled and read in code: the changed handler copies
 * stored secrets from the binder into them, and the changing handler copies them back before
 * commit. Validation walks the required fields and stops at the first empty one. Switching the
 * connection type adjusts the port, but only after the pane has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using AutoMate.Plugins.UI;
using WPF = AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.Ftp.Binders.Ftp;
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.Ftp.UI.Controls;
using AutoMate.Plugins.Ftp.Core;
using AutoMate.Resources.Plugins.Ftp;
namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    /// <summary>
    /// Interaction logic for LogonEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(AutoMate.Plugins.Ftp.Activities.Ftp.LogonActivity),
        AutowireBinder = true)]
    public partial class LogonEditor : WPF.ActivityPropertyPane
    {
        public LogonEditor()
        {
            InitializeComponent();

            // Handler registration comes after the ItemsSource assignments inside the try, so it
            // runs only when every list assignment succeeded.
            try
            {
                cmbSftpVersions.ItemsSource = FtpBase.GetSftpVersionsNames();
                cmbSftpMacAlgos.ItemsSource = FtpBase.GetSftpMacAlgosNames();
                cmbSftpEncryptionAlgos.ItemsSource = FtpBase.GetSftpEncryptAlgosNames();
                cmbSftpKeyExchangeAlgos.ItemsSource = FtpBase.GetSftpKeyExchangeAlgosNames();
                cmbSftpPublicKeyAlgos.ItemsSource = FtpBase.GetSftpPublicKeyAlgosNames();
                cmbFtpOptions.ItemsSource = FtpBase.GetFtpOptionsNames();
                cmbTlsCiphers.ItemsSource = FtpBase.GetTlsCiphersNames();
                cmbTlsOptions.ItemsSource = FtpBase.GetTlsOptionsNames();
                cmbSSLVersions.ItemsSource = FtpBase.GetSSLVersionsNames();
                cmbSftpAuthType.ItemsSource = FtpBase.GetSftpAuthTypeNames();
                ActivityChanged += new ActivityChangedEventHandler(LogonEditor_ActivityChanged);
                ActivityChanging += new ActivityChangingEventHandler(LogonEditor_ActivityChanging);
                ActivityValidating += LogonEditor_ActivityValidating;
            }
            catch { }
        }

        #region Properties
        public LogonBinder Binder
        {
            get { return (LogonBinder)DataContext; }
            set { DataContext = value; }
        }
        #endregion

        #region Events handler
        void LogonEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Every check below returns early when Validate reports failure, leaving this false;
            // only reaching the end marks the activity valid.
            args.IsValid = false;
            AutoMate.Plugins.Ftp.Actions.ConnectionType ConnectionType;
            if(!Validate(txtServer, !string.IsNullOrEmpty(txtServer.Text),
                AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingServer)) return;
            // The username is required only when the binder says the logon is not anonymous.
            if (!Binder.IsAnonymouseLogon)
            {
                if (!Validate(txtUsername, !string.IsNullOrEmpty(txtUsername.Text),
                            AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingUsername)) return;
            }
            if (!Validate(txtSession, !string.IsNullOrEmpty(txtSession.Text),
                AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingSession)) return;
            // SelectedIndex is cast directly to ConnectionType, so the combo's item order must
            // match the enum's numeric values.
            ConnectionType = (AutoMate.Plugins.Ftp.Actions.ConnectionType)cmbConnectionType.SelectedIndex;            
            if (!Validate(txtPort, !string.IsNullOrEmpty(txtPort.Text),
                AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingPort)) return;
            if (!Validate(txtTimeout, !string.IsNullOrEmpty(txtTimeout.Text),
                AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingTimeout)) return;
            // The upload buffer size is checked only while its box is enabled, so a disabled,
            // empty box passes.
            if (txtUploadBufferSize.IsEnabled)
            {
                if (!Validate(txtUploadBufferSize, !string.IsNullOrEmpty(txtUploadBufferSize.Text),
                    AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingUploadBuffer)) return;
            }
            // For SFTP the private key field must be filled in; other connection types skip this
            // check.
            if (ConnectionType == AutoMate.Plugins.Ftp.Actions.ConnectionType.Sftp)
            {
                if (!Validate(txtSftpPrivateKey, !string.IsNullOrEmpty(txtSftpPrivateKey.Text),
                    AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingSftpKey)) return;
            }
            // Proxy server and port are required only from combo index 2 upward; indexes 0 and 1
            // skip all proxy checks.
            if (cmbProxyType.SelectedIndex >= 2)
            {
                if (!Validate(txtProxyServer, !string.IsNullOrEmpty(txtProxyServer.Text),
                  R.ErrorFtpMissingProxyServer)) return;
                if (!Validate(txtProxyPort, !string.IsNullOrEmpty(txtProxyPort.Text),
                    R.ErrorFtpMissingProxyPort)) return;
                // IsChecked is a nullable bool, so comparing with true treats an indeterminate
                // state as unchecked.
                if (chbUseProxyAuth.IsChecked == true)
                {
                    if (!Validate(txtProxyUsername, !string.IsNullOrEmpty(txtProxyUsername.Text),
                         R.ErrorFtpMissingProxyUsername)) return;
                    if (!Validate(txtProxyPassword, !string.IsNullOrEmpty(txtProxyPassword.Password),
                         R.ErrorFtpMissingProxyPassword)) return;
                }
            }
            args.IsValid = true;
        }

        void LogonEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {   
            // The server password is overwritten only when the box is enabled and non-empty, so
            // leaving it blank keeps the binder's existing value.
            if (!string.IsNullOrEmpty(txtPassword.Password) && txtPassword.IsEnabled)
            {
                Binder.ServerPassword = txtPassword.Password;
            }
            // Both passphrases are copied unconditionally, so clearing either box clears the
            // stored value.
            Binder.CertificatePassphrase =  txtPassPhrase.Password;
            Binder.SFTPKeyPassphrase = txtSftpKeyPassPhrase.Password;            
            // The proxy password is stored only for a proxy type other than NoProxy and Socks4
            // with authentication on; otherwise the binder keeps its previous value.
            if (Binder.ProxyType != AutoMate.Plugins.Ftp.Actions.ProxyType.NoProxy)
            {
                if (Binder.ProxyType != AutoMate.Plugins.Ftp.Actions.ProxyType.Socks4)
                {
                    if (Binder.IsUseAuthentication)
                    {
                        Binder.ProxyPassword = txtProxyPassword.Password;
                    }
                }
            }
        }

        void LogonEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // Binder must be assigned first because the following lines read through it; a binder
            // of another type becomes null here.
            Binder = args.Binder as LogonBinder;
            txtPassword.Password = Binder.ServerPassword;
            txtPassPhrase.Password = Binder.CertificatePassphrase;
            txtSftpKeyPassPhrase.Password = Binder.SFTPKeyPassphrase;
            txtProxyPassword.Password = Binder.ProxyPassword;
            expCredentials.IsExpanded = true; 
        }
        #endregion

        #region Control Events
        private void btnChooseCertificate_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal certificate picker owned by the action window; its select callback
            // fills the issuer and serial fields and its cancel callback closes it.
            UserCertificates userCertificate = new UserCertificates();
            userCertificate.Owner = this.ActionWindow;
            userCertificate.UserCertHandler += new UserCertificates.UserCertificatesHandler(userCertificate_UserCertHandler);
            userCertificate.UserCertCancel += new UserCertificates.UserCertificatesCancel(userCertificate_UserCertCancel);
            userCertificate.ShowDialog();
        }

        void userCertificate_UserCertCancel(object sender)
        {
            UserCertificates userCert = sender as UserCertificates;
            userCert.Close();
        }

        void userCertificate_UserCertHandler(CertificateData obj)
        {
            // Only the issuer and serial number of the chosen certificate are copied into the
            // pane; nothing else from it is kept here.
            txtCertificateIssuer.Text = obj.IssuedBy;
            txtCertificateSerialNo.Text = obj.SerialNo;
        }

        private void cmbConnectionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Rewrites the port only after load and only while it still holds one of the
                // defaults 21, 990 or 22, so a custom port survives a type change: 2121 stays as
                // it is, while 21 becomes 22 when index 3 is selected. Indexes 0 and 2 map to 21,
                // index 1 maps to 990 and higher indexes to 22. Any exception, such as from a null
                // Binder or Port, is swallowed.
                if (isLoaded && (Binder.Port.Equals("21") || Binder.Port.Equals("990") || Binder.Port.Equals("22")))
                {
                    if (cmbConnectionType.SelectedIndex == 0 || cmbConnectionType.SelectedIndex == 2)
                        Binder.Port = "21";
                    if (cmbConnectionType.SelectedIndex == 1)
                        Binder.Port = "990";
                    if (cmbConnectionType.SelectedIndex > 2)
                        Binder.Port = "22";
                }
            }
            catch { }
        }

        /// <summary>
        /// Set by the Loaded handler and never reset, so selection changes raised while the pane is
        /// first populated leave the port alone.
        /// </summary>
        private bool isLoaded = false;
        private void ActivityPropertyPane_Loaded(object sender, RoutedEventArgs e)
        {
            isLoaded = true;
        }
        #endregion

    }
    
}
