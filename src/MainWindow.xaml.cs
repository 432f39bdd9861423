/*
 * Runs a voice-assistant window. At startup it restores the theme, the idle-animation state and a
 * phrase list from small text files under lib, and the settings controls write those files back
 * whenever they change. Clicking the ellipse or the listen button builds a recognition grammar
 * from the lines of lib/speech1.txt and starts continuous recognition. Each recognized phrase
 * reaches _recognizer_SpeechRecognized, which answers aloud and on label1; the weather replies
 * first call GetWeather to fill the weather fields. Globals.speechAct1 is the shared flag, "1"
 * while listening, that blocks a second start and decides whether a recognized phrase gets a
 * reply.
 */
namespace Ralranex
{
	using Properties;
	using MahApps.Metro;
	using MahApps.Metro.Controls;
    using Microsoft.Expression.Shapes;
    using System;
	using System.Diagnostics;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Speech.Recognition;
	using System.Speech.Synthesis;
	using System.IO;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Xml;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// GetWeather fills Temperature through TFLow in one pass, and the weather and forecast
        /// replies read them right after, so they hold the values from the latest fetch.
        /// </summary>
        private string Temperature;
        private string Condition;
        private string Humidity;
        private string WindSpeed;
        private string Town;
        private string TFCond;
        private string TFHigh;
        private string TFLow;
        private string BrowseDirectory;
        /// <summary>
        /// Set by a spoken command just before ComputerTermination reads it; values other than
        /// shutdown, logoff and restart, such as Abort or music, make that method start nothing.
        /// </summary>
        private string QEvent;
        /// <summary>
        /// Process name without extension that StopWindow matches; the Close command sets it to
        /// chrome.
        /// </summary>
        private string ProcWindow;
        private int ToMove;
        private int MValX;

        int i;
        double timer = 10;
        int count = 1;
        Random rnd = new Random();

        DateTime now = DateTime.Now;

        /// <summary>
        /// One recognizer is shared by both start paths and the stop button, so the
        /// detach-then-attach of the handler keeps a single subscription on it.
        /// </summary>
        SpeechRecognitionEngine _recognizer = new SpeechRecognitionEngine();

        /// <summary>
        /// Speak is synchronous, so each reply blocks the UI thread until it has been spoken, and
        /// label1 changes only afterwards.
        /// </summary>
        SpeechSynthesizer RALRANEX_AI = new SpeechSynthesizer();

        /// <summary>
        /// Bit values that can be OR-ed for SHEmptyRecycleBin; the call in the recognition handler
        /// passes 0, so none of them is set.
        /// </summary>
        [Flags]
        private enum RecycleFlags : uint
        {
            SHERB_NOCONFIRMATION = 0x00000001,
            SHERB_NOPROGRESSUI = 0x00000002,
            SHERB_NOSOUND = 0x00000004
        };

        /// <summary>
        /// With a null root path the shell empties the recycle bin on every drive.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, RecycleFlags dwFlags);

