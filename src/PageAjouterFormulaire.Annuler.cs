/*
 * Handles the cancel button on this page by closing its popup.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaltaVan
{
    /// <summary>
    /// Interaction logic for PageAjouterFormulaire.xaml
    /// </summary>
    public partial class PageAjouterFormulaire : Page
    {
        private void BoutonAnnuler_Click(object sender, RoutedEventArgs e)
        {
            // This only hides the popup and does not reset anything inside it.
            Popup.IsOpen = false;
        }
    }
}
