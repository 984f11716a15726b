/*
 * Prepares, opens and closes the popup used to add a form field, and shows an on-screen keyboard
 * when its text boxes take focus. afficherLePopup resets every editor panel and input to its
 * defaults, then uses _contextMenuItem to pick the one panel, title and placement to show before
 * opening the popup. Each text box's GotFocus handler forwards to gotFocus, which shows
 * _frmClavier when the configuration enables it. When the popup closes, Popup_Closed clears
 * _modifier and, for the card item, rebuilds _listCheckBox so the payment checkboxes match the
 * card radio buttons that are visible. _contextMenuItem must be set before afficherLePopup runs,
 * and it is read again when the popup closes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static System.Windows.Visibility;
using static System.Windows.Controls.Primitives.PlacementMode;
namespace JaltaVan

{
    public partial class PageAjouterFormulaire : Page
    {
        /// <summary>
        /// Runs on every close: _modifier is always reset, but the checkbox sync below runs only
        /// when the popup was opened for "MenuItemCarte".
        /// </summary>
        private void Popup_Closed(object sender, EventArgs e)
        {       _modifier = false;
                if (_contextMenuItem=="MenuItemCarte")
                {
                    // The list is cleared before it is rebuilt, so it holds only the checkboxes
                    // that match now. Without this, repeated closes would add the same checkbox
                    // more than once.
                    _listCheckBox.Clear();
                    // Every payment checkbox is unchecked first, so a card whose radio button is
                    // now hidden does not stay checked from an earlier sync.
                    foreach (var caseCarte in grdMoyensPaiement.Children.OfType<CheckBox>())
                    {
                        caseCarte.IsChecked = false;
                    }
                    foreach (var boutonCarte in spBoutonsCartes.Children.OfType<RadioButton>())
                    {
                        // Only visible radio buttons count. Collapsed and Hidden buttons are
                        // skipped.
                        if (boutonCarte.Visibility==Visibility.Visible)
                        {
                            // The checkbox name is built by dropping the first 16 characters of
                            // the radio button's name and appending the rest to "CheckBoxCarte".
                            // For example, "RadioButtonCarteX" becomes "CheckBoxCarteX". A name
                            // shorter than 16 characters makes Substring throw.
                            CheckBox caseCorrespondante = (CheckBox)grdMoyensPaiement.FindName(@"CheckBoxCarte"+boutonCarte.Name.Substring(16));
                            caseCorrespondante.IsChecked = true;
                            _listCheckBox.Add(caseCorrespondante);
                        }
                    } 
                } 
        }
   
        private void Popup_Opened(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Shared handler for all text box focus events. The sender is cast to FrameworkElement and
        /// passed to _frmClavier.Show as the anchor, with false as the second argument. Any
        /// exception, from the configuration lookup, the cast or Show, is caught and shown in an
        /// error message box with a fixed caption, so it does not propagate out of the focus event.
        /// </summary>
        private void gotFocus(Object sender)
        {
            try
            {
                if (config.Configuration.AfficherClavier)
                    _frmClavier.Show((FrameworkElement)sender, false);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 11", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
       
        /// <summary>
        /// Each GotFocus handler from here through TextBoxRemerciement_GotFocus does nothing more
        /// than forward its sender to gotFocus. Changing keyboard behaviour for all fields
        /// therefore only needs a change in gotFocus.
        /// </summary>
        private void TextBoxTexteNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
                        
        }

        private void TextBoxNumeriqueNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
            
        }
        private void TextBoxZoneTexteNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);           
        }

        private void TextBoxEmailNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);            
        }


        private void TextBoxTelephoneNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
           
        }


        /// <summary>
        /// The card editor's fields (legal mentions, privacy, terms, company, website, labels,
        /// button and price) use the same keyboard path as the simple field editors.
        /// </summary>
        private void TextBoxCarteMentionsLegales_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);           
        }
        private void TextBoxCartePrivacy_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);

        }

        private void TextBoxCarteTerms_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxCarteCompany_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxCarteWebsite_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxCartePrivacyLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxCarteTermsLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }


        private void TextBoxCarteBouton_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);           
        }

        private void TextBoxCartePrix_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxNombreNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
           
        }

        private void TextBoxNombreUnite_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
            
        }

        private void TextBoxDateNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }
        private void TextBoxListeNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxListe_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
          
        }

        private void TextBoxOptionNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
            
        }


        private void TextBoxOption_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }
        private void TextBoxCocherNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
           
        }

        private void TextBoxCocher_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoutonBoxNom_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxTitre_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxPresentation_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }
        private void TextBoxInformations_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxConsentement_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxSiteWeb_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }
        private void TextBoxSociete_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }
        /// <summary>
        /// These label/text pairs are seeded by afficherLePopup from the matching TextBloc controls
        /// each time the popup opens.
        /// </summary>
        private void TextBoxConfidentialiteLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxConfidentialite_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxConditionsLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxConditions_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }

        private void TextBoxRemerciement_GotFocus(object sender, RoutedEventArgs e)
        {
            gotFocus(sender);
        }
        /// <summary>
        /// Builds the popup for the field type in _contextMenuItem. All shared state is reset first
        /// and the type-specific changes come after, so nothing from a previous opening leaks into
        /// the next one.
        /// </summary>
        private void afficherLePopup()
        {
            // Every panel is collapsed before the switch makes exactly one visible. If
            // _contextMenuItem matches no case, no panel is shown and the title keeps its previous
            // text, yet the popup still opens.
            spTexte.Visibility = Collapsed;
            spNumerique.Visibility = Collapsed;
            spZoneTexte.Visibility = Collapsed;
            spEmail.Visibility = Collapsed;
            spTelephone.Visibility = Collapsed;
            spCarte.Visibility = Collapsed;
            spNombre.Visibility = Collapsed;
            spDate.Visibility = Collapsed;
            spListe.Visibility = Collapsed;
            spOption.Visibility = Collapsed;
            spCocher.Visibility = Collapsed;
            spBouton.Visibility = Collapsed;
            spTitre.Visibility = Collapsed;
            spPresentation.Visibility = Collapsed;
            spInformations.Visibility = Collapsed;
            spConsentement.Visibility = Collapsed;
            spConditions.Visibility = Collapsed;
            spConfidentialite.Visibility = Collapsed;
            spSiteWeb.Visibility = Collapsed;
            spRemerciement.Visibility = Collapsed;

            // By default the required checkbox is shown and unchecked. The button, title,
            // presentation, informations, consent, conditions, privacy, website and thank-you
            // cases collapse it again below.
            ObligatoireCheckBox.Visibility = Visibility.Visible;
            ObligatoireCheckBox.IsChecked = false;
            CheckBoxConsentement.IsChecked = false;
            // These set only the calendar range each picker displays: a fixed start for the
            // minimum picker, and the moment of opening as the end for the maximum picker.
            DatePickerMinimum.DisplayDateStart = new DateTime(1977, 3, 11);
            DatePickerMaximum.DisplayDateEnd = DateTime.Now;
            TextBoxTexteNom.Text = "";
            TextBoxNumeriqueNom.Text = "";
            TextBoxZoneTexteNom.Text = "";
            TextBoxEmailNom.Text = "";
            TextBoxTelephoneNom.Text = "";
            // Card texts are reset to their Messages defaults on every opening. The price line
            // starts as Messages.AVANCE followed by " : 0 €".
            TextBoxCarteMentionsLegales.Text = Messages.CARTE_MENTIONS_LEGALES;
            TextBoxCarteBouton.Text = Messages.CARTE_BOUTON;
            TextBoxCartePrix.Text = Messages.AVANCE +  @" : 0 €";
            // The consent and information texts are filled with the placeholder template only when
            // empty, so earlier edits survive a reopening. The template lists {privacy policy},
            // {terms of service}, {company} and {website}, separated by blank CRLF lines.
            if (TextBoxConsentement.Text=="")
                TextBoxConsentement.Text="\r\n{privacy policy}\r\n\r\n{terms of service}\r\n\r\n{company}\r\n\r\n{website}\r\n";
            if (TextBoxInformations.Text=="")
            TextBoxInformations.Text = "\r\n{privacy policy}\r\n\r\n{terms of service}\r\n\r\n{company}\r\n\r\n{website}\r\n";
            // The conditions, privacy, company, website and thank-you editors are loaded from
            // their TextBloc counterparts, so the popup shows the current values instead of
            // clearing them.
            TextBoxConditions.Text = TextBlocConditions.Text;
            TextBoxConditionsLabel.Text = TextBlocConditionsLabel.Text;
            TextBoxConfidentialite.Text = TextBlocConfidentialite.Text;
            TextBoxConfidentialiteLabel.Text = TextBlocConfidentialiteLabel.Text;
            TextBoxSociete.Text = TextBlocSociete.Text;
            TextBoxSiteWeb.Text = TextBlocSiteWeb.Text ; 
            TextBoxRemerciement.Text = TextBlocRemerciement.Text;
            // Empty company and website values fall back to fixed sample text. Empty labels fall
            // back to the Messages titles.
            if (TextBoxSociete.Text=="")
                TextBoxSociete.Text = @"XYZ";
            if (TextBoxSiteWeb.Text=="")
                TextBoxSiteWeb.Text = @"XYZ.COM";
            if (TextBoxConditionsLabel.Text == "")
                TextBoxConditionsLabel.Text = Messages.CONDITIONS_GENERALES;
            if (TextBoxConfidentialiteLabel.Text == "")
                TextBoxConfidentialiteLabel.Text = Messages.POLITIQUE_CONFIDENTIALITE;
            // The remaining name and option text boxes are cleared on each opening, because they
            // describe a new field.
            TextBoxNombreNom.Text = "";
            TextBoxNombreUnite.Text = "";
            TextBoxDateNom.Text = "";
            TextBoxListeNom.Text = "";
            TextBoxListe.Text = "";
            TextBoxOptionNom.Text = "";
            TextBoxOption.Text = "";
            TextBoxCocherNom.Text = "";
            TextBoxCocher.Text = "";
            TextBoutonBoxNom.Text = "";
            TextBoxTitre.Text = "";
            TextBoxPresentation.Text = "";
            // Size and length spinners return to fixed defaults. For example, a multi-line text
            // area starts at 300 by 100 with a length of 150, and a number field starts with
            // maximum 9 and minimum 3.
            UpDownTexteTaille.Value = 200;
            UpDownTexteLongueur.Value = 50;
            UpDownNumeriqueTaille.Value = 200;
            UpDownNumeriqueLongueur.Value = 50;
            UpDownZoneTexteLargeur.Value = 300;
            UpDownZoneTexteHauteur.Value = 100;
            UpDownZoneTexteLongueur.Value = 150;
            UpDownEmailTaille.Value = 300;
            UpDownTelephoneTaille.Value = 200;
            UpDownNombreMaximum.Value = 9;
            UpDownNombreMinimum.Value = 3;
            // The list, option, checkbox and button-width spinners reset to 0, while the button
            // height resets to 36.
            UpDownListeTaille.Value = 0;
            UpDownOptionTaille.Value = 0;
            UpDownCocherTaille.Value = 0;
            UpDownBoutonLargeur.Value = 0;
            UpDownBoutonHauteur.Value = 36;
            UpDownTitreTaille.Value = 300;
            UpDownPresentationTaille.Value = 300;
            UpDownInformationsTaille.Value = 300;
            UpDownConsentementTaille.Value = 300;
            // Top is the default placement. The card case switches to Center, and the conditions,
            // privacy, website and thank-you cases switch to Mouse.
            Popup.Placement = PlacementMode.Top;
            switch (_contextMenuItem)
            {
                case "MenuItemTexte":
                    spTexte.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_TEXTE.Substring(Messages.MENU_TEXTE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemNumerique":
                    spNumerique.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_NUMERIQUE.Substring(Messages.MENU_NUMERIQUE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemZoneTexte":
                    spZoneTexte.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_ZONETEXTE.Substring(Messages.MENU_ZONETEXTE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemEmail":
                    spEmail.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_EMAIL.Substring(Messages.MENU_EMAIL.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemTelephone":
                    spTelephone.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_TELEPHONE.Substring(Messages.MENU_TELEPHONE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemCarte":
                    // Only the card editor is centred, overriding the Top default set above.
                    Popup.Placement = PlacementMode.Center;
                    spCarte.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_CARTE.Substring(Messages.MENU_CARTE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemNombre":
                    spNombre.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_NOMBRE.Substring(Messages.MENU_NOMBRE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemDate":
                    spDate.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_DATE.Substring(Messages.MENU_DATE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemListe":
                    spListe.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_LISTE.Substring(Messages.MENU_LISTE.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemOption":
                    spOption.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_OPTION.Substring(Messages.MENU_OPTION.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemCocher":
                    spCocher.Visibility =  Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_COCHER.Substring(Messages.MENU_COCHER.IndexOf(" ")+1).ToLower();
                    break;
                case "MenuItemBouton":
                    spBouton.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_BOUTON.Substring(Messages.MENU_BOUTON.IndexOf(" ")+1).ToLower();
                    // From here on, the button, title, presentation, informations and consent
                    // cases show no required option.
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemTitre":
                    spTitre.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_TITRE.Substring(Messages.MENU_TITRE.IndexOf(" ")+1).ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemPresentation":
                    spPresentation.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_PRESENTATION.Substring(Messages.MENU_PRESENTATION.IndexOf(" ")+1).ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemInformations":
                    spInformations.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_INFORMATIONS.Substring(Messages.MENU_INFORMATIONS.IndexOf(" ")+1).ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemConsentement":
                    spConsentement.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.MENU_CONSENTEMENT.Substring(Messages.MENU_CONSENTEMENT.IndexOf(" ")+1).ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemConditions":
                    Popup.Placement = PlacementMode.Mouse;
                    spConditions.Visibility = Visible;
                    // These four cases take their title directly from a Messages constant rather
                    // than cutting the text after the first space, so the whole text is
                    // lowercased.
                    tbTitreChampFormulaire.Text = Messages.CONDITIONS_GENERALES.ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemConfidentialite":
                    Popup.Placement = PlacementMode.Mouse;
                    spConfidentialite.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.POLITIQUE_CONFIDENTIALITE.ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemSiteWeb":
                    Popup.Placement = PlacementMode.Mouse;
                    spSiteWeb.Visibility = Visible;
                    tbTitreChampFormulaire.Text = Messages.SITE_WEB.ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
                case "MenuItemRemerciement":
                    Popup.Placement = PlacementMode.Mouse;
                    spRemerciement.Visibility = Visible;
                    // Unlike the other three Mouse-placed cases, the thank-you case takes its
                    // title from its menu text, cut after the first space.
                    tbTitreChampFormulaire.Text = Messages.MENU_REMERCIEMENT.Substring(Messages.MENU_REMERCIEMENT.IndexOf(" ") + 1).ToLower();
                    ObligatoireCheckBox.Visibility = Collapsed;
                    break;
            }
            // ToTitleCase with the current culture capitalises each word of the lowercased title.
            // For example, "zone de texte" becomes "Zone De Texte". Lowercasing first matters,
            // because ToTitleCase leaves fully uppercase words unchanged.
            tbTitreChampFormulaire.Text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(tbTitreChampFormulaire.Text);
            // The popup is opened only after its panel, fields, title and placement are all set,
            // so it first appears already configured.
            Popup.IsOpen = true;
        }
    }
}