        public MainWindow()
        {
            this.InitializeComponent();

            textBox.Text = Globals.userName;

            // Each setting is the first line of its file; First throws on an empty file, while the
            // name field uses FirstOrDefault and gets null instead.
            string light = File.ReadLines("lib/light.txt").Skip(0).Take(1).First();
            string home_ani = File.ReadLines("lib/home_ani.txt").Skip(0).Take(1).First();

            // A value other than "0" or "1" leaves the current theme untouched.
            if(light == "0")
            {
                ThemeManager.DetectAppStyle(Application.Current);
                ThemeManager.ChangeAppStyle(Application.Current, ThemeManager.GetAccent("Blue"), ThemeManager.GetAppTheme("BaseDark"));
            }

            if(light == "1")
            {
                ThemeManager.DetectAppStyle(Application.Current);
                ThemeManager.ChangeAppStyle(Application.Current, ThemeManager.GetAccent("Blue"), ThemeManager.GetAppTheme("BaseLight"));

                toggleSwitch1_Copy.IsChecked = true;
            }

            // As with the theme, any value other than "1" or "0" leaves both storyboards and the
            // toggle as they are.
            if(home_ani == "1")
            {
                toggleSwitch1_Copy1.IsChecked = true;

                ((Storyboard)this.Resources["circle1idle"]).Begin(this);
                ((Storyboard)this.Resources["circle2idle"]).Begin(this);
            }

            if (home_ani == "0")
            {
                toggleSwitch1_Copy1.IsChecked = false;

                ((Storyboard)this.Resources["circle1idle"]).Stop(this);
                ((Storyboard)this.Resources["circle2idle"]).Stop(this);
            }

            // Fills the list from the same file the grammar is built from, so the list shows
            // exactly the phrases that can be recognized.
            using (System.IO.StreamReader readtext = new System.IO.StreamReader("lib/speech1.txt"))
            {
                string readText;
                while ((readText = readtext.ReadLine()) != null)
                {
                    listBox.Items.Add(readText);
                }
            }
        }

        /// <summary>
        /// Its fields are initialised on first use of Globals, which happens at textBox.Text in the
        /// constructor, so name.txt and home_ani.txt are read once there and then kept in step by
        /// the handlers.
        /// </summary>
        public static class Globals
        {
            /// <summary>
            /// Set to "1" while the settings panel may be opened; button_Click_1 clears it when
            /// sEnter plays and button1_Copy_Click sets it again with sLeave, so repeated clicks
            /// don't replay the entry animation.
            /// </summary>
            public static int settingsEnter1 = 1;
            public static string userName = File.ReadLines("lib/name.txt").Skip(0).Take(1).FirstOrDefault();
            public static string homeAni = File.ReadLines("lib/home_ani.txt").Skip(0).Take(1).First();
            /// <summary>
            /// Kept as a string: "1" while recognition is running, "0" otherwise.
            /// </summary>
            public static string speechAct1 = "0";

        }

        private void button_Click_1(object sender, RoutedEventArgs e)
        {
             if (Globals.settingsEnter1 == 1)
             {
                 ((Storyboard)this.Resources["sEnter"]).Begin(this);
                 Globals.settingsEnter1 = 0;
             }
        }

        private void toggleSwitch1_Copy_Checked(object sender, RoutedEventArgs e)
        {
            ThemeManager.DetectAppStyle(Application.Current);
            ThemeManager.ChangeAppStyle(Application.Current, ThemeManager.GetAccent("Blue"), ThemeManager.GetAppTheme("BaseLight"));
             // Persisting "1" makes the constructor choose BaseLight at the next start.
             System.IO.File.WriteAllText("lib/light.txt", "1");
        }

        private void toggleSwitch1_Copy_Unchecked(object sender, RoutedEventArgs e)
        {
            ThemeManager.DetectAppStyle(Application.Current);
            ThemeManager.ChangeAppStyle(Application.Current, ThemeManager.GetAccent("Blue"), ThemeManager.GetAppTheme("BaseDark"));
             System.IO.File.WriteAllText("lib/light.txt", "0");
        }

        private void toggleSwitch1_Copy1_Checked(object sender, RoutedEventArgs e)
        {
                 ((Storyboard)this.Resources["circle1idle"]).Begin(this);
                 ((Storyboard)this.Resources["circle2idle"]).Begin(this);
                 System.IO.File.WriteAllText("lib/home_ani.txt", "1");
                // Re-reading the file instead of assigning "1" keeps Globals.homeAni equal to what
                // the next start will see.
                Globals.homeAni = File.ReadLines("lib/home_ani.txt").Skip(0).Take(1).First();
        }

