/*
 * Lets the user edit general settings held in the shared Config object stored in
 * Application.Current.Properties["config"]. The constructor copies each setting into a control,
 * and BouttonEnregistrer_Click copies them back, saves them, writes the language to the current
 * user's registry, installs chosen sounds and marks category .ini files. Choosing or importing a
 * theme overwrites JaltaVan.xml in AppData, rebuilds Config from it while carrying over forms and
 * icons, and asks other open windows to reload. A language change relabels the controls, reloads
 * the example forms and resets fonts through choisirLaMeilleurFonte and verifierLesFontes, which
 * saves the config.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Media;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageConfGenerale.xaml
    /// </summary>
    public partial class PageConfGenerale : Page
    {
        /// <summary>
        /// Same Config instance that is published in Application.Current.Properties["config"]; the
        /// theme handlers replace it with a new instance and publish that one too.
        /// </summary>
        public Config config;
        /// <summary>
        /// Static, so every instance of the page shares it; the constructor overwrites the default
        /// with the saved categories path, and BouttonEnregistrer_Click scans that path for
        /// category folders.
        /// </summary>
        public static string JaltaVan = Path.Combine("C:\\", "JaltaVan");
        private MsgBox msgBox;
        /// <summary>
        /// Set by Generale_PreviewMouseDown and cleared after a save; the window Closing handler
        /// asks for confirmation only while it is true.
        /// </summary>
        private bool configurationModifiee;
        /// <summary>
        /// Host window whose Closing event gets the confirmation handler; it must be assigned
        /// before actualiserLesControles runs.
        /// </summary>
        private Window _win;
        /// <summary>
        /// Tab control whose selection is cleared when the user cancels closing the window.
        /// </summary>
        private TabControl _tab;
        /// <summary>
        /// Full path of a .wav picked with Son1_Definir_Click, held until a save copies it into
        /// AppData; null until a file is picked.
        /// </summary>
        private string _nouveauSon1;
        private string _nouveauSon2;
        /// <summary>
        /// Kept so actualiserLesControles can detach the previous Closing handler before attaching
        /// a new one.
        /// </summary>
        private System.ComponentModel.CancelEventHandler _avertirFermeture;
        /// <summary>
        /// Item type for the language list: Numero is the culture code used as SelectedValue, Nom
        /// is the displayed name.
        /// </summary>
        private struct Langue
        {
            public string Numero { get; set; }
            public string Nom { get; set; }
        }

        /// <summary>
        /// Fills the controls from the shared config, builds the theme and language lists, and
        /// attaches their handlers only after the initial selections are set, so loading the page
        /// neither asks about losing a theme nor reloads forms.
        /// </summary>
        public PageConfGenerale(Window win, TabControl tab)
        {
            InitializeComponent();

            // Any exception, for example a missing "Langue" or "config" property, skips the
            // remaining setup and shows error 01.
            try
            {
                //LA LANGUE
                string Culture = Application.Current.Properties["Langue"].ToString();
                // ArabicCheckBox drives choisirLaMeilleurFonte, which picks a different font set
                // for Arabic.
                ArabicCheckBox.IsChecked = Culture == "ar" ? true : false;

                // Stored before actualiserLesControles, which attaches its Closing handler to
                // _win.
                _win = win;
                _tab = tab;

                // LES LIBELLES DANS LA LANGUE
                actualiserLesControles();

                config = (Config)Application.Current.Properties["config"];

                //LECTURE DU FICHIER JaltaVan.xml
                JaltaVan = config.Configuration.CheminCategories;
                fermerApercu.IsChecked = config.Configuration.FermerApercuParClique;
                miseEnCache.IsChecked = config.Configuration.CacheImages;
                afficherClavier.IsChecked = config.Configuration.AfficherClavier;
                redemarrerMinuit.IsChecked = config.Configuration.RedemarrerMinuit;
                CheminCategories.Text = config.Configuration.CheminCategories;
                AccueilSecondes.Value = config.Configuration.AccueilDelai;
                ArticlesSecondes.Value = config.Configuration.ArticlesDelai;
                PresentationSecondes.Value = config.Configuration.PresentationDelai;
                // A presentation delay of 0 means the presentation is off, so the checkbox is
                // unchecked; unchecking it later sets the delay back to 0.
                if (config.Configuration.PresentationDelai == 0)
                {
                    CheckBoxDemarrerPresentationApres.IsChecked = false;
                }
                else
                {
                    CheckBoxDemarrerPresentationApres.IsChecked = true;
                }

                // A saved value matching no case leaves every radio button in its XAML state, and
                // saving then keeps the previous value.
                switch (config.Configuration.Montrer)
                {
                    case Montrer.Article:
                        RadioCliqueArticle.IsChecked = true;
                        break;

                    case Montrer.Page:
                        RadioCliquePage.IsChecked = true;
                        break;

                    case Montrer.Categorie:
                        RadioCliqueCategorie.IsChecked = true;
                        break;
                }

                switch (config.Configuration.AfficherPage)
                {
                    case AfficherPage.None:
                        RadioAfficherPageNone.IsChecked = true;
                        break;

                    case AfficherPage.Fill:
                        RadioAfficherPageFill.IsChecked = true;
                        break;

                    case AfficherPage.Uniform:
                        RadioAfficherPageUniform.IsChecked = true;
                        break;
                }

                switch (config.Configuration.TitreSiDisponible)
                {
                    case VoirMenu.Titre: RadioTitreSiDisponible1.IsChecked = true; break;

                    case VoirMenu.Description: RadioTitreSiDisponible2.IsChecked = true; break;

                    case VoirMenu.Les_Deux: RadioTitreSiDisponible3.IsChecked = true; break;
                }

                switch (config.Configuration.Lecteur)
                {
                    case Lecteur.Afficher: RadioLecteurAfficher.IsChecked = true; break;

                    case Lecteur.Cacher: RadioLecteurCacher.IsChecked = true; break;

                    case Lecteur.Jouer: RadioLecteurJouer.IsChecked = true; break;
                }

                UpDownEspaceDevant1.Value = config.Configuration.EspaceDevant1;
                UpDownEspaceDevant2.Value = config.Configuration.EspaceDevant2;

                // The spacing checkboxes are shown and checked only when a spacing greater than 0
                // is saved; for example, EspaceDevant1 = 0 leaves CheckBoxEspaceDevant1 in its
                // XAML state.
                if (UpDownEspaceDevant1.Value > 0) { CheckBoxEspaceDevant1.Visibility = Visibility.Visible; }

                if (UpDownEspaceDevant2.Value > 0) { CheckBoxEspaceDevant2.Visibility = Visibility.Visible; }
                
                if (UpDownEspaceDevant1.Value > 0) { CheckBoxEspaceDevant1.IsChecked = true; }
                
                if (UpDownEspaceDevant2.Value > 0) { CheckBoxEspaceDevant2.IsChecked = true; }
                
                CheckBoxImageApresTitre.IsChecked = config.Configuration.ImageApresTitre;
                CheckBoxTexteCoteACote.IsChecked = config.Configuration.TexteCoteACote;
                CheckBoxJouerUnSon.IsChecked = config.Configuration.JouerUnSon;

                // Throws when AppData\JaltaVan does not exist, which skips the rest of the setup.
                List<string> themes = Directory.EnumerateFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan"), "Theme*.xml").Select(f => Path.GetFileNameWithoutExtension(f)).ToList();

                // Built-in themes are every .xml in the application folder except names containing
                // "JaltaVan" and the example forms file; user themes are listed after them.
                List<string> themes_appli = Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, "*.xml").Select(f => Path.GetFileNameWithoutExtension(f)).Where(f => f.IndexOf("JaltaVan") == -1).ToList();

                // Remove does nothing when the example forms file is not present.
                themes_appli.Remove("Formulaires_exemples");

                themes_appli.AddRange(themes);

                listeThemes.ItemsSource = themes_appli;
                // Selected before the handler is attached on the next line, so the initial
                // selection does not trigger a theme reload.
                listeThemes.SelectedItem = config.Configuration.Nom;
                // A saved theme name missing from the list leaves nothing selected.
                listeThemes.SelectionChanged += new SelectionChangedEventHandler(ListeThemes_SelectionChanged);

                // The list is fixed to four languages; Numero must be a culture name that
                // CultureInfo.GetCultureInfo accepts.
                listeLangues.Items.Clear();
                listeLangues.Items.Add(new Langue { Nom = "Français", Numero = "fr" });
                listeLangues.Items.Add(new Langue { Nom = "English", Numero = "en" });
                listeLangues.Items.Add(new Langue { Nom = "Español", Numero = "es" });
                listeLangues.Items.Add(new Langue { Nom = "العربية", Numero = "ar" });
                listeLangues.DisplayMemberPath = "Nom";
                listeLangues.SelectedValuePath = "Numero";
                // Set before the SelectionChanged lambda is attached, so the initial value does
                // not run the language change.
                listeLangues.SelectedValue = Culture;

                // Applies the new language at once: UI culture, flow direction, example forms,
                // fonts and labels. The language is written to the registry only by a later save.
                listeLangues.SelectionChanged += (ss, ee) =>
                {
                    try
                    {
                        Application.Current.Properties["Langue"] = listeLangues.SelectedValue.ToString();
                        Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo((listeLangues.SelectedValue.ToString()));
                        frmAccueil frmAccueil = Application.Current.Windows.OfType<frmAccueil>().FirstOrDefault();
                        // The home window is hidden while the language changes, and its flow
                        // direction is updated to match.
                        if (frmAccueil != null) { frmAccueil.Visibility = Visibility.Hidden; }

                        if (listeLangues.SelectedValue.ToString() == "ar")
                        {
                            this.FlowDirection = FlowDirection.RightToLeft;
                            ArabicCheckBox.IsChecked = true;
                            if (frmAccueil != null) { frmAccueil.FlowDirection = FlowDirection.RightToLeft; }
                        }
                        else
                        {
                            this.FlowDirection = FlowDirection.LeftToRight;
                            ArabicCheckBox.IsChecked = false;
                            if (frmAccueil != null) { frmAccueil.FlowDirection = FlowDirection.LeftToRight; }
                        }

                        // Example forms are read per language; without the file the current forms
                        // are kept.
                        string filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Formulaires_exemples.xml");
                        if (File.Exists(filename))
                        {
                            Config.Formulaire formulaire_0 = null, formulaire_1 = null, formulaire_2 = null, formulaire_3 = null;
                            XmlNode node;
                            XmlSerializer serialiseur = new XmlSerializer(typeof(Config.Formulaire));
                            XmlDocument xDoc = new XmlDocument();
                            xDoc.Load(filename);
                            // The XPath is built from the culture code, e.g.
                            // "descendant::Langues/es/Formulaires/Formulaire[TypeFormulaire='Reservation']";
                            // each query takes the first matching node.
                            node = xDoc.SelectSingleNode("descendant::Langues/" + listeLangues.SelectedValue.ToString() + "/Formulaires/Formulaire[TypeFormulaire='Reservation']");
                            if (node != null) { formulaire_0 = serialiseur.Deserialize(new XmlNodeReader(node)) as Config.Formulaire; }
                            node = xDoc.SelectSingleNode("descendant::Langues/" + listeLangues.SelectedValue.ToString() + "/Formulaires/Formulaire[TypeFormulaire='Contact']");
                            if (node != null) { formulaire_1 = serialiseur.Deserialize(new XmlNodeReader(node)) as Config.Formulaire; }
                            node = xDoc.SelectSingleNode("descendant::Langues/" + listeLangues.SelectedValue.ToString() + "/Formulaires/Formulaire[TypeFormulaire='Sondage']");
                            if (node != null) { formulaire_2 = serialiseur.Deserialize(new XmlNodeReader(node)) as Config.Formulaire; }
                            node = xDoc.SelectSingleNode("descendant::Langues/" + listeLangues.SelectedValue.ToString() + "/Formulaires/Formulaire[TypeFormulaire='Achat']");
                            if (node != null) { formulaire_3 = serialiseur.Deserialize(new XmlNodeReader(node)) as Config.Formulaire; }
                            // Slot order is fixed: 0 Reservation, 1 Contact, 2 Sondage, 3 Achat. A
                            // type missing for the language leaves a null in its slot.
                            config.Configuration.Formulaires = new Config.Formulaire[4] { formulaire_0, formulaire_1, formulaire_2, formulaire_3 };
                            // Published here; it reaches disk when verifierLesFontes saves the
                            // config just below.
                            Application.Current.Properties["config"] = config;
                        }

                        // Fonts are reset for the new script first, then checked for presence,
                        // which also saves the config.
                        choisirLaMeilleurFonte();
                        verifierLesFontes();

                        // Rebuilds the labels in the new UI culture and reattaches the window
                        // Closing handler.
                        actualiserLesControles();

                        frmConfiguration frmConfiguration = Application.Current.Windows.OfType<frmConfiguration>().FirstOrDefault();
                        // Lets the configuration window apply the new fonts and flow direction.
                        if (frmConfiguration != null) { frmConfiguration.ChargerApparence(); }

                        // Shows the save button so the user can confirm the language, which is
                        // written to the registry only on save.
                        bouttonEnregistrer.Visibility = Visibility.Visible;
                        labelCopyRight.Visibility = Visibility.Hidden;
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message, "PageConfGenerale : 02", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                verifierLesFontes();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LabelCopyRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start("https://www.editeur-logiciel.example/");
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Toggling the validation checkbox only shows the save button; its effect on the category
        /// files is applied by BouttonEnregistrer_Click.
        /// </summary>
        private void CheckboxValiderConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Order matters: controls are copied into config and saved before the language, the sounds
        /// and the optional confirmation, so cancelling that confirmation still keeps everything
        /// except the category .ini updates.
        /// </summary>
        private void BouttonEnregistrer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                config.Configuration.FermerApercuParClique = fermerApercu.IsChecked.Value;
                config.Configuration.CacheImages = miseEnCache.IsChecked.Value;
                config.Configuration.AfficherClavier = afficherClavier.IsChecked.Value;
                config.Configuration.RedemarrerMinuit = redemarrerMinuit.IsChecked.Value;
                config.Configuration.AccueilDelai = AccueilSecondes.Value;
                config.Configuration.PresentationDelai = PresentationSecondes.Value;
                config.Configuration.ArticlesDelai = ArticlesSecondes.Value;

                config.Configuration.CheminCategories = CheminCategories.Text;
                // When no radio button of a group is checked, the existing config value is kept.
                if (RadioCliqueArticle.IsChecked == true) { config.Configuration.Montrer = Montrer.Article; } else if (RadioCliquePage.IsChecked == true) { config.Configuration.Montrer = Montrer.Page; } else if (RadioCliqueCategorie.IsChecked == true) { config.Configuration.Montrer = Montrer.Categorie; }
                if (RadioAfficherPageNone.IsChecked == true) { config.Configuration.AfficherPage = AfficherPage.None; } else if (RadioAfficherPageFill.IsChecked == true) { config.Configuration.AfficherPage = AfficherPage.Fill; } else if (RadioAfficherPageUniform.IsChecked == true) { config.Configuration.AfficherPage = AfficherPage.Uniform; }
                if (RadioTitreSiDisponible1.IsChecked == true) { config.Configuration.TitreSiDisponible = VoirMenu.Titre; } else if (RadioTitreSiDisponible2.IsChecked == true) { config.Configuration.TitreSiDisponible = VoirMenu.Description; } else if (RadioTitreSiDisponible3.IsChecked == true) { config.Configuration.TitreSiDisponible = VoirMenu.Les_Deux; }
                if (RadioLecteurAfficher.IsChecked == true) { config.Configuration.Lecteur = Lecteur.Afficher; } else if (RadioLecteurCacher.IsChecked == true) { config.Configuration.Lecteur = Lecteur.Cacher; } else if (RadioLecteurJouer.IsChecked == true) { config.Configuration.Lecteur = Lecteur.Jouer; }
                config.Configuration.EspaceDevant1 = UpDownEspaceDevant1.Value;
                config.Configuration.EspaceDevant2 = UpDownEspaceDevant2.Value;
                config.Configuration.ImageApresTitre = CheckBoxImageApresTitre.IsChecked.Value;
                config.Configuration.TexteCoteACote = CheckBoxTexteCoteACote.IsChecked.Value;
                config.Configuration.JouerUnSon = CheckBoxJouerUnSon.IsChecked.Value;

                //SAUVEGARDE DU FICHIER JaltaVan.xml
                config.Save();

                // Cleared after the save so closing the window no longer asks for confirmation.
                configurationModifiee = false;

                //AFFICHER LE LOGO VERT
                bouttonEnregistrer.Visibility = Visibility.Hidden;
                labelCopyRight.Visibility = Visibility.Visible;

                // LANGUE
                string langue = listeLangues.SelectedValue.ToString();
                Microsoft.Win32.RegistryKey key, sousCle;
                key = Microsoft.Win32.Registry.CurrentUser;
                // The language is stored per Windows user under HKCU\Software\JaltaVan; the key is
                // created on first use.
                sousCle = key.OpenSubKey("Software\\JaltaVan", true);
                if (sousCle == null) { sousCle = key.CreateSubKey("Software\\JaltaVan"); }
                // Stored as the culture code taken from the language list, e.g. "fr".
                sousCle.SetValue("Langue", langue);
                sousCle.Close();
                key.Close();

                // SONS
                if (CheckBoxJouerUnSon.IsChecked == true)
                {
                    string dossierAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // File.Exists returns false for a null path, so a sound not picked in this
                    // session leaves the installed file unchanged.
                    if (File.Exists(_nouveauSon1))
                    {
                        string extension = Path.GetExtension(_nouveauSon1);
                        // The old Son1.wav is removed first; the copy overwrites any existing
                        // target, and a copy failure is ignored, which leaves no custom sound.
                        File.Delete(Path.Combine(dossierAppData, "JaltaVan", "Son1.wav"));
                        try { File.Copy(_nouveauSon1, Path.Combine(dossierAppData, "JaltaVan", "Son1" + extension), true); } catch { }
                    }
                    if (File.Exists(_nouveauSon2))
                    {
                        string extension = Path.GetExtension(_nouveauSon2);
                        File.Delete(Path.Combine(dossierAppData, "JaltaVan", "Son2.wav"));
                        try { File.Copy(_nouveauSon2, Path.Combine(dossierAppData, "JaltaVan", "Son2" + extension), true); } catch { }
                    }
                }
                else
                {
                    string dossierAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // Without sounds enabled both custom files are removed, so the play buttons
                    // fall back to the default sounds.
                    File.Delete(Path.Combine(dossierAppData, "JaltaVan", "Son1.wav"));
                    File.Delete(Path.Combine(dossierAppData, "JaltaVan", "Son2.wav"));
                }

                // INFO CONFIGURATION CATEGORIE TERMINEE
                SystemSounds.Question.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = true;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                msgBox.TITRE = Messages.SURS_QUESTION;
                msgBox.MESSAGE = Messages.MODE_VISITEUR_ATTENTION;
                // The warning appears only when the configuration is marked as finished;
                // cancelling it stops before the category files are updated.
                if (checkboxValiderConfiguration.IsChecked == true)
                {
                    if (msgBox.ShowDialog() == false)
                    {
                        return;
                    }
                }

                // JaltaVan holds the categories path read when the page was built, not a path
                // chosen or saved since then; the loop is skipped when that folder does not exist.
                if (new DirectoryInfo(JaltaVan).Exists)
                {
                    foreach (string dossierCategorie in Directory.GetDirectories(JaltaVan, "*_articles"))
                    {
                        var fichierCategorie = new DirectoryInfo(dossierCategorie).Name;
                        // Strips the 9-character "_articles" suffix to get the category name, e.g.
                        // "Boissons_articles" gives "Boissons" and the file Boissons.ini beside
                        // the folder.
                        fichierCategorie = fichierCategorie.Substring(0, fichierCategorie.Length - 9);
                        IniFile fichierIni = new IniFile(Path.Combine(JaltaVan, fichierCategorie + ".ini"));
                        // Each category .ini records "terminée" when the configuration is
                        // validated and "en cours" otherwise.
                        fichierIni.SetValue("Infos categorie", "Configuration", checkboxValiderConfiguration.IsChecked == true ? "terminée" : "en cours");
                        fichierIni.Save();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the active configuration with the selected theme after confirmation, carrying
        /// over the current forms and icons, then saves, stores the theme name in the registry and
        /// reloads the other windows.
        /// </summary>
        private void ListeThemes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                SystemSounds.Question.Play();
                if (new MsgBox() { OK_ANNULER = true, IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png", TITRE = Messages.SURS_QUESTION, MESSAGE = Messages.VOUS_ALLEZ_PERDRE_THEME }.ShowDialog() == false) { return; }
                // The current config must hold at least 4 forms and 13 icons; with fewer,
                // Array.Copy throws and error 06 is shown.
                Config.Formulaire[] copie_formulaire = new Config.Formulaire[4];
                Array.Copy(config.Configuration.Formulaires, copie_formulaire, 4);

                Config.Icone[] copie_icone = new Config.Icone[13];
                Array.Copy(config.Configuration.Icones, copie_icone, 13);

                // Themes saved by the user live in AppData\JaltaVan as Theme*.xml; any other name
                // is a built-in theme file from the application folder.
                if (listeThemes.SelectedValue.ToString().StartsWith("Theme"))
                {
                    string dossierAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string theme = listeThemes.SelectedValue.ToString() + ".xml";
                    // The theme file is copied over JaltaVan.xml, which is the file Config then
                    // loads and saves.
                    File.Copy(Path.Combine(dossierAppData, "JaltaVan", theme), Path.Combine(dossierAppData, "JaltaVan", "JaltaVan.xml"), true);
                    config = new Config(Path.Combine(dossierAppData, "JaltaVan", "JaltaVan.xml"));
                    // A user theme keeps its own fonts and records its name; a built-in theme gets
                    // the font set chosen for the current script instead.
                    config.Configuration.Nom = listeThemes.SelectedValue.ToString();
                }
                else
                {
                    string dossierAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string theme = listeThemes.SelectedValue.ToString() + ".xml";
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, theme), Path.Combine(dossierAppData, "JaltaVan", "JaltaVan.xml"), true);
                    config = new Config(Path.Combine(dossierAppData, "JaltaVan", "JaltaVan.xml"));
                    choisirLaMeilleurFonte();
                }
                // Restores the forms and icons saved before the reload, so choosing a theme
                // changes only the appearance settings.
                config.Configuration.Formulaires = copie_formulaire;
                config.Configuration.Icones = copie_icone;
                config.Save();
                Application.Current.Properties["config"] = config;

                Microsoft.Win32.RegistryKey key, sousCle;
                key = Microsoft.Win32.Registry.CurrentUser;
                sousCle = key.OpenSubKey("Software\\JaltaVan", true);
                if (sousCle == null) { sousCle = key.CreateSubKey("Software\\JaltaVan"); }
                sousCle.SetValue("Theme", listeThemes.SelectedValue.ToString());
                sousCle.Close();
                key.Close();

                // Checks the new theme's fonts before the other windows reload, so they read any
                // replacement fonts.
                verifierLesFontes();

                MainWindow mainWindow = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
                frmAccueil frmAccueil = Application.Current.Windows.OfType<frmAccueil>().FirstOrDefault();
                if (mainWindow != null) { mainWindow.RechargerConfiguration(); }
                if (frmAccueil != null) { frmAccueil.RechargerConfiguration(); }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Imports an XML file as the active configuration and also keeps it as a new numbered user
        /// theme, then rebuilds the theme list and selects the new entry.
        /// </summary>
        private void ImporterTheme_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog boiteDialogue = new OpenFileDialog();
                boiteDialogue.Filter = "XML Files(*.XML)|*.XML|All files (*.*)|*.*";
                boiteDialogue.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty) { boiteDialogue.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString(); }

                if (boiteDialogue.ShowDialog() == true)
                {
                    if (File.Exists(boiteDialogue.FileName))
                    {
                        // Remembers the folder so the next file dialog opens there.
                        Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(boiteDialogue.FileName);

                        SystemSounds.Question.Play();
                        if (new MsgBox() { OK_ANNULER = true, IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png", TITRE = Messages.SURS_QUESTION, MESSAGE = Messages.VOUS_ALLEZ_PERDRE_THEME }.ShowDialog() == false) { return; }

                        // The current form and icon arrays are reattached to the imported config,
                        // so importing changes only the appearance settings.
                        var formulaires = config.Configuration.Formulaires;
                        var icones = config.Configuration.Icones;
                        string dossierAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        // Counted before the copy, so the new theme is numbered one past the
                        // existing count.
                        List<string> themes = Directory.EnumerateFiles(Path.Combine(dossierAppData, "JaltaVan"), "Theme*.xml").ToList();
                        File.Copy(boiteDialogue.FileName, Path.Combine(dossierAppData, "JaltaVan", "JaltaVan.xml"), true);
                        // Two-digit number, e.g. with 2 existing Theme*.xml files the import
                        // becomes "Theme03"; an existing file with that name is overwritten.
                        string theme = "Theme" + (themes.Count + 1).ToString("D2");
                        File.Copy(boiteDialogue.FileName, Path.Combine(dossierAppData, "JaltaVan", theme + ".xml"), true);
                        config = new Config(Path.Combine(dossierAppData, "JaltaVan", "JaltaVan.xml"));

                        config.Configuration.Formulaires = formulaires;
                        config.Configuration.Icones = icones;
                        config.Configuration.Nom = theme;
                        config.Save();
                        Application.Current.Properties["config"] = config;

                        Microsoft.Win32.RegistryKey key, sousCle;
                        key = Microsoft.Win32.Registry.CurrentUser;
                        sousCle = key.OpenSubKey("Software\\JaltaVan", true);
                        if (sousCle == null) { sousCle = key.CreateSubKey("Software\\JaltaVan"); }
                        sousCle.SetValue("Theme", theme);
                        sousCle.Close();
                        key.Close();
                        MainWindow mainWindow = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
                        frmAccueil frmAccueil = Application.Current.Windows.OfType<frmAccueil>().FirstOrDefault();
                        if (mainWindow != null) { mainWindow.RechargerConfiguration(); }
                        if (frmAccueil != null) { frmAccueil.RechargerConfiguration(); }
                        verifierLesFontes();

                        // Rebuilt the same way as in the constructor: built-in themes first, then
                        // user themes including the new one.
                        themes.Clear();
                        themes = Directory.EnumerateFiles(Path.Combine(dossierAppData, "JaltaVan"), "Theme*.xml").Select(f => Path.GetFileNameWithoutExtension(f)).ToList();

                        List<string> themes_appli = Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, "*.xml").Select(f => Path.GetFileNameWithoutExtension(f)).Where(f => f.IndexOf("JaltaVan") == -1).ToList();

                        themes_appli.Remove("Formulaires_exemples");

                        themes_appli.AddRange(themes);

                        // The handler is detached while the list is replaced and reselected, so
                        // this selection does not ask again and reload the theme.
                        listeThemes.SelectionChanged -= new SelectionChangedEventHandler(ListeThemes_SelectionChanged);
                        listeThemes.ItemsSource = themes_appli;
                        listeThemes.SelectedItem = theme;
                        listeThemes.SelectionChanged += new SelectionChangedEventHandler(ListeThemes_SelectionChanged);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 08", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Any mouse press routed through this handler marks the page as modified, even if no value
        /// changes.
        /// </summary>
        private void Generale_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                configurationModifiee = true;

                //AFFICHER LE BOUTON
                bouttonEnregistrer.Visibility = Visibility.Visible;
                labelCopyRight.Visibility = Visibility.Hidden;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 07", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Relabels every control from Messages in the current UI culture and replaces the window
        /// Closing handler. It runs from the constructor and after each language change.
        /// </summary>
        private void actualiserLesControles()
        {
            try
            {
                // Switches only to right-to-left; the language handler sets left-to-right for
                // other languages.
                if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar") { this.FlowDirection = FlowDirection.RightToLeft; }

                LabelChoisissezTheme.Content = Messages.CHOISISSEZ_THEME;
                LabelAfficherAccueilApres.Content = Messages.AFFICHER_ACCUEIL_APRES;
                LabelSecondes.Content = Messages.SECONDES;
                LabelAfficherArticlesApres.Content = Messages.AFFICHER_ARTICLES_APRES;
                LabelSecondes2.Content = Messages.SECONDES;
                LabelDemarrerPresentationApres.Content = Messages.DEMARRER_PRESENTATION_APRES;
                LabelSecondes3.Content = Messages.SECONDES;
                LabelFermerApercu.Content = Messages.FERMER_ARTICLES_PAR_TOUCHER;
                LabelMiseEnCache.Content = Messages.MISE_EN_CACHE;
                LabelAfficherClavier.Content = Messages.AFFICHER_CLAVIER;
                LabelRedemarrerMinuit.Content = Messages.REDEMARRER_MINUIT;
                LabelCheminCategories.Content = Messages.CHERCHER_CATEGORIES + " :";
                LabelRadioClique.Content = Messages.LORSQU_VISITEUR_TOUCHE;
                RadioCliqueArticle.Content = Messages.MONTRER_LUI_ARTICLE;
                RadioCliquePage.Content = Messages.MONTRER_LUI_PAGE;
                RadioCliqueCategorie.Content = Messages.MONTRER_LUI_CATEGORIE;
                LabelRadioAfficher.Content = Messages.LORSQU_PAGE_CATEGORIE_AFFICHEE;
                RadioAfficherPageNone.Content = Messages.IMAGE_NONE;
                RadioAfficherPageFill.Content = Messages.IMAGE_FILL;
                RadioAfficherPageUniform.Content = Messages.IMAGE_UNIFORM;
                TextActiverMode.Text = Messages.ACTIVER_MODE;
                LabelEnregistrer.Content = Messages.ENREGISTRER;
                LabelChoisissezLangue.Content = Messages.LANGUE;
                LabelParametresMenu.Content = Messages.PARAMETRES_MENU;
                RadioTitreSiDisponible1.Content = Messages.TITRE_SIDISPONIBLE1;
                RadioTitreSiDisponible2.Content = Messages.TITRE_SIDISPONIBLE2;
                RadioTitreSiDisponible3.Content = Messages.TITRE_SIDISPONIBLE3;
                CheckBoxEspaceDevant1.Content = Messages.ESPACE_DEVANT1;
                LabelParametresAccueil.Content = Messages.PARAMETRES_ACCUEIL;
                CheckBoxEspaceDevant2.Content = Messages.ESPACE_DEVANT2;
                LabelParametresApercu.Content = Messages.PARAMETRES_APERCU;
                CheckBoxImageApresTitre.Content = Messages.IMAGE_APRES_TITRE;
                CheckBoxTexteCoteACote.Content = Messages.TEXTE_COTEACOTE;
                CheckBoxJouerUnSon.Content = Messages.JOUER_UN_SON;
                LabelImporterTheme.Content = Messages.IMPORTER_THEME + " :";
                LabelRadioLecteur.Content = Messages.FONCTIONNEMENT_LECTEUR;
                RadioLecteurAfficher.Content = Messages.FONCTIONNEMENT_AFFICHER;
                RadioLecteurCacher.Content = Messages.FONCTIONNEMENT_CACHER;
                RadioLecteurJouer.Content = Messages.FONCTIONNEMENT_JOUER;

                // AVERTIR D'UNE SAUVEGARDE ET POSSIBILITÉ D'ANNULER
                // This method runs again at each language change, so the previous handler is
                // removed before the new one is attached.
                _win.Closing -= _avertirFermeture;
                // Asks before closing only when configurationModifiee is set; cancelling keeps the
                // window open and clears the tab selection.
                _avertirFermeture = (ss, ee) =>
                {
                    try
                    {
                        SystemSounds.Question.Play();
                        msgBox = new MsgBox();
                        msgBox.OK_ANNULER = true;
                        msgBox.IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png";
                        msgBox.TITRE = Messages.SURS_QUESTION;
                        msgBox.MESSAGE = Messages.VOUS_ALLEZ_PERDRE_MODIFICATIONS;

                        if (configurationModifiee)
                        {
                            if (msgBox.ShowDialog() == false)
                            {
                                ee.Cancel = true;
                                _tab.SelectedIndex = -1;
                            }
                        }
                    }
                    catch(Exception exception)
                    {
                        MessageBox.Show(exception.Message, "PageConfGenerale : 11", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                _win.Closing += _avertirFermeture;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 10", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Uses a file dialog as a folder picker: names are not validated, existence is not
        /// checked, and the path up to the last backslash is taken as the folder.
        /// </summary>
        private void SelectionnerDossierButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.ValidateNames = false;
                fileDialog.CheckFileExists = false;
                fileDialog.FileName = Messages.SELECTIONNER_REPERTOIRE;
                fileDialog.Title = Messages.SELECTIONNER_REPERTOIRE;
                fileDialog.Filter = "Directory|*.directory";
                if (fileDialog.ShowDialog() == true)
                {
                    string path = fileDialog.FileName;
                    // E.g. "D:\Kiosque\Sélectionner" gives "D:\Kiosque"; a missing folder is then
                    // created.
                    path = path.Substring(0, path.LastIndexOf("\\"));
                    if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
                    // A folder with no "*_articles" subfolder holds no categories; after
                    // confirmation the path is saved and the application restarts and exits at
                    // once.
                    if (Directory.GetDirectories(path, "*_articles").Length == 0)
                    {
                        SystemSounds.Question.Play();
                        msgBox = new MsgBox();
                        msgBox.OK_ANNULER = true;
                        msgBox.IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png";
                        msgBox.TITRE = Messages.CATEGORIES;
                        msgBox.MESSAGE = Messages.AUCUN_CATEGORIES;
                        if (msgBox.ShowDialog() == true)
                        {
                            config.Configuration.CheminCategories = path;
                            config.Save();
                            Process.Start(Assembly.GetExecutingAssembly().Location);
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        // A folder that already has categories goes only into the text box; it is
                        // stored by the next save.
                        CheminCategories.Text = path;
                        CheminCategories.Focus();
                        CheminCategories.Select(CheminCategories.Text.Length, 0);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 12", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CheckBoxEspaceDevant1_Checked(object sender, RoutedEventArgs e)
        {
            UpDownEspaceDevant1.Visibility = Visibility.Visible;
        }

        private void CheckBoxEspaceDevant1_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking resets the spacing to 0 so the saved value turns it off.
            UpDownEspaceDevant1.Value = 0;
            UpDownEspaceDevant1.Visibility = Visibility.Hidden;
        }

        private void CheckBoxEspaceDevant2_Checked(object sender, RoutedEventArgs e)
        {
            UpDownEspaceDevant2.Visibility = Visibility.Visible;
        }

        private void CheckBoxEspaceDevant2_Unchecked(object sender, RoutedEventArgs e)
        {
            UpDownEspaceDevant2.Value = 0;
            UpDownEspaceDevant2.Visibility = Visibility.Hidden;
        }

        private void CheckBoxDemarrerPresentationApres_Unchecked(object sender, RoutedEventArgs e)
        {
            // A delay of 0 means the presentation is off, which the constructor reads back as an
            // unchecked box.
            PresentationSecondes.Value = 0;
        }
        
        /// <summary>
        /// Sets sizes and fonts for the home title, the menu title and description, and the article
        /// title and description; only the font names depend on ArabicCheckBox, and the sizes are
        /// the same in both branches.
        /// </summary>
        private void choisirLaMeilleurFonte()
        {
            if (ArabicCheckBox.IsChecked == true)
            {
                config.Configuration.Accueil.titre_taille = 24;
                config.Configuration.Accueil.titre_fonte = "Calibri";
                config.Configuration.Menu.titre_taille = 19;
                config.Configuration.Menu.titre_fonte = "Courier New";
                config.Configuration.Menu.description_taille = 16;
                config.Configuration.Menu.description_fonte = "Calibri";
                config.Configuration.Article.titre_taille = 23;
                config.Configuration.Article.titre_fonte = "Courier New";
                config.Configuration.Article.description_taille = 16;
                config.Configuration.Article.description_fonte = "Calibri";
            }
            else
            {
                config.Configuration.Accueil.titre_taille = 24;
                config.Configuration.Accueil.titre_fonte = "MV Boli";
                config.Configuration.Menu.titre_taille = 19;
                config.Configuration.Menu.titre_fonte = "Ebrima";
                config.Configuration.Menu.description_taille = 16;
                config.Configuration.Menu.description_fonte = "MV Boli";
                config.Configuration.Article.titre_taille = 23;
                config.Configuration.Article.titre_fonte = "Ebrima";
                config.Configuration.Article.description_taille = 16;
                config.Configuration.Article.description_fonte = "MV Boli";
            }
        }
        
        /// <summary>
        /// Checks the five configured fonts in a fixed order; for each missing one the user can
        /// accept a replacement or keep the missing name. The config is saved at the end in every
        /// case.
        /// </summary>
        private void verifierLesFontes()
        {
            foreach (int numero in new int[] { 1, 2, 3, 4, 5 })
            {
                string fonte = "";
                switch (numero)
                {
                    case 1: fonte = config.Configuration.Accueil.titre_fonte; break;
                    case 2: fonte = config.Configuration.Menu.titre_fonte; break;
                    case 3: fonte = config.Configuration.Menu.description_fonte; break;
                    case 4: fonte = config.Configuration.Article.titre_fonte; break;
                    case 5: fonte = config.Configuration.Article.description_fonte; break;
                }
                if (!Tools.IsFontInstalled(fonte))
                {
                    msgBox = new MsgBox();
                    SystemSounds.Question.Play();
                    msgBox.OK_ANNULER = true;
                    msgBox.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                    msgBox.TITRE = Messages.SURS_QUESTION;
                    // The message is formatted with the missing font name and the proposed
                    // replacement.
                    msgBox.MESSAGE = string.Format(Messages.FONTE_INTROUVABLE, fonte, "Arial");
                    if (msgBox.ShowDialog() == true) { fonte = ArabicCheckBox.IsChecked == true ? "Arial" : "Arial"; }
                    msgBox.Close();
                }
                // Writes each font back to the slot it was read from, changed only when the user
                // accepted the replacement.
                switch (numero)
                {
                    case 1: config.Configuration.Accueil.titre_fonte = fonte; break;
                    case 2: config.Configuration.Menu.titre_fonte = fonte; break;
                    case 3: config.Configuration.Menu.description_fonte = fonte; break;
                    case 4: config.Configuration.Article.titre_fonte = fonte; break;
                    case 5: config.Configuration.Article.description_fonte = fonte; break;
                }
            }
            config.Save();
        }

        /// <summary>
        /// Plays the chosen .wav as a preview and keeps its path until a save copies it; a file
        /// without the .wav extension is ignored, though its folder is still remembered.
        /// </summary>
        private void Son1_Definir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog boiteDialogue = new OpenFileDialog();
                boiteDialogue.Filter = "WAV files (*.wav)|*.wav";
                boiteDialogue.DefaultExt = ".wav";
                boiteDialogue.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty) { boiteDialogue.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString(); }

                if (boiteDialogue.ShowDialog() == true)
                {
                    if (File.Exists(boiteDialogue.FileName) && Path.GetExtension(boiteDialogue.FileName).ToLower() == ".wav")
                    {
                        System.Media.SoundPlayer gong = new System.Media.SoundPlayer(boiteDialogue.FileName);
                        gong.Play();
                        gong.Dispose();
                        _nouveauSon1 = boiteDialogue.FileName;
                    }
                    Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(boiteDialogue.FileName);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 13", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same as Son1_Definir_Click, for the second sound.
        /// </summary>
        private void Son2_Definir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog boiteDialogue = new OpenFileDialog();
                boiteDialogue.Filter = "WAV files (*.wav)|*.wav";
                boiteDialogue.DefaultExt = ".wav";
                boiteDialogue.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty) { boiteDialogue.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString(); }

                if (boiteDialogue.ShowDialog() == true)
                {
                    if (File.Exists(boiteDialogue.FileName) && Path.GetExtension(boiteDialogue.FileName).ToLower() == ".wav")
                    {
                        System.Media.SoundPlayer gong = new System.Media.SoundPlayer(boiteDialogue.FileName);
                        gong.Play();
                        gong.Dispose();
                        _nouveauSon2 = boiteDialogue.FileName;
                    }
                    Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(boiteDialogue.FileName);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 14", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Plays, in priority order, the sound picked in this session, then the installed Son1.wav,
        /// then the relative file page05.wav.
        /// </summary>
        private void JouerSon1Play_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Media.SoundPlayer gong = new System.Media.SoundPlayer();
                string dossierAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (File.Exists(_nouveauSon1)) { gong.SoundLocation = _nouveauSon1; }
                else if (File.Exists(Path.Combine(dossierAppData, "JaltaVan", "Son1.wav"))) { gong.SoundLocation = Path.Combine(dossierAppData, "JaltaVan", "Son1.wav"); }
                else { gong.SoundLocation = "page05.wav";  }
                gong.Play();
                gong.Dispose();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 15", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same fallback order as JouerSon1Play_Click, for the second sound, with flash05.wav as
        /// the last choice.
        /// </summary>
        private void JouerSon2Play_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Media.SoundPlayer gong = new System.Media.SoundPlayer();
                string dossierAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (File.Exists(_nouveauSon2)) { gong.SoundLocation = _nouveauSon2; }
                else if (File.Exists(Path.Combine(dossierAppData, "JaltaVan", "Son2.wav"))) { gong.SoundLocation = Path.Combine(dossierAppData, "JaltaVan", "Son2.wav"); }
                else { gong.SoundLocation = "flash05.wav"; }
                gong.Play();
                gong.Dispose();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "PageConfGenerale : 16", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
