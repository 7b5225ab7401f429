/*
 * Code-behind for a WPF panel that edits an FTP or SFTP session through a SessionBinder held as
 * the DataContext, so Binder must be set before Validate, Load or Save run. The constructor fills
 * the option combo boxes from name lists provided by FtpBase. Load copies the stored secrets from
 * the binder into the password fields, and Save copies them back, but only for a Normal host
 * connection. Validate checks the required fields for the chosen connection kind, while the event
 * handlers fill in certificate details and keep the port in step with the connection type.
 */
using System.Windows;
using System.Windows.Controls;
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.Ftp.Binders.Ftp;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.UI.WPF.Controls;
using AutoMate.Resources.Plugins.Ftp;

namespace AutoMate.Plugins.Ftp.UI.Controls
{
    public partial class SessionControl
    {
        public SessionControl()
        {
            InitializeComponent();

            // If any lookup throws, the combo boxes not yet filled stay empty and the control is
            // still created.
            try
            {
                cmbSftpVersions.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetSftpVersionsNames();
                cmbSftpMacAlgos.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetSftpMacAlgosNames();
                cmbSftpEncryptionAlgos.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetSftpEncryptAlgosNames();
                cmbSftpKeyExchangeAlgos.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetSftpKeyExchangeAlgosNames();
                cmbSftpPublicKeyAlgos.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetSftpPublicKeyAlgosNames();
                cmbFtpOptions.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetFtpOptionsNames();
                cmbTlsCiphers.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetTlsCiphersNames();
                cmbTlsOptions.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetTlsOptionsNames();
                cmbSSLVersions.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetSSLVersionsNames();
                cmbSftpAuthType.ItemsSource = AutoMate.Plugins.Ftp.Core.FtpBase.GetSftpAuthTypeNames();
            }
            catch { }
        }

        public SessionBinder Binder
        {
            get
            {
                return (SessionBinder)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

        public bool Validate(ActivityPropertyPane parent)
        {
            // Checks stop at the first failure and return false; a Normal connection needs a
            // server and, unless the logon is anonymous, a username, while any other kind needs
            // only a session name.
            if (Binder.HostTypeConnection == HostTypeConnection.Normal)
            {
                if (!parent.Validate(txtServer, !string.IsNullOrEmpty(txtServer.Text),R.ErrorFtpMissingServer)) return false;
                if (!Binder.IsAnonymouseLogon)
                {
                    if (!parent.Validate(txtUsername, !string.IsNullOrEmpty(txtUsername.Text), R.ErrorFtpMissingUsername)) return false;
                }
            }
            else
            {
                if (!parent.Validate(cmbSession, !string.IsNullOrEmpty(cmbSession.Text), R.ErrorFtpMissingSession)) return false;
            }
            return true;

        }
 
        public void Load(ActivityPropertyPane parent)
        {
            // Secrets are read into the password fields before the possible switch below, so they
            // hold the Normal values even if the mode then changes.
            if (Binder.HostTypeConnection == HostTypeConnection.Normal)
            {
                txtPassword.Password = Binder.ServerPassword;
                txtPassPhrase.Password = Binder.CertificatePassphrase;
                txtProxyPassword.Password = Binder.ProxyPassword;
                txtSftpKeyPassPhrase.Password=Binder.SFTPKeyPassphrase;
            }
            // A Normal connection with no host falls back to the first existing session name; the
            // loop breaks after one item, and if SessionNames is empty nothing changes.
            if (Binder.HostTypeConnection == HostTypeConnection.Normal && string.IsNullOrEmpty(Binder.Host))
            {
                foreach (var item in parent.Action.SessionNames)
                {
                    Binder.HostTypeConnection=HostTypeConnection.FromExistSession;
                    Binder.Mode=Provider.FTP;
                    Binder.SessionName=item;
                    break;
                }
            }
        }

        public void Save()
        {
            if (Binder.HostTypeConnection == HostTypeConnection.Normal)
            {
                Binder.ServerPassword = txtPassword.Password;
                Binder.ProxyPassword = txtProxyPassword.Password;
                Binder.CertificatePassphrase = txtPassPhrase.Password;
                Binder.SFTPKeyPassphrase=txtSftpKeyPassPhrase.Password;
            }
        }

        private void btnChooseCertificate_Click(object sender, RoutedEventArgs e)
        {
            var userCertificate=new UserCertificates();
            userCertificate.UserCertHandler += userCertificate_UserCertHandler;
            userCertificate.UserCertCancel += userCertificate_UserCertCancel;
            userCertificate.ShowDialog();
        }

        /// <summary>
        /// Closes the dialog that raised the cancel event.
        /// </summary>
        static void userCertificate_UserCertCancel(object sender)
        {
            var userCertificateWindow = (sender as UserCertificates);
            userCertificateWindow.Close();
        }

        /// <summary>
        /// Fills the read-only certificate fields from the chosen certificate.
        /// </summary>
        void userCertificate_UserCertHandler(CertificateData obj)
        {
             txtCertificateIssuer.Text = obj.IssuedBy;
             txtCertificateSerialNo.Text = obj.SerialNo;
          
        }
        /// <summary>
        /// Any exception, such as a null Binder or Port, is swallowed and leaves the port as it
        /// was.
        /// </summary>
        private void cmbConnectionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

                // The port is rewritten only while it still holds one of the default ports, so a
                // custom port survives. For example, "990" with index 3 becomes "22", while "2121"
                // is kept.
                if (Binder.Port.Equals("21") || Binder.Port.Equals("990") || Binder.Port.Equals("22"))
                {
                    if (cmbConnectionType.SelectedIndex == 0 || cmbConnectionType.SelectedIndex == 2)
                        Binder.Port = "21";
                    if (cmbConnectionType.SelectedIndex == 1)
                        Binder.Port = "990";
                    if (cmbConnectionType.SelectedIndex > 2)
                        Binder.Port = "22";
                }
            }
            catch
            {
               
            }
        }
    }
}
