/*
 * Lets the user add an article to a category page, or edit the one selected in the caller's list
 * box. The constructor reads the language and configuration from application properties, localizes
 * the labels and, when editing, fills the fields and preview from the selected Article. Choosing a
 * picture or typing sets _articleModifiee and relabels the button from close to save. The save
 * handler copies the picture into the category's "_articles" folder, writes the article's section
 * in the category's ini file, updates the list and the caller's image, and then hides the hosting
 * frame.
 */
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageAjouterArticle.xaml
    /// </summary>
    public partial class PageAjouterArticle : System.Windows.Controls.Page
    {
        #region déclarations
        /// <summary>
        /// Root folder for category files; the constructor replaces it with the configured folder.
        /// </summary>
        private string JaltaVan = Path.Combine(@"C:\", "JaltaVan");

        private System.Windows.Controls.Frame _frame;
        private System.Windows.Controls.Image _image;
        private System.Windows.Controls.ListBox _listbox;
        private string _categorie;
        /// <summary>
        /// Full path of the picture picked in the dialog; stays null until a picture is chosen.
        /// </summary>
        private string _nouvelleImage;
        /// <summary>
        /// Zero-based page index; one is added when the ini section name is built.
        /// </summary>
        private int _numeroPage;

        public Config config;
        /// <summary>
        /// True once a field or the picture changed since the page loaded; for edits, the save
        /// handler writes only when this is set.
        /// </summary>
        private bool _articleModifiee;
        /// <summary>
        /// True in add mode, false when editing the list box's selected article.
        /// </summary>
        private bool _ajouter;
        #endregion
        public PageAjouterArticle()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The frame, list box and image are kept so the save handler can hide the frame, update
        /// the list and refresh the caller's preview. If any setup step throws, the rest is skipped
        /// and the error is shown in a message box.
        /// </summary>
        public PageAjouterArticle(bool ajouter, Frame frame, string categorie, int numeroPage, ref ListBox listbox, ref Image imageArticle)
        {
            this.JaltaVan = Path.Combine(@"C:\", "JaltaVan");
            frmClavier _frmClavier;

            InitializeComponent();
            try
            {
                string culture = System.Windows.Application.Current.Properties["Langue"].ToString();

                // The check box follows the "Langue" application property, while the layout
                // direction below follows the thread's UI culture instead.
                ArabicCheckBox.IsChecked = culture == "ar";

                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                }

                config = (Config)System.Windows.Application.Current.Properties["config"];
                // The folder from the configuration replaces the default. If an earlier line
                // throws, the default C:\JaltaVan stays in use.
                this.JaltaVan = config.Configuration.CheminCategories;

                tbTitreInfoBulle.Text = Messages.AJOUTER_ARTICLE;
                LabelNom.Content = Messages.NOM + " :";
                RadioDescription.Content = Messages.DESCRIPTION;
                RadioTitre.Content = Messages.TITRE;
                LabelImage.Content = Messages.IMAGE + " :";
                LabelChoisirImage.Content = Messages.CHOISIR;
                LabelEnregistrer.Content = Messages.ENREGISTRER;

                _frame = frame;
                _listbox = listbox;
                _image = imageArticle;
                _categorie = categorie;
                _numeroPage = numeroPage;
                _ajouter = ajouter;

                // Fields are filled only in edit mode with a selection; otherwise the page opens
                // empty.
                if (listbox.SelectedItem != null && !ajouter)
                {
                    tbTitreInfoBulle.Text = Messages.MODIFIER_ARTICLE;
                    Article article = listbox.SelectedItem as Article;

                    this.textboxNom.Text = article.Nom;
                    this.textboxDescription.Text = article.Description;
                    this.textboxTitre.Text = article.Titre;

                    if (File.Exists(article.Image))
                    {
                        BitmapImage maBitmapImage = new BitmapImage();
                        maBitmapImage.BeginInit();
                        // OnLoad reads the whole file at EndInit, so the file is not held open and
                        // can later be overwritten or deleted by the save handler.
                        maBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        // Path.Combine with a single argument returns that path unchanged.
                        maBitmapImage.UriSource = new Uri(System.IO.Path.Combine(article.Image));
                        maBitmapImage.EndInit();
                        image.Source = maBitmapImage;
                    }
                }
                
                // The button reads close until something is edited; the change handlers switch it
                // back to save.
                LabelEnregistrer.Content = Messages.FERMER;                                                                                                                                                       
                _frmClavier = new frmClavier();
                // AfficherClavier is read on each focus, so a change to the configuration takes
                // effect without rebuilding the page.
                textboxNom.GotFocus += (sss, eee) => { if (config.Configuration.AfficherClavier) _frmClavier.Show(textboxNom, false); };
                textboxDescription.GotFocus += (sss, eee) => { if (config.Configuration.AfficherClavier) _frmClavier.Show(textboxDescription, false); };
                textboxTitre.GotFocus += (sss, eee) => { if (config.Configuration.AfficherClavier) _frmClavier.Show(textboxTitre, false); };
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageAjouterArticle : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        ~PageAjouterArticle()
        {
        }
        #region Events
        private void BtnChoisirImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Filter = "Image Files(*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF)|*.BMP;*.JPG;*.JPEG;*.PNG;*.TIF;*.GIF|All files (*.*)|*.*";
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                // Reopens the dialog in the folder of the last picked picture, kept in the
                // "dossier_en_cours" application property.
                if (System.Windows.Application.Current.Properties["dossier_en_cours"] != null && System.Windows.Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
                    dialog.InitialDirectory = System.Windows.Application.Current.Properties["dossier_en_cours"].ToString();

                if (dialog.ShowDialog() == true)
                {
                    // A picked path that no longer exists shows the built-in fallback picture and
                    // does not mark the article as changed.
                    if (File.Exists(dialog.FileName))
                    {
                        BitmapImage maBitmapImage = new BitmapImage();
                        maBitmapImage.BeginInit();
                        maBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        maBitmapImage.UriSource = new Uri(dialog.FileName);
                        maBitmapImage.EndInit();
                        image.Source = maBitmapImage;

                        LabelEnregistrer.Content = Messages.ENREGISTRER;
                        _articleModifiee = true;
                    }
                    else
                    {
                        image.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                    }
                    // Stored even when the file is missing; the save handler checks File.Exists
                    // again before using it.
                    _nouvelleImage = dialog.FileName;
                    System.Windows.Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(_nouvelleImage);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageAjouterArticle : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void TextboxNom_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                LabelEnregistrer.Content = Messages.ENREGISTRER;
                _articleModifiee = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageAjouterArticle : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void TextboxDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                LabelEnregistrer.Content = Messages.ENREGISTRER;
                _articleModifiee = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageAjouterArticle : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void TextboxTitre_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                LabelEnregistrer.Content = Messages.ENREGISTRER;
                _articleModifiee = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageAjouterArticle : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void RadioTitre_Unchecked(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the box's layout space, so the form does not shift when the title is
            // toggled.
            textboxTitre.Visibility = Visibility.Hidden;
        }
        private void RadioTitre_Checked(object sender, RoutedEventArgs e)
        {
            textboxTitre.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Clears any change flag raised before the page was shown, so only the user's own edits
        /// count.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _articleModifiee = false;
        }
        private void BouttonEnregistrer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string cheminImage = "";
                string filename = "";

                // File.Exists returns false for null, so when no picture was chosen, cheminImage and
                // filename stay empty.
                if (System.IO.File.Exists(_nouvelleImage))
                {
                    filename = Path.GetFileName(_nouvelleImage);
                    cheminImage = System.IO.Path.Combine(JaltaVan, _categorie + "_articles", filename);

                    // Copying is skipped when the picked file already sits at the destination;
                    // otherwise any file of the same name there is overwritten.
                    if (_nouvelleImage != cheminImage)
                    {
                        System.IO.File.Copy(_nouvelleImage, cheminImage, true);
                    }
                }

                if (_articleModifiee && !_ajouter)
                {
                    Article article = _listbox.SelectedItem as Article;

                    if (System.IO.File.Exists(_nouvelleImage))
                    {
                        try
                        {
                            // The old picture is deleted only when it is a different file; a
                            // failed delete is ignored so the save still goes on.
                            if (cheminImage != article.Image && System.IO.File.Exists(article.Image))
                            {
                                System.IO.File.Delete(article.Image);
                            }
                        }
                        catch
                        {

                        }
                        article.Image = cheminImage;
                        if (System.IO.File.Exists(cheminImage))
                        {
                            BitmapImage maBitmapImage = new BitmapImage();
                            maBitmapImage.BeginInit();
                            maBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            maBitmapImage.UriSource = new Uri(cheminImage);
                            maBitmapImage.EndInit();
                            _image.Source = maBitmapImage;
                            // Both the caller's preview and this page's preview show the new
                            // picture.
                            image.Source = maBitmapImage;
                        }
                        else
                        {
                            _image.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                            image.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                        }
                    }
                    article.Nom = textboxNom.Text;
                    // Carriage returns become spaces and line feeds are dropped, so "a\r\nb"
                    // becomes "a b" and the value fits on one ini line.
                    article.Titre = textboxTitre.Text.Replace("\r", " ").Replace("\n", "");
                    article.Description = textboxDescription.Text.Replace("\r", " ").Replace("\n", "");

                    // Redraws the list so the edited properties of the existing item show.
                    _listbox.Items.Refresh();

                    // Numero is 1-based and 97 is 'a', so Numero 3 gives 'c'; with category
                    // "Robes" on page index 0 the section is "Robes 01c".
                    char numeroArticle = (char)((article.Numero - 1) + 97);
                    IniFile ini = new IniFile(System.IO.Path.Combine(JaltaVan, _categorie + "_articles.ini"));
                    ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Nom", textboxNom.Text);
                    ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Titre", textboxTitre.Text.Replace("\r", " ").Replace("\n", ""));
                    ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Description", textboxDescription.Text.Replace("\r", " ").Replace("\n", ""));
                    if (System.IO.File.Exists(cheminImage))
                    {
                        if (filename != string.Empty)
                            ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Image", System.IO.Path.Combine(_categorie + "_articles", filename));
                    }
                    ini.Save();
                }
                else if (_ajouter)
                {
                    // A new article is saved only if it has a picture or at least one non-empty
                    // field; otherwise nothing is written, but the frame is still hidden.
                    if (System.IO.File.Exists(cheminImage) || textboxTitre.Text != "" || textboxDescription.Text != "" || textboxNom.Text != "")
                    {
                        // The letter follows the current item count: with two items the new
                        // article gets 'c', matching Numero = Count + 1 = 3 below.
                        char numeroArticle = (char)(_listbox.Items.Count + 97);
                        IniFile ini = new IniFile(System.IO.Path.Combine(JaltaVan, _categorie + "_articles.ini"));
                        ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Nom", textboxNom.Text);
                        ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Titre", textboxTitre.Text.Replace("\r", " ").Replace("\n", ""));
                        ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Description", textboxDescription.Text.Replace("\r", " ").Replace("\n", ""));
                        if (filename != string.Empty)
                            ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + numeroArticle, "Image", System.IO.Path.Combine(_categorie + "_articles", filename));
                        ini.Save();

                        // The list's source must be an ObservableCollection<Article>; adding to it
                        // makes the new article appear in the list box.
                        ObservableCollection<Article> collection = _listbox.Items.SourceCollection as ObservableCollection<Article>;
                        collection.Add(new Article { Numero = collection.Count + 1, Nom = textboxNom.Text, Image = cheminImage, Titre = textboxTitre.Text.Replace("\r", " ").Replace("\n", ""), Description = textboxDescription.Text.Replace("\r", " ").Replace("\n", "") });
                        if (System.IO.File.Exists(cheminImage))
                        {
                            BitmapImage maBitmapImage = new BitmapImage();
                            maBitmapImage.BeginInit();
                            maBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            maBitmapImage.UriSource = new Uri(cheminImage);
                            maBitmapImage.EndInit();
                            _image.Source = maBitmapImage;
                        }
                        else
                        {
                            _image.Source = new BitmapImage(new Uri("pack://application:,,,/Images/pixabay-tshirt-2428521_640.jpg"));
                        }
                    }
                }

                // The frame closes after every save path that completes; if an exception is
                // thrown, it stays open and the error is shown.
                _frame.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageAjouterArticle : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion
    }
}
