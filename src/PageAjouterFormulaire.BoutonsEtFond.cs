/*
 * These handlers back the form-design page. They link the form being edited to the article
 * selected in the list by writing its number into the category's INI file, or remove that link.
 * They open, close and save the form editor, which BouttonEnregistrer_Click turns back into a
 * Config.Formulaire entry before calling config.Save. They also control the editor's background: a
 * colour, transparency, a picked picture, or a numbered pattern picture shown through the shared
 * brush brosse_fond. A mouse press in the editor sets configurationModifiee and shows the save
 * button. Saving or closing clears the flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace JaltaVan
{
    public partial class PageAjouterFormulaire : Page
    {
        #region CLASS_PRIVATE_METHODS
        //---------------------------------------------------------------------
        private void BouttonUtiliserFormulaire_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If nothing is selected, article is null and the next line throws; the catch
                // below then only shows the message.
                Article article = _listbox.SelectedItem as Article;
                // Article numbers map to lower-case letters: Numero 1 gives 97, 'a'; Numero 2
                // gives 'b'.
                char lettre_selection = (char)(article.Numero + 96);
                string nom_fichier = string.Concat(_categorie, "_articles.ini");
                IniFile article_fichier = new IniFile(Path.Combine(JaltaVan, nom_fichier));
                article.Formulaire = id_formulaire;
                // The section name is the category, a space, the 1-based page as two digits and
                // the letter. For category "C", _numeroPage 0 and Numero 2 the section is "C 01b".
                article_fichier.SetValue(string.Concat(_categorie, " ", (_numeroPage + 1).ToString("D2"), lettre_selection), "Formulaire", article.Formulaire.ToString());
                article_fichier.Save();

                // Setting SelectedIndex back to the same value raises no change. Passing through
                // -1 makes SelectionChanged fire again, so whatever displays the selected article
                // is refreshed with its new form.
                int indexSelectionne = _listbox.SelectedIndex;
                _listbox.SelectedIndex = -1;
                _listbox.SelectedIndex = indexSelectionne;
                (_tab.Items[1] as TabItem).IsSelected = true;
            }
            catch (Exception ex)
            {
                // The number in the caption tells which handler failed.
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 13", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //---------------------------------------------------------------------
        private void BouttonNePasUtiliserFormulaire_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Article article = _listbox.SelectedItem as Article;
                // The link is cleared only when the article uses this form, so a link to another
                // form is left alone. The tab is switched in either case.
                if (article.Formulaire == id_formulaire)
                {
                    char lettre_selection = (char)(article.Numero + 96);
                    string nom_fichier = string.Concat(_categorie, "_articles.ini");
                    IniFile article_fichier = new IniFile(Path.Combine(JaltaVan, nom_fichier));
                    article.Formulaire = 0;
                    // In the file the link is written as an empty value, while in memory it
                    // becomes 0.
                    article_fichier.SetValue(string.Concat(_categorie, " ", (_numeroPage + 1).ToString("D2"), lettre_selection), "Formulaire", "");
                    article_fichier.Save();

                    int indexSelectionne = _listbox.SelectedIndex;
                    _listbox.SelectedIndex = -1;
                    _listbox.SelectedIndex = indexSelectionne;
                }
                (_tab.Items[1] as TabItem).IsSelected = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 14", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //---------------------------------------------------------------------
        private void TextBlockConditions_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Each of these four handlers only records, in _contextMenuItem, which text the popup
            // is about, then opens it. The name is set first so it is in place when
            // afficherLePopup runs.
            _contextMenuItem = "MenuItemConditions";
            afficherLePopup();
        }
        //---------------------------------------------------------------------
        private void TextBlockConfidentialite_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _contextMenuItem = "MenuItemConfidentialite";
            afficherLePopup();
        }
        //---------------------------------------------------------------------
        private void TextBlockSiteWeb_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _contextMenuItem = "MenuItemSiteWeb";
            afficherLePopup();
        }
        //---------------------------------------------------------------------
        private void TextBlockRemerciement_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _contextMenuItem = "MenuItemRemerciement";
            afficherLePopup();
        }
        //---------------------------------------------------------------------
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // This allows at most five boxes checked at once. _listCheckBox keeps them in the
            // order they were checked, so checking a sixth unchecks and drops the oldest.
            CheckBox caseCarte = sender as CheckBox;
            if (caseCarte.IsChecked == true)
            {
                _listCheckBox.Add(caseCarte);
                if (_listCheckBox.Count > 5)
                {
                    // Setting IsChecked in code does not raise Click, so the box must also be
                    // removed from the list by hand here.
                    _listCheckBox[0].IsChecked = false;
                    _listCheckBox.Remove(_listCheckBox[0]);
                }
            }
            else
            {
                // Removing a box that is not in the list does nothing.
                _listCheckBox.Remove(caseCarte);
            }
        }
        //---------------------------------------------------------------------
        private void bouttonFermer_Click(object sender, RoutedEventArgs e)
        {
            // Closing does not save. It drops the modified flag and hides the editor, so unsaved
            // edits stay only in the controls until they are reloaded.
            labelCopyRight.Visibility = Visibility.Visible;

            _frame.Visibility = Visibility.Hidden;
            configurationModifiee = false;
            bouttonEnregistrer.Visibility = Visibility.Collapsed;
            bouttonFermer.Visibility = Visibility.Hidden;

            scrollViewerFormulaire.Visibility = Visibility.Collapsed;
            stackPanelFormulaire.Visibility = Visibility.Collapsed;
            stackPanelQuestion.Visibility = Visibility.Visible;
        }
        //---------------------------------------------------------------------
        // Enregistrement du formulaire dessiné : l'inverse de Page_Loaded et de chargerLesControles
        private void BouttonEnregistrer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Form ids are 1-based: id_formulaire 3 is entry 2. An id outside the array throws
                // and nothing is saved.
                Config.Formulaire formulaireConfig = config.Configuration.Formulaires[id_formulaire - 1];
                // Colours are stored as the brush's text form, for example "#FFFF0000" for a solid
                // red brush.
                formulaireConfig.couleur_texte = CouleurTexte.Background.ToString();
                formulaireConfig.couleur_fond = CouleurFond.Background.ToString();
                formulaireConfig.taille_texte = TailleTexte.Value;
                formulaireConfig.fonte = ListeFontes.FontFamily.ToString();
                formulaireConfig.image_fond = image_arriere_plan;
                formulaireConfig.motif = index_motif;
                // IsChecked.Value throws if a box is left in the indeterminate (null) state.
                formulaireConfig.centrer = centrer.IsChecked.Value;
                formulaireConfig.etirer = etirer.IsChecked.Value;
                formulaireConfig.remplire = remplire.IsChecked.Value;
                formulaireConfig.repeter = repeter.IsChecked.Value;
                formulaireConfig.Conditions = TextBlocConditions.Text;
                formulaireConfig.ConditionsTitre = TextBlocConditionsLabel.Text;
                formulaireConfig.Confidentialite = TextBlocConfidentialite.Text;
                formulaireConfig.ConfidentialiteTitre = TextBlocConfidentialiteLabel.Text;
                formulaireConfig.Societe = TextBlocSociete.Text;
                formulaireConfig.SiteWeb = TextBlocSiteWeb.Text;
                formulaireConfig.Merci = TextBlocRemerciement.Text;

                // Les champs dans l'ordre de la liste ; un champ supprimé au milieu de la liste est vide
                List<Config.Controle> controles = new List<Config.Controle>();
                // Each list entry holds a StackPanel. Entries are saved in list order, so that
                // order becomes the field order.
                foreach (ListBoxItem item in listBoxChamps.Items)
                {
                    StackPanel sp = (StackPanel)item.Content;
                    if (sp.Children.Count == 0)
                        continue;
                    // Le Tag vaut "MenuItem" suivi du nom du type de champ
                    Config.Controle c = new Config.Controle();
                    // Substring(8) drops the eight characters of "MenuItem": "MenuItemDate" gives
                    // Type_Controle.Date. An unknown name makes Enum.Parse throw, and the whole
                    // save is abandoned.
                    c.TypeControle = (Type_Controle)Enum.Parse(typeof(Type_Controle), sp.Tag.ToString().Substring(8));
                    // Le libellé (Tag = Obligatoire) est le premier enfant, la saisie le dernier
                    TextBlock label = sp.Children[0] as TextBlock;
                    UIElement saisie = sp.Children[sp.Children.Count - 1];
                    switch (c.TypeControle)
                    {
                        case Type_Controle.Titre:
                        case Type_Controle.Presentation:
                        case Type_Controle.Informations:
                            // Informations : le texte avec ses {company}, {website}… est gardé dans le Tag
                            c.Texte = label.Tag as string ?? label.Text;
                            c.Taille = (int)label.Width;
                            break;
                        case Type_Controle.Texte:
                        case Type_Controle.Numerique:
                        case Type_Controle.ZoneTexte:
                        case Type_Controle.Email:
                        case Type_Controle.Telephone:
                            c.Nom = label.Text;
                            // The Tag is unboxed as a bool. Any other value throws and stops the
                            // save.
                            c.Obligatoire = (bool)label.Tag;
                            c.Taille = (int)((TextBox)saisie).Width;
                            c.Longueur = ((TextBox)saisie).MaxLength;
                            if (c.TypeControle == Type_Controle.ZoneTexte)
                                c.Hauteur = (int)((TextBox)saisie).Height;
                            break;
                        // A date field keeps only its name and whether it is required.
                        case Type_Controle.Date:
                            c.Nom = label.Text;
                            c.Obligatoire = (bool)label.Tag;
                            break;
                        case Type_Controle.Nombre:
                            // The up-down control is searched for among the children. Here the
                            // last child is the TextBlock with the unit. First throws when no
                            // up-down control is present.
                            ControlNumericUpDown nombre = sp.Children.OfType<ControlNumericUpDown>().First();
                            c.Nom = label.Text;
                            c.Obligatoire = (bool)label.Tag;
                            c.Minimum = nombre.Min;
                            c.Maximum = nombre.Max;
                            c.Unite = ((TextBlock)saisie).Text;
                            break;
                        case Type_Controle.Liste:
                        case Type_Controle.Option:
                        case Type_Controle.Cocher:
                            // Option et Cocher : le libellé est dans deux WrapPanel
                            if (label == null)
                                label = (TextBlock)((WrapPanel)((WrapPanel)sp.Children[0]).Children[0]).Children[0];
                            c.Nom = label.Text;
                            // For these types the Tag is an object carrying Obligatoire, Taille
                            // and Liste. The properties are bound at run time, so a Tag without
                            // them throws.
                            c.Obligatoire = ((dynamic)label.Tag).Obligatoire;
                            c.Taille = ((dynamic)label.Tag).Taille;
                            c.Liste = ((dynamic)label.Tag).Liste;
                            break;
                        case Type_Controle.Carte:
                            // The card settings are read from named controls of the page, not from
                            // the list entry's StackPanel.
                            c.Obligatoire = (bool)TextBlockCarteBouton.Tag;
                            c.CarteMentionsLegales = TextBlockCarteMentionsLegales.Text;
                            c.CarteBouton = TextBlockCarteBouton.Text;
                            // A hidden price is saved as an empty string.
                            c.CartePrix = TextBlockCartePrix.Visibility == Visibility.Visible ? TextBlockCartePrix.Text : "";
                            // Only visible payment buttons are kept. The characters after the
                            // first 16 of each button's name must be a whole number, which
                            // int.Parse turns into the stored payment id.
                            c.CarteMoyensPaiement = spBoutonsCartes.Children.OfType<RadioButton>().Where(r => r.Visibility == Visibility.Visible).Select(r => int.Parse(r.Name.Substring(16))).ToArray();
                            break;
                        case Type_Controle.Bouton:
                            Button bouton = (Button)saisie;
                            c.Nom = ((Label)bouton.Content).Content.ToString();
                            // Sans largeur (NaN), le bouton prend la taille de son contenu
                            c.Taille = double.IsNaN(bouton.Width) ? 0 : (int)bouton.Width;
                            c.Hauteur = (int)bouton.Height;
                            break;
                        case Type_Controle.Consentement:
                            // Avec Confirmation, le texte est le contenu d'une case à cocher
                            c.Confirmation = saisie is CheckBox;
                            TextBlock texte = c.Confirmation ? (TextBlock)((CheckBox)saisie).Content : label;
                            c.Texte = texte.Tag as string ?? texte.Text;
                            c.Taille = (int)texte.Width;
                            break;
                    }
                    // Every non-empty list entry adds exactly one control, so indexes match the
                    // on-screen order without gaps.
                    controles.Add(c);
                }
                // The form's control list is replaced as a whole, not merged with the old one.
                formulaireConfig.Controles = controles.ToArray();

                //SAUVEGARDE DU FICHIER JaltaVan.xml
                config.Save();

                // Once the file is written, the page goes back to its unmodified look until the
                // next mouse press in the editor.
                configurationModifiee = false;
                bouttonEnregistrer.Visibility = Visibility.Hidden;
                labelCopyRight.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 16", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //---------------------------------------------------------------------
        private void BouttonModifierFormulaire_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opening the editor swaps the question panel for the form panel, then rebuilds
                // the controls from the form id.
                scrollViewerFormulaire.Visibility = Visibility.Visible;
                stackPanelFormulaire.Visibility = Visibility.Visible;
                stackPanelQuestion.Visibility = Visibility.Collapsed;

                chargerLesControles(id_formulaire);

                bouttonFermer.Visibility = Visibility.Visible;
                // The close button's text comes from the message table.
                LabelFermer.Content = Messages.FERMER;

                labelCopyRight.Visibility = Visibility.Hidden;

                string data_path =  Path.Combine(JaltaVan, "data.mdb");
                // Saving is offered only when _utilisations is 0 or data.mdb is absent from the
                // JaltaVan folder.
                if (_utilisations == 0 || !File.Exists(data_path))
                {
                    bouttonEnregistrer.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 15", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //---------------------------------------------------------------------
        private void FondTransparent_Checked(object sender, RoutedEventArgs e)
        {
            // A transparent background cancels any pattern and clears the colour sample, its popup
            // button and the field area together.
            upDownMotif.Value = 0;
            index_motif = 0;
            CouleurFond.Background = Brushes.Transparent;
            CouleurFond.buttonShowPopup.Background = Brushes.Transparent;
            borderChamps.Background = Brushes.Transparent;
        }
        //---------------------------------------------------------------------
        private void FondTransparent_Unchecked(object sender, RoutedEventArgs e)
        {
            // The colour sample takes whatever brush the field area has at this moment.
            CouleurFond.Background = borderChamps.Background;
            CouleurFond.buttonShowPopup.Background = borderChamps.Background;
        }
        //---------------------------------------------------------------------
        private void Definir_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens in the folder last used for a picture, which is kept in application
            // properties for the whole application, or in the Documents folder otherwise.
            OpenFileDialog Dlg = new OpenFileDialog();
            Dlg.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
            Dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
            {
                Dlg.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
            }

            if (Dlg.ShowDialog() == true)
            {
                if (File.Exists(Dlg.FileName))
                {
                    // A new picture resets the options to "stretch" only. These changes run the
                    // option handlers on the previous brush (if any), before the new brush is
                    // built.
                    upDownMotif.Value = 0;
                    index_motif = 0;
                    centrer.IsChecked = false;
                    etirer.IsChecked = true;
                    remplire.IsChecked = false;
                    repeter.IsChecked = false;

                    BitmapImage _image = new BitmapImage();
                    _image.BeginInit();
                    // OnLoad reads the whole file during EndInit and then releases it, so the file
                    // can be copied or deleted afterwards.
                    _image.CacheOption = BitmapCacheOption.OnLoad;
                    _image.UriSource = new Uri(Dlg.FileName);
                    _image.EndInit();
                    // WPF sizes pictures by their DPI, so an image not at about 96 DPI is drawn at
                    // a different size than its pixel count. The user is only warned; the picture
                    // is still used.
                    if (Math.Abs(_image.DpiX - 96) > 1 || Math.Abs(_image.DpiY - 96) > 1)
                    {
                        SystemSounds.Asterisk.Play();
                        msgBox = new MsgBox();
                        msgBox.OK_ANNULER = false;
                        msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                        msgBox.TITRE = Messages.IMAGE_INCORRECTE;
                        msgBox.MESSAGE = Messages.IMAGE_INCORRECTE_RESOLUTION;
                        msgBox.ShowDialog();
                    }

                    // A new ImageBrush keeps its default Stretch.Fill, which matches etirer being
                    // checked. Left/top alignment matches centrer being unchecked.
                    brosse_fond = new ImageBrush(_image);
                    brosse_fond.AlignmentX = AlignmentX.Left;
                    brosse_fond.AlignmentY = AlignmentY.Top;

                    // The picture is shown at once, before the copy is made.
                    borderChamps.Background = brosse_fond;

                    // The copy of the previous picture is removed first, unless it is the picked
                    // file itself, which is copied below. A failed delete is ignored so that a
                    // locked or missing file cannot block choosing a new picture.
                    string image_path = "";
                    try
                    {
                        if (File.Exists(image_arriere_plan) && image_arriere_plan != Dlg.FileName)
                        {
                            File.Delete(image_arriere_plan);
                        }
                    }
                    catch
                    {

                    }

                    string image_base = Path.GetFileNameWithoutExtension(Dlg.FileName);
                    string extension = Path.GetExtension(Dlg.FileName);
                    // The picture is copied into the JaltaVan folder under the user's application
                    // data, with "_m" added to its name: "photo.jpg" becomes "photo_m.jpg". Any
                    // existing file with that name is overwritten.
                    image_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", image_base + "_m" + extension);
                    // When the user picks that copy itself, copying a file onto itself is skipped.
                    if (Dlg.FileName != image_path)
                    {
                        File.Copy(Dlg.FileName, image_path, true);
                    }
                    // From now on the page refers to the copy, and that path is saved as
                    // image_fond.
                    image_arriere_plan = image_path;

                    // The picked file's folder becomes the starting folder for the next dialog.
                    Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(Dlg.FileName);
                }
                else
                {
                    // When the chosen file no longer exists, the background returns to the current
                    // colour.
                    borderChamps.Background = CouleurFond.buttonShowPopup.Background;
                }
            }
        }
        //---------------------------------------------------------------------
        private void Effacer_Click(object sender, RoutedEventArgs e)
        {
            // Clearing drops both the pattern and the picture. A failed delete of the copy is
            // ignored, and the background returns to the colour.
            upDownMotif.Value = 0;
            index_motif = 0;

            try
            {
                if (File.Exists(image_arriere_plan))
                {
                    File.Delete(image_arriere_plan);
                }
            }
            catch
            {

            }
            borderChamps.Background = CouleurFond.buttonShowPopup.Background;
            image_arriere_plan = "";
        }
        //---------------------------------------------------------------------
        private void Centrer_Checked(object sender, RoutedEventArgs e)
        {
            // These option handlers do nothing while no picture or pattern brush exists. Centring
            // changes only the horizontal alignment; the picture stays at the top.
            if (brosse_fond != null)
            {
                brosse_fond.AlignmentX = AlignmentX.Center;
                brosse_fond.AlignmentY = AlignmentY.Top;
            }
        }
        //---------------------------------------------------------------------
        private void Centrer_Unchecked(object sender, RoutedEventArgs e)
        {
            if (brosse_fond != null)
            {
                brosse_fond.AlignmentX = AlignmentX.Left;
                brosse_fond.AlignmentY = AlignmentY.Top;
            }
        }
        //---------------------------------------------------------------------
        private void Etirer_Checked(object sender, RoutedEventArgs e)
        {
            // Etirer and remplire set the same Stretch property, so when both are checked, the one
            // checked last wins.
            if (brosse_fond != null)
            {
                brosse_fond.Stretch = Stretch.Fill;
            }
        }
        //---------------------------------------------------------------------
        private void Etirer_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking "stretch" falls back to fill when remplire is still checked, otherwise to
            // natural size.
            if (brosse_fond != null)
            {
                if (remplire.IsChecked == true)
                {
                    brosse_fond.Stretch = Stretch.UniformToFill;
                }
                else
                {
                    brosse_fond.Stretch = Stretch.None;
                }
            }
        }
        //---------------------------------------------------------------------
        private void Remplire_Checked(object sender, RoutedEventArgs e)
        {
            if (brosse_fond != null)
            {
                brosse_fond.Stretch = Stretch.UniformToFill;
            }
        }
        //---------------------------------------------------------------------
        private void Remplire_Unchecked(object sender, RoutedEventArgs e)
        {
            // This mirrors the fallback above: stretch if etirer is still checked, otherwise
            // natural size.
            if (brosse_fond != null)
            {
                if (etirer.IsChecked == true)
                {
                    brosse_fond.Stretch = Stretch.Fill;
                }
                else
                {
                    brosse_fond.Stretch = Stretch.None;
                }
            }
        }
        //---------------------------------------------------------------------
        private void Repeter_Checked(object sender, RoutedEventArgs e)
        {
            if (brosse_fond != null)
            {
                brosse_fond.TileMode = TileMode.Tile;
                brosse_fond.ViewportUnits = BrushMappingMode.Absolute;
                // Each tile is exactly the picture's size in device-independent units, so a
                // picture not at 96 DPI tiles at a different size than its pixels.
                brosse_fond.Viewport = new Rect(0, 0, brosse_fond.ImageSource.Width, brosse_fond.ImageSource.Height);
            }
        }
        //---------------------------------------------------------------------
        private void Repeter_Unchecked(object sender, RoutedEventArgs e)
        {
            if (brosse_fond != null)
            {
                brosse_fond.TileMode = TileMode.None;
                brosse_fond.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
                // The relative rectangle 0,0,1,1 makes the picture cover the whole area once
                // again.
                brosse_fond.Viewport = new Rect(0, 0, 1, 1);
            }
        }
        //---------------------------------------------------------------------
        private void StackPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Preview events tunnel from the outside in. Any press inside the panel counts as a
            // change, even when a child control handles the click.
            configurationModifiee = true;
            bouttonEnregistrer.Visibility = Visibility.Visible;
            labelCopyRight.Visibility = Visibility.Hidden;
        }
        //---------------------------------------------------------------------
        private void afficherBackground()
        {
            // index_motif is 1-based into files, and 0 means no pattern: index_motif 2 loads
            // files[1]. Nothing changes when there is no list or no pattern.
            if(files==null || index_motif == 0)
            {
                return;
            }
            // A missing pattern file leaves the current background as it is.
            if (File.Exists(files[index_motif - 1]))
            {
                BitmapImage _image = new BitmapImage();
                _image.BeginInit();
                _image.CacheOption = BitmapCacheOption.OnLoad;
                _image.UriSource = new Uri(files[index_motif - 1]);
                _image.EndInit();
                brosse_fond = new ImageBrush(_image);
                brosse_fond.Stretch = Stretch.None;
                brosse_fond.AlignmentX = AlignmentX.Left;
                brosse_fond.AlignmentY = AlignmentY.Top;
                // As in Centrer_Checked, only the horizontal alignment is centred.
                if (centrer.IsChecked == true)
                {
                    brosse_fond.AlignmentX = AlignmentX.Center;
                }
                if (etirer.IsChecked == true)
                {
                    brosse_fond.Stretch = Stretch.Fill;
                }
                // Checked after etirer, so remplire wins when both boxes are checked.
                if (remplire.IsChecked == true)
                {
                    brosse_fond.Stretch = Stretch.UniformToFill;
                }
                if (repeter.IsChecked == true)
                {
                    brosse_fond.TileMode = TileMode.Tile;
                    brosse_fond.ViewportUnits = BrushMappingMode.Absolute;
                    brosse_fond.Viewport = new Rect(0, 0, brosse_fond.ImageSource.Width, brosse_fond.ImageSource.Height);
                }
                // The new brush replaces brosse_fond, so the option handlers now act on the
                // pattern.
                borderChamps.Background = brosse_fond;
            }
        }
        //----------------------------------------------------------------------
        #endregion
        #region CLASS_INTERNAL_METHODS
        #endregion
        #region CLASS_DEMANDS_EVENTS
        #endregion
    }
}
