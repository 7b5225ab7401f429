// Stand-in for the host application's property pane, the base of every activity editor.
// The host's side is three calls: ChangeActivity, ValidateActivity and SaveActivity.
namespace AutoMate.Plugins.UI.WPF
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;

    public class FileBrowserButtonClickedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void FileBrowserButtonClickedEventHandler(object sender, FileBrowserButtonClickedEventArgs args);

    public class ActivityPropertyPane : UserControl
    {
        private ActionPresentation action;
        private ActivityInfo info;
        private ActivityBinder binder;

        public event ActivityChangedEventHandler ActivityChanged;
        public event ActivityChangingEventHandler ActivityChanging;
        public event ActivityValidateEventHandler ActivityValidating;

        public ActionPresentation Action
        {
            get { return action; }
        }

        public ActivityInfo Info
        {
            get { return info; }
        }

        /// <summary>Gets the window holding the pane.</summary>
        public Window ActionWindow
        {
            get { return Window.GetWindow(this); }
        }

        public string Encrypt(string text)
        {
            return action.Encrypt(text);
        }

        public string Decrypt(string text)
        {
            return action.Decrypt(text);
        }

        /// <summary>Returns the condition; when it is false, shows the message and focuses the control.</summary>
        public bool Validate(Control control, bool condition, string message)
        {
            if (!condition)
            {
                MessageBox.Show(ActionWindow, message);
                control.Focus();
            }
            return condition;
        }

        /// <summary>The stand-in has no help system: it shows the topic number.</summary>
        public void DisplayBrowserHelp(int topic)
        {
            MessageBox.Show(topic.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Host call: hands the pane its action, info and binder.</summary>
        public void ChangeActivity(ActionPresentation action, ActivityInfo info, ActivityBinder binder)
        {
            this.action = action;
            this.info = info;
            this.binder = binder;
            if (ActivityChanged != null)
            {
                ActivityChanged(this, new ActivityChangedEventArgs { Binder = binder });
            }
        }

        /// <summary>Host call: asks the pane whether its fields are valid.</summary>
        public bool ValidateActivity()
        {
            ActivityValidateEventArgs args = new ActivityValidateEventArgs { IsValid = true };
            if (ActivityValidating != null)
            {
                ActivityValidating(this, args);
            }
            return args.IsValid;
        }

        /// <summary>Host call: makes the step's parameters from the pane.</summary>
        public AmlParam SaveActivity()
        {
            AmlParam param = AmPluginComponent.CreateParam(info);
            if (ActivityChanging != null)
            {
                ActivityChanging(this, new ActivityChangingEventArgs { Parameters = param });
            }
            ActivityPresentationAttribute presentation = (ActivityPresentationAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityPresentationAttribute));
            if (presentation != null && presentation.AutowireBinder)
            {
                binder.Save(param, action);
            }
            return param;
        }
    }
}
