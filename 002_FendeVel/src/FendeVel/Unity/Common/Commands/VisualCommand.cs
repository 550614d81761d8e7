using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace FendeVel.Unity.Common.Commands
{
    /// <summary>
    /// A command with the text, icon, tool tip and key that the buttons and menu items showing it use.
    /// </summary>
    public class VisualCommand : DelegateCommand
    {
        public VisualCommand(Action execute, string text, ImageSource icon, string toolTip)
            : this(execute, text, icon, toolTip, null)
        {
        }

        public VisualCommand(Action execute, string text, ImageSource icon, string toolTip, KeyGesture keyGesture)
            : base(execute)
        {
            Text = text;
            Icon = icon;
            ToolTip = toolTip;
            KeyGesture = keyGesture;
            Visibility = Visibility.Visible;
        }

        public string Text { get; set; }
        public ImageSource Icon { get; set; }
        public string ToolTip { get; set; }
        public KeyGesture KeyGesture { get; set; }
        public Visibility Visibility { get; set; }
    }
}
