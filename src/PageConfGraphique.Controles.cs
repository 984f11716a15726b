/*
 * Holds the controls of a WPF configuration page as internal fields, grouped into sections for the
 * home view, the side menu, the article preview, the icons and the final validation, and
 * subscribes their events in AttacherEvenements. Each section has a StackPanel whose
 * PreviewMouseDown is handled. Radio buttons, checkboxes, buttons and labels in each section get
 * Checked, Unchecked, Click or MouseDown handlers. Every field used in AttacherEvenements must
 * hold a control before that method runs, because adding a handler to an event through a null
 * field throws NullReferenceException. Many fields, such as the color pickers and numeric inputs,
 * get no handler here.
 */
using Microsoft.Win32;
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
        // Accueil
        internal TextBlock TextAccueil;
        /// <summary>
        /// Section panel for the home settings. AttacherEvenements hooks its PreviewMouseDown, a
        /// tunneling event, so that handler sees a press on any control inside the panel before
        /// that control's own MouseDown handlers do.
        /// </summary>
        internal StackPanel accueil;
        internal Label LabelImages;
        internal Label LabelDessinerCadre;
        /// <summary>
        /// Only accueilCadreOui is subscribed, to both Checked and Unchecked. Selecting
        /// accueilCadreNon runs no handler of its own; it reaches these handlers only through
        /// accueilCadreOui being unchecked, when both buttons share one radio group.
        /// </summary>
        internal RadioButton accueilCadreOui;
        internal RadioButton accueilCadreNon;
        internal Label LabelCouleurCadre;
        /// <summary>
        /// The color pickers, numeric inputs and drop-shadow controls of this section get no event
        /// subscriptions in AttacherEvenements.
        /// </summary>
        internal ControlColorPicker AccueilCouleurCadre;
        internal Label LabelEpaisseurCadre;
        internal ControlNumericUpDown AccueilEpaisseurCadre;
        internal Label LabelOmbreAccueilImages;
        internal ControlDropShadow OmbreAccueilImages;
        /// <summary>
        /// Like the other apercu fields, this Border is not subscribed to any event here, so
        /// handlers can update it as a display target.
        /// </summary>
        internal Border apercuAccueilCadre;
        internal Label LabelNombreColonnes;
        internal ControlNumericUpDown AccueilNombreColonnes;
        internal Label LabelLargeurImages;
        internal ComboBox AccueilLargeurImage;
        internal Label LabelLargeurTitre;
        internal ComboBox AccueilLargeurTitre;
        internal Label LabelTitres;
        internal Label LabelTailleTitre;
        internal ControlNumericUpDown AccueilTailleTitre;
        internal Label LabelCouleurTitre;
        internal ControlColorPicker AccueilCouleurTitre;
        internal Label LabelFonte;
        internal ComboBox AccueilListeFontesTitre;
        internal Label LabelOmbreAccueilTitre;
        internal ControlDropShadow OmbreAccueilTitre;
        internal Label LabelCouleurFond1;
        internal ControlColorPicker AccueilCouleurFond1Titre;
        internal Label LabelCouleurFond2;
        internal ControlColorPicker AccueilCouleurFond2Titre;
        internal Label LabelFondUniforme;
        /// <summary>
        /// Only the Checked event of AccueilCouleurUniforme is subscribed, so choosing
        /// AccueilCouleurUniformeNon triggers no handler wired in AttacherEvenements.
        /// </summary>
        internal RadioButton AccueilCouleurUniforme;
        internal RadioButton AccueilCouleurUniformeNon;
        internal Label LabelCouleurCadre2;
        internal ControlColorPicker AccueilCouleurCadreTitre;
        internal Label LabelEpaisseurCadre2;
        internal ControlNumericUpDown AccueilEpaisseurCadreTitre;
        internal Label LabelOmbreAccueilCadreTitre;
        internal ControlDropShadow OmbreAccueilCadreTitre;
        internal Border BorderMaxNomCategorie;
        internal Label LabelMaxNomCategorie;
        internal ControlNumericUpDown MaxNomCategorie;
        internal Label apercuAccueilTitreCadre;
        /// <summary>
        /// These GradientStop fields give code direct access to the stops of a gradient brush. In
        /// WPF, changing a stop's Color repaints the elements drawn with the brush that contains
        /// it.
        /// </summary>
        internal GradientStop accueilfondstart;
        internal GradientStop accueilfondstop;
        internal TextBlock apercuAccueilTitre;
        internal Label LabelArrierePlan;
        internal Label LabelDessinerCadre2;
        /// <summary>
        /// accueilCadrePlanOui follows the same pattern as accueilCadreOui: both Checked and
        /// Unchecked are handled on the Oui button alone.
        /// </summary>
        internal RadioButton accueilCadrePlanOui;
        internal RadioButton accueilCadrePlanNon;
        internal Label LabelCouleurCadre3;
        internal ControlColorPicker AccueilCouleurCadrePlan;
        internal Label LabelEpaisseurCadre4;
        internal ControlNumericUpDown AccueilEpaisseurCadrePlan;
        internal Label LabelCouleurArrierePlan;
        internal ControlColorPicker AccueilCouleurArrierePlan;
        internal Label LabelImageFond;
        /// <summary>
        /// Accueil_Definir and Accueil_Effacer have Click handlers of their own. These are separate
        /// from Definir_Click and Effacer_Click, which the menu section's definir and effacer
        /// buttons use.
        /// </summary>
        internal Button Accueil_Definir;
        internal Label LabelDefinir;
        internal Button Accueil_Effacer;
        internal Label LabelEffacer;
        /// <summary>
        /// The four checkboxes Centrer, Etirer, Remplire and Repeter each get separate Checked and
        /// Unchecked handlers. Unlike radio buttons, checkboxes do not clear one another, so any
        /// exclusivity among these four has to come from those handlers.
        /// </summary>
        internal CheckBox Accueil_Centrer;
        internal Label LabelCentrer;
        internal CheckBox Accueil_Etirer;
        internal Label LabelEtirer;
        internal CheckBox Accueil_Remplire;
        internal Label LabelRemplire;
        internal CheckBox Accueil_Repeter;
        internal Label LabelRepeter;
        internal Label n_motif1;
        internal ControlNumericUpDown AccueilImageFond;
        internal Border apercuAccueilArrierePlan;

        // Menu latéral
        internal TextBlock TextMenuLateral;
        /// <summary>
        /// Side-menu section panel, wired to Menu_PreviewMouseDown in the same way as the home
        /// panel.
        /// </summary>
        internal StackPanel menu;
        internal Label LabelTitre;
        internal Label LabelTailleTitre2;
        internal ControlNumericUpDown MenuTailleTitre;
        internal Label LabelCouleurTitre2;
        internal ControlColorPicker MenuCouleurTitre;
        internal Label LabelFonte2;
        internal ComboBox MenuListeFontesTitre;
        internal Label LabelOmbreMenuTitre;
        internal ControlDropShadow OmbreMenuTitre;
        internal Label LabelCouleurFond;
        internal ControlColorPicker MenuCouleurFondTitre;
        internal Label LabelFondTransparent;
        /// <summary>
        /// MenuTitreTransparent has both Checked and Unchecked handlers, while
        /// MenuCouleurTransparent and MenuCouleurUniforme further down get only Checked.
        /// </summary>
        internal RadioButton MenuTitreTransparent;
        internal RadioButton MenuTitreTransparentNon;
        internal Border BorderMaxTitreArticle;
        internal Label LabelMaxTitreArticle;
        internal ControlNumericUpDown MaxTitreArticle;
        internal Label apercuMenuTitreFond;
        internal TextBlock apercuMenuTitre;
        internal Label LabelDescription;
        internal Label LabelTailleDescription;
        internal ControlNumericUpDown MenuTailleDescription;
        internal Label LabelCouleurDescription;
        internal ControlColorPicker MenuCouleurDescription;
        internal Label LabelFonte3;
        internal ComboBox MenuListeFontesDescription;
        internal Label LabelOmbreMenuDescription;
        internal ControlDropShadow OmbreMenuDescription;
        internal Label LabelCouleurBordure;
        internal ControlColorPicker MenuCouleurDescriptionBordure;
        internal Label LabelTailleBordure;
        internal ControlNumericUpDown MenuCouleurDescriptionTailleBordure;
        internal Label LabelCouleurFond3;
        internal ControlColorPicker MenuCouleurFond1Description;
        internal Label LabelCouleurFond4;
        internal ControlColorPicker MenuCouleurFond2Description;
        internal Label LabelFondTransparent2;
        internal RadioButton MenuCouleurTransparent;
        internal RadioButton MenuCouleurTransparentNon;
        internal Label LabelFondUniforme2;
        internal RadioButton MenuCouleurUniforme;
        internal RadioButton MenuCouleurUniformeNon;
        internal Border BorderMaxDescriptionArticle;
        internal Label LabelMaxDescriptionArticle;
        internal ControlNumericUpDown MaxDescriptionArticle;
        internal Label apercuMenuDescriptionBordure;
        /// <summary>
        /// Like accueilfondstart and accueilfondstop, these stops let handlers recolor a gradient
        /// in the menu section directly.
        /// </summary>
        internal GradientStop menufondstart;
        internal GradientStop menufondstop;
        internal TextBlock apercuMenuDescription;
        internal Label LabelArrierePlan2;
        internal Label LabelCouleurCadreMenu;
        internal ControlColorPicker MenuCouleurCadreMenu;
        internal Label LabelTailleCadre;
        internal ControlNumericUpDown MenuTailleCadre;
        internal Label LabelMenuLargeur;
        internal ControlNumericUpDown MenuLargeur;
        internal Label LabelCouleur;
        internal ControlColorPicker MenuCouleurArrierePlan;
        internal Label LabelImageFond2;
        internal Label apercuMenuArrierePlan;
        /// <summary>
        /// The menu section's image buttons and layout checkboxes have unprefixed names (definir,
        /// effacer, centrer, etirer, remplire, repeter). They map to handlers with the same
        /// unprefixed names.
        /// </summary>
        internal Button definir;
        internal Label LabelDefinir2;
        internal Button effacer;
        internal Label LabelEffacer2;
        internal CheckBox centrer;
        internal Label LabelCentrer2;
        internal CheckBox etirer;
        internal Label LabelEtirer2;
        internal CheckBox remplire;
        internal Label LabelRemplire2;
        internal CheckBox repeter;
        internal Label LabelRepeter2;
        internal Label n_motif2;
        internal ControlNumericUpDown MenuImageFond;

        // Aperçu article
        internal TextBlock TextApercuArticle;
        /// <summary>
        /// Article-preview section panel, wired to Article_PreviewMouseDown.
        /// </summary>
        internal StackPanel article;
        internal Label LabelCadreArrierePlan;
        internal Label LabelCouleurFond5;
        internal ControlColorPicker couleurFond;
        internal Label LabelFondTransparent3;
        /// <summary>
        /// transparent gets both Checked and Unchecked, so switching to transparentNon is still
        /// observed through the Unchecked handler.
        /// </summary>
        internal RadioButton transparent;
        internal RadioButton transparentNon;
        internal Label LabelDessinerCadre3;
        /// <summary>
        /// cadreOui maps to Cadre_Checked and Cadre_Unchecked, whose names drop the "Oui" suffix.
        /// </summary>
        internal RadioButton cadreOui;
        internal RadioButton cadreNon;
        internal Label LabelCouleurCadre4;
        internal ControlColorPicker couleurCadre;
        internal Label LabelEpaisseurCadre3;
        internal ControlNumericUpDown LargeurCadre;
        internal Label LabelOmbreCadre;
        internal ControlDropShadow OmbreCadre;
        internal Border apercuCadre;
        internal Label LabelBouttonFermer;
        internal ControlNumericUpDown ImageBouttonFermer;
        internal Label apercuBouttonFermer;
        /// <summary>
        /// Click handlers for the close-button image are wired for definirBouttonFermer and
        /// effacerBouttonFermer. The neighbouring ImageBouttonFermer and apercuBouttonFermer are
        /// not subscribed here.
        /// </summary>
        internal Button definirBouttonFermer;
        internal Label LabelDefinirBouttonFermer;
        internal Button effacerBouttonFermer;
        internal Label LabelEffacerBouttonFermer;
        internal Label LabelLargeurDescription;
        internal ComboBox largeurDescription;
        internal Label LabelLargeurImage;
        internal ComboBox largeurImage;
        internal Label LabelCouleurLecteur;
        internal ControlColorPicker couleurLecteur;
        internal Label LabelCouleurLecteurTemps;
        internal ControlColorPicker couleurLecteurTemps;
        internal Label LabelTitre2;
        internal Label LabelTailleTitre3;
        internal ControlNumericUpDown TailleTitre;
        internal Label LabelCouleurTitre3;
        internal ControlColorPicker couleurTitre;
        internal Label LabelFonte4;
        internal ComboBox listeFontesTitre;
        internal Label LabelOmbreTitre;
        internal ControlDropShadow OmbreTitre;
        internal Label LabelCouleurFond6;
        internal ControlColorPicker couleurFondTitre;
        internal Label LabelFondTransparent4;
        /// <summary>
        /// titreTransparent gets both handlers, while couleurUniforme below gets only Checked.
        /// </summary>
        internal RadioButton titreTransparent;
        internal RadioButton titreTransparentNon;
        internal Label apercuTitre;
        internal Border apercuImage;
        internal Label LabelImageDescription;
        internal Label LabelTailleDescription2;
        internal ControlNumericUpDown TailleDescription;
        internal Label LabelCouleurDescription2;
        internal ControlColorPicker couleurDescription;
        internal Label LabelFonte5;
        internal ComboBox listeFontesDescription;
        internal Label LabelOmbreDescription;
        internal ControlDropShadow OmbreDescription;
        internal Label LabelCouleurFond7;
        internal ControlColorPicker couleurFond1Description;
        internal Label LabelCouleurFond8;
        internal ControlColorPicker couleurFond2Description;
        internal Label LabelCouleurBordure2;
        internal ControlColorPicker couleurBordure;
        internal Label LabelEpaisseurBordure;
        internal ControlNumericUpDown LargeurBordure;
        internal Label LabelOmbreBordure;
        internal ControlDropShadow OmbreBordure;
        internal Label LabelFondUniforme3;
        internal RadioButton couleurUniforme;
        internal RadioButton couleurUniformeNon;
        internal Label LabelOmbreImage;
        internal ControlDropShadow OmbreImage;
        internal Label apercuDescriptionFond;
        /// <summary>
        /// Third pair of named gradient stops, this one belonging to the article section.
        /// </summary>
        internal GradientStop fondstart;
        internal GradientStop fondstop;
        internal TextBlock apercuDescription;

        // Icônes
        internal StackPanel icones;
        internal Label LabelIconesBouttonsDescription;
        internal Label LabelIconeReservation;
        /// <summary>
        /// All thirteen apercuIcone labels share apercuIcone_MouseDown, so that handler has to tell
        /// them apart, for example through its sender argument. PreviewMouseDown tunnels and
        /// MouseDown bubbles, so when one of these labels sits inside icones, a press on it first
        /// reaches icones_PreviewMouseDown. If that handler marks the event handled,
        /// apercuIcone_MouseDown does not run.
        /// </summary>
        internal Label apercuIconeReservation;
        /// <summary>
        /// The per-icon checkboxes and mask color pickers get no event subscriptions in
        /// AttacherEvenements.
        /// </summary>
        internal CheckBox CheckBoxIconeReservation;
        internal TextBlock CheckBoxLabel1;
        internal ControlColorPicker couleurMasqueIconeReservation;
        internal Label LabelIconeContact;
        internal Label apercuIconeContact;
        internal CheckBox CheckBoxIconeContact;
        internal TextBlock CheckBoxLabel2;
        internal ControlColorPicker couleurMasqueIconeContact;
        internal Label LabelIconeSondage;
        internal Label apercuIconeSondage;
        internal CheckBox CheckBoxIconeSondage;
        internal TextBlock CheckBoxLabel3;
        internal ControlColorPicker couleurMasqueIconeSondage;
        internal Label LabelIconeAchat;
        internal Label apercuIconeAchat;
        internal CheckBox CheckBoxIconeAchat;
        internal TextBlock CheckBoxLabel4;
        internal ControlColorPicker couleurMasqueIconeAchat;
        internal Label LabelIconeAudio;
        internal Label apercuIconeAudio;
        internal CheckBox CheckBoxIconeAudio;
        internal TextBlock CheckBoxLabel5;
        internal ControlColorPicker couleurMasqueIconeAudio;
        internal Label LabelIconeVideo;
        internal Label apercuIconeVideo;
        internal CheckBox CheckBoxIconeVideo;
        internal TextBlock CheckBoxLabel6;
        internal ControlColorPicker couleurMasqueIconeVideo;
        internal Label LabelIconeZoom1;
        internal Label apercuIconeZoom1;
        internal CheckBox CheckBoxIconeZoom1;
        internal TextBlock CheckBoxLabel7;
        internal ControlColorPicker couleurMasqueIconeZoom1;
        internal Label LabelIconeZoom2;
        internal Label apercuIconeZoom2;
        internal CheckBox CheckBoxIconeZoom2;
        internal TextBlock CheckBoxLabel8;
        internal ControlColorPicker couleurMasqueIconeZoom2;
        internal Label LabelIconeZoom3;
        internal Label apercuIconeZoom3;
        internal CheckBox CheckBoxIconeZoom3;
        internal TextBlock CheckBoxLabel9;
        internal ControlColorPicker couleurMasqueIconeZoom3;
        internal Label LabelIconesLecteurDescription;
        internal Label LabelIconeJouer;
        internal Label apercuIconeJouer;
        internal CheckBox CheckBoxIconeJouer;
        internal TextBlock CheckBoxLabel10;
        internal ControlColorPicker couleurMasqueIconeJouer;
        internal Label LabelIconePause;
        internal Label apercuIconePause;
        internal CheckBox CheckBoxIconePause;
        internal TextBlock CheckBoxLabel11;
        internal ControlColorPicker couleurMasqueIconePause;
        internal Label LabelIconeStop;
        internal Label apercuIconeStop;
        internal CheckBox CheckBoxIconeStop;
        internal TextBlock CheckBoxLabel12;
        internal ControlColorPicker couleurMasqueIconeStop;
        internal Label LabelIconePleinEcran;
        internal Label apercuIconePleinEcran;
        internal CheckBox CheckBoxIconePleinEcran;
        internal TextBlock CheckBoxLabel13;
        internal ControlColorPicker couleurMasqueIconePleinEcran;

        // Validation
        internal CheckBox checkboxValiderConfiguration;
        internal TextBlock TextActiverModeVisiteur;
        internal Button bouttonEnregistrer;
        internal Label LabelEnregistrer;
        /// <summary>
        /// Label has no Click event, so labelCopyRight reacts through MouseDown, which fires for
        /// any mouse button.
        /// </summary>
        internal Label labelCopyRight;
        internal CheckBox ArabicCheckBox;

        /// <summary>
        /// Subscribes the page's event handlers in one pass. Because += appends rather than
        /// replaces, a second call would attach each handler again and make it run twice per event.
        /// The method dereferences every field it lists, so it must run after those fields are
        /// assigned.
        /// </summary>
        private void AttacherEvenements()
        {
            // Page_Loaded must be attached before the page raises Loaded, or it misses that load.
            Loaded += Page_Loaded;

            // If a handler marks PreviewMouseDown as handled, the matching bubbling MouseDown no
            // longer reaches handlers added with +=, which is how the apercuIcone labels are
            // subscribed.
            accueil.PreviewMouseDown += Accueil_PreviewMouseDown;
            accueilCadreOui.Checked += AccueilCadreOui_Checked;
            accueilCadreOui.Unchecked += AccueilCadreOui_Unchecked;
            AccueilCouleurUniforme.Checked += AccueilCouleurUniforme_Checked;
            accueilCadrePlanOui.Checked += AccueilCadrePlanOui_Checked;
            accueilCadrePlanOui.Unchecked += AccueilCadrePlanOui_Unchecked;
            Accueil_Definir.Click += Accueil_Definir_Click;
            Accueil_Effacer.Click += Accueil_Effacer_Click;
            Accueil_Centrer.Checked += Accueil_Centrer_Checked;
            Accueil_Centrer.Unchecked += Accueil_Centrer_Unchecked;
            Accueil_Etirer.Checked += Accueil_Etirer_Checked;
            Accueil_Etirer.Unchecked += Accueil_Etirer_Unchecked;
            Accueil_Remplire.Checked += Accueil_Remplire_Checked;
            Accueil_Remplire.Unchecked += Accueil_Remplire_Unchecked;
            Accueil_Repeter.Checked += Accueil_Repeter_Checked;
            Accueil_Repeter.Unchecked += Accueil_Repeter_Unchecked;

            menu.PreviewMouseDown += Menu_PreviewMouseDown;
            MenuTitreTransparent.Checked += MenuTitreTransparent_Checked;
            MenuTitreTransparent.Unchecked += MenuTitreTransparent_Unchecked;
            MenuCouleurTransparent.Checked += MenuCouleurTransparent_Checked;
            MenuCouleurUniforme.Checked += MenuCouleurUniforme_Checked;
            definir.Click += Definir_Click;
            effacer.Click += Effacer_Click;
            centrer.Checked += Centrer_Checked;
            centrer.Unchecked += Centrer_Unchecked;
            etirer.Checked += Etirer_Checked;
            etirer.Unchecked += Etirer_Unchecked;
            // For remplire, Unchecked is attached before Checked. The order between two different
            // events has no effect, since each event keeps its own handler list.
            remplire.Unchecked += Remplire_Unchecked;
            remplire.Checked += Remplire_Checked;
            repeter.Checked += Repeter_Checked;
            repeter.Unchecked += Repeter_Unchecked;

            article.PreviewMouseDown += Article_PreviewMouseDown;
            transparent.Unchecked += Transparent_Unchecked;
            transparent.Checked += Transparent_Checked;
            cadreOui.Checked += Cadre_Checked;
            cadreOui.Unchecked += Cadre_Unchecked;
            definirBouttonFermer.Click += DefinirBouttonFermer_Click;
            effacerBouttonFermer.Click += EffacerBouttonFermer_Click;
            titreTransparent.Checked += TitreTransparent_Checked;
            titreTransparent.Unchecked += TitreTransparent_Unchecked;
            couleurUniforme.Checked += CouleurUniforme_Checked;

            icones.PreviewMouseDown += icones_PreviewMouseDown;
            apercuIconeReservation.MouseDown += apercuIcone_MouseDown;
            apercuIconeContact.MouseDown += apercuIcone_MouseDown;
            apercuIconeSondage.MouseDown += apercuIcone_MouseDown;
            apercuIconeAchat.MouseDown += apercuIcone_MouseDown;
            apercuIconeAudio.MouseDown += apercuIcone_MouseDown;
            apercuIconeVideo.MouseDown += apercuIcone_MouseDown;
            apercuIconeZoom1.MouseDown += apercuIcone_MouseDown;
            apercuIconeZoom2.MouseDown += apercuIcone_MouseDown;
            apercuIconeZoom3.MouseDown += apercuIcone_MouseDown;
            apercuIconeJouer.MouseDown += apercuIcone_MouseDown;
            apercuIconePause.MouseDown += apercuIcone_MouseDown;
            apercuIconeStop.MouseDown += apercuIcone_MouseDown;
            apercuIconePleinEcran.MouseDown += apercuIcone_MouseDown;

            checkboxValiderConfiguration.Click += CheckboxValiderConfiguration_Click;
            bouttonEnregistrer.Click += BouttonEnregistrer_Click;
            labelCopyRight.MouseDown += LabelCopyRight_MouseDown;
        }
    }
}
