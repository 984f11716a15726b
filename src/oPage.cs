using System.Collections.ObjectModel;

namespace JaltaVan
{
    /// <summary>
    /// Une page (sous-catégorie) dans l'éditeur des catégories.
    /// </summary>
    public class oPage
    {
        public int Numero { get; set; }
        // Chemin absolu de l'image de la page
        public string Image { get; set; }
        public ObservableCollection<Article> Articles { get; set; }
    }
}
