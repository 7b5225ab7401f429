// Stand-in for the host application's editor controls: a text box with a "..." button,
// a combo box and a password box that can offer the host's expression builder, and an info text.
namespace AutoMate.Plugins.UI.WPF.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Microsoft.Win32;

    public class TextBox : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public event FileBrowserButtonClickedEventHandler FileBrowserButtonClicked;
        public event RoutedPropertyChangedEventHandler<string> FileChanged;

        public TextBox()
        {
            System.Windows.Controls.TextBox textBox = new System.Windows.Controls.TextBox();
            textBox.SetBinding(System.Windows.Controls.TextBox.TextProperty,
                new Binding("Text") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            Button browseButton = new Button { Content = "...", MinWidth = 24 };
            browseButton.Click += new RoutedEventHandler(browseButton_Click);
            DockPanel.SetDock(browseButton, Dock.Right);
            DockPanel panel = new DockPanel();
            panel.Children.Add(browseButton);
            panel.Children.Add(textBox);
            Content = panel;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsExpressionBuilderEnabled { get; set; }

        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            FileBrowserButtonClickedEventArgs args = new FileBrowserButtonClickedEventArgs();
            if (FileBrowserButtonClicked != null)
            {
                FileBrowserButtonClicked(this, args);
            }
            if (args.Handled)
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                string oldText = Text;
                Text = dialog.FileName;
                if (FileChanged != null)
                {
                    FileChanged(this, new RoutedPropertyChangedEventArgs<string>(oldText, Text));
                }
            }
        }
    }

    public class ComboBox : System.Windows.Controls.ComboBox
    {
        public bool IsExpressionBuilderEnabled { get; set; }
    }

    /// <summary>WPF's PasswordBox is sealed: this control holds one.</summary>
    public class PasswordBox : UserControl
    {
        private readonly System.Windows.Controls.PasswordBox passwordBox = new System.Windows.Controls.PasswordBox();

        public PasswordBox()
        {
            Content = passwordBox;
        }

        public string Password
        {
            get { return passwordBox.Password; }
            set { passwordBox.Password = value ?? string.Empty; }
        }
    }

    public class InfoText : TextBlock
    {
        public InfoText()
        {
            TextWrapping = TextWrapping.Wrap;
        }
    }
}
