/*
 * A WPF page that lets the user attach, replace, remove or preview the video of the Article
 * selected in a shared ListBox. The constructor reads the language and config from
 * Application.Current.Properties, and if the selected article's video file exists under the
 * categories root, it loads it paused. BtnChoisirVideo_Click switches between choosing a file,
 * which queues it in fichier_a_copier, and marking the current file for deletion in
 * fichier_a_supprimer. _voir and _videoModifiee decide whether the second button plays the video
 * or commits the change. Committing deletes, copies, updates the Article and the category's ini
 * file, then hides the host frame.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace JaltaVan {
    public partial class PageAjouterVideo : Page {

        /// <summary>
        /// Default root, replaced in the constructor by config.Configuration.CheminCategories; it
        /// stays in use only with the parameterless constructor or if an exception occurs before
        /// that assignment.
        /// </summary>
        private readonly string JaltaVan = Path.Combine("C:\\", "JaltaVan");   // Racine des catégories

        private Frame _frame;
        private ListBox _listbox;
        private string _categorie;
        private string _nouvelleVideo;
        /// <summary>
        /// Full path of a chosen file waiting to be copied at commit; cleared when the video is
        /// removed.
        /// </summary>
        private string fichier_a_copier;
        /// <summary>
        /// Path in the category's "_articles" folder of the video to delete at commit; while null,
        /// File.Exists returns false and nothing is deleted.
        /// </summary>
        private string fichier_a_supprimer;
        /// <summary>
        /// Zero-based page index, written into the ini section name as a two-digit number plus one.
        /// </summary>
        private int _numeroPage;

        public Config config;
        /// <summary>
        /// Set by every text change of textboxNom, including changes made by code, which is why
        /// Page_Loaded and the remove branch reset it.
        /// </summary>
        private bool _videoModifiee;
        /// <summary>
        /// True while the second button means "view"; it is cleared after one play.
        /// </summary>
        private bool _voir;

        // Constructeur
        public PageAjouterVideo() {
            InitializeComponent();
        }

        /// <summary>
        /// The ListBox's SelectedItem at construction decides whether the page opens in add or
        /// modify mode.
        /// </summary>
        public PageAjouterVideo(Frame frame, string categorie, int numeroPage, ref ListBox listbox) {

            InitializeComponent();

            try {

                string langue = Application.Current.Properties["Langue"].ToString();
                // The checkbox follows the stored language, while the flow direction follows the
                // current UI culture.
                ArabicCheckBox.IsChecked = langue == "ar";  // Arabe droite - gauche
                if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar") {
                    FlowDirection = FlowDirection.RightToLeft;
                }

                config = (Config)Application.Current.Properties["config"];  // récupération du fichier de configuration
                JaltaVan = config.Configuration.CheminCategories;

                tbTitreInfoBulle.Text = Messages.AJOUTER_VIDEO;  // Traductions
                LabelChoisirVideo.Content = Messages.CHOISIR;
                LabelEnregistrer.Content = Messages.FERMER;
                LabelNom.Content = Messages.NOM + " :";

                _frame = frame;  // partage variable locale
                _listbox = listbox;
                _categorie = categorie;
                _numeroPage = numeroPage;

                if (listbox.SelectedItem != null) {   // Un article est sélectionné
                    Article _article = listbox.SelectedItem as Article;
                    textboxNom.Text = Path.GetFileName(_article.Video);
                    if (textboxNom.Text.Length > 0) {  // Il y a déjà une vidéo
                        tbTitreInfoBulle.Text = Messages.MODIFIER_VIDEO;
                        LabelChoisirVideo.Content = Messages.SUPPRIMER;
                        LabelEnregistrer.Content = Messages.VOIR;
                        // If the file is missing, the labels still say delete and view, but _voir
                        // stays false, so the second button commits directly.
                        if (File.Exists(Path.Combine(JaltaVan, _article.Video))) {
                            mediaPlayer.Source = new Uri(Path.Combine(JaltaVan, _article.Video));   // affichage vidéo
                            mediaPlayer.Pause();
                            image.Visibility = Visibility.Hidden;
                            _voir = true;
                        }
                    }
                }
            }
            catch (Exception erreur) {
                MessageBox.Show(erreur.Message, "PageAjouterVideo : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Destructeur
        ~PageAjouterVideo() {
        }

        // Modification du nom
        private void TextboxNom_TextChanged(object sender, TextChangedEventArgs e) {
            // Also raised when the constructor fills the name, before the page is loaded.
            _videoModifiee = true;
        }

        // Chargement de la page
        private void Page_Loaded(object sender, RoutedEventArgs e) {
            try {

                // Undoes the flag raised when the constructor set textboxNom.Text, so an unchanged
                // existing video does not count as modified.
                _videoModifiee = false;
                var timer = new DispatcherTimer {  // affichage durée vidéo
                    Interval = TimeSpan.FromSeconds(1)
                };
                timer.Tick += timer_Tick;
                timer.Start();
                // Stopped when the page leaves the frame, so it no longer ticks nor keeps the page.
                Unloaded += (s, a) => timer.Stop();
            }
            catch (Exception erreur) {
                MessageBox.Show(erreur.Message, "PageAjouterVideo : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Choisir la vidéo
        private void BtnChoisirVideo_Click(object sender, RoutedEventArgs e) {
            try {

                // A non-empty name means a video is attached or chosen, so this click removes it.
                // The deletion path is rebuilt from the category folder and the displayed name.
                if (textboxNom.Text.Length > 0) {   // pour supprimer une vidéo existante = bouton choisir une vidéo devient bouton supprimer cette vidéo
                    // Setting textboxNom.Text to "" a few lines below raises TextChanged, which
                    // sets _videoModifiee back to true, so the commit writes an empty Video entry.
                    _videoModifiee = false; _voir = false;
                    LabelChoisirVideo.Content = Messages.CHOISIR;
                    LabelEnregistrer.Content = Messages.ENREGISTRER;
                    fichier_a_supprimer = Path.Combine(JaltaVan, _categorie + "_articles", textboxNom.Text);
                    // A video chosen but not yet saved is no longer copied.
                    fichier_a_copier = null;
                    textboxNom.Text = "";
                    image.Visibility = Visibility.Visible;   //  image devient visible
                    mediaPlayer.Stop();
                    mediaPlayer.Close();
                        
                }
                else {

                    var choixVideo = new OpenFileDialog {
                        Filter = "Video Files(*.ASF;*.AVI;*.DIVX;*.M1V;*.M2T;*.M2TS;*.M2V;*.MOD;*.MOV;*.MP4;*.MPA;*.MPE;*.MPEG;*.MPG;*.MTS;*.TS;*.TTS;*.VOB;*.WM;*.WMV)|*.ASF;*.AVI;*.DIVX;*.M1V;*.M2T;*.M2TS;*.M2V;*.MOD;*.MOV;*.MP4;*.MPA;*.MPE;*.MPEG;*.MPG;*.MTS;*.TS;*.TTS;*.VOB;*.WM;*.WMV;|All files (*.*)|*.*",
                        InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                    };

                    // Starts the dialog in the folder of the last chosen video when one was
                    // remembered.
                    if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty) {
                        choixVideo.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
                    }

                    if (choixVideo.ShowDialog() == true) {

                        // If the name does not exist, the name and folder are still recorded, but
                        // nothing is queued for copy and _voir stays false.
                        if (File.Exists(choixVideo.FileName)) {
                            mediaPlayer.Source = new Uri(choixVideo.FileName);
                            mediaPlayer.Pause();
                            LabelChoisirVideo.Content = Messages.SUPPRIMER;
                            LabelEnregistrer.Content = Messages.VOIR;
                            _videoModifiee = true; _voir = true;
                            fichier_a_copier = choixVideo.FileName;
                        }

                        textboxNom.Text = Path.GetFileName(choixVideo.FileName);
                        this._nouvelleVideo = choixVideo.FileName;  // mémorisation de la vidéo à ajouter
                        // _nouvelleVideo serves only to remember this folder for the next dialog.
                        Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(_nouvelleVideo); // Mémorisation dossier en cours

                    }
                }
                textboxNom.Focus();

            }
            catch (Exception erreur) {
                MessageBox.Show(erreur.Message, "PageAjouterVideo : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Durée vidéo
        private void timer_Tick(object sender, EventArgs e) {
            try {
                // HasTimeSpan stays false until the media has opened, so the label keeps its
                // previous text until then.
                if (mediaPlayer.Source != null) {
                    if (mediaPlayer.NaturalDuration.HasTimeSpan) {
                        // A position of 75 seconds shows as "01:15", and 75 minutes as "75:00".
                        LabelTime.Content = $"{(int)mediaPlayer.Position.TotalMinutes:00}:{mediaPlayer.Position:ss} / {(int)mediaPlayer.NaturalDuration.TimeSpan.TotalMinutes:00}:{mediaPlayer.NaturalDuration.TimeSpan:ss}";
                    }
                }
            }
            catch (Exception erreur) {
                MessageBox.Show(erreur.Message, "PageAjouterVideo : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Bouton => Enregistrer - Voir - Fermer
        private void BouttonEnregistrer_Click(object sender, RoutedEventArgs e) {
            try {
                
                // The first press plays the video. The button then becomes "save" if anything
                // changed, or "close" otherwise.
                if (_voir) {   // affichage video

                    mediaPlayer.Play();
                    image.Visibility = Visibility.Hidden;
                    LabelEnregistrer.Content = _videoModifiee ? Messages.ENREGISTRER : Messages.FERMER;  // bouton devient > enregistrer ou fermer
                    textboxNom.Focus();
                    _voir = false;
                }
                else {   // enregistrer ou annuler

                    // Releases the media before the old file is deleted or the new one is copied
                    // over a file of the same name.
                    mediaPlayer.Stop();
                    mediaPlayer.Close();

                    if (File.Exists(fichier_a_supprimer)) {  // supprimer l'ancien fichier
                        bool trouve = false;
                        // The old file is kept if any other article in the list uses the same file
                        // name. For example, if two articles both point to "clip.mp4", removing it
                        // from one leaves the file on disk.
                        foreach (Article art in _listbox.Items) {
                            if (art != _listbox.SelectedItem) {
                                if (Path.GetFileName(fichier_a_supprimer) == Path.GetFileName(art.Video)) {
                                    trouve = true;
                                }
                            }
                        }
                        if (!trouve) {
                            File.Delete(fichier_a_supprimer);
                        }
                    }

                    // Both stay empty unless a copy was attempted; File.Exists("") is false, so
                    // the branches below then record no video.
                    string destFile = ""; string file = "";

                    if (File.Exists(fichier_a_copier)) {   // copier le nouveau fichier
                        file = Path.GetFileName(fichier_a_copier);
                        destFile = Path.Combine(JaltaVan, _categorie + "_articles", file);
                        // Skips copying a file onto itself when it was chosen from the destination
                        // folder; the comparison is an exact string match.
                        if (fichier_a_copier != destFile) {
                            try {
                                // Overwrites any file of the same name. A failure is shown, and
                                // only File.Exists(destFile) decides what is recorded.
                                File.Copy(fichier_a_copier, destFile, true);
                            }
                            catch (Exception erreur) {
                                MessageBox.Show(erreur.Message, "PageAjouterVideo : 06", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }

                    if (_videoModifiee) {   // mise à jour dans le programme et les fichiers ini

                        // Relies on an Article still being selected in the shared ListBox.
                        var selected = _listbox.SelectedItem as Article;

                        if (File.Exists(destFile)) {
                            // The stored path is relative to the categories root, matching what
                            // the constructor combines with JaltaVan.
                            selected.Video = Path.Combine(_categorie + "_articles", file);  // Stocker la vidéo dans la liste box
                        }
                        else {
                            selected.Video = "";
                        }
                        // Refresh makes the ListBox show the changed Video property.
                        _listbox.Items.Refresh();

                        char lettre = (char)(selected.Numero + 96);  // ex : 1 => a 
                        IniFile ini = new IniFile(Path.Combine(JaltaVan, _categorie + "_articles.ini"));
                        // The section name combines the category, the page number and the article
                        // letter. For example, category "Sport", page 0 and Numero 2 give section
                        // "Sport 01b", and the key "Video" receives "Sport_articles\clip.mp4" or
                        // "".
                        ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + lettre, "Video", File.Exists(destFile) ? Path.Combine(_categorie + "_articles", file) : "");  // stocker la vidéo dans le fichier ini
                        ini.Save();
                    }
                    else if (File.Exists(destFile)) {   // Enregistrement si video existe déjà

                        var selected = _listbox.SelectedItem as Article;
                        char lettre = (char)(selected.Numero + 96);  // ex : 1 => a 
                        IniFile ini = new IniFile(Path.Combine(JaltaVan, _categorie + "_articles.ini"));
                        ini.SetValue(_categorie + " " + (_numeroPage + 1).ToString("D2") + lettre, "Video", Path.Combine(_categorie + "_articles", file));  // stocker la vidéo dans le fichier ini
                        ini.Save();
                    }

                    // Only hides the host frame to return to the sorting page; this page object is
                    // not removed here.
                    _frame.Visibility = Visibility.Hidden;  // revenir à page du tri
                }
            }
            catch (Exception erreur) {
                MessageBox.Show(erreur.Message, "PageAjouterVideo : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
