/*
 * Copies the settings from this page's controls into config.Configuration, saves them to an XML
 * file, and records the theme name in the registry. The settings cover the article, menu and
 * home-page layouts, the length limits and each icon. It then marks every category's ini file as
 * finished or still in progress. The order matters: the in-memory configuration is filled first,
 * the file is saved, the page is reset to its unmodified state, and the registry is written. Only
 * after that does the optional confirmation decide whether the ini files are rewritten. Any
 * exception stops the remaining steps and is shown in a message box.
 */
using static JaltaVan.Config;

using System;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using System.Windows.Markup;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageConfGraphique.xaml
    /// </summary>
    public partial class PageConfGraphique : Page
    {
        /// <summary>
        /// Click handler for the save button; reads the controls and the page fields directly, so
        /// every control must already hold a usable value when it runs.
        /// </summary>
        private void BouttonEnregistrer_Click(object sender, RoutedEventArgs e)
        {
            // Everything, including the file copies, the registry and the ini writes, runs inside
            // one try. A failure part way through leaves the earlier assignments in config in
            // memory, but nothing after the failing line is saved.
            try
            {
                // Colours are stored as the string form of each swatch's Background brush; a solid
                // colour brush gives text such as "#FF336699".
                config.Configuration.Article.lecteur_couleur = couleurLecteur.Background.ToString();

                config.Configuration.Article.lecteur_temps_couleur = couleurLecteurTemps.Background.ToString();

                config.Configuration.Article.cadre_couleur = couleurCadre.Background.ToString();

                // When the transparent box is ticked, the chosen fill is ignored and
                // Colors.Transparent is stored as "#00FFFFFF". The test is == true, so an
                // undetermined check box (null) counts as unticked.
                config.Configuration.Article.cadre_fond = transparent.IsChecked == true ? Colors.Transparent.ToString() : couleurFond.Background.ToString();

                config.Configuration.Article.cadre_largeur = LargeurCadre.Value;

                config.Configuration.Article.titre_taille = TailleTitre.Value;
                config.Configuration.Article.titre_couleur = couleurTitre.Background.ToString();
                config.Configuration.Article.titre_fond = titreTransparent.IsChecked == true ? Colors.Transparent.ToString() : couleurFondTitre.Background.ToString();
                // SelectedValue is cast to FontFamily before ToString, so with no font selected
                // the cast gives null, ToString throws, and the handler stops in the catch.
                config.Configuration.Article.titre_fonte = ((FontFamily)listeFontesTitre.SelectedValue).ToString();

                config.Configuration.Article.description_taille = TailleDescription.Value;
                config.Configuration.Article.description_couleur = couleurDescription.Background.ToString();
                // These pickers expose their colour through the Background of their inner
                // buttonShowPopup, not through their own Background.
                config.Configuration.Article.description_fond1 = couleurFond1Description.buttonShowPopup.Background.ToString();
                config.Configuration.Article.description_fond2 = couleurFond2Description.buttonShowPopup.Background.ToString();
                config.Configuration.Article.couleur_bordure = couleurBordure.buttonShowPopup.Background.ToString();
                config.Configuration.Article.description_fonte = ((FontFamily)listeFontesDescription.SelectedValue).ToString();

                // A width is stored only if the text parses as an int. For example, "250" stores
                // 250, while "" or "25px" leave the previous width unchanged without any message.
                int description_largeur = 0;
                if (Int32.TryParse(largeurDescription.Text, out description_largeur))
                {
                    config.Configuration.Article.description_largeur = description_largeur;
                }

                int image_largeur = 0;
                if (Int32.TryParse(largeurImage.Text, out image_largeur))
                {
                    config.Configuration.Article.image_largeur = image_largeur;
                }

                // Each shadow selector contributes only its ShadowId, which is what the
                // configuration keeps for that element.
                config.Configuration.Article.cadre_ombre = OmbreCadre.ShadowId;
                config.Configuration.Article.titre_ombre = OmbreTitre.ShadowId;
                config.Configuration.Article.description_ombre = OmbreDescription.ShadowId;
                config.Configuration.Article.ombre_bordure = OmbreBordure.ShadowId;
                config.Configuration.Article.image_ombre = OmbreImage.ShadowId;
                // The close-button image and pattern index come from page fields rather than from
                // a control, so they hold whatever the page last stored in them.
                config.Configuration.Article.bouton_fermer_image = article_image_bouton_fermer;
                config.Configuration.Article.bouton_fermer_motif = index_fermer;
                                
                config.Configuration.Menu.titre_taille = MenuTailleTitre.Value;
                config.Configuration.Menu.titre_couleur = MenuCouleurTitre.Background.ToString();
                config.Configuration.Menu.titre_fond = MenuTitreTransparent.IsChecked == true ? Colors.Transparent.ToString() : MenuCouleurFondTitre.Background.ToString();
                config.Configuration.Menu.titre_fonte = ((FontFamily)MenuListeFontesTitre.SelectedValue).ToString();

                config.Configuration.Menu.description_taille = MenuTailleDescription.Value;
                config.Configuration.Menu.description_couleur = MenuCouleurDescription.Background.ToString();
                config.Configuration.Menu.description_fond1 = MenuCouleurFond1Description.buttonShowPopup.Background.ToString();
                config.Configuration.Menu.description_fond2 = MenuCouleurFond2Description.buttonShowPopup.Background.ToString();
                config.Configuration.Menu.description_bordure = MenuCouleurDescriptionBordure.buttonShowPopup.Background.ToString();
                config.Configuration.Menu.description_taille_bordure = MenuCouleurDescriptionTailleBordure.Value;
                config.Configuration.Menu.description_fonte = ((FontFamily)MenuListeFontesDescription.SelectedValue).ToString();
                
                config.Configuration.Menu.arriere_plan_couleur = MenuCouleurArrierePlan.buttonShowPopup.Background.ToString();
                // The background image and pattern index are page fields, like the article
                // close-button values.
                config.Configuration.Menu.arriere_plan_image = menu_image_arriere_plan;
                config.Configuration.Menu.arriere_plan_motif = index_menu;
                // IsChecked.Value throws InvalidOperationException if a box is in the undetermined
                // state; here that would end in the catch before anything is saved.
                config.Configuration.Menu.arriere_plan_centrer = centrer.IsChecked.Value;
                config.Configuration.Menu.arriere_plan_etirer = etirer.IsChecked.Value;
                config.Configuration.Menu.arriere_plan_remplire = remplire.IsChecked.Value;
                config.Configuration.Menu.arriere_plan_repeter = repeter.IsChecked.Value;

                config.Configuration.Menu.titre_ombre = OmbreMenuTitre.ShadowId;
                config.Configuration.Menu.description_ombre = OmbreMenuDescription.ShadowId;

                config.Configuration.Menu.cadre_couleur = MenuCouleurCadreMenu.buttonShowPopup.Background.ToString();
                config.Configuration.Menu.cadre_epaisseur = MenuTailleCadre.Value;
                config.Configuration.Menu.largeur = MenuLargeur.Value;

                // The home-page widths follow the same rule as the article widths: unparsable text
                // keeps the old value.
                int accueil_largeur_titre = 0;
                if (Int32.TryParse(AccueilLargeurTitre.Text, out accueil_largeur_titre))
                {
                    config.Configuration.Accueil.titre_largeur = accueil_largeur_titre;
                }

                int accueil_image_largeur = 0;
                if (Int32.TryParse(AccueilLargeurImage.Text, out accueil_image_largeur))
                {
                    config.Configuration.Accueil.image_largeur = accueil_image_largeur;
                }

                config.Configuration.Accueil.cadre_image_couleur = AccueilCouleurCadre.Background.ToString();
                config.Configuration.Accueil.cadre_titre_couleur = AccueilCouleurCadreTitre.Background.ToString();
                config.Configuration.Accueil.cadre_plan_couleur = AccueilCouleurCadrePlan.Background.ToString();
                config.Configuration.Accueil.cadre_image_epaisseur = AccueilEpaisseurCadre.Value;
                config.Configuration.Accueil.cadre_titre_epaisseur = AccueilEpaisseurCadreTitre.Value;
                config.Configuration.Accueil.cadre_plan_epaisseur = AccueilEpaisseurCadrePlan.Value;

                config.Configuration.Article.largeur_bordure = LargeurBordure.Value;

                // The three length limits are read straight from their controls' Value.
                config.Configuration.MaxNomCategorie = MaxNomCategorie.Value;
                config.Configuration.MaxTitreArticle = MaxTitreArticle.Value;
                config.Configuration.MaxDescriptionArticle = MaxDescriptionArticle.Value;

                config.Configuration.Accueil.titre_taille = AccueilTailleTitre.Value;
                config.Configuration.Accueil.titre_couleur = AccueilCouleurTitre.Background.ToString();
                config.Configuration.Accueil.titre_fond1 = AccueilCouleurFond1Titre.buttonShowPopup.Background.ToString();
                config.Configuration.Accueil.titre_fond2 = AccueilCouleurFond2Titre.buttonShowPopup.Background.ToString();
                config.Configuration.Accueil.titre_fonte = ((FontFamily)AccueilListeFontesTitre.SelectedValue).ToString();

                config.Configuration.Accueil.nombre_colonnes = AccueilNombreColonnes.Value;
                config.Configuration.Accueil.arriere_plan_couleur = AccueilCouleurArrierePlan.buttonShowPopup.Background.ToString();
                config.Configuration.Accueil.arriere_plan_image = accueil_image_arriere_plan;
                config.Configuration.Accueil.arriere_plan_motif = index_accueil;

                config.Configuration.Accueil.arriere_plan_centrer = Accueil_Centrer.IsChecked.Value;
                config.Configuration.Accueil.arriere_plan_etirer = Accueil_Etirer.IsChecked.Value;
                config.Configuration.Accueil.arriere_plan_remplire = Accueil_Remplire.IsChecked.Value;
                config.Configuration.Accueil.arriere_plan_repeter = Accueil_Repeter.IsChecked.Value;

                config.Configuration.Accueil.cadre_images_ombre = OmbreAccueilImages.ShadowId;
                config.Configuration.Accueil.titre_ombre = OmbreAccueilTitre.ShadowId;
                config.Configuration.Accueil.cadre_titre_ombre = OmbreAccueilCadreTitre.ShadowId;

                // The three locals are reused by each of the icon blocks below; each block
                // overwrites all three before using them.
                String source;
                String destination;
                String couleur;

                // Each preview's Tag is read dynamically and must expose Source and Destination
                // properties. If it lacks them, a runtime binder exception reaches the catch.
                source = ((dynamic)apercuIconeReservation.Tag).Source;
                destination = ((dynamic)apercuIconeReservation.Tag).Destination;
                // The image is copied only when the source file exists and its path string differs
                // from the destination, overwriting any existing file there. If the source is
                // missing, no copy happens, but the destination path is still recorded.
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeReservation.buttonShowPopup.Background.ToString();
                // The icon's entry is found by casting the Mesicones value to an int index into
                // Icones. When the mask box is explicitly unticked, the colour becomes "#00FFFFFF"
                // (fully transparent). A null, undetermined box keeps the chosen colour, unlike
                // the == true tests above.
                config.Configuration.Icones[(int)Mesicones.reserver].Couleur = (CheckBoxIconeReservation.IsChecked == false ? "#00FFFFFF" : couleur);
                // Chemin always receives the destination path, so the configuration points at the
                // copied file rather than at the user's original.
                config.Configuration.Icones[(int)Mesicones.reserver].Chemin = destination;

                source = ((dynamic)apercuIconeContact.Tag).Source;
                destination = ((dynamic)apercuIconeContact.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeContact.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.contacter].Couleur = (CheckBoxIconeContact.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.contacter].Chemin = destination;

                source = ((dynamic)apercuIconeSondage.Tag).Source;
                destination = ((dynamic)apercuIconeSondage.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeSondage.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.questionnaire].Couleur = (CheckBoxIconeSondage.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.questionnaire].Chemin = destination;

                source = ((dynamic)apercuIconeAchat.Tag).Source;
                destination = ((dynamic)apercuIconeAchat.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeAchat.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.commande].Couleur = (CheckBoxIconeAchat.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.commande].Chemin = destination;

                source = ((dynamic)apercuIconeAudio.Tag).Source;
                destination = ((dynamic)apercuIconeAudio.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeAudio.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.audio].Couleur = (CheckBoxIconeAudio.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.audio].Chemin = destination;

                source = ((dynamic)apercuIconeVideo.Tag).Source;
                destination = ((dynamic)apercuIconeVideo.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeVideo.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.video].Couleur = (CheckBoxIconeVideo.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.video].Chemin = destination;

                // The three zoom previews map to zoom_in, zoom_out and close, in that order.
                source = ((dynamic)apercuIconeZoom1.Tag).Source;
                destination = ((dynamic)apercuIconeZoom1.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeZoom1.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur = (CheckBoxIconeZoom1.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.zoom_in].Chemin = destination;

                source = ((dynamic)apercuIconeZoom2.Tag).Source;
                destination = ((dynamic)apercuIconeZoom2.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeZoom2.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur = (CheckBoxIconeZoom2.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.zoom_out].Chemin = destination;

                source = ((dynamic)apercuIconeZoom3.Tag).Source;
                destination = ((dynamic)apercuIconeZoom3.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeZoom3.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.close].Couleur = (CheckBoxIconeZoom3.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.close].Chemin = destination;

                source = ((dynamic)apercuIconeJouer.Tag).Source;
                destination = ((dynamic)apercuIconeJouer.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeJouer.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.play].Couleur = (CheckBoxIconeJouer.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.play].Chemin = destination;

                source = ((dynamic)apercuIconePause.Tag).Source;
                destination = ((dynamic)apercuIconePause.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconePause.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.pause].Couleur = (CheckBoxIconePause.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.pause].Chemin = destination;

                source = ((dynamic)apercuIconeStop.Tag).Source;
                destination = ((dynamic)apercuIconeStop.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconeStop.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.stop].Couleur = (CheckBoxIconeStop.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.stop].Chemin = destination;

                source = ((dynamic)apercuIconePleinEcran.Tag).Source;
                destination = ((dynamic)apercuIconePleinEcran.Tag).Destination;
                if (File.Exists(source) && source != destination)
                {
                    File.Copy(source, destination, true);
                }
                couleur = couleurMasqueIconePleinEcran.buttonShowPopup.Background.ToString();
                config.Configuration.Icones[(int)Mesicones.full].Couleur = (CheckBoxIconePleinEcran.IsChecked == false ? "#00FFFFFF" : couleur);
                config.Configuration.Icones[(int)Mesicones.full].Chemin = destination;

                // The file lives at %AppData%\JaltaVan\JaltaVan.xml. Everything assigned above
                // reaches disk only through this call.
                config.Save(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", "JaltaVan.xml"));

                // The page is marked unmodified and the save button hidden as soon as the file is
                // written. This holds even if the confirmation below is later cancelled.
                configurationModifiee = false;
                bouttonEnregistrer.Visibility = Visibility.Hidden;
                labelCopyRight.Visibility = Visibility.Visible;

                // Registry.CurrentUser is the per-user hive; the subkey is opened writable and
                // created when it does not exist yet.
                RegistryKey key = Registry.CurrentUser;
                RegistryKey subkey = key.OpenSubKey("Software\\JaltaVan", true);
                if (subkey == null)
                {
                    subkey = key.CreateSubKey("Software\\JaltaVan");
                }

                // The theme name stored here is config.Configuration.Nom as it stands in memory.
                subkey.SetValue("Theme", config.Configuration.Nom);

                subkey.Close();
                key.Close();



                // The sound plays and msgBox is rebuilt on every save, even when the confirmation
                // is not shown.
                SystemSounds.Question.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = true;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                msgBox.TITRE = Messages.SURS_QUESTION;
                msgBox.MESSAGE = Messages.MODE_VISITEUR_ATTENTION;
                // The confirmation appears only when validation is ticked. With validation
                // unticked, the loop runs without asking and marks every category "en cours".
                if (checkboxValiderConfiguration.IsChecked == true)
                {
                    // Only an explicit false aborts, skipping the ini updates. The configuration
                    // and registry stay written because they were saved earlier.
                    if (msgBox.ShowDialog() == false)
                    {
                        return;
                    }
                }

                // Each folder named "<categorie>_articles" under JaltaVan has a matching
                // "<categorie>.ini" beside it. For example, "Voyage_articles" gives "Voyage.ini".
                // Every such file gets its Configuration flag rewritten, and a missing ini is
                // written through IniFile under that name.
                DirectoryInfo dossierCategories = new DirectoryInfo(JaltaVan);
                // The existence check avoids the DirectoryNotFoundException that
                // Directory.GetDirectories throws for a missing folder.
                if (dossierCategories.Exists)
                {
                    foreach (String dir in Directory.GetDirectories(JaltaVan, "*_articles"))
                    {
                        // The name is cut by the suffix length (9). For example, "Sport_articles"
                        // has 14 characters and keeps the first 5, giving "Sport". A folder named
                        // just "_articles" gives an empty name and so ".ini".
                        String nomCategorie = new DirectoryInfo(dir).Name;
                        nomCategorie = nomCategorie.Substring(0, nomCategorie.Length - "_articles".Length);

                        IniFile fichierIni = new IniFile(System.IO.Path.Combine(JaltaVan, nomCategorie + ".ini"));

                        // The value is "terminée" when validation is ticked, else "en cours". It
                        // is written under section "Infos categorie", key "Configuration".
                        fichierIni.SetValue("Infos categorie", "Configuration", checkboxValiderConfiguration.IsChecked == true ? "terminée" : "en cours");

                        // The change reaches disk only through Save, once per category.
                        fichierIni.Save();
                    }
                }
            }
            catch (Exception erreur)
            {
                // Any exception above lands here, and its message is shown with the caption
                // "PageConfGraphique : 03". Steps that ran before it, such as a saved file or a
                // copied icon, are not undone.
                MessageBox.Show(erreur.Message, "PageConfGraphique : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
