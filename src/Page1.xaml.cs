/*
 * Page that shows one given bitmap centred, stretched according to the configured AfficherPage
 * mode. On load it empties the hosting navigator's back history, so this page becomes the only
 * entry and Back cannot return to earlier pages.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour Page1.xaml
    /// </summary>
    public partial class Page1 : Page
    {
        private Config config;

        //******************************************************************
        // Page1 : constructeur
        //******************************************************************
        public Page1()
        {
            // Only builds the controls: config stays null and no image is shown.
            InitializeComponent();
        }
        public Page1(BitmapImage image)
        {
            InitializeComponent();

            try 
            { 
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }

                // Expects the shared Config under "config". If the entry is absent the cast yields
                // null, the next line throws, and the outer catch reports "Page1 : 01".
                config = (Config)Application.Current.Properties["config"];

                img.HorizontalAlignment = HorizontalAlignment.Center;
                img.VerticalAlignment = VerticalAlignment.Center;

                // Any AfficherPage value not listed leaves Stretch at its XAML value.
                switch (config.Configuration.AfficherPage)
                {
                    case AfficherPage.None:
                        img.Stretch = Stretch.None;
                        break;
                    case AfficherPage.Fill:
                        img.Stretch = Stretch.Fill;
                        break;
                    case AfficherPage.Uniform:
                        img.Stretch = Stretch.Uniform;
                        break;
                }

                // A failure assigning the picture is reported under the localized error title
                // rather than the page code, and it does not skip the steps above.
                try
                {
                    img.Source = image;
                }
                catch (Exception ex) { MessageBox.Show(ex.Message, Messages.ERREUR, MessageBoxButton.OK, MessageBoxImage.Error); }

            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Page1 : 01", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        //*******************************************************************
        // Page1 : destructeur
        //*******************************************************************
        ~Page1()
        {
        }

        //******************************************************************
        // Page_Loaded
        //******************************************************************
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Removes back entries one at a time until none remain, so each page loaded this way
            // discards all earlier history.
            while (NavigationService.CanGoBack)
            {
                NavigationService.RemoveBackEntry();
            }
        }
    }
}
