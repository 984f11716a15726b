/*
 * Turns the settings typed in the field-editing popup into a preview control on the form designer,
 * or copies page-wide texts (terms, privacy, website, thank-you message) straight into the page.
 * The click handler reads _contextMenuItem to know which editor was open, and _modifier to decide
 * between building a new ListBoxItem and rebuilding the selected one. Each field kind becomes a
 * horizontal StackPanel whose label and inputs are bound to the shared colour, font and size
 * pickers. A new item is then placed in the two-column grid through the shared _col and _row
 * counters, and the title, card and button kinds disable their context-menu entry. Any exception
 * raised along the way is shown in a message box instead of leaving the handler.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageAjouterFormulaire.xaml
    /// </summary>


    public partial class PageAjouterFormulaire : Page
    {
        /// <summary>
        /// Runs when the popup's validate button is pressed. It marks the design as changed and
        /// closes the popup. It then either writes a page text and stops, or builds the preview
        /// described by _contextMenuItem and, for a new field, positions it in the grid. The
        /// handler only reads _contextMenuItem and _modifier, and their values decide every branch
        /// below.
        /// </summary>
        private void BoutonValider_Click(object sender, RoutedEventArgs e)
        {
            configurationModifiee = true;
            LabelFermer.Content = Messages.ANNULER;
            bouttonEnregistrer.Visibility = Visibility.Visible;
            labelCopyRight.Visibility = Visibility.Hidden;

            // Everything that reads the popup editors runs inside this try. A failure anywhere
            // ends in the message box at the bottom, and whatever was already added to the panel
            // stays in place.
            try
            {
                // Scratch variables shared by the switch cases; only the case that matches
                // _contextMenuItem assigns the ones it uses.
                TextBlock st;
                TextBox zt;
                TextBlock t;
                CheckBox cb;
                Button bt;
                ControlNumericUpDown nud;
                DatePicker dp;
                ComboBox cbx;
                WrapPanel wp;
                // Becomes true when a field is too wide for half the grid. The layout step at the
                // end then gives the field both columns and a row of its own.
                bool reductionTaille = false;
                string[] options;
                ListBoxItem listBoxItem;
                // Stays null when modifying with no selected item, so the first access to it below
                // throws and the catch reports it.
                StackPanel stackPanel = null;

                // The popup is closed first, so it is already shut when one of the early returns
                // below is taken.
                Popup.IsOpen = false;

                configurationModifiee = true;

                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;
                // Si on vient du context menu des conditions ou de la confidentialité
                if (_contextMenuItem == "MenuItemConditions")
                {
                    // Page-level texts are copied from the popup's text boxes into the page's text
                    // blocks, then the handler returns. No list item is created and the grid
                    // counters do not move.
                    TextBlocConditions.Text = TextBoxConditions.Text;
                    TextBlocConditionsLabel.Text = TextBoxConditionsLabel.Text;
                    return;
                }
                else if (_contextMenuItem == "MenuItemConfidentialite")
                {
                    // Same copy-and-return for the privacy text and its link label. The label text
                    // is what the card's {privacy policy} placeholder later receives.
                    TextBlocConfidentialite.Text = TextBoxConfidentialite.Text;
                    TextBlocConfidentialiteLabel.Text = TextBoxConfidentialiteLabel.Text;
                    return;
                }
                // Si on vient du context menu de la bar de menu soit le menu Site Web
                else if (_contextMenuItem == "MenuItemSiteWeb")
                {
                    // The company and website values stored here feed the {company} and {website}
                    // placeholders of the card's legal text.
                    TextBlocSociete.Text = TextBoxSociete.Text;
                    TextBlocSiteWeb.Text = TextBoxSiteWeb.Text;
                    return;
                }
                // Si on vient du context menu de la bar de menu soit le menu Remerciement, le message de remerciement est sauvegardé directement dans la page
                else if (_contextMenuItem == "MenuItemRemerciement")
                {
                    // Ici le TextBlocRemerciement correspond au TextBox du menu remerciement
                    TextBlocRemerciement.Text = TextBoxRemerciement.Text;
                    return;
                }
                // Ici permet cela permet de crée une nouvelle listbox
                if (!_modifier)
                {

                    // A new item gets a fresh panel whose Tag records the menu entry that made it,
                    // for example "MenuItemTexte".
                    listBoxItem = new ListBoxItem();
                    stackPanel = new StackPanel();
                    stackPanel.Tag = _contextMenuItem;
                }
                // ici on modifie
                else
                {
                    // Si le listboxItem selectionné est remplie on travail sur celui ci
                    listBoxItem = (ListBoxItem)listBoxChamps.SelectedItem;
                    // When modifying, the selected item's own panel is reused, so the item keeps
                    // its grid row and column; the placement step at the end is skipped for it.
                    if (listBoxItem != null)
                    {
                        // Si le listboxitem est une carte, son contenu est conservé
                        stackPanel = (StackPanel)listBoxItem.Content;
                        // Card panels keep their children because they hold borderCreditCard
                        // itself. That border is only moved into a panel on creation, so clearing
                        // it here would remove the card and nothing would put it back.
                        if (_contextMenuItem != "MenuItemCarte")
                        {
                            // Every other kind is rebuilt from scratch: the old label, star and
                            // input are dropped before the switch adds new ones.
                            stackPanel.Children.Clear();
                        }
                    }
                }

                // Binding pour le retailling et remplissage des propriétés des controls

                Binding bdCouleurTexte = new Binding("Foreground");
                // The Path set here replaces the one given to the constructor, so this binding
                // reads CouleurTexte's Background brush and applies it as the foreground colour.
                bdCouleurTexte.Source = CouleurTexte;
                bdCouleurTexte.Path = new PropertyPath("Background");

                // The font family comes from the ListeFontes control's own FontFamily property.
                Binding bdFamilleTexte = new Binding("FontFamily");
                bdFamilleTexte.Source = ListeFontes;
                bdFamilleTexte.Path = new PropertyPath("FontFamily");

                // The font size tracks TailleTexte.Value. Each of these three Binding objects is
                // shared by every SetBinding call below, and each call makes its own link.
                // Changing one picker therefore restyles every bound field at once.
                Binding bdTailleTexte = new Binding("FontSize");
                bdTailleTexte.Source = TailleTexte;
                bdTailleTexte.Path = new PropertyPath("Value");




                // One case per field kind. An unknown value adds nothing, but the panel still gets
                // the margin and placement below.
                switch (_contextMenuItem)
                {
                    case "MenuItemTexte":
                        {
                            // Text field: a right-aligned label, 200 wide, next to an empty
                            // TextBox sized by UpDownTexteTaille and limited by
                            // UpDownTexteLongueur.
                            st = new TextBlock();
                            zt = new TextBox();

                            st.Text = TextBoxTexteNom.Text;
                            zt.Width = UpDownTexteTaille.Value;
                            zt.MaxLength = UpDownTexteLongueur.Value;
                            // The mandatory flag is kept on the label's Tag as a bool?. The list,
                            // option and checkbox fields instead store an object with Obligatoire,
                            // Taille and Liste, as chargerLesControles does.
                            st.Tag = ObligatoireCheckBox.IsChecked;
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;
                            // The label is always 200 wide, so the pair passes 400 only when the
                            // input is wider than 200. A 250-wide box gives 450 and takes the full
                            // row; a 150-wide box gives 350 and shares the row.
                            if ((zt.Width + 200) > 400)
                            {
                                reductionTaille = true;
                            }
                            stackPanel.Children.Add(st);
                            // With stars enabled, a mandatory field gets a red bold * label
                            // between its name and its input. Otherwise the name gets 10 units of
                            // padding on each side instead.
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            // Only the label follows the shared style here; the text field's
                            // TextBox keeps its default look.
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            // The input is added last, so the order stays label, optional star,
                            // input.
                            stackPanel.Children.Add(zt);

                            break;
                        }
                    case "MenuItemNumerique":
                        {
                            st = new TextBlock();
                            zt = new TextBox();

                            st.Text = TextBoxNumeriqueNom.Text;
                            // The numeric preview shows the sample text "123" centred in the box;
                            // width and maximum length come from the numeric editor.
                            zt.Text = "123";
                            zt.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                            zt.Width = UpDownNumeriqueTaille.Value;
                            zt.MaxLength = UpDownNumeriqueLongueur.Value;
                            zt.TextWrapping = TextWrapping.Wrap;
                            st.Tag = ObligatoireCheckBox.IsChecked;
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;

                            // The same 400 threshold as the text field: an input wider than 200
                            // sends the field to a full row.
                            if ((zt.Width + 200) > 400)
                            {
                                reductionTaille = true;
                            }

                            stackPanel.Children.Add(st);
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);
                            // TextBlock's Foreground, FontFamily and FontSize are the same
                            // dependency properties as Control's, so these bindings apply to a
                            // TextBox, ComboBox, DatePicker, RadioButton or CheckBox just as they
                            // do to a TextBlock.
                            zt.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            zt.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            zt.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(zt);
                            break;
                        }
                    case "MenuItemZoneTexte":
                        {
                            st = new TextBlock();
                            zt = new TextBox();

                            st.Text = TextBoxZoneTexteNom.Text;
                            // Multi-line area: width, height and maximum length each come from
                            // their own spinner, and wrapping keeps the text inside the set width.
                            zt.Width = UpDownZoneTexteLargeur.Value;
                            zt.Height = UpDownZoneTexteHauteur.Value;
                            zt.MaxLength = UpDownZoneTexteLongueur.Value;
                            zt.TextWrapping = TextWrapping.Wrap;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Tag = ObligatoireCheckBox.IsChecked;
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;

                            // Only the width counts for the full-row test; a tall but narrow area
                            // still shares a row.
                            if ((zt.Width + 200) > 400)
                            {
                                reductionTaille = true;
                            }
                            stackPanel.Children.Add(st);
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(zt);
                            break;
                        }
                    case "MenuItemEmail":
                        {
                            st = new TextBlock();
                            zt = new TextBox();

                            st.Text = TextBoxEmailNom.Text;
                            // The email preview shows a sample address centred in the box; only
                            // its width comes from the editor.
                            zt.Text = "email@example.com";
                            zt.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                            zt.Width = UpDownEmailTaille.Value;
                            zt.MaxLength = 254; // Standard Longueur email
                            zt.TextWrapping = TextWrapping.Wrap;
                            st.Tag = ObligatoireCheckBox.IsChecked;
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;

                            if ((zt.Width + 200) > 400)
                            {
                                reductionTaille = true;
                            }

                            stackPanel.Children.Add(st);
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);
                            zt.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            zt.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            zt.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);
                            stackPanel.Children.Add(zt);
                            break;
                        }
                    case "MenuItemTelephone":
                        {
                            st = new TextBlock();
                            zt = new TextBox();

                            st.Text = TextBoxTelephoneNom.Text;
                            // The phone field takes its width from the editor and has a fixed
                            // limit of 20 characters. As in the text field, only the label is
                            // bound to the shared style.
                            zt.Width = UpDownTelephoneTaille.Value;
                            zt.MaxLength = 20;
                            zt.TextWrapping = TextWrapping.Wrap;
                            st.Tag = ObligatoireCheckBox.IsChecked;
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;

                            if ((zt.Width + 200) > 400)
                            {
                                reductionTaille = true;
                            }

                            stackPanel.Children.Add(st);
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(zt);
                            break;
                        }
                    case "MenuItemCarte":
                        {
                            // The card block edits controls that already exist on the page (the
                            // card border and its parts) instead of creating new ones.
                            TextBlockCarteMentionsLegales.Text = TextBoxCarteMentionsLegales.Text;

                            // Rebuilt from empty, so the list holds only the payment methods
                            // checked in this validation.
                            _listCheckBox.Clear();

                            foreach (CheckBox cb1 in grdMoyensPaiement.Children.OfType<CheckBox>())
                            {
                                // Each payment checkbox's Tag must be a numeric string naming its
                                // radio button: Tag "2" shows or hides RadioButtonCarte2 in
                                // spBoutonsCartes. A Tag that is not a string or not a number, or
                                // a name with no match, throws and ends in the catch.
                                int i = int.Parse((string)cb1.Tag);
                                if (cb1.IsChecked == true)
                                {
                                    ((RadioButton)spBoutonsCartes.FindName($"RadioButtonCarte{i}")).Visibility = Visibility.Visible;
                                    // Checked methods are kept in the order grdMoyensPaiement
                                    // lists its checkboxes.
                                    _listCheckBox.Add(cb1);
                                }
                                else
                                {
                                    ((RadioButton)spBoutonsCartes.FindName($"RadioButtonCarte{i}")).Visibility = Visibility.Hidden;
                                }
                            }
                            TextBlockCarteBouton.Text = TextBoxCarteBouton.Text;
                            // The card's mandatory flag is kept as a bool? on the pay-button text
                            // block's Tag.
                            TextBlockCarteBouton.Tag = ObligatoireCheckBox.IsChecked;
                            // The price line is hidden first and shown again only when the trimmed
                            // price text is non-empty, so a price made only of spaces stays
                            // hidden.
                            TextBlockCartePrix.Visibility = Visibility.Hidden;
                            if (TextBoxCartePrix.Text.Trim().Length > 0)
                            {
                                TextBlockCartePrix.Text = TextBoxCartePrix.Text;
                                TextBlockCartePrix.Visibility = Visibility.Visible;
                            }

                            // Ici on affecte ce qui est dans la mention légale au TextBlock de la carte

                            string chaine = TextBlockCarteMentionsLegales.Text;

                                // The legal text is set from the raw mentions text before the four
                                // ChercheExpression calls, each given a placeholder token and the
                                // value kept for it.
                                TextBlockBorderCreditCardMentions.Text = chaine;
                                // Here the values come from the page's text blocks, which hold the
                                // last validated company, privacy label, terms label and website.
                                // They do not come from the popup's text boxes.
                                ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{company}", TextBlocSociete.Text);
                                ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{privacy policy}", TextBlocConfidentialiteLabel.Text);
                                ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{terms of service}", TextBlocConditionsLabel.Text);
                                ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{website}", TextBlocSiteWeb.Text);

                            // On affecte pour le label du bouton PAYER le nom de la carte voulu

                            LabelPayer.Content = TextBoxCarteBouton.Text;

                            // The card border starts as a child of formulaire. On creation it is
                            // removed there before being added to the panel, because a WPF element
                            // can have only one parent. In modify mode it is already inside the
                            // panel and stays there.
                            if (borderCreditCard.Parent == formulaire && !_modifier)
                            {
                                // On retire le border du formulaire puis on le met dans le stackpanel

                                formulaire.Children.Remove(borderCreditCard);
                                stackPanel.Children.Add(borderCreditCard);
                                // The names spCreditCard, spBouton and spTitre mark the panels of
                                // the card, the button and the title.
                                stackPanel.Name = "spCreditCard";
                                borderCreditCard.Visibility = Visibility.Visible;
                            }
                            break;
                        }
                    case "MenuItemNombre":
                        {
                            // Number field: label, optional star, a numeric spinner, then a unit
                            // text.
                            st = new TextBlock();
                            st.Text = TextBoxNombreNom.Text;
                            st.Tag = ObligatoireCheckBox.IsChecked;
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;

                            // The unit always has fixed side padding and follows the spinner, so
                            // the order is label, star, spinner, unit.
                            TextBlock unite = new TextBlock();
                            unite.Text = TextBoxNombreUnite.Text;
                            unite.Padding = new Thickness(10, 0, 10, 0);
                            unite.VerticalAlignment = VerticalAlignment.Center;

                            // The spinner's range comes from the editor's minimum and maximum, and
                            // it starts at the minimum: minimum 1 and maximum 10 show 1. Its size
                            // is fixed at 110 by 20, so a number field never triggers the full-row
                            // layout.
                            nud = new ControlNumericUpDown();
                            nud.Max = UpDownNombreMaximum.Value;
                            nud.Min = UpDownNombreMinimum.Value;
                            nud.Value = UpDownNombreMinimum.Value;
                            nud.Height = 20;
                            nud.Width = 110;

                            stackPanel.Children.Add(st);
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);
                            unite.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            unite.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            unite.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(nud);
                            stackPanel.Children.Add(unite);
                            break;
                        }
                    case "MenuItemDate":
                        {
                            st = new TextBlock();
                            dp = new DatePicker();
                            st.Text = TextBoxDateNom.Text;
                            st.Tag = ObligatoireCheckBox.IsChecked;
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;

                            // The date preview shows today's date in long format, with weeks
                            // starting on Monday.
                            dp.SelectedDate = DateTime.Now;
                            dp.SelectedDateFormat = DatePickerFormat.Long;
                            dp.FirstDayOfWeek = DayOfWeek.Monday;

                            stackPanel.Children.Add(st);
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);
                            dp.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            dp.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            dp.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(dp);
                            break;
                        }
                    case "MenuItemListe":
                        {
                            st = new TextBlock();
                            cbx = new ComboBox();
                            st.Text = TextBoxListeNom.Text;
                            // A width of 0 leaves the ComboBox Width at its WPF default, NaN. NaN
                            // + 200 > 400 is never true, so an auto-sized list always shares a
                            // row, while a width of 300 gives 500 and takes the full row.
                            if (UpDownListeTaille.Value > 0)
                            {
                                cbx.Width = UpDownListeTaille.Value;
                            }
                            // List fields keep the mandatory flag, the width and the raw list text
                            // on the label's Tag, so all three can be read back from the panel.
                            st.Tag = new { Obligatoire = ObligatoireCheckBox.IsChecked == true, Taille = UpDownListeTaille.Value, Liste = TextBoxListe.Text };
                            st.TextAlignment = TextAlignment.Right;
                            st.TextWrapping = TextWrapping.Wrap;
                            st.Width = 200;
                            st.VerticalAlignment = VerticalAlignment.Center;

                            if ((cbx.Width + 200) > 400)
                            {
                                reductionTaille = true;
                            }

                            cbx.Items.Clear();
                            // Only the first entry goes into the preview, and it is selected.
                            // Splitting on Environment.NewLine's characters cuts at each '\r' and
                            // each '\n', yet index 0 is still the first line: "Rouge\r\nVert"
                            // shows Rouge. An empty list text gives one empty item.
                            string chaine = TextBoxListe.Text.Trim().Split(Environment.NewLine.ToCharArray())[0];
                            cbx.Items.Add(chaine);
                            cbx.SelectedValue = chaine;
                            cbx.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;

                            stackPanel.Children.Add(st);
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    stackPanel.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                                else
                                {
                                    st.Padding = new Thickness(10, 0, 10, 0);
                                }
                            }
                            else
                            {
                                st.Padding = new Thickness(10, 0, 10, 0);
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);
                            cbx.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            cbx.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            cbx.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(cbx);
                            break;
                        }
                    case "MenuItemOption":
                        {
                            // added to a grouped radio button wrappanel and back to a stackpanel
                            st = new TextBlock();
                            // Option field: a heading row (label and optional star) above one
                            // radio button per non-empty line of the option text.
                            st.Text = TextBoxOptionNom.Text;
                            st.Tag = new { Obligatoire = ObligatoireCheckBox.IsChecked == true, Taille = UpDownOptionTaille.Value, Liste = TextBoxOption.Text };
                            st.TextAlignment = TextAlignment.Left;
                            st.TextWrapping = TextWrapping.WrapWithOverflow;
                            st.VerticalAlignment = VerticalAlignment.Center;
                            WrapPanel wp1 = new WrapPanel();
                            wp1.Orientation = Orientation.Horizontal;
                            // The heading row is 200 wide by default and takes the editor width
                            // when positive. Here the width alone is compared with 400, so 450
                            // takes the full row while 300 shares one.
                            wp1.Width = 200;
                            if (UpDownOptionTaille.Value > 0)
                            {
                                wp1.Width = UpDownOptionTaille.Value;
                            }
                            if ((wp1.Width) > 400)
                            {
                                reductionTaille = true;
                            }

                            wp1.Children.Add(st);

                            // Unlike the single-input fields, no padding is added to the label
                            // when there is no star.
                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    wp1.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                            }

                            // The outer vertical panel stacks the heading row above the choices.
                            wp = new WrapPanel();
                            wp.Orientation = Orientation.Vertical;

                            wp.Children.Add(wp1);

                            // Options come one per line. Splitting on '\r' and '\n' leaves empty
                            // strings between them, which the length test below skips:
                            // "Oui\r\nNon" splits into Oui, an empty string and Non, and yields
                            // two buttons.
                            options = TextBoxOption.Text.Trim().Split(Environment.NewLine.ToCharArray());

                            // RadioButtons that share a GroupName uncheck one another across the
                            // whole window. Each option field therefore gets a name built from a
                            // new Guid, so two fields never share a group.
                            string nomGroupe = "Groupe" + Guid.NewGuid().ToString("N");

                            for (int i = 0; i < options.Length; i++)
                            {
                                // Lines of only spaces give no button, and each option's text is
                                // trimmed before it is shown.
                                if (options[i].Trim().Length > 0)
                                {
                                    // Apply binding to the textblock   
                                    RadioButton rb = new RadioButton { Style = this.Resources["radioButtonOnOff"] as Style, Content = options[i].Trim(), GroupName = nomGroupe };
                                    rb.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                                    rb.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                                    rb.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                                    wp.Children.Add(rb);
                                }
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(wp);
                            break;
                        }
                    case "MenuItemCocher":
                        {
                            st = new TextBlock();
                            st.Text = TextBoxCocherNom.Text;
                            // Checkbox group: same layout and Tag contents as the option field,
                            // but with independent CheckBoxes, so no group name is needed and
                            // several can be ticked.
                            st.Tag = new { Obligatoire = ObligatoireCheckBox.IsChecked == true, Taille = UpDownCocherTaille.Value, Liste = TextBoxCocher.Text };
                            st.TextAlignment = TextAlignment.Left;
                            st.TextWrapping = TextWrapping.WrapWithOverflow;
                            st.VerticalAlignment = VerticalAlignment.Center;
                            WrapPanel wp1 = new WrapPanel();
                            wp1.Orientation = Orientation.Horizontal;
                            wp1.Width = 200;
                            if (UpDownCocherTaille.Value > 0)
                            {
                                wp1.Width = UpDownCocherTaille.Value;
                            }
                            if ((wp1.Width) > 400)
                            {
                                reductionTaille = true;
                            }
                            wp1.Children.Add(st);

                            if (_afficherEtoile)
                            {
                                if (ObligatoireCheckBox.IsChecked == true)
                                {
                                    wp1.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                                }
                            }

                            wp = new WrapPanel();
                            wp.Orientation = Orientation.Vertical;
                            wp.Children.Add(wp1);
                            // Same line splitting as the options: the empty pieces left by the
                            // two-character newline are dropped below.
                            options = TextBoxCocher.Text.Trim().Split(Environment.NewLine.ToCharArray());

                            for (int i = 0; i < options.Length; i++)
                            {
                                if (options[i].Trim().Length > 0)
                                {
                                    CheckBox cbi = new CheckBox
                                    {
                                        Style = this.Resources["checkboxOnOff"] as Style,
                                        Content = options[i].Trim()
                                    };
                                    cbi.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                                    cbi.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                                    cbi.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                                    wp.Children.Add(cbi);
                                }
                            }
                            st.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            st.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            st.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(wp);
                            break;
                        }
                    case "MenuItemBouton":
                        {
                            // Added to StackPanel

                            Label label = new Label();
                            // Button block: a flat button whose content is a bold label with the
                            // editor's text. The width is applied only when positive; the height
                            // always is.
                            label.HorizontalAlignment = HorizontalAlignment.Center;
                            label.FontWeight = FontWeights.Bold;
                            label.Foreground = Brushes.DarkTurquoise;
                            label.Style = this.Resources["Style2"] as Style;
                            label.Content = this.TextBoutonBoxNom.Text;

                            bt = new Button();
                            bt.HorizontalAlignment = HorizontalAlignment.Center;
                            bt.VerticalAlignment = VerticalAlignment.Top;
                            bt.Content = label;

                            if (UpDownBoutonLargeur.Value > 0)
                            {
                                bt.Width = UpDownBoutonLargeur.Value;
                            }

                            bt.Height = UpDownBoutonHauteur.Value;
                            bt.Padding = new Thickness(10, 0, 10, 0);
                            bt.Style = this.Resources["FlatButtonStyle"] as Style;
                            // The built-in pay button is hidden once a custom button is added, and
                            // the button always takes a full row.
                            boutonPayer.Visibility = Visibility.Hidden;
                            reductionTaille = true;

                            stackPanel.Children.Add(bt);
                            stackPanel.Name = "spBouton";
                            break;
                        }

                    case "MenuItemTitre":
                        {
                            // Added to StackPanel
                            t = new TextBlock();
                            // Title: bold, centred text wrapped within UpDownTitreTaille's width.
                            // The placement step puts it on row 0 across both columns.
                            t.Text = TextBoxTitre.Text;
                            t.FontWeight = FontWeights.Bold;
                            t.FontSize = 24;
                            t.TextAlignment = TextAlignment.Center;
                            t.Width = UpDownTitreTaille.Value;
                            t.TextWrapping = TextWrapping.Wrap;
                            t.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            t.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            t.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(t);
                            stackPanel.Name = "spTitre";
                            break;
                        }
                    case "MenuItemPresentation":
                        {
                            // Added to stackpanel 
                            t = new TextBlock();
                            // Presentation text is centred, wrapped to the editor width, and
                            // always takes a full row.
                            t.Text = TextBoxPresentation.Text;
                            t.TextAlignment = TextAlignment.Center;
                            t.Width = UpDownPresentationTaille.Value;
                            t.TextWrapping = TextWrapping.Wrap;
                            reductionTaille = true;
                            t.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            t.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            t.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(t);

                            break;
                        }
                    case "MenuItemConsentement":
                        {
                            // Added to stackpanel 
                            TextBlocConsentement.Text = TextBoxConsentement.Text;
                            t = new TextBlock();
                            t.Text = TextBoxConsentement.Text;
                            // The page's consent block and the preview's Tag both keep the raw
                            // editor text. The Tag is a separate string, so it is not touched by
                            // the placeholder calls on the preview's content.
                            t.Tag = TextBoxConsentement.Text;
                            t.TextWrapping = TextWrapping.Wrap;
                            t.Width = UpDownConsentementTaille.Value;

                            // Unlike the card, these calls take the popup's text boxes, so they
                            // use the company, privacy, terms and website texts currently typed
                            // there.
                            ChercheExpression(t.ContentStart, "{company}", TextBoxSociete.Text);
                            ChercheExpression(t.ContentStart, "{privacy policy}", TextBoxConfidentialiteLabel.Text);
                            ChercheExpression(t.ContentStart, "{terms of service}", TextBoxConditionsLabel.Text);
                            ChercheExpression(t.ContentStart, "{website}", TextBoxSiteWeb.Text);

                            // With the consent option ticked, the text becomes the content of a
                            // CheckBox and shows with a tick box; otherwise it is added as plain
                            // text.
                            if (CheckBoxConsentement.IsChecked == true)
                            {
                                cb = new CheckBox();
                                cb.Content = t;
                                stackPanel.Children.Add(cb);
                            }
                            else
                            {
                                stackPanel.Children.Add(t);
                            }
                            t.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            t.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            t.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);
                            reductionTaille = true;
                            break;
                        }
                    case "MenuItemInformations":
                        {
                            // Added to StackPanel

                            TextBlocInformations.Text = TextBoxInformations.Text;
                            // Information block: handled like consent without the checkbox. Page
                            // text, Tag and preview all start from the editor text, and it always
                            // takes a full row.
                            t = new TextBlock();
                            t.Text = TextBoxInformations.Text;
                            t.Tag = TextBoxInformations.Text;
                            t.Width = UpDownInformationsTaille.Value;
                            t.TextWrapping = TextWrapping.Wrap;

                            ChercheExpression(t.ContentStart, "{company}", TextBoxSociete.Text);
                            ChercheExpression(t.ContentStart, "{privacy policy}", TextBoxConfidentialiteLabel.Text);
                            ChercheExpression(t.ContentStart, "{terms of service}", TextBoxConditionsLabel.Text);
                            ChercheExpression(t.ContentStart, "{website}", TextBoxSiteWeb.Text);
                            reductionTaille = true;
                            t.SetBinding(TextBlock.ForegroundProperty, bdCouleurTexte);
                            t.SetBinding(TextBlock.FontFamilyProperty, bdFamilleTexte);
                            t.SetBinding(TextBlock.FontSizeProperty, bdTailleTexte);

                            stackPanel.Children.Add(t);
                            break;
                        }
                }
                // Common finish for every kind. IsHitTestVisible false keeps the preview controls
                // from taking mouse input, so clicks reach the list item and select it.
                stackPanel.Margin = new Thickness(20, 10, 20, 10);
                stackPanel.Orientation = Orientation.Horizontal;
                stackPanel.IsHitTestVisible = false;
                // For a modified item this assigns the same panel again.
                listBoxItem.Content = stackPanel;

                // Placement runs only for new items; a modified item keeps its cell, and the
                // shared _col and _row counters do not move.
                if (!_modifier)
                {
                    // The item first goes to the current cell. The rules below may move it, then
                    // advance the counters for the next field.
                    Grid.SetColumn(listBoxItem, _col);
                    Grid.SetRow(listBoxItem, _row);

                    // Menu entries are disabled by index, so 0, 8 and 18 must match the order of
                    // entries in the champsFormulaire resource. Title, card and button each turn
                    // off their entry once added.
                    ContextMenu contextMenu = this.FindResource("champsFormulaire") as ContextMenu;
                    if (_contextMenuItem == "MenuItemTitre")
                    {
                        // The title always sits on row 0, whatever _row holds.
                        Grid.SetRow(listBoxItem, 0);
                        (contextMenu.Items[0] as MenuItem).IsEnabled = false;
                    }
                    else if (_contextMenuItem == "MenuItemCarte")
                    {
                        (contextMenu.Items[8] as MenuItem).IsEnabled = false;
                    }
                    else if (_contextMenuItem == "MenuItemBouton")
                    {
                        (contextMenu.Items[18] as MenuItem).IsEnabled = false;
                    }
                    //Peut--on continuer sur la meme grille.
                    if (reductionTaille || _contextMenuItem == "MenuItemPresentation" || _contextMenuItem == "MenuItemCarte")
                    {
                        // Wide kinds restart at column 0, so a row that holds only a left item
                        // keeps its right cell empty.
                        _col = 0;
                    }

                    // Element sur toute la largeur, retour à la colonne 0
                    if ((_contextMenuItem == "MenuItemTitre" || _contextMenuItem == "MenuItemPresentation" || _contextMenuItem == "MenuItemCarte") | reductionTaille)
                    {
                        // Full-width kinds span both columns from column 0 and are centred. On
                        // bools, | gives the same result as || here; it only evaluates both sides.
                        _col = 0;
                        Grid.SetColumnSpan(listBoxItem, 2);
                        Grid.SetColumn(listBoxItem, 0);
                        listBoxItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

                        if (_contextMenuItem == "MenuItemCarte" | reductionTaille)
                        {
                            // Card and wide fields move down a row and then bump _row again, so
                            // the next field starts below them. With _row 3 and _col 1, a 250-wide
                            // text field lands on row 4 and the next field starts at row 5, column
                            // 0. A title without the wide flag leaves _row as it is.
                            _row++;
                            Grid.SetRow(listBoxItem, _row);
                            _row++;
                        }
                    }

                    // Les elements vont se router sur la droite sur 2 colonnes Gauche/Droite
                    else if (_col == 0)
                    {
                        // Half-width fields: the left item aligns right and the right item aligns
                        // left, so both sit against the middle line. After a left item _col
                        // becomes 1; after a right one it returns to 0 and _row moves on. Two text
                        // fields starting at row 2 fill (2,0) and (2,1), and the next one starts
                        // at row 3.
                        listBoxItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        _col = 1;
                    }

                    // Les elements vont se router sur la gauche à la nouvelle ligne suivante
                    else
                    {
                        listBoxItem.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        _col = 0;
                        _row++;
                    }

                    // Selecting the new item makes it the one a later modify pass reads from
                    // listBoxChamps.SelectedItem.
                    listBoxChamps.Items.Add(listBoxItem);
                    listBoxItem.IsSelected = true;

                }

                if (!_modifier)
                {
                    // New fields scroll the designer to the end of its content, where they were
                    // added. Every pass then centres the view horizontally at half the scrollable
                    // width.
                    scrollViewerFormulaire.ScrollToEnd();
                }
                scrollViewerFormulaire.ScrollToHorizontalOffset(scrollViewerFormulaire.ScrollableWidth / 2);

            }
            catch (Exception ex)
            {
                // Errors are reported with the exception's message and a fixed caption, and
                // anything built before the failure stays on the page.
                MessageBox.Show(ex.Message, "PageAjouterFormulaire : 08", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
