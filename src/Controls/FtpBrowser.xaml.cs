/*
 * A WPF window that lets the user pick a connection saved under the current user's registry,
 * connect, browse remote folders, and hand the chosen path back through ftpBrowserHandler. Each
 * saved site is a subkey under the FTP connection registry path, holding an encrypted Tagline
 * markup; GetFtpTagline decrypts it, and the resulting AmlParam builds ftpBaseClient. The list
 * view is bound to FtpDataCollection through a sorted CollectionViewSource, and GetFtpFileList
 * refills it after every folder change. ActivityPane and ActionForm must be set before connecting,
 * editing or saving, since taglines are encrypted and decrypted through ActivityPane. The window
 * size is stored in the registry on closing and restored on the next opening.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;
using AutoMate.Plugins.Ftp.Constructs;
using Microsoft.Win32;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Documents;
using System.Windows.Shapes;

using AutoMate.Plugins.Ftp.Core;
using AutoMate.Plugins.UI;
using System.Windows.Input;
using AutoMate.Plugins.UI.WPF;
using AutoMate.Utilities.v10;
using AutoMate.Plugins;

namespace AutoMate.Plugins.Ftp.UI.Controls
{
    /// <summary>
    /// Interaction logic for ftpBrowser.xaml
    /// </summary>
    public partial class FtpBrowser : Window
    {
        #region Events
        public delegate void FtpBrowserHandler(string ftpFile);
        public delegate void FtpBrowserCancel(object sender);
        public event FtpBrowserHandler ftpBrowserHandler;
        public event FtpBrowserCancel ftpBrowserCancel;
        #endregion

        #region Variables
        /// <summary>
        /// Backing store for the file list; the constructor binds it through a
        /// CollectionViewSource, so the view sorts the items without reordering the collection.
        /// </summary>
        ObservableCollection<FtpData> FtpDataCollection = new ObservableCollection<FtpData>();

        /// <summary>
        /// Null until lnkConnect_Click builds it. listViewPanel is enabled only on connect and
        /// disabled again on disconnect. The field keeps its reference after logoff.
        /// </summary>
        FtpBase ftpBaseClient;

        /// <summary>
        /// Display text of the synthetic first row. FtpBrowserData maps a row with exactly this
        /// name to the wildcard "*.*".
        /// </summary>
        string AllFiles = "All Files(*.*)";
        #endregion

        #region Properties
        private ActionPresentation form;
        
        /// <summary>
        /// Get or set action panel
        /// </summary>
        public ActionPresentation ActionForm
        {
            get { return this.form; }
            set { this.form = value; }
        }

        private ActivityPropertyPane activityPane;

        /// <summary>
        /// Represent ActivityPropertyPane
        /// </summary>
        public ActivityPropertyPane ActivityPane
        {
            get { return this.activityPane; }
            set { this.activityPane = value; }
        }

        #endregion

        #region Constructor
        public FtpBrowser()
        {
            InitializeComponent();

            // Binding to the view source instead of the collection lets the sort descriptions
            // below apply. Type sorts first, so the All Files row (-1) comes before folders (0)
            // and then files (1), with each group ordered by Name.
            CollectionViewSource cvs = new CollectionViewSource();
            cvs.Source = FtpDataCollection;

            Binding binding = new Binding();
            binding.Source = cvs;

            // Apply the binding to the ftpFileList.
            BindingOperations.SetBinding(ftpFileList, ItemsControl.ItemsSourceProperty, binding);

            // Add the descriptions to the view.
            cvs.SortDescriptions.Add(new SortDescription("Type", ListSortDirection.Ascending));
            cvs.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // Browsing needs ftpBaseClient, so the list stays disabled until a connection
            // succeeds.
            listViewPanel.IsEnabled = false;
            this.GetSiteNames();

            // The first saved site is selected only when one exists; with none, SelectedIndex
            // stays -1.
            if(cboConnections.Items.Count > 0)
                cboConnections.SelectedIndex = 0;

            // Restores the size that GetHeightAndWidth stored when the window last closed.
            SetHeightAndWidth();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get the window height and width
        /// </summary>
        private void GetHeightAndWidth()
        {
            // Despite the name, this writes the current size. It opens the connection key
            // writable, creating it if absent, and stores Height and Width; Window_Closing calls
            // it.
            RegistryKey ftpRegistry = Registry.CurrentUser.OpenSubKey(InfoManager.GetFtpConnectionRegistryPath(), true);

            if (ftpRegistry == null)
                ftpRegistry = Registry.CurrentUser.CreateSubKey(InfoManager.GetFtpConnectionRegistryPath());

            ftpRegistry.SetValue("Height", this.Height);
            ftpRegistry.SetValue("Width", this.Width);
            ftpRegistry.Close();
        }

        /// <summary>
        /// Set the window height and width
        /// </summary>
        private void SetHeightAndWidth()
        {
            // Reads back the stored size. The values go through their string form to a double and
            // are applied only when both exist, so a first run keeps the XAML size.
            RegistryKey ftpRegistry = Registry.CurrentUser.OpenSubKey(InfoManager.GetFtpConnectionRegistryPath());

            if(ftpRegistry == null)
                ftpRegistry = Registry.CurrentUser.CreateSubKey(InfoManager.GetFtpConnectionRegistryPath());

            object height = ftpRegistry.GetValue("Height");
            object width = ftpRegistry.GetValue("Width");
            ftpRegistry.Close();

            if (height != null && width != null)
            {
                this.Height = Convert.ToDouble(height.ToString());
                this.Width = Convert.ToDouble(width.ToString());
            }
        }

        /// <summary>
        /// Resets the logon control to default values
        /// </summary>
        private void Reset()
        {
          // Clears the login editor through the activity pane and shows its browser grid, ready
          // for a new or edited connection.
          loginFTPProperty.HideExpressionBuilder();
          loginFTPProperty.Reset(this.ActivityPane);
          loginFTPProperty.ShowFtpBrowserGrid();
        }

        /// <summary>
        /// Get all site names and bind it with combo box
        /// </summary>
        private void GetSiteNames()
        {
            // Each subkey of the connection path is one saved site, and its name becomes both the
            // combo box text and the suffix later used to find its Tagline. The key is created if
            // missing, so GetSubKeyNames never runs on null.
            cboConnections.Items.Clear();
            RegistryKey registry = Registry.CurrentUser.OpenSubKey(InfoManager.GetFtpConnectionRegistryPath());

            if (registry == null)
                registry = Registry.CurrentUser.CreateSubKey(InfoManager.GetFtpConnectionRegistryPath());

            string[] siteName = registry.GetSubKeyNames();
            registry.Close();
            for (int counter = 0; counter < siteName.Length; counter++)
            {
                cboConnections.Items.Add(siteName[counter]);
            }
        }
        /// <summary>
        /// Invokes event to pass selected path to parent window textbox
        /// </summary>
        public void SendFtpBrowserData(string ftpFile)
        {
            //pass selected path to textbox
            if (ftpBrowserHandler != null)
            {
                // The path is passed exactly as built, without checking that it exists on the
                // server.
                ftpBrowserHandler(ftpFile);
            }
        }

        /// <summary>
        /// get text box focus an finally close window
        /// </summary>
        private void FtpBrowserData()
        {
            try
            {
                if (ftpFileList.SelectedItems.Count == 1)
                {
                    FtpData data = ftpFileList.SelectedItems[0] as FtpData;
                    string ftpFile = string.Empty;
                    string fileName = string.Empty;
                    if (data.Name.Equals(AllFiles))
                    {
                        fileName = "*.*";
                    }
                    else
                    {
                        fileName = data.Name;
                    }
                    if (txtCurrentDirectory.Text.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
                    {
                        ftpFile = txtCurrentDirectory.Text + fileName;
                    }
                    else
                    {
                        ftpFile = txtCurrentDirectory.Text + System.IO.Path.AltDirectorySeparatorChar.ToString() + fileName;
                    }
                    SendFtpBrowserData(ftpFile);

                    // Raising the cancel event after sending the path lets the owner close the
                    // window once a choice is made.
                    if (ftpBrowserCancel != null)
                    {
                        ftpBrowserCancel(this);
                    }
                }
                else
                {
                    MessageBox.Show(AutoMate.Resources.Plugins.Ftp.R.MsgSelectFile, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Get the ftp file list
        /// </summary>
        private void GetFtpFileList()
        {
            // Clearing the communication log first means only the output of this listing is
            // appended to outputLog at the end.
            ftpBaseClient.Server.LogOptions.LogCommunication = string.Empty;

            FtpDataCollection.Clear();

            // The All Files row is added again on every refresh, with -1 in both Type and Size.
            FtpData ftpData = new FtpData();
            ftpData.Name = AllFiles;
            ftpData.Type = -1;
            ftpData.Size = -1;
            FtpDataCollection.Add(ftpData);

            // Double click and FtpBrowserData build paths from this text, so it must reflect the
            // server's working directory before the entries are listed.
            txtCurrentDirectory.Text = ftpBaseClient.GetWorkingDirectory();
            List<FileConstruct> fileList = ftpBaseClient.GetLongList(string.Empty);
            foreach (FileConstruct data in fileList)
            {
                FtpData fileItem = new FtpData();
                fileItem.Name = data.Name;

                // The "." and ".." entries are skipped; btnUpOneFolder_Click handles moving up
                // instead.
                if (!(fileItem.Name.Equals(".")) && !(fileItem.Name.Equals("..")))
                {
                    fileItem.Date = data.ModifiedDate;

                    // Type 0 marks a folder and 1 a file, the values the constructor's sort and
                    // the double-click handler rely on.
                    fileItem.Type = (data.IsDirectory == true) ? 0 : 1;

                    //type is FILE
                    if (fileItem.Type == 1)
                    {
                        fileItem.Size = data.Size;
                    }
                    //type is FOLDER, do not show the size
                    else
                    {
                        fileItem.Size = -1;
                    }
                    FtpDataCollection.Add(fileItem);
                }
            }

            outputLog.AppendText(ftpBaseClient.Server.LogOptions.LogCommunication);
        }

        /// <summary>
        /// Get the FTP tagline
        /// </summary>
        /// <returns>tagline</returns>
        private string GetFtpTagline()
        {
            // Reads the Tagline of the site named in the combo box, at the connection path
            // concatenated with that name. A missing key is created and yields an empty string,
            // which callers treat as no saved connection. Non-blank values are decrypted through
            // ActivityPane.
            string tagline;

            RegistryKey ftpRegistry = Registry.CurrentUser.OpenSubKey(InfoManager.GetFtpConnectionRegistryPath() + cboConnections.Text);
            if (ftpRegistry == null)
                ftpRegistry = Registry.CurrentUser.CreateSubKey(InfoManager.GetFtpConnectionRegistryPath() + cboConnections.Text);

            tagline = ftpRegistry.GetValue("Tagline") != null ? (string)ftpRegistry.GetValue("Tagline") : string.Empty;
            ftpRegistry.Close();

            if (!string.IsNullOrWhiteSpace(tagline))
                tagline = this.ActivityPane.Decrypt(tagline);

            return tagline;
        }
        /// <summary>
        /// Save the ftp tagline
        /// </summary>
        /// <param name="tagline"></param>
        private void SaveFtpTagline(string tagline)
        {
            // The key comes from the site name typed in the login editor, not from the combo box.
            // Saving an edited site under a new name therefore creates a second site and leaves
            // the old one. Blank taglines are stored without encryption.
            RegistryKey registry = Registry.CurrentUser.OpenSubKey(InfoManager.GetFtpConnectionRegistryPath() + loginFTPProperty.txtFtpSiteName.Text, true);

            if (registry == null)
                registry = Registry.CurrentUser.CreateSubKey(InfoManager.GetFtpConnectionRegistryPath() + loginFTPProperty.txtFtpSiteName.Text);

            if (!string.IsNullOrWhiteSpace(tagline))
                tagline = this.ActivityPane.Encrypt(tagline);

            registry.SetValue("Tagline", tagline);
            registry.Close();
        }
        /// <summary>
        /// Enable or disable button
        /// </summary>
        /// <param name="enabled"></param>
        private void ChangeButtonState(bool enabled)
        {
            // Turned off while the connection editor is open and back on by Save or Back.
            newColumn.IsEnabled = enabled;
            editColumn.IsEnabled = enabled;
            deleteColumn.IsEnabled = enabled;
        }

        /// <summary>
        /// Changes the active tab
        /// </summary>
        private void ChangeTabView()
        {
            // Opens the editor tab (index 1) and returns the output tab to its first page;
            // tabctrlFill_SelectionChanged disables the connection panel for index 1.
            ChangeButtonState(false);
            tabServerOutput.SelectedIndex = 0;

            tabctrlFill.SelectedIndex = 1;
        }
        #endregion

        #region Events
        /// <summary>
        /// Saves the window size and logs off when the window closes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The size is saved before logoff, so it is kept even if logoff throws.
            GetHeightAndWidth();
            if(ftpBaseClient != null)
                ftpBaseClient.Logoff();
        }

        /// <summary>
        /// Ftp file list selecte change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ftpFileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Select is enabled only for a single selection, matching the check in FtpBrowserData.
            if (ftpFileList.SelectedItems.Count == 1)
            {
                btnSelect.IsEnabled = true;
            }
            else
            {
                btnSelect.IsEnabled = false;
            }
        }

        /// <summary>
        /// Ftp file list double click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ftpFileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only the first selected item is used. A folder (Type 0) is entered by building its
            // path the same way as FtpBrowserData and relisting. Anything else, including the All
            // Files row, goes to FtpBrowserData, which still requires exactly one selection.
            if (ftpFileList.SelectedItems.Count > 0)
            {
                FtpData data = ftpFileList.SelectedItems[0] as FtpData;
                if (data.Type == 0)
                {
                    string currentDirectory = string.Empty;
                    if (txtCurrentDirectory.Text.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
                    {
                        currentDirectory = txtCurrentDirectory.Text + data.Name;
                    }
                    else
                    {
                        currentDirectory = txtCurrentDirectory.Text + System.IO.Path.AltDirectorySeparatorChar.ToString() + data.Name;
                    }
                    ftpBaseClient.ChangeFolder(currentDirectory);
                    this.GetFtpFileList();
                }
                else
                {
                    FtpBrowserData();
                }
            }
        }

        /// <summary>
        /// Ftp ComboBox selection changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboConnections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Edit and Delete both use the combo box text as the registry subkey name, so they are
            // enabled only while a site is chosen.
            if (cboConnections.SelectedIndex > -1)
            {
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
            }
            else
            {
                btnEdit.IsEnabled = false;
                btnDelete.IsEnabled = false;
            }
        }

        /// <summary>
        /// Connect to FTP site
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkConnect_Click(object sender, RoutedEventArgs e)
        {
          try
          {
            // Shows the authenticating status, loads and decrypts the tagline, builds the client
            // from its param, then lists files and writes the log. An empty tagline throws, and
            // any failure runs lnkDisconnect_Click to restore the idle controls before showing the
            // message.
            if (!string.IsNullOrEmpty(cboConnections.Text))
            {
              txtConnect.Visibility = Visibility.Hidden;
              txtAuthenticating.Visibility = Visibility.Visible;
              btnNew.IsEnabled = false;
              AmlParam param;

              listViewPanel.IsEnabled = true;
              string tagline = this.GetFtpTagline();
              if (!string.IsNullOrEmpty(tagline))
              {
                param = AmPluginComponent.CreateParam(tagline);
                ftpBaseClient = Utilities.GetFtpBase(Utilities.GetFtpServer(param, this.ActionForm));
              }
              else
              {
                throw new InvalidOperationException(AutoMate.Resources.Plugins.Ftp.R.MsgSelectConnection);
              }

              // The connection's own log is appended here, before GetFtpFileList clears
              // LogCommunication for the listing.
              outputLog.AppendText(ftpBaseClient.Server.LogOptions.LogCommunication);
              GetFtpFileList();
              Utilities.WriteLog(ftpBaseClient.Server.LogOptions);

              txtAuthenticating.Visibility = Visibility.Hidden;
              txtDisconnect.Visibility = Visibility.Visible;
            }
            else
            {
              MessageBox.Show(AutoMate.Resources.Plugins.Ftp.R.MsgSelectConnection);
            }
          }
          catch (Exception exp)
          {
            // The handler ignores its arguments, so nulls are passed.
            lnkDisconnect_Click(null, null);
            MessageBox.Show(exp.Message);
          }
        }

        /// <summary>
        /// Disconnect from FTP site
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkDisconnect_Click(object sender, RoutedEventArgs e)
        {
            // Puts every control back in the disconnected state. LogCommunication is cleared
            // before logoff, so only logoff output is appended and written.
            btnNew.IsEnabled = true;
            txtAuthenticating.Visibility = Visibility.Hidden;
            txtDisconnect.Visibility = Visibility.Hidden;
            txtConnect.Visibility = Visibility.Visible;
            listViewPanel.IsEnabled = false;
            if (ftpBaseClient != null)
            {
                ftpBaseClient.Server.LogOptions.LogCommunication = string.Empty;
                ftpBaseClient.Logoff();
                outputLog.AppendText(ftpBaseClient.Server.LogOptions.LogCommunication);
                Utilities.WriteLog(ftpBaseClient.Server.LogOptions);
            }
        }

        /// <summary>
        /// Trigger when the selected tab changes and disables the connection panel while a connection is edited
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabctrlFill_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 is the connection editor; the connection panel is disabled while it shows,
            // and re-enabled and made visible for any other tab.
            if (tabctrlFill.SelectedIndex == 1)
            {
                spTopLeft.IsEnabled = false;
            }
            else
            {
                spTopLeft.IsEnabled = true;
                spTopLeft.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Trigger when clear context menu item clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearCommand_Click(object sender, RoutedEventArgs e)
        {
            // Removes every block, leaving the output log empty.
            outputLog.Document.Blocks.Clear();
        }

        /// <summary>
        /// Trigger when selectall context menu clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectAllCommand_Click(object sender, RoutedEventArgs e)
        {
            outputLog.SelectAll();
        }

        /// <summary>
        /// Trigger when new button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // Reset runs first, so no values from an earlier edit remain when the editor opens.
            Reset();
            ChangeTabView();
        }

        /// <summary>
        /// Trigger when edit button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Loads the selected site's decrypted tagline into the editor. With no stored tagline,
            // the editor stays in its reset state.
            Reset();
            string tagline = this.GetFtpTagline();

            if (!string.IsNullOrEmpty(tagline))
            {
                AmlParam param = AmPluginComponent.CreateParam(tagline);
                loginFTPProperty.Load(param, this.ActionForm);
            }
            ChangeTabView();
        }

        /// <summary>
        /// Trigger when delete button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The whole subkey tree of the chosen site is removed, but only when the key exists.
            // The list is then reloaded, and the first remaining site is selected.
            RegistryKey registry = Registry.CurrentUser.OpenSubKey(InfoManager.GetFtpConnectionRegistryPath() + cboConnections.Text);
            if (registry != null)
            {
                registry.Close();
                Registry.CurrentUser.DeleteSubKeyTree(InfoManager.GetFtpConnectionRegistryPath() + cboConnections.Text);
            }
            this.GetSiteNames();
            if (cboConnections.Items.Count > 0)
            {
                cboConnections.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Trigger when save button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
          // A failed validation and an exception both block saving. On success, Save receives a
          // param built from ActivityPane.Info. That param's Markup is then encrypted into the
          // named site's Tagline, and the site list is reloaded with that site selected when it is
          // found.
          bool hasErrors = false;
          try
          {
            hasErrors = !loginFTPProperty.Validate(this.ActivityPane);
          }
          catch (Exception exp)
          {
            hasErrors = true;
            MessageBox.Show(exp.Message);
          }
          if (!hasErrors)
          {
            AmlParam param = AmPluginComponent.CreateParam(this.ActivityPane.Info);
            loginFTPProperty.Save(param, this.ActionForm);
            this.SaveFtpTagline(param.Markup);

            // For index 0, tabctrlFill_SelectionChanged re-enables the connection panel.
            tabctrlFill.SelectedIndex = 0;
            this.GetSiteNames();
            if (cboConnections.Items.Count > 0)
            {
              int index = cboConnections.Items.IndexOf(loginFTPProperty.txtFtpSiteName.Text);
              if (index >= 0)
              {
                cboConnections.SelectedIndex = index;
              }
            }
            this.ChangeButtonState(true);
          }
        }

        /// <summary>
        /// Trigger back button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Leaves the editor without writing anything to the registry.
            this.ChangeButtonState(true);
            tabctrlFill.SelectedIndex = 0;
        }

        /// <summary>
        /// Trigger when cancel button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            //not passing any data
            if (ftpBrowserCancel != null)
            {
                // No ftpBrowserHandler call comes before this, so the owner receives no path.
                ftpBrowserCancel(this);
            }
        }

        /// <summary>
        /// Trigger when select button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            FtpBrowserData();
        }

        /// <summary>
        /// Advances browsing to the upper directory from current
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpOneFolder_Click(object sender, RoutedEventArgs e)
        {
            // The log is cleared first so only this step's output is shown. SFTP moves to the
            // parent through Utilities.GetDirectoryName unless it is already at RootDirectory.
            // Other servers get the CDUP command. The list is then refreshed.
            ftpBaseClient.Server.LogOptions.LogCommunication = string.Empty;

            if (ftpBaseClient.Server.IsSftp)
            {
                if (!ftpBaseClient.Server.CurrentDirectory.Equals(ftpBaseClient.Server.RootDirectory))
                {
                    ftpBaseClient.ChangeFolder(Utilities.GetDirectoryName(ftpBaseClient.Server.CurrentDirectory));
                }
            }
            else
            {
                ftpBaseClient.SendCommand("CDUP");
            }
            outputLog.AppendText(ftpBaseClient.Server.LogOptions.LogCommunication);
            GetFtpFileList();
            Utilities.WriteLog(ftpBaseClient.Server.LogOptions);
        }

        /// <summary>
        /// Trigger when Help button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // Shows the browser help through ActivityPane, which must already be set.
            this.ActivityPane.DisplayBrowserHelp(4002001);
        }
        #endregion
    }
}
