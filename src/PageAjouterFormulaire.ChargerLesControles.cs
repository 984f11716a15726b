/*
 * Builds the designer's preview of one configured form inside listBoxChamps, with one ListBoxItem
 * per configured control. The form's configuration is looked up, the list is cleared, and each
 * Config.Controle is turned by a switch on its type into a horizontal StackPanel of sample WPF
 * controls. That panel's Tag names the field kind, and the code after the switch reads the Tag to
 * place the item. Colour, font family and font size of most sample controls are bound to three
 * page controls, so restyling the page restyles the preview. Placement relies on the page fields
 * _row and _col, which this method advances but never resets. The shared borderCreditCard element
 * moves between the form container and a field panel, so it is first returned to the form before
 * any control is built.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
namespace JaltaVan
{
    /// <summary>
    /// Interaction logic for PageAjouterFormulaire.xaml
    /// </summary>
    public partial class PageAjouterFormulaire : Page
    {
        /// <summary>
        /// Chargement des controles du formulaire à partir de la configuration
        /// </summary>
        /// <param name="id_formulaire">identifiant du formulaire</param>
        private void chargerLesControles(int id_formulaire)
        {
            // The identifier is treated as one-based: id 1 reads element 0 of Formulaires, so an
            // id of 0 or one past the count throws before any preview control is touched.
            Config.Formulaire formulaire = config.Configuration.Formulaires[id_formulaire - 1];
            // A previous load may have left the shared credit-card border inside a field's
            // StackPanel. It is detached from that panel and put back, hidden, into the form
            // container, so the Carte case below finds it there and can claim it. The cast assumes
            // the border's current parent is a StackPanel.
            if(borderCreditCard.Parent != this.formulaire)
            {
                ((StackPanel)borderCreditCard.Parent).Children.Remove(borderCreditCard);
                this.formulaire.Children.Add(borderCreditCard);
                borderCreditCard.Visibility = Visibility.Collapsed;
            }
            
            // Every call rebuilds the preview from scratch, so items from the previously loaded
            // form are dropped before the loop adds the new ones.
            listBoxChamps.Items.Clear();
            // These locals are shared by the switch cases. Each case assigns fresh instances
            // before using them, so no control built for one field is reused for the next.
            TextBlock label;
            TextBox textBox;
            TextBlock textBlock;
            CheckBox checkBox;
            Button button;
            ControlNumericUpDown numericUpDown;
            DatePicker datePicker;
            ComboBox comboBox;
            Rectangle rectangle;

            // Binder la couleur du controle sur la zone avec la couleur de la zone
            Binding foreground = new Binding("Foreground");
            foreground.Source = CouleurTexte;
            foreground.Path = new PropertyPath("Background");
            // Binder la fonte du controle sur le controle de la liste
            Binding fontFamily = new Binding("FontFamily");
            fontFamily.Source = this.ListeFontes;
            fontFamily.Path = new PropertyPath("FontFamily");
            // binder la taille de fonte du controle sur le control de taille de fonte
            Binding taille = new Binding("FontSize");
            taille.Source = TailleTexte;
            taille.Path = new PropertyPath("Value");
            foreach (Config.Controle c in formulaire.Controles)
            {
                // Marks a field that must take both grid columns. Cases set it, and only the
                // layout code after the switch reads it.
                bool fullWidth = false;
                ListBoxItem lbi = new ListBoxItem();
                StackPanel sp = new StackPanel();
                // The Tag starts as an empty string so that sp.Tag.ToString() after the switch
                // works even for a control type no case handles. Such a field keeps an empty panel
                // and is laid out as a half-width field.
                sp.Tag = "";
                switch (c.TypeControle)
                {
                    case Type_Controle.Titre:
                        textBlock = new TextBlock();
                        textBlock.Text = c.Texte;
                        textBlock.FontWeight = FontWeights.Bold;
                        // The fixed size of 24 is only a local value. The FontSize binding set a
                        // few lines below replaces it, so the title takes the shared size while
                        // keeping its bold weight.
                        textBlock.FontSize = 24;
                        textBlock.TextAlignment = TextAlignment.Center;
                        textBlock.Width = c.Taille;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.SetBinding(TextBlock.ForegroundProperty, foreground);
                        textBlock.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        textBlock.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBlock);
                        // The title panel is named spTitre, and the layout code below forces title
                        // items into row 0.
                        sp.Name = "spTitre";
                        sp.Tag = "MenuItemTitre";
                        break;
                    case Type_Controle.Presentation:
                        textBlock = new TextBlock();
                        textBlock.Text = c.Texte;
                        textBlock.TextAlignment = TextAlignment.Center;
                        textBlock.Width = c.Taille;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.SetBinding(TextBlock.ForegroundProperty, foreground);
                        textBlock.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        textBlock.SetBinding(TextBlock.FontSizeProperty, taille);
                        // Presentation text always spans both columns, whatever its configured
                        // width.
                        fullWidth = true;
                        sp.Children.Add(textBlock);
                        sp.Tag = "MenuItemPresentation";
                        break;
                    case Type_Controle.Texte:
                        label = new TextBlock();
                        textBox = new TextBox();
                        label.Text = c.Nom;
                        textBox.Width = c.Taille;
                        textBox.MaxLength = c.Longueur;
                        // The required flag is stored on the label's Tag so it can be read back
                        // from the preview later.
                        label.Tag = c.Obligatoire;
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        // Labels take a fixed 200-pixel column, and the full-width test below adds
                        // that 200 to the input width.
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;

                        // Worked example: with Taille 150 the row needs 150 + 200 = 350, which is
                        // not over 400, so the field stays half width. With Taille 250 the total
                        // is 450 and the field spans both columns.
                        if (textBox.Width + 200 > 400) fullWidth = true;
                        sp.Children.Add(label);
                        // When _afficherEtoile is on, a required field gets a red bold asterisk
                        // between its label and its input. Otherwise the label receives 10-pixel
                        // side padding in place of the asterisk.
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        // For a plain text field only the label follows the shared colour, font
                        // and size. The input box keeps its defaults, unlike the numeric, email
                        // and date fields.
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemTexte";
                        break;
                    case Type_Controle.Numerique:
                        label = new TextBlock();
                        textBox = new TextBox();
                        label.Text = c.Nom;
                        // Sample content "123", centred, so the preview shows what a numeric entry
                        // looks like.
                        textBox.Text = "123";
                        textBox.HorizontalContentAlignment = HorizontalAlignment.Center;
                        textBox.Width = c.Taille;
                        textBox.MaxLength = c.Longueur;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        label.Tag = c.Obligatoire;
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;
                        if (textBox.Width + 200 > 400) fullWidth = true;
                        sp.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        // TextBlock's and Control's Foreground, FontFamily and FontSize properties
                        // are the same dependency properties added from TextElement. These calls
                        // therefore bind the text box's own text styling.
                        textBox.SetBinding(TextBlock.ForegroundProperty, foreground);
                        textBox.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        textBox.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemNumerique";
                        break;
                    case Type_Controle.ZoneTexte:
                        label = new TextBlock();
                        textBox = new TextBox();
                        label.Text = c.Nom;
                        textBox.Width = c.Taille;
                        // Only the multi-line zone uses the configured height; it wraps its text
                        // inside that box.
                        textBox.Height = c.Hauteur;
                        textBox.MaxLength = c.Longueur;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Tag = c.Obligatoire;
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;
                        if (textBox.Width + 200 > 400) fullWidth = true;
                        sp.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemZoneTexte";
                        break;
                    case Type_Controle.Email:
                        label = new TextBlock();
                        textBox = new TextBox();
                        label.Text = c.Nom;
                        // Fixed sample address shown in the preview.
                        textBox.Text = "email@example.com";
                        textBox.HorizontalContentAlignment = HorizontalAlignment.Center;
                        textBox.Width = c.Taille;
                        // The configured length is ignored here and email input is capped at 254
                        // characters.
                        textBox.MaxLength = 254;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        label.Tag = c.Obligatoire;
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;
                        if (textBox.Width + 200 > 400) fullWidth = true;
                        sp.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        textBox.SetBinding(TextBlock.ForegroundProperty, foreground);
                        textBox.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        textBox.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemEmail";
                        break;
                    case Type_Controle.Telephone:
                        label = new TextBlock();
                        textBox = new TextBox();
                        label.Text = c.Nom;
                        textBox.Width = c.Taille;
                        // Phone input is capped at 20 characters, whatever Longueur says.
                        textBox.MaxLength = 20;
                        textBox.TextWrapping = TextWrapping.Wrap;
                        label.Tag = c.Obligatoire;
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;
                        if (textBox.Width + 200 > 400) fullWidth = true;
                        sp.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBox);
                        sp.Tag = "MenuItemTelephone";
                        break;
                    case Type_Controle.Carte:
                        // Only the first card control met while the border is still in the form
                        // container gets the real payment panel. A second card control in the same
                        // form finds the border already moved and ends up as an empty panel still
                        // tagged MenuItemCarte.
                        if (borderCreditCard.Parent == this.formulaire)
                        {
                            string mentionLegales;
                            if (c.CarteMoyensPaiement != null)
                            {
                                // The list is cleared only when payment methods are configured.
                                // Each id i shows RadioButtonCarte{i}, ticks CheckBoxCarte{i} and
                                // remembers that check box, so _listCheckBox ends up holding
                                // exactly this form's methods. With a null list the list and the
                                // buttons keep whatever state they had.
                                _listCheckBox.Clear();
                                foreach (int i in c.CarteMoyensPaiement)
                                {
                                    ((RadioButton)spBoutonsCartes.FindName("RadioButtonCarte" + i)).Visibility = Visibility.Visible;
                                    CheckBox cb = (CheckBox)spBoutonsCartes.FindName("CheckBoxCarte" + i);
                                    cb.IsChecked = true;
                                    _listCheckBox.Add(cb);
                                }
                            }

                            TextBlockCarteMentionsLegales.Text = c.CarteMentionsLegales;
                            TextBlockCarteBouton.Text = c.CarteBouton;
                            TextBlockCarteBouton.Tag = c.Obligatoire;
                            // The price is collapsed first so a price from a previously loaded
                            // form does not linger. It is shown again only when the configured
                            // text is not blank, and CartePrix must not be null for the Trim call.
                            TextBlockCartePrix.Visibility = Visibility.Collapsed;
                            if (c.CartePrix.Trim().Length > 0)
                            {
                                TextBlockCartePrix.Text = c.CartePrix;
                                TextBlockCartePrix.Visibility = Visibility.Visible;
                            }
                            mentionLegales = TextBlockCarteMentionsLegales.Text;
                            // The legal text is copied into the border's own mentions block before
                            // the placeholders are processed, so TextBlockCarteMentionsLegales
                            // keeps the raw configured text.
                            TextBlockBorderCreditCardMentions.Text = mentionLegales;

                            // ChercheExpression is called with each placeholder and the current
                            // text of the page's matching company, privacy, terms and website
                            // fields.
                            ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{company}", TextBlocSociete.Text);
                            ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{privacy policy}", TextBlocConfidentialiteLabel.Text);
                            ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{terms of service}", TextBlocConditionsLabel.Text);
                            ChercheExpression(TextBlockBorderCreditCardMentions.ContentStart, "{website}", TextBlocSiteWeb.Text);
                            // The pay label shows the same caption as the configured card button
                            // text.
                            LabelPayer.Content = TextBlockCarteBouton.Text;
                            // A WPF element can have only one logical parent, so the border must
                            // leave the form container before it can be added to this field's
                            // panel.
                            this.formulaire.Children.Remove(borderCreditCard);
                            sp.Children.Add(borderCreditCard);
                            sp.Name = "spCreditCard";
                            borderCreditCard.Visibility = Visibility.Visible;
                        }

                        // The Carte tag is set even when the border was not moved. This keeps the
                        // layout and the context-menu handling below treating the field as a card.
                        sp.Tag = "MenuItemCarte";

                        break;
                    case Type_Controle.Nombre:
                        label = new TextBlock();
                        label.Text = c.Nom;
                        label.Tag = c.Obligatoire;
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;

                        // The unit text goes after the spinner with 10-pixel side padding.
                        TextBlock unite = new TextBlock();
                        unite.Text = c.Unite;
                        unite.VerticalAlignment = VerticalAlignment.Center;
                        unite.Padding = new Thickness(10, 0, 10, 0);

                        numericUpDown = new ControlNumericUpDown();
                        // The spinner is limited to the configured range and starts at the
                        // minimum. For example, Minimum 1 and Maximum 10 show 1.
                        numericUpDown.Max = c.Maximum;
                        numericUpDown.Min = c.Minimum;
                        numericUpDown.Value = c.Minimum;
                        numericUpDown.Height = 20;
                        // The number field has a fixed 110 x 20 size and no width test, so it
                        // always takes a single column.
                        numericUpDown.Width = 110;
                        sp.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        unite.SetBinding(TextBlock.ForegroundProperty, foreground);
                        unite.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        unite.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(numericUpDown);
                        sp.Children.Add(unite);
                        sp.Tag = "MenuItemNombre";
                        break;
                    case Type_Controle.Date:
                        label = new TextBlock();
                        datePicker = new DatePicker();
                        label.Text = c.Nom;
                        label.Tag = c.Obligatoire;
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;
                        // The date preview starts on today, uses the long date format and shows
                        // Monday as the first day of the week.
                        datePicker.SelectedDate = DateTime.Now;
                        datePicker.SelectedDateFormat = DatePickerFormat.Long;
                        datePicker.FirstDayOfWeek = DayOfWeek.Monday;
                        sp.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        datePicker.SetBinding(TextBlock.ForegroundProperty, foreground);
                        datePicker.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        datePicker.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(datePicker);
                        sp.Tag = "MenuItemDate";
                        break;
                    case Type_Controle.Liste:
                        label = new TextBlock();
                        comboBox = new ComboBox();
                        label.Text = c.Nom;
                        // Without a positive Taille the combo box width stays NaN. NaN + 200 > 400
                        // is false, so such a list stays half width.
                        if(c.Taille > 0)
                        {
                            comboBox.Width = c.Taille;
                        }

                        // Splitting on the characters of NewLine breaks on each '\r' and each '\n'
                        // separately, which leaves empty entries between them. The loop drops
                        // those entries and rewrites c.Liste in the configuration object with one
                        // trimmed line per entry. Example: "  A\r\n\r\nB " becomes "A\r\nB\r\n"
                        // where NewLine is "\r\n".
                        string[] lignes = c.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        c.Liste = "";
                        for (int i = 0; i < lignes.Length; i++)
                        {
                            if (lignes[i].Trim().Length > 0)
                            {
                                c.Liste = c.Liste + lignes[i].Trim() + Environment.NewLine;
                            }
                        }
                        // The label's Tag bundles the required flag, width and normalised list
                        // text into one anonymous object.
                        label.Tag = new { c.Obligatoire, c.Taille, c.Liste };
                        label.TextAlignment = TextAlignment.Right;
                        label.TextWrapping = TextWrapping.Wrap;
                        label.Width = 200;
                        label.VerticalAlignment = VerticalAlignment.Center;
                        if (comboBox.Width + 200 > 400) fullWidth = true;
                        comboBox.Items.Clear();
                        // The preview shows only the first entry as the single item and selects
                        // it. If the list is empty after trimming, Split yields one empty string
                        // and that becomes the item.
                        string item = c.Liste.Trim().Split(Environment.NewLine.ToCharArray())[0];
                        comboBox.Items.Add(item);
                        comboBox.SelectedValue = item;
                        comboBox.HorizontalContentAlignment = HorizontalAlignment.Center;
                        sp.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            sp.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }
                        else
                        {
                            label.Padding = new Thickness(10, 0, 10, 0);
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        comboBox.SetBinding(TextBlock.ForegroundProperty, foreground);
                        comboBox.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        comboBox.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(comboBox);
                        sp.Tag = "MenuItemListe";
                        break;
                    // The option group places its label and asterisk in a horizontal wrap panel.
                    // That panel sits first in a vertical wrap panel that also receives one radio
                    // button per non-blank line. Unlike the single-input fields, a label without
                    // an asterisk gets no extra padding here.
                    case Type_Controle.Option:
                        label = new TextBlock();
                        label.Text = c.Nom;
                        // The same normalisation as the list field rewrites c.Liste before the
                        // label's Tag captures it.
                        lignes = c.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        c.Liste = "";
                        for (int i = 0; i < lignes.Length; i++)
                        {
                            if (lignes[i].Trim().Length > 0)
                            {
                                c.Liste = c.Liste + lignes[i].Trim() + Environment.NewLine;
                            }
                        }
                        label.Tag = new { c.Obligatoire, c.Taille, c.Liste };
                        label.TextAlignment = TextAlignment.Left;
                        label.TextWrapping = TextWrapping.WrapWithOverflow;
                        label.VerticalAlignment = VerticalAlignment.Center;

                        WrapPanel wrapPanel1 = new WrapPanel();
                        wrapPanel1.Orientation = Orientation.Horizontal;
                        // The header panel is 200 pixels wide unless a positive Taille replaces
                        // it. Taille 450, for example, passes the 400 test and makes the group
                        // full width.
                        wrapPanel1.Width = 200;
                        if(c.Taille > 0)
                        {
                            wrapPanel1.Width = c.Taille;
                        }
                        if (wrapPanel1.Width > 400) fullWidth = true;
                        wrapPanel1.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            wrapPanel1.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }

                        WrapPanel wrapPanel = new WrapPanel();
                        wrapPanel.Orientation = Orientation.Vertical;
                        wrapPanel.Children.Add(wrapPanel1);

                        lignes = c.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        // All radio buttons of this field share one group name, so selecting one
                        // clears the others. The name is built from the current millisecond, a
                        // value from 0 to 999.
                        string groupName = "Groupe" + DateTime.Now.Millisecond;
                        for (int i = 0; i < lignes.Length; i++)
                        {
                            if (lignes[i].Trim().Length > 0)
                            {
                                // The on/off look comes from the radioButtonOnOff style in the
                                // page's resources. The button's text is the trimmed option line.
                                RadioButton rb = new RadioButton() { Style = Resources["radioButtonOnOff"] as Style, Content = lignes[i].Trim(), GroupName = groupName };
                                rb.SetBinding(TextBlock.ForegroundProperty, foreground);
                                rb.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                                rb.SetBinding(TextBlock.FontSizeProperty, taille);
                                wrapPanel.Children.Add(rb);
                            }
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(wrapPanel);
                        sp.Tag = "MenuItemOption";
                        break;
                    // The checkbox group is built like the option group, but each line becomes an
                    // independent check box, so any number can be ticked.
                    case Type_Controle.Cocher:
                        label = new TextBlock();
                        label.Text = c.Nom;
                        lignes = c.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        c.Liste = "";
                        for (int i = 0; i < lignes.Length; i++)
                        {
                            if (lignes[i].Trim().Length > 0)
                            {
                                c.Liste = c.Liste + lignes[i].Trim() + Environment.NewLine;
                            }
                        }
                        // Again the normalised list is stored with the required flag and width on
                        // the label's Tag.
                        label.Tag = new { c.Obligatoire, c.Taille, c.Liste };
                        label.TextAlignment = TextAlignment.Left;
                        label.TextWrapping = TextWrapping.WrapWithOverflow;
                        label.VerticalAlignment = VerticalAlignment.Center;

                        WrapPanel wrapPanel2 = new WrapPanel();
                        wrapPanel2.Orientation = Orientation.Horizontal;
                        wrapPanel2.Width = 200;
                        if (c.Taille > 0)
                        {
                            wrapPanel2.Width = c.Taille;
                        }
                        // The same 400-pixel test applies: the header width, 200 by default,
                        // decides whether the group spans both columns.
                        if (wrapPanel2.Width > 400) fullWidth = true;
                        wrapPanel2.Children.Add(label);
                        if (_afficherEtoile && c.Obligatoire)
                        {
                            wrapPanel2.Children.Add(new Label() { Content = "*", Foreground = Brushes.Red, VerticalContentAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Bold });
                        }

                        WrapPanel wrapPanel3 = new WrapPanel();
                        wrapPanel3.Orientation = Orientation.Vertical;
                        wrapPanel3.Children.Add(wrapPanel2);

                        lignes = c.Liste.Trim().Split(Environment.NewLine.ToCharArray());
                        for (int i = 0; i < lignes.Length; i++)
                        {
                            if (lignes[i].Trim().Length > 0)
                            {
                                CheckBox cb = new CheckBox() { Style = Resources["checkboxOnOff"] as Style, Content = lignes[i].Trim() };
                                cb.SetBinding(TextBlock.ForegroundProperty, foreground);
                                cb.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                                cb.SetBinding(TextBlock.FontSizeProperty, taille);
                                wrapPanel3.Children.Add(cb);
                            }
                        }
                        label.SetBinding(TextBlock.ForegroundProperty, foreground);
                        label.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        label.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(wrapPanel3);
                        sp.Tag = "MenuItemCocher";
                        break;
                    case Type_Controle.Blanc:
                        textBlock = new TextBlock();
                        // A bold "¤" is the visible marker of an empty spacer field. As with the
                        // title, the bound font size replaces the local value of 24.
                        textBlock.Text = "¤";
                        textBlock.FontWeight = FontWeights.Bold;
                        textBlock.FontSize = 24;
                        textBlock.TextAlignment = TextAlignment.Center;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.SetBinding(TextBlock.ForegroundProperty, foreground);
                        textBlock.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        textBlock.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBlock);
                        sp.Name = "spBlanc";
                        sp.Tag = "MenuItemBlanc";
                        break;
                    case Type_Controle.Separateur:
                        rectangle = new Rectangle();
                        rectangle.HorizontalAlignment = HorizontalAlignment.Stretch;
                        rectangle.Height = 1;
                        rectangle.Width = 303;
                        rectangle.Margin = new Thickness(3);
                        rectangle.Stroke = Brushes.Black;
                        sp.Children.Add(rectangle);
                        sp.Name = "spSeparateur";
                        sp.Tag = "MenuItemSeparateur";
                        fullWidth = true;
                        break;
                    case Type_Controle.Bouton:
                        Label labelBouton = new Label();
                        labelBouton.HorizontalAlignment = HorizontalAlignment.Center;
                        labelBouton.FontWeight = FontWeights.Bold;
                        labelBouton.Foreground = Brushes.DarkTurquoise;
                        // The caption is a bold label styled by the Style5 resource and placed
                        // inside a button styled by FlatButtonStyle.
                        labelBouton.Style = Resources["Style5"] as Style;
                        labelBouton.Content = c.Nom;
                        button = new Button();
                        button.HorizontalAlignment = HorizontalAlignment.Center;
                        button.VerticalAlignment = VerticalAlignment.Top;
                        button.Content = labelBouton;
                        if(c.Taille > 0)
                        {
                            // Width is set only for a positive Taille; the height always comes
                            // from Hauteur.
                            button.Width = c.Taille;
                        }
                        button.Height = c.Hauteur;
                        button.Padding = new Thickness(10, 0, 10, 0);
                        button.Style = Resources["FlatButtonStyle"] as Style;
                        // A form with its own button hides the page's payment button boutonPayer.
                        this.boutonPayer.Visibility = Visibility.Collapsed;
                        fullWidth = true;
                        sp.Children.Add(button);
                        sp.Name = "spBouton";
                        sp.Tag = "MenuItemBouton";
                        break;
                    case Type_Controle.Consentement:
                        textBlock = new TextBlock();
                        // The Tag keeps the trimmed text as configured, with its placeholders,
                        // before ChercheExpression runs on the displayed copy.
                        textBlock.Text = c.Texte.Trim();
                        textBlock.Tag = c.Texte.Trim();
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        textBlock.Width = c.Taille;

                        // Consent text uses the TextBox fields of the page for the replacement
                        // values, while the card mentions above use the TextBloc fields.
                        ChercheExpression(textBlock.ContentStart, "{company}", TextBoxSociete.Text);
                        ChercheExpression(textBlock.ContentStart, "{privacy policy}", TextBoxConfidentialiteLabel.Text);
                        ChercheExpression(textBlock.ContentStart, "{terms of service}", TextBoxConditionsLabel.Text);
                        ChercheExpression(textBlock.ContentStart, "{website}", TextBoxSiteWeb.Text);
                        // With Confirmation set, the text becomes the content of an on/off check
                        // box the user must tick. Otherwise it is shown as plain text.
                        if (c.Confirmation)
                        {
                            checkBox = new CheckBox();
                            checkBox.Style = Resources["checkboxOnOff"] as Style;
                            checkBox.Content = textBlock;
                            sp.Children.Add(checkBox);
                        }
                        else
                        {
                            sp.Children.Add(textBlock);
                        }
                        textBlock.SetBinding(TextBlock.ForegroundProperty, foreground);
                        textBlock.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        textBlock.SetBinding(TextBlock.FontSizeProperty, taille);
                        fullWidth = true;
                        sp.Tag = "MenuItemConsentement";
                        break;
                    case Type_Controle.Informations:
                        textBlock = new TextBlock();
                        textBlock.Text = c.Texte;
                        // Information text is kept untrimmed both as displayed text and as the
                        // template in Tag, and it always spans both columns.
                        textBlock.Tag = c.Texte;
                        textBlock.Width = c.Taille;
                        textBlock.TextWrapping = TextWrapping.Wrap;
                        ChercheExpression(textBlock.ContentStart, "{company}", TextBoxSociete.Text);
                        ChercheExpression(textBlock.ContentStart, "{privacy policy}", TextBoxConfidentialiteLabel.Text);
                        ChercheExpression(textBlock.ContentStart, "{terms of service}", TextBoxConditionsLabel.Text);
                        ChercheExpression(textBlock.ContentStart, "{website}", TextBoxSiteWeb.Text);
                        fullWidth = true;
                        textBlock.SetBinding(TextBlock.ForegroundProperty, foreground);
                        textBlock.SetBinding(TextBlock.FontFamilyProperty, fontFamily);
                        textBlock.SetBinding(TextBlock.FontSizeProperty, taille);
                        sp.Children.Add(textBlock);
                        sp.Tag = "MenuItemInformations";
                        break;
                }
                // Every field panel gets the same margins and lays its parts out left to right.
                sp.Margin = new Thickness(20, 10, 20, 10);
                sp.Orientation = Orientation.Horizontal;
                // Turning off hit testing on the panel makes the sample inputs inert, so the mouse
                // reaches the ListBoxItem and selects the field instead of typing into it.
                sp.IsHitTestVisible = false;
                lbi.Content = sp;
                // The item is first placed at the current _col and _row. The rules below may then
                // override the row, column and span.
                Grid.SetColumn(lbi, _col);
                Grid.SetRow(lbi, _row);
                MenuItem menuItem;
                // The field context menu is a shared resource. Entries 0, 8 and 18 are disabled
                // when the form holds a title, a card or a button, and this method does not enable
                // them again.
                ContextMenu contextMenu = FindResource("champsFormulaire") as ContextMenu;
                if (sp.Tag.ToString() == "MenuItemTitre")
                {
                    // A title always goes to row 0 whatever _row holds, and it does not advance
                    // _row.
                    Grid.SetRow(lbi, 0);
                    menuItem = contextMenu.Items[0] as MenuItem;
                    menuItem.IsEnabled = false;

                }
                else if (sp.Tag.ToString() == "MenuItemCarte")
                {
                    menuItem = contextMenu.Items[8] as MenuItem;
                    menuItem.IsEnabled = false;

                }
                else if (sp.Tag.ToString() == "MenuItemBouton")
                {
                    menuItem = contextMenu.Items[18] as MenuItem;
                    menuItem.IsEnabled = false;

                }
                // Full-width fields, presentations and cards restart at the first column.
                if (fullWidth || sp.Tag.ToString() == "MenuItemPresentation" || sp.Tag.ToString() == "MenuItemCarte") _col = 0;
                // Titles, separators, presentations, cards and every full-width field span both
                // columns and are centred. A title is not full width, so it takes this branch
                // without moving the row counter.
                if (sp.Tag.ToString() == "MenuItemTitre" || sp.Tag.ToString() == "MenuItemSeparateur" || sp.Tag.ToString() == "MenuItemPresentation" || sp.Tag.ToString() == "MenuItemCarte" || fullWidth)
                {
                    _col = 0;
                    Grid.SetColumnSpan(lbi, 2);
                    Grid.SetColumn(lbi, 0);
                    lbi.HorizontalAlignment = HorizontalAlignment.Center;
                    // Cards and full-width fields move to a fresh row and reserve it. Example:
                    // with _row 3 after a half field in column 0, the item goes to row 4 and _row
                    // becomes 5 for the next field.
                    if ((sp.Tag.ToString() == "MenuItemCarte") || fullWidth)
                    {
                        _row++;
                        Grid.SetRow(lbi, _row);
                        _row++;
                    }
                }
                else
                {
                    // Half-width fields alternate columns. Example: starting at row 2, column 0,
                    // the first field is right-aligned in column 0 and _col becomes 1. The next is
                    // left-aligned in column 1, after which _col returns to 0 and _row becomes 3,
                    // so each pair meets at the centre line.
                    if (_col == 0)
                    {
                        lbi.HorizontalAlignment = HorizontalAlignment.Right;
                        _col = 1;
                    }
                    else
                    {
                        lbi.HorizontalAlignment = HorizontalAlignment.Left;
                        _col = 0;
                        _row++;
                    }
                }
                listBoxChamps.Items.Add(lbi);
                // Each newly added item is selected in turn as the loop runs.
                lbi.IsSelected = true;
                // Half the scrollable width centres the form view horizontally after every
                // addition.
                scrollViewerFormulaire.ScrollToHorizontalOffset(scrollViewerFormulaire.ScrollableWidth / 2);
            }
        }
    }
}
