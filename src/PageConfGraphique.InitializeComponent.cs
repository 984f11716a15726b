using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace JaltaVan
{
    public partial class PageConfGraphique : Page
    {
        /// <summary>
        /// Charge PageConfGraphique.xaml (sans x:Class), affecte chaque champ internal de
        /// ConfigurationGraphique.xaml.cs à l'élément de même nom, puis attache les événements.
        /// </summary>
        private void InitializeComponent()
        {
            FrameworkElement racine = (FrameworkElement)Application.LoadComponent(new Uri("/JaltaVan;component/PageConfGraphique.xaml", UriKind.Relative));
            Content = racine;

            // Les éléments nommés sont dans la portée de noms de la racine, pas de la page.
            foreach (FieldInfo champ in typeof(PageConfGraphique).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (champ.IsAssembly) champ.SetValue(this, racine.FindName(champ.Name));
            }

            OmbreAccueilImages.ValueChanged += OmbreAccueilImages_ValueChanged;
            OmbreAccueilTitre.ValueChanged += OmbreAccueilTitre_ValueChanged;
            OmbreAccueilCadreTitre.ValueChanged += OmbreAccueilCadreTitre_ValueChanged;
            OmbreMenuTitre.ValueChanged += OmbreMenuTitre_ValueChanged;
            OmbreMenuDescription.ValueChanged += OmbreMenuDescription_ValueChanged;
            OmbreCadre.ValueChanged += OmbreCadre_ValueChanged;
            OmbreTitre.ValueChanged += OmbreTitre_ValueChanged;
            OmbreDescription.ValueChanged += OmbreDescription_ValueChanged;
            OmbreBordure.ValueChanged += OmbreBordure_ValueChanged;
            OmbreImage.ValueChanged += OmbreImage_ValueChanged;

            AttacherEvenements();
        }
    }
}
