/*
 * Binds the FTP connection settings of an action to a WPF logon panel and back. Load reads the
 * action's parameters into the controls, Save writes them back, Reset clears the controls, and
 * Validate checks the required fields before saving. Load and Save form a round trip: Save leaves
 * out any value equal to a default, and Load puts that same default back when the key is absent.
 * The Provider combo chooses between two modes: an inline server definition (Connecto) or a
 * reference to a named session. A small port helper and a certificate picker dialog also update
 * controls while the user edits.
 */
using System;
using AutoMate.Plugins.Ftp.Actions;
using AutoMate.Plugins.UI;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.UI.WPF.Controls;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using System.Text;
using AutoMate.Plugins.Ftp.Core;
using AutoMate.Resources.Plugins.Ftp;
using AutoMate.Utilities.v10;

namespace AutoMate.Plugins.Ftp.UI.Controls
{
    /// <summary>
    /// Interaction logic for LogonControl.xaml
    /// </summary>
	public partial class LogonControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set only by the Loaded handler and read by the connection-type handler, so the port is
        /// not rewritten automatically while the control is still being set up.
        /// </summary>
        private bool isLoaded = false;
       

        /// <summary>
        /// Fills each option combo from the name lists that FtpBase supplies.
        /// </summary>
        public LogonControl()
        {
            InitializeComponent();
            // These assignments must come after InitializeComponent, because the named controls do
            // not exist until the XAML has been built.
            this.cmbSftpVersions.ItemsSource = FtpBase.GetSftpVersionsNames();
            this.cmbSftpMacAlgos.ItemsSource = FtpBase.GetSftpMacAlgosNames();
            this.cmbSftpEncryptionAlgos.ItemsSource = FtpBase.GetSftpEncryptAlgosNames();
            this.cmbSftpKeyExchangeAlgos.ItemsSource = FtpBase.GetSftpKeyExchangeAlgosNames();
            this.cmbSftpPublicKeyAlgos.ItemsSource = FtpBase.GetSftpPublicKeyAlgosNames();
            this.cmbFtpOptions.ItemsSource = FtpBase.GetFtpOptionsNames();
            this.cmbTlsCiphers.ItemsSource = FtpBase.GetTlsCiphersNames();
            this.cmbTlsOptions.ItemsSource = FtpBase.GetTlsOptionsNames();
            this.cmbSftpAuthType.ItemsSource = FtpBase.GetSftpAuthTypeNames();
        }

