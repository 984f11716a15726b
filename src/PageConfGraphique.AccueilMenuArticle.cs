/*
 * Event handlers for a WPF page that configures the look of the Accueil, menu and framed
 * title/description areas. The handlers keep preview elements in step with check boxes, sliders
 * and colour pickers. Two parallel flows, one for Accueil and one for the menu, each load a
 * background image into an ImageBrush held in brush_accueil or brush_menu and copy the chosen file
 * into the JaltaVan folder under roaming application data. They also delete the copy that the path
 * fields accueil_image_arriere_plan and menu_image_arriere_plan name, and the layout handlers
 * change that same brush in place. Every handler traps its own exceptions and shows the message in
 * a box whose caption carries a distinct number, which tells which handler failed.
 */
using System;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageConfGraphique.xaml
    /// </summary>
    public partial class PageConfGraphique : Page
    {

        private void Menu_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {

                configurationModifiee = true;
                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 04", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same effect as Menu_PreviewMouseDown for the Accueil area; only the caption number of
        /// the error box differs.
        /// </summary>
        private void Accueil_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {

                configurationModifiee = true;
                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 05", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same effect as Menu_PreviewMouseDown for the Article area, with its own caption number.
        /// </summary>
        private void Article_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {

                configurationModifiee = true;
                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 06", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Turning the frame on sets the Accueil frame thickness control to 3, and turning it off
        /// sets it to 0, so a thickness of 0 stands for no frame.
        /// </summary>
        private void AccueilCadreOui_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns while apercuAccueilCadre is still null, which is the case if Checked
                // fires while the page is still being built from markup; without this the handler
                // could touch elements that do not exist yet.
                if (apercuAccueilCadre == null)
                {
                    return;
                }
                AccueilEpaisseurCadre.Value = 3;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 07", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Has no null guard, unlike the Checked handler, so it relies on AccueilEpaisseurCadre
        /// already existing when it fires.
        /// </summary>
        private void AccueilCadreOui_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                AccueilEpaisseurCadre.Value = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 08", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Makes the two Accueil title colours identical by taking the first picker's swatch colour
        /// as the common colour for both pickers.
        /// </summary>
        private void AccueilCouleurUniforme_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Must run before the next line, which reads the Background set here; swapping
                // them would copy the second picker's old colour.
                AccueilCouleurFond1Titre.Background = AccueilCouleurFond1Titre.buttonShowPopup.Background;
                AccueilCouleurFond2Titre.Background = AccueilCouleurFond1Titre.Background;
                AccueilCouleurFond2Titre.buttonShowPopup.Background = AccueilCouleurFond1Titre.buttonShowPopup.Background;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 09", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same pattern as the frame handlers, for the Accueil background frame: 3 when on, 0 when
        /// off, with a guard on apercuAccueilArrierePlan only in the Checked case.
        /// </summary>
        private void AccueilCadrePlanOui_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (apercuAccueilArrierePlan == null)
                {
                    return;
                }
                AccueilEpaisseurCadrePlan.Value = 3;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 10", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        private void AccueilCadrePlanOui_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                AccueilEpaisseurCadrePlan.Value = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 11", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Lets the user pick an Accueil background image, shows it at once in the preview and
        /// keeps a private copy whose path is stored for later saving or deletion.
        /// </summary>
        private void Accueil_Definir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();

                openFileDlg.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                // The Documents folder is the fallback; the folder of the last picked image, kept
                // in the shared application property, overrides it so that this picker and the
                // menu picker both reopen where the user last was.
                openFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (Application.Current.Properties["dossier_en_cours"] != null &&
                    Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
                {
                    openFileDlg.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
                }
                if (openFileDlg.ShowDialog() == true)
                {
                    if (File.Exists(openFileDlg.FileName))
                    {
                        // A picked file replaces any built-in entry: index 0 means no entry from
                        // files, which makes afficherBackgroundAccueil return early.
                        AccueilImageFond.Value = 0;
                        index_accueil = 0;
                        // These IsChecked changes fire the layout handlers while brush_accueil is
                        // still the previous brush. The new brush below keeps the ImageBrush
                        // defaults (Stretch Fill, no tiling), and its Left/Top alignment is set
                        // explicitly, so it matches Etirer on and Centrer off.
                        Accueil_Centrer.IsChecked = false;
                        Accueil_Etirer.IsChecked = true;
                        Accueil_Remplire.IsChecked = false;
                        Accueil_Repeter.IsChecked = false;

                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        // OnLoad decodes the whole file during EndInit and releases it, so the
                        // picked file is not held open; this lets it be copied below and later
                        // deleted.
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.UriSource = new Uri(openFileDlg.FileName);
                        bi.EndInit();

                        brush_accueil = new ImageBrush(bi);
                        brush_accueil.AlignmentX = AlignmentX.Left;
                        brush_accueil.AlignmentY = AlignmentY.Top;
                        apercuAccueilArrierePlan.Background = brush_accueil;
                        index_accueil = 0;

                        string nouveau_nom_fichier = "";
                        // supprime le precedent
                        try
                        {
                            // The path comparison keeps the code from deleting the file just
                            // loaded when the user re-picks the existing copy. Failures are
                            // swallowed so that a locked or already missing old copy does not
                            // block the new choice.
                            if (File.Exists(accueil_image_arriere_plan) && accueil_image_arriere_plan != openFileDlg.FileName)
                            {
                                File.Delete(accueil_image_arriere_plan);
                            }
                        }
                        catch
                        {
                        }

                        // copie le nouveau fichier dans le repertoire spécifique
                        string nom_fichier = Path.GetFileNameWithoutExtension(openFileDlg.FileName);
                        string extension_fichier = Path.GetExtension(openFileDlg.FileName);
                        // The copy goes to the JaltaVan folder under the roaming application data,
                        // with "_a" added before the extension: "fond.jpg" becomes "fond_a.jpg".
                        // The menu picker uses "_m", so choosing the same picture for both screens
                        // gives two separate files, and removing one leaves the other.
                        nouveau_nom_fichier = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", nom_fichier + "_a" + extension_fichier);
                        // Re-picking the copy itself gives identical paths, and File.Copy onto the
                        // same file throws, so the copy is skipped. Overwrite is allowed so that
                        // an older copy with the same name is replaced. If the copy throws, for
                        // example because the JaltaVan folder is absent, the outer catch reports
                        // it after the preview has already changed, and the path field keeps its
                        // previous value.
                        if (openFileDlg.FileName != nouveau_nom_fichier)
                        {
                            File.Copy(openFileDlg.FileName, nouveau_nom_fichier, true);
                        }

                        // This field holds the copy's path; a later pick of another file or a
                        // clear deletes whatever file it names.
                        accueil_image_arriere_plan = nouveau_nom_fichier;

                        // Stores the folder of the original file, not of the copy, so the next
                        // dialog opens in the user's own folder.
                        Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(openFileDlg.FileName);
                    }
                    else
                    {
                        // The file vanished between the dialog and the check, so the preview falls
                        // back to the swatch colour of the Accueil background colour picker.
                        apercuAccueilArrierePlan.Background = AccueilCouleurArrierePlan.buttonShowPopup.Background;
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 12", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Removes the Accueil image: resets the built-in selection, deletes the stored copy, shows
        /// the background colour again and empties the path. File.Exists returns false for an empty
        /// path, so a second clear deletes nothing. brush_accueil is not cleared, so the layout
        /// handlers keep editing a brush that is no longer shown.
        /// </summary>
        private void Accueil_Effacer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AccueilImageFond.Value = 0;
                index_accueil = 0;

                // supprime le precedent
                try
                {
                    if (File.Exists(accueil_image_arriere_plan))
                    {
                        File.Delete(accueil_image_arriere_plan);
                    }
                }
                catch
                {
                }

                apercuAccueilArrierePlan.Background = AccueilCouleurArrierePlan.buttonShowPopup.Background;
                accueil_image_arriere_plan = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 13", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Centres the image horizontally and keeps it at the top; unchecking returns it to the
        /// left edge. The brush is changed in place, so the preview updates without a new
        /// assignment.
        /// </summary>
        private void Accueil_Centrer_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    brush_accueil.AlignmentX = AlignmentX.Center;
                    brush_accueil.AlignmentY = AlignmentY.Top;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 14", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void Accueil_Centrer_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    brush_accueil.AlignmentX = AlignmentX.Left;
                    brush_accueil.AlignmentY = AlignmentY.Top;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 15", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Etirer stretches the image to the preview box, ignoring its aspect ratio.
        /// </summary>
        private void Accueil_Etirer_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    brush_accueil.Stretch = Stretch.Fill;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 16", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Falls back to UniformToFill if Remplire is the option now checked, otherwise to None,
        /// which is the natural size. The result is the same whichever of this handler and
        /// Remplire_Checked runs last, provided Remplire.IsChecked is already set.
        /// </summary>
        private void Accueil_Etirer_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    if (Accueil_Remplire.IsChecked == true)
                    {
                        brush_accueil.Stretch = Stretch.UniformToFill;
                    }
                    else
                    {
                        brush_accueil.Stretch = Stretch.None;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 17", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Remplire keeps the aspect ratio and fills the box, cropping the overflow.
        /// </summary>
        private void Accueil_Remplire_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    brush_accueil.Stretch = Stretch.UniformToFill;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 18", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Mirror of Accueil_Etirer_Unchecked: Fill if Etirer is checked, otherwise None.
        /// </summary>
        private void Accueil_Remplire_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    if (Accueil_Etirer.IsChecked == true)
                    {
                        brush_accueil.Stretch = Stretch.Fill;
                    }
                    else
                    {
                        brush_accueil.Stretch = Stretch.None;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 19", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Tiles the image using tiles of its own size in device-independent units.
        /// ImageSource.Width is in those units, not pixels: a 300 x 150 pixel image at 144 dpi
        /// gives 200 x 100 tiles, while at 96 dpi the numbers match the pixels.
        /// </summary>
        private void Accueil_Repeter_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    brush_accueil.TileMode = TileMode.Tile;
                    brush_accueil.ViewportUnits = BrushMappingMode.Absolute;
                    brush_accueil.Viewport = new Rect(0, 0, brush_accueil.ImageSource.Width, brush_accueil.ImageSource.Height);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 20", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Restores a single tile covering the whole box: (0,0,1,1) in relative units is the full
        /// bounding box.
        /// </summary>
        private void Accueil_Repeter_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_accueil != null)
                {
                    brush_accueil.TileMode = TileMode.None;
                    brush_accueil.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
                    brush_accueil.Viewport = new Rect(0, 0, 1, 1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 21", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Shows the built-in background chosen by index_accueil as a natural-size tiled brush. The
        /// index is 1-based into files, so index 3 loads files[2] and 0 means none. An index past
        /// the end throws, and the catch reports it under caption 22.
        /// </summary>
        private void afficherBackgroundAccueil()
        {
            try
            {
                if (files == null || index_accueil == 0)
                {
                    return;
                }

                // Set before the brush is replaced, so the Repeter handler acts on the old brush;
                // the new brush gets its tiling set explicitly below. If the file is missing,
                // Repeter stays checked and the preview is unchanged.
                Accueil_Repeter.IsChecked = true;

                if (File.Exists(files[index_accueil - 1]))
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri(files[index_accueil - 1]);
                    bi.EndInit();

                    brush_accueil = new ImageBrush(bi);
                    brush_accueil.Stretch = Stretch.None;
                    brush_accueil.AlignmentX = AlignmentX.Left;
                    brush_accueil.AlignmentY = AlignmentY.Top;
                    brush_accueil.TileMode = TileMode.Tile;
                    brush_accueil.ViewportUnits = BrushMappingMode.Absolute;
                    brush_accueil.Viewport = new Rect(0, 0, brush_accueil.ImageSource.Width, brush_accueil.ImageSource.Height);


                    apercuAccueilArrierePlan.Background = brush_accueil;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 22", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Makes the menu title background transparent in both the preview and the picker swatch.
        /// </summary>
        private void MenuTitreTransparent_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                apercuMenuTitreFond.Background = Brushes.Transparent;
                MenuCouleurFondTitre.buttonShowPopup.Background = Brushes.Transparent;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 23", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Restores the preview from the picker's own Background, not from its swatch, which stays
        /// transparent. It also clears any Effect on apercuMenuTitre, falling back to the style or
        /// default value.
        /// </summary>
        private void MenuTitreTransparent_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                apercuMenuTitreFond.Background = MenuCouleurFondTitre.Background;
                apercuMenuTitre.ClearValue(EffectProperty);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 24", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Clears both menu description colours, together with their swatches, to transparent.
        /// </summary>
        private void MenuCouleurTransparent_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuCouleurFond1Description.Background = Brushes.Transparent;
                MenuCouleurFond1Description.buttonShowPopup.Background = Brushes.Transparent;
                MenuCouleurFond2Description.Background = Brushes.Transparent;
                MenuCouleurFond2Description.buttonShowPopup.Background = Brushes.Transparent;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 25", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same as AccueilCouleurUniforme_Checked for the menu description colours, with the same
        /// required order between the first two assignments.
        /// </summary>
        private void MenuCouleurUniforme_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuCouleurFond1Description.Background = MenuCouleurFond1Description.buttonShowPopup.Background;
                MenuCouleurFond2Description.Background = MenuCouleurFond1Description.Background;
                MenuCouleurFond2Description.buttonShowPopup.Background = MenuCouleurFond1Description.buttonShowPopup.Background;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 26", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Menu counterpart of Accueil_Definir_Click, with the same dialog folder, copy and delete
        /// rules (suffix _m). It adds two warnings that only inform: the image is applied whatever
        /// the user answers.
        /// </summary>
        private void Definir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();

                openFileDlg.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                openFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (Application.Current.Properties["dossier_en_cours"] != null &&
                    Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
                {
                    openFileDlg.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
                }
                if (openFileDlg.ShowDialog() == true)
                {
                    if (File.Exists(openFileDlg.FileName))
                    {
                        // Resets the built-in selection and the layout options as in the Accueil
                        // picker; these handlers also act on the previous brush_menu.
                        MenuImageFond.Value = 0;
                        index_menu = 0;
                        centrer.IsChecked = false;
                        etirer.IsChecked = true;
                        remplire.IsChecked = false;
                        repeter.IsChecked = false;

                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.UriSource = new Uri(openFileDlg.FileName);
                        bi.EndInit();

                        //03/12/2021 : si différent de 96 ppp alors on affiche une fenêtre pour indiquée à l'utilisateur que l'image doit être en résolution 96 dpi
                        if (Math.Abs(bi.DpiX - 96) > 1 ||
                            Math.Abs(bi.DpiY - 96) > 1)
                        {
                            SystemSounds.Asterisk.Play();
                            msgBox = new MsgBox();
                            msgBox.OK_ANNULER = false;
                            msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                            msgBox.TITRE = Messages.IMAGE_INCORRECTE;
                            msgBox.MESSAGE = Messages.IMAGE_INCORRECTE_RESOLUTION;
                            msgBox.ShowDialog();
                        }

                        // Width and Height here are device-independent sizes. A square or
                        // landscape image warns, for example 800 x 800 or 1024 x 768, while 600 x
                        // 900 does not. The msgBox field is replaced on each warning.
                        if (bi.Width >= bi.Height)
                        {
                            SystemSounds.Asterisk.Play();
                            msgBox = new MsgBox();
                            msgBox.OK_ANNULER = false;
                            msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                            msgBox.TITRE = Messages.IMAGE_INCORRECTE;
                            msgBox.MESSAGE = Messages.IMAGE_INCORRECTE_TAILLE;
                            msgBox.ShowDialog();
                        }

                        brush_menu = new ImageBrush(bi);
                        brush_menu.AlignmentX = AlignmentX.Left;
                        brush_menu.AlignmentY = AlignmentY.Top;
                        apercuMenuArrierePlan.Background = brush_menu;

                        string nouveau_nom_fichier = "";
                        // supprime le precedent
                        try
                        {
                            // Same guarded, error-tolerant deletion of the previous copy as in the
                            // Accueil picker.
                            if (File.Exists(menu_image_arriere_plan) && menu_image_arriere_plan != openFileDlg.FileName)
                            {
                                File.Delete(menu_image_arriere_plan);
                            }
                        }
                        catch
                        {
                        }

                        // copie le nouveau fichier dans le repertoire spécifique
                        string nom_fichier = Path.GetFileNameWithoutExtension(openFileDlg.FileName);
                        string extension_fichier = Path.GetExtension(openFileDlg.FileName);
                        nouveau_nom_fichier = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", nom_fichier + "_m" + extension_fichier);
                        // Skips copying when the user picked the existing copy, since File.Copy
                        // onto the same path throws.
                        if (openFileDlg.FileName != nouveau_nom_fichier)
                        {
                            File.Copy(openFileDlg.FileName, nouveau_nom_fichier, true);
                        }

                        menu_image_arriere_plan = nouveau_nom_fichier;

                        Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(openFileDlg.FileName);
                    }
                    else
                    {
                        // File missing after the dialog: the preview shows the menu background
                        // colour instead.
                        apercuMenuArrierePlan.Background = MenuCouleurArrierePlan.buttonShowPopup.Background;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 27", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Menu counterpart of Accueil_Effacer_Click: deletes the copy, shows the background colour
        /// again and empties menu_image_arriere_plan; brush_menu stays set.
        /// </summary>
        private void Effacer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuImageFond.Value = 0;
                index_menu = 0;

                // supprime le precedent
                try
                {
                    if (File.Exists(menu_image_arriere_plan))
                    {
                        File.Delete(menu_image_arriere_plan);
                    }
                }
                catch
                {
                }

                apercuMenuArrierePlan.Background = MenuCouleurArrierePlan.buttonShowPopup.Background;
                menu_image_arriere_plan = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 28", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// The menu layout handlers below change brush_menu in place exactly like their Accueil
        /// counterparts, and do nothing before any image has been loaded.
        /// </summary>
        private void Centrer_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    brush_menu.AlignmentX = AlignmentX.Center;
                    brush_menu.AlignmentY = AlignmentY.Top;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 29", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void Centrer_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    brush_menu.AlignmentX = AlignmentX.Left;
                    brush_menu.AlignmentY = AlignmentY.Top;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 30", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void Etirer_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    brush_menu.Stretch = Stretch.Fill;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 31", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Chooses UniformToFill if remplire is checked, otherwise None, so the result does not
        /// depend on which event of the pair runs last.
        /// </summary>
        private void Etirer_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    if (remplire.IsChecked == true)
                    {
                        brush_menu.Stretch = Stretch.UniformToFill;
                    }
                    else
                    {
                        brush_menu.Stretch = Stretch.None;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 32", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void Remplire_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    brush_menu.Stretch = Stretch.UniformToFill;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 33", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Chooses Fill if etirer is checked, otherwise None.
        /// </summary>
        private void Remplire_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    if (etirer.IsChecked == true)
                    {
                        brush_menu.Stretch = Stretch.Fill;
                    }
                    else
                    {
                        brush_menu.Stretch = Stretch.None;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 34", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Tiles at the image's own device-independent size; a 96 dpi, 400 x 300 pixel image gives
        /// 400 x 300 tiles.
        /// </summary>
        private void Repeter_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    brush_menu.TileMode = TileMode.Tile;
                    brush_menu.ViewportUnits = BrushMappingMode.Absolute;
                    brush_menu.Viewport = new Rect(0, 0, brush_menu.ImageSource.Width, brush_menu.ImageSource.Height);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 35", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Back to one tile spanning the whole preview box.
        /// </summary>
        private void Repeter_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (brush_menu != null)
                {
                    brush_menu.TileMode = TileMode.None;
                    brush_menu.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
                    brush_menu.Viewport = new Rect(0, 0, 1, 1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 36", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Menu counterpart of afficherBackgroundAccueil, using the 1-based index_menu into files;
        /// 0 or a null files array leaves the preview unchanged.
        /// </summary>
        private void afficherBackgroundMenu()
        {
            try
            {
                if (files == null || index_menu == 0)
                {
                    return;
                }

                // Fires Repeter_Checked on the previous brush before it is replaced; the new brush
                // below sets its own tiling.
                repeter.IsChecked = true;

                if (File.Exists(files[index_menu - 1]))
                {

                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri(files[index_menu - 1]);
                    bi.EndInit();

                    brush_menu = new ImageBrush(bi);
                    brush_menu.Stretch = Stretch.None;
                    brush_menu.AlignmentX = AlignmentX.Left;
                    brush_menu.AlignmentY = AlignmentY.Top;
                    brush_menu.TileMode = TileMode.Tile;
                    brush_menu.ViewportUnits = BrushMappingMode.Absolute;
                    brush_menu.Viewport = new Rect(0, 0, brush_menu.ImageSource.Width, brush_menu.ImageSource.Height);


                    apercuMenuArrierePlan.Background = brush_menu;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 37", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Turning the frame on sets LargeurCadre to 3 and turning it off sets it to 0. Only the
        /// Checked handler waits for apercuCadre to exist.
        /// </summary>
        private void Cadre_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (apercuCadre == null)
                {
                    return;
                }
                LargeurCadre.Value = 3;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 38", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        private void Cadre_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                LargeurCadre.Value = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 39", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Makes the frame background transparent in both the preview and the couleurFond swatch.
        /// </summary>
        private void Transparent_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                apercuCadre.Background = Brushes.Transparent;
                couleurFond.buttonShowPopup.Background = Brushes.Transparent;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 40", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Restores the preview from couleurFond's own Background; the swatch keeps the transparent
        /// brush set when the box was checked.
        /// </summary>
        private void Transparent_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                apercuCadre.Background = couleurFond.Background;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 41", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Same pair for the title: transparent on check, picker Background restored on uncheck,
        /// without touching the swatch.
        /// </summary>
        private void TitreTransparent_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                apercuTitre.Background = Brushes.Transparent;
                couleurFondTitre.buttonShowPopup.Background = Brushes.Transparent;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 42", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        private void TitreTransparent_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                apercuTitre.Background = couleurFondTitre.Background;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 43", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Gives both description colours the first picker's swatch colour. The Background set
        /// first is read by the next line, so the order of these assignments matters.
        /// </summary>
        private void CouleurUniforme_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                couleurFond1Description.Background = couleurFond1Description.buttonShowPopup.Background;
                couleurFond2Description.Background = couleurFond1Description.Background;
                couleurFond2Description.buttonShowPopup.Background = couleurFond1Description.buttonShowPopup.Background;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 44", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
