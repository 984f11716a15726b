using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaltaVan
{
    public partial class PageConfGraphique : Page
    {
        private void LabelCopyRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.author-site.example/");
            }
            catch (System.Exception ex)
            {
                // The caption number differs per handler (45 here, 46 below), so the box tells
                // which handler failed.
                MessageBox.Show(ex.Message, "PageConfGraphique : 45", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CheckboxValiderConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs on every click, checking or unchecking, so once shown the save button stays
                // visible and the label stays hidden.
                bouttonEnregistrer.Visibility = Visibility.Visible;// changement de visibilité
                labelCopyRight.Visibility = Visibility.Hidden;// changement de visibilité
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 46", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
