// Stand-in for MahApps.Metro's controls: plain WPF controls under the names that MainWindow uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A Window whose background, text and border colours follow the theme and accent that
    /// ThemeManager.ChangeAppStyle puts into the application's resources.
    /// </summary>
    public class MetroWindow : Window
    {
        public MetroWindow()
        {
            this.SetResourceReference(BackgroundProperty, ThemeManager.WindowBackgroundBrushKey);
            this.SetResourceReference(ForegroundProperty, ThemeManager.WindowTextBrushKey);
            this.SetResourceReference(BorderBrushProperty, ThemeManager.AccentBrushKey);
            this.BorderThickness = new Thickness(1);
        }
    }

    /// <summary>
    /// An on/off switch: IsChecked, Checked and Unchecked come from ToggleButton.
    /// </summary>
    public class ToggleSwitch : ToggleButton
    {
    }

    public class MetroAnimatedSingleRowTabControl : TabControl
    {
    }
}
