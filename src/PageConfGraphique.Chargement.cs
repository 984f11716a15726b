/*
 * Fills the graphic settings page from the shared Config object when the page loads, and wires the
 * handlers that keep the previews in step with later edits. Page_Loaded lists the texture and
 * close button images on disk, copies the article, menu and home settings into pickers, sliders,
 * check boxes and previews, resolves each background from a texture index or a stored path, and
 * builds shadows from 1-based indexes into the shadow list. Each of the thirteen icons gets an
 * image brush and an optional tint. Handlers are attached after their controls hold the loaded
 * values, and any exception ends the load where it occurs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace JaltaVan
{
    public partial class PageConfGraphique : Page
    {
        /// <summary>
        /// Everything in this method sits in one outer try block. The first failing step ends the
        /// load at that point and shows the message tagged 47, which skips every later step,
        /// including the handlers attached further down. Failing steps include a missing image
        /// folder, an unparsable colour string, and a shadow or icon index outside its list.
        /// </summary>
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The configuration is kept in the config field so the lambdas attached below can
                // reach it after this method returns. The icon check box handlers write their tint
                // strings into config.Configuration.Icones.
                config = (Config)Application.Current.Properties["config"];
                // A null article frame colour is treated as having no graphic settings to show.
                // The method returns before any control is filled or any handler attached, so the
                // page keeps its markup defaults and none of the edits wired in this file will
                // react.
                if (config.Configuration.Article.cadre_couleur == null) return;

                // Chemin des catégories
                JaltaVan = config.Configuration.CheminCategories;

                // Textures
                string directory_textures = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images\\Textures");
                // Only .png files directly inside Images\Textures are listed, and subfolders are
                // ignored. If the folder is missing, GetFiles throws and the outer catch ends the
                // load. Sorting fixes the order that the two background texture sliders index
                // into: slider value n means files[n - 1].
                files = System.IO.Directory.GetFiles(directory_textures, "*.png", System.IO.SearchOption.TopDirectoryOnly);
                System.Array.Sort(files);

                // Bouton fermer
                string directory_fermer = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images\\Boutons");
                // The close button images come from their own folder, Images\Boutons, and get
                // their own sorted list. The close button slider handler indexes into this list
                // the same 1-based way, and a missing folder also ends the load.
                filesFermer = System.IO.Directory.GetFiles(directory_fermer, "*.png", System.IO.SearchOption.TopDirectoryOnly);
                System.Array.Sort(filesFermer);
                // Les compteurs ne vont pas au-delà des fichiers trouvés
                AccueilImageFond.Max = files.Length;
                // Both background sliders share the one texture list, so with 12 textures each
                // slider can reach at most 12. In this file a value above 0 selects a texture, and
                // 0 means no texture.
                MenuImageFond.Max = files.Length;
                ImageBouttonFermer.Max = filesFermer.Length;

                // Every colour string goes through ColorConverter, which accepts names such as
                // "Red" and hex forms such as "#F00", "#FF0000" or "#80FF0000". A string it cannot
                // parse throws, and the outer catch then stops the load before any later control
                // is filled.
                Color couleurC = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.cadre_couleur);
                Color couleurFC = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.cadre_fond);
                Color couleurT = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.titre_couleur);
                Color couleurFT = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.titre_fond);
                Color couleurD = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.description_couleur);
                Color couleurFD1 = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.description_fond1);
                Color couleurFD2 = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.description_fond2);
                Color couleurB = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.couleur_bordure);
                Color couleurCadreLecteur = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.lecteur_couleur);
                Color couleurTexteLecteur = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.lecteur_temps_couleur);

                // Each colour picker is set up in two steps. Its popup button gets a new solid
                // brush, then the picker's own Background is pointed at that same brush object.
                // Later code reads a picker's Background as its current colour, for example when a
                // background colour replaces an image or when an icon tint is drawn, so the picker
                // must hold the loaded colour too.
                couleurCadre.buttonShowPopup.Background = new SolidColorBrush(couleurC);
                couleurFond.buttonShowPopup.Background = new SolidColorBrush(couleurFC);
                couleurCadre.Background = couleurCadre.buttonShowPopup.Background;
                couleurFond.Background = couleurFond.buttonShowPopup.Background;
                // The frame preview shows both frame settings at once: the frame colour as its
                // border and the frame fill colour as its inside. Frame width and shadow are
                // applied to it separately below.
                apercuCadre.BorderBrush = new SolidColorBrush(couleurC);
                apercuCadre.Background = new SolidColorBrush(couleurFC);
                couleurTitre.buttonShowPopup.Background = new SolidColorBrush(couleurT);
                couleurFondTitre.buttonShowPopup.Background = new SolidColorBrush(couleurFT);
                couleurTitre.Background = couleurTitre.buttonShowPopup.Background;
                couleurFondTitre.Background = couleurFondTitre.buttonShowPopup.Background;
                apercuTitre.Foreground = new SolidColorBrush(couleurT);
                apercuTitre.Background = new SolidColorBrush(couleurFT);
                // Each ShadowId is a 1-based position in config.Configuration.Ombres, and 0 means
                // no shadow. Only the index is restored here. The matching DropShadowEffect on
                // each preview element is built from the same numbers in the shadow section near
                // the end.
                OmbreCadre.ShadowId = config.Configuration.Article.cadre_ombre;
                OmbreTitre.ShadowId = config.Configuration.Article.titre_ombre;
                OmbreDescription.ShadowId = config.Configuration.Article.description_ombre;
                OmbreBordure.ShadowId = config.Configuration.Article.ombre_bordure;
                OmbreImage.ShadowId = config.Configuration.Article.image_ombre;

                couleurDescription.buttonShowPopup.Background = new SolidColorBrush(couleurD);
                couleurFond1Description.buttonShowPopup.Background = new SolidColorBrush(couleurFD1);
                couleurFond2Description.buttonShowPopup.Background = new SolidColorBrush(couleurFD2);
                apercuDescription.Foreground = new SolidColorBrush(couleurD);
                couleurDescription.Background = couleurDescription.buttonShowPopup.Background;
                couleurFond1Description.Background = couleurFond1Description.buttonShowPopup.Background;
                couleurFond2Description.Background = couleurFond2Description.buttonShowPopup.Background;
                // fondstart and fondstop are the two gradient stops behind the description
                // preview, taking the first and second description fill colours. When the two
                // colours are equal the fill looks flat, and couleurUniforme is checked from that
                // same equality further down.
                fondstart.Color = couleurFD1;
                fondstop.Color = couleurFD2;
                couleurBordure.buttonShowPopup.Background = new SolidColorBrush(couleurB);
                couleurBordure.Background = couleurBordure.buttonShowPopup.Background;
                LargeurBordure.Value = config.Configuration.Article.largeur_bordure;
                // The article border colour is drawn on the description background preview, and
                // that element also receives the border shadow chosen by ombre_bordure.
                apercuDescriptionFond.BorderBrush = new SolidColorBrush(couleurB);
                couleurLecteur.buttonShowPopup.Background = new SolidColorBrush(couleurCadreLecteur);
                couleurLecteurTemps.buttonShowPopup.Background = new SolidColorBrush(couleurTexteLecteur);
                couleurLecteur.Background = couleurLecteur.buttonShowPopup.Background;
                couleurLecteurTemps.Background = couleurLecteurTemps.buttonShowPopup.Background;

                TailleTitre.Value = config.Configuration.Article.titre_taille;
                listeFontesTitre.Text = config.Configuration.Article.titre_fonte;
                // Setting Text on the font list selects the entry whose text matches the saved
                // font name. If no entry matches, SelectedValue stays null and the list is
                // switched to Arial. The same fallback is repeated for every font list on the
                // page.
                if (listeFontesTitre.SelectedValue == null) listeFontesTitre.Text = "Arial";

                TailleDescription.Value = config.Configuration.Article.description_taille;
                listeFontesDescription.Text = config.Configuration.Article.description_fonte;
                if (listeFontesDescription.SelectedValue == null) listeFontesDescription.Text = "Arial";

                // The numeric widths are shown as text through ToString, so they follow the
                // current culture's number format.
                largeurDescription.Text = config.Configuration.Article.description_largeur.ToString();
                largeurImage.Text = config.Configuration.Article.image_largeur.ToString();

                // Menu
                Color couleurMT = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.titre_couleur);
                Color couleurFMT = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.titre_fond);
                Color couleurMD = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_couleur);
                Color couleurMFD1 = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_fond1);
                Color couleurMFD2 = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_fond2);
                Color couleurMFond = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.arriere_plan_couleur);
                Color couleurMB = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_bordure);
                Color couleurMC = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.cadre_couleur);

                MenuCouleurDescriptionTailleBordure.Value = config.Configuration.Menu.description_taille_bordure;

                LargeurCadre.Value = config.Configuration.Article.cadre_largeur;
                // Here cadreNon just mirrors a zero frame width: 0 checks it, and any other width
                // leaves it unchecked. The three transparency boxes below are checked only when
                // the parsed colour equals Colors.Transparent, which is #00FFFFFF. Another fully
                // transparent value such as #00000000 does not count.
                cadreNon.IsChecked = (LargeurCadre.Value == 0);
                transparent.IsChecked = (couleurFC == Colors.Transparent);
                titreTransparent.IsChecked = (couleurFT == Colors.Transparent);
                MenuTitreTransparent.IsChecked = (couleurFMT == Colors.Transparent);

                MenuCouleurTitre.buttonShowPopup.Background = new SolidColorBrush(couleurMT);
                MenuCouleurFondTitre.buttonShowPopup.Background = new SolidColorBrush(couleurFMT);
                MenuCouleurTitre.Background = MenuCouleurTitre.buttonShowPopup.Background;
                MenuCouleurFondTitre.Background = MenuCouleurFondTitre.buttonShowPopup.Background;
                apercuMenuTitre.Foreground = new SolidColorBrush(couleurMT);
                // A menu title with a shadow is treated as having a transparent background. A
                // shadow index above 0 forces MenuTitreTransparent on, overriding the colour test
                // made just above, and leaves the title preview background unset. Only a title
                // without a shadow gets its saved background colour. The MenuCouleurFondTitre
                // handler further down does the reverse and drops the shadow when a background
                // colour is picked.
                if (config.Configuration.Menu.titre_ombre > 0) MenuTitreTransparent.IsChecked = true;
                else apercuMenuTitreFond.Background = new SolidColorBrush(couleurFMT);
                OmbreMenuTitre.ShadowId = config.Configuration.Menu.titre_ombre;
                OmbreMenuDescription.ShadowId = config.Configuration.Menu.description_ombre;

                MenuCouleurDescription.buttonShowPopup.Background = new SolidColorBrush(couleurMD);
                MenuCouleurFond1Description.buttonShowPopup.Background = new SolidColorBrush(couleurMFD1);
                MenuCouleurFond2Description.buttonShowPopup.Background = new SolidColorBrush(couleurMFD2);
                MenuCouleurDescription.Background = MenuCouleurDescription.buttonShowPopup.Background;
                MenuCouleurFond1Description.Background = MenuCouleurFond1Description.buttonShowPopup.Background;
                MenuCouleurFond2Description.Background = MenuCouleurFond2Description.buttonShowPopup.Background;
                apercuMenuDescription.Foreground = new SolidColorBrush(couleurMD);
                // These are the menu description's own gradient stops, set in the same way as the
                // article description's; MenuCouleurUniforme is later derived from whether the two
                // colours match.
                menufondstart.Color = couleurMFD1;
                menufondstop.Color = couleurMFD2;

                MenuCouleurDescriptionBordure.buttonShowPopup.Background = new SolidColorBrush(couleurMB);
                MenuCouleurDescriptionBordure.Background = new SolidColorBrush(couleurMB);

                MenuTailleTitre.Value = config.Configuration.Menu.titre_taille;
                MenuListeFontesTitre.Text = config.Configuration.Menu.titre_fonte;
                if (MenuListeFontesTitre.SelectedValue == null) MenuListeFontesTitre.Text = "Arial";

                MenuTailleDescription.Value = config.Configuration.Menu.description_taille;
                MenuListeFontesDescription.Text = config.Configuration.Menu.description_fonte;
                if (MenuListeFontesDescription.SelectedValue == null) MenuListeFontesDescription.Text = "Arial";

                MenuCouleurCadreMenu.buttonShowPopup.Background = new SolidColorBrush(couleurMC);
                MenuCouleurCadreMenu.Background = MenuCouleurCadreMenu.buttonShowPopup.Background;
                MenuTailleCadre.Value = config.Configuration.Menu.cadre_epaisseur;
                MenuLargeur.Value = config.Configuration.Menu.largeur;

                MenuCouleurArrierePlan.buttonShowPopup.Background = new SolidColorBrush(couleurMFond);
                MenuCouleurArrierePlan.Background = MenuCouleurArrierePlan.buttonShowPopup.Background;
                // The menu background preview starts with the plain background colour. A texture
                // or an existing image file handled below replaces it; otherwise it stays.
                apercuMenuArrierePlan.Background = MenuCouleurArrierePlan.buttonShowPopup.Background;
                // The four layout options are restored as separate check states. They only take
                // effect when an image brush is built below, where later options override earlier
                // ones.
                centrer.IsChecked = config.Configuration.Menu.arriere_plan_centrer;
                etirer.IsChecked = config.Configuration.Menu.arriere_plan_etirer;
                remplire.IsChecked = config.Configuration.Menu.arriere_plan_remplire;
                repeter.IsChecked = config.Configuration.Menu.arriere_plan_repeter;
                menu_image_arriere_plan = config.Configuration.Menu.arriere_plan_image;
                // arriere_plan_motif is the texture index. A value above 0 selects the nth sorted
                // texture and takes precedence over any stored image path.
                index_menu = config.Configuration.Menu.arriere_plan_motif;
                string path;
                // A stored path that begins with a backslash is relative to the application's
                // Images folder: "\Fonds\menu.png" becomes <base directory>\Images\Fonds\menu.png.
                // Any other string is used as it stands. An empty string fails the File.Exists
                // test below and ends with index 0.
                if (menu_image_arriere_plan.StartsWith("\\"))
                {
                    path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images" + menu_image_arriere_plan);
                }
                else
                {
                    path = menu_image_arriere_plan;
                }
                // A texture index wins over an image file, so a saved image path is ignored while
                // the index is above 0. afficherBackgroundMenu is called with index_menu already
                // holding that index.
                if (index_menu > 0)
                {
                    afficherBackgroundMenu();
                }
                else if (System.IO.File.Exists(path))
                {
                    // This branch is reached only when the stored index is 0 or negative, so a
                    // negative value is normalised to 0 here before the slider is set from it.
                    index_menu = 0;
                    BitmapImage Image = new BitmapImage();
                    Image.BeginInit();
                    // With OnLoad, the bitmap is fully decoded during EndInit and the file is
                    // released, so the preview does not keep the image file open.
                    Image.CacheOption = BitmapCacheOption.OnLoad;
                    Image.UriSource = new Uri(path);
                    Image.EndInit();
                    brush_menu = new ImageBrush(Image);
                    // The brush starts unscaled at the top-left corner. Centre moves it only
                    // horizontally and leaves it at the top. Stretch switches to Fill and fill
                    // switches to UniformToFill; when both boxes are checked, fill is applied last
                    // and wins.
                    brush_menu.Stretch = Stretch.None;
                    brush_menu.AlignmentX = AlignmentX.Left;
                    brush_menu.AlignmentY = AlignmentY.Top;
                    if (centrer.IsChecked == true) brush_menu.AlignmentX = AlignmentX.Center;
                    if (etirer.IsChecked == true) brush_menu.Stretch = Stretch.Fill;
                    if (remplire.IsChecked == true) brush_menu.Stretch = Stretch.UniformToFill;
                    // Tiling needs an absolute viewport the size of one image so the pattern
                    // repeats at the image's natural size. For example, a 64 by 32 image gives
                    // Viewport (0,0,64,32): one copy every 64 units across and every 32 units
                    // down.
                    if (repeter.IsChecked == true)
                    {
                        brush_menu.TileMode = TileMode.Tile;
                        brush_menu.ViewportUnits = BrushMappingMode.Absolute;
                        brush_menu.Viewport = new Rect(0, 0, brush_menu.ImageSource.Width, brush_menu.ImageSource.Height);
                    }
                    apercuMenuArrierePlan.Background = brush_menu;
                }
                else
                {
                    // There is no texture and no existing file, so the index becomes 0 and the
                    // preview keeps the plain colour set above.
                    index_menu = 0;
                }
                // The slider is set here, before its ValueChanged handler is attached further
                // down. Restoring the saved index therefore does not run that handler or redraw
                // the background a second time.
                MenuImageFond.Value = index_menu;

                // Accueil
                Color couleurAT = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.titre_couleur);
                Color couleurAFT1 = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.titre_fond1);
                Color couleurAFT2 = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.titre_fond2);
                Color couleurAFond = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.arriere_plan_couleur);
                Color couleurACA = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.cadre_image_couleur);
                Color couleurACT = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.cadre_titre_couleur);
                Color couleurACP = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.cadre_plan_couleur);

                AccueilCouleurCadre.buttonShowPopup.Background = new SolidColorBrush(couleurACA);
                AccueilCouleurCadre.Background = AccueilCouleurCadre.buttonShowPopup.Background;
                AccueilCouleurCadreTitre.buttonShowPopup.Background = new SolidColorBrush(couleurACT);
                AccueilCouleurCadreTitre.Background = AccueilCouleurCadreTitre.buttonShowPopup.Background;
                AccueilCouleurCadrePlan.buttonShowPopup.Background = new SolidColorBrush(couleurACP);
                AccueilCouleurCadrePlan.Background = AccueilCouleurCadrePlan.buttonShowPopup.Background;

                // Here accueilCadreNon and accueilCadrePlanNon are checked when the matching
                // thickness is 0. The title frame thickness is restored without such a box.
                AccueilEpaisseurCadre.Value = config.Configuration.Accueil.cadre_image_epaisseur;
                accueilCadreNon.IsChecked = (AccueilEpaisseurCadre.Value == 0);

                AccueilEpaisseurCadreTitre.Value = config.Configuration.Accueil.cadre_titre_epaisseur;

                AccueilEpaisseurCadrePlan.Value = config.Configuration.Accueil.cadre_plan_epaisseur;
                accueilCadrePlanNon.IsChecked = (AccueilEpaisseurCadrePlan.Value == 0);

                // The three text length limits are restored, and each limit's border is shown only
                // when its value is above 0. This method never hides those borders, so a limit of
                // 0 leaves a border at whatever visibility the markup gives it.
                MaxNomCategorie.Value = config.Configuration.MaxNomCategorie;
                MaxTitreArticle.Value = config.Configuration.MaxTitreArticle;
                MaxDescriptionArticle.Value = config.Configuration.MaxDescriptionArticle;

                if (MaxNomCategorie.Value > 0) BorderMaxNomCategorie.Visibility = Visibility.Visible;
                if (MaxTitreArticle.Value > 0) BorderMaxTitreArticle.Visibility = Visibility.Visible;
                if (MaxDescriptionArticle.Value > 0) BorderMaxDescriptionArticle.Visibility = Visibility.Visible;

                OmbreAccueilImages.ShadowId = config.Configuration.Accueil.cadre_images_ombre;
                OmbreAccueilTitre.ShadowId = config.Configuration.Accueil.titre_ombre;
                OmbreAccueilCadreTitre.ShadowId = config.Configuration.Accueil.cadre_titre_ombre;

                AccueilCouleurTitre.buttonShowPopup.Background = new SolidColorBrush(couleurAT);
                AccueilCouleurTitre.Background = AccueilCouleurTitre.buttonShowPopup.Background;

                apercuAccueilCadre.BorderBrush = new SolidColorBrush(couleurACA);

                apercuAccueilTitre.Foreground = new SolidColorBrush(couleurAT);
                AccueilCouleurFond1Titre.buttonShowPopup.Background = new SolidColorBrush(couleurAFT1);
                AccueilCouleurFond2Titre.buttonShowPopup.Background = new SolidColorBrush(couleurAFT2);
                AccueilCouleurFond1Titre.Background = AccueilCouleurFond1Titre.buttonShowPopup.Background;
                AccueilCouleurFond2Titre.Background = AccueilCouleurFond2Titre.buttonShowPopup.Background;
                // The home title preview uses these two colours as its gradient stops, in the same
                // way as the article and menu descriptions.
                accueilfondstart.Color = couleurAFT1;
                accueilfondstop.Color = couleurAFT2;

                AccueilTailleTitre.Value = config.Configuration.Accueil.titre_taille;
                AccueilListeFontesTitre.Text = config.Configuration.Accueil.titre_fonte;
                if (AccueilListeFontesTitre.SelectedValue == null) AccueilListeFontesTitre.Text = "Arial";

                AccueilLargeurImage.Text = config.Configuration.Accueil.image_largeur.ToString();
                AccueilLargeurTitre.Text = config.Configuration.Accueil.titre_largeur.ToString();

                AccueilNombreColonnes.Value = config.Configuration.Accueil.nombre_colonnes;

                AccueilCouleurArrierePlan.buttonShowPopup.Background = new SolidColorBrush(couleurAFond);
                AccueilCouleurArrierePlan.Background = AccueilCouleurArrierePlan.buttonShowPopup.Background;
                accueil_image_arriere_plan = config.Configuration.Accueil.arriere_plan_image;
                Accueil_Centrer.IsChecked = config.Configuration.Accueil.arriere_plan_centrer;
                Accueil_Etirer.IsChecked = config.Configuration.Accueil.arriere_plan_etirer;
                Accueil_Remplire.IsChecked = config.Configuration.Accueil.arriere_plan_remplire;
                Accueil_Repeter.IsChecked = config.Configuration.Accueil.arriere_plan_repeter;

                accueil_image_arriere_plan = config.Configuration.Accueil.arriere_plan_image;
                // As for the menu, a texture index above 0 takes precedence over the stored image
                // path. The path is resolved with the same leading-backslash rule relative to the
                // Images folder.
                index_accueil = config.Configuration.Accueil.arriere_plan_motif;

                if (accueil_image_arriere_plan.StartsWith("\\"))
                {
                    path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images" + accueil_image_arriere_plan);
                }
                else
                {
                    path = accueil_image_arriere_plan;
                }
                if (index_accueil > 0)
                {
                    // The slider gets the saved index before its handler is attached below. As a
                    // result, afficherBackgroundAccueil runs once, from this call, and not again
                    // from the slider.
                    AccueilImageFond.Value = index_accueil;
                    afficherBackgroundAccueil();
                }
                else if (System.IO.File.Exists(path))
                {
                    // The stored index is 0 or negative here, so it is normalised to 0. Unlike the
                    // menu, the AccueilImageFond slider is not set in this branch and keeps its
                    // markup value.
                    index_accueil = 0;
                    BitmapImage Image = new BitmapImage();
                    Image.BeginInit();
                    Image.CacheOption = BitmapCacheOption.OnLoad;
                    Image.UriSource = new Uri(path);
                    Image.EndInit();
                    brush_accueil = new ImageBrush(Image);
                    brush_accueil.Stretch = Stretch.None;
                    brush_accueil.AlignmentX = AlignmentX.Left;
                    brush_accueil.AlignmentY = AlignmentY.Top;
                    // This brush follows the same layout rules as the menu brush. Centre moves the
                    // image only horizontally, fill overrides stretch when both are checked, and
                    // tiling repeats the image at its own size.
                    if (Accueil_Centrer.IsChecked == true) brush_accueil.AlignmentX = AlignmentX.Center;
                    if (Accueil_Etirer.IsChecked == true) brush_accueil.Stretch = Stretch.Fill;
                    if (Accueil_Remplire.IsChecked == true) brush_accueil.Stretch = Stretch.UniformToFill;
                    if (Accueil_Repeter.IsChecked == true)
                    {
                        brush_accueil.TileMode = TileMode.Tile;
                        brush_accueil.ViewportUnits = BrushMappingMode.Absolute;
                        brush_accueil.Viewport = new Rect(0, 0, brush_accueil.ImageSource.Width, brush_accueil.ImageSource.Height);
                    }
                    apercuAccueilArrierePlan.Background = brush_accueil;
                }
                else
                {
                    // With neither a texture nor an existing file, index_accueil becomes 0,
                    // AccueilImageFond keeps its previous value, and the preview shows the plain
                    // colour.
                    index_accueil = 0;
                    apercuAccueilArrierePlan.Background = AccueilCouleurArrierePlan.Background;
                }

                // Each uniform box is checked when its two gradient colours are identical, with
                // the colours read back from the picker buttons. The casts succeed because those
                // buttons were each given a SolidColorBrush above.
                AccueilCouleurUniforme.IsChecked = (((SolidColorBrush)(AccueilCouleurFond1Titre.buttonShowPopup.Background)).Color == ((SolidColorBrush)(AccueilCouleurFond2Titre.buttonShowPopup.Background)).Color);
                MenuCouleurUniforme.IsChecked = (((SolidColorBrush)(MenuCouleurFond1Description.buttonShowPopup.Background)).Color == ((SolidColorBrush)(MenuCouleurFond2Description.buttonShowPopup.Background)).Color);
                couleurUniforme.IsChecked = (((SolidColorBrush)(couleurFond1Description.buttonShowPopup.Background)).Color == ((SolidColorBrush)(couleurFond2Description.buttonShowPopup.Background)).Color);

                // Bouton fermer
                article_image_bouton_fermer = config.Configuration.Article.bouton_fermer_image;
                // The close button's slider index is restored below. Unlike the backgrounds, the
                // preview is loaded from the stored image path whatever that index is.
                index_fermer = config.Configuration.Article.bouton_fermer_motif;
                // A path with a leading backslash is a file name relative to Images\Boutons:
                // "\croix.png" becomes <base directory>\Images\Boutons\croix.png. The close button
                // slider handler writes names back in this same form.
                if (article_image_bouton_fermer.StartsWith("\\"))
                {
                    path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images\\Boutons" + article_image_bouton_fermer);
                }
                else
                {
                    path = article_image_bouton_fermer;
                }
                // If the file is missing, the close button preview keeps its markup background and
                // no error is raised.
                if (System.IO.File.Exists(path))
                {
                    BitmapImage Image = new BitmapImage();
                    Image.BeginInit();
                    Image.CacheOption = BitmapCacheOption.OnLoad;
                    Image.UriSource = new Uri(path);
                    Image.EndInit();
                    apercuBouttonFermer.Background = new ImageBrush(Image);
                }
                // The slider is set before its handler is attached, so restoring the index neither
                // reloads the image nor rewrites article_image_bouton_fermer.
                ImageBouttonFermer.Value = index_fermer;

                // Accueil
                AccueilCouleurArrierePlan.ValueChanged += (ss, ee) =>
                {
                    // Picking a home background colour switches the home page from an image to a
                    // plain colour. The texture index goes to 0, the stored image path becomes
                    // empty, and the preview takes the picker's current Background. The inner try
                    // lets the file step fail without stopping this reset; other errors show the
                    // message tagged 49. The AccueilImageFond slider is not moved.
                    try
                    {
                        index_accueil = 0;
                        try
                        {
                            if (System.IO.File.Exists(accueil_image_arriere_plan))
                                System.IO.File.Delete(accueil_image_arriere_plan);
                        }
                        catch { }
                        accueil_image_arriere_plan = "";
                        apercuAccueilArrierePlan.Background = AccueilCouleurArrierePlan.Background;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 49", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                // Menu
                MenuCouleurArrierePlan.ValueChanged += (ss, ee) =>
                {
                    // This does the same switch from image to colour for the menu background,
                    // acting on index_menu, menu_image_arriere_plan and the menu preview. Errors
                    // show the message tagged 50, and the MenuImageFond slider keeps its position.
                    try
                    {
                        index_menu = 0;
                        try
                        {
                            if (System.IO.File.Exists(menu_image_arriere_plan))
                                System.IO.File.Delete(menu_image_arriere_plan);
                        }
                        catch { }
                        menu_image_arriere_plan = "";
                        apercuMenuArrierePlan.Background = MenuCouleurArrierePlan.Background;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 50", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                // Moving the menu texture slider copies its value into index_menu before
                // afficherBackgroundMenu is called, so the redraw sees the new index. Each handler
                // on this page reports its own failures in a message box with a distinct tag, 51
                // in this case.
                MenuImageFond.ValueChanged += (ss, ee) =>
                {
                    try
                    {
                        index_menu = MenuImageFond.Value;
                        afficherBackgroundMenu();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 51", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                // The home texture slider works the same way: index_accueil is updated first, then
                // afficherBackgroundAccueil is called, and failures show the tag 52.
                AccueilImageFond.ValueChanged += (ss, ee) =>
                {
                    try
                    {
                        index_accueil = AccueilImageFond.Value;
                        afficherBackgroundAccueil();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 52", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                // Choosing a menu title background colour removes the title shadow. The shadow
                // index goes to 0, the preview's effect is cleared, and the non-transparent option
                // is checked. This pairs with the load rule above, where a shadow forces the
                // transparent option on.
                MenuCouleurFondTitre.ValueChanged += (ss, ee) =>
                {
                    try
                    {
                        OmbreMenuTitre.ShadowId = 0;
                        apercuMenuTitre.ClearValue(UIElement.EffectProperty);
                        MenuTitreTransparentNon.IsChecked = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 63", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                // The same rule applies to the article title: a new title background colour clears
                // the article title shadow index and its preview effect, then checks
                // titreTransparentNon.
                couleurFondTitre.ValueChanged += (ss, ee) =>
                {
                    try
                    {
                        OmbreTitre.ShadowId = 0;
                        apercuTitre.ClearValue(UIElement.EffectProperty);
                        titreTransparentNon.IsChecked = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 64", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                ImageBouttonFermer.ValueChanged += (ss, ee) =>
                {
                    try
                    {
                        // Slider values are a 1-based index into the sorted Images\Boutons list,
                        // and 0 keeps the current image: value 3 shows filesFermer[2]. Max is the
                        // number of files, so the value never goes beyond them.
                        index_fermer = ImageBouttonFermer.Value;
                        if (filesFermer == null) return;
                        if (index_fermer == 0) return;
                        // The file may have been removed since the folder was listed. In that case
                        // the preview and the stored name both stay as they were.
                        if (System.IO.File.Exists(filesFermer[index_fermer - 1]))
                        {
                            BitmapImage Image = new BitmapImage();
                            Image.BeginInit();
                            Image.CacheOption = BitmapCacheOption.OnLoad;
                            Image.UriSource = new Uri(filesFermer[index_fermer - 1]);
                            Image.EndInit();
                            apercuBouttonFermer.Background = new ImageBrush(Image);
                            // Only the file name is kept, with a leading backslash, so the stored
                            // value resolves against Images\Boutons the same way as at load.
                            // Selecting <base directory>\Images\Boutons\croix.png stores
                            // "\croix.png".
                            article_image_bouton_fermer = "\\" + new System.IO.FileInfo(filesFermer[index_fermer - 1]).Name;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 65", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                // Chargement ombres
                int i;
                // Each shadow index is 1-based into config.Configuration.Ombres: index 2 uses
                // Ombres[1], and 0 leaves the preview without an effect. An index past the end of
                // the list throws and ends the load, which skips the icon setup and its handlers.
                // The stored direction is mirrored as 180 minus it, so 30 becomes 150 and 90 stays
                // 90. Distance, Opacite and Flou map to ShadowDepth, Opacity and BlurRadius.
                i = config.Configuration.Accueil.cadre_images_ombre;
                if (i > 0)
                {
                    apercuAccueilCadre.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                // The home title text shadow goes on the title preview, and uses the same lookup
                // and direction mirroring as the image frame above.
                i = config.Configuration.Accueil.titre_ombre;
                if (i > 0)
                {
                    apercuAccueilTitre.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                // The shadow for the frame around the home title goes on apercuAccueilTitreCadre,
                // an element separate from the title text preview above.
                i = config.Configuration.Accueil.cadre_titre_ombre;
                if (i > 0)
                {
                    apercuAccueilTitreCadre.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                // The menu title effect is built here even when the load rule above has forced the
                // transparent option. A later background colour choice clears this effect again.
                i = config.Configuration.Menu.titre_ombre;
                if (i > 0)
                {
                    apercuMenuTitre.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                i = config.Configuration.Menu.description_ombre;
                if (i > 0)
                {
                    apercuMenuDescription.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                // Article shadows follow the same pattern, applied in turn to the frame, title,
                // description, description background and image previews.
                i = config.Configuration.Article.cadre_ombre;
                if (i > 0)
                {
                    apercuCadre.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                i = config.Configuration.Article.titre_ombre;
                if (i > 0)
                {
                    apercuTitre.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                i = config.Configuration.Article.description_ombre;
                if (i > 0)
                {
                    apercuDescription.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                // The border shadow index is applied to the description background preview, the
                // element whose BorderBrush carries the article border colour.
                i = config.Configuration.Article.ombre_bordure;
                if (i > 0)
                {
                    apercuDescriptionFond.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }
                // This image shadow is the last one built. A failed Ombres lookup anywhere above
                // leaves this preview and every later step without their setup.
                i = config.Configuration.Article.image_ombre;
                if (i > 0)
                {
                    apercuImage.Effect = new DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[i - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[i - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[i - 1].Distance,
                        Opacity = config.Configuration.Ombres[i - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[i - 1].Flou
                    };
                }

                // One image brush is built per icon slot, with Mesicones values cast to int to
                // index config.Configuration.Icones. Chemin is joined to the application base
                // directory; if Chemin is itself a rooted path, Path.Combine returns it unchanged.
                // Each brush serves both as the plain icon background and, for a tinted icon, as
                // its opacity mask.
                imageBrush0 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.reserver].Chemin)));
                imageBrush1 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.contacter].Chemin)));
                imageBrush2 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.questionnaire].Chemin)));
                imageBrush3 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.commande].Chemin)));
                imageBrush4 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.audio].Chemin)));
                imageBrush5 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.video].Chemin)));
                imageBrush6 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.zoom_in].Chemin)));
                imageBrush7 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.zoom_out].Chemin)));
                imageBrush8 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.close].Chemin)));
                imageBrush9 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.play].Chemin)));
                imageBrush10 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.pause].Chemin)));
                imageBrush11 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.stop].Chemin)));
                imageBrush12 = new ImageBrush(Tools.GetImage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Configuration.Icones[(int)Mesicones.full].Chemin)));

                // An icon counts as tinted unless its stored colour is exactly the string
                // "#00FFFFFF", the transparent value the click handlers write when tinting is
                // turned off. The comparison is case-sensitive, so "#00ffffff" would still check
                // the box.
                CheckBoxIconeReservation.IsChecked = config.Configuration.Icones[(int)Mesicones.reserver].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeContact.IsChecked = config.Configuration.Icones[(int)Mesicones.contacter].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeSondage.IsChecked = config.Configuration.Icones[(int)Mesicones.questionnaire].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeAchat.IsChecked = config.Configuration.Icones[(int)Mesicones.commande].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeAudio.IsChecked = config.Configuration.Icones[(int)Mesicones.audio].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeVideo.IsChecked = config.Configuration.Icones[(int)Mesicones.video].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeZoom1.IsChecked = config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeZoom2.IsChecked = config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeZoom3.IsChecked = config.Configuration.Icones[(int)Mesicones.close].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeJouer.IsChecked = config.Configuration.Icones[(int)Mesicones.play].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconePause.IsChecked = config.Configuration.Icones[(int)Mesicones.pause].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconeStop.IsChecked = config.Configuration.Icones[(int)Mesicones.stop].Couleur == "#00FFFFFF" ? false : true;
                CheckBoxIconePleinEcran.IsChecked = config.Configuration.Icones[(int)Mesicones.full].Couleur == "#00FFFFFF" ? false : true;

                // The loaded tint of each icon is kept as a brush. The click handlers compare it
                // with transparent and reuse it when tinting is turned back on. An untinted icon
                // parses to a transparent brush here.
                colorBrush0 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.reserver].Couleur));
                colorBrush1 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.contacter].Couleur));
                colorBrush2 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.questionnaire].Couleur));
                colorBrush3 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.commande].Couleur));
                colorBrush4 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.audio].Couleur));
                colorBrush5 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.video].Couleur));
                colorBrush6 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur));
                colorBrush7 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur));
                colorBrush8 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.close].Couleur));
                colorBrush9 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.play].Couleur));
                colorBrush10 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.pause].Couleur));
                colorBrush11 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.stop].Couleur));
                colorBrush12 = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.full].Couleur));

                // Each tint picker's popup button and the picker's own Background receive the very
                // same brush object as the matching colorBrush, so every picker starts on the tint
                // loaded for its icon.
                couleurMasqueIconeReservation.buttonShowPopup.Background = colorBrush0;
                couleurMasqueIconeContact.buttonShowPopup.Background = colorBrush1;
                couleurMasqueIconeSondage.buttonShowPopup.Background = colorBrush2;
                couleurMasqueIconeAchat.buttonShowPopup.Background = colorBrush3;
                couleurMasqueIconeAudio.buttonShowPopup.Background = colorBrush4;
                couleurMasqueIconeVideo.buttonShowPopup.Background = colorBrush5;
                couleurMasqueIconeZoom1.buttonShowPopup.Background = colorBrush6;
                couleurMasqueIconeZoom2.buttonShowPopup.Background = colorBrush7;
                couleurMasqueIconeZoom3.buttonShowPopup.Background = colorBrush8;
                couleurMasqueIconeJouer.buttonShowPopup.Background = colorBrush9;
                couleurMasqueIconePause.buttonShowPopup.Background = colorBrush10;
                couleurMasqueIconeStop.buttonShowPopup.Background = colorBrush11;
                couleurMasqueIconePleinEcran.buttonShowPopup.Background = colorBrush12;
                couleurMasqueIconeReservation.Background = couleurMasqueIconeReservation.buttonShowPopup.Background;
                couleurMasqueIconeContact.Background = couleurMasqueIconeContact.buttonShowPopup.Background;
                couleurMasqueIconeSondage.Background = couleurMasqueIconeSondage.buttonShowPopup.Background;
                couleurMasqueIconeAchat.Background = couleurMasqueIconeAchat.buttonShowPopup.Background;
                couleurMasqueIconeAudio.Background = couleurMasqueIconeAudio.buttonShowPopup.Background;
                couleurMasqueIconeVideo.Background = couleurMasqueIconeVideo.buttonShowPopup.Background;
                couleurMasqueIconeZoom1.Background = couleurMasqueIconeZoom1.buttonShowPopup.Background;
                couleurMasqueIconeZoom2.Background = couleurMasqueIconeZoom2.buttonShowPopup.Background;
                couleurMasqueIconeZoom3.Background = couleurMasqueIconeZoom3.buttonShowPopup.Background;
                couleurMasqueIconeJouer.Background = couleurMasqueIconeJouer.buttonShowPopup.Background;
                couleurMasqueIconePause.Background = couleurMasqueIconePause.buttonShowPopup.Background;
                couleurMasqueIconeStop.Background = couleurMasqueIconeStop.buttonShowPopup.Background;
                couleurMasqueIconePleinEcran.Background = couleurMasqueIconePleinEcran.buttonShowPopup.Background;

                // All previews start as the plain icon picture. The tinted ones are switched to
                // colour shown through a mask further down.
                apercuIconeReservation.Background = imageBrush0;
                apercuIconeContact.Background = imageBrush1;
                apercuIconeSondage.Background = imageBrush2;
                apercuIconeAchat.Background = imageBrush3;
                apercuIconeAudio.Background = imageBrush4;
                apercuIconeVideo.Background = imageBrush5;
                apercuIconeZoom1.Background = imageBrush6;
                apercuIconeZoom2.Background = imageBrush7;
                apercuIconeZoom3.Background = imageBrush8;
                apercuIconeJouer.Background = imageBrush9;
                apercuIconePause.Background = imageBrush10;
                apercuIconeStop.Background = imageBrush11;
                apercuIconePleinEcran.Background = imageBrush12;

                // Each preview's Tag holds a Paire made of an empty string and the icon's
                // configured path, so the path travels with the preview element.
                apercuIconeReservation.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.reserver].Chemin);
                apercuIconeContact.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.contacter].Chemin);
                apercuIconeSondage.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.questionnaire].Chemin);
                apercuIconeAchat.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.commande].Chemin);
                apercuIconeAudio.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.audio].Chemin);
                apercuIconeVideo.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.video].Chemin);
                apercuIconeZoom1.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.zoom_in].Chemin);
                apercuIconeZoom2.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.zoom_out].Chemin);
                apercuIconeZoom3.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.close].Chemin);
                apercuIconeJouer.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.play].Chemin);
                apercuIconePause.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.pause].Chemin);
                apercuIconeStop.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.stop].Chemin);
                apercuIconePleinEcran.Tag = new Paire<string, string>("", config.Configuration.Icones[(int)Mesicones.full].Chemin);

                // Changing a tint colour redraws that icon as colour shown through the icon's
                // shape. The image brush becomes the OpacityMask, so only the picture's opaque
                // pixels let the picker's Background show. The colour is also stored in
                // derniere_couleur, which is shared by all thirteen icons. The last colour picked
                // on any icon is therefore the one a re-enabled or three-state box reuses.
                couleurMasqueIconeReservation.ValueChanged += (ss, ee) =>
                {
                    apercuIconeReservation.OpacityMask = imageBrush0;
                    apercuIconeReservation.Background = couleurMasqueIconeReservation.Background;
                    derniere_couleur = couleurMasqueIconeReservation.Background;
                };
                couleurMasqueIconeContact.ValueChanged += (ss, ee) =>
                {
                    apercuIconeContact.OpacityMask = imageBrush1;
                    apercuIconeContact.Background = couleurMasqueIconeContact.Background;
                    derniere_couleur = couleurMasqueIconeContact.Background;
                };
                couleurMasqueIconeSondage.ValueChanged += (ss, ee) =>
                {
                    apercuIconeSondage.OpacityMask = imageBrush2;
                    apercuIconeSondage.Background = couleurMasqueIconeSondage.Background;
                    derniere_couleur = couleurMasqueIconeSondage.Background;
                };
                couleurMasqueIconeAchat.ValueChanged += (ss, ee) =>
                {
                    apercuIconeAchat.OpacityMask = imageBrush3;
                    apercuIconeAchat.Background = couleurMasqueIconeAchat.Background;
                    derniere_couleur = couleurMasqueIconeAchat.Background;
                };
                couleurMasqueIconeAudio.ValueChanged += (ss, ee) =>
                {
                    apercuIconeAudio.OpacityMask = imageBrush4;
                    apercuIconeAudio.Background = couleurMasqueIconeAudio.Background;
                    derniere_couleur = couleurMasqueIconeAudio.Background;
                };
                couleurMasqueIconeVideo.ValueChanged += (ss, ee) =>
                {
                    apercuIconeVideo.OpacityMask = imageBrush5;
                    apercuIconeVideo.Background = couleurMasqueIconeVideo.Background;
                    derniere_couleur = couleurMasqueIconeVideo.Background;
                };
                couleurMasqueIconeZoom1.ValueChanged += (ss, ee) =>
                {
                    apercuIconeZoom1.OpacityMask = imageBrush6;
                    apercuIconeZoom1.Background = couleurMasqueIconeZoom1.Background;
                    derniere_couleur = couleurMasqueIconeZoom1.Background;
                };
                couleurMasqueIconeZoom2.ValueChanged += (ss, ee) =>
                {
                    apercuIconeZoom2.OpacityMask = imageBrush7;
                    apercuIconeZoom2.Background = couleurMasqueIconeZoom2.Background;
                    derniere_couleur = couleurMasqueIconeZoom2.Background;
                };
                couleurMasqueIconeZoom3.ValueChanged += (ss, ee) =>
                {
                    apercuIconeZoom3.OpacityMask = imageBrush8;
                    apercuIconeZoom3.Background = couleurMasqueIconeZoom3.Background;
                    derniere_couleur = couleurMasqueIconeZoom3.Background;
                };
                couleurMasqueIconeJouer.ValueChanged += (ss, ee) =>
                {
                    apercuIconeJouer.OpacityMask = imageBrush9;
                    apercuIconeJouer.Background = couleurMasqueIconeJouer.Background;
                    derniere_couleur = couleurMasqueIconeJouer.Background;
                };
                couleurMasqueIconePause.ValueChanged += (ss, ee) =>
                {
                    apercuIconePause.OpacityMask = imageBrush10;
                    apercuIconePause.Background = couleurMasqueIconePause.Background;
                    derniere_couleur = couleurMasqueIconePause.Background;
                };
                couleurMasqueIconeStop.ValueChanged += (ss, ee) =>
                {
                    apercuIconeStop.OpacityMask = imageBrush11;
                    apercuIconeStop.Background = couleurMasqueIconeStop.Background;
                    derniere_couleur = couleurMasqueIconeStop.Background;
                };
                couleurMasqueIconePleinEcran.ValueChanged += (ss, ee) =>
                {
                    apercuIconePleinEcran.OpacityMask = imageBrush12;
                    apercuIconePleinEcran.Background = couleurMasqueIconePleinEcran.Background;
                    derniere_couleur = couleurMasqueIconePleinEcran.Background;
                };

                // Tinted icons are drawn at load the same way as after a colour change, with the
                // mask and the picker's loaded colour, and their pickers are shown. Untinted icons
                // keep the plain picture, and their pickers keep the visibility the markup gives
                // them.
                if (CheckBoxIconeReservation.IsChecked == true)
                {
                    apercuIconeReservation.OpacityMask = imageBrush0;
                    apercuIconeReservation.Background = couleurMasqueIconeReservation.Background;
                    couleurMasqueIconeReservation.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeContact.IsChecked == true)
                {
                    apercuIconeContact.OpacityMask = imageBrush1;
                    apercuIconeContact.Background = couleurMasqueIconeContact.Background;
                    couleurMasqueIconeContact.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeSondage.IsChecked == true)
                {
                    apercuIconeSondage.OpacityMask = imageBrush2;
                    apercuIconeSondage.Background = couleurMasqueIconeSondage.Background;
                    couleurMasqueIconeSondage.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeAchat.IsChecked == true)
                {
                    apercuIconeAchat.OpacityMask = imageBrush3;
                    apercuIconeAchat.Background = couleurMasqueIconeAchat.Background;
                    couleurMasqueIconeAchat.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeAudio.IsChecked == true)
                {
                    apercuIconeAudio.OpacityMask = imageBrush4;
                    apercuIconeAudio.Background = couleurMasqueIconeAudio.Background;
                    couleurMasqueIconeAudio.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeVideo.IsChecked == true)
                {
                    apercuIconeVideo.OpacityMask = imageBrush5;
                    apercuIconeVideo.Background = couleurMasqueIconeVideo.Background;
                    couleurMasqueIconeVideo.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeZoom1.IsChecked == true)
                {
                    apercuIconeZoom1.OpacityMask = imageBrush6;
                    apercuIconeZoom1.Background = couleurMasqueIconeZoom1.Background;
                    couleurMasqueIconeZoom1.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeZoom2.IsChecked == true)
                {
                    apercuIconeZoom2.OpacityMask = imageBrush7;
                    apercuIconeZoom2.Background = couleurMasqueIconeZoom2.Background;
                    couleurMasqueIconeZoom2.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeZoom3.IsChecked == true)
                {
                    apercuIconeZoom3.OpacityMask = imageBrush8;
                    apercuIconeZoom3.Background = couleurMasqueIconeZoom3.Background;
                    couleurMasqueIconeZoom3.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeJouer.IsChecked == true)
                {
                    apercuIconeJouer.OpacityMask = imageBrush9;
                    apercuIconeJouer.Background = couleurMasqueIconeJouer.Background;
                    couleurMasqueIconeJouer.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconePause.IsChecked == true)
                {
                    apercuIconePause.OpacityMask = imageBrush10;
                    apercuIconePause.Background = couleurMasqueIconePause.Background;
                    couleurMasqueIconePause.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconeStop.IsChecked == true)
                {
                    apercuIconeStop.OpacityMask = imageBrush11;
                    apercuIconeStop.Background = couleurMasqueIconeStop.Background;
                    couleurMasqueIconeStop.Visibility = Visibility.Visible;
                }
                if (CheckBoxIconePleinEcran.IsChecked == true)
                {
                    apercuIconePleinEcran.OpacityMask = imageBrush12;
                    apercuIconePleinEcran.Background = couleurMasqueIconePleinEcran.Background;
                    couleurMasqueIconePleinEcran.Visibility = Visibility.Visible;
                }
                CheckBoxIconeReservation.Click += (ss, ee) =>
                {
                    try
                    {
                        // A null IsChecked (three-state box) also switches the tint on, and then
                        // always uses derniere_couleur. With true, the colour loaded for this icon
                        // is reused unless it is the transparent no-tint value, in which case
                        // derniere_couleur is used as well. derniere_couleur is assigned only by
                        // the picker handlers above, so until one of them has run it keeps the
                        // field's initial value. The result is written straight into
                        // config.Configuration.Icones[(int)Mesicones.reserver].Couleur as the brush's text form, which
                        // for a solid colour is "#AARRGGBB".
                        if (CheckBoxIconeReservation.IsChecked == true || CheckBoxIconeReservation.IsChecked == null)
                        {
                            couleurMasqueIconeReservation.buttonShowPopup.Background = CheckBoxIconeReservation.IsChecked == null || colorBrush0.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush0;
                            apercuIconeReservation.Background = couleurMasqueIconeReservation.buttonShowPopup.Background;
                            apercuIconeReservation.OpacityMask = imageBrush0;
                            // For example, a picked pure red is stored as "#FFFF0000".
                            config.Configuration.Icones[(int)Mesicones.reserver].Couleur = apercuIconeReservation.Background.ToString();
                            couleurMasqueIconeReservation.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeReservation.IsChecked == false)
                        {
                            // Turning tinting off restores the plain picture, removes the mask and
                            // hides the picker. It also stores the transparent value, so the next
                            // load leaves the box unchecked. colorBrush0 is not changed, so
                            // turning tinting back on later still offers the colour loaded at page
                            // start.
                            apercuIconeReservation.Background = imageBrush0;
                            apercuIconeReservation.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.reserver].Couleur = "#00FFFFFF";
                            couleurMasqueIconeReservation.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 70", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic as the reservation box, here for the contacter slot
                // with colorBrush1, imageBrush1 and the error tag 71.
                CheckBoxIconeContact.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeContact.IsChecked == true || CheckBoxIconeContact.IsChecked == null)
                        {
                            couleurMasqueIconeContact.buttonShowPopup.Background = CheckBoxIconeContact.IsChecked == null || colorBrush1.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush1;
                            apercuIconeContact.Background = couleurMasqueIconeContact.buttonShowPopup.Background;
                            apercuIconeContact.OpacityMask = imageBrush1;
                            config.Configuration.Icones[(int)Mesicones.contacter].Couleur = apercuIconeContact.Background.ToString();
                            couleurMasqueIconeContact.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeContact.IsChecked == false)
                        {
                            apercuIconeContact.Background = imageBrush1;
                            apercuIconeContact.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.contacter].Couleur = "#00FFFFFF";
                            couleurMasqueIconeContact.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 71", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the questionnaire slot, using colorBrush2,
                // imageBrush2 and the error tag 72.
                CheckBoxIconeSondage.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeSondage.IsChecked == true || CheckBoxIconeSondage.IsChecked == null)
                        {
                            couleurMasqueIconeSondage.buttonShowPopup.Background = CheckBoxIconeSondage.IsChecked == null || colorBrush2.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush2;
                            apercuIconeSondage.Background = couleurMasqueIconeSondage.buttonShowPopup.Background;
                            apercuIconeSondage.OpacityMask = imageBrush2;
                            config.Configuration.Icones[(int)Mesicones.questionnaire].Couleur = apercuIconeSondage.Background.ToString();
                            couleurMasqueIconeSondage.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeSondage.IsChecked == false)
                        {
                            apercuIconeSondage.Background = imageBrush2;
                            apercuIconeSondage.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.questionnaire].Couleur = "#00FFFFFF";
                            couleurMasqueIconeSondage.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 72", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the commande slot, using colorBrush3,
                // imageBrush3 and the error tag 73.
                CheckBoxIconeAchat.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeAchat.IsChecked == true || CheckBoxIconeAchat.IsChecked == null)
                        {
                            couleurMasqueIconeAchat.buttonShowPopup.Background = CheckBoxIconeAchat.IsChecked == null || colorBrush3.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush3;
                            apercuIconeAchat.Background = couleurMasqueIconeAchat.buttonShowPopup.Background;
                            apercuIconeAchat.OpacityMask = imageBrush3;
                            config.Configuration.Icones[(int)Mesicones.commande].Couleur = apercuIconeAchat.Background.ToString();
                            couleurMasqueIconeAchat.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeAchat.IsChecked == false)
                        {
                            apercuIconeAchat.Background = imageBrush3;
                            apercuIconeAchat.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.commande].Couleur = "#00FFFFFF";
                            couleurMasqueIconeAchat.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 73", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the audio slot, using colorBrush4, imageBrush4
                // and the error tag 74.
                CheckBoxIconeAudio.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeAudio.IsChecked == true || CheckBoxIconeAudio.IsChecked == null)
                        {
                            couleurMasqueIconeAudio.buttonShowPopup.Background = CheckBoxIconeAudio.IsChecked == null || colorBrush4.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush4;
                            apercuIconeAudio.Background = couleurMasqueIconeAudio.buttonShowPopup.Background;
                            apercuIconeAudio.OpacityMask = imageBrush4;
                            config.Configuration.Icones[(int)Mesicones.audio].Couleur = apercuIconeAudio.Background.ToString();
                            couleurMasqueIconeAudio.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeAudio.IsChecked == false)
                        {
                            apercuIconeAudio.Background = imageBrush4;
                            apercuIconeAudio.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.audio].Couleur = "#00FFFFFF";
                            couleurMasqueIconeAudio.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 74", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the video slot, using colorBrush5, imageBrush5
                // and the error tag 75.
                CheckBoxIconeVideo.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeVideo.IsChecked == true || CheckBoxIconeVideo.IsChecked == null)
                        {
                            couleurMasqueIconeVideo.buttonShowPopup.Background = CheckBoxIconeVideo.IsChecked == null || colorBrush5.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush5;
                            apercuIconeVideo.Background = couleurMasqueIconeVideo.buttonShowPopup.Background;
                            apercuIconeVideo.OpacityMask = imageBrush5;
                            config.Configuration.Icones[(int)Mesicones.video].Couleur = apercuIconeVideo.Background.ToString();
                            couleurMasqueIconeVideo.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeVideo.IsChecked == false)
                        {
                            apercuIconeVideo.Background = imageBrush5;
                            apercuIconeVideo.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.video].Couleur = "#00FFFFFF";
                            couleurMasqueIconeVideo.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 75", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the zoom_in slot, using colorBrush6, imageBrush6
                // and the error tag 76.
                CheckBoxIconeZoom1.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeZoom1.IsChecked == true || CheckBoxIconeZoom1.IsChecked == null)
                        {
                            couleurMasqueIconeZoom1.buttonShowPopup.Background = CheckBoxIconeZoom1.IsChecked == null || colorBrush6.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush6;
                            apercuIconeZoom1.Background = couleurMasqueIconeZoom1.buttonShowPopup.Background;
                            apercuIconeZoom1.OpacityMask = imageBrush6;
                            config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur = apercuIconeZoom1.Background.ToString();
                            couleurMasqueIconeZoom1.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeZoom1.IsChecked == false)
                        {
                            apercuIconeZoom1.Background = imageBrush6;
                            apercuIconeZoom1.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur = "#00FFFFFF";
                            couleurMasqueIconeZoom1.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 76", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the zoom_out slot, using colorBrush7,
                // imageBrush7 and the error tag 77.
                CheckBoxIconeZoom2.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeZoom2.IsChecked == true || CheckBoxIconeZoom2.IsChecked == null)
                        {
                            couleurMasqueIconeZoom2.buttonShowPopup.Background = CheckBoxIconeZoom2.IsChecked == null || colorBrush7.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush7;
                            apercuIconeZoom2.Background = couleurMasqueIconeZoom2.buttonShowPopup.Background;
                            apercuIconeZoom2.OpacityMask = imageBrush7;
                            config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur = apercuIconeZoom2.Background.ToString();
                            couleurMasqueIconeZoom2.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeZoom2.IsChecked == false)
                        {
                            apercuIconeZoom2.Background = imageBrush7;
                            apercuIconeZoom2.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur = "#00FFFFFF";
                            couleurMasqueIconeZoom2.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 77", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // CheckBoxIconeZoom3 and its picker drive the close slot (Mesicones.close), using
                // colorBrush8 and imageBrush8; otherwise the logic matches the reservation box,
                // with the error tag 78.
                CheckBoxIconeZoom3.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeZoom3.IsChecked == true || CheckBoxIconeZoom3.IsChecked == null)
                        {
                            couleurMasqueIconeZoom3.buttonShowPopup.Background = CheckBoxIconeZoom3.IsChecked == null || colorBrush8.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush8;
                            apercuIconeZoom3.Background = couleurMasqueIconeZoom3.buttonShowPopup.Background;
                            apercuIconeZoom3.OpacityMask = imageBrush8;
                            config.Configuration.Icones[(int)Mesicones.close].Couleur = apercuIconeZoom3.Background.ToString();
                            couleurMasqueIconeZoom3.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeZoom3.IsChecked == false)
                        {
                            apercuIconeZoom3.Background = imageBrush8;
                            apercuIconeZoom3.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.close].Couleur = "#00FFFFFF";
                            couleurMasqueIconeZoom3.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 78", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the play slot, using colorBrush9, imageBrush9
                // and the error tag 79.
                CheckBoxIconeJouer.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeJouer.IsChecked == true || CheckBoxIconeJouer.IsChecked == null)
                        {
                            couleurMasqueIconeJouer.buttonShowPopup.Background = CheckBoxIconeJouer.IsChecked == null || colorBrush9.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush9;
                            apercuIconeJouer.Background = couleurMasqueIconeJouer.buttonShowPopup.Background;
                            apercuIconeJouer.OpacityMask = imageBrush9;
                            config.Configuration.Icones[(int)Mesicones.play].Couleur = apercuIconeJouer.Background.ToString();
                            couleurMasqueIconeJouer.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeJouer.IsChecked == false)
                        {
                            apercuIconeJouer.Background = imageBrush9;
                            apercuIconeJouer.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.play].Couleur = "#00FFFFFF";
                            couleurMasqueIconeJouer.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 79", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the pause slot, using colorBrush10, imageBrush10
                // and the error tag 80.
                CheckBoxIconePause.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconePause.IsChecked == true || CheckBoxIconePause.IsChecked == null)
                        {
                            couleurMasqueIconePause.buttonShowPopup.Background = CheckBoxIconePause.IsChecked == null || colorBrush10.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush10;
                            apercuIconePause.Background = couleurMasqueIconePause.buttonShowPopup.Background;
                            apercuIconePause.OpacityMask = imageBrush10;
                            config.Configuration.Icones[(int)Mesicones.pause].Couleur = apercuIconePause.Background.ToString();
                            couleurMasqueIconePause.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconePause.IsChecked == false)
                        {
                            apercuIconePause.Background = imageBrush10;
                            apercuIconePause.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.pause].Couleur = "#00FFFFFF";
                            couleurMasqueIconePause.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 80", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the stop slot, using colorBrush11, imageBrush11
                // and the error tag 81.
                CheckBoxIconeStop.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconeStop.IsChecked == true || CheckBoxIconeStop.IsChecked == null)
                        {
                            couleurMasqueIconeStop.buttonShowPopup.Background = CheckBoxIconeStop.IsChecked == null || colorBrush11.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush11;
                            apercuIconeStop.Background = couleurMasqueIconeStop.buttonShowPopup.Background;
                            apercuIconeStop.OpacityMask = imageBrush11;
                            config.Configuration.Icones[(int)Mesicones.stop].Couleur = apercuIconeStop.Background.ToString();
                            couleurMasqueIconeStop.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconeStop.IsChecked == false)
                        {
                            apercuIconeStop.Background = imageBrush11;
                            apercuIconeStop.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.stop].Couleur = "#00FFFFFF";
                            couleurMasqueIconeStop.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 81", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                // This follows the same logic for the full slot, using colorBrush12, imageBrush12
                // and the error tag 82.
                CheckBoxIconePleinEcran.Click += (ss, ee) =>
                {
                    try
                    {
                        if (CheckBoxIconePleinEcran.IsChecked == true || CheckBoxIconePleinEcran.IsChecked == null)
                        {
                            couleurMasqueIconePleinEcran.buttonShowPopup.Background = CheckBoxIconePleinEcran.IsChecked == null || colorBrush12.Color == Brushes.Transparent.Color ? derniere_couleur : colorBrush12;
                            apercuIconePleinEcran.Background = couleurMasqueIconePleinEcran.buttonShowPopup.Background;
                            apercuIconePleinEcran.OpacityMask = imageBrush12;
                            config.Configuration.Icones[(int)Mesicones.full].Couleur = apercuIconePleinEcran.Background.ToString();
                            couleurMasqueIconePleinEcran.Visibility = Visibility.Visible;
                        }
                        else if (CheckBoxIconePleinEcran.IsChecked == false)
                        {
                            apercuIconePleinEcran.Background = imageBrush12;
                            apercuIconePleinEcran.OpacityMask = null;
                            config.Configuration.Icones[(int)Mesicones.full].Couleur = "#00FFFFFF";
                            couleurMasqueIconePleinEcran.Visibility = Visibility.Collapsed;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "PageConfGraphique : 82", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
            }
            catch (Exception ex)
            {
                // Any exception not caught by an inner handler during the load ends up here. The
                // page then keeps whatever had been set up before the failing step, and every
                // later step and handler attachment is skipped.
                MessageBox.Show(ex.Message, "PageConfGraphique : 47", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
