/*
 * Shows a help bubble inside a frame. The constructor reads the language and configuration from
 * application properties, fills the labels from Messages and inserts the category folder path into
 * the body text. The close button hides the frame and then closes the window that holds it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace JaltaVan
{
    public partial class PageInfoBulle : Page
    {
        /// <summary>
        /// Static, so the constructor's reassignment to the configured category path replaces this
        /// default for every instance.
        /// </summary>
        public static string JaltaVan = Path.Combine("C:\\", "JaltaVan");
        Frame frame;
        public Config config;

        public PageInfoBulle()
        {
            this.InitializeComponent();
        }
        public PageInfoBulle(Frame frame, string objet)
        {
            this.InitializeComponent();
            try
            {
                string langue = Application.Current.Properties["Langue"].ToString();
                // The check box follows the stored language, while the flow direction below
                // follows the thread's UI culture; the two come from different sources.
                ArabicCheckBox.IsChecked = (langue == "ar");
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }
                config = (Config)Application.Current.Properties["config"];
                JaltaVan = config.Configuration.CheminCategories;
                this.frame = frame;
                LabelFermerBulle.Content = Messages.FERMER;
                tbTitreInfoBulle.Text = Messages.TITRE_INFO_BULLE;
                // The body message is a format string whose first placeholder receives the
                // category folder path.
                tbCorpInfoBulle.Text = string.Format(Messages.CORP_INFO_BULLE, JaltaVan);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageInfoBulle : 01", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        ~PageInfoBulle()
        {
        }
        private void BtnFermerBulle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The cast assumes the frame sits directly inside a Window; any other parent
                // throws, and the error is shown with code 02.
                frame.Visibility = Visibility.Hidden;
                ((Window)frame.Parent).Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageInfoBulle : 02", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
