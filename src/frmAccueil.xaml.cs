/*
 * Shows the home window of categories. Every "*_articles" folder under the configured categories
 * folder becomes a framed, clickable image with an optional gradient title, laid out in a grid.
 * The colours, frames, shadows and background of that grid come from the Config stored in
 * Application.Current.Properties. The constructor loads that config, applies the visual settings
 * and then builds the grid, so both helpers need config and _JaltaVan set first. A click, whether
 * from the user or raised by the presentation timer, plays a grow-and-shrink animation; when it
 * completes, the category's ini files are read into MainWindow.pages and MainWindow.pictos, the
 * first MainWindow is refreshed and this window closes.
 */
using Microsoft.Win32;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour frmAccueil.xaml
    /// </summary>
    public partial class frmAccueil : Window
    {
        #region Variables

        /// <summary>
        /// Every ini file and every relative image path in this window is combined with this
        /// folder.
        /// </summary>
        string _JaltaVan = Path.Combine(@"C:\", "JaltaVan");
        /// <summary>
        /// Category name from the last click, without "_articles"; anim_Completed uses it to pick
        /// &lt;name&gt;.ini and &lt;name&gt;_articles.ini.
        /// </summary>
        string _dossier;
        Config config;
        /// <summary>
        /// Position of the next cell the presentation will click. Its lasting copy is
        /// Application.Current.Properties["index"], which outlives this window because
        /// anim_Completed closes it.
        /// </summary>
        int index;
        /// <summary>
        /// These defaults are overwritten by chargerLesParametresVisuels in the constructor; each
        /// cadre* flag ends up true only when its configured thickness is above zero.
        /// </summary>
        bool cadreImage = true;
        bool cadreTitre = true;
        bool cadrePlan = true;
        Brush cadreCouleurImage = Brushes.Yellow;
        Brush cadreCouleurTitre = Brushes.Yellow;
        Brush cadreCouleurPlan = Brushes.Yellow;
        Thickness cadreEpaisseurImage = new Thickness(10);
        Thickness cadreEpaisseurTitre = new Thickness(10);
        Thickness cadreEpaisseurPlan = new Thickness(10);
        double titreTaille = 10;
        string titreFonte = "Arial";
        Brush titreCouleur = Brushes.Black;
        Color titreCouleurA = Colors.Yellow;
        Color titreCouleurB = (Color)ColorConverter.ConvertFromString("#FFF3C114");
        /// <summary>
        /// Texture file list, filled and then cleared inside chargerLesParametresVisuels.
        /// </summary>
        string[] files;
        bool _configurationEnCours;
        /// <summary>
        /// When true, afficherLesCategories loads category images past the image cache, and
        /// Window_IsVisibleChanged rebuilds the grid each time the window becomes visible.
        /// </summary>
        public bool ACTUALISER { get => _configurationEnCours; set => _configurationEnCours = value; }
        /// <summary>
        /// With a zero interval, a Start from bitmap_DecodeFailed makes it tick on the next
        /// dispatcher pass and show the error dialog.
        /// </summary>
        DispatcherTimer _timerAfficherDialog = new DispatcherTimer();
        /// <summary>
        /// Drives the automatic presentation. Window_Activated sets its first interval, and each
        /// tick either clicks a cell or re-arms itself.
        /// </summary>
        DispatcherTimer _timerPresentation = new DispatcherTimer();

        #endregion

        #region Constructeurs

        public frmAccueil()
        {
            InitializeComponent();

            #region Verifier la culture

            try
            {
                // An Arabic UI culture mirrors the whole window to right-to-left layout; every
                // other culture keeps the default direction.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                    this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmAccueil : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            #endregion

            #region Chargement

            try
            {
                // The cast throws if no Config was stored under "config"; the catch below then
                // reports it, and the layout and timer setup after it are skipped.
                config = (Config)Application.Current.Properties["config"];

                // Replaces the default C:\JaltaVan root with the configured category folder.
                _JaltaVan = config.Configuration.CheminCategories;
                #region Charger les paramètres

                // Must run before afficherLesCategories, which reads the frame, title and colour
                // fields set here.
                chargerLesParametresVisuels();

                #endregion
                #region Afficher les categories

                afficherLesCategories();

                #endregion
                #region Événements et délais

                // Only the handlers are attached here; the presentation interval is chosen in
                // Window_Activated.
                _timerPresentation.Tick += _timerPresentation_Tick;

                _timerAfficherDialog.Tick += timerAfficherDialog_Tick;
                _timerAfficherDialog.Interval = TimeSpan.FromSeconds(0);

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmAccueil : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            #endregion
        }
        ~frmAccueil()
        {
        }

        #endregion

        #region Événements

        /// <summary>
        /// Runs when the click animation finishes. It loads the category in _dossier into
        /// MainWindow's shared lists, hands control back to the first MainWindow, then closes this
        /// window.
        /// </summary>
        private void anim_Completed(object sender, EventArgs e)
        {
            try
            {
                #region Sous-categories

                // pages is rebuilt from scratch so no image of a previous category remains.
                MainWindow.pages.Clear();
                IniFile ini = new IniFile(Path.Combine(_JaltaVan, _dossier + ".ini"));
                var sections = ini.GetSection("Sous-catégories");
                string[] cles = new string[sections.Count];
                sections.CopyTo(cles, 0);
                // Keys are parsed as numbers so pages follow numeric order: keys 1, 2 and 10 give
                // 1, 2, 10 rather than the text order 1, 10, 2. A key that isn't an integer makes
                // int.Parse throw, and the whole load ends in the catch below.
                int[] numeros = Array.ConvertAll(cles, new Converter<string, int>(z => int.Parse(z)));
                Array.Sort(numeros);
                Array.Clear(cles, 0, cles.Length);
                for (int i = 0; i < numeros.Length; i++)
                {
                    // Each value is an image path relative to _JaltaVan. A missing file, or an
                    // exception while loading, puts the embedded placeholder in its place, so
                    // pages keeps one entry per key.
                    string image = ini.GetValue("Sous-catégories", numeros[i].ToString());
                    image = Path.Combine(_JaltaVan, image);
                    if (File.Exists(image))
                    {
                        try
                        {
                            BitmapImage bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            // With CacheImages off, OnLoad reads the whole file at EndInit and
                            // releases it; otherwise the default caching applies.
                            if (config.Configuration.CacheImages)
                            {
                                bitmap.CacheOption = BitmapCacheOption.Default;
                            }
                            else
                            {
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            }
                            bitmap.UriSource = new Uri(image);
                            // The handler is attached only around EndInit, so a decode failure
                            // raised there starts the error-dialog timer and the load carries on.
                            bitmap.DecodeFailed += bitmap_DecodeFailed;
                            bitmap.EndInit();
                            bitmap.DecodeFailed -= bitmap_DecodeFailed;
                            MainWindow.pages.Add(bitmap);
                        }
                        catch
                        {
                            MainWindow.pages.Add(new BitmapImage(new Uri(@"pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg")));
                        }
                    }
                    else
                    {
                        MainWindow.pages.Add(new BitmapImage(new Uri(@"pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg")));
                    }
                }
                Array.Clear(numeros, 0, numeros.Length);

                #endregion
                #region Articles

                // pictos is cleared and refilled with one Picto per section of
                // <name>_articles.ini.
                MainWindow.pictos.Clear();
                ini = new IniFile(Path.Combine(_JaltaVan, _dossier + "_articles.ini"));
                // Sections are taken in text order of their names, so "Article 10" comes before
                // "Article 2"; the numeric part is kept separately in Numero.
                var mySectionNames = ini.GetSections().Keys.Cast<string>().OrderBy(x => x);
                foreach (string secName in mySectionNames)
                {
                    MainWindow.Picto picto = default(MainWindow.Picto);
                    string num = "";
                    // Collects every digit after the last space of the section name: " 12" gives
                    // "12", and " 1a2" also gives "12". With no digits, num stays empty, TryParse
                    // fails and Numero becomes 0.
                    for (int i = 0; i < secName.Substring(secName.LastIndexOf(" ")).Length; i++)
                    {
                        if (int.TryParse(secName.Substring(secName.LastIndexOf(" "))[i].ToString(), out int number))
                        {
                            num += number;
                        }
                    }
                    int.TryParse(num, out int n);
                    picto.Numero = n;
                    picto.Nom = ini.GetValue(secName, "Nom");
                    picto.Audio = ini.GetValue(secName, "Audio");
                    picto.Video = ini.GetValue(secName, "Video");
                    // Formulaire stays null unless the value parses as an integer, so an absent or
                    // non-numeric key means no form.
                    if (int.TryParse(ini.GetValue(secName, "Formulaire"), out int f))
                        picto.Formulaire = f;
                    else
                        picto.Formulaire = null;
                    string image = ini.GetValue(secName, "Image");
                    image = Path.Combine(_JaltaVan, image);
                    // Unlike the pages above, this image is built without a cache option; a
                    // missing file again gets the placeholder.
                    if (File.Exists(image))
                    {
                        picto.Image = new BitmapImage(new Uri(image, UriKind.Absolute));
                    }
                    else
                    {
                        picto.Image = new BitmapImage(new Uri(@"pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                    }
                    picto.Titre = ini.GetValue(secName, "Titre");
                    picto.Description = ini.GetValue(secName, "Description");
                    MainWindow.pictos.Add(picto);
                }
                // Only the first open MainWindow is refreshed; the break stops after it.
                foreach (var window in Application.Current.Windows.OfType<MainWindow>())
                {
                    window.AfficherPremierePage();
                    window.RechargerMenu();
                    break;
                }

                // A decode failure above started the dialog timer, which Window_Closed would stop
                // before it ticks, so its message is shown now.
                if (_timerAfficherDialog.IsEnabled)
                    timerAfficherDialog_Tick(this, EventArgs.Empty);

                // Closing raises Window_Closed, which detaches and stops both timers.
                Close();

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmAccueil : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void Window_Activated(object sender, EventArgs e)
        {
            try
            {
                // The first interval is 3 seconds when a presentation is already running;
                // otherwise it is PresentationDelai, clamped at zero. For example, a
                // PresentationDelai of 0 leaves the timer stopped, while 8 starts it for 8
                // seconds. The cast throws if "presentation_en_cours" was never stored, which the
                // catch reports.
                _timerPresentation.Interval = TimeSpan.FromSeconds((bool)Application.Current.Properties["presentation_en_cours"] ? 3 : Math.Max(0, config.Configuration.PresentationDelai));
                if (config.Configuration.PresentationDelai > 0)
                {
                    Application.Current.Properties["presentation_en_cours"] = true;
                    _timerPresentation.Start();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmAccueil : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Turns the Accueil settings into the brushes, thicknesses and fonts afficherLesCategories
        /// uses, and paints the window and grid backgrounds. A colour string ColorConverter can't
        /// parse throws out of this method to the caller's catch.
        /// </summary>
        private void chargerLesParametresVisuels()
        {
            #region Charger les paramètres

            Color couleurCadreImage = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.cadre_image_couleur);
            Color couleurCadreTitre = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.cadre_titre_couleur);
            Color couleurCadrePlan = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.cadre_plan_couleur);
            Color couleurTitreFond1 = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.titre_fond1);
            Color couleurTitreFond2 = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.titre_fond2);
            Color couleurArrierePlan = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.arriere_plan_couleur);
            Color couleurTitre = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.titre_couleur);
            titreCouleur = new SolidColorBrush(couleurTitre);

            // A frame is drawn only when its thickness is above zero; zero or a negative value
            // turns it off.
            cadreImage = config.Configuration.Accueil.cadre_image_epaisseur > 0;
            cadreCouleurImage = new SolidColorBrush(couleurCadreImage);
            cadreEpaisseurImage = new Thickness(config.Configuration.Accueil.cadre_image_epaisseur);
            cadreTitre = config.Configuration.Accueil.cadre_titre_epaisseur > 0;
            cadreCouleurTitre = new SolidColorBrush(couleurCadreTitre);
            cadreEpaisseurTitre = new Thickness(config.Configuration.Accueil.cadre_titre_epaisseur);
            cadrePlan = config.Configuration.Accueil.cadre_plan_epaisseur > 0;
            cadreCouleurPlan = new SolidColorBrush(couleurCadrePlan);
            cadreEpaisseurPlan = new Thickness(config.Configuration.Accueil.cadre_plan_epaisseur);
            // The grid is inset by the plan frame thickness while the window background takes the
            // frame colour, so that colour shows as a border of that width around the grid; a
            // thickness of 0 hides it.
            gridMain.Margin = new Thickness(config.Configuration.Accueil.cadre_plan_epaisseur);
            Background = new SolidColorBrush(couleurCadrePlan);
            titreTaille = config.Configuration.Accueil.titre_taille;
            titreFonte = config.Configuration.Accueil.titre_fonte;
            titreCouleurA = couleurTitreFond1;
            titreCouleurB = couleurTitreFond2;
            string backgroundImage;
            string folder = System.AppDomain.CurrentDomain.BaseDirectory;
            folder = System.IO.Path.Combine(folder, @"Images\Textures");
            // PNG textures are looked for only directly in Images\Textures under the application
            // folder; Directory.GetFiles throws if that folder doesn't exist.
            files = Directory.GetFiles(folder, "*.png", SearchOption.TopDirectoryOnly);
            // Sorted so that arriere_plan_motif N picks the Nth texture by file name, 1-based.
            // Motif 3 gives files[2]. A motif of 0, or one past the last texture, falls back to
            // arriere_plan_image.
            Array.Sort(files);
            if (files != null && config.Configuration.Accueil.arriere_plan_motif > 0 && config.Configuration.Accueil.arriere_plan_motif <= files.Length)
                backgroundImage = files[config.Configuration.Accueil.arriere_plan_motif - 1];
            else
                backgroundImage = config.Configuration.Accueil.arriere_plan_image;
            // The list is only needed for the pick above, so it is cleared right away.
            Array.Clear(files, 0, files.Length);
            string image_fond = "";
            // A value starting with a backslash is relative to the application's Images folder:
            // "\Fonds\bois.png" becomes <base>\Images\Fonds\bois.png. Any other value is used as
            // given.
            if (backgroundImage.StartsWith(@"\"))
                image_fond = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images" + backgroundImage);
            else
                image_fond = backgroundImage;

            // When the file is absent, the grid gets the plain arriere_plan_couleur instead.
            if (File.Exists(image_fond))
            {
                #region Appliquer l'image

                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the file at EndInit, so the image is fully loaded before the
                // viewport below uses its size.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(image_fond);
                image.EndInit();

                ImageBrush imageBrush = new ImageBrush(image);
                // The defaults are natural size at top-left. The flags are applied in order, so
                // when both etirer and remplire are set, UniformToFill wins over Fill.
                imageBrush.Stretch = Stretch.None;
                imageBrush.AlignmentX = System.Windows.Media.AlignmentX.Left;
                imageBrush.AlignmentY = System.Windows.Media.AlignmentY.Top;
                if (config.Configuration.Accueil.arriere_plan_centrer)
                {
                    imageBrush.AlignmentX = System.Windows.Media.AlignmentX.Center;
                }
                if (config.Configuration.Accueil.arriere_plan_etirer)
                {
                    imageBrush.Stretch = Stretch.Fill;
                }
                if (config.Configuration.Accueil.arriere_plan_remplire)
                {
                    imageBrush.Stretch = Stretch.UniformToFill;
                }
                // Tiling also turns on for any motif above zero, even when the motif was out of
                // range and arriere_plan_image was used. Each tile is the image's own width and
                // height in absolute units, so the pattern repeats at natural size.
                if (config.Configuration.Accueil.arriere_plan_repeter || config.Configuration.Accueil.arriere_plan_motif > 0)
                {
                    imageBrush.TileMode = System.Windows.Media.TileMode.Tile;
                    imageBrush.ViewportUnits = BrushMappingMode.Absolute;
                    imageBrush.Viewport = new Rect(0, 0, imageBrush.ImageSource.Width, imageBrush.ImageSource.Height);
                }
                gridMain.Background = imageBrush;
                #endregion
            }
            else
            {
                gridMain.Background = new SolidColorBrush(couleurArrierePlan);
            }
            #endregion
        }
        /// <summary>
        /// Builds one cell per "*_articles" folder under _JaltaVan. The category name is the folder
        /// name without that suffix, and its title and image come from &lt;name&gt;.ini. Clicking a
        /// cell animates it and loads that category.
        /// </summary>
        private void afficherLesCategories()
        {
            int ndx = 0;
            double nombre_colonnes = (double)config.Configuration.Accueil.nombre_colonnes;
            // Only subfolders whose names end in "_articles" become cells; they are placed in the
            // order Directory.GetDirectories returns.
            string[] folders = Directory.GetDirectories(_JaltaVan, "*_articles");
            // Rows are the folder count divided by the column count, rounded up: 7 folders in 3
            // columns give 3 rows, the last holding one cell.
            double nbrRangs = Math.Ceiling(folders.Length / nombre_colonnes);
            gridMain.Children.Clear();
            #region Colonnes
            gridMain.ColumnDefinitions.Clear();
            for (int i = 1; i <= nombre_colonnes; i++)
            {
                gridMain.ColumnDefinitions.Add(new ColumnDefinition());
            }

            #endregion
            #region Rangées
            gridMain.RowDefinitions.Clear();
            // One row always exists; each finished row except the last adds another below it, so
            // the row count equals nbrRangs whenever there is at least one folder.
            gridMain.RowDefinitions.Add(new RowDefinition());

            #endregion
            for (int ligne = 0; ligne < nbrRangs; ligne++)
            {
                for (int colonne = 0; colonne < nombre_colonnes; colonne++)
                {
                    if (ndx < folders.Length)
                    {
                        string dossier = (new DirectoryInfo(folders[ndx])).Name;
                        // For example, "Chemises_articles" gives "Chemises", whose Chemises.ini
                        // sits directly in _JaltaVan rather than inside the folder.
                        dossier = dossier.Substring(0, dossier.Length - 9); //9 parce que "_articles" contient 9 caractères
                        IniFile ini = new IniFile(Path.Combine(_JaltaVan, dossier + ".ini"));
                        string titre = ini.GetValue("Infos categorie", "Titre");
                        string image = ini.GetValue("Infos categorie", "Image");
                        image = Path.Combine(_JaltaVan, image);
                        Panel stackPanel = new StackPanel();
                        Image imgCategorie = new Image();
                        if (File.Exists(image))
                        {
                            // While the configuration is being edited, the file is read with
                            // IgnoreImageCache and OnLoad. A replaced image on disk then shows its
                            // new content instead of WPF's cached copy, and the file isn't kept
                            // open.
                            if (_configurationEnCours)
                            {
                                BitmapImage bitmap = new BitmapImage();
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                                bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                                bitmap.UriSource = new Uri(image);
                                bitmap.EndInit();
                                imgCategorie.Source = bitmap;
                            }
                            else
                            {
                                imgCategorie.Source = new BitmapImage(new Uri(image, UriKind.Absolute));

                            }

                        }
                        else
                        {
                            imgCategorie.Source = new BitmapImage(new Uri(@"pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                        }
                        // Images keep their natural size unless wider than image_largeur; then the
                        // width is capped and Fill stretches the picture to it.
                        imgCategorie.Stretch = Stretch.None;
                        if (imgCategorie.Source.Width > config.Configuration.Accueil.image_largeur)
                        {
                            imgCategorie.Width = config.Configuration.Accueil.image_largeur;
                            imgCategorie.Stretch = Stretch.Fill;
                        }
                        imgCategorie.Margin = new Thickness(-3, -3, -3, -3);
                        Border border = new Border();
                        // A centre origin makes the click animation grow the cell around its
                        // middle.
                        border.RenderTransformOrigin = new Point(0.5, 0.5);
                        #region Cadre et ombre
                        if (cadreImage)
                        {
                            border.BorderBrush = cadreCouleurImage;
                            border.BorderThickness = cadreEpaisseurImage;
                            // imgCategorie.Height is never set, so it is NaN and the height stays
                            // automatic; the width follows the image's rendered width through the
                            // binding.
                            border.Height = imgCategorie.Height;
                            var binding = new Binding("ActualWidth");
                            binding.Source = imgCategorie;
                            border.SetBinding(WidthProperty, binding);
                        }
                        #endregion
                        Button button = new Button();
                        button.Content = imgCategorie;
                        button.Width = imgCategorie.Width;
                        button.Height = imgCategorie.Height;
                        button.Style = this.Resources["BouttonSansBordure"] as Style;
                        // The tag keeps the category name so _timerPresentation_Tick can read it
                        // back from the button.
                        button.Tag = dossier;
                        // Every click, whether from the user or raised by the presentation timer,
                        // plays a 300 ms scale from 1.0 to 1.3 and back on both axes. When that
                        // animation completes, anim_Completed loads the category stored in
                        // _dossier.
                        button.Click += (object sender, RoutedEventArgs e) =>
                        {
                            try
                            {
                                ScaleTransform buttonScale = new ScaleTransform();
                                border.RenderTransform = buttonScale;
                                DoubleAnimation growAndShrink = new DoubleAnimation(1.0, 1.3, TimeSpan.FromMilliseconds(300));
                                growAndShrink.AutoReverse = true;
                                _dossier = dossier;
                                buttonScale.BeginAnimation(ScaleTransform.ScaleXProperty, growAndShrink);
                                growAndShrink.Completed += anim_Completed;
                                buttonScale.BeginAnimation(ScaleTransform.ScaleYProperty, growAndShrink);

                                // The presentation raises Click with the window as its source, so
                                // OriginalSource is the button only for a real click, and only a
                                // real click stops the rotation.
                                if (e.OriginalSource == button)
                                {
                                    Application.Current.Properties["presentation_en_cours"] = false;
                                    _timerPresentation.Stop();
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "frmAccueil : 05", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            e.Handled = false;
                        };
                        border.Child = button;
                        #region Ombre image
                        // Shadow number n selects resource "dropShadow"+n and settings
                        // Ombres[n-1]: n = 2 uses dropShadow2 with Ombres[1], and 0 means no
                        // shadow. The resource object itself is reconfigured, and every element
                        // given the same number shares it.
                        int n = config.Configuration.Accueil.cadre_images_ombre;
                        if (n > 0)
                        {
                            DropShadowEffect drop1 = this.Resources["dropShadow" + n.ToString()] as DropShadowEffect;
                            drop1.ShadowDepth = config.Configuration.Ombres[n - 1].Distance;
                            drop1.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[n - 1].Couleur);
                            // The configured direction is mirrored as 180 minus its value, so 45
                            // becomes 135.
                            drop1.Direction = 180 - config.Configuration.Ombres[n - 1].Direction;
                            drop1.BlurRadius = config.Configuration.Ombres[n - 1].Flou;
                            drop1.Opacity = config.Configuration.Ombres[n - 1].Opacite;
                            border.Effect = drop1;
                        }
                        #endregion
                        if (ligne == 0)
                        {
                            // Only the first row is pushed down, by EspaceDevant2.
                            border.Margin = new Thickness(0, config.Configuration.EspaceDevant2, 0, 0);
                        }
                        stackPanel.Children.Add(border);
                        #region Titre
                        if (titre.Length > 0)
                        {
                            LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                            linearGradientBrush.GradientStops.Add(new GradientStop(titreCouleurA, 0.0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(titreCouleurB, 1.0));
                            Label label = new Label();
                            label.Padding = new Thickness(10, 10, 10, 10);
                            label.Margin = new Thickness(4, 0, 4, 10);
                            if (cadreTitre)
                            {

                                label.BorderBrush = cadreCouleurTitre;
                                label.BorderThickness = cadreEpaisseurTitre;
                            }
                            label.Background = linearGradientBrush;
                            label.Style = this.Resources["LabelArrondi"] as Style;
                            TextBlock textBlock = new TextBlock();
                            textBlock.TextWrapping = TextWrapping.Wrap;
                            textBlock.TextAlignment = TextAlignment.Center;
                            // Tabs in the title stand for line breaks.
                            textBlock.Text = titre.Replace("\t", "\r\n");
                            textBlock.FontFamily = new FontFamily(titreFonte);
                            textBlock.FontSize = titreTaille;
                            textBlock.Foreground = titreCouleur;
                            #region Limite
                            if (config.Configuration.MaxNomCategorie > 0)
                            {
                                string _text = textBlock.Text;
                                int _max = config.Configuration.MaxNomCategorie;
                                // Cuts at the first space at or after position max, so no word is
                                // split: max 5 on "Pantalons et jupes" keeps "Pantalons". A title
                                // shorter than max, or one with no space from max on, stays whole.
                                if (_text != null && _text.Length >= _max && _text.IndexOf(" ", _max) != -1)
                                    _text = _text.Substring(0, _text.IndexOf(" ", _max));
                                textBlock.Text = _text;
                            }
                            #endregion
                            #region Ombre Titre
                            // Same numbering scheme as the image shadow, driven by its own setting
                            // for the title text.
                            n = config.Configuration.Accueil.titre_ombre;
                            if (n > 0)
                            {
                                DropShadowEffect drop1 = this.Resources["dropShadow" + n.ToString()] as DropShadowEffect;
                                drop1.ShadowDepth = config.Configuration.Ombres[n - 1].Distance;
                                drop1.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[n - 1].Couleur);
                                drop1.Direction = 180 - config.Configuration.Ombres[n - 1].Direction;
                                drop1.BlurRadius = config.Configuration.Ombres[n - 1].Flou;
                                drop1.Opacity = config.Configuration.Ombres[n - 1].Opacite;
                                textBlock.Effect = drop1;
                            }
                            #endregion
                            label.Content = textBlock;
                            label.HorizontalAlignment = HorizontalAlignment.Center;
                            // MaxWidth makes the wrapping TextBlock break long titles within
                            // titre_largeur.
                            label.MaxWidth = config.Configuration.Accueil.titre_largeur;
                            #region Ombre Cadre du titre
                            n = config.Configuration.Accueil.cadre_titre_ombre;
                            if (n > 0)
                            {
                                DropShadowEffect drop1 = this.Resources["dropShadow" + n.ToString()] as DropShadowEffect;
                                drop1.ShadowDepth = config.Configuration.Ombres[n - 1].Distance;
                                drop1.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[n - 1].Couleur);
                                drop1.Direction = 180 - config.Configuration.Ombres[n - 1].Direction;
                                drop1.BlurRadius = config.Configuration.Ombres[n - 1].Flou;
                                drop1.Opacity = config.Configuration.Ombres[n - 1].Opacite;
                                label.Effect = drop1;
                            }
                            #endregion
                            stackPanel.Children.Add(label);
                        }
                        #endregion
                        gridMain.Children.Add(stackPanel);
                        Grid.SetColumn(stackPanel, colonne);
                        Grid.SetRow(stackPanel, ligne);
                        // Spanning two rows lets a cell overflow into the row below. Z-index 99 -
                        // ndx draws earlier cells above later ones where they overlap, so cell 0
                        // at 99 covers cell 1 at 98.
                        Grid.SetRowSpan(stackPanel, 2);
                        Panel.SetZIndex(stackPanel, 99 - ndx);
                        // With two columns and an odd count, the last cell spans both columns: 5
                        // folders put the fifth cell across columns 0 and 1 in the third row.
                        if (nombre_colonnes == 2)
                        {
                            if (ndx + 1 == folders.Length && folders.Length % nombre_colonnes > 0)
                            {
                                Grid.SetColumnSpan(stackPanel, 2);
                            }
                        }
                        ndx++;

                    }
                }
                if (ligne < nbrRangs - 1)
                {
                    gridMain.RowDefinitions.Add(new RowDefinition());
                }
            }
            Array.Clear(folders, 0, folders.Length);


        }
        /// <summary>
        /// Only swaps in the current Config object; nothing is redrawn until
        /// Window_IsVisibleChanged rebuilds the grid with ACTUALISER set.
        /// </summary>
        public void RechargerConfiguration()
        {
            config = (Config)Application.Current.Properties["config"];

        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any click on the window marks the presentation as stopped. While the presentation
            // timer runs, its next tick then re-arms itself for AccueilDelai seconds instead of
            // clicking a cell.
            Application.Current.Properties["presentation_en_cours"] = false;
        }
        /// <summary>
        /// Clicks the cell at the stored index, advances the index cyclically and stops; with 5
        /// cells, index 4 clicks the last cell and stores 0. A missing "index" converts to 0. The
        /// timer doesn't restart itself here, because the click leads to anim_Completed closing
        /// this window.
        /// </summary>
        private void _timerPresentation_Tick(object sender, EventArgs e)
        {
            if ((bool)Application.Current.Properties["presentation_en_cours"])
            {
                index = Convert.ToInt32(Application.Current.Properties["index"]);
                for (int i = 0; i < gridMain.Children.Count; i++)
                {
                    if (i == index)
                    {
                        // Relies on every grid child being a StackPanel whose first child is the
                        // Border around the Button, as afficherLesCategories builds them.
                        Button bt = ((gridMain.Children[i] as StackPanel).Children[0] as Border).Child as Button;
                        _dossier = bt.Tag.ToString();
                        // Raised with the window as its source, so the click handler keeps the
                        // presentation running.
                        bt.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
                        break;
                    }
                }
                if (index < (gridMain.Children.Count - 1))
                    index++;
                else
                    index = 0;
                Application.Current.Properties["index"] = index;
                _timerPresentation.Stop();
            }
            else
            {
                // After a user interruption, the timer waits AccueilDelai seconds and marks the
                // presentation active again, so the following tick clicks the next cell.
                _timerPresentation.Stop();
                _timerPresentation.Interval = TimeSpan.FromSeconds(config.Configuration.AccueilDelai);
                Application.Current.Properties["presentation_en_cours"] = true;
                _timerPresentation.Start();
            }
        }
        private void timerAfficherDialog_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first means that several decode failures before a tick produce a single
                // dialog. ShowDialog blocks until the user closes the box.
                _timerAfficherDialog.Stop();
                SystemSounds.Asterisk.Play();
                MsgBox msgBox = new MsgBox
                {
                    OK_ANNULER = false,
                    IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png",
                    TITRE = Messages.ERREUR,
                    MESSAGE = Messages.MEMOIRE_INSUFFISANTE
                };
                msgBox.ShowDialog();
                msgBox.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmAccueil : 06", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        private void bitmap_DecodeFailed(object sender, EventArgs e)
        {
            // Only schedules the dialog; it is shown by the timer tick, or directly by
            // anim_Completed if the timer is still pending there.
            _timerAfficherDialog.Start();
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            // Detaching both handlers keeps any tick from running on this window after it has
            // closed.
            _timerAfficherDialog.Tick -= new EventHandler(timerAfficherDialog_Tick);
            _timerAfficherDialog.Stop();
            _timerPresentation.Tick -= _timerPresentation_Tick;
            _timerPresentation.Stop();
        }
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Runs on every visibility change, shown or hidden. Once more than a day has
                // passed since MainWindow.date_demarrage and RedemarrerMinuit is on, a new process
                // of this executable is started and the current one exits at once, so nothing
                // below runs.
                if (DateTime.Now > MainWindow.date_demarrage.AddDays(1) && config.Configuration.RedemarrerMinuit)
                {
                    System.Diagnostics.Process.Start(Assembly.GetExecutingAssembly().Location);
                    Environment.Exit(0);
                }
                // A rebuild happens only when the window becomes visible with ACTUALISER set. The
                // visual settings are re-read first because the grid is built from them.
                if (this.Visibility == Visibility.Visible && _configurationEnCours)
                {
                    chargerLesParametresVisuels();
                    afficherLesCategories();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmAccueil : 04", System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        #endregion
    }
}
