/*
 * Lists the certificates of the Windows personal (MY) system store and lets the user pick one.
 * Window_Loaded fills the bound collection and keeps each certificate object in the item's Tag.
 * Selecting exactly one entry enables the viewer button, which opens the Windows certificate
 * dialog through CryptUI. OK or a double-click builds a reduced CertificateData with only the
 * issuer name and the hex serial number. It raises UserCertHandler with that object and then
 * UserCertCancel, the same event the Cancel button raises.
 */
namespace AutoMate.Plugins.Ftp.UI.Controls
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Interop;

    /// <summary>
    /// Interaction logic for UserCertificates.xaml
    /// </summary>
    public partial class UserCertificates : Window
    {
        public delegate void UserCertificatesHandler(CertificateData obj);
        public delegate void UserCertificatesCancel(object sender);

        /// <summary>
        /// Reads Windows system certificate stores; Window_Loaded narrows its store list to MY
        /// before any certificate is read.
        /// </summary>
        private SBWinCertStorage.TElWinCertStorage winStorage = new SBWinCertStorage.TElWinCertStorage();
        private ObservableCollection<CertificateData> CertificateDataCollection = new System.Collections.ObjectModel.ObservableCollection<CertificateData>();

        public event UserCertificatesHandler UserCertHandler;
        public event UserCertificatesCancel UserCertCancel;
        public SBCustomCertStorage.TElCustomCertStorage storage;

        /// <summary>
        /// Passed in dwFlags so the certificate dialog hides its option to add the certificate to a
        /// store.
        /// </summary>
        public const Int32 CRYPTUI_DISABLE_ADDTOSTORE = 0x00000010;

        public UserCertificates()
        {
            InitializeComponent();

            SBUtils.__Global.SetLicenseKey("YOUR_SECUREBLACKBOX_LICENSE_KEY");

            // The list's ItemsSource is bound in code to a CollectionViewSource over the
            // observable collection, so entries added later in Window_Loaded appear without
            // rebinding.
            System.Windows.Data.CollectionViewSource viewSource = new System.Windows.Data.CollectionViewSource();
            viewSource.Source = CertificateDataCollection;

            Binding sourceBinding = new Binding();
            sourceBinding.Source = viewSource;
            BindingOperations.SetBinding(this.certificateList, ListView.ItemsSourceProperty, sourceBinding);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            CertificateData();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (UserCertCancel != null)
            {
                UserCertCancel(this);
            }
        }

        private void btnViewCertificate_Click(object sender, RoutedEventArgs e)
        {
            CRYPTUI_VIEWCERTIFICATE_STRUCT viewInfo = new CRYPTUI_VIEWCERTIFICATE_STRUCT();
            // Indexing SelectedItems[0] relies on the button being enabled only while exactly one
            // item is selected; the Tag holds the certificate object stored in Window_Loaded.
            SBX509.TElX509Certificate certObj = (certificateList.SelectedItems[0] as CertificateData).Tag as SBX509.TElX509Certificate;

            // The native API requires dwSize to be the marshalled size of the structure; fields
            // left unset stay zero.
            viewInfo.dwSize = Marshal.SizeOf(viewInfo);
            viewInfo.hwndParent = new WindowInteropHelper(this).Handle;
            viewInfo.pCertContext = certObj.CertHandle;
            viewInfo.szTitle = AutoMate.Resources.Plugins.Ftp.R.CertInfo;
            viewInfo.dwFlags = CRYPTUI_DISABLE_ADDTOSTORE;
            viewInfo.nStartPage = 0; // General Tab

            Boolean fPropChanged = false;

            // The call blocks until the dialog closes and returns false on failure; SetLastError
            // on the import makes the Win32 error code readable here.
            if (!CryptUIDlgViewCertificate(ref viewInfo, ref fPropChanged))
            {
                var errorNumber = Marshal.GetLastWin32Error();
            }
        }

        private void CertificateData()
        {
            try
            {
                if (certificateList.SelectedItems.Count == 1)
                {
                    SBX509.TElX509Certificate certObj = (certificateList.SelectedItems[0] as CertificateData).Tag as SBX509.TElX509Certificate;
                    // A new object is filled rather than handing over the list item, so listeners
                    // receive only IssuedBy and SerialNo, the serial in BuildHexString form, e.g.
                    // bytes 0A FF as "a ff ".
                    CertificateData cObj = new CertificateData();

                    cObj.IssuedBy = certObj.IssuerName.CommonName;
                    cObj.SerialNo = BuildHexString(certObj.SerialNumber);

                    // UserCertHandler is raised first, then UserCertCancel, so a listener of both
                    // sees the selection before the closing notification.
                    this.SendCertificateData(cObj);

                    if (UserCertCancel != null)
                    {
                        UserCertCancel(this);
                    }
                }
                else
                {
                    MessageBox.Show(AutoMate.Resources.Plugins.Ftp.R.MsgSelectCertificate, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception error)
            {
                // Any exception while reading the selection or inside an event listener ends here
                // and is shown as a plain message box.
                MessageBox.Show(error.Message);
            }
        }

        public void SendCertificateData(CertificateData obj)
        {
            if (UserCertHandler != null)
            {
                UserCertHandler(obj);
            }
        }

        /// <summary>
        /// Method to convert the Byte Array into a Hex String
        /// </summary>
        /// <param name="St">Byte Array</param>
        /// <returns>Hex String</returns>
        public static string BuildHexString(byte[] St)
        {
            // Check for a valid parameter.
            if (St == null) return "";

            // Declare a temporary string.
            string Str = "";

            // Loop through each byte in the array converting the values to hex.
            for (int i = 0; i <= St.Length - 1; i++)
            {
                // The x format specifier writes the byte as hex.
                Str = string.Format("{0}{1:x} ", Str, St[i]);
            }

            // Return the hex string.
            return Str;
        }

        private void certificateList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (certificateList.SelectedItems.Count == 1)
                btnViewCertificate.IsEnabled = true;
            else
                btnViewCertificate.IsEnabled = false;
        }

        private void certificateList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            CertificateData();
        }

        #region Unmanaged methods

        [DllImport("CryptUI.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CryptUIDlgViewCertificate(ref CRYPTUI_VIEWCERTIFICATE_STRUCT pCertViewInfo, ref bool pfPropertiesChanged);

        #endregion

        #region Unmanaged types

        /// <summary>
        /// Passed by reference to CryptUIDlgViewCertificate, so the field order and types must
        /// match the native structure; a C# struct's default sequential layout keeps this order.
        /// </summary>
        public struct CRYPTUI_VIEWCERTIFICATE_STRUCT
        {
            public Int32 dwSize;
            public IntPtr hwndParent;
            public Int32 dwFlags;
            [MarshalAs(UnmanagedType.LPWStr)]
            public String szTitle;
            public IntPtr pCertContext;
            public IntPtr rgszPurposes;
            public Int32 cPurposes;
            public IntPtr pCryptProviderData;
            public Boolean fpCryptProviderDataTrustedUsage;
            public Int32 idxSigner;
            public Int32 idxCert;
            public Boolean fCounterSigner;
            public Int32 idxCounterSigner;
            public Int32 cStores;
            public IntPtr rghStores;
            public Int32 cPropSheetPages;
            public IntPtr rgPropSheetPages;
            public Int32 nStartPage;
        }

        #endregion
        

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing first makes MY the only store read, whatever the storage listed before.
            winStorage.SystemStores.Clear();
            winStorage.SystemStores.Add("MY");
            storage = winStorage;

            // go through store certificates and put each one in a normal display
            for (int i = 0; i < storage.Count; i++)
            {
                SBX509.TElX509Certificate certObj = new SBX509.TElX509Certificate();

                // Fills the fresh certObj from the store's certificate at index i, so each list
                // item keeps its own object in Tag.
                storage.get_Certificates(i).Clone(certObj, true);

                // now add it to the list of available certificates
                CertificateData cObj = new CertificateData();

                cObj.Tag = certObj;
                cObj.IssuedTo = certObj.SubjectName.CommonName;
                cObj.IssuedBy = certObj.IssuerName.CommonName;
                cObj.ExpirationDate = certObj.ValidTo.ToShortDateString();

                CertificateDataCollection.Add(cObj);
            }

            // Selecting the first entry raises SelectionChanged, which enables the view button;
            // with an empty store nothing is selected.
            if (CertificateDataCollection.Count > 0)
            {
                certificateList.SelectedIndex = 0;
            }
        }
    }
}
