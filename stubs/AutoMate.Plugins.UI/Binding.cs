// Stand-in for the host application's binder base and the events that join an editor to its step.
namespace AutoMate.Plugins.UI
{
    using System;
    using System.ComponentModel;
    using AutoMate.Plugins.UI.WPF;

    public class ActivityChangedEventArgs : EventArgs
    {
        public ActivityBinder Binder { get; set; }
    }

    public class ActivityChangingEventArgs : EventArgs
    {
        public AmlParam Parameters { get; set; }
    }

    public class ActivityValidateEventArgs : EventArgs
    {
        public bool IsValid { get; set; }
    }

    public delegate void ActivityChangedEventHandler(object sender, ActivityChangedEventArgs args);

    public delegate void ActivityChangingEventHandler(object sender, ActivityChangingEventArgs args);

    public delegate void ActivityValidateEventHandler(object sender, ActivityValidateEventArgs args);

    /// <summary>Holds an editor's values between the step's parameters and its controls.</summary>
    public class ActivityBinder : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Load(AmlParam param, ActionPresentation action)
        {
        }

        public virtual void Save(AmlParam param, ActionPresentation action)
        {
        }

        public void Save(AmlParam param, ActivityPropertyPane pane)
        {
            Save(param, pane.Action);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
