// Stand-in for MahApps.Metro's theme switching: a light and a dark theme and one accent, each a
// resource dictionary that ChangeAppStyle merges into the application's resources.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MahApps.Metro
{
    public class AppTheme
    {
        internal AppTheme(string name, Color background, Color text)
        {
            this.Name = name;
            this.Resources = new ResourceDictionary();
            this.Resources[ThemeManager.WindowBackgroundBrushKey] = new SolidColorBrush(background);
            this.Resources[ThemeManager.WindowTextBrushKey] = new SolidColorBrush(text);
            // Labels take their text colour from their own style, not from the window.
            Style labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter(Control.ForegroundProperty, this.Resources[ThemeManager.WindowTextBrushKey]));
            this.Resources[typeof(Label)] = labelStyle;
        }

        internal string Name { get; private set; }

        internal ResourceDictionary Resources { get; private set; }
    }

    public class Accent
    {
        internal Accent(string name, Color color)
        {
            this.Name = name;
            this.Resources = new ResourceDictionary();
            this.Resources[ThemeManager.AccentBrushKey] = new SolidColorBrush(color);
        }

        internal string Name { get; private set; }

        internal ResourceDictionary Resources { get; private set; }
    }

    public static class ThemeManager
    {
        internal const string WindowBackgroundBrushKey = "WindowBackgroundBrush";
        internal const string WindowTextBrushKey = "WindowTextBrush";
        internal const string AccentBrushKey = "AccentColorBrush";

        private static readonly AppTheme[] appThemes =
        {
            new AppTheme("BaseLight", Colors.White, Colors.Black),
            new AppTheme("BaseDark", Color.FromRgb(0x25, 0x25, 0x25), Colors.White)
        };

        private static readonly Accent[] accents =
        {
            new Accent("Blue", Color.FromRgb(0x11, 0x9E, 0xDA))
        };

        /// <summary>
        /// Returns null for a name that is not known.
        /// </summary>
        public static Accent GetAccent(string accentName)
        {
            return accents.FirstOrDefault(accent => accent.Name == accentName);
        }

        /// <summary>
        /// Returns null for a name that is not known.
        /// </summary>
        public static AppTheme GetAppTheme(string appThemeName)
        {
            return appThemes.FirstOrDefault(appTheme => appTheme.Name == appThemeName);
        }

        /// <summary>
        /// The theme and accent whose resources are merged into the application's, or null for
        /// either when none is.
        /// </summary>
        public static Tuple<AppTheme, Accent> DetectAppStyle(Application application)
        {
            var merged = application.Resources.MergedDictionaries;
            return Tuple.Create(
                appThemes.FirstOrDefault(appTheme => merged.Contains(appTheme.Resources)),
                accents.FirstOrDefault(accent => merged.Contains(accent.Resources)));
        }

        /// <summary>
        /// Replaces the theme and accent in force, so that every open window follows at once.
        /// </summary>
        public static void ChangeAppStyle(Application application, Accent newAccent, AppTheme newTheme)
        {
            Tuple<AppTheme, Accent> oldStyle = DetectAppStyle(application);
            var merged = application.Resources.MergedDictionaries;
            if (oldStyle.Item1 != null)
            {
                merged.Remove(oldStyle.Item1.Resources);
            }
            if (oldStyle.Item2 != null)
            {
                merged.Remove(oldStyle.Item2.Resources);
            }
            merged.Add(newAccent.Resources);
            merged.Add(newTheme.Resources);
        }
    }
}
