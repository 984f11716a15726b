/*
 * Builds one of four configured data-entry forms at run time from the shared Config object, checks
 * what a visitor enters, and stores the answers encrypted in a database file. The constructor
 * reads the form's colours, font and background from its Formulaires entry. It then calls
 * chargerLesControles, which turns each configured control into a tagged StackPanel on a
 * two-column grid and sorts the inputs into four lists. A one-shot timer later attaches focus
 * handlers to those lists. validerLeFormulaire walks the same panels in grid order, relying on
 * each panel's Tag and child order, and when asked to save it encrypts every answer with a stored
 * RSA public key before calling Tools.SauverBDD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Media;
using Path = System.IO.Path;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour frmFormulaire.xaml
    /// </summary>
    public partial class frmFormulaire : Window
    {
        /// <summary>
        /// Fixed width of every field caption. For text, number, multiline, e-mail, phone and list
        /// fields, caption plus input wider than 400 takes a whole grid row. In other words, an
        /// input wider than 200 goes full width.
        /// </summary>
        private const double lblTaille = 200;
        /// <summary>
        /// Loaded from Application.Current.Properties in the constructor. Every later read of form
        /// settings goes through Configuration.Formulaires[id_formulaire - 1].
        /// </summary>
        private Config config;
        /// <summary>
        /// Starts as a fixed folder on drive C:, but the constructor replaces it with
        /// config.Configuration.CheminCategories. When answers are saved, data.mdb is created in or
        /// reused from this folder.
        /// </summary>
        private string _JaltaVan = Path.Combine(@"C:\", "JaltaVan");
        /// <summary>
        /// Also passed to Tools.SauverBDD with the answers, so the database knows which form they
        /// came from.
        /// </summary>
        private string _formulaire;                             // Le nom du formulaire
        /// <summary>
        /// Set to 1, 2, 3 or 4 by the constructor's switch and kept 1-based, so every lookup in
        /// Formulaires subtracts one.
        /// </summary>
        private int id_formulaire;                              // l'id du formulaire
        /// <summary>
        /// Grid column, 0 or 1, for the next half-width panel. chargerLesControles flips it after
        /// each half-width panel and resets it to 0 after a full-width one.
        /// </summary>
        private int _col = 0;
        /// <summary>
        /// On-screen keyboard window. The focus handlers show it when AfficherClavier is set, and
        /// Window_Closed closes it.
        /// </summary>
        private frmClavier _frmClavier;
        /// <summary>
        /// Holds the latest message box opened by the card check or the link handlers; each use
        /// creates a fresh MsgBox.
        /// </summary>
        private MsgBox msgBox;
        /// <summary>
        /// The four link fields hold the hyperlink made for the most recent {company}, {privacy
        /// policy}, {terms of service} or {website} marker. Window_Closed detaches Hyperlink_Click
        /// from exactly these.
        /// </summary>
        private Hyperlink _hyperlinkSociete;
        private Hyperlink _hyperlinkConfidentialite;
        private Hyperlink _hyperlinkConditions;
        private Hyperlink _hyperlinkSiteWeb;
        /// <summary>
        /// Texts and titles copied from the form's config for the link handlers, the MouseUp
        /// handlers and the thank-you box. The two titles fall back to localized defaults in the
        /// constructor when left empty.
        /// </summary>
        private string _conditions;
        private string _conditionsLabel;
        private string _confidentialite;
        private string _confidentialiteLabel;
        private string _societe;
        private string _siteWeb;
        private string _remerciement;
        /// <summary>
        /// Font size, text colour and font family from the form's config. They are applied to every
        /// caption, option and text input built by chargerLesControles, except inputs that force
        /// black text.
        /// </summary>
        private int _taille_texte;
        private SolidColorBrush _couleur_texte;
        private FontFamily _fonte_texte;
        /// <summary>
        /// chargerLesControles only increments it, moving past each filled row and around each
        /// full-width panel.
        /// </summary>
        private int _row = 1;                                       // la première ligne se réserve pour le titre
        /// <summary>
        /// When true, each required field gets a red star Label between its caption and its input.
        /// This moves the input from child index 1 to index 2, so validerLeFormulaire checks both
        /// positions.
        /// </summary>
        private bool _afficherEtoile = true;

        /// <summary>
        /// Replaced by a new instance in the constructor. Its single tick formats the up/down
        /// values and attaches the focus handlers, then stops itself.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Inputs sorted by kind while the controls are built, so the timer tick can attach the
        /// right focus behaviour. Numeric and e-mail boxes swap a hint text in and out. Plain boxes
        /// (text, multiline, telephone) only reset their colour and show the keyboard.
        /// </summary>
        private List<ControlNumericUpDown> _listUpDown = new List<ControlNumericUpDown>();
        private List<TextBox> _listNumerique = new List<TextBox>();
        private List<TextBox> _listEmail = new List<TextBox>();
        private List<TextBox> _listTextBox = new List<TextBox>();
        /// <summary>
        /// Closes the shared validation tooltip five seconds after showToolTip opens it.
        /// </summary>
        private DispatcherTimer _timerToolTip = new DispatcherTimer();
        /// <summary>
        /// A single tooltip is reused for every validation message. Opening it for one field
        /// retargets it away from the previous field.
        /// </summary>
        private ToolTip _toolTip = new ToolTip();

        // Initialisation
        public frmFormulaire()
        {
            // Loads only the markup. No form is chosen, config stays null and no fields are built.
            InitializeComponent();
        }

        // Constructeur
        public frmFormulaire(string form)
        {
            // Builds the form named by form. It reads the language and the config, styles the
            // window from the matching Formulaires entry, creates the controls, then starts the
            // one-shot timer that wires focus handlers. "Langue" and "config" must already be in
            // Application.Current.Properties, otherwise the first reads fail on a null value.
            InitializeComponent();
            // Gestion Language
            string myLanguage = Application.Current.Properties["Langue"].ToString();
            // The check box only mirrors the stored language setting. The layout direction below
            // follows the thread's UI culture instead.
            ArabicCheckBox.IsChecked = myLanguage == "ar";

            // Pour la version arabe, il faut faire de droite vers la  gauche
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
            {
                FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }

            // Chargement du fichier config
            config = (Config)Application.Current.Properties["config"];
            // From here on _JaltaVan is the folder where validerLeFormulaire creates or reuses
            // data.mdb.
            _JaltaVan = config.Configuration.CheminCategories;
            // Le formulaire
            _formulaire = form;
            _frmClavier = new frmClavier();
            // The four form names map to ids 1 to 4. Any other name leaves id_formulaire at 0, and
            // the Formulaires lookups below then use index -1.
            switch (_formulaire)
            {
                case "Reservation":
                    _ = Messages.RESERVATION;
                    id_formulaire = 1;
                    break;
                case "Contact":
                    _ = Messages.CONTACT;
                    id_formulaire = 2;
                    break;
                case "Sondage":
                    _ = Messages.SONDAGE;
                    id_formulaire = 3;
                    break;
                case "Achat":
                    _ = Messages.ACHAT;
                    id_formulaire = 4;
                    break;
            }
            // Labels d'aide Carte bancaire
            LabelBorderCreditCardNumber.Content = Messages.CREDIT_CARD_NUMBER + " :";
            // The card panel's captions are set for every form, even one with no Carte control,
            // since the panel is part of the window's markup.
            LabelBorderCreditCardExpiration.Content = Messages.CREDIT_CARD_EXPIRATION + " :";
            ComboBorderCreditCardMois.Content = Messages.CREDIT_CARD_MOIS;
            ComboBorderCreditCardAnnee.Content = Messages.CREDIT_CARD_ANNEE;
            LabelBorderCreditCardSecurity.Content = Messages.CREDIT_CARD_SECURITY + " :";
            TextBoxBorderCreditCardSecurity.Text = Messages.CREDIT_CARD_3DIGITS;
            LabelBorderCreditCardName.Content = Messages.CREDIT_CARD_NAME + " :";
            LabelPayer.Content = Messages.CARTE_BOUTON;
            // les propriétés
            Color CouleurFond = (Color)ColorConverter.ConvertFromString(config.Configuration.Formulaires[id_formulaire - 1].couleur_fond);
            _couleur_texte = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Formulaires[id_formulaire - 1].couleur_texte));
            _taille_texte = config.Configuration.Formulaires[id_formulaire - 1].taille_texte;
            _fonte_texte = new FontFamily(config.Configuration.Formulaires[id_formulaire - 1].fonte);
            // The textures are sorted by full path, and all share one folder, so motif n picks the
            // n-th png in name order. GetFiles throws if Images\Textures under the base directory
            // does not exist.
            string[] fichiers = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images\\Textures"), "*.png", SearchOption.TopDirectoryOnly);
            Array.Sort(fichiers);
            string ImageFond = config.Configuration.Formulaires[id_formulaire - 1].image_fond;
            int motif = config.Configuration.Formulaires[id_formulaire - 1].motif;

            // A configured path starting with a backslash is relative to the Images folder under
            // the base directory. For example \Fonds\a.png becomes <base>\Images\Fonds\a.png. Any
            // other value is used as given.
            string FichierImage = "";
            if (ImageFond.StartsWith("\\"))
            {
                FichierImage = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images" + ImageFond);
            }
            else
            {
                FichierImage = ImageFond;
            }
            // A motif of 0 keeps the configured image. A positive motif overrides it and counts
            // from 1, so motif 3 picks fichiers[2] when that file exists.
            if (motif > 0 && File.Exists(fichiers[motif - 1])) FichierImage = fichiers[motif - 1];
            // If the chosen path names no existing file, the solid background colour from the
            // config is used instead.
            if (File.Exists(FichierImage))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit read the whole file at once, so the file is not held open
                // while the brush is in use.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(FichierImage);
                image.EndInit();
                ImageBrush imgBrush = new ImageBrush(image);
                // The image starts at natural size in the top-left corner. The flags below are
                // applied in order, so remplire (UniformToFill) wins over etirer (Fill) when both
                // are set. centrer only changes the horizontal alignment.
                imgBrush.Stretch = Stretch.None;
                imgBrush.AlignmentX = AlignmentX.Left;
                imgBrush.AlignmentY = AlignmentY.Top;
                if (config.Configuration.Formulaires[id_formulaire - 1].centrer)
                    imgBrush.AlignmentX = AlignmentX.Center;

                if (config.Configuration.Formulaires[id_formulaire - 1].etirer)
                    imgBrush.Stretch = Stretch.Fill;

                if (config.Configuration.Formulaires[id_formulaire - 1].remplire)
                    imgBrush.Stretch = Stretch.UniformToFill;

                if (config.Configuration.Formulaires[id_formulaire - 1].repeter)
                {
                    imgBrush.TileMode = TileMode.Tile;
                    imgBrush.ViewportUnits = BrushMappingMode.Absolute;
                    // Tiling with an absolute viewport the size of the image repeats copies at the
                    // image's own size from the top-left corner of the form.
                    imgBrush.Viewport = new Rect(0, 0, imgBrush.ImageSource.Width, imgBrush.ImageSource.Height);
                }
                formulaire.Background = imgBrush;
            }
            else
            {
                formulaire.Background = new SolidColorBrush(CouleurFond);
            }

            // Propriétés complémentaires
            _remerciement = config.Configuration.Formulaires[id_formulaire - 1].Merci;
            _conditions = config.Configuration.Formulaires[id_formulaire - 1].Conditions;
            _confidentialite = config.Configuration.Formulaires[id_formulaire - 1].Confidentialite;
            _conditionsLabel = config.Configuration.Formulaires[id_formulaire - 1].ConditionsTitre;
            _confidentialiteLabel = config.Configuration.Formulaires[id_formulaire - 1].ConfidentialiteTitre;
            _societe = config.Configuration.Formulaires[id_formulaire - 1].Societe;
            _siteWeb = config.Configuration.Formulaires[id_formulaire - 1].SiteWeb;
            if (_conditionsLabel == "") _conditionsLabel = Messages.CONDITIONS_GENERALES;
            if (_confidentialiteLabel == "") _confidentialiteLabel = Messages.POLITIQUE_CONFIDENTIALITE;
            // ouvrir le formulaire correspondant
            _listUpDown.Clear();
            _listNumerique.Clear();
            _listEmail.Clear();
            _listTextBox.Clear();
            chargerLesControles(id_formulaire);
            // On cache le titre du formulaire
            stackPanelTitre.Visibility = Visibility.Collapsed;
            // Recreated here, replacing the instance from the field initializer. showToolTip
            // starts it, and its tick closes the tooltip and stops, so each message stays up for
            // at most five seconds.
            _timerToolTip = new DispatcherTimer();
            _timerToolTip.Interval = TimeSpan.FromMilliseconds(5000);
            _timerToolTip.Tick += (ss, ee) =>
            {
                _toolTip.IsOpen = false;
                _timerToolTip.Stop();
            };
            _timer = new DispatcherTimer();
            // The short interval defers the work to a dispatcher tick after the constructor. The
            // handler stops the timer at its end, so it runs once and each focus handler is
            // attached exactly once.
            _timer.Interval = TimeSpan.FromMilliseconds(3);
            _timer.Tick += (ss, ee) =>
            {
                foreach (var item in _listUpDown)
                {
                    item.Value = item.Value;    // Pour mettre en forme les chiffres
                }
                foreach (var tbNumerique in _listNumerique)
                {
                    tbNumerique.GotFocus += (sss, eee) =>
                   {
                       // The hint 123 is cleared on focus and put back when the box is left empty.
                       // validerLeFormulaire reads 123 as no answer. true is passed to
                       // frmClavier.Show here and for the card boxes, while e-mail and plain boxes
                       // pass nothing.
                       if (tbNumerique.Text == "123") tbNumerique.Text = "";
                       // White undoes the yellow highlight that showToolTip puts on a field that
                       // failed validation.
                       tbNumerique.Background = Brushes.White;
                       if (config.Configuration.AfficherClavier) _frmClavier.Show(tbNumerique, true);
                   };
                    tbNumerique.LostFocus += (sss, eee) =>
                   {
                       if (tbNumerique.Text == "") tbNumerique.Text = "123";
                   };
                }
                foreach (var tbEmail in _listEmail)
                {
                    tbEmail.GotFocus += (sss, eee) =>
                    {
                        // The example address works like the numeric hint: it is cleared on focus,
                        // restored when the box is left empty, and read as unanswered by
                        // validerLeFormulaire.
                        if (tbEmail.Text == "email@example.com") tbEmail.Text = "";
                        tbEmail.Background = Brushes.White;
                        if (config.Configuration.AfficherClavier) _frmClavier.Show(tbEmail);
                    };
                    tbEmail.LostFocus += (sss, eee) =>
                    {
                        if (tbEmail.Text == "") tbEmail.Text = "email@example.com";
                    };
                }
                foreach (var tbTextBox in _listTextBox)
                {
                    tbTextBox.GotFocus += (sss, eee) =>
                    {
                        // Plain boxes have no hint text, so focus only clears the highlight and
                        // opens the keyboard.
                        tbTextBox.Background = Brushes.White;
                        if (config.Configuration.AfficherClavier) _frmClavier.Show(tbTextBox);
                    };
                }
                _timer.Stop();
            };
            _timer.Start();
            Application.Current.Properties["utilisateur_actif"] = DateTime.Now.AddMinutes(15);
        }

        // Créer les contrôles dans le formulaire
        private void chargerLesControles(int id_formulaire)
        {
            // Turns each Controle of the form's config, in order, into one StackPanel whose Tag
            // names its kind, then places it on gridChamps. validerLeFormulaire depends on the
            // child order set here: caption TextBlock first, then an optional star Label, then the
            // input. The required flag travels in the caption's Tag, as a bool for most kinds and
            // as an anonymous object for lists, options and check boxes.
            TextBlock textBlock;
            MyTextBox textBox;
            TextBlock textBlock2;
            CheckBox checkBox;
            Button Bouton;
            ControlNumericUpDown numericUpDown;
            DatePicker datePicker;
            ComboBox comboBox;
            Rectangle rectangle;
            TextPointer pointer;

            // Shared by option and check-box groups and increased once per group. The radio
            // buttons of different Option controls therefore get different group names, Groupe1,
            // Groupe2 and so on.
            int numero_option = 0;
            Config.Formulaire formulaireConfig = config.Configuration.Formulaires[id_formulaire - 1];
            // réinitialiser le formulaire à zéro
            if (borderCreditCard.Parent != formulaire)
            {
                ((StackPanel)borderCreditCard.Parent).Children.Remove(borderCreditCard);
                // The card panel belongs to formulaire in the markup. If an earlier build moved it
                // into a field panel, it is moved back and hidden so the Carte case can claim it
                // again.
                this.formulaire.Children.Add(borderCreditCard);
                borderCreditCard.Visibility = Visibility.Collapsed;
            }
            // The grid is emptied, but _row and _col keep their values, so a rebuild continues
            // from the rows reached before.
            gridChamps.Children.Clear();

            // charger les contrôles en fonction du contenu du fichier formulaire1
            foreach (Config.Controle controle in formulaireConfig.Controles)
            {
                bool saut_de_ligne = false;           // savoir si on revient à la ligne pour remonter à la grille principale
                StackPanel sp = new StackPanel();
                // An empty Tag is the default. A control type that no case handles still gets a
                // panel, placed as an ordinary half-width panel and ignored by validation.
                sp.Tag = "";
                switch (controle.TypeControle)
                {
                    case Type_Controle.Titre:
                        textBlock = new TextBlock();
                        textBlock.Text = controle.Texte;
                        textBlock.FontWeight = FontWeights.Bold;
                        textBlock.TextAlignment = TextAlignment.Center;
                        textBlock.Width = controle.Taille;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        sp.Children.Add(textBlock);
                        sp.Name = "spTitre";
                        sp.Tag = "MenuItemTitre";
                        // Besides its own panel, which the placement code forces into row 0, the
                        // title text is copied to the window's textBlockTitre.
                        textBlockTitre.Text = controle.Texte;
                        break;
                    case Type_Controle.Presentation:
                        textBlock = new TextBlock();
                        textBlock.Text = controle.Texte;
                        textBlock.TextAlignment = TextAlignment.Center;
                        textBlock.Width = controle.Taille;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        // Presentation text always takes a whole row.
                        saut_de_ligne = true;
                        sp.Children.Add(textBlock);
                        sp.Tag = "MenuItemPresentation";
                        break;
                    case Type_Controle.Texte:
                        textBlock = new TextBlock();
                        textBox = new MyTextBox();
                        textBlock.Text = controle.Nom;
                        textBox.Width = controle.Taille;
                        // Longueur caps how many characters can be typed, while Taille sets the
                        // box width.
                        textBox.MaxLength = controle.Longueur;
                        textBox.FontSize = _taille_texte;
                        textBox.Foreground = Brushes.Black;
                        textBox.FontFamily = _fonte_texte;
                        // The caption's Tag carries the required flag as a plain bool, which
                        // validerLeFormulaire reads back with a (bool) cast.
                        textBlock.Tag = controle.Obligatoire;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        // Example: Taille 150 gives 150 + 200 = 350, so the field stays half
                        // width. Taille 250 gives 450 > 400, so it takes a full row.
                        if (textBox.Width + lblTaille > 400) saut_de_ligne = true;
                        _listTextBox.Add(textBox);
                        sp.Children.Add(textBlock);
                        // When required and starred, the Label sits at index 1 and the box at
                        // index 2. Otherwise the caption is padded instead and the box sits at
                        // index 1.
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemTexte";
                        break;
                    case Type_Controle.Numerique:
                        textBlock = new TextBlock();
                        textBox = new MyTextBox();
                        textBlock.Text = controle.Nom;
                        // 123 is hint text, not a default answer. It is cleared on focus and read
                        // as unanswered when the form is checked.
                        textBox.Text = "123";
                        textBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                        textBox.Width = controle.Taille;
                        textBox.MaxLength = controle.Longueur;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        textBox.FontSize = _taille_texte;
                        textBox.Foreground = Brushes.Black;
                        textBox.FontFamily = _fonte_texte;
                        textBox.TextChanged += (sss, eee) =>
                        {
                            // conserver que les chiffres dans la boite de texte
                            var _thisTextBox = sss as MyTextBox;
                            string textInserted = _thisTextBox.Text;
                            // The filter runs after each change. If the text holds anything but
                            // digits, the character just before the caret (normally the one just
                            // typed) is removed and the caret put back. Example: typing x after 12
                            // gives 12x with the caret at 3, so index 2 is removed and 12 remains.
                            if (!Regex.Match(_thisTextBox.Text, "^[0-9]{0,}$").Success && textInserted != "")
                            {
                                int index = _thisTextBox.SelectionStart - 1;
                                _thisTextBox.Text = _thisTextBox.Text.Remove(index, 1);
                                _thisTextBox.SelectionStart = index;
                            }
                        };
                        textBlock.Tag = controle.Obligatoire;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        if (textBox.Width + lblTaille > 400) saut_de_ligne = true;
                        // Numeric boxes go into their own list so the timer tick can give them the
                        // 123 hint handling.
                        _listNumerique.Add(textBox);
                        sp.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            { Content = "*", Foreground = Brushes.Red, 
                            VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemNumerique";
                        break;
                    case Type_Controle.ZoneTexte:
                        textBlock = new TextBlock();
                        textBox = new MyTextBox();
                        textBlock.Text = controle.Nom;
                        textBox.Width = controle.Taille;
                        textBox.Height = controle.Hauteur;
                        // Hauteur fixes the height, and AcceptsReturn below lets Enter add new
                        // lines. This multiline box is handled as a plain text box for focus and
                        // validation.
                        textBox.MaxLength = controle.Longueur;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        textBox.AcceptsReturn = true;
                        textBox.FontSize = _taille_texte;
                        textBox.Foreground = Brushes.Black;
                        textBox.FontFamily = _fonte_texte;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Tag = controle.Obligatoire;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        if (textBox.Width + lblTaille > 400) saut_de_ligne = true;
                        _listTextBox.Add(textBox);
                        sp.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemZoneTexte";
                        break;
                    case Type_Controle.Email:
                        textBlock = new TextBlock();
                        textBox = new MyTextBox();
                        textBlock.Text = controle.Nom;
                        // The example address is hint text, swapped out on focus and restored when
                        // the box is left empty.
                        textBox.Text = "email@example.com";
                        textBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                        textBox.Width = controle.Taille;
                        textBox.MaxLength = 254;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        textBox.FontSize = _taille_texte;
                        textBox.Foreground = Brushes.Black;
                        textBox.FontFamily = _fonte_texte;
                        textBox.TextChanged += (sss, eee) =>
                        {
                            var _thisTextBox = sss as MyTextBox;
                            string textInserted = _thisTextBox.Text;
                            // Only letters, digits, underscore, @, dot and hyphen can be typed.
                            // The full address shape is checked only when the form is validated.
                            if (!Regex.Match(_thisTextBox.Text, @"^[0-9a-zA-Z_@.-]{0,}$").Success && textInserted != "")
                            {
                                int index = _thisTextBox.SelectionStart - 1;
                                _thisTextBox.Text = _thisTextBox.Text.Remove(index, 1);
                                _thisTextBox.SelectionStart = index;
                            }
                        };
                        textBlock.Tag = controle.Obligatoire;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        if (textBox.Width + lblTaille > 400) saut_de_ligne = true;
                        _listEmail.Add(textBox);
                        sp.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemEmail";
                        break;
                    case Type_Controle.Telephone:
                        textBlock = new TextBlock();
                        textBox = new MyTextBox();
                        textBlock.Text = controle.Nom;
                        textBox.Width = controle.Taille;
                        // At most 20 characters, limited by the filter below to digits, white
                        // space and hyphens. No format is checked when the form is validated.
                        textBox.MaxLength = 20;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        textBox.FontSize = _taille_texte;
                        textBox.Foreground = Brushes.Black;
                        textBox.FontFamily = _fonte_texte;
                        textBox.TextChanged += (sss, eee) =>
                        {
                            var _thisTextBox = sss as MyTextBox;
                            string textInserted = _thisTextBox.Text;
                            if (!Regex.Match(_thisTextBox.Text, @"^[0-9\s-]{0,}$").Success && textInserted != "")
                            {
                                int index = _thisTextBox.SelectionStart - 1;
                                _thisTextBox.Text = _thisTextBox.Text.Remove(index, 1);
                                _thisTextBox.SelectionStart = index;
                            }
                        };
                        textBlock.Tag = controle.Obligatoire;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        if (textBox.Width + lblTaille > 400) saut_de_ligne = true;
                        _listTextBox.Add(textBox);
                        sp.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemTelephone";
                        break;
                    // Only the first Carte control of a build takes the card panel. Once moved,
                    // its parent is no longer formulaire, so a second Carte control gets an empty
                    // panel that validation skips.
                    case Type_Controle.Carte:
                        // on place la carte de crédit emprunté dans le formulaire
                        if (borderCreditCard.Parent == formulaire)
                        {
                            // on prépare le customControle CreditCard
                            // On stocke si le control est obligatoire dans le tag
                            borderCreditCard.Tag = controle.Obligatoire;
                            // Date d'expiration
                            string[] tab = new string[12];
                            // Month names follow the first two letters of the UI language, with
                            // English for anything else. They are listed in calendar order, so
                            // SelectedIndex + 1 is the month number used by the pay handler.
                            string langue = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower().Substring(0, 2);
                            switch (langue)
                            {
                                case "ar":
                                    tab = new string[] { "يناير", "فبراير", "مارس", "أبريل", "مايو", "يونيو",
                                    "يوليو","أغسطس","سبتمبر","أكتوبر","نوفمبر","ديسمبر"};
                                    break;
                                case "fr":
                                    tab = new string[] { "janvier", "février", "mars", "avril", "mai", "juin",
                                    "juillet","août","septembre","octobre","novembre","décembre"};
                                    break;
                                case "es":
                                    tab = new string[] { "enero", "febrero", "marzo", "abril", "mayo", "junio",
                                    "julio","agosto","septiembre","octubre","noviembre","diciembre"};
                                    break;
                                default:    // on prend par défaul english language
                                    tab = new string[] { "january", "february", "march", "april", "may", "june",
                                    "july","august","september","october","november","december"};
                                    break;
                            }
                            ComboBox cbMois = ComboBorderCreditCardMois.Parent as ComboBox;
                            // Items is emptied before ItemsSource is set, since a ComboBox cannot
                            // take an items source while it holds its own items.
                            cbMois.Items.Clear();
                            cbMois.ItemsSource = tab;
                            cbMois.SelectedIndex = 0;
                            ComboBox cbAnnee = ComboBorderCreditCardAnnee.Parent as ComboBox;
                            cbAnnee.Items.Clear();
                            // Five years are offered: the current year and the four after it.
                            for (int i = DateTime.Now.Year; i < DateTime.Now.Year + 5; i++)
                            {
                                cbAnnee.Items.Add(i);
                            }
                            cbAnnee.SelectedIndex = 0;
                            // Up to 24 characters, which leaves room for the spaces the formatting
                            // below inserts between groups of four digits.
                            TextBoxBorderCreditCardNumber.MaxLength = 24;
                            TextBoxBorderCreditCardNumber.TextChanged += (ss, ee) =>
                            {
                                var sb = new StringBuilder(Regex.Replace(TextBoxBorderCreditCardNumber.Text.ToString(), @"\D", ""));
                                // All non-digits are dropped, then spaces are inserted from the
                                // last group back to the first so that earlier insertions do not
                                // shift later positions. Example: 12345678 gets a space at 8 and
                                // then at 4, giving 1234 5678 once the trailing space is trimmed.
                                // Sixteen digits give four groups of four.
                                foreach (var i in Enumerable.Reverse(Enumerable.Range(0, sb.Length / 4)))
                                    sb.Insert(4 * i + 4, " ");
                                // The assigned text is already formatted, so running this handler
                                // on it again yields the same string.
                                TextBoxBorderCreditCardNumber.Text = sb.ToString().Trim();
                                TextBoxBorderCreditCardNumber.CaretIndex = sb.Length;
                            };
                            TextBoxBorderCreditCardNumber.GotFocus += (ss, ee) =>
                            {
                                // Bold marks the card box in use. The focus handlers also clear
                                // the yellow validation highlight.
                                TextBoxBorderCreditCardNumber.FontWeight = FontWeights.Bold;
                                TextBoxBorderCreditCardNumber.Background = Brushes.White;
                                if (config.Configuration.AfficherClavier) _frmClavier.Show(TextBoxBorderCreditCardNumber, true);
                            };
                            TextBoxBorderCreditCardNumber.LostFocus += (ss, ee) =>
                            {
                                TextBoxBorderCreditCardNumber.FontWeight = FontWeights.Normal;
                            };
                            TextBoxBorderCreditCardSecurity.MaxLength = 4;
                            TextBoxBorderCreditCardSecurity.GotFocus += (ss, ee) =>
                            {
                                TextBoxBorderCreditCardSecurity.FontWeight = FontWeights.Bold;
                                // The localized three-digit hint in the security box behaves like
                                // the numeric hint: it is cleared on focus, restored when left
                                // empty, and counted as empty by validation.
                                if (TextBoxBorderCreditCardSecurity.Text == Messages.CREDIT_CARD_3DIGITS) TextBoxBorderCreditCardSecurity.Text = "";
                                TextBoxBorderCreditCardSecurity.Background = Brushes.White;
                                if (config.Configuration.AfficherClavier) _frmClavier.Show(TextBoxBorderCreditCardSecurity, true);
                            };
                            TextBoxBorderCreditCardSecurity.LostFocus += (ss, ee) =>
                            {
                                TextBoxBorderCreditCardSecurity.FontWeight = FontWeights.Normal;
                                if (TextBoxBorderCreditCardSecurity.Text == "") TextBoxBorderCreditCardSecurity.Text = Messages.CREDIT_CARD_3DIGITS;
                            };
                            TextBoxBorderCreditCardSecurity.TextChanged += (ss, ee) =>
                            {
                                // conserver que les chiffres dans la boite de texte
                                var _thisTextBox = ss as TextBox;
                                string textInserted = _thisTextBox.Text;
                                // Same digits-only filter as the numeric fields, with a guard for
                                // a caret at position 0.
                                if (!Regex.Match(_thisTextBox.Text, "^[0-9]{0,}$").Success && textInserted != "")
                                {
                                    int index = _thisTextBox.SelectionStart - 1;
                                    if (index > -1)
                                    {
                                        _thisTextBox.Text = _thisTextBox.Text.Remove(index, 1);
                                        _thisTextBox.SelectionStart = index;
                                    }
                                }
                            };
                            TextBoxBorderCreditCardName.MaxLength = 30;
                            TextBoxBorderCreditCardName.GotFocus += (ss, ee) =>
                            {
                                TextBoxBorderCreditCardName.FontWeight = FontWeights.Bold;
                                TextBoxBorderCreditCardName.Background = Brushes.White;
                                if (config.Configuration.AfficherClavier) _frmClavier.Show(TextBoxBorderCreditCardName, true);
                            };
                            TextBoxBorderCreditCardName.LostFocus += (ss, ee) =>
                            {
                                TextBoxBorderCreditCardName.FontWeight = FontWeights.Normal;
                            };
                            TextBoxBorderCreditCardName.TextChanged += (ss, ee) =>
                            {
                                var _thisTextBox = ss as TextBox;
                                string textInserted = _thisTextBox.Text;
                                // Letters, spaces, apostrophes and hyphens only. The pattern also
                                // stops at 26 characters, so a 27th character is removed even
                                // though MaxLength allows 30.
                                if (!Regex.Match(_thisTextBox.Text, @"^[a-zA-Z\s'-]{0,26}$").Success && textInserted != "")
                                {
                                    int index = _thisTextBox.SelectionStart - 1;
                                    _thisTextBox.Text = _thisTextBox.Text.Remove(index, 1);
                                    _thisTextBox.SelectionStart = index;
                                }
                            };
                            // Pay button: the number is reduced to digits, and the expiry becomes
                            // the year, a hyphen and a two-digit month, so the fourth month gives
                            // -04. A card object is built only for the checked card type and stays
                            // null when none is checked. The form is first checked without saving.
                            // Then the card, and a trimmed name of 2 to 26 allowed characters, are
                            // checked. Only after that is the form validated again with saving.
                            boutonPayer.Click += (ss, ee) =>
                            {
                                CreditCard creditCard = null;
                                var numeroCarte = Regex.Replace(TextBoxBorderCreditCardNumber.Text, @"\D", string.Empty);
                                var annee = cbAnnee.Text;
                                var separateur = "-";
                                var dateExpiration = annee + separateur + (cbMois.SelectedIndex + 1).ToString("00");
                                var codeSecurite = TextBoxBorderCreditCardSecurity.Text;
                                var nom = TextBoxBorderCreditCardName.Text;
                                var prix = TextBlockCartePrix.Text;
                                if (RadioButtonCarte1.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.AmericanExpress, numeroCarte, dateExpiration, codeSecurite);
                                else if (RadioButtonCarte2.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.DinersClub, numeroCarte, dateExpiration, codeSecurite);
                                else if (RadioButtonCarte3.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.Discover, numeroCarte, dateExpiration, codeSecurite);
                                else if (RadioButtonCarte4.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.JCB, numeroCarte, dateExpiration, codeSecurite);
                                else if (RadioButtonCarte5.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.Maestro, numeroCarte, dateExpiration, codeSecurite);
                                else if (RadioButtonCarte6.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.MasterCard, numeroCarte, dateExpiration, codeSecurite);
                                else if (RadioButtonCarte7.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.Visa, numeroCarte, dateExpiration, codeSecurite);
                                else if (RadioButtonCarte8.IsChecked == true) creditCard = CreditCard.GetCardByType(CardType.VisaElectron, numeroCarte, dateExpiration, codeSecurite);
                                // on valide qu'il y a les informations pour la carte
                                if (!validerLeFormulaire(false, numeroCarte, dateExpiration, nom, prix)) return;
                                // on valide l'autho
                                if (creditCard == null || !creditCard.IsValid() || !Regex.Match(nom.Trim(), @"^[a-zA-Z\s'-]{2,26}$").Success)
                                {
                                    // A rejected card gets a modal box. The window stays open so
                                    // the details can be corrected.
                                    SystemSounds.Asterisk.Play();
                                    msgBox = new MsgBox();
                                    msgBox.OK_ANNULER = false;
                                    msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png";
                                    msgBox.TITRE = Messages.CARTE_INVALIDE_TITRE;
                                    msgBox.MESSAGE = Messages.CARTE_INVALIDE;
                                    msgBox.ShowDialog();
                                    msgBox.Close();

                                    return;
                                }
                                else
                                {
                                    // Runs the whole validation again and, when it passes, saves,
                                    // thanks the visitor and closes the window. The card values
                                    // are passed so they are stored with the other answers.
                                    validerLeFormulaire(true, numeroCarte, dateExpiration, nom, prix);
                                }
                            };
                            // On affiche les moyens de paiement demandés
                            foreach (int carteMoyenPaiement in controle.CarteMoyensPaiement)
                            {
                                ((RadioButton)spBoutonsCartes.FindName("RadioButtonCarte" + carteMoyenPaiement)).Visibility = Visibility.Visible;
                            }
                            // le prix de la commande
                            TextBlockCartePrix.Visibility = Visibility.Collapsed;
                            // Each number in CarteMoyensPaiement has just revealed the button
                            // named RadioButtonCarte plus that number, so values 1 to 8 choose
                            // among the eight card-type buttons. The price line is shown only when
                            // CartePrix is not blank.
                            if (controle.CartePrix.Trim().Length > 0)
                            {
                                TextBlockCartePrix.Text = controle.CartePrix;
                                TextBlockCartePrix.Visibility = Visibility.Visible;
                            }
                            // The pay button's caption and the legal text come from the control.
                            // Markers in that text become links next.
                            LabelPayer.Content = controle.CarteBouton;
                            TextBlockBorderCreditCardMentions.Text = controle.CarteMentionsLegales;
                            // Each marker found by ChercheExpression is wrapped in a Hyperlink,
                            // and its text is replaced with the configured value. The Tag keeps
                            // the marker so Hyperlink_Click knows what to show. Only the first
                            // occurrence of each marker is converted. Example: Read our {terms of
                            // service} shows the conditions title as a link.
                            pointer = ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{company}");
                            if (pointer != null)
                            {
                                TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{company}".Length));
                                _hyperlinkSociete = new Hyperlink(range.Start, range.End);
                                _hyperlinkSociete.IsEnabled = true;
                                _hyperlinkSociete.Foreground = Brushes.Blue;
                                _hyperlinkSociete.Inlines.Clear();
                                _hyperlinkSociete.Inlines.Add(new Run(_societe));
                                _hyperlinkSociete.Click += Hyperlink_Click;
                                _hyperlinkSociete.Tag = "{company}";
                            }
                            pointer = ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{website}");
                            if (pointer != null)
                            {
                                TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{website}".Length));
                                _hyperlinkSiteWeb = new Hyperlink(range.Start, range.End);
                                _hyperlinkSiteWeb.IsEnabled = true;
                                _hyperlinkSiteWeb.Foreground = Brushes.Blue;
                                _hyperlinkSiteWeb.Inlines.Clear();
                                _hyperlinkSiteWeb.Inlines.Add(new Run(_siteWeb));
                                _hyperlinkSiteWeb.Click += Hyperlink_Click;
                                _hyperlinkSiteWeb.Tag = "{website}";
                            }
                            pointer = ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{privacy policy}");
                            if (pointer != null)
                            {
                                TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{privacy policy}".Length));
                                _hyperlinkConfidentialite = new Hyperlink(range.Start, range.End);
                                _hyperlinkConfidentialite.IsEnabled = true;
                                _hyperlinkConfidentialite.Foreground = Brushes.Blue;
                                _hyperlinkConfidentialite.Inlines.Clear();
                                _hyperlinkConfidentialite.Inlines.Add(new Run(_confidentialiteLabel));
                                _hyperlinkConfidentialite.Click += Hyperlink_Click;
                                _hyperlinkConfidentialite.Tag = "{privacy policy}";
                            }
                            pointer = ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{terms of service}");
                            if (pointer != null)
                            {
                                TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{terms of service}".Length));
                                _hyperlinkConditions = new Hyperlink(range.Start, range.End);
                                _hyperlinkConditions.IsEnabled = true;
                                _hyperlinkConditions.Foreground = Brushes.Blue;
                                _hyperlinkConditions.Inlines.Clear();
                                _hyperlinkConditions.Inlines.Add(new Run(_conditionsLabel));
                                _hyperlinkConditions.Click += Hyperlink_Click;
                                _hyperlinkConditions.Tag = "{terms of service}";
                            }
                            // on détache la carte du formulaire principal pour l'affecter au control
                            formulaire.Children.Remove(borderCreditCard);
                            sp.Children.Add(borderCreditCard);
                            sp.Name = "spCreditCard";
                            borderCreditCard.Visibility = Visibility.Visible;
                        }
                        sp.Tag = "MenuItemCarte";
                        break;
                    case Type_Controle.Nombre:
                        textBlock = new TextBlock();
                        textBlock.Text = controle.Nom;
                        textBlock.Tag = controle.Obligatoire;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        textBlock2 = new TextBlock();
                        textBlock2.Text = controle.Unite;
                        textBlock2.VerticalAlignment = VerticalAlignment.Center;
                        textBlock2.Padding = new Thickness(10, 0, 10, 0);
                        textBlock2.FontSize = _taille_texte;
                        textBlock2.Foreground = _couleur_texte;
                        textBlock2.FontFamily = _fonte_texte;
                        // The up/down starts at Minimum and has a fixed size. No width check
                        // applies, so a number field is always half width.
                        numericUpDown = new ControlNumericUpDown();
                        numericUpDown.Max = controle.Maximum;
                        numericUpDown.Min = controle.Minimum;
                        numericUpDown.Value = controle.Minimum;
                        numericUpDown.Height = 20;
                        numericUpDown.Width = 110;
                        _listUpDown.Add(numericUpDown);
                        sp.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(numericUpDown);
                        sp.Children.Add(textBlock2);
                        sp.Tag = "MenuItemNombre";
                        break;
                    case Type_Controle.Date:
                        textBlock = new TextBlock();
                        datePicker = new DatePicker();
                        textBlock.Text = controle.Nom;
                        textBlock.Tag = controle.Obligatoire;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        // A required date starts empty, so the visitor has to choose one.
                        datePicker.SelectedDate = controle.Obligatoire ? (DateTime?)null : DateTime.Now;
                        datePicker.SelectedDateFormat = DatePickerFormat.Long;
                        datePicker.FirstDayOfWeek = DayOfWeek.Monday;
                        datePicker.FontSize = _taille_texte;
                        datePicker.Foreground = Brushes.Black;
                        datePicker.FontFamily = _fonte_texte;
                        sp.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(datePicker);
                        sp.Tag = "MenuItemDate";
                        break;
                    case Type_Controle.Liste:
                        textBlock = new TextBlock();
                        comboBox = new ComboBox();
                        textBlock.Text = controle.Nom;
                        // With Taille 0 or less the width stays unset (NaN), and NaN + 200 > 400
                        // is false, so the list stays half width.
                        if (controle.Taille > 0) comboBox.Width = controle.Taille;
                        // The Tag here is an anonymous object. validerLeFormulaire reads its
                        // Obligatoire member through dynamic.
                        textBlock.Tag = new { Obligatoire = controle.Obligatoire, Taille = controle.Taille, Liste = controle.Liste };
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = lblTaille;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        if (comboBox.Width + lblTaille > 400) saut_de_ligne = true;
                        comboBox.Items.Clear();
                        // Splitting on the characters of Environment.NewLine splits on \r and on
                        // \n separately, so A\r\nB gives A, an empty entry and B. Blank entries
                        // are skipped. The first option is then preselected, so a required list
                        // passes unless it has no options.
                        string[] options = controle.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        foreach (string option in options)
                        {
                            if (option.Trim() != string.Empty)
                                comboBox.Items.Add(option.Trim());
                        }
                        comboBox.SelectedIndex = 0;
                        comboBox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                        comboBox.FontSize = _taille_texte;
                        comboBox.Foreground = Brushes.Black;
                        comboBox.FontFamily = _fonte_texte;
                        sp.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            sp.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        else
                            textBlock.Padding = new Thickness(10, 0, 10, 0);
                        sp.Children.Add(comboBox);
                        sp.Tag = "MenuItemListe";
                        break;
                    case Type_Controle.Option:
                        textBlock = new TextBlock();
                        textBlock.Text = controle.Nom;
                        textBlock.Tag = new { Obligatoire = controle.Obligatoire, Taille = controle.Taille, Liste = controle.Liste };
                        textBlock.TextAlignment = TextAlignment.Left;
                        textBlock.TextWrapping = TextWrapping.WrapWithOverflow;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        // The caption and star share a horizontal WrapPanel of width 200, or
                        // Taille when positive. The choices stack under it in a vertical
                        // WrapPanel, which becomes the panel's only child and is what validation
                        // reads.
                        WrapPanel wrapPanel1 = new WrapPanel();
                        wrapPanel1.Orientation = Orientation.Horizontal;
                        wrapPanel1.Width = 200;
                        if (controle.Taille > 0) wrapPanel1.Width = controle.Taille;
                        if (wrapPanel1.Width > 400) saut_de_ligne = true;
                        wrapPanel1.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            wrapPanel1.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        WrapPanel wrapPanelPrincipal = new WrapPanel();
                        wrapPanelPrincipal.Orientation = Orientation.Vertical;
                        wrapPanelPrincipal.Children.Add(wrapPanel1);
                        string[] options1 = controle.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        numero_option++;
                        for (int i = 0; i < options1.Length; i++)
                        {
                            if (options1[i].Trim().Length > 0)
                            {
                                RadioButton radioButton = new RadioButton();
                                radioButton.Style = (Style)this.Resources["radioButtonOnOff"];
                                radioButton.Content = options1[i].Trim();
                                // GroupName makes the buttons exclusive only within this control.
                                // Name joins the group number and the line index, counting skipped
                                // blank lines. Example: group 2 with the lines A, empty, B gives
                                // Groupe20 and Groupe22.
                                radioButton.GroupName = "Groupe" + numero_option;
                                radioButton.Name = "Groupe" + numero_option + i;
                                radioButton.Margin = new Thickness(0, 3, 0, 3);
                                radioButton.FontSize = _taille_texte;
                                radioButton.Foreground = _couleur_texte;
                                radioButton.FontFamily = _fonte_texte;
                                wrapPanelPrincipal.Children.Add(radioButton);
                            }
                        }
                        sp.Children.Add(wrapPanelPrincipal);
                        sp.Tag = "MenuItemOption";
                        break;
                    case Type_Controle.Cocher:
                        textBlock = new TextBlock();
                        textBlock.Text = controle.Nom;
                        textBlock.Tag = new { Obligatoire = controle.Obligatoire, Taille = controle.Taille, Liste = controle.Liste };
                        textBlock.TextAlignment = TextAlignment.Left;
                        textBlock.TextWrapping = TextWrapping.WrapWithOverflow;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        WrapPanel wrapPanel2 = new WrapPanel();
                        wrapPanel2.Orientation = Orientation.Horizontal;
                        wrapPanel2.Width = 200;
                        if (controle.Taille > 0) wrapPanel2.Width = controle.Taille;
                        if (wrapPanel2.Width > 400) saut_de_ligne = true;
                        wrapPanel2.Children.Add(textBlock);
                        if (_afficherEtoile && controle.Obligatoire)
                        {
                            wrapPanel2.Children.Add(new System.Windows.Controls.Label()
                            {
                                Content = "*",
                                Foreground = Brushes.Red,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                FontWeight = FontWeights.Bold
                            });
                        }
                        WrapPanel wrapPanelPrincipal2 = new WrapPanel();
                        wrapPanelPrincipal2.Orientation = Orientation.Vertical;
                        wrapPanelPrincipal2.Children.Add(wrapPanel2);
                        // Check boxes are built like the radio buttons and share the same group
                        // counter. They have no group, so any number can be ticked.
                        string[] options2 = controle.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        numero_option++;
                        for (int i = 0; i < options2.Length; i++)
                        {
                            if (options2[i].Trim().Length > 0)
                            {
                                checkBox = new CheckBox();
                                checkBox.Style = (Style)this.Resources["checkboxOnOff"];
                                checkBox.Content = options2[i].Trim();
                                checkBox.Name = "Groupe" + numero_option + i;
                                checkBox.Margin = new Thickness(0, 3, 0, 3);
                                checkBox.FontSize = _taille_texte;
                                checkBox.Foreground = _couleur_texte;
                                checkBox.FontFamily = _fonte_texte;
                                wrapPanelPrincipal2.Children.Add(checkBox);
                            }
                        }
                        sp.Children.Add(wrapPanelPrincipal2);
                        sp.Tag = "MenuItemCocher";
                        break;
                    // An empty bold line that gives a vertical gap. It has no width check, so it
                    // is placed like a half-width panel and adds no data.
                    case Type_Controle.Blanc:
                        textBlock = new TextBlock();
                        textBlock.Text = "";
                        textBlock.FontWeight = FontWeights.Bold;
                        textBlock.FontSize = 24;
                        textBlock.TextAlignment = TextAlignment.Center;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        sp.Children.Add(textBlock);
                        sp.Name = "spBlanc";
                        sp.Tag = "MenuItemBlanc";
                        break;
                    case Type_Controle.Separateur:
                        rectangle = new Rectangle();
                        rectangle.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        rectangle.Height = 1;
                        // A thin fixed-width line. It always takes a whole row, because
                        // saut_de_ligne is set below.
                        rectangle.Width = 303;
                        rectangle.Margin = new Thickness(3);
                        rectangle.Stroke = Brushes.Black;
                        sp.Children.Add(rectangle);
                        sp.Name = "spSeparateur";
                        sp.Tag = "MenuItemSeparateur";
                        saut_de_ligne = true;
                        break;
                    case Type_Controle.Bouton:
                        System.Windows.Controls.Label labelBoutonControle = new System.Windows.Controls.Label();
                        labelBoutonControle.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        labelBoutonControle.FontWeight = FontWeights.Bold;
                        labelBoutonControle.Foreground = System.Windows.Media.Brushes.DarkTurquoise;
                        labelBoutonControle.Style = this.Resources["Style5"] as Style;
                        labelBoutonControle.Content = controle.Nom;

                        Bouton = new Button();
                        Bouton.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        Bouton.VerticalAlignment = VerticalAlignment.Top;
                        Bouton.Content = labelBoutonControle;
                        // The button takes Taille as its width only when positive, and always
                        // takes Hauteur as its height.
                        if (controle.Taille > 0) Bouton.Width = controle.Taille;
                        Bouton.Height = controle.Hauteur;
                        Bouton.Padding = new Thickness(10, 0, 10, 0);
                        Bouton.Style = this.Resources["FlatButtonStyle"] as Style;
                        // On n'affiche pas le bouton payer de la carte de crédit
                        boutonPayer.Visibility = Visibility.Collapsed;
                        // The configured button checks and saves the whole form with no card
                        // values. Its presence also hides the card panel's own pay button.
                        Bouton.Click += (s, e) =>
                        {
                            validerLeFormulaire(true);
                        };
                        saut_de_ligne = true;
                        sp.Children.Add(Bouton);
                        sp.Name = "spBouton";
                        sp.Tag = "MenuItemBouton";
                        break;
                    case Type_Controle.Consentement:
                        // Markers become links the same way as in the card's legal text. With
                        // Confirmation set, the text becomes the content of a check box that must
                        // be ticked to submit, whatever Obligatoire says. Without it, the text is
                        // only shown.
                        string texteControle = controle.Texte.Trim();
                        textBlock = new TextBlock();
                        textBlock.Text = texteControle;
                        pointer = ChercheExpression(textBlock.ContentStart, "{company}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{company}".Length));
                            _hyperlinkSociete = new Hyperlink(range.Start, range.End);
                            _hyperlinkSociete.IsEnabled = true;
                            _hyperlinkSociete.Foreground = Brushes.Blue;
                            _hyperlinkSociete.Inlines.Clear();
                            _hyperlinkSociete.Inlines.Add(new Run(_societe));
                            _hyperlinkSociete.Click += Hyperlink_Click;
                            _hyperlinkSociete.Tag = "{company}";
                        }
                        pointer = ChercheExpression(textBlock.ContentStart, "{website}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{website}".Length));
                            _hyperlinkSiteWeb = new Hyperlink(range.Start, range.End);
                            _hyperlinkSiteWeb.IsEnabled = true;
                            _hyperlinkSiteWeb.Foreground = Brushes.Blue;
                            _hyperlinkSiteWeb.Inlines.Clear();
                            _hyperlinkSiteWeb.Inlines.Add(new Run(_siteWeb));
                            _hyperlinkSiteWeb.Click += Hyperlink_Click;
                            _hyperlinkSiteWeb.Tag = "{website}";
                        }
                        pointer = ChercheExpression(textBlock.ContentStart, "{privacy policy}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{privacy policy}".Length));
                            _hyperlinkConfidentialite = new Hyperlink(range.Start, range.End);
                            _hyperlinkConfidentialite.IsEnabled = true;
                            _hyperlinkConfidentialite.Foreground = Brushes.Blue;
                            _hyperlinkConfidentialite.Inlines.Clear();
                            _hyperlinkConfidentialite.Inlines.Add(new Run(_confidentialiteLabel));
                            _hyperlinkConfidentialite.Click += Hyperlink_Click;
                            _hyperlinkConfidentialite.Tag = "{privacy policy}";
                        }
                        pointer = ChercheExpression(textBlock.ContentStart, "{terms of service}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{terms of service}".Length));
                            _hyperlinkConditions = new Hyperlink(range.Start, range.End);
                            _hyperlinkConditions.IsEnabled = true;
                            _hyperlinkConditions.Foreground = Brushes.Blue;
                            _hyperlinkConditions.Inlines.Clear();
                            _hyperlinkConditions.Inlines.Add(new Run(_conditionsLabel));
                            _hyperlinkConditions.Click += Hyperlink_Click;
                            _hyperlinkConditions.Tag = "{terms of service}";
                        }
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = controle.Taille;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        if (controle.Confirmation)
                        {
                            checkBox = new CheckBox();
                            checkBox.FontSize = _taille_texte;
                            checkBox.Foreground = _couleur_texte;
                            checkBox.FontFamily = _fonte_texte;
                            checkBox.Content = textBlock;
                            checkBox.Style = this.Resources["checkboxOnOff"] as Style;
                            sp.Children.Add(checkBox);
                        }
                        else
                            sp.Children.Add(textBlock);
                        saut_de_ligne = true;
                        sp.Tag = "MenuItemConsentement";
                        break;
                    case Type_Controle.Informations:
                        // Same marker handling as the consent text. Information text always takes
                        // a whole row and adds no data.
                        texteControle = controle.Texte.Trim();
                        textBlock = new TextBlock();
                        textBlock.Text = texteControle;
                        pointer = ChercheExpression(textBlock.ContentStart, "{company}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{company}".Length));
                            _hyperlinkSociete = new Hyperlink(range.Start, range.End);
                            _hyperlinkSociete.IsEnabled = true;
                            _hyperlinkSociete.Foreground = Brushes.Blue;
                            _hyperlinkSociete.Inlines.Clear();
                            _hyperlinkSociete.Inlines.Add(new Run(_societe));
                            _hyperlinkSociete.Click += Hyperlink_Click;
                            _hyperlinkSociete.Tag = "{company}";
                        }
                        pointer = ChercheExpression(textBlock.ContentStart, "{website}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{website}".Length));
                            _hyperlinkSiteWeb = new Hyperlink(range.Start, range.End);
                            _hyperlinkSiteWeb.IsEnabled = true;
                            _hyperlinkSiteWeb.Foreground = Brushes.Blue;
                            _hyperlinkSiteWeb.Inlines.Clear();
                            _hyperlinkSiteWeb.Inlines.Add(new Run(_siteWeb));
                            _hyperlinkSiteWeb.Click += Hyperlink_Click;
                            _hyperlinkSiteWeb.Tag = "{website}";
                        }
                        pointer = ChercheExpression(textBlock.ContentStart, "{privacy policy}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{privacy policy}".Length));
                            _hyperlinkConfidentialite = new Hyperlink(range.Start, range.End);
                            _hyperlinkConfidentialite.IsEnabled = true;
                            _hyperlinkConfidentialite.Foreground = Brushes.Blue;
                            _hyperlinkConfidentialite.Inlines.Clear();
                            _hyperlinkConfidentialite.Inlines.Add(new Run(_confidentialiteLabel));
                            _hyperlinkConfidentialite.Click += Hyperlink_Click;
                            _hyperlinkConfidentialite.Tag = "{privacy policy}";
                        }
                        pointer = ChercheExpression(textBlock.ContentStart, "{terms of service}");
                        if (pointer != null)
                        {
                            TextRange range = new TextRange(pointer, pointer.GetPositionAtOffset("{terms of service}".Length));
                            _hyperlinkConditions = new Hyperlink(range.Start, range.End);
                            _hyperlinkConditions.IsEnabled = true;
                            _hyperlinkConditions.Foreground = Brushes.Blue;
                            _hyperlinkConditions.Inlines.Clear();
                            _hyperlinkConditions.Inlines.Add(new Run(_conditionsLabel));
                            _hyperlinkConditions.Click += Hyperlink_Click;
                            _hyperlinkConditions.Tag = "{terms of service}";
                        }
                        textBlock.Width = controle.Taille;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.FontSize = _taille_texte;
                        textBlock.Foreground = _couleur_texte;
                        textBlock.FontFamily = _fonte_texte;
                        saut_de_ligne = true;
                        sp.Children.Add(textBlock);
                        sp.Tag = "MenuItemInformations";
                        break;
                }
                // Placement on the two-column grid. Half-width panels fill column 0
                // (right-aligned, toward the middle), then column 1 (left-aligned), then move on
                // to the next row. Full-width panels span both columns, centred.
                sp.Margin = new Thickness(20, 10, 20, 10);
                sp.Orientation = Orientation.Horizontal;
                Grid.SetColumn(sp, _col);
                Grid.SetRow(sp, _row);
                // The title goes to row 0 without changing _row.
                if ((string)sp.Tag == "MenuItemTitre")
                {
                    Grid.SetRow(sp, 0);
                }
                if (saut_de_ligne || (string)sp.Tag == "MenuItemPresentation"
                    || (string)sp.Tag == "MenuItemCarte")
                {
                    _col = 0;
                }
                // Example: starting at row 1, two fields of width 150 fill row 1 and leave _row at
                // 2. A full-width panel then raises _row to 3, sits there, and leaves _row at 4,
                // so row 2 stays empty as a gap. A field alone in column 0 before a full-width
                // panel leaves column 1 of its row empty.
                if (((string)sp.Tag == "MenuItemTitre" || (string)sp.Tag == "MenuItemSeparateur" ||
                    (string)sp.Tag == "MenuItemPresentation" || (string)sp.Tag == "MenuItemCarte") || saut_de_ligne)
                {
                    _col = 0;
                    Grid.SetColumnSpan(sp, 2);
                    Grid.SetColumn(sp, 0);
                    sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    // Among the full-width cases only the title skips this row bump, because it is
                    // fixed in row 0.
                    if ((string)sp.Tag == "MenuItemCarte" || saut_de_ligne)
                    {
                        _row++;
                        Grid.SetRow(sp, _row);
                        _row++;
                    }
                }
                else
                {
                    if (_col == 0)
                    {
                        sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        _col = 1;
                    }
                    else
                    {
                        sp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        _col = 0;
                        _row++;
                    }
                }
                gridChamps.Children.Add(sp);
                // Keeps the horizontal scroll position centred while panels are added.
                scrollViewerFormulaire.ScrollToHorizontalOffset(scrollViewerFormulaire.ScrollableWidth / 2);
            }
        }

        // Bouton Fermer
        private void bouttonFermer_Click(object sender, RoutedEventArgs e)
        {
            // Stamps utilisateur_actif with the current time before closing. The constructor had
            // set it 15 minutes ahead.
            Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
            Close();
        }

        /// <summary>
        /// Shows the full terms text as a long message titled with the terms label. Each call
        /// builds a new modal MsgBox.
        /// </summary>
        private void TextBlockConditions_MouseUp(object sender, MouseButtonEventArgs e)
        {
            string Texte = _conditions;
            string Titre = _conditionsLabel;
            msgBox = new MsgBox();
            msgBox.LONG_MESSAGE = Texte;
            msgBox.OK_ANNULER = false;
            msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-icons-1294597_640.png";
            msgBox.TITRE = Titre;
            msgBox.ShowDialog();
            msgBox.Close();
        }

        /// <summary>
        /// Same as the terms handler, for the privacy text and its title.
        /// </summary>
        private void TextBlockConfidentialite_MouseUp(object sender, MouseButtonEventArgs e)
        {
            string Texte = _confidentialite;
            string Titre = _confidentialiteLabel;
            msgBox = new MsgBox();
            msgBox.LONG_MESSAGE = Texte;
            msgBox.OK_ANNULER = false;
            msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-icons-1294597_640.png";
            msgBox.TITRE = Titre;
            msgBox.ShowDialog();
            msgBox.Close();
        }

        /// <summary>
        /// Shows the web site text as a short message under the company name.
        /// </summary>
        private void TextBlockSiteWeb_MouseUp(object sender, MouseButtonEventArgs e)
        {
            string Texte = _siteWeb;
            string Titre = _societe;
            msgBox = new MsgBox();
            msgBox.MESSAGE = Texte;
            msgBox.OK_ANNULER = false;
            msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-icons-1294597_640.png";
            msgBox.TITRE = Titre;
            msgBox.ShowDialog();
            msgBox.Close();
        }

        /// <summary>
        /// Walks forward from index one context position at a time. At each text position it
        /// searches the rest of that run for chaine, and returns the position of the first
        /// character of the first match, or null at the end. Each run is searched on its own, so a
        /// match must lie inside one run. Example: a run holding See {website} now with chaine
        /// {website} gives offset 4, and the pointer four symbols on is returned.
        /// </summary>
        private TextPointer ChercheExpression(TextPointer index, string chaine)
        {
            while (index != null)
            {
                if (index.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    int offset = index.GetTextInRun(LogicalDirection.Forward).IndexOf(chaine);

                    if (offset >= 0)
                    {
                        return index.GetPositionAtOffset(offset);
                    }
                }

                index = index.GetNextContextPosition(LogicalDirection.Forward);
            }

            return null;
        }

        /// <summary>
        /// Picks the box text from the link's Tag. {company} and {website} both show the site text
        /// as a short message under the company name. Privacy and terms show their long texts under
        /// their titles. A link with any other Tag gets an empty box.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string Titre = "";
            string Texte = "";
            msgBox = new MsgBox();
            switch ((sender as Hyperlink).Tag as string)
            {
                case "{company}":
                    Titre = _societe;
                    Texte = _siteWeb;
                    msgBox.MESSAGE = Texte;
                    break;
                case "{privacy policy}":
                    Texte = _confidentialite;
                    Titre = _confidentialiteLabel;
                    msgBox.LONG_MESSAGE = Texte;
                    break;
                case "{terms of service}":
                    Texte = _conditions;
                    Titre = _conditionsLabel;
                    msgBox.LONG_MESSAGE = Texte;
                    break;
                case "{website}":
                    Titre = _societe;
                    Texte = _siteWeb;
                    msgBox.MESSAGE = Texte;
                    break;
            }
            msgBox.OK_ANNULER = false;
            msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-icons-1294597_640.png";
            msgBox.TITRE = Titre;
            msgBox.ShowDialog();
            msgBox.Close();
        }

        /// <summary>
        /// Marks a field that failed validation. It paints the field yellow, attaches the shared
        /// tooltip to its right with message or the generic required-field text, scrolls it into
        /// view and starts the five-second close timer. Apart from TextBox, the tests match exact
        /// types only; option and check-box groups arrive as their WrapPanel and are painted as a
        /// whole.
        /// </summary>
        private void showToolTip(FrameworkElement element, string message = "")
        {
            // The fields are MyTextBox, so the test takes any TextBox.
            if (element is TextBox)
                ((TextBox)element).Background = Brushes.Yellow;
            else if (element.GetType() == typeof(DatePicker))
                ((DatePicker)element).Background = Brushes.Yellow;
            else if (element.GetType() == typeof(CheckBox))
                ((CheckBox)element).Background = Brushes.Yellow;
            else if (element.GetType() == typeof(RadioButton))
                ((RadioButton)element).Background = Brushes.Yellow;
            else if (element.GetType() == typeof(WrapPanel))
                ((WrapPanel)element).Background = Brushes.Yellow;
            else if (element.GetType() == typeof(ComboBox))
                ((ComboBox)element).Background = Brushes.Yellow;
            element.ToolTip = _toolTip;
            element.BringIntoView();
            _toolTip.HasDropShadow = true;
            _toolTip.Placement = PlacementMode.Right;
            _toolTip.PlacementTarget = element;
            _toolTip.Content = message == "" ? Messages.CHAMP_OBLIGATOIRE : message;
            _toolTip.IsOpen = true;
            _timerToolTip.Start();
        }

        /// <summary>
        /// Checks the panels in grid order and returns false at the first failing field, after
        /// highlighting it; nothing is saved then. Each field adds its strings to donnees in that
        /// order, so the saved array follows the form's config. With sauver true the answers are
        /// encrypted and stored, and a successful save closes the window. Only the pay handler
        /// passes card values; other callers leave them empty.
        /// </summary>
        private bool validerLeFormulaire(bool sauver = false, string numeroCarte = "", string dateExpiration = "", string nom = "", string prix = "")
        {
            List<string> donnees = new List<string>();
            // Every child of gridChamps is a StackPanel built by chargerLesControles, and its Tag
            // selects how it is read.
            foreach (StackPanel stackPanel in gridChamps.Children)
            {
                // Panels for titles, presentation, blanks, separators, buttons and information
                // text match no case and add nothing.
                string tag = (string)stackPanel.Tag;
                switch (tag)
                {
                    case "MenuItemTexte":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            // The input sits at index 1, or at index 2 when a star Label comes
                            // before it.
                            TextBox textBox = stackPanel.Children[1] as TextBox;
                            if(textBox==null)
                                textBox = (TextBox)stackPanel.Children[2];
                            if ((bool)textBlock.Tag && textBox.Text.Trim() == string.Empty)
                            {
                                showToolTip(textBox);
                                return false;
                            }
                            else
                            {
                                // Optional boxes add their text even when empty, so every field
                                // keeps its place in the array.
                                donnees.Add(textBox.Text);
                            }
                        }
                        break;
                    case "MenuItemNumerique":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            TextBox textBox = stackPanel.Children[1] as TextBox;
                            if (textBox == null)
                                textBox = (TextBox)stackPanel.Children[2];
                            // A required number fails when it is empty or still shows the hint
                            // 123.
                            if ((bool)textBlock.Tag)
                            {
                                if(textBox.Text.Trim() == string.Empty || textBox.Text.Trim()=="123")
                                {
                                    showToolTip(textBox);
                                    return false;
                                }
                            }                            
                                // An optional number still showing the placeholder is unanswered.
                                donnees.Add(textBox.Text.Trim() == "123" ? "" : textBox.Text);
                        }
                        break;
                    case "MenuItemZoneTexte":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            TextBox textBox = stackPanel.Children[1] as TextBox;
                            if (textBox == null)
                                textBox = (TextBox)stackPanel.Children[2];
                            if ((bool)textBlock.Tag && textBox.Text.Trim() == string.Empty)
                            {
                                showToolTip(textBox);
                                return false;
                            }
                            else
                            {
                                donnees.Add(textBox.Text);
                            }
                        }
                        break;
                    case "MenuItemEmail":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            TextBox textBox = stackPanel.Children[1] as TextBox;
                            if (textBox == null)
                                textBox = (TextBox)stackPanel.Children[2];
                            if ((bool)textBlock.Tag)
                            {
                                if(textBox.Text.Trim() == string.Empty || textBox.Text.Trim() == "email@example.com")
                                {
                                    showToolTip(textBox);
                                    return false;
                                }
                            }
                            Regex regex = new Regex(@"^[\w-]+(\.[\w-]+)*@([\w-]+\.)+[a-zA-Z]{2,7}$");
                            var match = regex.Match(textBox.Text);
                            // An optional e-mail still showing the example address is unanswered.
                            if (textBox.Text.Trim() == "email@example.com")
                            {
                                donnees.Add("");
                            }
                            else if (!match.Success)
                            {
                                // A typed address of the wrong shape is refused even when the
                                // field is optional, with the incorrect-address message instead of
                                // the required-field one.
                                showToolTip(textBox, Messages.EMAIL_INCORECTE);
                                return false;
                            }
                            else
                            {
                                donnees.Add(textBox.Text);
                            }
                        }
                        break;
                    case "MenuItemTelephone":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            TextBox textBox = stackPanel.Children[1] as TextBox;
                            if (textBox == null)
                                textBox = (TextBox)stackPanel.Children[2];
                            if ((bool)textBlock.Tag && textBox.Text.Trim() == string.Empty)
                            {
                                showToolTip(textBox);
                                return false;
                            }
                            else
                            {
                                donnees.Add(textBox.Text);
                            }
                        }
                        break;
                    case "MenuItemCarte":
                        if (stackPanel.Children.Count != 0)
                        {
                            // The required flag sits on the card panel's own Tag, set when the
                            // Carte control was built. The localized three-digit hint in the
                            // security box counts as empty.
                            if ((bool)borderCreditCard.Tag)
                            {
                                // Only blank fields are refused here. Card validity and the name's
                                // length are checked in the pay handler.
                                if (TextBoxBorderCreditCardNumber.Text.Trim() == string.Empty)
                                {
                                    showToolTip(TextBoxBorderCreditCardNumber);
                                    return false;
                                }
                                if (TextBoxBorderCreditCardSecurity.Text.Trim() == string.Empty
                                    || TextBoxBorderCreditCardSecurity.Text.Trim() == Messages.CREDIT_CARD_3DIGITS)
                                {

                                    showToolTip(TextBoxBorderCreditCardSecurity);
                                    return false;
                                }
                                if (TextBoxBorderCreditCardName.Text.Trim() == string.Empty)
                                {
                                    showToolTip(TextBoxBorderCreditCardName);
                                    return false;
                                }
                            }
                            // The card-type name is added only when a type button is checked,
                            // followed by the four card values, so a card field adds four or five
                            // strings.
                            if (RadioButtonCarte1.IsChecked == true) donnees.Add("AmericanExpress");
                            else if (RadioButtonCarte2.IsChecked == true) donnees.Add("DinersClub");
                            else if (RadioButtonCarte3.IsChecked == true) donnees.Add("Discover");
                            else if (RadioButtonCarte4.IsChecked == true) donnees.Add("JCB");
                            else if (RadioButtonCarte5.IsChecked == true) donnees.Add("Maestro");
                            else if (RadioButtonCarte6.IsChecked == true) donnees.Add("MasterCard");
                            else if (RadioButtonCarte7.IsChecked == true) donnees.Add("Visa");
                            else if (RadioButtonCarte8.IsChecked == true) donnees.Add("VisaElectron");
                            donnees.Add(dateExpiration);
                            donnees.Add(numeroCarte);
                            donnees.Add(nom);
                            donnees.Add(prix);
                        }
                        break;
                    case "MenuItemNombre":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            // Children are caption, optional star, up/down, then unit, so a star
                            // shifts every later child by one.
                            ControlNumericUpDown controlNumericUpDown = stackPanel.Children[1] as ControlNumericUpDown;
                            TextBlock textBlock2;
                            if (controlNumericUpDown != null)
                            {
                                textBlock2 = (TextBlock)stackPanel.Children[2];
                            }
                            else
                            {
                                controlNumericUpDown = (ControlNumericUpDown)stackPanel.Children[2];
                                textBlock2 = (TextBlock)stackPanel.Children[3];
                            }
                            // Stored as one string, caption : value : unit, for example Quantité :
                            // 3 : kg. A number field is never refused.
                            donnees.Add(textBlock.Text.ToString() + " : " + controlNumericUpDown.Value + " : " + textBlock2.Text.ToString());
                        }
                        break;
                    case "MenuItemDate":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            DatePicker datePicker = stackPanel.Children[1] as DatePicker;
                            if (datePicker == null)
                                datePicker = (DatePicker)stackPanel.Children[2];
                            // A required date is refused while no date is chosen; any chosen
                            // date, today included, is accepted.
                            if ((bool)textBlock.Tag && datePicker.SelectedDate == null)
                            {
                                showToolTip(datePicker);
                                return false;
                            }
                            else
                            {
                                // A chosen date is stored in the current culture's general date
                                // and time format. An optional date with nothing chosen stores an
                                // empty string.
                                donnees.Add(datePicker.SelectedDate.ToString());
                            }
                        }
                        break;
                    case "MenuItemListe":
                        if (stackPanel.Children.Count != 0)
                        {
                            TextBlock textBlock = (TextBlock)stackPanel.Children[0];
                            ComboBox comboBox = stackPanel.Children[1] as ComboBox;
                            if (comboBox == null)
                                comboBox = (ComboBox)stackPanel.Children[2];
                            // Text is empty only when nothing is selected.
                            if (((dynamic)textBlock.Tag).Obligatoire == true && comboBox.Text.Length == 0)
                            {
                                showToolTip(comboBox);
                                return false;
                            }
                            else
                            {
                                donnees.Add(comboBox.Text);
                            }
                        }
                        break;
                    case "MenuItemOption":
                        if (stackPanel.Children.Count != 0)
                        {
                            // The vertical WrapPanel holds the caption panel first. The caption
                            // TextBlock inside it carries the flags, and the radio buttons follow.
                            WrapPanel wrapPanel2 = (WrapPanel)stackPanel.Children[0];
                            WrapPanel wrapPanel1 = (WrapPanel)wrapPanel2.Children[0];
                            TextBlock descriptionOption = (TextBlock)wrapPanel1.Children[0];
                            StringBuilder stringBuilder = new StringBuilder();
                            foreach (RadioButton radioButton in wrapPanel2.Children.OfType<RadioButton>())
                            {
                                if (radioButton.IsChecked == true)
                                    stringBuilder.Append(radioButton.Content + "\r\n");
                            }
                            // Each checked choice is added with a trailing CRLF, so choosing A
                            // stores A\r\n, and nothing chosen stores an empty string.
                            if (((dynamic)descriptionOption.Tag).Obligatoire == true && stringBuilder.Length == 0)
                            {
                                showToolTip(wrapPanel2);
                                return false;
                            }
                            else
                            {
                                donnees.Add(stringBuilder.ToString());
                            }

                        }
                        break;
                    case "MenuItemCocher":
                        if (stackPanel.Children.Count != 0)
                        {
                            WrapPanel wrapPanel2 = (WrapPanel)stackPanel.Children[0];
                            WrapPanel wrapPanel1 = (WrapPanel)wrapPanel2.Children[0];
                            TextBlock descriptionOption = (TextBlock)wrapPanel1.Children[0];
                            StringBuilder stringBuilder = new StringBuilder();
                            foreach (CheckBox checkBox in wrapPanel2.Children.OfType<CheckBox>())
                            {
                                if (checkBox.IsChecked == true)
                                    stringBuilder.Append(checkBox.Content + "\r\n");
                            }
                            // Example: ticking A and C among A, B and C stores A\r\nC\r\n as one
                            // answer.
                            if (((dynamic)descriptionOption.Tag).Obligatoire == true && stringBuilder.Length == 0)
                            {
                                showToolTip(wrapPanel2);
                                return false;
                            }
                            else
                            {
                                donnees.Add(stringBuilder.ToString());
                            }

                        }
                        break;
                    case "MenuItemConsentement":
                        // A consent shown without a check box adds nothing. One with a check box
                        // must be ticked, and then adds the localized yes text.
                        if (stackPanel.Children.Count == 0) break;
                        if (typeof(CheckBox) != stackPanel.Children[0].GetType()) break;
                        CheckBox chk = (CheckBox)stackPanel.Children[0];
                        if (chk.IsChecked == true)
                            donnees.Add(Messages.OUI);
                        else
                        {
                            showToolTip(chk, Messages.ACCEPTER_CONDITIONS);
                            return false;
                        }
                        break;
                }
            }
            if (sauver)
            {
                string dossier = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // On encrypte les données
                RSACryptoServiceProvider providerLocal = new RSACryptoServiceProvider(1024);
                XmlSerializer serializerLocal = new XmlSerializer(typeof(AllData));
                // The public key is read from JaltaVan\PublicKey.xml under the roaming
                // application-data folder, as an XML-serialised AllData that carries
                // RSAParameters. File.OpenRead throws if the file is not there.
                FileStream fileStreamLocal = File.OpenRead(Path.Combine(dossier, "JaltaVan", "PublicKey.xml"));
                AllData deserializedAllDataLocal = (AllData)serializerLocal.Deserialize(fileStreamLocal);
                // Importing RSA parameters from RSAKeyInformationObject
                providerLocal.ImportParameters(deserializedAllDataLocal.RSAParameters);

                // Each answer is cut into pieces of at most 50 characters, and each piece is
                // encrypted on its own. Example: a 120-character answer gives pieces of 50, 50 and
                // 20, so three blocks. An empty answer stays an empty string and keeps its place.
                for (int i = 0; i < donnees.Count; i++)
                {
                    string value = donnees[i];
                    int position = 0;
                    StringBuilder stringBuilder = new StringBuilder();
                    while (position < value.Length)
                    {
                        var length = (value.Length - position) >= 50 ? 50 : (value.Length - position);
                        var subString = value.Substring(position, length);
                        position += 50;
                        var blocChiffre = Encrypt(subString, deserializedAllDataLocal.RSAParameters);
                        // Every encrypted piece is written as Base64 followed by a tab, so a
                        // stored answer is a tab-terminated list of blocks. With a 1024-bit key
                        // each block is 128 bytes, which is 172 Base64 characters; with the
                        // 2048-bit keys created now, 256 bytes and 344 characters.
                        stringBuilder.Append(Convert.ToBase64String(blocChiffre) + "\t");
                    }
                    donnees[i] = stringBuilder.ToString();
                }
                // The key file is closed only after every answer is encrypted, and the provider's
                // key material is then cleared.
                fileStreamLocal.Close();
                fileStreamLocal.Dispose();
                // on clear la key
                providerLocal.Clear();
                providerLocal.Dispose();
                // The template database is chosen by UI language: FR, AR or ES, and EN for
                // anything else, for example dataFR.mdb. It is copied to data.mdb only when
                // data.mdb does not exist yet, so later saves reuse the existing file whatever the
                // language.
                string loc = "EN";
                if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "fr") loc = "FR";
                else if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar") loc = "AR";
                else if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "es") loc = "ES";

                string fichierBase = Path.Combine(_JaltaVan, "data.mdb");
                string fichierModele = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data" + loc + ".mdb");
                if (!File.Exists(fichierBase))
                {
                    File.Copy(fichierModele, fichierBase);
                }
                // SauverBDD receives the form name and the encrypted answers in field order. On
                // false an error box is shown and the window stays open, so the answers can be
                // sent again.
                if (!Tools.SauverBDD(fichierBase, _formulaire, donnees.ToArray()))
                {
                    SystemSounds.Asterisk.Play();
                    MsgBox msgBoxErreurEnregistrement = new MsgBox();
                    msgBoxErreurEnregistrement.OK_ANNULER = false;
                    msgBoxErreurEnregistrement.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                    msgBoxErreurEnregistrement.TITRE = Messages.ERREUR;
                    msgBoxErreurEnregistrement.MESSAGE = Messages.ERREUR_SAUVEGARDE_BDD;
                    msgBoxErreurEnregistrement.ShowDialog();
                    msgBoxErreurEnregistrement.Close();
                }
                else
                {
                    SystemSounds.Asterisk.Play();
                    MsgBox msgBoxMerci = new MsgBox();
                    msgBoxMerci.OK_ANNULER = false;
                    msgBoxMerci.IMAGE_SOURCE = "/Images/Boutons/pixabay-ok-1976099_640.png";
                    msgBoxMerci.TITRE = Messages.MERCI;
                    msgBoxMerci.MESSAGE = _remerciement;
                    msgBoxMerci.ShowDialog();
                    msgBoxMerci.Close();
                    // Only a successful save closes the form, after the thank-you box configured
                    // for this form.
                    Close();
                }
            }
            // Reached after every check that passed, whether or not anything was saved, and also
            // after a failed save.
            Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
            return true;
        }

        // Encryption
        static byte[] Encrypt(string value, RSAParameters rsaKeyInfo)
        {
            // Encrypts one piece with a fresh provider loaded with the public parameters. The text
            // becomes bytes in the platform's default encoding. The true argument selects OAEP
            // padding, which limits how many bytes one block can hold for a given key size, hence
            // the 50-character pieces.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(rsaKeyInfo);
                byte[] valueBytes = System.Text.Encoding.Default.GetBytes(value);
                byte[] encryptedValue = rsa.Encrypt(valueBytes, true);
                rsa.Clear();
                return encryptedValue;
            }
        }

        /// <summary>
        /// Detaches Hyperlink_Click from the last link of each kind, closes the keyboard window
        /// created in the constructor, empties the input lists and closes the tooltip.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (_hyperlinkSociete != null) _hyperlinkSociete.Click -= Hyperlink_Click;
            if (_hyperlinkConfidentialite != null) _hyperlinkConfidentialite.Click -= Hyperlink_Click;
            if (_hyperlinkConditions != null) _hyperlinkConditions.Click -= Hyperlink_Click;
            if (_hyperlinkSiteWeb != null) _hyperlinkSiteWeb.Click -= Hyperlink_Click;
            _frmClavier.Close();
            _listUpDown.Clear();
            _listNumerique.Clear();
            _listEmail.Clear();
            _listTextBox.Clear();
            _toolTip.IsOpen = false;
        }
    }
}
