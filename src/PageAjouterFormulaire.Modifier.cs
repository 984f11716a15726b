/*
 * Opens the popup in edit mode for the field selected in listBoxChamps and fills its inputs from
 * that field's built controls. The selected ListBoxItem holds a StackPanel whose Tag string names
 * the field kind, and that kind decides which children are read and which popup inputs receive
 * them. The kind is kept in _contextMenuItem and _modifier is set to true before afficherLePopup
 * runs, so both are shared with the rest of this partial class. Any exception from the casts and
 * reads is caught at the end and shown in an error box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Resources;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageAjouterFormulaire.xaml
    /// </summary>
    public partial class PageAjouterFormulaire : Page
    {
        /// <summary>
        /// Reads a field's current settings back out of its visual tree. Each case depends on the
        /// child layout that field kind was built with, so a change to how a kind is built must be
        /// matched here.
        /// </summary>
        void BouttonModifier_Click(object sender, RoutedEventArgs e)
        {
            // Pour resoudre les erreurs de recuperation des items dans le menu contextuel.
            try
            {
                // This is a hard cast. A null selection stays null, but a selected item that is
                // not a ListBoxItem throws InvalidCastException, which the catch below reports.
                ListBoxItem itemSelectionne = (ListBoxItem)listBoxChamps.SelectedItem;

                if (itemSelectionne != null)
                {
                    StackPanel grillePourModifier = (StackPanel)((ListBoxItem)listBoxChamps.SelectedItem).Content;
                    // A panel with a null Tag throws NullReferenceException here, before any state
                    // changes, and the catch below reports it.
                    _contextMenuItem = grillePourModifier.Tag.ToString();

                    // Separators and blank lines have no editable settings, so the method returns
                    // before the edit flag is set and before the popup opens.
                    if (_contextMenuItem == "MenuItemSeparateur" || _contextMenuItem == "MenuItemBlanc")
                    { 
                        return;
                    }

                    // The flag is set before afficherLePopup runs, so anything that method reads
                    // from _modifier already sees edit mode.
                    _modifier = true;
                    afficherLePopup();

                    // An empty panel leaves the popup open with whatever its inputs already held.
                    if (grillePourModifier.Children.Count > 0)
                    {
                        switch (grillePourModifier.Tag.ToString())
                        {
                            case "MenuItemTexte":

                                // Layout for this kind: the label TextBlock is at index 0. The
                                // TextBox is at index 1, or at index 2 when another element sits
                                // at index 1. If index 2 does not exist, the indexer throws and
                                // the catch below reports it.
                                TextBlock nomTexte = grillePourModifier.Children[0] as TextBlock;
                                TextBox champTexte = grillePourModifier.Children[1] as TextBox;
                                if (champTexte == null)
                                {
                                    champTexte = grillePourModifier.Children[2] as TextBox;
                                }
                                TextBoxTexteNom.Text = nomTexte.Text.ToString();
                                // The double width is truncated toward zero, so a width of 150.7
                                // shows as 150.
                                UpDownTexteTaille.Value = (int)champTexte.Width;
                                UpDownTexteLongueur.Value = champTexte.MaxLength;
                                // The label's Tag holds the required flag as a boxed bool. A null
                                // Tag throws NullReferenceException when unboxed, and any other
                                // type throws InvalidCastException.
                                ObligatoireCheckBox.IsChecked = (bool)nomTexte.Tag;
                                break;

                            case "MenuItemNumerique":

                                // Uses the same layout and the same reads as the text case,
                                // writing into the numeric inputs.
                                TextBlock nomChiffre = grillePourModifier.Children[0] as TextBlock;
                                TextBox champChiffre = grillePourModifier.Children[1] as TextBox;
                                if (champChiffre == null)
                                {
                                    champChiffre = grillePourModifier.Children[2] as TextBox;
                                }
                                TextBoxNumeriqueNom.Text = nomChiffre.Text.ToString();
                                UpDownNumeriqueTaille.Value = (int)champChiffre.Width;
                                UpDownNumeriqueLongueur.Value = champChiffre.MaxLength;
                                ObligatoireCheckBox.IsChecked = (bool)nomChiffre.Tag;
                                break;

                            case "MenuItemZoneTexte":

                                // Same layout as the text case, but height is also read, because a
                                // text area has both dimensions.
                                TextBlock nomZoneTexte = grillePourModifier.Children[0] as TextBlock;
                                TextBox champZoneTexte = grillePourModifier.Children[1] as TextBox;
                                if (champZoneTexte == null)
                                {
                                    champZoneTexte = grillePourModifier.Children[2] as TextBox;
                                }
                                TextBoxZoneTexteNom.Text = nomZoneTexte.Text.ToString();
                                UpDownZoneTexteLargeur.Value = (int)champZoneTexte.Width;
                                UpDownZoneTexteHauteur.Value = (int)champZoneTexte.Height;
                                UpDownZoneTexteLongueur.Value = champZoneTexte.MaxLength;
                                ObligatoireCheckBox.IsChecked = (bool)nomZoneTexte.Tag;
                                break;

                            case "MenuItemEmail":

                                // Same layout as the text case, except that no MaxLength is read
                                // for email fields.
                                TextBlock emailNom = grillePourModifier.Children[0] as TextBlock;
                                TextBox champEmail = grillePourModifier.Children[1] as TextBox;
                                if (champEmail == null)
                                {
                                    champEmail = grillePourModifier.Children[2] as TextBox;
                                }
                                TextBoxEmailNom.Text = emailNom.Text.ToString();
                                UpDownEmailTaille.Value = (int)champEmail.Width;
                                ObligatoireCheckBox.IsChecked = (bool)emailNom.Tag;
                                break;

                            case "MenuItemTelephone":

                                // Same layout as the email case, with only width and the required
                                // flag read.
                                TextBlock telephoneNom = grillePourModifier.Children[0] as TextBlock;
                                TextBox champTelephone = grillePourModifier.Children[1] as TextBox;
                                if (champTelephone == null)
                                { 
                                    champTelephone = grillePourModifier.Children[2] as TextBox;
                                }
                                TextBoxTelephoneNom.Text = telephoneNom.Text.ToString();
                                UpDownTelephoneTaille.Value = (int)champTelephone.Width;
                                ObligatoireCheckBox.IsChecked = (bool)telephoneNom.Tag;
                                break;

                            case "MenuItemCarte":

                                // The card case reads page-level TextBlocks by name instead of the
                                // panel's children. Its required flag comes from the button
                                // TextBlock's Tag.
                                TextBoxCarteMentionsLegales.Text = TextBlockCarteMentionsLegales.Text;
                                TextBoxCarteBouton.Text = TextBlockCarteBouton.Text;
                                TextBoxCartePrix.Text = TextBlockCartePrix.Text;
                                ObligatoireCheckBox.IsChecked = (bool)TextBlockCarteBouton.Tag;
                                break;

                            case "MenuItemNombre":

                                TextBlock nombreNom = grillePourModifier.Children[0] as TextBlock;
                                // When index 1 holds the ControlNumericUpDown, the unit TextBlock
                                // is at index 2. Otherwise both are shifted one place, to indexes
                                // 2 and 3.
                                ControlNumericUpDown nombreChamp = grillePourModifier.Children[1] as ControlNumericUpDown;
                                TextBlock unite = null;
                                
                                if (nombreChamp != null)
                                { 
                                    unite = grillePourModifier.Children[2] as TextBlock;
                                }
                                else
                                { 
                                    nombreChamp = grillePourModifier.Children[2] as ControlNumericUpDown;
                                    unite = grillePourModifier.Children[3] as TextBlock;
                                }
                                TextBoxNombreNom.Text = nombreNom.Text;
                                ObligatoireCheckBox.IsChecked = (bool)nombreNom.Tag;
                                // If the child at the unit index is not a TextBlock, unite is null
                                // and this line throws.
                                TextBoxNombreUnite.Text = unite.Text;
                                UpDownNombreMaximum.Value = nombreChamp.Max;
                                UpDownNombreMinimum.Value = nombreChamp.Min;
                                break;

                            case "MenuItemDate":

                                TextBlock nomDate = grillePourModifier.Children[0] as TextBlock;
                                DatePicker champDate = grillePourModifier.Children[1] as DatePicker;
                                if (champDate == null)
                                { 
                                    champDate = grillePourModifier.Children[2] as DatePicker;
                                }
                                TextBoxDateNom.Text = nomDate.Text.ToString();
                                ObligatoireCheckBox.IsChecked = (bool)nomDate.Tag;
                                // DisplayDateStart and DisplayDateEnd are nullable, so a field
                                // built without a bound clears the matching popup picker.
                                DatePickerMinimum.SelectedDate = champDate.DisplayDateStart;
                                DatePickerMaximum.SelectedDate = champDate.DisplayDateEnd;
                                break;

                            case "MenuItemListe":

                                TextBlock nomListe = grillePourModifier.Children[0] as TextBlock;
                                ComboBox selectionListe = grillePourModifier.Children[1] as ComboBox;
                                if (selectionListe == null)
                                {
                                    selectionListe = grillePourModifier.Children[2] as ComboBox;
                                }

                                // The label's Tag is an object with Obligatoire, Taille and Liste
                                // members, read through dynamic so they bind at run time. A Tag
                                // missing a member or holding a member of the wrong type throws a
                                // binder exception, which the catch below reports.
                                bool listeObligatoire = ((dynamic)nomListe.Tag).Obligatoire;
                                int listeTaille = ((dynamic)nomListe.Tag).Taille;
                                string listeValeurs = ((dynamic)nomListe.Tag).Liste;

                                TextBoxListeNom.Text = nomListe.Text;
                                UpDownListeTaille.Value = listeTaille;
                                ObligatoireCheckBox.IsChecked = listeObligatoire;
                                // Liste is a single string and is copied into the TextBox
                                // unchanged.
                                TextBoxListe.Text = listeValeurs;
                                break;

                            case "MenuItemOption":

                                // For radio options the label sits two WrapPanels deep: first
                                // child of the first child of the panel. Its Tag has the same
                                // shape as the list field's Tag.
                                WrapPanel nomRadio = (grillePourModifier.Children[0] as WrapPanel).Children[0] as WrapPanel;
                                TextBlock nomChoix = nomRadio.Children[0] as TextBlock;

                                bool optionObligatoire = ((dynamic)nomChoix.Tag).Obligatoire;
                                int optionTaille = ((dynamic)nomChoix.Tag).Taille;
                                string optionValeurs = ((dynamic)nomChoix.Tag).Liste;

                                TextBoxOptionNom.Text = nomChoix.Text;
                                ObligatoireCheckBox.IsChecked = optionObligatoire;
                                UpDownOptionTaille.Value = optionTaille;
                                TextBoxOption.Text = optionValeurs;
                                break;

                            case "MenuItemCocher":

                                // Check boxes use the same nested layout and the same Tag shape as
                                // radio options.
                                WrapPanel nomCheckBoxOuPanel = (grillePourModifier.Children[0] as WrapPanel).Children[0] as WrapPanel;
                                TextBlock nomCheckBox = nomCheckBoxOuPanel.Children[0] as TextBlock;

                                bool cocherObligatoire = ((dynamic)nomCheckBox.Tag).Obligatoire;
                                int cocherTaille = ((dynamic)nomCheckBox.Tag).Taille;
                                string cocherValeurs = ((dynamic)nomCheckBox.Tag).Liste;
                                
                                TextBoxCocherNom.Text = nomCheckBox.Text;
                                ObligatoireCheckBox.IsChecked = cocherObligatoire;
                                UpDownCocherTaille.Value = cocherTaille;
                                TextBoxCocher.Text = cocherValeurs;
                                break;

                            // The Button's Content must be a Label, otherwise labelBouton is null
                            // and reading its Content throws.
                            case "MenuItemBouton":

                                // The button is the panel's first child. Its size and caption are
                                // all that this case reads.
                                Button boutonChamp = grillePourModifier.Children[0] as Button;
                                Label labelBouton = boutonChamp.Content as Label;

                                TextBoutonBoxNom.Text = labelBouton.Content.ToString();

                                // Both dimensions are truncated toward zero when shown, as in the
                                // text case.
                                UpDownBoutonLargeur.Value = (int)boutonChamp.Width;
                                UpDownBoutonHauteur.Value = (int)boutonChamp.Height;
                                break;

                            case "MenuItemTitre":

                                TextBlock nomTitre = grillePourModifier.Children[0] as TextBlock;
                                // Titles carry no required flag, so only the text and the
                                // truncated width are read.
                                TextBoxTitre.Text = nomTitre.Text;
                                UpDownTitreTaille.Value = (int)nomTitre.Width;
                                break;

                            case "MenuItemPresentation":

                                TextBlock nomPresentation = grillePourModifier.Children[0] as TextBlock;
                                // Like the title case, only the text and the truncated width are
                                // read.
                                TextBoxPresentation.Text = nomPresentation.Text;
                                UpDownPresentationTaille.Value = (int)nomPresentation.Width;
                                break;

                            case "MenuItemInformations":

                                TextBlock nomInformations = grillePourModifier.Children[0] as TextBlock;
                                // A string stored in Tag takes priority over the displayed Text.
                                // Text is used only when Tag is null or not a string.
                                TextBoxInformations.Text = nomInformations.Tag as string ?? nomInformations.Text;
                                UpDownInformationsTaille.Value = (int)nomInformations.Width;
                                break;

                            case "MenuItemConsentement":

                                TextBlock nomConsentementTextBlock;
                                bool consentementIsChecked = false;

                                // This compares the exact runtime type, so a class derived from
                                // CheckBox would take the else branch.
                                if (typeof(CheckBox) == grillePourModifier.Children[0].GetType())
                                {
                                    // When the consent line was built as a CheckBox, its label is
                                    // the CheckBox's Content and the popup option is marked as
                                    // checked.
                                    nomConsentementTextBlock = (grillePourModifier.Children[0] as CheckBox).Content as TextBlock;
                                    consentementIsChecked = true;
                                }
                                else
                                {
                                    nomConsentementTextBlock = grillePourModifier.Children[0] as TextBlock;
                                }

                                // As in the information case, a string Tag is preferred over the
                                // displayed Text.
                                TextBoxConsentement.Text = nomConsentementTextBlock.Tag as string ?? nomConsentementTextBlock.Text;
                                UpDownConsentementTaille.Value = (int)nomConsentementTextBlock.Width;
                                // This records whether the field was built with a CheckBox, not
                                // whether that CheckBox is currently ticked.
                                CheckBoxConsentement.IsChecked = consentementIsChecked;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Any _contextMenuItem, _modifier and popup state
                // set before the failure stays as it was.
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 12", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
