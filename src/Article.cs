namespace JaltaVan
{
    /// <summary>
    /// Un article d'une page dans l'éditeur des catégories.
    /// </summary>
    public class Article
    {
        // Rang dans la page, à partir de 1 (a, b, c…)
        public int Numero { get; set; }
        public string Nom { get; set; }
        public string Titre { get; set; }
        public string Description { get; set; }
        // Chemin absolu de l'image
        public string Image { get; set; }
        // Chemins relatifs au dossier des catégories, "" sans son ni vidéo
        public string Audio { get; set; }
        public string Video { get; set; }
        // 1 Reservation, 2 Contact, 3 Sondage, 4 Achat, 0 sans formulaire
        public int Formulaire { get; set; }
    }
}
