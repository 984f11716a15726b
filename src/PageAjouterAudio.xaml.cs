/*
 * Page for attaching, replacing, playing or removing the audio clip of the Article selected in a
 * list box. The constructor opens in modify mode when that article already has audio, preloading
 * the player. The two buttons act as a small state machine driven by whether the name box is
 * empty, _ecouter and _audioModifie. The choose button either marks the current file for deletion
 * or picks a file to copy. The save button either plays, or performs the pending delete and copy,
 * writes the relative path into the list item and the category's ini file, and hides the host
 * frame. A one-second timer shows playback position and length.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageAjouterAudio.xaml
    /// </summary>
    public partial class PageAjouterAudio : Page
    {
        private Frame _frame;
        private ListBox _listbox;
        private String _categorie;
        private String _nouveauAudio;
        /// <summary>
        /// Pending copy and deletion, set by the choose button and carried out only by the save
        /// button's second branch.
        /// </summary>
        private String fichier_a_copier;
        private String fichier_a_supprimer;
        private int _numeroPage;
        public Config config;

        /// <summary>
        /// Set by the choose button and by every edit of the name box, reset on load. It decides
        /// whether the list item and ini entry are rewritten.
        /// </summary>
        private bool _audioModifie;
        /// <summary>
        /// True means the next click on the second button plays the clip instead of saving.
        /// </summary>
        private bool _ecouter;

        /// <summary>
        /// Placeholder root, replaced in the constructor by the configured CheminCategories; all
        /// audio paths are resolved under it.
        /// </summary>
        private string JaltaVan = Path.Combine(@"C:\", "JaltaVan");
        private MediaPlayer mediaPlayer = new MediaPlayer();

        //******************************************************************
        // PageAjouterAudio : constructeur
        //******************************************************************
        public PageAjouterAudio()
        {
            InitializeComponent();
        }
        /// <summary>
        /// listbox.SelectedItem, when set, must be an Article. categorie and numeroPage later form
        /// the ini file name and the article's key.
        /// </summary>
        public PageAjouterAudio(Frame frame, String categorie, int numeroPage, ref ListBox listbox)
        {
            InitializeComponent();
            
            try
            {
                string sLangue = Application.Current.Properties["Langue"].ToString();
                ArabicCheckBox.IsChecked = sLangue == "ar";

                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }

                config = (Config)Application.Current.Properties["config"];
                JaltaVan = config.Configuration.CheminCategories;

                tbTitreInfoBulle.Text = Messages.AJOUTER_AUDIO; 
                LabelChoisirAudio.Content = Messages.CHOISIR; 
                LabelEnregistrer.Content = Messages.FERMER; 
                LabelNom.Content = Messages.NOM + " :"; 

                _frame = frame;
                _listbox = listbox;
                _categorie = categorie;
                _numeroPage = numeroPage;
                if (listbox.SelectedItem != null)
                {
                    Article article = listbox.SelectedItem as Article;
                    // Setting the text raises TextChanged and sets _audioModifie, but Page_Loaded
                    // runs later and clears it again.
                    textboxNom.Text = Path.GetFileName(article.Audio);

                    if (textboxNom.Text.Length > 0)
                    {
                        tbTitreInfoBulle.Text = Messages.MODIFIER_AUDIO; 
                        LabelChoisirAudio.Content = Messages.SUPPRIMER;
                        LabelEnregistrer.Content = Messages.ECOUTEZ;

                        // Article.Audio is relative to the categories root, e.g.
                        // "Fruits_articles\a.mp3" under CheminCategories.
                        if (File.Exists(Path.Combine(JaltaVan, article.Audio)))
                        {
                            mediaPlayer.Open(new System.Uri(Path.Combine(JaltaVan, article.Audio)));
                            // Playback is armed only when the file is present on disk.
                            _ecouter = true;
                        }

                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "PageAjouterAudio : 01", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        //*******************************************************************
        // PageAjouterAudio : destructeur
        //*******************************************************************
        ~PageAjouterAudio()
        {
        }

        //******************************************************************
        // TextChanged
        //******************************************************************
        private void TextboxNom_TextChanged(object sender, TextChangedEventArgs e)
        {
            _audioModifie = true;
        }

        //******************************************************************
        // Page_Loaded
        //******************************************************************
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the flag raised by the constructor filling the name box, so opening and
                // closing without edits writes nothing.
                _audioModifie = false;
                DispatcherTimer timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(1)
                };
                timer.Tick += timer_Tick;
                timer.Start();
                // Stopped when the page leaves the frame, so it no longer ticks nor keeps the page.
                Unloaded += (s, a) => timer.Stop();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "PageAjouterAudio : 02", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        //******************************************************************
        // BtnChoisirAudio_Click
        //******************************************************************
        private void BtnChoisirAudio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A non-empty name box selects the delete branch and an empty one the choose
                // branch, matching the captions set for each state.
                if (textboxNom.Text.Length > 0) // SUPPRIMER
                {
                    _audioModifie = false;
                    _ecouter = false;

                    LabelChoisirAudio.Content = Messages.CHOISIR; 
                    LabelEnregistrer.Content = Messages.ENREGISTRER;

                    // Built from the category folder and the displayed name, not from
                    // article.Audio; for category "Fruits" and name "a.mp3" it is
                    // root\Fruits_articles\a.mp3.
                    fichier_a_supprimer = Path.Combine(JaltaVan, _categorie + "_articles", textboxNom.Text);
                    // A file chosen but not yet saved is no longer copied.
                    fichier_a_copier = null;

                    // Clearing the box raises TextChanged, which sets _audioModifie back to true,
                    // so the next save writes an empty Audio value.
                    textboxNom.Text = "";

                    mediaPlayer.Stop();
                    // Closing the player lets go of the file before the save step may delete it.
                    mediaPlayer.Close();
                }
                else // CHOISIR
                {
                    Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                    dlg.Filter = "Audio Files(*.AAC;*.AC3;*.AIF;*.AU;*.M4A;*.MID;*.MP3;*.VOC;*.WAV;*.WMA)|*.AAC;*.AC3;*.AIF;*.AU;*.M4A;*.MID;*.MP3;*.VOC;*.WAV;*.WMA" +
                                 "|All files (*.*)|*.*";

                    // CheminInitial
                    dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    // The last folder picked, stored app-wide under "dossier_en_cours", overrides
                    // the Documents default when non-empty.
                    if (Application.Current.Properties["dossier_en_cours"] != null)
                    {
                        if (Application.Current.Properties["dossier_en_cours"].ToString() != String.Empty)
                        {
                            dlg.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
                        }
                    }

                    if (dlg.ShowDialog() == true)
                    {
                        // Only an existing file is loaded and marked for copy; otherwise the name
                        // and _nouveauAudio are still filled from the dialog.
                        if (File.Exists(dlg.FileName))
                        {
                            mediaPlayer.Open(new System.Uri(dlg.FileName));

                            LabelChoisirAudio.Content = Messages.SUPPRIMER; 
                            LabelEnregistrer.Content = Messages.ECOUTEZ;

                            _audioModifie = true;
                            _ecouter = true;
                            fichier_a_copier = dlg.FileName;
                        }

                        textboxNom.Text = Path.GetFileName(dlg.FileName);
                        _nouveauAudio = dlg.FileName;
                        // Remembers the chosen folder for the next dialog in any page that reads
                        // "dossier_en_cours".
                        Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(_nouveauAudio);
                    }
                }

                textboxNom.Focus();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "PageAjouterAudio : 03", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        //******************************************************************
        // timer_Tick
        //******************************************************************
        private void timer_Tick(object sender, EventArgs e)
        {
            try 
            { 
                // After Close the source is gone, so the label keeps its last text.
                if (mediaPlayer.Source != null)
                {
                    // NaturalDuration has no TimeSpan until the media has opened. Minutes are
                    // counted in total, so 65 minutes shows as "65".
                    if (mediaPlayer.NaturalDuration.HasTimeSpan)
                    {
                        // {1:ss} takes only the seconds part of the TimeSpan. For example, 3 min 5
                        // s played of 4 min 30 s shows "03:05 / 04:30".
                        LabelTime.Content = String.Format("{0:00}:{1:ss} / {2:00}:{3:ss}", (int)mediaPlayer.Position.TotalMinutes, mediaPlayer.Position, (int)mediaPlayer.NaturalDuration.TimeSpan.TotalMinutes, mediaPlayer.NaturalDuration.TimeSpan);
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "PageAjouterAudio : 04", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        //******************************************************************
        // BouttonEnregistrer_Click
        //******************************************************************
        private void BouttonEnregistrer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // First click after loading or choosing plays the clip. The caption then becomes
                // Save if anything changed, Close otherwise, and _ecouter is cleared so the next
                // click saves.
                if (_ecouter)
                {
                    mediaPlayer.Play();
                    LabelEnregistrer.Content = _audioModifie ? Messages.ENREGISTRER : Messages.FERMER;
                    textboxNom.Focus();

                    _ecouter = false;
                }
                else
                {
                    // Stop
                    mediaPlayer.Stop();
                    mediaPlayer.Close();

                    // With nothing pending the path is null and File.Exists returns false, so
                    // nothing is deleted.
                    if (File.Exists(fichier_a_supprimer))
                    {
                        bool trouve = false;

                        // Compares file names only, so a clip still used by another article of the
                        // list is kept on disk.
                        foreach (Article article in _listbox.Items)
                        {
                            if (article != _listbox.SelectedItem)
                            {
                                if (Path.GetFileName(fichier_a_supprimer) == Path.GetFileName(article.Audio))
                                {
                                    trouve = true;
                                }
                            }
                        }

                        if (!trouve)
                        {
                            File.Delete(fichier_a_supprimer);
                        }
                    }

                    // Stays empty when nothing is copied; File.Exists("") is false, so the
                    // modified branch then clears the article's Audio.
                    string destFile = "";
                    string fichierNom = "";
                    if (File.Exists(fichier_a_copier))
                    {
                        // Copier le fichier a copier
                        fichierNom = Path.GetFileName(fichier_a_copier);
                        destFile = Path.Combine(JaltaVan, _categorie + "_articles", fichierNom);
                        // Skips copying a file onto itself. A copy error is shown; the
                        // File.Exists checks below then decide what gets stored.
                        if (fichier_a_copier != destFile)
                        {
                            try
                            {
                                File.Copy(fichier_a_copier, destFile, true);
                            }
                            catch (Exception ex) { MessageBox.Show(ex.Message, "PageAjouterAudio : 06", MessageBoxButton.OK, MessageBoxImage.Error); }
                        }
                    }

                    if (_audioModifie)
                    {
                        Article article = _listbox.SelectedItem as Article;

                        // Mettre à jour la liste des articles
                        if (File.Exists(destFile))
                        {
                            // Stored relative to the categories root, the same form the
                            // constructor resolves.
                            article.Audio = Path.Combine(_categorie + "_articles", fichierNom);
                        }
                        else
                        {
                            article.Audio = "";
                        }
                        _listbox.Items.Refresh();

                        // Numero 1 gives 'a', 2 gives 'b'. With category "Fruits", page index 0
                        // and article 2, the first argument is "Fruits 01b".
                        char lettreArticle = (char)(article.Numero + 96);
                        IniFile iniFile = new IniFile(Path.Combine(JaltaVan, _categorie + "_articles.ini"));
                        iniFile.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + lettreArticle.ToString(), "Audio",
                            File.Exists(destFile) ? Path.Combine(_categorie + "_articles", fichierNom) : "");

                        iniFile.Save();
                    }
                    else if (File.Exists(destFile))
                    {
                        // Without the modified flag, only the ini entry is written, and only when
                        // a copied file is in place; the list item is left unchanged.
                        char lettreArticle = (char)((_listbox.SelectedItem as Article).Numero + 96);
                        IniFile iniFile = new IniFile(Path.Combine(JaltaVan, _categorie + "_articles.ini"));
                        iniFile.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + lettreArticle.ToString(), "Audio",
                                Path.Combine(_categorie + "_articles", fichierNom));

                        iniFile.Save();
                    }

                    // Every path of the save branch ends here, closing the page by hiding its host
                    // frame.
                    _frame.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "PageAjouterAudio : 05", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
    }
}
