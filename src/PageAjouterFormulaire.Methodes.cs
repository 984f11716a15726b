/*
 * Builds the on-screen editor for one of four form kinds and, when the page opens, asks whether
 * the selected article should use that form. The constructor maps the form name to `id_formulaire`
 * (1 to 4), which picks the slot `Formulaires[id_formulaire - 1]` in the shared configuration.
 * From that slot it restores colours, text size, background options and legal texts, then
 * translates menus and labels and counts how many article pages already use the form.
 * `Page_Loaded` rebuilds the background brush and font, wires the colour and texture handlers, and
 * starts a timer that keeps the form centred horizontally. Fields are added through a context menu
 * and laid out on a two-column grid tracked by `_col` and `_row`, and `BouttonSupprimer_Click`
 * walks that cursor back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Win32;

// La finalité de ce contrôle est la création d'un formulaire
// Un formulaire peut contenir différents champ
// - Un titre permet de tout centrer
// - Une information permet d'afficher des messages à l'utilisateur
// - Une zone de texte pour écrire une chaîne quelconque (phrase)
// - Un nombre pour les nombres à virgule
// - Une zone texte pour un texte sur plusieurs lignes (sans saut de ligne lors de l'impression)
// - Input email pour un email
// - Input téléphone pour un numéro de téléphone
// - Une carte de crédit pour sélectionner le moyen de paiement
// - Un nombre pour les nombres entiers
// - Une zone de date
// - Une liste pour un choix multiple
// - Des cases à cocher pour faire un choix
// - Des boutons pour faire un géstion unique
// - Un séparateur pour séparer n'importe quoi
// - Un bouton pour envoyer le formulaire ou l'imprimer

// Chaque champ est ajouté dans listbox avalon sous forme de stackpanel (container)

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageAjouterFormulaire.xaml
    /// </summary>
    public partial class PageAjouterFormulaire : Page
    {
        // Constructeur
        public PageAjouterFormulaire(string formulaire, Frame frame, string categorie, int numeroPage, ref ListBox listbox, TabControl tab)
        {
            // The XAML controls must exist before anything below assigns to them, so this call has
            // to come first.
            InitializeComponent();

            // Every step of construction shares this one try block, so the first exception skips
            // all the steps after it, and the user sees message box "01".
            try
            {
                // If the "Langue" property was never stored, ToString is called on null and
                // throws. Construction then stops in the catch block.
                string langue = Application.Current.Properties["Langue"].ToString();
                // The checkbox only reflects the stored language string, and is checked only when
                // that string is exactly "ar".
                ArabicCheckBox.IsChecked = langue == "ar" ? true : false;

                // Layout direction follows the current thread's UI culture, not the stored
                // "Langue" value, so the two can disagree. For example, "ar-SA" gives the
                // two-letter name "ar" and switches the page to right-to-left.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar") // en-US, fr-FR
                {
                    this.FlowDirection = FlowDirection.RightToLeft;
                }

                // The shared configuration object is read, not copied, so every assignment into
                // `config.Configuration.Formulaires` below changes the object the rest of the
                // application holds.
                config = (Config)Application.Current.Properties["config"];
                // This root folder of the categories is scanned near the end of the constructor
                // for "*_articles" directories and their .ini files.
                JaltaVan = config.Configuration.CheminCategories;
                _tab = tab;

                _formulaire = formulaire;
                _frame = frame;
                _listbox = listbox;
                _categorie = categorie;
                _numeroPage = numeroPage; // page dans un panorama 360 degrés
                _frmClavier = new(); // frmClavier.XAML.CS

                // Mise à jour des proprietés du parametres du formulaire sélectionné
                switch (_formulaire)
                {
                    // Each known form name sets the type on its fixed slot and records the
                    // one-based id: Reservation 1, Contact 2, Sondage 3, Achat 4. A name matching
                    // none of the cases leaves `id_formulaire` as it was, and every
                    // `Formulaires[id_formulaire - 1]` lookup below depends on that value.
                    case "Reservation": _ = Messages.RESERVATION;
                        config.Configuration.Formulaires[0].TypeFormulaire = Type_Formulaire.Reservation;
                        id_formulaire = 1;
                        break;
                    case "Contact": _ = Messages.CONTACT;
                        config.Configuration.Formulaires[1].TypeFormulaire = Type_Formulaire.Contact;
                        id_formulaire = 2;
                        break;
                    case "Sondage": _ = Messages.SONDAGE;
                        config.Configuration.Formulaires[2].TypeFormulaire = Type_Formulaire.Sondage;
                        id_formulaire = 3;
                        break;
                    case "Achat": _ = Messages.ACHAT;
                        config.Configuration.Formulaires[3].TypeFormulaire = Type_Formulaire.Achat;
                        id_formulaire = 4;
                        break;
                }

                // The heading joins the translated prefix with the form name. It is lowered before
                // ToTitleCase because that method leaves all-capital words unchanged. For example,
                // "add a form Contact" ends as "Add A Form Contact".
                tbTitreInfoBulle.Text = Messages.AJOUTER_FORMULAIRE + " " + _formulaire;
                tbTitreInfoBulle.Text = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(tbTitreInfoBulle.Text.ToLower());

                this.TextActiverMode.Text = Messages.ACTIVER_MODE;
                this.LabelEnregistrer.Content = Messages.ENREGISTRER;
                this.LabelFermer.Content = Messages.FERMER;

                // -----------------------------------------------------------
                // Chargement des valeurs sauvegardées
                // -----------------------------------------------------------

                // Couleurs
                Color colorTexte = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(config.Configuration.Formulaires[id_formulaire - 1].couleur_texte);
                // ColorConverter accepts strings such as "#FF336699" or named colours. An
                // unparsable stored value throws here and ends construction through the catch
                // block.
                Color colorFond = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(config.Configuration.Formulaires[id_formulaire - 1].couleur_fond);
                this.CouleurTexte.buttonShowPopup.Background = new SolidColorBrush(colorTexte);
                // The control's own Background shares the brush of its popup button, so both show
                // the same saved colour.
                this.CouleurTexte.Background = this.CouleurTexte.buttonShowPopup.Background;
                this.CouleurFond.buttonShowPopup.Background = new SolidColorBrush(colorFond);
                this.CouleurFond.Background = this.CouleurFond.buttonShowPopup.Background;

                // Taille texte
                this.TailleTexte.Value = config.Configuration.Formulaires[id_formulaire - 1].taille_texte;

                // Background plain or picture
                image_arriere_plan = config.Configuration.Formulaires[id_formulaire - 1].image_fond;
                // These flags are restored again in `Page_Loaded`, which turns them into the
                // actual background brush, so setting them here only fixes the initial check
                // state.
                this.centrer.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].centrer;
                this.remplire.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].remplire;
                this.etirer.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].etirer;
                this.repeter.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].repeter;
                // A texture index above zero means a texture from Images\Textures is used. Zero
                // means a plain colour or an image file (see `Page_Loaded`).
                this.upDownMotif.Value = config.Configuration.Formulaires[id_formulaire - 1].motif;

                // Informations
                this.TextBlocConditions.Text = config.Configuration.Formulaires[id_formulaire - 1].Conditions;
                // The saved texts fill the read-only preview blocks first. The edit boxes are
                // copied from these blocks a few lines below.
                this.TextBlocConditionsLabel.Text = config.Configuration.Formulaires[id_formulaire - 1].ConditionsTitre;
                this.TextBlocConfidentialite.Text = config.Configuration.Formulaires[id_formulaire - 1].Confidentialite;
                this.TextBlocConfidentialiteLabel.Text = config.Configuration.Formulaires[id_formulaire - 1].ConfidentialiteTitre;
                this.TextBlocSociete.Text = config.Configuration.Formulaires[id_formulaire - 1].Societe;
                this.TextBlocSiteWeb.Text = config.Configuration.Formulaires[id_formulaire - 1].SiteWeb;
                this.TextBlocRemerciement.Text = config.Configuration.Formulaires[id_formulaire - 1].Merci;
                // Si on a jamais sauvegardé dans le xml de configuration pour conditions ...
                if (TextBlocSociete.Text == "")
                    TextBlocSociete.Text = "XYZ";
                // Only an empty saved value is replaced by a placeholder, so a configuration that
                // was never saved still shows a company name, a site and translated titles.
                if (TextBlocSiteWeb.Text == "")
                    TextBlocSiteWeb.Text = "XYZ.COM";
                if (TextBlocConditionsLabel.Text == "")
                    TextBlocConditionsLabel.Text = Messages.CONDITIONS_GENERALES;
                if (TextBlocConfidentialiteLabel.Text == "")
                    TextBlocConfidentialiteLabel.Text = Messages.POLITIQUE_CONFIDENTIALITE;
                // The edit boxes are copied from the blocks after the placeholders are applied, so
                // they start with the same text the preview shows.
                this.TextBoxConditions.Text = TextBlocConditions.Text;
                this.TextBoxConditionsLabel.Text = TextBlocConditionsLabel.Text;
                this.TextBoxConfidentialite.Text = TextBlocConfidentialite.Text;
                this.TextBoxConfidentialiteLabel.Text = TextBlocConfidentialiteLabel.Text;
                this.TextBoxSociete.Text = TextBlocSociete.Text;
                this.TextBoxSiteWeb.Text = TextBlocSiteWeb.Text;
                this.TextBoxRemerciement.Text = TextBlocRemerciement.Text;

                // Charge les composants du formulaire
                chargerLesControles(id_formulaire);

                // Menu contextuel
                var contextMenu = this.FindResource("champsFormulaire") as ContextMenu;
                (contextMenu.Items[0] as MenuItem).Header = Messages.MENU_TITRE;
                (contextMenu.Items[1] as MenuItem).Header = Messages.MENU_PRESENTATION;
                (contextMenu.Items[3] as MenuItem).Header = Messages.MENU_TEXTE;
                (contextMenu.Items[4] as MenuItem).Header = Messages.MENU_NUMERIQUE;
                (contextMenu.Items[5] as MenuItem).Header = Messages.MENU_ZONETEXTE;
                (contextMenu.Items[6] as MenuItem).Header = Messages.MENU_EMAIL;
                (contextMenu.Items[7] as MenuItem).Header = Messages.MENU_TELEPHONE;
                (contextMenu.Items[8] as MenuItem).Header = Messages.MENU_CARTE;
                (contextMenu.Items[9] as MenuItem).Header = Messages.MENU_NOMBRE;
                (contextMenu.Items[10] as MenuItem).Header = Messages.MENU_DATE;
                (contextMenu.Items[11] as MenuItem).Header = Messages.MENU_LISTE;
                (contextMenu.Items[12] as MenuItem).Header = Messages.MENU_OPTION;
                (contextMenu.Items[13] as MenuItem).Header = Messages.MENU_COCHER;
                (contextMenu.Items[14] as MenuItem).Header = Messages.MENU_BLANC;
                (contextMenu.Items[15] as MenuItem).Header = Messages.MENU_SEPARATEUR;
                (contextMenu.Items[17] as MenuItem).Header = Messages.MENU_CONSENTEMENT;
                (contextMenu.Items[18] as MenuItem).Header = Messages.MENU_BOUTON;
                (contextMenu.Items[19] as MenuItem).Header = Messages.MENU_INFORMATIONS;

                // Envoyez vos données par mail ou les sauvegarer sur votre serveur ; Pour les bons de commande et devis, il va falloir duppliquer
                // le formulaire en trois copies, numéroter les devis et les bons de commandes. Restez humble, ne mettez pas en oeuvre un système
                // de paiement en ligne ou vous seriez prix pour un spécialiste en paiement sécurisé ; Stockez uniquement les cartes de crédit sous
                // forme encryptée au besoin
                if (id_formulaire != 1 && id_formulaire != 4)
                    (contextMenu.Items[8] as MenuItem).Visibility = Visibility.Collapsed;

                // Message informations traductions dans Properties langue Fr
                this.ObligatoireCheckBox.Content = Messages.CHAMP_OBLIGATOIRE;
                // The validate and cancel texts of the field popup are translated once here. The
                // popup's controls are reused for every field kind.
                this.BoutonValider.Text = Messages.ENREGISTRER;
                this.BoutonAnnuler.Text = Messages.ANNULER;

                // Main
                this.LabelTexteNom.Content = Messages.NOM + " :";
                // Each field kind has its own "Name :" label in the popup, and every one gets the
                // same translated prefix.
                this.LabelNumeriqueNom.Content = Messages.NOM + " :";
                this.LabelZoneTexteNom.Content = Messages.NOM + " :";
                this.LabelEmailNom.Content = Messages.NOM + " :";
                this.LabelTelephoneNom.Content = Messages.NOM + " :";
                this.LabelNombreNom.Content = Messages.NOM + " :";
                this.LabelDateNom.Content = Messages.NOM + " :";
                this.LabelListeNom.Content = Messages.NOM + " :";
                this.LabelOptionNom.Content = Messages.NOM + " :";
                this.LabelCocherNom.Content = Messages.NOM + " :";
                this.LabelBoutonNom.Content = Messages.NOM + " :";

                // Length labels count characters or digits, while size, width and height labels
                // are paired with a pixel unit label.
                this.LabelTexteLongueur.Content = Messages.LONGUEUR + " :";
                this.LabelTexteTaille.Content = Messages.TAILLE + " :";
                this.LabelTexteCars.Content = Messages.CARACTERES;
                this.LabelTextePixels.Content = Messages.PIXELS;
                this.LabelZoneTexteLongueur.Content = Messages.LONGUEUR + " :";
                this.LabelZoneTexteLargeur.Content = Messages.LARGEUR + " :";
                this.LabelZoneTexteHauteur.Content = Messages.HAUTEUR + " :";
                this.LabelZoneTexteCars.Content = Messages.CARACTERES;
                this.LabelZoneTextePixels1.Content = Messages.PIXELS;
                this.LabelZoneTextePixels2.Content = Messages.PIXELS;
                this.LabelNumeriqueLongueur.Content = Messages.LONGUEUR + " :";
                this.LabelNumeriqueTaille.Content = Messages.TAILLE + " :";
                this.LabelNumeriqueCars.Content = Messages.CHIFFRES;
                this.LabelNumeriquePixels.Content = Messages.PIXELS;
                this.LabelEmailTaille.Content = Messages.TAILLE + " :";
                this.LabelEmailPixels.Content = Messages.PIXELS;
                this.LabelTelephoneTaille.Content = Messages.TAILLE + " :";
                this.LabelTelephonePixels.Content = Messages.PIXELS;
                this.LabelTitreTaille.Content = Messages.TAILLE + " :";
                this.LabelTitrePixels.Content = Messages.PIXELS;
                this.LabelPresentationTaille.Content = Messages.TAILLE + " :";
                this.LabelPresentationPixels.Content = Messages.PIXELS;
                this.LabelInformationsTaille.Content = Messages.TAILLE + " :";
                this.LabelInformationsPixels.Content = Messages.PIXELS;
                this.LabelConsentementTaille.Content = Messages.TAILLE + " :";
                this.LabelConsentementPixels.Content = Messages.PIXELS;
                // The consent checkbox and the card-payment settings get their default translated
                // texts here. Unlike the saved form texts above, these come from Messages and not
                // from the configuration.
                this.CheckBoxConsentement.Content = Messages.MENU_ACCEPTER;
                this.LabelMoyensPaiement.Content = Messages.CARTE_MOYENS_PAIEMENT + " :";
                this.TextBoxCarteMentionsLegales.Text = Messages.CARTE_MENTIONS_LEGALES;
                this.LabelCarteMentionsLegales.Content = Messages.CARTE_MENTIONS_LABEL + " :";
                this.LabelCarteBouton.Content = Messages.CARTE_BOUTON_LABEL + " :";
                this.TextBoxCarteBouton.Text = Messages.CARTE_BOUTON;
                this.LabelCartePrix.Content = Messages.PRIX + " :";

                // The headings above the legal-text editors come from the translation table, while
                // the titles loaded earlier from the configuration appear in the preview blocks.
                this.LabelConditionsLabel.Content = Messages.CONDITIONS_GENERALES;
                this.LabelConfidentialiteLabel.Content = Messages.POLITIQUE_CONFIDENTIALITE;
                this.LabelConditions.Content = Messages.CONDITIONS_GENERALES;
                this.LabelConfidentialite.Content = Messages.POLITIQUE_CONFIDENTIALITE;
                this.LabelSociete.Content = Messages.COMPANY;
                this.LabelSiteWeb.Content = Messages.SITE_WEB;

                // These label the single shared credit-card block that `BouttonSupprimer_Click`
                // moves between the form and its hidden container.
                this.LabelBorderCreditCardNumber.Content = Messages.CREDIT_CARD_NUMBER + " :";
                this.LabelBorderCreditCardExpiration.Content = Messages.CREDIT_CARD_EXPIRATION + " :";
                this.ComboBorderCreditCardMois.Content = Messages.CREDIT_CARD_MOIS;
                this.ComboBorderCreditCardAnnee.Content = Messages.CREDIT_CARD_ANNEE;
                this.LabelBorderCreditCardSecurity.Content = Messages.CREDIT_CARD_SECURITY + " :";
                this.TextBoxBorderCreditCardSecurity.Text = Messages.CREDIT_CARD_3DIGITS;
                this.LabelBorderCreditCardName.Content = Messages.CREDIT_CARD_NAME + " :";
                this.LabelPayer.Content = Messages.CARTE_BOUTON;
                this.LabelBoutonLargeur.Content = Messages.LARGEUR + " :";
                this.LabelBoutonHauteur.Content = Messages.HAUTEUR + " :";
                this.LabelBoutonPixels1.Content = Messages.PIXELS;
                this.LabelBoutonPixels2.Content = Messages.PIXELS;

                // Number fields get unit, minimum and maximum labels. Dates reuse the same minimum
                // and maximum texts below.
                this.LabelNombreUnite.Content = Messages.UNITE + " :";
                this.LabelNombreMinimum.Content = Messages.MINIMUM + " :";
                this.LabelNombreMaximum.Content = Messages.MAXIMUM + " :";

                this.LabelDateMaximum.Content = Messages.MAXIMUM + " :";
                this.LabelDateMinimum.Content = Messages.MINIMUM + " :";

                // The list, option and checkbox fields each get a size label and a prompt for
                // entering their choices.
                this.LabelListeTaille.Content = Messages.TAILLE + " :";
                this.LabelListePixels.Content = Messages.PIXELS;
                this.LabelListeChoix.Content = Messages.ENTREZ_CHOIX + " :";
                this.LabelOptionTaille.Content = Messages.TAILLE + " :";
                this.LabelOptionPixels.Content = Messages.PIXELS;
                this.LabelOptionChoix.Content = Messages.ENTREZ_CHOIX + " :";
                this.LabelCocherTaille.Content = Messages.TAILLE + " :";
                this.LabelCocherPixels.Content = Messages.PIXELS;
                this.LabelCocherChoix.Content = Messages.ENTREZ_CHOIX + " :";
                // The preview's legal headings, web-site caption and thank-you text are fixed
                // translations, separate from the editable titles loaded from the configuration.
                this.textBlockConditions.Text = Messages.CONDITIONS_GENERALES;
                this.textBlockConfidentialite.Text = Messages.POLITIQUE_CONFIDENTIALITE;
                this.textBlockSiteWeb.Text = Messages.SITE_WEB;
                this.TextBlockRemerciement.Text = Messages.MERCI;
                // These are the texts of the edit, delete and add buttons that drive the handlers
                // further down this file.
                this.LabelModifier.Content = Messages.MODIFIER;
                this.LabelSupprimer.Content = Messages.SUPPRIMER;
                this.LabelAjouter.Content = Messages.AJOUTER;

                // Les formulaires sont référencés dans les fichiers *_articles.ini : Compter le nombre de pages utilisant ce formulaire
                foreach (string dir in Directory.GetDirectories(JaltaVan, "*_articles"))
                {
                    // The suffix "_articles" is 9 characters long, so a directory named
                    // "Boissons_articles" gives "Boissons". The .ini file is then looked up in the
                    // root folder as "Boissons_articles.ini", not inside that directory.
                    string nameDir = new DirectoryInfo(dir).Name;
                    nameDir = nameDir.Substring(0, nameDir.Length - 9);

                    // Each category's .ini file has one section per article. The loop below reads
                    // the "Formulaire" key of every section.
                    IniFile MonIni = new(System.IO.Path.Combine(JaltaVan, $"{nameDir}_articles.ini"));

                    foreach (var item in MonIni.GetSections().Keys)
                    {
                        // Sections with an empty "Formulaire" value are skipped, because the
                        // article uses no form.
                        string lenumero = MonIni.GetValue(item, "Formulaire");
                        if (lenumero != string.Empty)
                        {
                            // TryParse leaves 0 for a non-numeric value, and 0 equals none of the
                            // ids 1 to 4 that the switch assigns. A value of "3" counts one use of
                            // the Sondage form.
                            int numero = 0;
                            int.TryParse(lenumero, out numero);
                            // `_utilisations` is not reset here, so the total found across all
                            // category files is added to whatever value the field already holds.
                            if (numero == id_formulaire)
                                ++_utilisations;
                        }
                    }
                }

                // Message utilisation formulaire
                {
                    // If nothing is selected, or the selection is not an Article, `item` is null
                    // and `item.Nom` below throws into the constructor's catch block.
                    Article item = _listbox.SelectedItem as Article;

                    // The count fills the placeholder of the translated UTILISER_FORMULAIRE
                    // sentence.
                    this.LabelUtilisationFormulaire.Content = string.Format(Messages.UTILISER_FORMULAIRE, _utilisations);
                    this.LabelUtilisationFormulairePour.Content = Messages.UTILISER_FORMULAIRE_POUR;
                    this.LabelUtilisationFormulairePour2.Content = item.Nom;
                    // `numeroPage` is zero-based, so it is shown plus one: page 0 appears as "Page
                    // : 1".
                    this.LabelUtilisationFormulairePour3.Content = Messages.PAGE + " : " + (numeroPage + 1).ToString() + ", " +
                            Messages.LIST_BOX_ARTICLE_N + " : " + item.Numero.ToString() + "\r\n";
                    this.LabelModifierFormulaire.Content = Messages.MODIFIER;
                    this.LabelUtiliserFormulaire.Content = Messages.OUI;
                    this.LabelNePasUtiliserFormulaire.Content = Messages.NON;
                    // The page opens on the yes/no question with the form editor hidden. This
                    // stays so until other code changes these visibilities.
                    this.scrollViewerFormulaire.Visibility = Visibility.Collapsed;
                    this.stackPanelFormulaire.Visibility = Visibility.Collapsed;
                    this.stackPanelQuestion.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // The same title "PageAjouterFormulaire : 01" is used for every failure in the
                // constructor. Assignments made before the failure remain in effect.
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 01", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        ~PageAjouterFormulaire()
        {
        }

        // Chargement
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Wait for AfficherStackPanel To get widht = scrollViewerFormulaire.ScrollableWidth
            _timer = new()
            {
                Interval = TimeSpan.FromMilliseconds(300)
            };
            // Every 300 ms for as long as the timer runs, the horizontal offset is reset to half
            // the scrollable width (400 gives 200), which keeps the two-column form centred. Any
            // manual horizontal scroll is undone on the next tick.
            _timer.Tick += (ss, ee) =>
            {
                scrollViewerFormulaire.ScrollToHorizontalOffset(scrollViewerFormulaire.ScrollableWidth / 2);
            };
            // A new timer is created on each load, and `Page_Unloaded` stops the current one.
            _timer.Start();

            // Charge les composants des couleurs, tailles, background
            string Folder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images\\Textures");
            // Only .png files directly in Images\Textures under the application folder are taken.
            // If that folder does not exist, GetFiles throws.
            files = Directory.GetFiles(Folder, "*.png", SearchOption.TopDirectoryOnly);
            Array.Sort(files); // Pour être sûr de la classe de l'ordre de la liste 001, 002, etc ...

            // Mettre l'évènement pour les fonts
            ListeFontes.SelectionChanged += (ss, ee) =>
            {
                // SelectionChanged also fires when the selection is cleared, with no added items,
                // so the guard avoids indexing an empty list.
                if (ee.AddedItems.Count > 0)
                {
                    // The item's text is used as the family name, so the combo box itself previews
                    // the chosen font.
                    string font = ee.AddedItems[0].ToString();
                    ListeFontes.FontFamily = new(font);
                    // The chosen font name is also written to the console output.
                    Console.WriteLine(font);
                }
            };

            // If the saved font name selects no entry, SelectedValue stays null and Arial is used
            // instead.
            ListeFontes.Text = config.Configuration.Formulaires[id_formulaire - 1].fonte;
            if (ListeFontes.SelectedValue == null)
            {
                ListeFontes.Text = "Arial";
            }

            // The colours and text size are applied again from the same slot the constructor used.
            // This also gives `borderChamps` the plain background brush, which an image or texture
            // below may replace.
            Color colorTexte = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(config.Configuration.Formulaires[id_formulaire - 1].couleur_texte);
            Color colorFond = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(config.Configuration.Formulaires[id_formulaire - 1].couleur_fond);
            TailleTexte.Value = config.Configuration.Formulaires[id_formulaire - 1].taille_texte;

            this.CouleurTexte.buttonShowPopup.Background = new SolidColorBrush(colorTexte);
            this.CouleurTexte.Background = this.CouleurTexte.buttonShowPopup.Background;
            this.CouleurFond.buttonShowPopup.Background = new SolidColorBrush(colorFond);
            this.CouleurFond.Background = this.CouleurFond.buttonShowPopup.Background;
            this.borderChamps.Background = this.CouleurFond.buttonShowPopup.Background;

            // Every background option is reloaded into both the checkboxes and the fields, because
            // the branch below reads them to build the brush.
            centrer.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].centrer;
            etirer.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].etirer;
            remplire.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].remplire;
            repeter.IsChecked = config.Configuration.Formulaires[id_formulaire - 1].repeter;
            image_arriere_plan = config.Configuration.Formulaires[id_formulaire - 1].image_fond;
            index_motif = config.Configuration.Formulaires[id_formulaire - 1].motif;

            // A stored path that starts with a backslash is relative to the application's Images
            // folder: "\Fonds\a.png" becomes BaseDirectory plus "Images\Fonds\a.png". Any other
            // value is used as it stands, and an empty one fails File.Exists below.
            string path = "";
            if (image_arriere_plan.StartsWith("\\"))
                path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images" + image_arriere_plan);
            else
                path = image_arriere_plan;

            // Trouver le numero de l'image dans le projet 2 qui correspond à l'image arrière plan
            if (index_motif > 0)
            {
                // A texture index takes priority over a stored image file. `afficherBackground`
                // draws it, and the texture spinner's handler calls the same method.
                afficherBackground();
            }
            else if (File.Exists(path))
            {
                // Get an image object.
                index_motif = 0;
                // With the OnLoad cache option, the whole image is read at EndInit and the file is
                // not kept open. This lets the colour handler below delete the file while it is
                // still displayed.
                BitmapImage myBitmapImage = new BitmapImage();

                // BitmapImage.UriSource must be in a BeginInit/EndInit block.
                myBitmapImage.BeginInit();
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                myBitmapImage.UriSource = new Uri(path);
                myBitmapImage.EndInit();

                // The brush starts at the image's natural size, anchored top-left. Each checked
                // option then overrides part of that.
                brosse_fond = new(myBitmapImage);
                brosse_fond.Stretch = Stretch.None;
                brosse_fond.AlignmentX = AlignmentX.Left;
                brosse_fond.AlignmentY = AlignmentY.Top;
                if (centrer.IsChecked == true)
                    brosse_fond.AlignmentX = AlignmentX.Center;
                // When both "stretch" and "fill" are checked, the later UniformToFill assignment
                // wins over Fill.
                if (etirer.IsChecked == true)
                    brosse_fond.Stretch = Stretch.Fill;
                if (remplire.IsChecked == true)
                    brosse_fond.Stretch = Stretch.UniformToFill;
                if (repeter.IsChecked == true)
                {
                    // When tiling, the viewport is one image in absolute units, so a 64 by 64
                    // image repeats every 64 units in each direction.
                    brosse_fond.TileMode = TileMode.Tile;
                    brosse_fond.ViewportUnits = BrushMappingMode.Absolute;
                    brosse_fond.Viewport = new(0, 0, brosse_fond.ImageSource.Width, brosse_fond.ImageSource.Height);
                }

                // Background border
                borderChamps.Background = brosse_fond;
            }
            else
                index_motif = 0;
            // This runs before the ValueChanged handler is attached below, so restoring the value
            // does not trigger a redraw.
            upDownMotif.Value = index_motif;

            // Couleurs
            CouleurFond.ValueChanged += (ss, ee) =>
            {
                // Choosing a background colour cancels any texture or image. If the spinner raises
                // ValueChanged for this reset, that handler draws first, and the final assignment
                // of the colour brush below replaces what it drew.
                upDownMotif.Value = 0;
                index_motif = 0;
                try
                {
                    // The stored background image file itself is deleted from disk. Any error
                    // while deleting is ignored, and the path is then cleared.
                    if (File.Exists(image_arriere_plan))
                        File.Delete(image_arriere_plan);
                }
                catch { }
                image_arriere_plan = "";

                borderChamps.Background = CouleurFond.Background;
                FondTransparentNon.IsChecked = true;
            };

            // Motif de fond
            upDownMotif.ValueChanged += (ss, ee) =>
            {
                // Picking a texture forces tiling on, so the small texture image repeats across
                // the whole border.
                repeter.IsChecked = true;
                index_motif = upDownMotif.Value;
                afficherBackground();
            };
        }

        // Déchargement : le timer de centrage s'arrête, Page_Loaded en crée un autre au retour
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // If the page unloads without ever having loaded, `_timer` is null and the error is
            // reported as "17".
            try
            {
                _timer.Stop();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 17", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Validation modification - Ne pas cliquer sur la validation après suppression des éléments !
        private void CheckboxValiderConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bouttonEnregistrer.Visibility = Visibility.Visible;
                this.labelCopyRight.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 02", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Allez sur mon site pour plus d'information sur moi
        private void LabelCopyRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any failure to start the process is shown as message "03" instead of propagating.
            try
            {
                Process.Start("https://www.author-site.example/");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 03", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Label bouton supprimer item de la listbox
        private void BouttonSupprimer_Click(object sender, RoutedEventArgs e)
        {
            // The page is marked modified before the selection is checked, so the save button
            // appears and "close" becomes "cancel" even when nothing is selected.
            configurationModifiee = true;
            this.LabelFermer.Content = Messages.ANNULER;
            this.bouttonEnregistrer.Visibility = Visibility.Visible;
            this.labelCopyRight.Visibility = Visibility.Hidden;
            try
            {
                // `itemPrecedent` is read only when the deleted item is the last one, to work out
                // where the next field should go.
                ListBoxItem itemPrecedent = null;
                ListBoxItem lbi = (ListBoxItem)listBoxChamps.SelectedItem;
                // With no selected field, nothing is removed.
                if (lbi != null)
                {
                    // If the item's content is not a StackPanel, `sp` is null and reading its Name
                    // throws into message "05".
                    StackPanel sp = lbi.Content as StackPanel;

                    ContextMenu contextMenu = this.FindResource("champsFormulaire") as ContextMenu;

                    // Si le champ est une carte de crédit la ranger dans formulaire
                    if (sp.Name == "spCreditCard")
                    {
                        // The credit-card block is a single element. A WPF element can have only
                        // one parent, so it must leave the field's panel before going back,
                        // hidden, into `formulaire`. Its menu entry is re-enabled so the block can
                        // be added again.
                        sp.Children.Remove(borderCreditCard);
                        formulaire.Children.Add(borderCreditCard);
                        borderCreditCard.Visibility = Visibility.Collapsed;
                        (contextMenu.Items[8] as MenuItem).IsEnabled = true;
                    }

                    // Si le champ est un Titre
                    if (sp.Name == "spTitre")
                    {
                        (contextMenu.Items[0] as MenuItem).IsEnabled = true;
                    }

                    // Si le champ est un bouton
                    if (sp.Name == "spBouton")
                    {
                        (contextMenu.Items[18] as MenuItem).IsEnabled = true;
                        // Deleting the button field re-enables its menu entry and shows
                        // `boutonPayer` again.
                        boutonPayer.Visibility = Visibility.Visible;
                    }

                    // Only the last field is removed from the list. Any earlier field just has its
                    // panel emptied, so its ListBoxItem keeps its grid cell and the fields after
                    // it keep their positions.
                    int idx = listBoxChamps.Items.IndexOf(lbi);
                    if (idx == listBoxChamps.Items.Count - 1)
                    {
                        // `_col` and `_row` point at the next free cell. They are walked back
                        // according to how the previous field sits: removing the only field resets
                        // them to 0,0.
                        if (idx == 0)
                        {
                            _col = 0; _row = 0;
                        }
                        else
                        {
                            itemPrecedent = (ListBoxItem)listBoxChamps.Items[idx - 1];
                            // A previous field spanning both columns is a separator, which already
                            // started a new row, so only the column returns to 0.
                            if (Grid.GetColumnSpan(itemPrecedent) == 2)
                            {
                                _col = 0;
                            }
                            else if (itemPrecedent.HorizontalAlignment == HorizontalAlignment.Left)
                            {
                                // A left-aligned previous field sat in column 1 and ended its row,
                                // so the removed field was in column 0 of a new row, and the
                                // column returns to 0.
                                _col = 0;
                            }
                            else if (itemPrecedent.HorizontalAlignment == HorizontalAlignment.Right)
                            {
                                // A right-aligned previous field sat in column 0 of row r. The
                                // removed field either filled column 1 of row r (which had
                                // advanced the cursor one row) or was a separator (which advanced
                                // it two rows). Example: A at 0,0 and B at 1,0 with the cursor at
                                // 0,1; deleting B gives 1,0.
                                _col = 1;
                                if (Grid.GetColumnSpan(lbi) == 2)
                                {
                                    _row -= 2;
                                }
                                else
                                {
                                    _row--;
                                }
                            }
                        }
                        // The removal comes after the cursor is adjusted, because that step reads
                        // the removed item's column span.
                        listBoxChamps.Items.Remove(lbi);
                    }
                    else if (idx > -1)
                    {
                        sp.Children.Clear();
                    }

                    // After a delete, the last remaining field is selected and the form is
                    // re-centred horizontally.
                    if (listBoxChamps.Items.Count > 0)
                    {
                        (listBoxChamps.Items[listBoxChamps.Items.Count - 1] as ListBoxItem).IsSelected = true;
                        scrollViewerFormulaire.ScrollToHorizontalOffset(scrollViewerFormulaire.ScrollableWidth / 2);
                    }
                    configurationModifiee = true;
                    this.bouttonEnregistrer.Visibility = Visibility.Visible;
                    this.labelCopyRight.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 05", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Label bouton ajouter item à la listbox
        private void BouttonAjouter_Click(object sender, RoutedEventArgs e)
        {
            // The add button does not add a field directly; it opens the field menu.
            try
            {
                ContextMenu contextMenu = this.FindResource("champsFormulaire") as ContextMenu;
                // Anchoring the menu to the clicked button makes it open beside that button.
                contextMenu.PlacementTarget = sender as Button;
                contextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 06", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Création du formulaire
        private void ContextMenu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the event did not come from a MenuItem, `mi` is null and reading its Name
                // throws into message "07".
                MenuItem mi = e.OriginalSource as MenuItem;
                // `afficherLePopup` takes no argument, so the chosen field kind reaches it only
                // through this field.
                _contextMenuItem = mi.Name;
                // Every other entry needs its settings filled in through the popup first. A blank
                // or a separator is built at once.
                if (_contextMenuItem != "MenuItemBlanc" && _contextMenuItem != "MenuItemSeparateur")
                {
                    // Afficher le popup de configuration du champ
                    afficherLePopup();
                }
                else
                // Respacement ou Séparateur
                {
                    ListBoxItem lbi = new();
                    StackPanel sp = new();
                    if (_contextMenuItem == "MenuItemBlanc")
                    {
                        // A blank is shown as a "¤" glyph at size 24. It only fills a cell, and is
                        // named "spBlanc" so it can be told apart by its Name, as the delete
                        // handler does for other kinds.
                        TextBlock txtblc = new();
                        txtblc.Text = "¤";
                        txtblc.FontSize = 24;
                        txtblc.TextAlignment = TextAlignment.Center;
                        txtblc.TextWrapping = TextWrapping.Wrap;
                        sp.Children.Add(txtblc);
                        sp.Name = "spBlanc";
                    }
                    else if (_contextMenuItem == "MenuItemSeparateur")
                    {
                        Rectangle rctgl = new();
                        rctgl.HorizontalAlignment = HorizontalAlignment.Stretch;
                        rctgl.Height = 1;
                        rctgl.Width = 303;
                        rctgl.Margin = new System.Windows.Thickness(3);
                        rctgl.Stroke = System.Windows.Media.Brushes.Black;
                        sp.Children.Add(rctgl);
                        sp.Name = "spSeparateur";
                    }
                    // Tag keeps the menu item's name, while Name keeps the field kind.
                    sp.Tag = _contextMenuItem;
                    sp.Margin = new(20, 10, 20, 10);
                    sp.Orientation = Orientation.Horizontal;
                    // The panel ignores mouse hits, so a click reaches the ListBoxItem and selects
                    // the field.
                    sp.IsHitTestVisible = false;
                    lbi.Content = sp;
                    lbi.HorizontalAlignment = HorizontalAlignment.Center;
                    // The item first goes at the current cursor. A separator overrides this below.
                    Grid.SetColumn(lbi, _col);
                    Grid.SetRow(lbi, _row);

                    // A separator always takes a full row below the current one. From cursor 1,2
                    // it lands at column 0, row 3, spanning 2 columns, and the cursor moves to
                    // 0,4. From 0,2 it also lands on row 3, leaving row 2 empty.
                    if (_contextMenuItem == "MenuItemSeparateur")
                    {
                        _col = 0;
                        Grid.SetColumnSpan(lbi, 2);
                        Grid.SetColumn(lbi, 0);
                        lbi.HorizontalAlignment = HorizontalAlignment.Center;
                        _row++;
                        Grid.SetRow(lbi, _row);
                        _row++;
                    }
                    else if (_col == 0)
                    {
                        // A field in column 0 is right-aligned, toward the middle of the form, and
                        // the next field goes into column 1 of the same row.
                        lbi.HorizontalAlignment = HorizontalAlignment.Right;
                        _col = 1;
                    }
                    else
                    {
                        // A field in column 1 is left-aligned, toward the middle, and ends the
                        // row: from cursor 1,2 the next field goes to 0,3.
                        lbi.HorizontalAlignment = HorizontalAlignment.Left;
                        _col = 0;
                        _row++;
                    }
                    listBoxChamps.Items.Add(lbi);
                    lbi.IsSelected = true;

                    // The view jumps to the newest field, then the horizontal offset is set back
                    // to the middle, as the timer does.
                    scrollViewerFormulaire.ScrollToEnd();
                    scrollViewerFormulaire.ScrollToHorizontalOffset(scrollViewerFormulaire.ScrollableWidth / 2);
                    configurationModifiee = true;
                    this.bouttonEnregistrer.Visibility = Visibility.Visible;
                    this.labelCopyRight.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                // Any error while adding a blank or a separator is reported as "07", and the field
                // is not added.
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 07", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
