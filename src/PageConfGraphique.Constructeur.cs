/*
 * Sets up the graphic-configuration page: it loads the XAML controls, fills every label, radio
 * option and heading with localized text from Messages, and picks the reading direction and
 * preview texts from the current language. It keeps the window and tab control it is given and
 * hooks the window's Closing event, so that unsaved changes trigger a confirmation dialog. When
 * the user refuses to leave, the close is cancelled and the tab selection moves to index 2. The
 * constructor body and the closing handler each catch their own exceptions and report them in a
 * message box with a distinct title code.
 */
using System;
using System.Media;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageConfGraphique.xaml
    /// </summary>
    public partial class PageConfGraphique : Page
    {

        // par défaut je met la témine sens dessus dessous un bleu
        Brush derniere_couleur = Brushes.DodgerBlue;
        //=============================================================

        public PageConfGraphique(Window win, TabControl tab)
        {
            // Must run before anything else: the named controls used below are only created by
            // InitializeComponent, so touching them earlier would throw and land in the catch
            // block.
            InitializeComponent();

            try
            {

                // The language comes from the application-wide "Langue" property; if it is absent,
                // ToString on null throws, and the outer catch then skips every remaining label
                // assignment and the Closing subscription.
                string langue = Application.Current.Properties["Langue"].ToString();
                // The ternary just yields the comparison result, so the check box is ticked only
                // for the exact string "ar" and cleared for any other value, including "AR".
                ArabicCheckBox.IsChecked = langue == "ar" ? true : false;

                // Layout direction follows the thread's UI culture, not the "Langue" property read
                // above, so the two can disagree; the comparison is lowercased, so "AR" also
                // switches to right-to-left.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    this.FlowDirection = FlowDirection.RightToLeft;
                }

                // Each label below simply takes its text from a Messages entry; several controls
                // share one entry, so one translation changes many places at once.
                LabelTitres.Content = Messages.TITRES;
                LabelEpaisseurCadre4.Content = Messages.EPAISSEUR_CADRE;

                // Section headings get a trailing " :" added here rather than in the message text,
                // so the same message can be reused without the colon.
                TextAccueil.Text = Messages.MENU_PRINCIPAL +" :";
                LabelImages.Content = Messages.IMAGES;
                LabelDessinerCadre.Content = Messages.DESSINER_CADRE;
                accueilCadreOui.Content = Messages.OUI;
                accueilCadreNon.Content = Messages.NON;
                LabelCouleurCadre.Content = Messages.COULEUR_CADRE;
                LabelEpaisseurCadre.Content = Messages.EPAISSEUR_CADRE;
                LabelNombreColonnes.Content = Messages.NOMBRE_COLONNES;
                LabelLargeurImages.Content = Messages.LARGEUR_IMAGES;
                LabelLargeurTitre.Content = Messages.LARGEUR_TITRE;
                LabelTailleTitre.Content = Messages.TAILLE_TITRE;
                LabelCouleurTitre.Content = Messages.COULEUR_TITRE;
                // Both background-colour labels share COULEUR_FONT's text; the appended " 1" and "
                // 2" are the only thing that tells the two gradient colours apart on screen.
                LabelCouleurFond1.Content = Messages.COULEUR_FOND +" 1";
                LabelCouleurFond2.Content = Messages.COULEUR_FOND + " 2";
                LabelFondUniforme.Content = Messages.FOND_UNIFORME;
                AccueilCouleurUniforme.Content = Messages.OUI;
                AccueilCouleurUniformeNon.Content = Messages.NON;

                LabelFonte.Content = Messages.FONTE;

                LabelCouleurCadre2.Content = Messages.COULEUR_CADRE;
                LabelEpaisseurCadre2.Content = Messages.EPAISSEUR_CADRE;
                LabelArrierePlan.Content = Messages.ARRIERE_PLAN;
                LabelDessinerCadre2.Content = Messages.DESSINER_CADRE;
                accueilCadrePlanOui.Content = Messages.OUI;
                accueilCadrePlanNon.Content = Messages.NON;
                LabelCouleurCadre3.Content = Messages.COULEUR_CADRE;
                LabelCouleurArrierePlan.Content = Messages.COULEUR_ARRIERE_PLAN;
                LabelImageFond.Content = Messages.IMAGE_FOND;
                LabelDefinir.Content = Messages.DEFINIR;
                LabelEffacer.Content = Messages.EFFACER;
                LabelCentrer.Content = Messages.CENTRER;
                LabelEtirer.Content = Messages.ETIRER;
                LabelRemplire.Content = Messages.REMPLIRE;
                LabelRepeter.Content = Messages.REPETER;
                // Lateral-menu section: same pattern as the home section, with its own suffixed
                // heading and numbered duplicate labels.
                TextMenuLateral.Text= Messages.MENU_LATERAL+" :";
                LabelTitre.Content = Messages.TITRE;
                LabelTailleTitre2.Content = Messages.TAILLE_TITRE;
                LabelCouleurTitre2.Content = Messages.COULEUR_TITRE;
                LabelCouleurFond.Content = Messages.COULEUR_FOND;
                LabelFondTransparent.Content = Messages.FOND_TRANSPARENT;
                MenuTitreTransparent.Content = Messages.OUI;
                MenuTitreTransparentNon.Content = Messages.NON;
                LabelFonte2.Content = Messages.FONTE;
                LabelDescription.Content = Messages.DESCRIPTION;
                LabelTailleDescription.Content = Messages.TAILLE_DESCRIPTION;
                LabelCouleurDescription.Content = Messages.COULEUR_DESCRIPTION;
                LabelCouleurBordure.Content = Messages.COULEUR_BORDURE;
                LabelTailleBordure.Content = Messages.TAILLE_BORDURE;
                LabelCouleurFond3.Content = Messages.COULEUR_FOND + " 1";
                LabelCouleurFond4.Content = Messages.COULEUR_FOND + " 2";
                LabelFondTransparent2.Content = Messages.FOND_TRANSPARENT;
                MenuCouleurTransparent.Content = Messages.OUI;
                MenuCouleurTransparentNon.Content = Messages.NON;
                LabelFondUniforme2.Content = Messages.FOND_UNIFORME;
                MenuCouleurUniforme.Content = Messages.OUI;
                MenuCouleurUniformeNon.Content = Messages.NON;

                LabelFonte3.Content = Messages.FONTE;


                LabelArrierePlan2.Content = Messages.ARRIERE_PLAN;
                LabelCouleurCadreMenu.Content = Messages.COULEUR_CADRE;
                LabelTailleCadre.Content = Messages.TAILLE_CADRE;
                LabelMenuLargeur.Content = Messages.LARGEUR_MENU;
                LabelCouleur.Content = Messages.COULEUR_FOND;
                LabelImageFond2.Content = Messages.IMAGE_FOND;
                LabelDefinir2.Content = Messages.DEFINIR;
                LabelEffacer2.Content = Messages.EFFACER;
                LabelCentrer2.Content = Messages.CENTRER;
                LabelEtirer2.Content = Messages.ETIRER;
                LabelRemplire2.Content = Messages.REMPLIRE;
                LabelRepeter2.Content = Messages.REPETER;

                // Article-preview section, again with a " :" heading and Oui/Non radio texts taken
                // from the shared OUI and NON messages.
                TextApercuArticle.Text = Messages.APERCU_ARTICLE+ " :";
                LabelCadreArrierePlan.Content = Messages.CADRE_ARRIERE_PLAN;
                LabelCouleurFond5.Content = Messages.COULEUR_FOND;
                LabelFondTransparent3.Content = Messages.FOND_TRANSPARENT;
                transparent.Content = Messages.OUI;
                transparentNon.Content = Messages.NON;
                LabelDessinerCadre3.Content = Messages.DESSINER_CADRE;
                cadreOui.Content = Messages.OUI;
                cadreNon.Content = Messages.NON;
                LabelCouleurCadre4.Content = Messages.COULEUR_CADRE;
                LabelEpaisseurCadre3.Content = Messages.EPAISSEUR_CADRE;

                LabelLargeurDescription.Content = Messages.LARGEUR_DESCRIPTION;
                LabelLargeurImage.Content = Messages.LARGEUR_IMAGE;

            
                LabelTitre2.Content = Messages.TITRE;
                LabelTailleTitre3.Content = Messages.TAILLE_TITRE;
                LabelCouleurTitre3.Content = Messages.COULEUR_TITRE;
                LabelCouleurFond6.Content = Messages.COULEUR_FOND;
                LabelFondTransparent4.Content = Messages.FOND_TRANSPARENT;
                titreTransparent.Content = Messages.OUI;
                titreTransparentNon.Content = Messages.NON;
                LabelFonte4.Content = Messages.FONTE;


                LabelImageDescription.Content = Messages.IMAGE_DESCRIPTION;
                LabelTailleDescription2.Content = Messages.TAILLE_DESCRIPTION;
                LabelCouleurDescription2.Content = Messages.COULEUR_DESCRIPTION;
                LabelCouleurFond7.Content = Messages.COULEUR_FOND + " 1";
                LabelCouleurFond8.Content = Messages.COULEUR_FOND + " 2";
                LabelCouleurBordure2.Content = Messages.COULEUR_BORDURE;
                LabelEpaisseurBordure.Content = Messages.EPAISSEUR_BORDURE;

                LabelFondUniforme3.Content = Messages.FOND_UNIFORME;
                couleurUniforme.Content = Messages.OUI;
                couleurUniformeNon.Content = Messages.NON;

                LabelFonte5.Content = Messages.FONTE;

                // The visitor-mode text is set on a TextBlock, so it uses Text rather than Content
                // like the Label controls around it.
                TextActiverModeVisiteur.Text = Messages.ACTIVER_MODE;

                LabelCouleurLecteur.Content = Messages.COULEUR_LECTEUR;
                LabelCouleurLecteurTemps.Content = Messages.COULEUR_LECTEUR_TEMPS;

                LabelEnregistrer.Content = Messages.ENREGISTRER;


                // Every shadow option except the image one shares DESSINER_OMBRE; the image shadow
                // has its own message.
                LabelOmbreAccueilImages.Content = Messages.DESSINER_OMBRE;
                LabelOmbreAccueilTitre.Content = Messages.DESSINER_OMBRE;
                LabelOmbreAccueilCadreTitre.Content = Messages.DESSINER_OMBRE;
                LabelOmbreMenuTitre.Content = Messages.DESSINER_OMBRE;
                LabelOmbreMenuDescription.Content = Messages.DESSINER_OMBRE;
                LabelOmbreCadre.Content = Messages.DESSINER_OMBRE;
                LabelOmbreTitre.Content = Messages.DESSINER_OMBRE;
                LabelOmbreDescription.Content = Messages.DESSINER_OMBRE;
                LabelOmbreBordure.Content = Messages.DESSINER_OMBRE;
                LabelOmbreImage.Content = Messages.OMBRE_IMAGE;

                LabelBouttonFermer.Content = Messages.BOUTON_FERMER;
                LabelEffacerBouttonFermer.Content = Messages.EFFACER;
                LabelDefinirBouttonFermer.Content = Messages.DEFINIR;


                // Relies on the check box state set from "Langue" above: only in that case are the
                // five preview texts replaced with a fixed Arabic sample; otherwise they keep
                // whatever the XAML defines.
                if (ArabicCheckBox.IsChecked == true)
                {
                    apercuAccueilTitre.Text = "نموذج متجر V1.0";
                    apercuMenuTitre.Text = "نموذج متجر V1.0";
                    apercuMenuDescription.Text = "نموذج متجر V1.0";
                    // apercuTitre is a content control, so it is set through Content, while the
                    // four other previews are TextBlocks set through Text.
                    apercuTitre.Content = "نموذج متجر V1.0";
                    apercuDescription.Text = "نموذج متجر V1.0";
                }



                LabelMaxNomCategorie.Content = Messages.NOMBRE_CARACTERES;
                LabelMaxTitreArticle.Content = Messages.NOMBRE_CARACTERES;
                LabelMaxDescriptionArticle.Content = Messages.NOMBRE_CARACTERES;

                // The maximum-character warning borders start hidden, whatever the XAML says, so
                // the page opens without any length warning shown.
                BorderMaxNomCategorie.Visibility = Visibility.Hidden;
                BorderMaxTitreArticle.Visibility = Visibility.Hidden;
                BorderMaxDescriptionArticle.Visibility = Visibility.Hidden;



                // The pattern-number label and the thirteen colour-mask check-box captions all
                // reuse one message each, so they stay identical.
                n_motif1.Content = Messages.N_MOTIF;
                n_motif2.Content = Messages.N_MOTIF;
                CheckBoxLabel1.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel2.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel3.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel4.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel5.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel6.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel7.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel8.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel9.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel10.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel11.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel12.Text = Messages.MASQUE_DE_COULEUR;
                CheckBoxLabel13.Text = Messages.MASQUE_DE_COULEUR;

                LabelIconesBouttonsDescription.Content = Messages.ICONE_TITRE1;
                LabelIconesLecteurDescription.Content = Messages.ICONE_TITRE2;

                // Icon labels are mapped in order from ICONE_1 to ICONE_13; changing the order
                // here changes which caption each icon shows.
                LabelIconeReservation.Content = Messages.ICONE_1;
                LabelIconeContact.Content = Messages.ICONE_2;
                LabelIconeSondage.Content = Messages.ICONE_3;
                LabelIconeAchat.Content = Messages.ICONE_4;
                LabelIconeAudio.Content = Messages.ICONE_5;
                LabelIconeVideo.Content = Messages.ICONE_6;
                LabelIconeZoom1.Content = Messages.ICONE_7;
                LabelIconeZoom2.Content = Messages.ICONE_8;
                LabelIconeZoom3.Content = Messages.ICONE_9;
                LabelIconeJouer.Content = Messages.ICONE_10;
                LabelIconePause.Content = Messages.ICONE_11;
                LabelIconeStop.Content = Messages.ICONE_12;
                LabelIconePleinEcran.Content = Messages.ICONE_13;

                
                // The window and tab control are kept in fields because the closing handler below
                // uses _tab to move the tab selection after the user refuses to leave.
                _win = win;
                _tab = tab;

                //=======================================================
                //écoute : vous êtes sur le point de quitter la fenêtre
                //=======================================================
                win.Closing += (object ss, System.ComponentModel.CancelEventArgs ee) =>
                {
                    // The handler is attached to the window passed in, so it runs on every close
                    // attempt of that window for as long as the subscription exists.
                    try
                    {
                        // The question sound plays on every close attempt, even when nothing was
                        // modified and no dialog follows.
                        SystemSounds.Question.Play();

                        // A new dialog is built on each close attempt and stored in the msgBox
                        // field, replacing any earlier one; it is only shown when the
                        // configuration was modified.
                        msgBox = new MsgBox();
                        msgBox.OK_ANNULER = true;
                        msgBox.IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png";
                        msgBox.TITRE = Messages.SURS_QUESTION;
                        msgBox.MESSAGE = Messages.VOUS_ALLEZ_PERDRE_MODIFICATIONS;


                        // With configurationModifiee false the dialog is never shown, Cancel stays
                        // false and the window closes.
                        if (configurationModifiee == true)
                        {
                            // ShowDialog blocks until the user answers; the result is nullable, so
                            // there are three outcomes to handle.
                            bool? result = msgBox.ShowDialog();

                            // Only an explicit false keeps the window open; true, and a null
                            // result too, fall through and let the close go ahead.
                            if (result == false)
                            {
                                // Setting Cancel aborts the close, so the window and its pending
                                // changes stay in place.
                                ee.Cancel = true;

                                // le select index à 2 veut dire qu'on revient un cran en arrière
                                _tab.SelectedIndex = 2;
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        // The "02" title marks errors raised while closing; if the exception comes
                        // before Cancel is set, the close is not cancelled and the window still
                        // closes.
                        MessageBox.Show(ex.Message,"PageConfGraphique : 02",MessageBoxButton.OK,MessageBoxImage.Hand);
                    }

                };




            }
            catch (Exception ex)
            {
                // The "01" title marks errors in the constructor body; whatever followed the
                // failing line, including the Closing subscription, has not run.
                MessageBox.Show(ex.Message, "PageConfGraphique : 01", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        ~PageConfGraphique()
        {
        }
    }


}
