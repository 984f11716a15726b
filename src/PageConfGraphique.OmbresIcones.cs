/*
 * These handlers keep the previews on a WPF configuration page up to date. Each shadow handler
 * reads a ShadowId from its picker, where 0 means no shadow and any other id n selects
 * config.Configuration.Ombres[n - 1]. It then either builds a DropShadowEffect on one preview
 * element or clears that element's Effect. The close-button handlers pick or reset an image and
 * keep its path in article_image_bouton_fermer, with ImageBouttonFermer and index_fermer kept in
 * step. The icon handler loads an image into one of the brush fields and shows it either masked
 * with a colour or as it is.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Microsoft.Win32;

namespace JaltaVan
{
    public partial class PageConfGraphique : Page
    {
        /// <summary>
        /// Shows the chosen shadow on apercuAccueilCadre. For example, id 3 reads Ombres[2], and a
        /// stored Direction of 45 becomes 180 - 45 = 135. An id past the end of Ombres, or a
        /// Couleur string ColorConverter cannot parse, throws and is reported by the catch below.
        /// </summary>
        private void OmbreAccueilImages_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreAccueilImages.ShadowId;
                if (index > 0)
                {
                    // ConvertFromString returns object, so the (Color) cast is needed. Each call
                    // creates a new effect, so the preview never shares an instance with another
                    // element.
                    apercuAccueilCadre.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    // ClearValue removes the local value, so a style or default value can apply
                    // again. EffectProperty is inherited from UIElement, so whether it is named
                    // through Border, Label or TextBlock, the same property is cleared.
                    apercuAccueilCadre.ClearValue(Border.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                // The number in the caption is different in each handler, so a message shows which
                // one failed.
                MessageBox.Show(ex.Message, "PageConfGraphique : 53", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Same id-to-preset mapping as the handler above, applied to the home title text
        /// apercuAccueilTitre.
        /// </summary>
        private void OmbreAccueilTitre_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreAccueilTitre.ShadowId;
                if (index > 0)
                {
                    apercuAccueilTitre.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    apercuAccueilTitre.ClearValue(TextBlock.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 54", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same mapping, applied to apercuAccueilTitreCadre.
        /// </summary>
        private void OmbreAccueilCadreTitre_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreAccueilCadreTitre.ShadowId;
                if (index > 0)
                {
                    apercuAccueilTitreCadre.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    apercuAccueilTitreCadre.ClearValue(Label.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 55", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same mapping for apercuMenuTitre, with the extra changes to the transparent option
        /// described below.
        /// </summary>
        private void OmbreMenuTitre_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreMenuTitre.ShadowId;
                if (index > 0)
                {
                    // Picking a shadow for the menu title also ticks the transparent option and
                    // makes the title background transparent. Clearing the shadow leaves both as
                    // they are.
                    MenuTitreTransparent.IsChecked = true;
                    MenuCouleurFondTitre.Background = Brushes.Transparent;
                    // The checkbox and background are changed before the effect is built. A preset
                    // whose colour fails to parse therefore still leaves the title set to
                    // transparent.
                    apercuMenuTitre.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    // The transparent option and the background are not restored here.
                    apercuMenuTitre.ClearValue(TextBlock.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 56", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same mapping, applied to apercuMenuDescription.
        /// </summary>
        private void OmbreMenuDescription_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreMenuDescription.ShadowId;
                if (index > 0)
                {
                    apercuMenuDescription.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    apercuMenuDescription.ClearValue(TextBlock.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 57", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same mapping, applied to apercuCadre.
        /// </summary>
        private void OmbreCadre_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreCadre.ShadowId;
                if (index > 0)
                {
                    apercuCadre.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    apercuCadre.ClearValue(Border.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 58", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Same mapping for apercuTitre. Picking a shadow also ticks titreTransparent, but clearing
        /// the shadow does not untick it.
        /// </summary>
        private void OmbreTitre_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreTitre.ShadowId;
                if (index > 0)
                {
                    apercuTitre.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                    // This runs only after the effect was built. If reading the preset throws, the
                    // checkbox stays as it was, unlike the menu-title handler, which ticks its
                    // checkbox first.
                    titreTransparent.IsChecked = true;
                }
                else
                {
                    apercuTitre.ClearValue(Label.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 59", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Same mapping, applied to apercuDescription.
        /// </summary>
        private void OmbreDescription_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreDescription.ShadowId;
                if (index > 0)
                {
                    apercuDescription.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    apercuDescription.ClearValue(TextBlock.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 60", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// The OmbreBordure picker drives the effect on apercuDescriptionFond, not on a control
        /// with a matching name.
        /// </summary>
        private void OmbreBordure_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreBordure.ShadowId;
                if (index > 0)
                {
                    apercuDescriptionFond.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    apercuDescriptionFond.ClearValue(Label.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 61", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same mapping, applied to apercuImage.
        /// </summary>
        private void OmbreImage_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                int index = OmbreImage.ShadowId;
                if (index > 0)
                {
                    apercuImage.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[index - 1].Couleur),
                        Direction = 180 - config.Configuration.Ombres[index - 1].Direction,
                        ShadowDepth = config.Configuration.Ombres[index - 1].Distance,
                        Opacity = config.Configuration.Ombres[index - 1].Opacite,
                        BlurRadius = config.Configuration.Ombres[index - 1].Flou,
                    };
                }
                else
                {
                    apercuImage.ClearValue(Border.EffectProperty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 62", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void OmbreAccueilImages_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Lets the user pick a custom close-button image. The file is copied into the JaltaVan
        /// folder under ApplicationData, and its path is kept in article_image_bouton_fermer.
        /// </summary>
        private void DefinirBouttonFermer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancelling the dialog, or picking a path that no longer exists, changes nothing.
                OpenFileDialog openFileDialog = new OpenFileDialog();

                // The first filter entry limits the list to the listed image extensions, and the
                // second shows every file.
                openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // dossier_en_cours is an application-wide property. When it is set and not empty,
                // the dialog opens in the folder of the last pick instead of the Personal folder.
                if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
                {
                    openFileDialog.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
                }
                if (openFileDialog.ShowDialog() == true && File.Exists(openFileDialog.FileName))
                {
                    // A value of 0 marks a custom image. The picker and index_fermer are set
                    // together so they stay in step, as EffacerBouttonFermer also does with 8.
                    ImageBouttonFermer.Value = 0;
                    index_fermer = 0;
                    BitmapImage myBitmapImage = new BitmapImage();
                    myBitmapImage.BeginInit();
                    // OnLoad reads the whole file during EndInit, so the source is not kept open.
                    // The copy below can then read it, and the file can later be deleted.
                    myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    myBitmapImage.UriSource = new Uri(openFileDialog.FileName);
                    myBitmapImage.EndInit();
                    // The preview shows the picked file itself, not the copy made below.
                    apercuBouttonFermer.Background = new ImageBrush(myBitmapImage);

                    String path = "";
                    // The previous stored copy is deleted first, unless it is the file just
                    // picked. Failures are ignored so that a locked or missing file does not stop
                    // the new pick.
                    try
                    {
                        if (File.Exists(article_image_bouton_fermer) && article_image_bouton_fermer != openFileDialog.FileName)
                        {
                            File.Delete(article_image_bouton_fermer);
                        }
                    }
                    catch { }
                    // Only the file name is kept, so two picks with the same name from different
                    // folders go to the same target. The later one overwrites the earlier one.
                    String file_name = Path.GetFileName(openFileDialog.FileName);
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", file_name);
                    // File.Copy throws when source and destination are the same file, so a pick
                    // already inside the JaltaVan folder is used where it is. With overwrite set,
                    // a same-named file already there is replaced.
                    if (openFileDialog.FileName != path)
                    {
                        File.Copy(openFileDialog.FileName, path, true);
                    }
                    // From here on, article_image_bouton_fermer holds the full path of the copy.
                    // The next pick deletes that copy, and so does EffacerBouttonFermer.
                    article_image_bouton_fermer = path;
                    // The folder of the pick is stored so the next close-button dialog opens
                    // there.
                    Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(openFileDialog.FileName);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 66", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Resets the close button to built-in image 8. The picker and index_fermer both become 8,
        /// the custom copy on disk is deleted, and the preview is cleared.
        /// </summary>
        private void EffacerBouttonFermer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ImageBouttonFermer.Value = 8;
                index_fermer = 8;

                // As in DefinirBouttonFermer, a failed delete is ignored so the reset still
                // finishes.
                try
                {
                    if (File.Exists(article_image_bouton_fermer))
                    {
                        File.Delete(article_image_bouton_fermer);
                    }
                }
                catch { }
                // The preview becomes transparent; the built-in image is not loaded into it.
                apercuBouttonFermer.Background = Brushes.Transparent;
                // index_fermer 8 selects filesFermer[7]. Only its name is kept, after a backslash:
                // an entry ending in "x.png" is stored as "\x.png". This is a different form from
                // the full path set when a custom image is picked.
                article_image_bouton_fermer = "\\" + new FileInfo(filesFermer[index_fermer - 1]).Name;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 67", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void icones_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                configurationModifiee = true;
                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageConfGraphique : 68", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void apercuIcone_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender must be a Label. Any other sender makes the cast throw, which the
                // catch below reports.
                Label apercuIcone = (Label)sender;
                OpenFileDialog openFileDialog = new OpenFileDialog();

                openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                // The dialog starts in Images\Icônes under the application base folder. Unlike the
                // close-button picker, it neither reads nor updates dossier_en_cours.
                openFileDialog.InitialDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Images\Icônes");

                if (openFileDialog.ShowDialog() == true && File.Exists(openFileDialog.FileName))
                {
                    BitmapImage myImage = new BitmapImage();
                    myImage.BeginInit();
                    // OnLoad decodes the image fully during EndInit, so the picked file is not
                    // held open.
                    myImage.CacheOption = BitmapCacheOption.OnLoad;
                    myImage.UriSource = new Uri(openFileDialog.FileName);
                    myImage.EndInit();

                    ImageBrush icone = new ImageBrush(myImage);

                    string path = "";
                    String file_name = Path.GetFileName(openFileDialog.FileName);
                    // The target path is built the same way as for the close button: the JaltaVan
                    // folder under ApplicationData plus the bare file name.
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", file_name);

                    // Tag keeps the chosen file and its target path in the JaltaVan folder under
                    // ApplicationData. Nothing is copied in this handler.
                    apercuIcone.Tag = new Paire<string, string>(openFileDialog.FileName, path);

                    CheckBox checkBox = null;
                    ControlColorPicker controlColorPicker = null;
                    // The label's Name selects the mask colour picker, the checkbox and the brush
                    // field for that icon; apercuIconeReservation maps to imageBrush0, and so on
                    // up to apercuIconePleinEcran with imageBrush12. A name not in this list
                    // leaves checkBox null, so the next step throws and the catch reports it.
                    switch (apercuIcone.Name)
                    {
                        case "apercuIconeReservation":
                            controlColorPicker = couleurMasqueIconeReservation;
                            checkBox = CheckBoxIconeReservation;
                            imageBrush0 = icone;
                            break;
                        case "apercuIconeContact":
                            controlColorPicker = couleurMasqueIconeContact;
                            checkBox = CheckBoxIconeContact;
                            imageBrush1 = icone;
                            break;
                        case "apercuIconeSondage":
                            controlColorPicker = couleurMasqueIconeSondage;
                            checkBox = CheckBoxIconeSondage;
                            imageBrush2 = icone;
                            break;
                        case "apercuIconeAchat":
                            controlColorPicker = couleurMasqueIconeAchat;
                            checkBox = CheckBoxIconeAchat;
                            imageBrush3 = icone;
                            break;
                        case "apercuIconeAudio":
                            controlColorPicker = couleurMasqueIconeAudio;
                            checkBox = CheckBoxIconeAudio;
                            imageBrush4 = icone;
                            break;
                        case "apercuIconeVideo":
                            controlColorPicker = couleurMasqueIconeVideo;
                            checkBox = CheckBoxIconeVideo;
                            imageBrush5 = icone;
                            break;
                        case "apercuIconeZoom1":
                            controlColorPicker = couleurMasqueIconeZoom1;
                            checkBox = CheckBoxIconeZoom1;
                            imageBrush6 = icone;
                            break;
                        case "apercuIconeZoom2":
                            controlColorPicker = couleurMasqueIconeZoom2;
                            checkBox = CheckBoxIconeZoom2;
                            imageBrush7 = icone;
                            break;
                        case "apercuIconeZoom3":
                            controlColorPicker = couleurMasqueIconeZoom3;
                            checkBox = CheckBoxIconeZoom3;
                            imageBrush8 = icone;
                            break;
                        case "apercuIconeJouer":
                            controlColorPicker = couleurMasqueIconeJouer;
                            checkBox = CheckBoxIconeJouer;
                            imageBrush9 = icone;
                            break;
                        case "apercuIconePause":
                            controlColorPicker = couleurMasqueIconePause;
                            checkBox = CheckBoxIconePause;
                            imageBrush10 = icone;
                            break;
                        case "apercuIconeStop":
                            controlColorPicker = couleurMasqueIconeStop;
                            checkBox = CheckBoxIconeStop;
                            imageBrush11 = icone;
                            break;
                        case "apercuIconePleinEcran":
                            controlColorPicker = couleurMasqueIconePleinEcran;
                            checkBox = CheckBoxIconePleinEcran;
                            imageBrush12 = icone;
                            break;
                    }

                    // When checked, the image acts as an opacity mask. Only its opaque pixels let
                    // the solid colour in Background show, which tints the icon with the picker's
                    // colour.
                    if (checkBox.IsChecked == true)
                    {
                        // A null mask means the icon was last shown unmasked. The picker is then
                        // first set to derniere_couleur, so the tint comes from that value and not
                        // from whatever the picker held.
                        if (apercuIcone.OpacityMask == null)
                        {
                            controlColorPicker.buttonShowPopup.Background = derniere_couleur;
                        }
                        apercuIcone.Background = controlColorPicker.buttonShowPopup.Background;
                        apercuIcone.OpacityMask = icone;
                    }
                    else
                    {
                        // When unchecked, the image is painted as it is and any earlier mask is
                        // removed. Without removing it, the old mask would keep cutting the new
                        // image.
                        apercuIcone.Background = icone;
                        apercuIcone.OpacityMask = null;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure in loading the image or in the mapping above is shown here, and the
                // preview is left as it was before the failing step.
                MessageBox.Show(ex.Message, "PageConfGraphique : 69", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

}
