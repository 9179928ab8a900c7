/*
 * Loads the heat penetration numbers and the geometry image height from the user settings as ints
 * in the constructor, then binds the window to itself. OK writes them back and saves.
 * ShowOptionsWindow runs the callback only after that save.
 */
using System;
using System.Windows;
using Telvibex.Common.App.Settings;
using Telvibex.Common.Wpf.Helper;

namespace PolCycleTime.Modules.SharedUi.Views
{
    /// <summary>
    /// The user settings the modules read: the heat penetration numbers of the tool materials and
    /// the height of the geometry images. The demo version shows the heat penetration numbers
    /// without letting them be changed.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Keys into the user settings; the other modules read the same values.
        /// </summary>
        private const string KeyUeblicheKonturstaehle = "Wärmeeindringzahl.ÜblicheKonturstähle";
        private const string KeyChromstaehle = "Wärmeeindringzahl.Chromstähle";
        private const string KeyNeWerkstoffe = "Wärmeeindringzahl.NEWerkstoffe";
        private const string KeyAluSpezialLegierungen = "Wärmeeindringzahl.AluSpezialLegierungen";
        private const string KeyHartnickel = "Wärmeeindringzahl.Hartnickel";
        private const string KeyGeometryHeight = "GeometryHeight";

        public SettingsWindow(bool isDemo)
        {
            InitializeComponent();
            // When false, ButtonOk_OnClick does not store the heat penetration numbers.
            IsNotDemo = !isDemo;
            UeblicheKonturstaehle = UserSettingsProvider.GetValue<int>(KeyUeblicheKonturstaehle);
            Chromstaehle = UserSettingsProvider.GetValue<int>(KeyChromstaehle);
            NeWerkstoffe = UserSettingsProvider.GetValue<int>(KeyNeWerkstoffe);
            AluSpezialLegierungen = UserSettingsProvider.GetValue<int>(KeyAluSpezialLegierungen);
            Hartnickel = UserSettingsProvider.GetValue<int>(KeyHartnickel);
            GeometryHeight = UserSettingsProvider.GetValue<int>(KeyGeometryHeight);
            // The properties raise no change notification, so they are filled before DataContext
            // is set and the bindings read the loaded values.
            DataContext = this;
        }

        public bool IsNotDemo { get; }
        public int UeblicheKonturstaehle { get; set; }
        public int Chromstaehle { get; set; }
        public int NeWerkstoffe { get; set; }
        public int AluSpezialLegierungen { get; set; }
        public int Hartnickel { get; set; }
        public int GeometryHeight { get; set; }

        /// <summary>
        /// Shows the settings modally; onAccept runs after changed settings were stored.
        /// </summary>
        public static void ShowOptionsWindow(bool isDemo, Action onAccept)
        {
            var window = new SettingsWindow(isDemo) { Owner = WindowsHelper.GetAppMainWindow() };
            // DialogResult is true only when OK stored the settings, so closing the window any
            // other way skips onAccept.
            if (window.ShowDialog() == true)
            {
                onAccept?.Invoke();
            }
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // In the demo version, edits to the heat penetration numbers are dropped; the geometry
            // height is stored either way.
            if (IsNotDemo)
            {
                UserSettingsProvider.SetValue(KeyUeblicheKonturstaehle, UeblicheKonturstaehle);
                UserSettingsProvider.SetValue(KeyChromstaehle, Chromstaehle);
                UserSettingsProvider.SetValue(KeyNeWerkstoffe, NeWerkstoffe);
                UserSettingsProvider.SetValue(KeyAluSpezialLegierungen, AluSpezialLegierungen);
                UserSettingsProvider.SetValue(KeyHartnickel, Hartnickel);
            }
            UserSettingsProvider.SetValue(KeyGeometryHeight, GeometryHeight);
            // Save runs after all the SetValue calls, so one save covers them.
            UserSettingsProvider.Save();
            DialogResult = true;
        }
    }
}
