using System;
using System.IO;
using System.Xml.Serialization;

namespace JaltaVan
{
    /// <summary>
    /// Emplacements des icônes dans Configuration.Icones.
    /// </summary>
    public enum Mesicones { reserver, contacter, questionnaire, commande, audio, video, zoom_in, zoom_out, close, play, pause, stop, full }

    /// <summary>
    /// Configuration du programme, lue et écrite en XML (les noms des membres sont les noms des éléments).
    /// </summary>
    public class Config
    {
        /// <summary>
        /// The default is an empty Parametres, so Save() works on a Config that was never loaded
        /// from a file.
        /// </summary>
        public Parametres Configuration { get; set; } = new Parametres();

        /// <summary>
        /// Starts from defaults. Accueil, Menu and Article exist, but Icones, Ombres and
        /// Formulaires stay null.
        /// </summary>
        public Config() { }

        /// <summary>
        /// Charge la configuration depuis le fichier XML.
        /// </summary>
        public Config(string chemin)
        {
            // A missing file or malformed XML throws out of the constructor. There is no fallback
            // to defaults.
            using (StreamReader lecteur = new StreamReader(chemin))
            {
                Configuration = (Parametres)new XmlSerializer(typeof(Parametres)).Deserialize(lecteur);
            }
        }

        /// <summary>
        /// Sauvegarde dans %AppData%\JaltaVan\JaltaVan.xml, la configuration de l'utilisateur.
        /// </summary>
        public void Save()
        {
            // Path.Combine does not create the JaltaVan folder, and StreamWriter throws if that
            // folder is missing.
            Save(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", "JaltaVan.xml"));
        }

        public void Save(string chemin)
        {
            // An existing file is overwritten from the start. StreamWriter's default encoding is
            // UTF-8.
            using (StreamWriter ecrivain = new StreamWriter(chemin))
            {
                new XmlSerializer(typeof(Parametres)).Serialize(ecrivain, Configuration);
            }
        }

        /// <summary>
        /// The root element is &lt;Configuration&gt;, the same name as the Config property, rather
        /// than the class name.
        /// </summary>
        [XmlRoot("Configuration")]
        public class Parametres
        {
            /// <summary>
            /// These are public fields, and XmlSerializer names each element after its field. If a
            /// field is renamed, existing files no longer fill it: the unknown element is ignored
            /// and the field keeps its default.
            /// </summary>
            public string Nom, CheminCategories;
            public int AccueilDelai, ArticlesDelai, PresentationDelai;
            public bool FermerApercuParClique, CacheImages, AfficherClavier, RedemarrerMinuit, ImageApresTitre, TexteCoteACote, JouerUnSon, AutoriserZoomArticle;
            /// <summary>
            /// An enum text that is not a member of its type makes Deserialize throw.
            /// </summary>
            public Montrer Montrer;
            public AfficherPage AfficherPage;
            public VoirMenu TitreSiDisponible;
            public Lecteur Lecteur;
            public int EspaceDevant1, EspaceDevant2, MaxNomCategorie, MaxTitreArticle, MaxDescriptionArticle;
            /// <summary>
            /// Initialised so that a file without &lt;Accueil&gt; still gives a non-null object. An
            /// element in the file replaces it.
            /// </summary>
            public ParametresAccueil Accueil = new ParametresAccueil();
            public ParametresMenu Menu = new ParametresMenu();
            public ParametresArticle Article = new ParametresArticle();
            /// <summary>
            /// Arrays stay null when the file has no matching element. ControlDropShadow then fails
            /// on Ombres.Length and shows its error box.
            /// </summary>
            public Icone[] Icones;
            public Ombre[] Ombres;
            // null quand le fichier n'a pas de <Formulaires> : MainWindow charge alors les exemples
            public Formulaire[] Formulaires;
        }

        public class ParametresAccueil
        {
            public int titre_taille;
            public string titre_couleur, titre_fond1, titre_fond2, titre_fonte;
            public int titre_largeur, titre_ombre, image_largeur, nombre_colonnes;
            public string cadre_image_couleur;
            public int cadre_image_epaisseur, cadre_images_ombre;
            public string cadre_titre_couleur;
            public int cadre_titre_epaisseur, cadre_titre_ombre;
            public string cadre_plan_couleur;
            public int cadre_plan_epaisseur;
            public string arriere_plan_couleur, arriere_plan_image;
            public int arriere_plan_motif;
            public bool arriere_plan_centrer, arriere_plan_etirer, arriere_plan_remplire, arriere_plan_repeter;
        }

        public class ParametresMenu
        {
            public int titre_taille;
            public string titre_couleur, titre_fond, titre_fonte;
            public int titre_ombre, description_taille;
            public string description_couleur, description_fond1, description_fond2, description_bordure;
            public int description_taille_bordure;
            public string description_fonte;
            public int description_ombre;
            public string arriere_plan_couleur, arriere_plan_image;
            public int arriere_plan_motif;
            public bool arriere_plan_centrer, arriere_plan_etirer, arriere_plan_remplire, arriere_plan_repeter;
            public string cadre_couleur;
            public int cadre_epaisseur, largeur;
        }

        public class ParametresArticle
        {
            public string lecteur_couleur, lecteur_temps_couleur, cadre_couleur, cadre_fond;
            public int cadre_largeur, titre_taille;
            public string titre_couleur, titre_fond, titre_fonte;
            public int description_taille;
            public string description_couleur, description_fond1, description_fond2, couleur_bordure, description_fonte;
            public int description_largeur, image_largeur, cadre_ombre, titre_ombre, description_ombre, ombre_bordure, image_ombre;
            public string bouton_fermer_image;
            public int bouton_fermer_motif, largeur_bordure;
        }

        public class Icone
        {
            /// <summary>
            /// Icones[(int)Mesicones.x] picks an icon, so the entries must keep the enum order,
            /// from reserver at 0 to full at 12.
            /// </summary>
            public string Chemin, Couleur;
        }

        /// <summary>
        /// Ombre prédéfinie : l'ombre n lit Ombres[n - 1], 0 = aucune.
        /// </summary>
        public class Ombre
        {
            /// <summary>
            /// Couleur must be text that ColorConverter accepts, or ControlDropShadow throws.
            /// ControlDropShadow passes 180 - Direction to DropShadowEffect, so a Direction of 0
            /// here casts the shadow to the left. Opacite is used as Opacity, from 0 to 1.
            /// </summary>
            public string Couleur;
            public double Direction, Distance, Opacite, Flou;
        }

        public class Formulaire
        {
            /// <summary>
            /// Formulaires is indexed by the form number minus one; BouttonEnregistrer_Click reads
            /// Formulaires[id_formulaire - 1].
            /// </summary>
            public Type_Formulaire TypeFormulaire;
            public string couleur_texte, couleur_fond;
            public int taille_texte;
            public string fonte, image_fond;
            public int motif;
            public bool centrer, etirer, remplire, repeter;
            public string Merci, Conditions, Confidentialite, ConditionsTitre, ConfidentialiteTitre, Societe, SiteWeb;
            /// <summary>
            /// The array order is the order of the fields on the form. It is replaced as a whole on
            /// every save.
            /// </summary>
            public Controle[] Controles;
        }

        public class Controle
        {
            public Type_Controle TypeControle;
            public string Nom, Texte;
            public int Taille, Hauteur, Longueur;
            public bool Obligatoire;
            public string Liste, Unite;
            public int Minimum, Maximum;
            public bool Confirmation;
            public string CartePrix, CarteBouton, CarteMentionsLegales;
            /// <summary>
            /// Each number is the part of a payment radio button's Name after its first 16
            /// characters.
            /// </summary>
            public int[] CarteMoyensPaiement;
        }
    }
}
