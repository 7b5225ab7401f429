/*
 * Declares the WPF presentation class of the FTP plugin; it adds nothing to AmPresentation, and
 * its role comes from its attributes.
 */
namespace AutoMate.Plugins.Ftp.UI
{
    using System;
    using System.Runtime.InteropServices;

    using SBUtils;
    using SBX509;

    using Plugins;
    using Plugins.UI;
    using Plugins.UI.WPF;


    using Ftp.Actions;
    using Engine.Activities.Exceptions;

    using AutoMate.Resources.Plugins.Ftp;
    using AutoMate.Utilities.v10;
    using AutoMate.Plugins.Ftp;
    using AutoMate.Plugins.Ftp.Constructs;
    using AutoMate.Plugins.Ftp.Core;


    #region Ftp Plugin Presentation

    /// <summary>
    /// Ties the class to FtpPlugin and to the WpfUi type, and exposes it to COM under a fixed GUID
    /// with an auto-dual class interface.
    /// </summary>
    [PluginAttribute(DefinedBy = typeof(FtpPlugin))]
    [PluginPresentation(Ui = typeof(WpfUi))]
    [Guid("EC764AF3-EB6F-4B05-8988-5CE7726ABDAC")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class FtpPluginPresentation : AmPresentation
    {
        /// <summary>
        /// Initializes a new instance of the FtpPluginPresentation class.
        /// </summary>
        public FtpPluginPresentation() {}
        
    }
    #endregion //End Ftp Plugin Presentation
}