        /// <summary>
        /// Loads the parameters into this user control
        /// </summary>
        /// <param name="amlParam">The parameters of the action</param>
        /// <param name="actionPresentation">The presentation used to decrypt values</param>
        public void Load(AmlParam amlParam, ActionPresentation actionPresentation)
        {   
            // An action that names a server is an inline definition. An empty <amftp /> element
            // (compared case-insensitively) is a new action and also opens in inline mode. Any
            // other markup without SERVER is treated as a session reference.
            string server = amlParam.GetString("SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                cmbProvider.SelectedIndex = (int)Provider.Connecto;
            }
            else if (!amlParam.Markup.ToLower().Equals("<amftp />"))
            {
                cmbProvider.SelectedIndex = (int)Provider.None;
            }
            else
            {
                cmbProvider.SelectedIndex = (int)Provider.Connecto;
            }
            
            // The provider is read back from the combo index, so the combo items must stay in the
            // same order as the Provider enum.
            Provider provider = (Provider)cmbProvider.SelectedIndex;

            if (provider == Provider.Connecto)
            {
                txtFtpSiteName.Text = amlParam.GetString("FTPSITENAME");
                txtFtpSiteNotes.Text = amlParam.GetString("NOTES");
                
                txtServer.Text = amlParam.GetString("SERVER");
                
                chbAnonymous.IsChecked = amlParam.GetBoolean("ANONYMOUSLOGIN");
                txtUsername.Text = amlParam.GetString("USERNAME");
                // Passwords are stored encrypted, so they go through Decrypt here and through
                // Encrypt in Save.
                if (amlParam.Has("PASSWORD"))
                {
                    txtPassword.Password = actionPresentation.Decrypt(amlParam.GetString("PASSWORD"));
                }

                // Save omits PORT when it is "21", so a missing key means 21.
                if (amlParam.Has("PORT"))
                {
                    txtPort.Text = amlParam.GetString("PORT");
                }
                else 
                {
                    txtPort.Text = "21";
                }
                // A missing or unparsable TYPE gives FTP, the one type Save never writes. The enum
                // value is used directly as the combo index.
                ConnectionType connectionType=StringUtilities.StringToEnum<ConnectionType>(amlParam.GetString("TYPE"), ConnectionType.FTP);
                cmbConnectionType.SelectedIndex = (int)connectionType;

                // The overwrite flag matters only when a log file is set. It defaults to true
                // because Save writes OVERWRITELOG only as "no".
                if (amlParam.Has("LOGFILE"))
                {
                    txtLogfile.Text = amlParam.GetString("LOGFILE");
                    chbOverwriteLog.IsChecked = amlParam.GetBoolean("OVERWRITELOG", true);
                }
                else
                {
                    txtLogfile.Text = string.Empty;
                    chbOverwriteLog.IsChecked = true;
                }

                if (amlParam.Has("TIMEOUT"))
                {
                    txtTimeout.Text = amlParam.GetString("TIMEOUT");
                }
                else txtTimeout.Text = "30";

                // A missing MEASURE means Minutes, which Save omits.
                Measure measure= StringUtilities.StringToEnum<Measure>(amlParam.GetString("MEASURE"), AutoMate.Plugins.Ftp.Actions.Measure.Minutes);
                cmbMeasure.SelectedIndex = (int)measure;

                // A missing UPLOADBUFFERSIZE means 65536, the value Save omits.
                if (amlParam.Has("UPLOADBUFFERSIZE"))
                {
                    txtUploadBufferSize.Text = amlParam.GetString("UPLOADBUFFERSIZE");
                }
                else txtUploadBufferSize.Text = "65536";

                if (amlParam.Has("FTPOPTIONS"))
                {
                    cmbFtpOptions.Text = amlParam.GetString("FTPOPTIONS");
                }
                else cmbFtpOptions.Text = "None";

               
                // The three-version list is the default string that Save compares against, so a
                // missing key restores exactly that text.
                if (amlParam.Has("SFTPVERSIONS"))
                {
                    cmbSftpVersions.Text = amlParam.GetString("SFTPVERSIONS");
                }
                else cmbSftpVersions.Text = "Sftp2,Sftp3,Sftp4";

                if (amlParam.Has("SFTPAUTHTYPE"))
                {
                    cmbSftpAuthType.Text = amlParam.GetString("SFTPAUTHTYPE");
                }
                else cmbSftpAuthType.Text = "Auto";

                // Cipher selection defaults to Auto. The four algorithm combos below are first set
                // to "All" and then overwritten only for the keys that are present, because Save
                // writes them only when they differ from "All".
                SftpCipherSelection cipherSelection=amlParam.GetEnum<SftpCipherSelection>("CIPHERSELECTION", SftpCipherSelection.Auto, false);
                cmbCipherSelection.SelectedIndex = (int)cipherSelection;
                cmbSftpMacAlgos.Text = cmbSftpEncryptionAlgos.Text = cmbSftpKeyExchangeAlgos.Text = cmbSftpPublicKeyAlgos.Text = "All";
                if (amlParam.Has("SSHMAC"))
                    cmbSftpMacAlgos.Text = amlParam.GetString("SSHMAC");           
                if(amlParam.Has("SSHENCRYPTION"))
                    cmbSftpEncryptionAlgos.Text = amlParam.GetString("SSHENCRYPTION");
                if(amlParam.Has("SSHKEYEXCHANGE"))
                    cmbSftpKeyExchangeAlgos.Text = amlParam.GetString("SSHKEYEXCHANGE");
                if(amlParam.Has("SSHPUBLICKEY"))
                    cmbSftpPublicKeyAlgos.Text = amlParam.GetString("SSHPUBLICKEY");
                
                // Passive mode is read for every connection type except SFTP and SCP.
                if (connectionType != ConnectionType.Sftp && connectionType != ConnectionType.Scp)
                {
                    
                    chbPassiveMode.IsChecked = amlParam.GetBoolean("PASSIVEMODE");
                }

                chbCompression.IsChecked = amlParam.GetBoolean("COMPRESSION");

                chbFIPSMode.IsChecked = amlParam.GetBoolean("FIPS");

                // Certificate, data-channel and TLS settings are read only for the two FTPS types.
                // For every other type these controls are put back at their defaults.
                if (connectionType == ConnectionType.Ftps || connectionType == ConnectionType.FtpsExplicit)
                {
                    chbEncrypteDataChannel.IsChecked = amlParam.GetBoolean("ENCRYPTDATACHANNEL");
                    chbIgnoreServerCert.IsChecked = amlParam.GetBoolean("IGNOREINVALIDCERTIFICATE");
                    chbClearCommandChannel.IsChecked = amlParam.GetBoolean("CLEARCOMMANDCHANNEL");
                    chbIsTumbleweed.IsChecked = amlParam.GetBoolean("TUMBLEWEEDSERVER");
                    CertificateSource certificateSource = StringUtilities.StringToEnum<CertificateSource>(amlParam.GetString("CERTIFICATESOURCE"), CertificateSource.None);
                    cmbCertificateFrom.SelectedIndex = (int)certificateSource;
                    // The store source is identified by issuer and serial number; the file source
                    // by a certificate path plus an optional encrypted passphrase and a private
                    // key.
                    if (certificateSource == CertificateSource.Store)
                    {
                        txtCertificateIssuer.Text = amlParam.GetString("CERTIFICATEISSUERID");
                        txtCertificateSerialNo.Text = amlParam.GetString("CERTIFICATESERIAL");
                    }
                    else if (certificateSource == CertificateSource.File)
                    {
                        txtCertificate.Text = amlParam.GetString("CERTIFICATE");
                        if (amlParam.Has("CERTIFICATEPASSPHRASE"))
                            txtPassPhrase.Password = actionPresentation.Decrypt(amlParam.GetString("CERTIFICATEPASSPHRASE"));
                        txtCertPrivateKey.Text = amlParam.GetString("CERTIFICATEPRIVATEKEY");

                    }
                    if (amlParam.Has("TLSCIPHER"))
                        cmbTlsCiphers.Text = amlParam.GetString("TLSCIPHER");
                    else cmbTlsCiphers.Text = "All";

                    if (amlParam.Has("TLSOPTIONS"))
                    {
                        cmbTlsOptions.Text = amlParam.GetString("TLSOPTIONS");
                    }
                    else cmbTlsOptions.Text = "None";
                }
                else 
                {
                    cmbCertificateFrom.SelectedIndex = 0;
                    cmbTlsCiphers.Text = "All";
                    cmbTlsOptions.Text = "None";
                }

                // A private key file and passphrase are read only for SFTP, not SCP.
                if (connectionType == ConnectionType.Sftp)
                {
                    txtSftpPrivateKey.Text = amlParam.GetString("PRIVATEKEYFILE");

                    if (amlParam.Has("PASSPHRASE"))
                        txtSftpKeyPassPhrase.Password = actionPresentation.Decrypt(
                            amlParam.GetString("PASSPHRASE"));
                }

                // Host-key validation is switched on whenever SFTPHOSTKEY exists, whatever its
                // value. The not-found combo moves to its second entry whenever
                // SFTPHOSTKEYNOTFOUND exists, again without reading the value.
                if (connectionType == ConnectionType.Sftp || connectionType == ConnectionType.Scp)
                {
                    if (amlParam.Has("SFTPHOSTKEY"))
                    {
                        rbtnValidateSftpHostKey.IsChecked = true;

                        if (amlParam.Has("SFTPHOSTKEYNOTFOUND"))
                        {
                            cmbSftpHostKeyNotFound.SelectedIndex = 1;
                        }
                        else cmbSftpHostKeyNotFound.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbSftpHostKeyNotFound.SelectedIndex=0;
                        rbtnIgnoreSftpHostKey.IsChecked = true;
                    }
                }
                else
                {
                    rbtnValidateSftpHostKey.IsChecked = false;
                    rbtnIgnoreSftpHostKey.IsChecked = true;
                    cmbSftpHostKeyNotFound.SelectedIndex = 0;
                }


                // The proxy port shows 1028 even for None or System, so switching to an explicit
                // proxy type starts from that default.
                ProxyType proxyType = StringUtilities.StringToEnum<ProxyType>(amlParam.GetString("PROXYTYPE"), ProxyType.None);
                cmbProxyType.SelectedIndex = (int)proxyType;
                txtProxyPort.Text = "1028";
                if (proxyType != ProxyType.None && proxyType != ProxyType.System)
                {
                    txtProxyServer.Text = amlParam.GetString("PROXYSERVER");

                    if (amlParam.Has("PROXYPORT"))
                    {
                        txtProxyPort.Text = amlParam.GetString("PROXYPORT");
                    }


                    // Proxy authentication is restored only when both the username and the
                    // password are present, matching Save, which writes them as a pair.
                    if (amlParam.Has("PROXYUSERNAME") && amlParam.Has("PROXYPASSWORD"))
                    {
                        chbUseProxyAuth.IsChecked = true;
                        txtProxyUsername.Text = amlParam.GetString("PROXYUSERNAME");
                        txtProxyPassword.Password = actionPresentation.Decrypt(
                            amlParam.GetString("PROXYPASSWORD"));
                    }
                }
            }
            else
            {
                // In session mode, only the session name is shown; it is resolved from the
                // parameters by the presentation.
                cmbSession.Text = actionPresentation.GetSessionName(amlParam);
            }
        }

