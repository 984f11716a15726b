/*
 * Holds the state of a WPF page as fields only: a configuration object, background and
 * close-button image paths, selection indices, file name arrays, a message box, a modified flag,
 * host window and tab control references, and matching sets of thirteen image brushes and thirteen
 * colour brushes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageConfGraphique.xaml
    /// </summary>
    public partial class PageConfGraphique : Page
    {
        /// <summary>
        /// The field initializer creates this Config with the page, so it is non-null from
        /// construction onward unless other code replaces it.
        /// </summary>
        public Config config = new Config();

        /// <summary>
        /// These two brushes stay null until an image or pattern is applied, as imageBrush0 to
        /// imageBrush12 and colorBrush0 to colorBrush12 stay null until they are assigned.
        /// </summary>
        ImageBrush brush_menu;
        ImageBrush brush_accueil;

        string menu_image_arriere_plan;
        string accueil_image_arriere_plan;
        string article_image_bouton_fermer;

        /// <summary>
        /// All three indices start at zero.
        /// </summary>
        int index_menu = 0;
        int index_fermer = 0;
        int index_accueil = 0;

        /// <summary>
        /// Both arrays stay null until assigned.
        /// </summary>
        string[] files;
        string[] filesFermer;

        MsgBox msgBox;
        /// <summary>
        /// Starts false, so a new page counts as unmodified.
        /// </summary>
        bool configurationModifiee = false;

        Window _win;
        TabControl _tab;

        ImageBrush imageBrush0;
        ImageBrush imageBrush1;
        ImageBrush imageBrush2;
        ImageBrush imageBrush3;
        ImageBrush imageBrush4;
        ImageBrush imageBrush5;
        ImageBrush imageBrush6;
        ImageBrush imageBrush7;
        ImageBrush imageBrush8;
        ImageBrush imageBrush9;
        ImageBrush imageBrush10;
        ImageBrush imageBrush11;
        ImageBrush imageBrush12;

        /// <summary>
        /// These thirteen colour brushes, numbered 0 to 12, match the thirteen image brush fields
        /// above by number.
        /// </summary>
        SolidColorBrush colorBrush0;
        SolidColorBrush colorBrush1;
        SolidColorBrush colorBrush2;
        SolidColorBrush colorBrush3;
        SolidColorBrush colorBrush4;
        SolidColorBrush colorBrush5;
        SolidColorBrush colorBrush6;
        SolidColorBrush colorBrush7;
        SolidColorBrush colorBrush8;
        SolidColorBrush colorBrush9;
        SolidColorBrush colorBrush10;
        SolidColorBrush colorBrush11;
        SolidColorBrush colorBrush12;
    }
}