        /// <summary>
        /// Unchecking pauses the storyboards, whereas a "0" in the file makes the constructor stop
        /// them.
        /// </summary>
        private void toggleSwitch1_Copy1_Unchecked(object sender, RoutedEventArgs e)
        {
             ((Storyboard)this.Resources["circle1idle"]).Pause(this);
             ((Storyboard)this.Resources["circle2idle"]).Pause(this);
             System.IO.File.WriteAllText("lib/home_ani.txt", "0");
                Globals.homeAni = File.ReadLines("lib/home_ani.txt").Skip(0).Take(1).First();
        }

        private void button1_Copy_Click(object sender, RoutedEventArgs e)
        {
            Globals.settingsEnter1 = 1;
            ((Storyboard)this.Resources["sLeave"]).Begin(this);
        }

        /// <summary>
        /// Every keystroke rewrites name.txt; clearing the box leaves an empty file, FirstOrDefault
        /// then gives null, and replies read "Hello ." because a null string concatenates as empty.
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            System.IO.File.WriteAllText("lib/name.txt", textBox.Text);
            Globals.userName = File.ReadLines("lib/name.txt").Skip(0).Take(1).FirstOrDefault();
        }

        /// <summary>
        /// CloseMainWindow sends a close request to each matching process's main window instead of
        /// killing it, so the application may still prompt or ignore it.
        /// </summary>
        private void StopWindow()
        {
            foreach (Process clsProcess in Process.GetProcessesByName(ProcWindow))
            {
                clsProcess.CloseMainWindow();
            }
        }

        /// <summary>
        /// The shutdown switches are -s to power off, -l to log off and -r to restart.
        /// </summary>
        private void ComputerTermination()
        {
            switch (QEvent)
            {
                case "shutdown":
                    Process.Start("shutdown", "-s");
                    break;
                case "logoff":
                    Process.Start("shutdown", "-l");
                    break;
                case "restart":
                    Process.Start("shutdown", "-r");
                    break;
            }
        }

        /// <summary>
        /// Loads the feed synchronously on the UI thread; if the download fails or an expected
        /// element or attribute is absent, an exception surfaces from the recognition handler.
        /// </summary>
        private void GetWeather()
        {
            string URL = Settings.Default.WeatherFeedUrl;

            XmlDocument wData = new XmlDocument();
            wData.Load(URL);

            XmlNamespaceManager manager = new XmlNamespaceManager(wData.NameTable);
            // The yweather prefix must be registered before the prefixed XPath queries below, or
            // they throw on the unknown prefix.
            manager.AddNamespace("yweather", "http://xml.weather.yahoo.com/ns/rss/1.0");

            XmlNode channel = wData.SelectSingleNode("rss").SelectSingleNode("channel");
            XmlNodeList nodes = wData.SelectNodes("/rss/channel/item/yweather:forecast", manager);

            // SelectSingleNode picks the first item and its first condition element, so
            // temperature and text come from the same node.
            Temperature = channel.SelectSingleNode("item").SelectSingleNode("yweather:condition", manager).Attributes["temp"].Value;
            Condition = channel.SelectSingleNode("item").SelectSingleNode("yweather:condition", manager).Attributes["text"].Value;

            // Gets the humidity of the place inside the file
            Humidity = channel.SelectSingleNode("yweather:atmosphere", manager).Attributes["humidity"].Value;

            // Gets the wind speed inside the file
            WindSpeed = channel.SelectSingleNode("yweather:wind", manager).Attributes["speed"].Value;

            // Gets the city inside the file
            Town = channel.SelectSingleNode("yweather:location", manager).Attributes["city"].Value;

            //Gets the forecast text inside the file
            TFCond = channel.SelectSingleNode("item", manager).SelectSingleNode("yweather:forecast", manager).Attributes["text"].Value;

            //Gets the forecast high temperature inside the file
            TFHigh = channel.SelectSingleNode("item", manager).SelectSingleNode("yweather:forecast", manager).Attributes["high"].Value;

            //Gets the forecast low temperature inside the file
            TFLow = channel.SelectSingleNode("item", manager).SelectSingleNode("yweather:forecast", manager).Attributes["low"].Value;
        }

        /// <summary>
        /// Clicking again while speechAct1 is "1" does nothing, so a second RecognizeAsync is never
        /// started from here.
        /// </summary>
        private void ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Globals.speechAct1 == "1")
            {
                return;
            }

            label4.Visibility = Visibility.Visible;
            label1.Visibility = Visibility.Visible;
            button2_Copy.Visibility = Visibility.Hidden;
            label4.Content = "";
            label1.Content = "LISTENING...";

            Globals.speechAct1 = "1";

            // Each line of the file becomes one whole-utterance alternative, so a phrase is
            // recognized only as one complete line.
            Choices textes = new Choices(File.ReadAllLines("lib/speech1.txt"));
            GrammarBuilder gBuilder = new GrammarBuilder();
            gBuilder.Append(textes);
            Grammar grammar = new Grammar(gBuilder);

            _recognizer.RequestRecognizerUpdate();
            _recognizer.LoadGrammar(grammar);
            // Removing before adding leaves exactly one subscription, however many times listening
            // is started.
            _recognizer.SpeechRecognized -= _recognizer_SpeechRecognized;
            _recognizer.SpeechRecognized += _recognizer_SpeechRecognized;
            _recognizer.SetInputToDefaultAudioDevice();
            // Multiple keeps recognizing phrase after phrase until RecognizeAsyncStop is called.
            _recognizer.RecognizeAsync(RecognizeMode.Multiple);
        }

        private void _recognizer_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
        {
            string text = e.Result.Text;
            // The quoted phrase is shown even when speechAct1 is "0" and no reply follows.
            label4.Content = "\"" + text + "\"";

            if (Globals.speechAct1 == "1")
            {
            int grt = rnd.Next(1, 10);

            // Matching is exact and case-sensitive, so "What day is it" in the file must match
            // this casing; phrases with no case only appear in label4.
            switch (text)
            {
                case "hello":
                    RALRANEX_AI.Speak("Hello " + Globals.userName + ".");
                    label1.Content = "Hello " + Globals.userName + ".";
                    // Only hello ends the session here; every other command leaves recognition
                    // running for the next phrase.
                    Globals.speechAct1 = "0";

                    _recognizer.RecognizeAsyncStop();
                    break;
                case "weather":
                    GetWeather();
                    RALRANEX_AI.Speak("The weather in " + Town + " is " + Condition + " at " + Temperature + " degrees. There is a wind speed of " + WindSpeed + " miles per hour and humidity of " + Humidity + ".");
                    label1.Content = "The weather in " + Town + " is " + Condition + " at " + Temperature + " degrees. There is a wind speed of " + WindSpeed + " miles per hour and humidity of " + Humidity + ".";
                    break;
                case "forecast":
                    GetWeather();
                    RALRANEX_AI.Speak("It will be " + TFCond + " tomorrow with the high of " + TFHigh + " and a low of " + TFLow + ".");
                    label1.Content = "It will be " + TFCond + " tomorrow with the high of " + TFHigh + " and a low of " + TFLow + ".";
                    break;
                case "time":
                    DateTime newTime = DateTime.Now;
                    // Index 0 is the culture's first short-time pattern, for example 14:05 or 2:05
                    // PM.
                    string newTimeString = newTime.GetDateTimeFormats('t')[0];
                    RALRANEX_AI.Speak("It is " + newTimeString + ".");
                    label1.Content = "It is " + newTimeString + ".";
                    break;
                case "What day is it":
                    RALRANEX_AI.Speak("It is " + DateTime.Today.ToString("dddd") + ".");
                    label1.Content = "It is " + DateTime.Today.ToString("dddd") + ".";
                    break;
                case "date":
                    // Gives a two-digit day, a two-digit month and a four-digit year joined by
                    // hyphens, whatever the culture.
                    RALRANEX_AI.Speak("It is " + DateTime.Today.ToString("dd-MM-yyyy") + ".");
                    label1.Content = "It is " + DateTime.Today.ToString("dd-MM-yyyy") + ".";
                    break;
                case "Chrome":
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    break;
                case "Facebook":
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    break;
                case "Close":
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    ProcWindow = "chrome";
                    StopWindow();
                    break;
                case "thank":
                case "thanks":
                    // Only the spoken reply changes; label1 keeps its previous text.
                    RALRANEX_AI.Speak("You're welcome " + Globals.userName + ".");
                    break;
                case "Empty Recycle Bin":
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    SHEmptyRecycleBin(IntPtr.Zero, null, 0);
                    break;
                case "log off":
                    QEvent = "logoff";
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    ComputerTermination();
                    break;
                case "shut down":
                case "shut off":
                case "shutdown":
                case "shutoff":
                    QEvent = "shutdown";
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    ComputerTermination();
                    break;
                case "restart":
                    QEvent = "restart";
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    ComputerTermination();
                    break;
                case "cancel":
                case "abort":
                    // Only records Abort in QEvent; no process is started for it.
                    QEvent = "Abort";
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    break;
                case "minimize":
                case "move":
                case "out of the way":
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    break;
                case "open":
                case "return":
                case "come back":
                case "go back":
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    break;
                case "music":
                    QEvent = "music";
                    RALRANEX_AI.Speak("Ok " + Globals.userName + ".");
                    label1.Content = "Ok " + Globals.userName + ".";
                    // The trailing backslash lets a file name be appended directly to
                    // BrowseDirectory.
                    BrowseDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) + "\\";
                    break;
                 }
            }

            // Shown again after every recognized phrase, restoring the manual start button that
            // the start paths hid.
            button2_Copy.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Clearing the flag makes later phrases still in flight get no reply, and
        /// RecognizeAsyncStop ends the continuous session.
        /// </summary>
        private void button2_Click_1(object sender, RoutedEventArgs e)
        {
            ((Storyboard)this.Resources["stopListen"]).Begin(this);
            Globals.speechAct1 = "0";
            _recognizer.RecognizeAsyncStop();
        }

        /// <summary>
        /// Same start sequence as the ellipse handler, guarded by the opposite test, so it starts
        /// only while idle.
        /// </summary>
        private void button2_Copy_Click(object sender, RoutedEventArgs e)
        {
            if (Globals.speechAct1 == "0")
            {
                label4.Visibility = Visibility.Visible;
                label1.Visibility = Visibility.Visible;
                button2_Copy.Visibility = Visibility.Hidden;
                label4.Content = "";
                label1.Content = "LISTENING...";

                Globals.speechAct1 = "1";

                Choices textes = new Choices(File.ReadAllLines("lib/speech1.txt"));
                GrammarBuilder gBuilder = new GrammarBuilder();
                gBuilder.Append(textes);
                Grammar grammar = new Grammar(gBuilder);

                _recognizer.RequestRecognizerUpdate();
                _recognizer.LoadGrammar(grammar);
                _recognizer.SpeechRecognized -= _recognizer_SpeechRecognized;
                _recognizer.SpeechRecognized += _recognizer_SpeechRecognized;
                _recognizer.SetInputToDefaultAudioDevice();
                _recognizer.RecognizeAsync(RecognizeMode.Multiple);
            }
        }

        /// <summary>
        /// Clears and reloads the list before playing enterEdit, so changes made to speech1.txt
        /// since startup are shown and entries are not duplicated.
        /// </summary>
        private void button1_Copy1_Click(object sender, RoutedEventArgs e)
        {
            listBox.Items.Clear();
            using (System.IO.StreamReader readtext = new System.IO.StreamReader("lib/speech1.txt"))
            {
                string readText;
                while ((readText = readtext.ReadLine()) != null)
                {
                    listBox.Items.Add(readText);
                }
            }

            ((Storyboard)this.Resources["enterEdit"]).Begin(this);
        }
    }
}