        /// <summary>
        /// Saves the data of this user control to the parameters.
        /// </summary>
        /// <param name="amlParam">The parameters of the action</param>
        /// <param name="actionPresentation">The presentation used to encrypt values</param>
        public void Save(AmlParam amlParam, ActionPresentation actionPresentation)
        {
            Provider provider = (Provider)cmbProvider.SelectedIndex;

            if (provider == Provider.Connecto)
            {
                // The site name and notes are saved only when the browser login grid has been
                // shown through ShowFtpBrowserGrid.
                if (ftpBrowserLoginGrid.Visibility == Visibility.Visible)
                {
                    amlParam.Set("FTPSITENAME", txtFtpSiteName.Text);
                    if (!string.IsNullOrEmpty(txtFtpSiteNotes.Text))
                    {
                        amlParam.Set("NOTES", txtFtpSiteNotes.Text);
                    }
                }

                amlParam.Set("SERVER", txtServer.Text);
                // Username and password are skipped while their boxes are disabled, and an empty
                // password is never written.
                if (txtUsername.IsEnabled)
                {
                    amlParam.Set("USERNAME", txtUsername.Text);
                }

                if (!string.IsNullOrEmpty(txtPassword.Password) && txtPassword.IsEnabled)
                {
                    amlParam.Set("PASSWORD", actionPresentation.Encrypt(txtPassword.Password));
                }

                if (chbAnonymous.IsChecked == true)
                {
                    amlParam.Set("ANONYMOUSLOGIN", "yes");
                }

                ConnectionType connectionType = (ConnectionType)cmbConnectionType.SelectedIndex;
                // FTP is the default type and is left out; any other type is stored as its
                // lower-case enum name.
                if (connectionType != ConnectionType.FTP)
                {
                    amlParam.Set("TYPE", connectionType.ToString().ToLower());
                }

                // The port is compared as text, so a value such as "021" differs from "21" and is
                // saved.
                if (!txtPort.Text.Equals("21"))amlParam.Set("PORT", txtPort.Text);

    
                if (!string.IsNullOrEmpty(txtLogfile.Text))
                {
                    amlParam.Set("LOGFILE", txtLogfile.Text);
                    if (chbOverwriteLog.IsChecked == false) amlParam.Set("OVERWRITELOG", "no");
                }

                if (!txtTimeout.Text.Equals("30"))
                {
                    amlParam.Set("TIMEOUT", txtTimeout.Text);
                }

                Measure measure = (Measure)cmbMeasure.SelectedIndex;
                if (measure != AutoMate.Plugins.Ftp.Actions.Measure.Minutes)
                {
                    amlParam.Set("MEASURE", measure.ToString().ToLower());
                }

                // The buffer size is saved only when it is not 65536 and its box is enabled.
                if (!txtUploadBufferSize.Text.Equals("65536") && txtUploadBufferSize.IsEnabled)
                {
                    amlParam.Set("UPLOADBUFFERSIZE", txtUploadBufferSize.Text);
                }

  
                //only save ftp options when not sftp/scp
                if (cmbConnectionType.SelectedIndex < 3)
                {
                    if (!string.IsNullOrWhiteSpace(cmbFtpOptions.Text) && !cmbFtpOptions.Text.Equals("None"))
                    {
                        amlParam.Set("FTPOPTIONS", cmbFtpOptions.Text);
                    }
                }
                

                // For plain FTP only passive mode is saved here. For every other type FIPS is
                // saved instead, and the FTPS branch below saves passive mode for the two FTPS
                // types.
                if (connectionType == ConnectionType.FTP)
                {
                    if (chbPassiveMode.IsChecked == true) amlParam.Set("PASSIVEMODE", "yes");
                }
                else
                {
                    if (chbFIPSMode.IsChecked == true) amlParam.Set("FIPS", "yes");
                }

                if (chbCompression.IsChecked == true) amlParam.Set("COMPRESSION", "yes");

                if (connectionType == ConnectionType.Ftps || connectionType == ConnectionType.FtpsExplicit)
                {
                    if (chbPassiveMode.IsChecked == true) amlParam.Set("PASSIVEMODE", "yes");
                    if (chbEncrypteDataChannel.IsChecked == true) amlParam.Set("ENCRYPTDATACHANNEL", "yes");
                    if (chbClearCommandChannel.IsChecked == true) amlParam.Set("CLEARCOMMANDCHANNEL", "yes");
                    if (chbIgnoreServerCert.IsChecked == true) amlParam.Set("IGNOREINVALIDCERTIFICATE", "yes");
                    if (chbIsTumbleweed.IsChecked == true) amlParam.Set("TUMBLEWEEDSERVER", "yes");

                    CertificateSource certificateSource=(CertificateSource)cmbCertificateFrom.SelectedIndex;
                    // None is the default source and is left out; other sources are stored in
                    // lower case.
                    if (certificateSource != CertificateSource.None)
                    {
                        amlParam.Set("CERTIFICATESOURCE", certificateSource.ToString().ToLower());
                    }
                    // Issuer and serial are written for a store certificate even when they are
                    // empty.
                    if (certificateSource == CertificateSource.Store)
                    {
                        amlParam.Set("CERTIFICATEISSUERID",txtCertificateIssuer.Text);
                        amlParam.Set("CERTIFICATESERIAL",txtCertificateSerialNo.Text);
                    }
                    else if (certificateSource == CertificateSource.File)
                    {
                        // Passphrase and private key are saved only when a certificate path is
                        // given, so they are never stored without it.
                        if (!string.IsNullOrEmpty(txtCertificate.Text))
                        {
                            amlParam.Set("CERTIFICATE", txtCertificate.Text);
                            if (!string.IsNullOrEmpty(txtPassPhrase.Password))
                            {
                                amlParam.Set("CERTIFICATEPASSPHRASE", actionPresentation.Encrypt(txtPassPhrase.Password));
                            }
                            if (!string.IsNullOrEmpty(txtCertPrivateKey.Text))
                            {
                                amlParam.Set("CERTIFICATEPRIVATEKEY", txtCertPrivateKey.Text);
                            }
                        }
                    }
                    // "None" and "All" are the defaults that Load restores when these keys are
                    // absent, so they are left out.
                    if (!string.IsNullOrWhiteSpace(cmbTlsOptions.Text) && !cmbTlsOptions.Text.Equals("None"))
                    {
                        amlParam.Set("TLSOPTIONS", cmbTlsOptions.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(cmbTlsCiphers.Text) && !cmbTlsCiphers.Text.Equals("All"))
                    {
                        amlParam.Set("TLSCIPHER", cmbTlsCiphers.Text);
                    }
                }


                if (connectionType == ConnectionType.Sftp || connectionType == ConnectionType.Scp)
                {
                    if (!cmbSftpVersions.Text.Equals("Sftp2,Sftp3,Sftp4") && !string.IsNullOrWhiteSpace(cmbSftpVersions.Text))
                    {
                        amlParam.Set("SFTPVERSIONS", cmbSftpVersions.Text);
                    }
                    if (!cmbSftpAuthType.Text.Equals("Auto") && !string.IsNullOrWhiteSpace(cmbSftpAuthType.Text))
                    {
                        amlParam.Set("SFTPAUTHTYPE", cmbSftpAuthType.Text);
                    }
                    
                    // The four algorithm lists are saved only in Manual mode. In any other mode,
                    // values left in those combos are dropped.
                    SftpCipherSelection cipherSelection=(SftpCipherSelection)cmbCipherSelection.SelectedIndex;
                    if (cipherSelection != SftpCipherSelection.Auto)
                    {
                        amlParam.Set("CIPHERSELECTION", cipherSelection);
                    }
                    if (cipherSelection == SftpCipherSelection.Manual)
                    {
                        if (!cmbSftpMacAlgos.Text.Equals("All") && !string.IsNullOrWhiteSpace(cmbSftpMacAlgos.Text))
                        {
                            amlParam.Set("SSHMAC", cmbSftpMacAlgos.Text);
                        }

                        if (!cmbSftpEncryptionAlgos.Text.Equals("All") && !string.IsNullOrWhiteSpace(cmbSftpEncryptionAlgos.Text))
                        {
                            amlParam.Set("SSHENCRYPTION", cmbSftpEncryptionAlgos.Text);
                        }

                        if (!cmbSftpKeyExchangeAlgos.Text.Equals("All") && !string.IsNullOrWhiteSpace(cmbSftpKeyExchangeAlgos.Text))
                        {
                            amlParam.Set("SSHKEYEXCHANGE", cmbSftpKeyExchangeAlgos.Text);
                        }

                        if (!cmbSftpPublicKeyAlgos.Text.Equals("All") && !string.IsNullOrWhiteSpace(cmbSftpPublicKeyAlgos.Text))
                        {
                            amlParam.Set("SSHPUBLICKEY", cmbSftpPublicKeyAlgos.Text);
                        }
                    }

                    // Host-key validation writes the Validate marker, and adds the not-found
                    // option only when it is Store.
                    if (rbtnValidateSftpHostKey.IsChecked == true)
                    {
                        amlParam.Set("SFTPHOSTKEY", SftpHostKey.Validate);
                        SftpHostKeyValidateOptions hostKeyMethod=(SftpHostKeyValidateOptions)cmbSftpHostKeyNotFound.SelectedIndex;
                        if (hostKeyMethod == SftpHostKeyValidateOptions.Store)
                        {
                            amlParam.Set("SFTPHOSTKEYNOTFOUND",hostKeyMethod);
                        }
                    }
                }

                // Only SFTP stores a private key; its passphrase is stored encrypted, and only
                // together with the key file.
                if (connectionType == ConnectionType.Sftp)
                {
                    if (!string.IsNullOrEmpty(txtSftpPrivateKey.Text))
                    {
                        amlParam.Set("PRIVATEKEYFILE", txtSftpPrivateKey.Text);
                        if (!string.IsNullOrEmpty(txtSftpKeyPassPhrase.Password))
                        {
                            amlParam.Set("PASSPHRASE", actionPresentation.Encrypt(txtSftpKeyPassPhrase.Password));
                        }
                    }
                }

                // System stores just the proxy type. Explicit proxy types also store the server, a
                // port other than 1028, and the credentials when authentication is checked.
                ProxyType proxyType = (ProxyType)cmbProxyType.SelectedIndex;
                if (proxyType != ProxyType.None)
                {
                    amlParam.Set("PROXYTYPE", proxyType);
                    if (proxyType != ProxyType.System)
                    {
                        amlParam.Set("PROXYSERVER", txtProxyServer.Text);

                        if (!txtProxyPort.Text.Equals("1028"))
                        {
                            amlParam.Set("PROXYPORT", txtProxyPort.Text);
                        }


                        if (chbUseProxyAuth.IsChecked == true)
                        {
                            amlParam.Set("PROXYUSERNAME", txtProxyUsername.Text);
                            amlParam.Set("PROXYPASSWORD", actionPresentation.Encrypt(txtProxyPassword.Password));
                        }
                    }
                }
            }
            else
            {
                // Session mode stores only the session name, through the presentation.
                actionPresentation.SetSessionName(amlParam, cmbSession.Text);
            }
        }

        /// <summary>
        /// Puts every control back at the value Load would show for an empty action, except the
        /// session combo, which takes the action's default session name. The provider combo goes to
        /// its first entry.
        /// </summary>
        public void Reset(ActivityPropertyPane activityPane)
        {
            cmbProvider.SelectedIndex=0;
            txtFtpSiteName.Text = string.Empty;
            txtFtpSiteNotes.Text=string.Empty;

            txtServer.Text = string.Empty;
           
            txtUsername.Text = string.Empty;
            txtPassword.Password = string.Empty;
            cmbSession.Text = activityPane.Info.Action.DefaultSessionName;
            txtPort.Text = "21";
            cmbConnectionType.SelectedIndex = 0;
            txtLogfile.Text = string.Empty;
            chbOverwriteLog.IsChecked = true;
            // Index 1 is the measure selected for a cleared panel.
            cmbMeasure.SelectedIndex = 1;
            txtTimeout.Text = "30";
            txtUploadBufferSize.Text = "65536";
            chbPassiveMode.IsChecked = false;
            chbEncrypteDataChannel.IsChecked = false;
            chbClearCommandChannel.IsChecked = false;
            chbIgnoreServerCert.IsChecked = false;
            chbIsTumbleweed.IsChecked = false;
            chbCompression.IsChecked = false;
            chbFIPSMode.IsChecked = false;
            cmbSftpVersions.Text = "Sftp2,Sftp3,Sftp4";
            cmbSftpAuthType.Text = "Auto";
            // An empty text here is saved the same way as "None", because Save skips blank
            // options.
            cmbFtpOptions.Text = string.Empty;
            cmbCertificateFrom.SelectedIndex = 0;
            txtCertificateIssuer.Text = string.Empty;
            txtCertificateSerialNo.Text=string.Empty;
            txtPassPhrase.Password = string.Empty;
            txtCertificate.Text = string.Empty;
            txtCertPrivateKey.Text = string.Empty;
            txtSftpPrivateKey.Text = string.Empty;
            txtSftpKeyPassPhrase.Password = string.Empty;
            rbtnValidateSftpHostKey.IsChecked = false;
            rbtnIgnoreSftpHostKey.IsChecked = true;
            cmbSftpHostKeyNotFound.SelectedIndex = 0;
            cmbProxyType.SelectedIndex = 0;
            txtProxyServer.Text = string.Empty;
            txtProxyPort.Text = "1028";
            txtProxyUsername.Text = string.Empty;
            txtProxyPassword.Password = string.Empty;
        }

        /// <summary>
        /// Checks the required fields for the current mode in a fixed order. It returns false at
        /// the first failure, so only the first missing field is reported. Each check passes the
        /// control, the condition and the error message to propertyPane.Validate.
        /// </summary>
        public bool Validate(ActivityPropertyPane propertyPane)
        {
            Provider provider = (Provider)cmbProvider.SelectedIndex;
            if (provider == Provider.Connecto)
            {
                // The site name is required only when both the browser grid and the site name box
                // are visible.
                if (ftpBrowserLoginGrid.Visibility == Visibility.Visible&&txtFtpSiteName.Visibility==Visibility.Visible)
                {
                    if (!propertyPane.Validate(txtFtpSiteName, !string.IsNullOrEmpty(txtFtpSiteName.Text), R.ErrorFtpMissingServer))
                        return false;
                }
                if (!propertyPane.Validate(txtServer, !string.IsNullOrEmpty(txtServer.Text), R.ErrorFtpMissingServer))
                    return false;
                // The username is required only when the anonymous box is unchecked. A null
                // (indeterminate) IsChecked also skips the check, because null == false is false
                // for a nullable bool.
                if (chbAnonymous.IsChecked==false)
                {
                    if (!propertyPane.Validate(txtUsername, !string.IsNullOrEmpty(txtUsername.Text), R.ErrorFtpMissingUsername))
                        return false;
                }

                ConnectionType connectionType = (ConnectionType)cmbConnectionType.SelectedIndex;
                
                if (!propertyPane.Validate(txtPort, !string.IsNullOrEmpty(txtPort.Text), R.ErrorFtpMissingPort))
                        return false;
      
                if (!propertyPane.Validate(txtTimeout, !string.IsNullOrEmpty(txtTimeout.Text), R.ErrorFtpMissingTimeout))
                        return false;

                if (txtUploadBufferSize.IsEnabled)
                {
                    if (!propertyPane.Validate(txtUploadBufferSize, !string.IsNullOrEmpty(txtUploadBufferSize.Text), R.ErrorFtpMissingUploadBuffer))
                        return false;
                }

                // SFTP requires a private key file here, although Save treats it as optional.
                if (connectionType == ConnectionType.Sftp)
                {
                    if (!propertyPane.Validate(txtSftpPrivateKey, !string.IsNullOrEmpty(txtSftpPrivateKey.Text), R.ErrorFtpMissingSftpKey))
                        return false;
                }

                // Indices 2 and above are treated as proxy types that need a server and a port;
                // this relies on the combo order.
                if (cmbProxyType.SelectedIndex >= 2)
                {
                    if (!propertyPane.Validate(txtProxyServer, !string.IsNullOrEmpty(txtProxyServer.Text), R.ErrorFtpMissingProxyServer))
                        return false;

                    if (!propertyPane.Validate(txtProxyPort, !string.IsNullOrEmpty(txtProxyPort.Text), R.ErrorFtpMissingProxyPort))
                        return false;
                    // Both the proxy username and the password must be non-empty when
                    // authentication is checked.
                    if (chbUseProxyAuth.IsChecked == true)
                    {
                        if (!propertyPane.Validate(txtProxyUsername, !string.IsNullOrEmpty(txtProxyUsername.Text), R.ErrorFtpMissingProxyUsername))
                            return false;
                        if (!propertyPane.Validate(txtProxyPassword, !string.IsNullOrEmpty(txtProxyPassword.Password), R.ErrorFtpMissingProxyPassword))
                            return false;
                    }
                }
            }
            else
            {
                if(!propertyPane.Validate(cmbSession, !string.IsNullOrEmpty(cmbSession.Text), R.ErrorFtpMissingSession))
                    return false;
            }
           
            return true;
        }

        /// <summary>
        /// Opens the certificate picker as a modal dialog, after subscribing the handlers that
        /// receive a chosen certificate or a cancel.
        /// </summary>
        private void btnChooseCertificate_Click(object sender, RoutedEventArgs e)
        {
            UserCertificates FrmUserCertificate = new UserCertificates();
            FrmUserCertificate.UserCertHandler += new UserCertificates.UserCertificatesHandler(userCertificate_UserCertHandler);
            FrmUserCertificate.UserCertCancel += new UserCertificates.UserCertificatesCancel(userCertificate_UserCertCancel);
            FrmUserCertificate.ShowDialog();
        }

        /// <summary>
        /// Closes the dialog that raised the cancel, found by casting the sender.
        /// </summary>
        private static void userCertificate_UserCertCancel(object sender)
        {
            UserCertificates senderForm = sender as UserCertificates;
            senderForm.Close();
        }

        /// <summary>
        /// Copies the chosen certificate's issuer and serial number into the store fields that Save
        /// writes.
        /// </summary>
        void userCertificate_UserCertHandler(CertificateData obj)
        {
            txtCertificateIssuer.Text = obj.IssuedBy;
            txtCertificateSerialNo.Text = obj.SerialNo;
        }

        /// <summary>
        /// Replaces the port with the default for the new connection type, but only after the
        /// control has loaded and only while the port still holds one of the defaults 21, 990 or
        /// 22. Example: port 21 with Ftps selected becomes 990, while a custom 2121 is kept.
        /// </summary>
        private void cmbConnectionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoaded&&(txtPort.Text.Equals("21") || txtPort.Text.Equals("990") || txtPort.Text.Equals("22")))
            {
                if (cmbConnectionType.SelectedIndex==(int)ConnectionType.FTP || cmbConnectionType.SelectedIndex == (int)ConnectionType.FtpsExplicit)
                    txtPort.Text = "21";
                if (cmbConnectionType.SelectedIndex == (int)ConnectionType.Ftps)
                    txtPort.Text = "990";
                // Every type after FtpsExplicit in the enum gets port 22.
                if(cmbConnectionType.SelectedIndex>(int)ConnectionType.FtpsExplicit)
                    txtPort.Text = "22";
            }
        }

        /// <summary>
        /// Swaps the provider grid for the browser login grid. Save and Validate check this
        /// visibility to decide whether the site name and notes take part.
        /// </summary>
        public void ShowFtpBrowserGrid()
        {
            ftpProviderGrid.Visibility = Visibility.Collapsed;
            ftpBrowserLoginGrid.Visibility=Visibility.Visible;
        }

        /// <summary>
        /// Turns off the expression builder on the editable text fields and the session combo, and
        /// empties the password box.
        /// </summary>
        public void HideExpressionBuilder()
        {
            txtFtpSiteName.IsExpressionBuilderEnabled=false; 
            txtFtpSiteNotes.IsExpressionBuilderEnabled = false;
            txtServer.IsExpressionBuilderEnabled = false;
            txtUsername.IsExpressionBuilderEnabled = false;
            txtPassword.Password = string.Empty; 
            cmbSession.IsExpressionBuilderEnabled = false;
            txtPort.IsExpressionBuilderEnabled = false; 
            txtLogfile.IsExpressionBuilderEnabled= false;
            txtTimeout.IsExpressionBuilderEnabled = false;
            txtUploadBufferSize.IsExpressionBuilderEnabled = false;
            cmbSftpVersions.IsExpressionBuilderEnabled = false;
            cmbFtpOptions.IsExpressionBuilderEnabled = false; 
            txtCertificateIssuer.IsExpressionBuilderEnabled = false;
            txtCertificateSerialNo.IsExpressionBuilderEnabled = false;
            txtCertificate.IsExpressionBuilderEnabled = false;
            txtCertPrivateKey.IsExpressionBuilderEnabled = false;
            txtSftpPrivateKey.IsExpressionBuilderEnabled = false;
            txtProxyServer.IsExpressionBuilderEnabled = false;
            txtProxyPort.IsExpressionBuilderEnabled = false;
            txtProxyUsername.IsExpressionBuilderEnabled = false;
        }

        /// <summary>
        /// Marks the control as loaded, which turns on the automatic port change in the
        /// connection-type handler.
        /// </summary>
        private void ActivityPropertyPane_Loaded(object sender, RoutedEventArgs e)
        {
            isLoaded = true;
        }
    }
}
