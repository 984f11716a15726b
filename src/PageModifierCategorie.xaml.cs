/*
 * Lets the user edit a category's title and cover image inside a frame. The constructor takes the
 * caller's title TextBlock and Image, fills the text box from the TextBlock's Tag and previews the
 * current image. Picking a file previews it and remembers its path, and any change relabels the
 * close button as save. Closing always writes the title to the category's .ini file in the
 * configured folder, copies a picked image into the category's "_articles" folder and updates the
 * caller's TextBlock and Image.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace JaltaVan
{
    public partial class PageModifierCategorie : Page
    {
        /// <summary>
        /// Replaced in the constructor by the configured category folder and used to build the .ini
        /// and image paths on close.
        /// </summary>
        private string JaltaVan = Path.Combine("C:\\", "JaltaVan");
        private Frame _frame;
        private string _categorie;
        /// <summary>
        /// Null until a pick succeeds; File.Exists returns false for null, so closing then copies
        /// no image.
        /// </summary>
        private string _nouvelleImage;
        /// <summary>
        /// These reference the caller's controls, so writing them on close updates the caller's
        /// view directly.
        /// </summary>
        private TextBlock _txtTitre;
        private System.Windows.Controls.Image _image;          
        /// <summary>
        /// Set by Page_Loaded so that filling the text box in the constructor does not mark the
        /// page as modified.
        /// </summary>
        private bool _loaded = false;
        public Config config;

        public PageModifierCategorie()
        {
            this.InitializeComponent();
        }
        public PageModifierCategorie(Frame frame, string categorie, ref TextBlock txtTitre, ref System.Windows.Controls.Image image)
        {
            this.InitializeComponent();
            try
            {
                frmClavier _frmClavier;
                string langue = Application.Current.Properties["Langue"].ToString();
                ArabicCheckBox.IsChecked = (langue == "ar");
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }
                config = (Config)Application.Current.Properties["config"];
                JaltaVan = config.Configuration.CheminCategories;
                tbTitreInfoBulle.Text = Messages.MODIFIER_CATEGORIE;
                LabelTitre.Content = Messages.TITRE + " :";
                LabelImageCouverture.Content = Messages.IMAGE_COUVERTURE + " :";
                LabelModifierImage.Content = Messages.CHOISIR;
                LabelFermerCategorie.Content = Messages.FERMER;

                _frame = frame;
                _categorie = categorie;
                _image = image;
                _txtTitre = txtTitre;

                // The Tag holds the title with line breaks stored as tabs; this turns them back
                // into "\r\n" for the multi-line box. A null Tag throws and is reported with code
                // 01.
                textboxTitre.Text = txtTitre.Tag.ToString().Replace("\t", "\r\n");
                imageCouverture.Source = _image.Source;

                _frmClavier = new frmClavier();

                // The keyboard is shown on focus only when the configuration enables it, and that
                // setting is checked on each focus.
                textboxTitre.GotFocus += (sss, eee) =>
                {
                    if (config.Configuration.AfficherClavier) _frmClavier.Show(textboxTitre, false);
                };
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageModifierCategorie : 01", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        ~PageModifierCategorie()
        {
        }
        private void BtnModifierImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The last folder used is kept in application properties, so the next dialog opens
                // there; otherwise the dialog opens in the Personal folder.
                if ((Application.Current.Properties["dossier_en_cours"] != null) && (Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty))
                {
                    openFileDialog.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
                }
                if (openFileDialog.ShowDialog() == true)
                {
                    if (File.Exists(openFileDialog.FileName))
                    {
                        Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(openFileDialog.FileName);
                        BitmapImage bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        // OnLoad decodes the file fully at EndInit, so the file is not kept open
                        // while it is displayed.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.UriSource = new Uri(openFileDialog.FileName);
                        bitmapImage.EndInit();
                        // The limit is a third of the work area. On a 1920×1080 work area it is
                        // 640×360, so an 800×300 image exceeds the width and the user is asked.
                        // Width and Height are in device-independent units, so the image's DPI
                        // affects this test.
                        if ((bitmapImage.Width > SystemParameters.WorkArea.Width / 3.0) || (bitmapImage.Height > SystemParameters.WorkArea.Height / 3.0))
                        {
                            System.Media.SystemSounds.Question.Play();
                            MsgBox msgBox = new MsgBox()
                            {
                                OK_ANNULER = true,
                                IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png",
                                TITRE = Messages.QUESTION,
                                MESSAGE = string.Format(Messages.QUESTION_TAILLE, Math.Floor(SystemParameters.WorkArea.Width / 3.0).ToString() + " * " + Math.Floor(SystemParameters.WorkArea.Height / 3.0).ToString(), Math.Floor(bitmapImage.Width).ToString() + " * " + Math.Floor(bitmapImage.Height).ToString())
                            };
                            // Cancelling returns before the path is stored or the label changes,
                            // which keeps the previous choice.
                            if (msgBox.ShowDialog() == false) return;
                        }
                        _nouvelleImage = openFileDialog.FileName;
                        imageCouverture.Source = bitmapImage;
                    }
                    else
                    {
                        // When the picked file no longer exists, the bundled placeholder is shown
                        // and _nouvelleImage keeps its previous value.
                        imageCouverture.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                    }
                    LabelFermerCategorie.Content = Messages.ENREGISTRER;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageModifierCategorie : 02", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        private void TextboxTitre_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (_loaded)
                {
                    LabelFermerCategorie.Content = Messages.ENREGISTRER;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageModifierCategorie : 03", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }
        private void BtnFermerCategorie_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _frame.Visibility = Visibility.Hidden;
                IniFile iniFile = new IniFile(Path.Combine(this.JaltaVan, _categorie + ".ini"));
                // "\r" becomes a tab and "\n" is dropped, so "A\r\nB" is saved as "A\tB", the
                // encoding that the constructor reverses.
                iniFile.SetValue("Infos categorie", "Titre", textboxTitre.Text.Replace("\r", "\t").Replace("\n", ""));
                if (File.Exists(_nouvelleImage))
                {
                    string extension = Path.GetExtension(_nouvelleImage);
                    // For a category "cat" and a picked "x.png", the target is
                    // cat_articles\cat_mini.png under the category folder, and an existing file
                    // there is overwritten.
                    string dest = Path.Combine(this.JaltaVan, _categorie + "_articles", _categorie + "_mini" + extension);
                    // Copying a file onto itself would throw, so the copy is skipped when the
                    // picked file already is the destination.
                    if (_nouvelleImage != dest)
                    {
                        File.Copy(_nouvelleImage, dest, true);
                    }
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri(_nouvelleImage);
                    bitmapImage.EndInit();
                    _image.Source = bitmapImage;
                    // The .ini stores the image path relative to the category folder.
                    iniFile.SetValue("Infos categorie", "Image", Path.Combine(_categorie + "_articles", _categorie + "_mini" + extension));
                }
                iniFile.Save();
                // An empty title shows SANS_TITRE, but the Tag keeps the empty string, so
                // reopening shows an empty box.
                _txtTitre.Text = textboxTitre.Text == "" ? Messages.SANS_TITRE : textboxTitre.Text;
                _txtTitre.Tag = textboxTitre.Text.Replace("\r", "\t").Replace("\n", "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageModifierCategorie : 04", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
