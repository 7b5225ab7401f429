/*
 * Property pane for the logoff activity. The constructor subscribes three handlers. When an
 * activity is loaded, its binder becomes the DataContext. Before changes are committed, the binder
 * saves into the activity parameters. Validation requires a non-empty session name. Binder is only
 * a typed view of DataContext, so any read casts whatever the pane currently holds.
 */
using System.Windows;
using System.Windows.Controls;

using AutoMate.Plugins.UI;
using WPF = AutoMate.Plugins.UI.WPF;
using AutoMate.Plugins.Ftp.Binders.Ftp;

namespace AutoMate.Plugins.Ftp.UI.Activities.Ftp
{
    /// <summary>
    /// Interaction logic for LogoffEditor.xaml
    /// </summary>
    [ActivityPresentation(Presents = typeof(AutoMate.Plugins.Ftp.Activities.Ftp.LogoffActivity),
        AutowireBinder = true)]
    public partial class LogoffEditor : WPF.ActivityPropertyPane
    {
        public LogoffEditor()
        {
            InitializeComponent();
            ActivityChanged += new ActivityChangedEventHandler(LogoffEditor_ActivityChanged);
            ActivityChanging += new ActivityChangingEventHandler(LogoffEditor_ActivityChanging);
            ActivityValidating += LogoffEditor_ActivityValidating;
        }

        #region Properties
        public LogoffBinder Binder
        {
            get { return (LogoffBinder)DataContext; }
            set { DataContext = value; }
        }
        #endregion

        #region Events handler
        void LogoffEditor_ActivityValidating(object sender, ActivityValidateEventArgs args)
        {
            // Starts as invalid so that the early return on a failed session check leaves the
            // result false; only a passing check reaches the true assignment.
            args.IsValid = false;
            if (!Validate(cmbSession, !string.IsNullOrEmpty(cmbSession.Text),
                AutoMate.Resources.Plugins.Ftp.R.ErrorFtpMissingSession)) return;
            args.IsValid = true;
        }

        void LogoffEditor_ActivityChanging(object sender, ActivityChangingEventArgs args)
        {
            // Relies on Binder having been set by the changed handler; the pane itself is passed
            // along with the parameters.
            Binder.Save(args.Parameters, this);
        }

        void LogoffEditor_ActivityChanged(object sender, ActivityChangedEventArgs args)
        {
            // as yields null for a binder of another type, and the Save call in the changing
            // handler needs a non-null LogoffBinder.
            Binder = args.Binder as LogoffBinder;
            expSession.IsExpanded = true;
        }
        #endregion
    }
}
