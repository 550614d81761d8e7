using System.Windows;
using System.Windows.Controls;
using FendeVel.Unity.Common.Miscellaneous;

namespace FendeVel.Unity.Common.Views.AboutDialog
{
    /// <summary>
    /// Shows the application's long name, version and company in a modal window.
    /// </summary>
    public interface IAboutDialogPresenter
    {
        void SetApplicationInfo(IApplicationInformationService applicationInformation);
        void Show();
    }

    public class AboutDialogPresenter : IAboutDialogPresenter
    {
        private IApplicationInformationService applicationInformation;

        public void SetApplicationInfo(IApplicationInformationService applicationInformation)
        {
            this.applicationInformation = applicationInformation;
        }

        public void Show()
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(24) };
            panel.Children.Add(new TextBlock { Text = applicationInformation.LongApplicationName, FontSize = 16, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = applicationInformation.ShortVersion, Margin = new Thickness(0, 6, 0, 0) });
            panel.Children.Add(new TextBlock { Text = applicationInformation.CompanyName, Margin = new Thickness(0, 6, 0, 0) });
            Window window = new Window
            {
                Title = applicationInformation.LongApplicationName,
                Content = panel,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            window.ShowDialog();
        }
    }
}
