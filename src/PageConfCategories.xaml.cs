/*
 * Edits the categories kept under a configurable root folder. Each category is a "_articles"
 * subfolder beside a .ini file, which holds the category title, its image and the numbered page
 * images, and beside a "_articles.ini" file, whose sections hold the articles. The constructor
 * builds one tile per category, and clicking a tile loads its pages into collectionPages, where
 * each oPage owns its Articles collection. The edit handlers change only these collections, set
 * the two modified flags and queue discarded images in fichiersASupprimer.
 * BouttonEnregistrer_Click writes everything back and deletes the queued files, and
 * BtnFermer_Click refills the main window's static lists from disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;


namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageConfCategories.xaml
    /// </summary>
    public partial class PageConfCategories : Page
    {
        /// <summary>
        /// Root folder of all categories. The constructor replaces this default with
        /// config.Configuration.CheminCategories before any path is built, and every image path
        /// written to a .ini file is stored relative to it.
        /// </summary>
        static public string JaltaVan = System.IO.Path.Combine("C:\\", "JaltaVan"); 
		/// <summary>
		/// Application configuration, read from Application.Current.Properties["config"]. This page
		/// only takes the category root from it.
		/// </summary>
		public Config config;

        /// <summary>
        /// Pages of the loaded category, bound to listBoxPages. Their order here is the page order
        /// the save writes out, numbered 1, 2, 3 and so on, whatever numbers they had when loaded.
        /// </summary>
        private ObservableCollection<oPage> collectionPages = new ObservableCollection<oPage>();
        /// <summary>
        /// Not a list of its own: once a page is selected this refers to that page's Articles
        /// collection, so the move and delete handlers edit the oPage directly and the save finds
        /// the changes there.
        /// </summary>
        private ObservableCollection<Article> collectionArticles = new ObservableCollection<Article>();

        /// <summary>
        /// Image paths of pages and articles removed or replaced since the last save. The list is
        /// emptied once the files are deleted, or when a category is loaded and changes discarded.
        /// </summary>
        private Collection<string> fichiersASupprimer = new Collection<string>();
        /// <summary>
        /// Unsaved-change flags. If either is set, switching category, closing the host window or
        /// BtnFermer_Click asks before dropping the edits. Both are reset when a category is loaded
        /// and once the save has written both files.
        /// </summary>
        private bool listePagesModifiee;
        private bool listeArticlesModifiee;

        /// <summary>
        /// Shared by every custom prompt. Each prompt builds a new MsgBox and sets its buttons,
        /// image, title and message before showing it.
        /// </summary>
        private MsgBox msgBox;

 		private System.Windows.Window _win;
		/// <summary>
		/// Kept for later handlers: the Closing handler selects its first tab when a close is
		/// refused, and BouttonAjouterFormulaire_Click passes it on to PageChoixFormulaire.
		/// </summary>
		private System.Windows.Controls.TabControl _tab;
        /// <summary>
        /// Name of the last category found when the page was built.
        /// </summary>
        private String _dossier = "";

        /// <summary>
        /// Sets the localized texts, builds one tile per category found in the root, loads the last
        /// one and hooks the host window's Closing. Any exception during this setup is shown as
        /// error 01 and ends the setup at that point.
        /// </summary>
        public PageConfCategories(Window win, TabControl tab)
        {
            InitializeComponent();

            try
            {
                // The "Langue" property only ticks ArabicCheckBox. The right-to-left layout and
                // the article template below come from the UI culture of the current thread.
                string Langue = Application.Current.Properties["Langue"].ToString();
                ArabicCheckBox.IsChecked = Langue == "ar";

                if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    this.FlowDirection = FlowDirection.RightToLeft;
                }

                // Chargement de la configuration
                config = (Config)Application.Current.Properties["config"];
                // JaltaVan is static, so this root is shared with every instance and with all the
                // paths built below.
                JaltaVan = config.Configuration.CheminCategories;
                
                // All labels and tooltips come from Messages, so they follow whatever language
                // those resources resolve to.
                LabelCategories.Content = Messages.CATEGORIES;
                LabelPages.Content = Messages.PAGES;
                LabelArticles.Content = Messages.ARTICLES;

                bouttonMonter.ToolTip = Messages.MONTER;
                bouttonDescendre.ToolTip = Messages.DESCENDRE;
                bouttonModifierPage.ToolTip = Messages.MODIFIER;
                bouttonSupprimerPage.ToolTip = Messages.SUPPRIMER;

                bouttonMonterArticle.ToolTip = Messages.MONTER;
                bouttonDescendreArticle.ToolTip = Messages.DESCENDRE;
                bouttonModifierArticle.ToolTip = Messages.MODIFIER;
                bouttonSupprimerArticle.ToolTip = Messages.SUPPRIMER;

                btnAjouterCategorie.ToolTip = Messages.AJOUTER_CATEGORIE;
                btnAjouterPage.ToolTip = Messages.AJOUTER_PAGE;
                btnAjouterArticle.ToolTip = Messages.AJOUTER_ARTICLE;

                bouttonAjouterAudio.ToolTip = Messages.AJOUTER_AUDIO;
                bouttonAjouterVideo.ToolTip = Messages.AJOUTER_VIDEO;
                bouttonAjouterFormulaire.ToolTip = Messages.AJOUTER_FORMULAIRE;

                TextActiverMode.Text = Messages.ACTIVER_MODE;
                LabelEnregistrer.Content = Messages.ENREGISTRER;

                // Changement de langue
                switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower().Substring(0, 2))
                {
                    // TwoLetterISOLanguageName already has two letters, so Substring(0, 2) keeps
                    // it whole. Any culture other than Arabic, French or Spanish gets the English
                    // article template.
                    case "ar":
                        listBoxArticles.ItemTemplate = this.Resources["ArabeListBoxTemplate"] as DataTemplate;
                        break;
                    case "fr":
                        listBoxArticles.ItemTemplate = this.Resources["FrancaisListBoxTemplate"] as DataTemplate;
                        break;
                    case "es":
                        listBoxArticles.ItemTemplate = this.Resources["EspagnolListBoxTemplate"] as DataTemplate;
                        break;
                    default:
                        listBoxArticles.ItemTemplate = this.Resources["AnglaisListBoxTemplate"] as DataTemplate;
                        break;
                }

				// Stored before the folder scan because the Closing handler and the form-choice
				// handler use _tab later.
				_win = win;
				_tab = tab;

                // With no root folder no tile is built and no category is loaded, so
                // listBoxPages.Tag stays null and the add-page handler asks the user to pick a
                // category first.
                if (Directory.Exists(JaltaVan))
                {
                    Button boutonCategorie = null;

                    // Each subfolder whose name ends in "_articles" counts as one category. Its
                    // two .ini files sit beside it in the root.
                    foreach (var dossier in Directory.GetDirectories(JaltaVan, "*_articles"))
                    {
                        string categorie = new DirectoryInfo(dossier).Name;
                        // Cuts off the nine characters of "_articles": "Musee_articles" becomes
                        // "Musee".
                        categorie = categorie.Substring(0, categorie.Length - 9);
                        // After the loop _dossier holds the name of the last category enumerated.
                        _dossier = categorie;
                        // The category file is root\<name>.ini. Its "Infos categorie" section
                        // gives the title and an image path relative to the root.
                        IniFile SectionINI = new IniFile(System.IO.Path.Combine(JaltaVan, categorie + ".ini"));

                        string sTitre = SectionINI.GetValue("Infos categorie", "Titre");
                        string sImage = SectionINI.GetValue("Infos categorie", "Image");
                        // Makes the stored relative path absolute, for example "Musee\tile.jpg"
                        // becomes root\Musee\tile.jpg.
                        sImage = System.IO.Path.Combine(JaltaVan, sImage);

                        Image imagebase = new Image();

                        if (File.Exists(sImage))
                        {
                            var bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            // OnLoad decodes the whole file during EndInit and then releases it.
                            // The page and save handlers can therefore overwrite or delete the
                            // file while the tile still shows the picture.
                            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            bitmapImage.UriSource = new Uri(sImage);
                            bitmapImage.EndInit();
                            imagebase.Source = bitmapImage;
                        }
                        else
                        {
                            // A missing category image falls back to a picture embedded in the
                            // application. The page and article previews use the same fallback.
                            imagebase.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                        }
                        // Fills the button and centres the transform origin on it.
                        imagebase.Stretch = Stretch.Fill;
                        imagebase.RenderTransformOrigin = new Point(0.5, 0.5);

                        boutonCategorie = new Button();
                        boutonCategorie.Content = imagebase;
                        // The lambda captures the categorie, sTitre and sImage declared in this
                        // pass of the loop, so each tile loads its own category.
                        boutonCategorie.Click += (ss, ee) =>
                        {
                            try
                            {
                                // Y a-t-il eu des modifications sur les pages ou sur les articles
                                if (listePagesModifiee || listeArticlesModifiee)
                                {
                                    // The question comes up only when pages or articles were
                                    // changed and not saved.
                                    SystemSounds.Question.Play();
                                    msgBox = new MsgBox();
                                    msgBox.OK_ANNULER = true;
                                    msgBox.IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png";
                                    msgBox.TITRE = Messages.SURS_QUESTION;
                                    msgBox.MESSAGE = Messages.VOUS_ALLEZ_PERDRE_MODIFICATIONS;
                                    // Refusing keeps the current category, its edits and its queue
                                    // of files as they are.
                                    if ((bool)msgBox.ShowDialog() == false) return;
                                }

                                // collectionArticles still points at the selected page's Articles,
                                // so this empties that page's list too. Both belong to the
                                // category being dropped.
                                collectionPages.Clear();
                                collectionArticles.Clear();

                                listePagesModifiee = false;
                                listeArticlesModifiee = false;
                                // The images queued by the discarded changes are kept.
                                fichiersASupprimer.Clear();

                                bouttonEnregistrer.Visibility = Visibility.Hidden;
                                labelCopyRight.Visibility = Visibility.Visible;

                                // The Tag holds the category name, its title and its image path at
                                // indexes 0, 1 and 2. The add, modify and save handlers read the
                                // name back from here (the save takes the title and image from the
                                // category's .ini on disk), and a null Tag means no category has
                                // been loaded yet.
                                listBoxPages.Tag = new Collection<string>() { categorie, sTitre, sImage };
                                // A second reader on the same .ini, used for the page list.
                                var SectionINI_secondaire = new IniFile(System.IO.Path.Combine(JaltaVan, categorie + ".ini"));

                                // Création de la liste des pages et des articles correspodants
                                string[] chainesStrSousCategorie = new string[SectionINI_secondaire.GetSection("Sous-catégories").Count];
                                SectionINI_secondaire.GetSection("Sous-catégories").CopyTo(chainesStrSousCategorie, 0);
                                // The "Sous-catégories" entries are numbered, and those numbers
                                // are parsed and sorted as integers so that 2 comes before 10,
                                // which a string sort would reverse. A number that does not parse
                                // makes int.Parse throw, and the load stops with error 02.
                                int[] chainesSous_categories = Array.ConvertAll<string, int>(chainesStrSousCategorie, z => int.Parse(z));
                                Array.Sort(chainesSous_categories);

                                string sPage = "";
                                // One oPage is built per page number, in ascending order, and each
                                // gets the articles whose section number equals that page number.
                                foreach (var SectionSous_categorie in chainesSous_categories)
                                {
                                    // A fresh collection for every page. It becomes that oPage's
                                    // Articles, the list the article buttons later edit.
                                    var collection_Articles_a_ajouter = new ObservableCollection<Article>();
                                    listeArticlesModifiee = false;
                                    int cmpt = 0;
                                    // The articles file is read again for each page and all its
                                    // sections are scanned. Only the sections carrying the current
                                    // page number are kept.
                                    IniFile SectionINI_tertiaire = new IniFile(System.IO.Path.Combine(JaltaVan, categorie + "_articles.ini"));
                                    // Sections are visited in sorted name order, so within one
                                    // page the letter suffix gives the article order: "Musee 02a"
                                    // comes before "Musee 02b".
                                    foreach (var SectionArticle in SectionINI_tertiaire.GetSections().Keys.Cast<string>().OrderBy(x => x))
                                    {
                                        int numero_article_sans_lettres;
                                        string chiffres = "";

                                        // Takes the section name from its last space and keeps
                                        // only the digits. For example " 02a" gives "02", and
                                        // numero_article_sans_lettres is used here only to hold
                                        // one digit at a time.
                                        string finSection = SectionArticle.Substring(SectionArticle.LastIndexOf(" "));
                                        for (int i = 0; i < finSection.Length; i++)
                                        {
                                            if (int.TryParse(finSection[i].ToString(), out numero_article_sans_lettres))
                                            {
                                                chiffres += numero_article_sans_lettres.ToString();
                                            }
                                        }
                                        // "02" parses to 2, which is compared with the page
                                        // number. With no digits at all, the TryParse leaves 0.
                                        int.TryParse(chiffres, out numero_article_sans_lettres);

                                        if (SectionSous_categorie == numero_article_sans_lettres)
                                        {
                                            // cmpt numbers the kept articles of this page from 1,
                                            // in the sorted order above.
                                            cmpt++;
                                            string nom = SectionINI_tertiaire.GetValue(SectionArticle, "Nom");
                                            string titre = SectionINI_tertiaire.GetValue(SectionArticle, "Titre");
                                            string description = SectionINI_tertiaire.GetValue(SectionArticle, "Description");
                                            string fichier = SectionINI_tertiaire.GetValue(SectionArticle, "Image");
                                            string audio = SectionINI_tertiaire.GetValue(SectionArticle, "Audio");
                                            string video = SectionINI_tertiaire.GetValue(SectionArticle, "Video");
                                            int formulaire;

                                            // A missing or empty "Formulaire" value leaves 0,
                                            // which means no form. The save writes 0 back as an
                                            // empty string, so the value survives a round trip.
                                            int.TryParse(SectionINI_tertiaire.GetValue(SectionArticle, "Formulaire"), out formulaire);

                                            // An empty "Image" value makes the path equal to the
                                            // root itself. The save sees that length and writes an
                                            // empty string again.
                                            fichier = System.IO.Path.Combine(JaltaVan, fichier);

                                            collection_Articles_a_ajouter.Add(new Article
                                            {
                                                Numero = cmpt,
                                                Nom = nom,
                                                Titre = titre,
                                                Description = description,
                                                Image = fichier,
                                                Audio = audio,
                                                Video = video,
                                                Formulaire = formulaire
                                            });

                                        }
                                    }

                                    // Collection des pages
                                    sPage = SectionINI_secondaire.GetValue("Sous-catégories", SectionSous_categorie.ToString());
                                    // Page images are stored relative to the root, as article
                                    // images are, and the save strips the root again.
                                    sPage = System.IO.Path.Combine(JaltaVan, sPage);

                                    // Numero keeps the number read from the file. Moves and the
                                    // save change the list order, and the save renumbers from that
                                    // order.
                                    collectionPages.Add(new oPage
                                    {
                                        Numero = SectionSous_categorie,
                                        Image = sPage,
                                        Articles = collection_Articles_a_ajouter,
                                    });
                                }

                                listBoxPages.ItemsSource = collectionPages;
                                // Each page shows up in the list as its full image path.
                                listBoxPages.DisplayMemberPath = "Image";
                                // After the clear the selection is empty, so selecting index 0
                                // raises ListBoxPages_SelectionChanged, which shows the first page
                                // and binds its articles. With no pages the selection stays empty.
                                listBoxPages.SelectedIndex = 0;
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "PageConfCategories : 02", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        };

                        // Each tile is stacked in spCategories from top to bottom: name, image
                        // button, title, "modify" button, then a spacer.
                        TextBlock nomcategorie = new TextBlock();
                        nomcategorie.TextWrapping = TextWrapping.NoWrap;
                        nomcategorie.Text = categorie;
                        nomcategorie.FontWeight = FontWeights.Bold;
                        nomcategorie.HorizontalAlignment = HorizontalAlignment.Center;
                        nomcategorie.FontSize = 14;
                        spCategories.Children.Add(nomcategorie);

                        // The image button itself, whose Click handler above loads this category.
                        spCategories.Children.Add(boutonCategorie);

                        TextBlock txtTitre = new TextBlock();
                        txtTitre.TextWrapping = TextWrapping.WrapWithOverflow;
                        txtTitre.Text = (sTitre == "") ? Messages.SANS_TITRE : sTitre.Replace("\t", "\r\n"); // On retraite les retours chariot pour le TextBlock
                        txtTitre.Tag = sTitre; // Pour conserver le format d'origine dans un Tag
                        txtTitre.HorizontalAlignment = HorizontalAlignment.Center;
                        spCategories.Children.Add(txtTitre);

                        // Outil pour modifier la catégorie
                        var modifierMenu = new WrapPanel();
                        modifierMenu.HorizontalAlignment = HorizontalAlignment.Center;
                        modifierMenu.Orientation = Orientation.Vertical;

                        var labelModifier = new System.Windows.Controls.Label();
                        labelModifier.Content = Messages.MODIFIER;
                        labelModifier.HorizontalAlignment = HorizontalAlignment.Center;
                        labelModifier.Foreground = Brushes.DarkTurquoise;
                        labelModifier.Style = this.Resources["Style2"] as System.Windows.Style;
                        modifierMenu.Children.Add(labelModifier);

                        var boutonMenu = new Button();
                        boutonMenu.Margin = new System.Windows.Thickness(5);
                        boutonMenu.Style = this.Resources["FlatButtonStyle"] as System.Windows.Style;
                        boutonMenu.Content = modifierMenu;
                        boutonMenu.MaxWidth = 100;
                        boutonMenu.Click += (ss, ee) =>
                        {
                            try
                            {
                                // PageModifierCategorie opens in the overlay frame and receives
                                // this tile's title TextBlock and Image. The save reads the
                                // category's title and image back from the .ini file, not from
                                // listBoxPages.Tag.
                                frame.Visibility = Visibility.Visible;
                                frame.Navigate (new PageModifierCategorie(frame, categorie, ref txtTitre, ref imagebase)); // on passe les variables par référence
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "PageConfCategories : 03", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        };
                        spCategories.Children.Add(boutonMenu);

                        // An empty 25 by 25 rectangle that only spaces the tiles apart.
                        Rectangle separator = new Rectangle()
                        {
                            Width = 25,
                            Height = 25,
                        };
                        spCategories.Children.Add(separator);
                    }

                    // After the loop, boutonCategorie is the last tile built, so the category
                    // loaded at start is the one also held in _dossier. Raising Click runs the
                    // same handler a user click would.
                    if (boutonCategorie != null)
                        boutonCategorie.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
                }

                // Each page instance subscribes once to the host window's Closing event.
                win.Closing += (ss, ee) =>
                {
                    try
                    {
                        SystemSounds.Question.Play();
                        msgBox = new MsgBox();
                        msgBox.OK_ANNULER = true;
                        msgBox.IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png";
                        msgBox.TITRE = Messages.SURS_QUESTION;
                        msgBox.MESSAGE = Messages.VOUS_ALLEZ_PERDRE_MODIFICATIONS;
                        // The prepared dialog is shown only when a flag is set. Refusing it
                        // cancels the close and switches to the first tab.
                        if (listePagesModifiee || listeArticlesModifiee) if ((bool)msgBox.ShowDialog() == false)
                            {
                                ee.Cancel = true;
                                _tab.SelectedIndex = 0;
                            }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfCategories : 04", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Destructeur de classe
        ~PageConfCategories()
        {
        }

        /// <summary>
        /// Shows PageInfoBulle in a borderless modal window over the configuration window, which is
        /// dimmed and blurred meanwhile, then puts the frame and the window back as they were.
        /// </summary>
        private void BtnAjouterCategorie_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // L'interface de configuration passe en mode opaque sombre
                var frmConfigurationActive = Application.Current.Windows.OfType<frmConfiguration>().FirstOrDefault();
                // Opacity and blur are undone after the modal window closes, at the end of this
                // handler.
                frmConfigurationActive.Opacity = 0.3;
                frmConfigurationActive.Effect = new BlurEffect();
                // A WPF element can have only one parent, so the frame is taken out of its Grid
                // before it becomes the new window's content.
                System.Windows.Controls.Grid gdOwner = (System.Windows.Controls.Grid)this.frame.Parent;
                gdOwner.Children.Remove(this.frame);

                // A transparent, topmost window without chrome, owned by the configuration window
                // and centred on screen.
                Window win = new Window
                {
                    Owner = frmConfigurationActive,
                    ShowInTaskbar = false,
                    Background = Brushes.Transparent,
                    AllowsTransparency = true,
                    WindowStyle = WindowStyle.None,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Topmost = true,
                    Content = this.frame
                };

                frame.Visibility = Visibility.Visible;
                frame.Navigate(new PageInfoBulle(frame, Messages.CATEGORIES.ToLower()));
                // ShowDialog blocks until the modal window is closed, and only then does the
                // restore below run.
                win.ShowDialog();
                // Clearing Content detaches the frame from the closed window. Adding it back to
                // the Grid while it still had a parent would throw.
                win.Content = null;
                win.Close();

                // On réintègre la frame dans la fenêtre d'origine
                gdOwner.Children.Add(frame);
                // On réaffiche l'interface de configuration
                frmConfigurationActive.Opacity = 1;
                frmConfigurationActive.Effect = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Adds a page from an image the user picks. The file is copied into the category folder
        /// and the page is appended at the end, and nothing is written to disk until the save.
        /// </summary>
        private void BtnAjouterPage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null Tag means no category is loaded, so there is no folder to copy into.
                if (listBoxPages.Tag == null)
                {
                    SystemSounds.Exclamation.Play();
                    msgBox = new MsgBox();
                    msgBox.OK_ANNULER = false;
                    msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                    msgBox.TITRE = Messages.EXCLAMATION;
                    msgBox.MESSAGE = Messages.VEUILLEZ_SEL_CATEGORIE;
                    if ((bool)msgBox.ShowDialog())
                    return;
                }

                // Element 0 of the Tag is the category name. It is also the name of the root
                // subfolder that receives page images.
                var categorie = (listBoxPages.Tag as Collection<string>).ElementAt(0);

                // Configuration de l'ajout d'un fichier
                var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                // The first filter lists common image types and the second allows any file.
                openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                
                // The folder of the last picked file overrides the documents folder.
                // BouttonModifierPage_Click shares it through the application properties.
                if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
                    openFileDialog.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();

                if (openFileDialog.ShowDialog() == true)
                {
                    // A name typed for a file that does not exist adds nothing, but its folder is
                    // still remembered below.
                    if (File.Exists(openFileDialog.FileName))
                    {
                        // The target keeps the file's own name: picking C:\Photos\p1.jpg for
                        // category Musee gives root\Musee\p1.jpg.
                        string cheminCategorie = System.IO.Path.Combine(JaltaVan, categorie, System.IO.Path.GetFileName(openFileDialog.FileName));

                        // Test l'existence du doublon
                        if (collectionPages.Where(file => file.Image.Equals(cheminCategorie)).ToList().Count == 0)
                        {
                            // From here the page counts as unsaved. The copy runs only when source
                            // and target differ, since a file cannot be copied onto itself, and it
                            // may overwrite a file of the same name that no page points to.
                            listePagesModifiee = true;
                            bouttonEnregistrer.Visibility = Visibility.Visible;
                            labelCopyRight.Visibility = Visibility.Hidden;

                            // Copie du fichier dans le dossier des catégories si le fichier source n'est pas le fichier destination
                            if (openFileDialog.FileName != cheminCategorie)
                                File.Copy(openFileDialog.FileName, cheminCategorie, true);

                            // Mise à jour de l'image de la page
                            var bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            bitmapImage.UriSource = new Uri(cheminCategorie);
                            bitmapImage.EndInit();
                            imagePage.Source = bitmapImage;

                            // Numero is the count before Add plus one, so with three pages the new
                            // one gets 4. The save renumbers from list order anyway.
                            collectionPages.Add(new oPage
                            {
                                Numero = collectionPages.Count + 1,
                                Image = cheminCategorie,
                                Articles = new ObservableCollection<Article>()
                            });
                        }
                        else
                        {
                            SystemSounds.Exclamation.Play();
                            msgBox = new MsgBox();
                            msgBox.OK_ANNULER = false;
                            msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                            msgBox.TITRE = Messages.EXCLAMATION;
                            msgBox.MESSAGE = Messages.PAGE_INEXISTANTE;
                            msgBox.ShowDialog();
                        }
                    }
                    // Remembered for the next file dialog in either page handler.
                    Application.Current.Properties["dossier_en_cours"] = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                }
                // Selects the last page, normally the one just added, which raises
                // ListBoxPages_SelectionChanged to show it. This also runs when the dialog was
                // cancelled.
                listBoxPages.SelectedIndex = listBoxPages.Items.Count - 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens PageAjouterArticle in the overlay frame for the selected page.
        /// BouttonModifierArticle_Click uses the same page with false as its first argument.
        /// </summary>
        private void BtnAjouterArticle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Vérifie si on a bien une page sélectionnée
                if (listBoxPages.SelectedIndex == -1)
                {
                    SystemSounds.Exclamation.Play();
                    msgBox = new MsgBox();
                    msgBox.OK_ANNULER = false;
                    msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                    msgBox.TITRE = Messages.EXCLAMATION;
                    msgBox.MESSAGE = Messages.VEUILLEZ_SEL_PAGE;
                    if ((bool)msgBox.ShowDialog())
                    return;
                }

                frame.Visibility = Visibility.Visible;
                var categorie = (listBoxPages.Tag as Collection<string>).ElementAt(0);
                // The index passed is the page's position in listBoxPages. The article list box
                // and the article preview go by ref.
                frame.Navigate(new PageAjouterArticle(true, frame, categorie, listBoxPages.SelectedIndex, ref listBoxArticles, ref imageArticle));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 07", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Two confirmations run in order: the visitor-mode warning if the checkbox is ticked, then
        /// the unsaved-changes question if a flag is set. Refusing either one returns before the
        /// main window's lists are touched.
        /// </summary>
        private void BtnFermer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This dialog is shown only when checkboxValiderConfiguration is ticked.
                SystemSounds.Beep.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = true;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                msgBox.TITRE = Messages.MODE_VISITEUR_ACTIVE;
                msgBox.MESSAGE = Messages.MODE_VISITEUR_ATTENTION;
                if (checkboxValiderConfiguration.IsChecked == true)
                    if ((bool)msgBox.ShowDialog() == false)
                        return;

                // This dialog is shown only when an edit is pending.
                SystemSounds.Question.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = true;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png";
                msgBox.TITRE = Messages.SURS_QUESTION;
                msgBox.MESSAGE = Messages.VOUS_ALLEZ_PERDRE_MODIFICATIONS;
                if (listePagesModifiee || listeArticlesModifiee) if ((bool)msgBox.ShowDialog() == false)
                        return;

                // Il s'agit ici de la configuration lancée par l'application principale. 
                // Il faut donc recharger les configurations de l'application principale

                // Collection des pages
                MainWindow.pages.Clear();

                // The main window's lists are rebuilt from the files on disk for _dossier, the
                // last category found at start, not from the collections edited on this page.
                var SectionINI_secondaire = new IniFile(System.IO.Path.Combine(JaltaVan, _dossier + ".ini"));

                // Création de la liste des pages et des articles correspodants
                string[] chainesStrSousCategorie = new string[SectionINI_secondaire.GetSection("Sous-catégories").Count];
                SectionINI_secondaire.GetSection("Sous-catégories").CopyTo(chainesStrSousCategorie, 0);
                // Same numeric parse and sort as the loader uses, so page 10 follows page 9.
                int[] chainesSous_categories = Array.ConvertAll<string, int>(chainesStrSousCategorie, z => int.Parse(z));
                Array.Sort(chainesSous_categories);

                foreach (var SectionSous_categorie in chainesSous_categories)
                {
                    string sPage = SectionINI_secondaire.GetValue("Sous-catégories", SectionSous_categorie.ToString());
                    sPage = System.IO.Path.Combine(JaltaVan, sPage);

                    // One BitmapImage per page, in ascending page-number order.
                    MainWindow.pages.Add(new BitmapImage(new Uri(sPage)));
                }

                // Collection des tuiles enfants
                MainWindow.pictos.Clear();
                // Every section of the articles file becomes one Picto, in sorted section-name
                // order.
                var SectionINI_tertiaire = new IniFile(System.IO.Path.Combine(JaltaVan, _dossier + "_articles.ini"));
                foreach (var SectionArticle in SectionINI_tertiaire.GetSections().Keys.Cast<string>().OrderBy(x => x))
                {
                    int numero_article_sans_lettres;
                    string chiffres = "";

                    // The same digit scan as the loader: " 02a" gives 2.
                    string finSection = SectionArticle.Substring(SectionArticle.LastIndexOf(" "));
                    for (int i = 0; i < finSection.Length; i++)
                    {
                        if (int.TryParse(finSection[i].ToString(), out numero_article_sans_lettres))
                        {
                            chiffres += numero_article_sans_lettres.ToString();
                        }
                    }
                    int.TryParse(chiffres, out numero_article_sans_lettres);

                    var unPicto = new MainWindow.Picto();
                    // Numero is the page number taken from the section name, not a position, so
                    // "Musee 02a" and "Musee 02b" both get 2.
                    unPicto.Numero = numero_article_sans_lettres;
                    unPicto.Nom = SectionINI_tertiaire.GetValue(SectionArticle, "Nom");
                    string cheminImage = SectionINI_tertiaire.GetValue(SectionArticle, "Image");
                    cheminImage = System.IO.Path.Combine(JaltaVan, cheminImage);
                    // A missing article image falls back to the embedded picture.
                    if (File.Exists(cheminImage))
                    {
                        unPicto.Image = new BitmapImage(new Uri(cheminImage, UriKind.Absolute));
                    }
                    else
                    {
                        unPicto.Image = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                    }
                    unPicto.Titre = SectionINI_tertiaire.GetValue(SectionArticle, "Titre");
                    unPicto.Description = SectionINI_tertiaire.GetValue(SectionArticle, "Description");

                    MainWindow.pictos.Add(unPicto);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 08", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BtnAgrandir_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnReduire_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens a web address with the system's default handler. Any failure is shown as error 09.
        /// </summary>
        private void LabelCopyRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.author-site.example/");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 09", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Only reveals the save button. No modified flag is set, so the save then skips the .ini
        /// rewrite and only writes the "Configuration" value of every category.
        /// </summary>
        private void CheckboxValiderConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 10", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the selected page one place down. The last page, or no selection at all (index
        /// -1), is ignored.
        /// </summary>
        private void BouttonDescendre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var monTableau = listBoxPages.SelectedItem as oPage;

                int index = collectionPages.IndexOf(monTableau);
                // For the page at index 1 of four, Remove shifts the later pages up and Insert at
                // 2 puts it just after its old neighbour.
                if (index > -1 && index < (collectionPages.Count - 1))
                {
                    collectionPages.Remove(monTableau);
                    collectionPages.Insert(index + 1, monTableau);
                    // Removing the item clears the list's selection, so the page is selected again
                    // and repeated clicks keep moving the same page.
                    listBoxPages.SelectedItem = monTableau;
                    listePagesModifiee = true;
                    bouttonEnregistrer.Visibility = Visibility.Visible;
                    labelCopyRight.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 11", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the selected page one place up, the mirror of the move-down handler.
        /// </summary>
        private void BouttonMonter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var monTableau = listBoxPages.SelectedItem as oPage;

                int index = collectionPages.IndexOf(monTableau);
                // Index 0 is refused because the first page cannot move up.
                if (index > -1 && index > 0)
                {
                    collectionPages.Remove(monTableau);
                    collectionPages.Insert(index - 1, monTableau);
                    listBoxPages.SelectedItem = monTableau;
                    listePagesModifiee = true;
                    bouttonEnregistrer.Visibility = Visibility.Visible;
                    labelCopyRight.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 12", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The page leaves the list now, but its image file is only queued. The save deletes it,
        /// and loading another category without saving drops the queue and keeps the file.
        /// </summary>
        private void BouttonSupprimerPage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                oPage monTableau = listBoxPages.SelectedItem as oPage;

                if (collectionPages.IndexOf(monTableau) > -1)
                {
                    // The preview is cleared first because the page it shows is being removed.
                    imagePage.Source = null;
                    listePagesModifiee = true;
                    bouttonEnregistrer.Visibility = Visibility.Visible;
                    labelCopyRight.Visibility = Visibility.Hidden;
                    oPage monPage = listBoxPages.SelectedItem as oPage;

                    // Ajoute le fichier à la collection des fichiers à supprimer
                    fichiersASupprimer.Add(monPage.Image);

                    collectionPages.Remove(monPage);
                    // Selects the first remaining page, which rebinds the article list to that
                    // page's articles.
                    listBoxPages.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 13", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the selected page's image with a picked file, copied into the category folder
        /// under its own name. The old file is queued for deletion at save when the path changes.
        /// </summary>
        private void BouttonModifierPage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                oPage monTableau = listBoxPages.SelectedItem as oPage;
                // Nothing happens without a selected page.
                if (collectionPages.IndexOf(monTableau) > -1)
                {
                    // Configuration de l'ajout d'un fichier
                    var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                    openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    
                    if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
                        openFileDialog.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();

                    if (openFileDialog.ShowDialog() == true)
                    {
                        if (File.Exists(openFileDialog.FileName))
                        {
                            // The flags are set before the copy, so a failed copy still leaves the
                            // page marked as modified.
                            listePagesModifiee = true;
                            bouttonEnregistrer.Visibility = Visibility.Visible;
                            labelCopyRight.Visibility = Visibility.Hidden;

                            string dossier = (listBoxPages.Tag as Collection<string>).ElementAt(0);
                            // The target path is built the same way as in BtnAjouterPage_Click:
                            // root, category name, then file name.
                            string cheminCategorie = System.IO.Path.Combine(JaltaVan, dossier, System.IO.Path.GetFileName(openFileDialog.FileName));

                            // Copie du fichier dans le dossier des pages si le fichier source n'est pas le fichier destination
                            if (openFileDialog.FileName != cheminCategorie)
                                File.Copy(openFileDialog.FileName, cheminCategorie, true);

                            // Mise à jour de l'image de la page
                            var bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            bitmapImage.UriSource = new Uri(cheminCategorie);
                            bitmapImage.EndInit();
                            imagePage.Source = bitmapImage;

                            // The page is still the selected oPage, and its Image is changed on
                            // the object itself.
                            var page = listBoxPages.SelectedItem as oPage;
                            
                            // On supprime l'ancien fichier à l'enregistrement
                            try
                            {
                                // Like a deleted page's image, the replaced image is queued and
                                // deleted by the save, and only when the new file has a different
                                // path.
                                if (page.Image != cheminCategorie)                                
                                    if (File.Exists(page.Image))                                
                                        fichiersASupprimer.Add(page.Image);                                
                            }
                            catch{}

                            // Assigned after the old path has been queued, because the queue needs
                            // the old value.
                            page.Image = cheminCategorie;
                            // Refresh redraws the list items, whose text is the Image path.
                            listBoxPages.Items.Refresh();

                        }
                        // Mémoriser le dossier en cours
                        Application.Current.Properties["dossier_en_cours"] = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                    }
                }
            }
            catch (IOException)
            {
                // An IOException, raised for example by File.Copy when the target file is in use,
                // shows the image-in-use message instead of the generic error.
                SystemSounds.Asterisk.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = false;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                msgBox.TITRE = Messages.ERREUR;
                msgBox.MESSAGE = Messages.IMAGE_UTILISEE;
                msgBox.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 14", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the selected page's image and makes collectionArticles point to that page's
        /// Articles.
        /// </summary>
        private void ListBoxPages_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The article preview is cleared even when the selection becomes empty, as it does
                // when a category is cleared.
                imageArticle.Source = null;
                if (listBoxPages.SelectedItem != null)
                {
                    var page = listBoxPages.SelectedItem as oPage;
                    var urlImage = page.Image;

                    // OnLoad is used as for the tiles, so the page file is not held open.
                    if (File.Exists(urlImage))
                    {
                        var bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.UriSource = new Uri(urlImage);
                        bitmapImage.EndInit();
                        imagePage.Source = bitmapImage;
                    }
                    else
                    {
                        imagePage.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                    }

                    // Adding articles becomes possible once a page is selected.
                    btnAjouterArticle.Visibility = Visibility.Visible;
                    collectionArticles = page.Articles;

                    listBoxArticles.ItemsSource = collectionArticles;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 15", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the selected article one place down in the current page's collection. The last
        /// article, or no selection, is ignored.
        /// </summary>
        private void BouttonDescendreArticle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var monArticle = (Article)listBoxArticles.SelectedItem;

                int index = collectionArticles.IndexOf(monArticle);
                if (index > -1 && index < (collectionArticles.Count - 1))
                {
                    collectionArticles.Remove(monArticle);
                    collectionArticles.Insert(index + 1, monArticle);
                    listBoxArticles.SelectedItem = monArticle;
                    listeArticlesModifiee = true;
                    bouttonEnregistrer.Visibility = Visibility.Visible;
                    labelCopyRight.Visibility = Visibility.Hidden;
                    // Modify and delete stay hidden after a move until the save shows them again.
                    bouttonModifierArticle.Visibility = Visibility.Hidden;
                    bouttonSupprimerArticle.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 16", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Moves the selected article one place up, ignoring the first one, the mirror of the
        /// move-down handler.
        /// </summary>
        private void BouttonMonterArticle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var monArticle = (Article)listBoxArticles.SelectedItem;

                int index = collectionArticles.IndexOf(monArticle);
                if (index > -1 && index > 0)
                {
                    collectionArticles.Remove(monArticle);
                    collectionArticles.Insert(index - 1, monArticle);
                    listBoxArticles.SelectedItem = monArticle;
                    listeArticlesModifiee = true;
                    bouttonEnregistrer.Visibility = Visibility.Visible;
                    labelCopyRight.Visibility = Visibility.Hidden;
                    bouttonModifierArticle.Visibility = Visibility.Hidden;
                    bouttonSupprimerArticle.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 17", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Removes the selected article from its page, queues its image for deletion at save and
        /// renumbers the articles that are left.
        /// </summary>
        private void BouttonSupprimerArticle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The preview shows the article that is about to go.
                imageArticle.Source = null;
                var monArticle = (Article)listBoxArticles.SelectedItem;

                if (collectionArticles.IndexOf(monArticle) > -1)
                {
                    listeArticlesModifiee = true;
                    bouttonEnregistrer.Visibility = Visibility.Visible;
                    labelCopyRight.Visibility = Visibility.Hidden;
                    var articleASupprimer = listBoxArticles.SelectedItem as Article;

                    // Ajoute le fichier à la collection des fichiers à supprimer
                    fichiersASupprimer.Add(articleASupprimer.Image);

                    // The article's image file is only queued here and is deleted by the save.
                    collectionArticles.Remove(articleASupprimer);

                    listBoxArticles.SelectedIndex = 0;

                    // Reconstruction des numéros dans les articles
                    int compteur_article = 0;
                    // Numbers run from 1 in list order, so deleting the second of three articles
                    // leaves Numero 1 and 2.
                    foreach (var article in collectionArticles)
                    {
                        compteur_article++;
                        article.Numero = compteur_article;
                    }

                    // Numero is changed on the items themselves, so the list is refreshed to
                    // redraw them.
                    listBoxArticles.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 18", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Needs a selected article in the current page's collection. PageAjouterArticle then opens
        /// in edit mode, with the list box and preview passed by ref.
        /// </summary>
        private void BouttonModifierArticle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var monArticle = (Article)listBoxArticles.SelectedItem;
                if (collectionArticles.IndexOf(monArticle) > -1)
                {
                    frame.Visibility = Visibility.Visible;
                    var categorie = (listBoxPages.Tag as Collection<string>).ElementAt(0);
                    frame.Navigate(new PageAjouterArticle(false, frame, categorie, listBoxPages.SelectedIndex, ref listBoxArticles, ref imageArticle));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 19", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the selected article's image and a small icon for its form type.
        /// </summary>
        private void ListBoxArticles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The icon is cleared first, so an article without a form shows none.
                pictoFormulaire.Source = null;
                if (listBoxArticles.SelectedItem != null)
                {
                    var article = listBoxArticles.SelectedItem as Article;
                    var urlImage = article.Image;
                    if (File.Exists(urlImage))
                    {
                        var bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.UriSource = new Uri(urlImage);
                        bitmapImage.EndInit();
                        imageArticle.Source = bitmapImage;
                    }
                    else
                    {
                        imageArticle.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                    }
                    // Formulaire values 1 to 4 each pick an icon. Any other value, 0 included,
                    // leaves the icon empty.
                    switch (article.Formulaire)
                    {
                        case 1: // réservation
                            pictoFormulaire.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-calendar-316814_640.png"));
                            break;

                        case 2: // Renseignements
                            pictoFormulaire.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-contact-us-1908763_640.png"));
                            break;

                        case 3: // Vote
                            pictoFormulaire.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-ballot-box-32384_640.png"));
                            break;

                        case 4: // commande
                            pictoFormulaire.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-credit-card-1369111_640.png"));
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 20", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the loaded category back to its two .ini files, deletes the images queued since
        /// the last save, then records in every category whether the configuration is finished.
        /// </summary>
        private void BouttonEnregistrer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button goes back to the label whether or not anything is written.
                bouttonEnregistrer.Visibility = Visibility.Hidden;
                labelCopyRight.Visibility = Visibility.Visible;

                // With nothing modified, only the buttons and the "Configuration" values below are
                // updated.
                if (listePagesModifiee || listeArticlesModifiee)
                {
                    // Enregistrement dans le fichier de configuration de la catégorie
                    string categorie = (listBoxPages.Tag as Collection<string>).ElementAt(0);
                    // Title and image as on disk, where "Modifier" may have changed them
                    var SectionINI_categorie = new IniFile(System.IO.Path.Combine(JaltaVan, categorie + ".ini"));
                    // These must be read before the second reader on the same file clears its
                    // sections.
                    string sTitre = SectionINI_categorie.GetValue("Infos categorie", "Titre");
                    string sImage = SectionINI_categorie.GetValue("Infos categorie", "Image");

                    // Création de la nouvelle sauvegarde
                    var SectionINI_secondaire = new IniFile(System.IO.Path.Combine(JaltaVan, categorie + ".ini"));
                    var SectionINI_tertiaire = new IniFile(System.IO.Path.Combine(JaltaVan, categorie + "_articles.ini"));

                    // Vidage de la sauvegarde précédente, en mémoire : les fichiers sur le disque
                    // restent tels quels jusqu'aux Save() ci-dessous
                    SectionINI_secondaire.GetSections().Clear();
                    SectionINI_tertiaire.GetSections().Clear();

                    // Sauvegarde de la catégorie
                    SectionINI_secondaire.SetValue("Infos categorie", "Image", sImage);
                    // Only Image, Titre and the page list go back into the category file.
                    // "Configuration" is added again by the loop at the end, unless the
                    // visitor-mode question is refused.
                    SectionINI_secondaire.SetValue("Infos categorie", "Titre", sTitre);

                    // Sauvegarde des pages et des articles dans un "section de collections"
                    int compteur_page = 0;
                    // Pages are numbered 1, 2, 3 in list order, so moves and deletions become new
                    // numbers and gaps in the old numbering disappear.
                    foreach (var unePage in collectionPages)
                    {
                        compteur_page++;
                        // Page paths are stored relative to the category root. The first
                        // JaltaVan.Length + 1 characters (the root and its separator) are cut off,
                        // so with root R the image R\Musee\p1.jpg is written as Musee\p1.jpg.
                        // Every page path must therefore start with the current root.
                        SectionINI_secondaire.SetValue("Sous-catégories", compteur_page.ToString(), unePage.Image.Substring(JaltaVan.Length + 1));

                        // Sauvegarde des articles
                        int compteur_article = 0;
                        foreach (var article in unePage.Articles)
                        {
                            // Article letters follow list order starting from "a". The second
                            // article of the third page goes to section "Musee 03b", whose digits
                            // the loader reads back as page 3.
                            char lettre = (char)(compteur_article + 97);
                            // The in-memory Numero is brought in line with the saved order,
                            // starting from 1.
                            article.Numero = compteur_article + 1; // Mise à jour des articles avant sauvegarde
                            // An image path no longer than the root, which is the root itself when
                            // the article has no image, is written as an empty string.
                            SectionINI_tertiaire.SetValue(categorie + " " + compteur_page.ToString("D2") + lettre, "Image", article.Image.Length > JaltaVan.Length ? article.Image.Substring(JaltaVan.Length + 1) : "");
                            SectionINI_tertiaire.SetValue(categorie + " " + compteur_page.ToString("D2") + lettre, "Nom", article.Nom);
                            SectionINI_tertiaire.SetValue(categorie + " " + compteur_page.ToString("D2") + lettre, "Titre", article.Titre);
                            SectionINI_tertiaire.SetValue(categorie + " " + compteur_page.ToString("D2") + lettre, "Description", article.Description);
                            SectionINI_tertiaire.SetValue(categorie + " " + compteur_page.ToString("D2") + lettre, "Audio", article.Audio);
                            SectionINI_tertiaire.SetValue(categorie + " " + compteur_page.ToString("D2") + lettre, "Video", article.Video);
                            // Format "#" writes 0 as an empty string and other values as plain
                            // digits.
                            SectionINI_tertiaire.SetValue(categorie + " " + compteur_page.ToString("D2") + lettre, "Formulaire", article.Formulaire.ToString("#"));

                            compteur_article++;
                        }

                        // The article list is redrawn because the Numero values may have changed.
                        listBoxArticles.Items.Refresh();
                    }

                    // Both files are written from the cleared and refilled sections in memory.
                    SectionINI_secondaire.Save();
                    SectionINI_tertiaire.Save();
                    // Cleared only once both files are written, so a failed save still warns
                    // before the changes are lost.
                    listePagesModifiee = false;
                    listeArticlesModifiee = false;

                    // Suppression des fichiers images cocnernant les éléments supprimés depuis lla dernière sauvegarde
                    foreach (var fichier in fichiersASupprimer)
                    {
                        // Each file is tried on its own, and a failure is ignored so the remaining
                        // files are still processed.
                        try
                        {
                            // A file chosen again since it was queued is still in use and kept.
                            if (!collectionPages.Any(p => p.Image == fichier || p.Articles.Any(a => a.Image == fichier)))
                                File.Delete(fichier);
                        }
                        catch
                        {
                        }
                    }

                    // Réinitialisation de la liste des fichers à supprimer
                    fichiersASupprimer.Clear();
                }

                // These buttons are shown again even when nothing was saved, undoing the hiding
                // done by the article move handlers.
                bouttonModifierArticle.Visibility = Visibility.Visible;
                bouttonSupprimerArticle.Visibility = Visibility.Visible;

                SystemSounds.Question.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = true;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                msgBox.TITRE = Messages.SURS_QUESTION;
                msgBox.MESSAGE = Messages.MODE_VISITEUR_ATTENTION;
                // Refusing the visitor-mode warning returns here. The .ini files are already
                // saved, but no category's "Configuration" value is written.
                if (checkboxValiderConfiguration.IsChecked == true)
                {
                    if ((bool)msgBox.ShowDialog() == false)
                        return;
                }
                // Récupération de la liste des catégories
                foreach (var dossier in Directory.GetDirectories(JaltaVan, "*_articles"))
                {
                    string categorie = new DirectoryInfo(dossier).Name;
                    categorie = categorie.Substring(0, categorie.Length - 9);
                    IniFile SectionINI_categorie = new IniFile(System.IO.Path.Combine(JaltaVan, categorie + ".ini"));
                    SectionINI_categorie.SetValue("Infos categorie", "Configuration", checkboxValiderConfiguration.IsChecked == true ? "terminée" : "en cours");
                    SectionINI_categorie.Save();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 21", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A double-click on an article does what the modify button does. That handler does not use
        /// its arguments, so null is passed.
        /// </summary>
        private void ListBoxArticles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                BouttonModifierArticle_Click(null, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 22", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Needs a selected article. PageAjouterAudio receives the category name, the selected
        /// page's index and the article list box by ref.
        /// </summary>
        private void BouttonAjouterAudio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxArticles.SelectedIndex == -1)
                {
                    SystemSounds.Exclamation.Play();
                    msgBox = new MsgBox();
                    msgBox.OK_ANNULER = false;
                    msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                    msgBox.TITRE = Messages.EXCLAMATION;
                    msgBox.MESSAGE = Messages.VEUILLEZ_SEL_ARTICLE;
                    if ((bool)msgBox.ShowDialog())
                    return;
                }

                frame.Visibility = Visibility.Visible;
                var categorie = (listBoxPages.Tag as Collection<string>).ElementAt(0);
                // The selected article is not passed, only the list box that holds the selection.
                frame.Navigate(new PageAjouterAudio(frame, categorie, listBoxPages.SelectedIndex, ref listBoxArticles));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 23", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same check and arguments as the audio handler, but opening PageAjouterVideo.
        /// </summary>
        private void BouttonAjouterVideo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxArticles.SelectedIndex == -1)
                {
                    SystemSounds.Exclamation.Play();
                    msgBox = new MsgBox();
                    msgBox.OK_ANNULER = false;
                    msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                    msgBox.TITRE = Messages.EXCLAMATION;
                    msgBox.MESSAGE = Messages.VEUILLEZ_SEL_ARTICLE;
                    if ((bool)msgBox.ShowDialog())
                    return;
                }
                frame.Visibility = Visibility.Visible;
                var categorie = (listBoxPages.Tag as Collection<string>).ElementAt(0);
                frame.Navigate(new PageAjouterVideo(frame, categorie, listBoxPages.SelectedIndex, ref listBoxArticles));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 24", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same check as the audio handler. PageChoixFormulaire also receives _tab along with the
        /// frame, the category, the page index and the list box.
        /// </summary>
        private void BouttonAjouterFormulaire_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxArticles.SelectedIndex == -1)
                {
                    SystemSounds.Exclamation.Play();
                    msgBox = new MsgBox();
                    msgBox.OK_ANNULER = false;
                    msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                    msgBox.TITRE = Messages.EXCLAMATION;
                    msgBox.MESSAGE = Messages.VEUILLEZ_SEL_ARTICLE;
                    if ((bool)msgBox.ShowDialog())
                    return;
                }
                frame.Visibility = Visibility.Visible;
                var categorie = (listBoxPages.Tag as Collection<string>).ElementAt(0);
                frame.Navigate(new PageChoixFormulaire(_tab, frame, categorie, listBoxPages.SelectedIndex, ref listBoxArticles));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfCategories : 25", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
