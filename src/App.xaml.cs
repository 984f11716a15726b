using System;
using System.Windows;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        // Les chemins relatifs (icônes, sons) sont ceux du dossier du programme
        protected override void OnStartup(StartupEventArgs e)
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            base.OnStartup(e);
        }
    }
}
