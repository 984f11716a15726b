/*
 * Runs the main kiosk window. At construction it reads the theme and language from the current
 * user's registry, loads the XML configuration and fills in defaults, and checks either a trial
 * period or a signed license. It also makes sure the categories folder holds image folders with
 * their .ini files, creating them on first use. Once loaded, it shows the frmAccueil dialog, then
 * displays the static pages list in MainFrame and builds a scrollable menu of article thumbnails
 * from the static pictos list. Two one-second DispatcherTimers drive the rest: one opens
 * frmArticle dialogs a few seconds after a page is chosen, and the other returns to frmAccueil
 * after inactivity, advances the presentation and restarts the program after midnight. State is
 * shared with other windows through Application.Current.Properties keys such as config,
 * utilisateur_actif, presentation_en_cours and msgboxagba, and through the static pages, pictos
 * and JaltaVan fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Globalization;
using System.Media;
using System.Threading;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Windows.Media.Effects;
using System.Xml.Serialization;
using System.Security.Cryptography.Xml;
using System.Security;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public long TotalMemory;
        public long PrivateMemorySize64;
        /// <summary>
        /// Topmost is set to false before each frmConfiguration dialog and set back to this value
        /// after the dialog closes.
        /// </summary>
        private bool thisTopmost = true;
        protected int _delaiPresentation;
        /// <summary>
        /// Seconds the popup timer counts before showing frmArticle dialogs. Added to
        /// _delaiEcranAccueil, it also gives the inactivity threshold for the home screen. These
        /// initial values are replaced from the config in the constructor.
        /// </summary>
        protected int _delaiPopupArticle = 3;
        protected int _delaiEcranAccueil = 15;

        /// <summary>
        /// One article of the menu. Numero is the 1-based page it belongs to, so it matches
        /// pages[Numero - 1] and imageIndex + 1. Several Pictos may share a Numero, and the code
        /// ranks them by their order within a run of equal Numero values, so pictos is expected to
        /// hold each page's articles next to each other. Being a struct, each foreach in this class
        /// works on a copy.
        /// </summary>
        public struct Picto
        {
            public int Numero { get; set; }
            public string Nom { get; set; }
            public BitmapImage Image { get; set; }
            public string Titre { get; set; }
            public string Description { get; set; }
            public string Audio { get; set; }
            public string Video { get; set; }
            public int? Formulaire { get; set; }
        }

        /// <summary>
        /// Seconds counted by each timer's handler. _timerPopupArticleSecondes is reset to 0 by
        /// every interaction that should push back the next popup round.
        /// </summary>
        protected int _timerPopupArticleSecondes = 0;
        protected int _timerAccueilSecondes = 0;
        protected int _timerPresentationSecondes = 0;
        /// <summary>
        /// _glisseStart1 is the press point for horizontal page swipes on the window, with new
        /// Point(), that is (0,0), meaning no swipe is armed. _glisseStart2 and _caGlisse track a
        /// vertical swipe in the menu, and _caGlisse also gates thumbnail clicks.
        /// </summary>
        protected Point _glisseStart1;
        protected Point _glisseStart2;
        protected bool _caGlisse = false;
        /// <summary>
        /// 0-based index into pages of the page on screen; it is -1 after the home screen when a
        /// presentation is running. articleIndex is 0 to show all articles of that page, or the
        /// 1-based rank of one clicked article; the popup tick resets it to 0.
        /// </summary>
        protected int imageIndex = 0;
        protected int articleIndex = 0;
        /// <summary>
        /// Both timers tick on the UI dispatcher, so their handlers run on the UI thread and keep
        /// being called while a modal dialog's nested message loop is running.
        /// </summary>
        DispatcherTimer _timerPopupArticle = new DispatcherTimer();
        DispatcherTimer _timerAccueil = new DispatcherTimer();

        /// <summary>
        /// Holds only the date part of the start time, i.e. midnight of the start day.
        /// </summary>
        public static DateTime date_demarrage;

        /// <summary>
        /// Starts as C:\JaltaVan and is overwritten by CheminCategories in the constructor and in
        /// RechargerConfiguration. Every category folder, .ini file and relative image path is
        /// resolved against it.
        /// </summary>
        public static string JaltaVan = Path.Combine("C:\\", "JaltaVan");
        public static string nompages = "**";
        /// <summary>
        /// pages[i] is the image shown for page i + 1; both lists are static and only read by this
        /// window.
        /// </summary>
        public static List<BitmapImage> pages = new List<BitmapImage>();
        public static List<Picto> pictos = new List<Picto>();

        /// <summary>
        /// Mirrors Application.Current.Properties["config"], which other windows read and replace;
        /// RechargerMenu and RechargerConfiguration copy it back into this field.
        /// </summary>
        public Config config;
        /// <summary>
        /// Each dialog field is non-null only while its dialog exists. The timers test frmAccueil
        /// == null to know the home screen is not open, and use frmArticle to close an open popup.
        /// </summary>
        private frmConfiguration frmConfiguration;
        private frmAccueil frmAccueil;
        private frmArticle frmArticle;
        /// <summary>
        /// Set to true when the home-screen tick closes an open frmArticle. The popup tick then
        /// stops showing further articles and leaves its timer running.
        /// </summary>
        protected bool _fermeeParForce;
        /// <summary>
        /// True while a frmConfiguration dialog is open; both timers skip their work while it is
        /// set.
        /// </summary>
        private bool _configuration_en_cours;

        /// <summary>
        /// Created only when JouerUnSon is true; each Play call in this class is guarded by the
        /// same flag.
        /// </summary>
        protected SoundPlayer _SoundPlayer;

        /// <summary>
        /// Builds the window state in a fixed order: registry settings, configuration and defaults,
        /// trial or license check, category folder checks, then sound. Any exception lands in the
        /// single catch at the end, which shows its message and skips every later step. The window
        /// can therefore open with config or the sound player still null.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            try
            {
                // Only the date is kept, so the midnight restart in timerEcranAccueil_Tick
                // measures from 00:00 of the start day.
                date_demarrage = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                // Application-wide flag read by both timers; any press in the window or the menu
                // sets it back to false.
                Application.Current.Properties["presentation_en_cours"] = false;

                // With a one-second interval, every delay from the config is a count of ticks,
                // i.e. seconds.
                _timerAccueil.Tick += new EventHandler(timerEcranAccueil_Tick);
                _timerAccueil.Interval = new TimeSpan(0, 0, 1);
                _timerPopupArticle.Tick += new EventHandler(timerPopupArticle_Tick);
                _timerPopupArticle.Interval = new TimeSpan(0, 0, 1);

                // --------------------------------------------

                string themefichier = "";
                string langue = "";
                // HKCU\Software\JaltaVan holds Theme and Langue. When the key is absent, the UI
                // culture's two-letter code is used, e.g. "fr".
                RegistryKey regkey = Registry.CurrentUser;
                // Opened writable. When the key exists, the Theme value defaults to "Beni Meskine"
                // if absent and is published below under config_theme.
                RegistryKey software = regkey.OpenSubKey(@"Software\JaltaVan", true);
                if (software != null)
                {
                    // theme
                    themefichier = (string)software.GetValue("Theme", "Beni Meskine");
                    // la langue
                    langue = (string)software.GetValue("Langue", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower());
                    software.Close();
                    software.Dispose();
                }
                else
                {
                    langue = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
                }
                regkey.Close();
                regkey.Dispose();

                // config_theme keeps the registry value, or the empty string when the key is
                // missing; themefichier is reused below for the XML path and no longer holds it.
                Application.Current.Properties["config_theme"] = themefichier;
                Application.Current.Properties["Langue"] = langue;

                // --------------------------------------------

                // chemin programmes     C:\Program Files (x86)\JaltaVan
                // chemin configuration  %AppData%\JaltaVan
                // --------------------------------------------

                string chemin = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The AppData folder must exist because the trial check lists its files and the
                // license and sound files are looked for there.
                if (!Directory.Exists(Path.Combine(chemin, "JaltaVan")))
                {
                    Directory.CreateDirectory(Path.Combine(chemin, "JaltaVan"));
                }

                // The user's JaltaVan.xml in AppData takes precedence over Beni Meskine.xml in the
                // program folder.
                themefichier = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", "JaltaVan.xml");
                if (!File.Exists(themefichier))
                {
                    themefichier = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Beni Meskine.xml");
                }

                // Config is built from whichever XML was found. Its Configuration is then edited
                // in place and published under the "config" key for other windows.
                config = new Config(themefichier);
                Application.Current.Properties["config"] = config;
                // An unknown language name read from the registry makes GetCultureInfo throw,
                // which ends the constructor in its catch before any of the checks that follow.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(langue);

                // Only "ar" switches the window to right-to-left; RechargerConfiguration repeats
                // this test from the UI culture.
                if (langue == "ar")
                {
                    this.FlowDirection = FlowDirection.RightToLeft;
                }

                // --------------------------------------------

                // si les formulaires n'ont pas été definis dans la configuration, on les charge depuis le xml des formulaires exemples :

                if (config.Configuration.Formulaires == null)
                {
                    // The forms are looked up under the element named after the language code,
                    // e.g. Langues/fr/Formulaires. When this file is missing, Formulaires stays
                    // null.
                    string chemin_formulaires = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Formulaires_exemples.xml");
                    if (File.Exists(chemin_formulaires))
                    {
                        Config.Formulaire reservation = null;
                        Config.Formulaire contact = null;
                        Config.Formulaire sondage = null;
                        Config.Formulaire commande = null;

                        XmlSerializer formulaire_serializer = new XmlSerializer(typeof(Config.Formulaire));
                        XmlDocument formulaires = new XmlDocument();
                        formulaires.Load(chemin_formulaires);
                        XmlNode formulaire;

                        // Each XPath picks the first Formulaire with the given TypeFormulaire; a
                        // type absent for this language leaves its variable null.
                        formulaire = formulaires.SelectSingleNode("descendant::Langues/" + langue + "/Formulaires/Formulaire[TypeFormulaire='Reservation']");
                        if (formulaire != null)
                        {
                            reservation = formulaire_serializer.Deserialize(new XmlNodeReader(formulaire)) as Config.Formulaire;
                        }
                        formulaire = formulaires.SelectSingleNode("descendant::Langues/" + langue + "/Formulaires/Formulaire[TypeFormulaire='Contact']");
                        if (formulaire != null)
                        {
                            contact = formulaire_serializer.Deserialize(new XmlNodeReader(formulaire)) as Config.Formulaire;
                        }
                        formulaire = formulaires.SelectSingleNode("descendant::Langues/" + langue + "/Formulaires/Formulaire[TypeFormulaire='Sondage']");
                        if (formulaire != null)
                        {
                            sondage = formulaire_serializer.Deserialize(new XmlNodeReader(formulaire)) as Config.Formulaire;
                        }
                        formulaire = formulaires.SelectSingleNode("descendant::Langues/" + langue + "/Formulaires/Formulaire[TypeFormulaire='Achat']");
                        if (formulaire != null)
                        {
                            commande = formulaire_serializer.Deserialize(new XmlNodeReader(formulaire)) as Config.Formulaire;
                        }
                        // Slot order is fixed as reservation, contact, sondage, commande ('Achat'
                        // is stored as commande). A missing form becomes a null element rather
                        // than a shorter array.
                        config.Configuration.Formulaires = new Config.Formulaire[] { reservation, contact, sondage, commande };
                        Application.Current.Properties["config"] = config;
                    }
                }
                // --------------------------------------------

                // Verification icones

                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.reserver].Chemin))
                {
                    // Each icon slot with an empty Chemin gets a default image path relative to
                    // the application. Icones must have an element at every Mesicones position
                    // used here, or the indexer throws into the constructor's catch.
                    config.Configuration.Icones[(int)Mesicones.reserver].Chemin = @"Images/Icônes/13/btn-reserver.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.contacter].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.contacter].Chemin = @"Images/Icônes/13/btn-contacter.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.questionnaire].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.questionnaire].Chemin = @"Images/Icônes/13/btn-questionnaire.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.commande].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.commande].Chemin = @"Images/Icônes/13/btn-acheter.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.audio].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.audio].Chemin = @"Images/Icônes/13/btn-audio.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.video].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.video].Chemin = @"Images/Icônes/13/btn-video.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.zoom_in].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.zoom_in].Chemin = @"Images/Icônes/13/btn-zoom.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.zoom_out].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.zoom_out].Chemin = @"Images/btn-zoom-out.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.close].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.close].Chemin = @"Images/Boutons/pixabay-close-150192_640.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.play].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.play].Chemin = @"Images/Icônes/13/btn-play.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.pause].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.pause].Chemin = @"Images/Icônes/13/btn-pause.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.stop].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.stop].Chemin = @"Images/Icônes/13/btn-stop.png";
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.full].Chemin))
                {
                    config.Configuration.Icones[(int)Mesicones.full].Chemin = @"Images/Icônes/13/btn-full.png";
                }

                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.reserver].Couleur))
                {
                    // Empty colours default to transparent: Colors.Transparent.ToString() gives
                    // "#00FFFFFF", which ColorConverter can read back.
                    config.Configuration.Icones[(int)Mesicones.reserver].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.contacter].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.contacter].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.questionnaire].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.questionnaire].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.commande].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.commande].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.audio].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.audio].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.video].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.video].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.close].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.close].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.play].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.play].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.pause].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.pause].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.stop].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.stop].Couleur = Colors.Transparent.ToString();
                }
                if (string.IsNullOrEmpty(config.Configuration.Icones[(int)Mesicones.full].Couleur))
                {
                    config.Configuration.Icones[(int)Mesicones.full].Couleur = Colors.Transparent.ToString();
                }

                // --------------------------------------------

                // Garde fou
                if (config.Configuration.AccueilDelai == 0 || config.Configuration.ArticlesDelai == 0)
                {
                    // A zero delay is only reported, and execution goes on with it. With
                    // ArticlesDelai at 0, the popup counter is incremented before it is compared,
                    // so it never equals the delay and no article pops up.
                    System.Windows.MessageBox.Show("AccueilDelai ou ArticlesDelai = 0 !!!", "MainWindow : 00", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }

                // The timers read these fields; RechargerConfiguration copies them again after a
                // configuration change.
                _delaiEcranAccueil = config.Configuration.AccueilDelai;
                _delaiPopupArticle = config.Configuration.ArticlesDelai;
                _delaiPresentation = config.Configuration.PresentationDelai;

                // From here on, the static JaltaVan field holds the categories folder from the
                // config instead of C:\JaltaVan.
                JaltaVan = config.Configuration.CheminCategories;

                MainFrame.Content = "";
                TextLeftPanel.Text = "";

                string dossier_motifs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Images\Textures");

                // Gives the two buttons the look of WPF toolbar buttons through
                // ToolBar.ButtonStyleKey.
                bouttonConfiguration.Style = this.FindResource(ToolBar.ButtonStyleKey) as Style;
                bouttonFermer.Style = this.FindResource(ToolBar.ButtonStyleKey) as Style;

                // --------------------------------------------

                bool periodeEssaiValide = false;

                // date de creation du dossier du soft
                DateTime creationSoft = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).CreationTimeUtc;

                // The oldest creation time among the AppData files other than JaltaVan.xml. With
                // no such file it stays at the current time.
                DateTime dateFichiersappdata = DateTime.Now;
                string[] fichiersAppData = Directory.GetFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan"), "*.*", SearchOption.TopDirectoryOnly);
                foreach (string fichier in fichiersAppData)
                {
                    string[] file_exceptions = { "JaltaVan.xml", "JaltaVan.xml", "JaltaVan.xml" };

                    FileInfo fichierinfo = new FileInfo(fichier);
                    // on ne prend pas en compte le fichier xml de la config
                    if (!file_exceptions.Contains(fichierinfo.Name, StringComparer.OrdinalIgnoreCase))
                    {
                        DateTime jour = fichierinfo.CreationTimeUtc;
                        if (dateFichiersappdata > jour)
                        {
                            dateFichiersappdata = jour;
                        }
                    }
                }
                Array.Clear(fichiersAppData, 0, fichiersAppData.Length);

                RegistryKey regKey = Registry.CurrentUser;
                // Opens or creates HKCU\Software\Classes\SPLN. The values Item01 to Item24 are
                // written only once, when Item09 is absent.
                RegistryKey tskey = regKey.OpenSubKey(@"Software\Classes\SPLN", true);
                if (tskey == null)
                {
                    tskey = regKey.CreateSubKey(@"Software\Classes\SPLN");
                }
                // A null value here means the values have never been written, which triggers the
                // writing loop.
                string dateSPLN09 = (string)tskey.GetValue("Item09");
                if (dateSPLN09 == null)
                {
                    // la cle 9 contient la date du jour du premier lancement
                    for (int n = 1; n <= 24; n++)
                    {
                        string chaine;
                        if (n == 9)
                        {
                            // Dates are formatted with the current culture's short date pattern
                            // ("d"), so stored and checked strings only match while that pattern
                            // stays the same.
                            chaine = string.Format("{0:d}", DateTime.Now);
                        }
                        else
                        {
                            // The other 23 values hash a date 0 to 99 days after today, each from
                            // a new Random seeded with a Guid's hash code.
                            chaine = string.Format("{0:d}", DateTime.Now.AddDays(new Random(Guid.NewGuid().GetHashCode()).Next(100)));
                        }
                        MD5 mD5 = MD5.Create();
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(chaine);
                        byte[] hash = mD5.ComputeHash(bytes);
                        // The stored value is the 32-character upper-case hex MD5 of the date
                        // string, with BitConverter's dashes removed.
                        chaine = BitConverter.ToString(hash).Replace("-", String.Empty);

                        tskey.SetValue("Item" + n.ToString("D2"), chaine);

                        if (n == 9)
                        {
                            // Kept in the variable so the check below can compare without reading
                            // the registry again.
                            dateSPLN09 = chaine;
                        }

                        mD5.Clear();
                        mD5.Dispose();
                        Array.Clear(bytes, 0, bytes.Length);
                        Array.Clear(hash, 0, hash.Length);
                    }
                }
                tskey.Close();
                regKey.Close();
                tskey.Dispose();
                regKey.Dispose();

                bool trouve = false;
                // Hashes today and each of the 39 previous days the same way. Item09 matches only
                // if it was written within that window; for example, a first launch 40 days ago no
                // longer matches.
                for (int n = 0; n < 40; n++)
                {
                    string chaine = string.Format("{0:d}", DateTime.Now.AddDays(-n));
                    MD5 mD5 = MD5.Create();
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(chaine);
                    byte[] hash = mD5.ComputeHash(bytes);
                    chaine = BitConverter.ToString(hash).Replace("-", String.Empty);
                    mD5.Clear();
                    mD5.Dispose();
                    Array.Clear(bytes, 0, bytes.Length);
                    Array.Clear(hash, 0, hash.Length);

                    if (dateSPLN09 == chaine)
                    {
                        trouve = true;
                        break;
                    }
                }

                if (trouve)
                {
                    // si le dossier du soft et les fichiers du dossier appdata ont moins de 40 jours,
                    // alors la période d'essai est encore valide

                    if (creationSoft >= DateTime.Now.AddDays(-40) && dateFichiersappdata >= DateTime.Now.AddDays(-40))
                    {
                        periodeEssaiValide = true;
                    }
                }

                if (!periodeEssaiValide)
                {
                    // Without a valid trial, License.xml in AppData must carry an XML digital
                    // signature that verifies against the RSA public key below.
                    string fichier_license = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", "License.xml");
                    bool licenceNonValide = true;
                    string PUBLIC_KEY = "<RSAKeyValue><Modulus>7D3thfEi7sWC2TSU6iaIcvEwQaBMLXSx/147YTyWfalefTdLmd6AqGB/b61iulq2KRon1vV5iCFpJ/aRZ7ml6lqhkOjwCwczFtyDT8JLZ+GyS9eF+tU8jhAf2ZhGFeJxIn0QQXhCiHBFuqxMv7R7Ypu3s2awfZ9qif7oFObFAIE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

                    // Loops until a license verifies. OK opens frmConfiguration with argument 4
                    // and the file is checked again afterwards; Cancel ends the process with exit
                    // code 1.
                    while (licenceNonValide)
                    {
                        if (File.Exists(fichier_license))
                        {
                            XmlDocument signedXmlDocument = new XmlDocument();
                            // A License.xml that is not well-formed makes Load throw, which leaves
                            // the constructor through its catch.
                            signedXmlDocument.Load(fichier_license);
                            SignedXml signedXml = new SignedXml(signedXmlDocument);
                            // Takes the first Signature element in the XML-DSig namespace; the
                            // node list indexer gives null when there is none.
                            XmlNode signatureNode = signedXmlDocument.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];

                            if (signatureNode == null)
                            {
                                // C'est pas un fichier signé

                                licenceNonValide = true;
                            }
                            else
                            {
                                // C'est un fichier signé
                                RSA publicRSA = RSA.Create();
                                publicRSA.FromXmlString(PUBLIC_KEY);
                                signedXml.LoadXml((XmlElement)signatureNode);

                                // A failed verification falls through to the dialog below, like a
                                // missing or unsigned file.
                                if (!signedXml.CheckSignature(publicRSA))
                                {
                                    // Pas la bonne signature
                                    publicRSA.Clear();
                                    publicRSA.Dispose();
                                    licenceNonValide = true;
                                }
                                else
                                {
                                    // La signature est OK
                                    publicRSA.Clear();
                                    publicRSA.Dispose();
                                    break;
                                }
                            }
                        }

                        // Reached when the file is missing, unsigned or fails verification.
                        SystemSounds.Asterisk.Play();
                        MsgBox msg = new MsgBox
                        {
                            OK_ANNULER = true,
                            IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png",
                            TITRE = Messages.CONFIGURATION_INCORRECTE,
                            MESSAGE = Messages.LICENSE_INVALIDE
                        };
                        var resultat = msg.ShowDialog();

                        if (resultat == true)
                        {
                            _configuration_en_cours = true;
                            Topmost = false;
                            frmConfiguration = new frmConfiguration(4);
                            // The dialog width is capped at the work area width so it fits on
                            // screen; the same cap is applied at each place frmConfiguration is
                            // opened.
                            if (frmConfiguration.Width >= System.Windows.SystemParameters.WorkArea.Width)
                            {
                                frmConfiguration.Width = System.Windows.SystemParameters.WorkArea.Width;
                            }
                            // ShowDialog blocks until the dialog closes. Neither timer has been
                            // started at this point, so no tick runs meanwhile.
                            frmConfiguration.ShowDialog();
                            frmConfiguration.Close();
                            frmConfiguration = null;
                            Topmost = thisTopmost;
                            _configuration_en_cours = false;
                            msg.Close();
                        }
                        else
                        {
                            Environment.Exit(1);
                        }
                    }
                }

                // --------------------------------------------

                // verification des dossiers des categories
                if (Directory.Exists(JaltaVan) && Directory.GetDirectories(JaltaVan, "*_articles").Count() > 0)
                {
                    // -------------

                    bool configurationIncorrecte = false;

                    // This branch handles a folder that already has *_articles subfolders. For
                    // each X_articles, removing the 9-character "_articles" suffix gives X, and X,
                    // X.ini and X_articles.ini must all exist in the categories folder.
                    foreach (string dirs in Directory.GetDirectories(JaltaVan, "*_articles"))
                    {
                        string dossier_articles = new DirectoryInfo(dirs).Name;
                        dossier_articles = dossier_articles.Substring(0, dossier_articles.Length - 9);
                        if (!Directory.Exists(Path.Combine(JaltaVan, dossier_articles)))
                        {
                            configurationIncorrecte = true;
                        }
                        if (!File.Exists(Path.Combine(JaltaVan, dossier_articles + ".ini")))
                        {
                            configurationIncorrecte = true;
                        }
                        if (!File.Exists(Path.Combine(JaltaVan, dossier_articles + "_articles.ini")))
                        {
                            configurationIncorrecte = true;
                        }
                    }

                    // The folder must also hold exactly two subfolders per category, X and
                    // X_articles, so three *_articles folders need six subfolders in all. A
                    // mismatch only shows a message, and startup continues.
                    if (configurationIncorrecte || (Directory.GetDirectories(JaltaVan, "*_articles").Count() * 2) != Directory.GetDirectories(JaltaVan).Count())
                    {
                        SystemSounds.Asterisk.Play();
                        MsgBox msg = new MsgBox
                        {
                            OK_ANNULER = false,
                            IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png",
                            TITRE = Messages.CONFIGURATION_INCORRECTE,
                            MESSAGE = string.Format(Messages.CONFIGURATION_INCORRECTE_MESSAGE, JaltaVan)
                        };
                        msg.ShowDialog();
                        msg.Close();
                    }

                    // -------------

                    // on peux effectuer la première configuration ?
                    bool configuration = true;
                    // Both buttons stay hidden when every category is finished and are shown only
                    // while one is not.
                    bouttonConfiguration.Visibility = System.Windows.Visibility.Hidden;
                    bouttonFermer.Visibility = System.Windows.Visibility.Hidden;

                    // la configuration est-elle terminée pour chaque categorie ?
                    foreach (string dirs in Directory.GetDirectories(JaltaVan, "*_articles"))
                    {
                        string dossier_articles = new DirectoryInfo(dirs).Name;
                        dossier_articles = dossier_articles.Substring(0, dossier_articles.Length - 9);
                        // A category counts as finished when [Infos categorie] Configuration in
                        // X.ini equals "terminée", ignoring case; the first unfinished one stops
                        // the scan.
                        IniFile cat = new IniFile(Path.Combine(JaltaVan, dossier_articles + ".ini"));

                        // la configuration n'est pas terminée pour la categorie
                        if (cat.GetValue("Infos categorie", "Configuration").ToLower() != "terminée")
                        {
                            configuration = false;
                            break;
                        }
                    }

                    if (!configuration)
                    {
                        bouttonConfiguration.Visibility = System.Windows.Visibility.Visible;
                        bouttonFermer.Visibility = System.Windows.Visibility.Visible;

                        SystemSounds.Beep.Play();
                        MsgBox msg = new MsgBox
                        {
                            OK_ANNULER = false,
                            IMAGE_SOURCE = "/Images/Boutons/pixabay-ok-1976099_640.png",
                            TITRE = Messages.CONFIGURATION_TERMINEE,
                            MESSAGE = Messages.CONFIGURATION_TERMINEE_MESSAGE
                        };
                        var resultat = msg.ShowDialog();
                        if (resultat == true)
                        {
                            _configuration_en_cours = true;
                            Topmost = false;
                            // Each first-configuration prompt passes 1; the license loop passes 4
                            // and the toolbar button passes 0.
                            frmConfiguration = new frmConfiguration(1);
                            if (frmConfiguration.Width >= System.Windows.SystemParameters.WorkArea.Width)
                            {
                                frmConfiguration.Width = System.Windows.SystemParameters.WorkArea.Width;
                            }
                            frmConfiguration.ShowDialog();
                            frmConfiguration.Close();
                            frmConfiguration = null;
                            Topmost = thisTopmost;
                            _configuration_en_cours = false;
                        }
                        msg.Close();
                        wpVersion.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        // When every category is finished, wpVersion is inset by cadre_epaisseur
                        // on every side, e.g. 5 gives a margin of 5; otherwise it is collapsed
                        // above.
                        wpVersion.Margin = new Thickness(config.Configuration.Menu.cadre_epaisseur);
                    }
                    // -------------
                }
                else
                {
                    // les categories n'ont pas encore été traitées
                    // on peux les configurer (premiere utilisation)
                    while (!Directory.Exists(JaltaVan))
                    {
                        // First use. Each pass asks for the missing folder; OK checks again, so
                        // the folder can be created meanwhile, and Cancel exits with code 1.
                        SystemSounds.Asterisk.Play();
                        MsgBox msg = new MsgBox
                        {
                            OK_ANNULER = true,
                            IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png",
                            TITRE = Messages.CONFIGURATION_INCORRECTE,
                            MESSAGE = string.Format(Messages.CONFIGURATION_INCORRECTE_MESSAGE2, JaltaVan)
                        };
                        var resultat = msg.ShowDialog();

                        if (resultat == false)
                        {
                            Environment.Exit(1);
                        }
                        msg.Close();
                    }

                    // test si un categorie est vide
                    string[] exts = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tif" };

                    // les dossiers categories ne doivent pas être vide
                    bool trouveVide = true;

                    // Repeats the whole scan until every subfolder holds at least one file with an
                    // image extension, compared in lower case. OK on an empty folder restarts the
                    // scan from the first folder; Cancel exits with code 1.
                    while (trouveVide)
                    {
                        // A folder with no subfolders at all keeps asking until one appears or the
                        // user cancels.
                        while (Directory.GetDirectories(JaltaVan).Length == 0)
                        {
                            SystemSounds.Asterisk.Play();
                            MsgBox msg = new MsgBox
                            {
                                OK_ANNULER = true,
                                IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png",
                                TITRE = Messages.IMAGES_INTROUVABLES,
                                MESSAGE = string.Format(Messages.IMAGES_INTROUVABLES_MESSAGE, JaltaVan)
                            };
                            var resultat = msg.ShowDialog();

                            if (resultat == false)
                            {
                                Environment.Exit(1);
                            }
                            msg.Close();
                        }

                        bool trouveVide2 = false;

                        var liste = Directory.GetDirectories(JaltaVan).ToList();

                        for (int n = 0; n < liste.Count(); n++)
                        {
                            string dir = liste[n];

                            string[] dossier = Directory.GetFiles(dir);
                            // The inner while runs at most once: Cancel exits, and OK sets
                            // trouveVide2 and breaks out, so the for loop breaks too and the outer
                            // loop rescans.
                            while (dossier.Where(file => exts.Any(file.ToLower().EndsWith)).ToList().Count == 0)
                            {
                                SystemSounds.Asterisk.Play();
                                MsgBox msg = new MsgBox
                                {
                                    OK_ANNULER = true,
                                    IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png",
                                    TITRE = Messages.DOSSIER_CATEGORIE_VIDE,
                                    MESSAGE = string.Format(Messages.DOSSIER_CATEGORIE_VIDE_MESSAGE, dir)
                                };
                                var resultat = msg.ShowDialog();

                                if (resultat == false)
                                {
                                    Environment.Exit(1);
                                }
                                else
                                {
                                    msg.Close();
                                    trouveVide2 = true;
                                    break;
                                }
                            }
                            Array.Clear(dossier, 0, dossier.Length);

                            if (trouveVide2)
                            {
                                break;
                            }
                        }

                        if (liste.Count() == 0)
                        {
                            liste.Clear();
                            continue;
                        }

                        if (!trouveVide2)
                        {
                            trouveVide = false;
                        }

                        liste.Clear();
                    }

                    // création des fichiers ini de chaque categorie
                    foreach (string dir in Directory.GetDirectories(JaltaVan).ToList())
                    {
                        // Every subfolder not ending in "_articles" is a category X. It gets X.ini
                        // with an empty Image, a default title and one [Sous-catégories] entry per
                        // image, and an X_articles folder plus an X_articles.ini saved through
                        // IniFile.
                        if (!dir.EndsWith("_articles"))
                        {
                            int numero = 01;
                            IniFile categorie = new IniFile(dir + ".ini");
                            categorie.SetValue("Infos categorie", "Image", "");
                            categorie.SetValue("Infos categorie", "Titre", Messages.SANS_TITRE);

                            // Assumes CheminCategories has no trailing separator, so
                            // "C:\JaltaVan\Tapis" becomes "Tapis".
                            string dossier = dir.Substring(JaltaVan.Length + 1);
                            Directory.CreateDirectory(Path.Combine(JaltaVan, dossier + "_articles"));

                            IniFile articles = new IniFile(Path.Combine(JaltaVan, dossier + "_articles.ini"));

                            string[] dossier2 = Directory.GetFiles(dir);
                            // Images are taken in the default string order of their full paths and
                            // numbered from 1. Each is stored relative to the categories folder,
                            // e.g. C:\JaltaVan\Tapis\b.jpg, if second, becomes key 2 with the
                            // value Tapis\b.jpg.
                            foreach (var fichier in dossier2.OrderBy(f => f).ToList())
                            {
                                if (exts.Any(x => fichier.EndsWith(x, StringComparison.OrdinalIgnoreCase)))
                                {
                                    categorie.SetValue("Sous-catégories", numero.ToString(), fichier.Substring(JaltaVan.Length + 1));
                                    numero++;
                                }
                            }
                            Array.Clear(dossier2, 0, dossier2.Length);

                            articles.Save();
                            categorie.Save();
                        }
                    }

                    Array.Clear(exts, 0, exts.Length);

                    // 1ere configuration
                    SystemSounds.Beep.Play();
                    MsgBox msg2 = new MsgBox
                    {
                        OK_ANNULER = false,
                        IMAGE_SOURCE = "/Images/Boutons/pixabay-ok-1976099_640.png",
                        TITRE = Messages.CONFIGURATION_TERMINEE,
                        MESSAGE = Messages.CONFIGURATION_TERMINEE_MESSAGE
                    };
                    var resultat2 = msg2.ShowDialog();
                    if (resultat2 == true)
                    {
                        _configuration_en_cours = true;
                        Topmost = false;
                        frmConfiguration = new frmConfiguration(1);
                        if (frmConfiguration.Width >= System.Windows.SystemParameters.WorkArea.Width)
                        {
                            frmConfiguration.Width = System.Windows.SystemParameters.WorkArea.Width;
                        }
                        frmConfiguration.ShowDialog();
                        frmConfiguration.Close();
                        frmConfiguration = null;
                        Topmost = thisTopmost;
                        _configuration_en_cours = false;
                    }
                    msg2.Close();
                }

                // --------------------------------------------

                if (config.Configuration.JouerUnSon)
                {
                    // The player points at Son1.wav in AppData when present, otherwise at
                    // page05.wav given as a relative path; RechargerConfiguration rebuilds it the
                    // same way.
                    _SoundPlayer = new SoundPlayer();

                    if (File.Exists(Path.Combine(chemin, "JaltaVan", "Son1.wav")))
                    {
                        _SoundPlayer.SoundLocation = Path.Combine(chemin, "JaltaVan", "Son1.wav");
                    }
                    else
                    {
                        _SoundPlayer.SoundLocation = @"page05.wav";
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 01", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        ~MainWindow()
        {
        }

        /// <summary>
        /// Paints MainFrame's background and shows the frmAccueil dialog modally. Only after the
        /// dialog closes does it start the home-screen timer, show the first page and build the
        /// menu. An exception anywhere, such as a colour string ColorConverter cannot read, shows
        /// its message and skips the remaining steps.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // backcolor is used only when no background image file is found.
                Color backcolor = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.arriere_plan_couleur);

                string imgname;

                // Same background logic as RechargerMenu, which applies it to the menu panel
                // instead of the page frame.
                string[] Dossiertextures = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Images\Textures"), "*.png", SearchOption.TopDirectoryOnly);
                Array.Sort(Dossiertextures);
                // arriere_plan_motif is a 1-based index into the .png textures sorted by name. 0,
                // or a number past the last texture, uses arriere_plan_image instead. Textures
                // are always tiled.
                if (Dossiertextures != null && config.Configuration.Menu.arriere_plan_motif > 0 && config.Configuration.Menu.arriere_plan_motif <= Dossiertextures.Length)
                {
                    imgname = Dossiertextures[config.Configuration.Menu.arriere_plan_motif - 1];
                }
                else
                {
                    imgname = config.Configuration.Menu.arriere_plan_image;
                }
                Array.Clear(Dossiertextures, 0, Dossiertextures.Length);

                string tmpnomimg = "";
                // A name starting with a backslash is taken under the application's Images folder,
                // e.g. \Fonds\bois.png becomes Images\Fonds\bois.png under the base directory; any
                // other name is used as given. A null name throws here.
                if (imgname.StartsWith(@"\"))
                {
                    tmpnomimg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Images" + imgname);
                }
                else
                {
                    tmpnomimg = imgname;
                }

                // A missing file falls back to the plain background colour.
                if (File.Exists(tmpnomimg))
                {
                    BitmapImage myBitmapImage = new BitmapImage();
                    myBitmapImage.BeginInit();
                    // OnLoad reads the whole file during EndInit, so the file is not kept open
                    // afterwards.
                    myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    myBitmapImage.UriSource = new Uri(tmpnomimg);
                    myBitmapImage.EndInit();

                    ImageBrush myBrush = new System.Windows.Media.ImageBrush(myBitmapImage);
                    // The defaults are natural size at the top-left. centrer centres horizontally
                    // only, and when both etirer and remplire are set, remplire wins because it is
                    // applied last.
                    myBrush.Stretch = System.Windows.Media.Stretch.None;
                    myBrush.AlignmentX = System.Windows.Media.AlignmentX.Left;
                    myBrush.AlignmentY = System.Windows.Media.AlignmentY.Top;

                    if (config.Configuration.Menu.arriere_plan_centrer)
                    {
                        myBrush.AlignmentX = System.Windows.Media.AlignmentX.Center;
                    }
                    if (config.Configuration.Menu.arriere_plan_etirer)
                    {
                        myBrush.Stretch = System.Windows.Media.Stretch.Fill;
                    }
                    if (config.Configuration.Menu.arriere_plan_remplire)
                    {
                        myBrush.Stretch = System.Windows.Media.Stretch.UniformToFill;
                    }
                    if (config.Configuration.Menu.arriere_plan_repeter || config.Configuration.Menu.arriere_plan_motif > 0)
                    {
                        myBrush.TileMode = System.Windows.Media.TileMode.Tile;
                        myBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                        // An absolute viewport the size of the image tiles it at its own size,
                        // e.g. a 64×64 texture repeats every 64 units.
                        myBrush.Viewport = new System.Windows.Rect(0.0, 0.0, myBrush.ImageSource.Width, myBrush.ImageSource.Height);
                    }
                    MainFrame.Background = myBrush;
                }
                else
                {
                    MainFrame.Background = new SolidColorBrush(backcolor);
                }

                frmAccueil = new frmAccueil();
                frmAccueil.Owner = this;
                // Each use of frmConfiguration in the constructor sets it back to null, so
                // ACTUALISER is false on a normal start.
                frmAccueil.ACTUALISER = frmConfiguration != null;
                frmAccueil.ShowDialog();
                frmAccueil.Close();
                frmAccueil = null;
                // The home-screen tick unboxes this value as a DateTime, so it has to be set
                // before the timer starts; stamping it here also starts the inactivity count from
                // now.
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                _timerAccueil.Start();

                // pages and pictos are read only now, after the dialog has closed; if either list
                // is empty, no page is shown or no menu is built.
                if (pages.Count > 0)
                {
                    MainFrame.Navigate(new Page1(pages[0]));

                    if (config.Configuration.JouerUnSon)
                    {
                        _SoundPlayer.Play();
                    }
                }

                if (pictos.Count > 0)
                {
                    ChargerMenu();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 02", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Any press on the window ends a running presentation, arms a horizontal swipe from the
        /// press point and pushes back the next popup round.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Application.Current.Properties["presentation_en_cours"] = false;
                _glisseStart1 = e.GetPosition(this);
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                _timerPopupArticleSecondes = 0;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 03", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Turns a left-button drag into a page change once it moves more than 300 units sideways
        /// from the press: rightwards shows the previous page and leftwards the next. Each swipe
        /// fires once because the start point is reset to (0,0), which the checks treat as no swipe
        /// in progress; a press exactly at (0,0) therefore never swipes.
        /// </summary>
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point p = e.GetPosition(this);
                    bool cabouge = false;

                    if (_glisseStart1 != new Point() && p.X > _glisseStart1.X + 300) // DPI 150%
                    {
                        // Clamped at the first page, which is then shown again. The -1 left by the
                        // presentation also gives the first page.
                        if (imageIndex > 0)
                        {
                            imageIndex--;
                        }
                        else
                        {
                            imageIndex = 0;
                        }
                        if (pages.Count > imageIndex)
                        {
                            MainFrame.Navigate(new Page1(pages[imageIndex]));

                            if (config.Configuration.JouerUnSon)
                            {
                                _SoundPlayer.Play();
                            }
                        }
                        _glisseStart1 = new Point();
                        cabouge = true;
                    }

                    if (_glisseStart1 != new Point() && p.X < _glisseStart1.X - 300) // DPI 150%
                    {
                        // At the last page imageIndex stays put. The same page is shown again and
                        // still counts as a move, which restarts the popup countdown.
                        if (imageIndex < pages.Count - 1)
                        {
                            imageIndex++;
                        }
                        if (pages.Count > imageIndex)
                        {
                            MainFrame.Navigate(new Page1(pages[imageIndex]));

                            if (config.Configuration.JouerUnSon)
                            {
                                _SoundPlayer.Play();
                            }
                        }
                        _glisseStart1 = new Point();
                        cabouge = true;
                    }

                    if (cabouge)
                    {
                        // Scrolls the menu so the first thumbnail panel of the new page is at its
                        // top: tags such as 3.01 and 3.02 floor to 3, which is matched against
                        // imageIndex + 1. The unboxing cast needs every StackPanel's Tag to be a
                        // decimal, as ChargerMenu sets it.
                        foreach (var child in VerticalPanel.Children)
                        {
                            if (child.GetType() == typeof(StackPanel))
                            {
                                StackPanel p1 = (StackPanel)child;
                                if (Math.Floor((decimal)p1.Tag) == imageIndex + 1)
                                {
                                    Point transformPoint = p1.TransformToAncestor(VerticalPanel)
                                                          .Transform(new Point(0, 0));
                                    svViewer.ScrollToVerticalOffset(transformPoint.Y);
                                    break;
                                }
                                p1 = null;
                            }
                        }
                        // A page change restarts the popup countdown, so the page's articles pop
                        // up after ArticlesDelai seconds without further input.
                        _timerPopupArticleSecondes = 0;
                        _timerPopupArticle.Start();
                    }
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 04", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Preview runs before the thumbnail button sees the press, so every press in the menu arms
        /// a vertical swipe and sets _caGlisse, which the thumbnail Click handler requires. It also
        /// ends a running presentation.
        /// </summary>
        private void VerticalPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _glisseStart2 = e.GetPosition(this);
                _caGlisse = true;

                _timerPopupArticleSecondes = 0;
                Application.Current.Properties["presentation_en_cours"] = false;
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 05", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        // Ces listes sont déroulantes


        private void VerticalPanel_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves the menu by one item per press once the drag exceeds 100 units vertically.
            // Clearing _caGlisse makes the move fire once, and it also voids the Click that
            // releasing over a thumbnail would otherwise act on.
            try
            {
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point p = e.GetPosition(this);
                    if (_caGlisse)
                    {
                        if (p.Y > _glisseStart2.Y + 100) // DPI 150%
                        {
                            _caGlisse = false;

                            foreach (var child in VerticalPanel.Children)
                            {
                                if (child.GetType() == typeof(StackPanel))
                                {
                                    StackPanel p1 = (StackPanel)child;
                                    Point transformPoint = p1.TransformToAncestor(VerticalPanel)
                                                          .Transform(new Point(0, 0));
                                    // Dragging down finds the first item whose bottom lies below
                                    // the current top, i.e. the top visible one, and scrolls so
                                    // that item's bottom meets the viewport's bottom. With
                                    // 300-high items, viewport 800 and offset 1000, the item at
                                    // 900 qualifies and the new offset is 900 - 800 + 300 = 400.
                                    if (transformPoint.Y + p1.ActualHeight > svViewer.VerticalOffset)
                                    {
                                        svViewer.ScrollToVerticalOffset(transformPoint.Y - svViewer.ActualHeight + p1.ActualHeight);
                                        p1 = null;
                                        return;
                                    }
                                    p1 = null;
                                }
                            }
                        }
                    }

                    if (_caGlisse)
                    {
                        if (p.Y < _glisseStart2.Y - 100) // DPI 150%
                        {
                            _caGlisse = false;

                            foreach (var child in VerticalPanel.Children)
                            {
                                if (child.GetType() == typeof(StackPanel))
                                {
                                    StackPanel p1 = (StackPanel)child;
                                    Point transformPoint = p1.TransformToAncestor(VerticalPanel)
                                                          .Transform(new Point(0, 0));
                                    // Dragging up finds the first item whose bottom lies past the
                                    // viewport's bottom edge and scrolls it to the top. With
                                    // offset 400 and viewport 800 the edge is 1200; the item at
                                    // 900 ends exactly at 1200, so the item at 1200 is chosen and
                                    // the offset becomes 1200.
                                    if (transformPoint.Y + p1.ActualHeight > svViewer.ActualHeight + svViewer.VerticalOffset)
                                    {
                                        svViewer.ScrollToVerticalOffset(transformPoint.Y);
                                        p1 = null;
                                        return;
                                    }
                                    p1 = null;
                                }
                            }
                        }
                    }
                }

                e.Handled = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 06", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Counts ticks until ArticlesDelai is reached, then shows frmArticle dialogs one after
        /// another for the page at imageIndex and stops its own timer. Each popup round is
        /// therefore started explicitly by a page change, a thumbnail click, a presentation step or
        /// AfficherPremierePage. The count is compared with ==, so every start of the timer in this
        /// class first resets the counter to 0.
        /// </summary>
        private void timerPopupArticle_Tick(object sender, EventArgs e)
        {
            try
            {
                _timerPopupArticleSecondes++;

                if (_timerPopupArticleSecondes == _delaiPopupArticle)
                {
                    _timerPopupArticleSecondes = 0;

                    // A skipped round during configuration, or while msgboxagba is set, has
                    // already reset the counter and leaves the timer running, so the next attempt
                    // comes ArticlesDelai seconds later.
                    if (_configuration_en_cours)
                    {
                        return;
                    }

                    // Verification pour pas qu'elle affiche par dessus une fenetre reservation
                    bool msgBoxOuverte = (bool?)Application.Current.Properties["msgboxagba"] == true;

                    // msgboxagba is unboxed as bool?, so an absent key counts as false.
                    if (msgBoxOuverte)
                    {
                        return;
                    }

                    // Works on an array copy of pictos, so the static list may change while
                    // dialogs are open without breaking these loops.
                    Picto[] listePictos = pictos.ToArray();
                    _fermeeParForce = false;
                    int rang = 0;
                    int numeroPrecedent = 0;

                    // les articles de l'image affichée
                    foreach (Picto picto in listePictos)
                    {
                        // The first pass covers the articles of the page on screen (Numero ==
                        // imageIndex + 1), ranked 1, 2, 3 in list order. With articleIndex 0 each
                        // one is shown in turn; otherwise only the one whose rank equals
                        // articleIndex is shown, and the loop ends. A forced close or an open
                        // frmAccueil stops further dialogs.
                        if (!_fermeeParForce && frmAccueil == null && picto.Numero == imageIndex + 1)
                        {
                            if (numeroPrecedent != picto.Numero)
                            {
                                numeroPrecedent = picto.Numero;
                                rang = 1;
                            }
                            else
                            {
                                rang++;
                            }

                            if (articleIndex == 0)
                            {
                                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                                frmArticle = new frmArticle(picto);
                                frmArticle.Owner = this;
                                // ShowDialog runs a nested dispatcher loop, so
                                // timerEcranAccueil_Tick keeps ticking and may close this dialog,
                                // setting _fermeeParForce and nulling frmArticle; that is why
                                // frmArticle is tested for null below.
                                frmArticle.ShowDialog();
                                if (!_fermeeParForce)
                                {
                                    Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                                }
                                if (frmArticle != null)
                                {
                                    frmArticle.Close();
                                    frmArticle = null;
                                }
                            }
                            else if (articleIndex == rang)
                            {
                                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                                frmArticle = new frmArticle(picto);
                                frmArticle.Owner = this;
                                frmArticle.ShowDialog();
                                if (!_fermeeParForce)
                                {
                                    Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                                }
                                if (frmArticle != null)
                                {
                                    frmArticle.Close();
                                    frmArticle = null;
                                }
                                break;
                            }
                        }
                    }

                    // les autres articles de la page ou de la categorie
                    if (articleIndex > 0 && !_fermeeParForce && frmAccueil == null)
                    {
                        // The second pass runs only after a thumbnail click. With Montrer.Page it
                        // shows the page's other articles; with Montrer.Categorie it shows every
                        // article of every page, skipping the clicked one by its page and rank.
                        // Ranks here restart at each change of Numero across the whole list,
                        // matching the ranks ChargerMenu puts in the thumbnail tags.
                        if (config.Configuration.Montrer == Montrer.Categorie || config.Configuration.Montrer == Montrer.Page)
                        {
                            rang = 0;
                            numeroPrecedent = 0;
                            foreach (Picto picto in listePictos)
                            {
                                if (numeroPrecedent != picto.Numero)
                                {
                                    numeroPrecedent = picto.Numero;
                                    rang = 1;
                                }
                                else
                                {
                                    rang++;
                                }

                                if (!_fermeeParForce && (picto.Numero == imageIndex + 1 || config.Configuration.Montrer == Montrer.Categorie))
                                {
                                    // Example: after clicking 3.02 with Montrer.Categorie, every
                                    // article in pictos order except page 3, rank 2 is shown.
                                    if (articleIndex != rang || picto.Numero != imageIndex + 1)
                                    {
                                        Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                                        frmArticle = new frmArticle(picto);
                                        frmArticle.Owner = this;
                                        frmArticle.ShowDialog();
                                        if (!_fermeeParForce)
                                        {
                                            Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                                        }
                                        if (frmArticle != null)
                                        {
                                            frmArticle.Close();
                                            frmArticle = null;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    Array.Clear(listePictos, 0, listePictos.Length);
                    listePictos = null;
                    // articleIndex goes back to 0 so the next round, e.g. after a swipe, shows all
                    // articles of its page.
                    articleIndex = 0;

                    // After a forced close the timer keeps running, so another round falls due
                    // ArticlesDelai seconds later; it does nothing while frmAccueil is open.
                    if (!_fermeeParForce)
                    {
                        _timerPopupArticle.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 07", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Runs every second. It restarts the program after midnight when RedemarrerMinuit is set,
        /// returns to the frmAccueil dialog after a period without input, and advances a running
        /// presentation by one page.
        /// </summary>
        private void timerEcranAccueil_Tick(object sender, EventArgs e)
        {
            try
            {
                // vérification si la date courante est egale à la date initiale (Reset de l'historique au changement de jour apres minuit)
                if (DateTime.Now > date_demarrage.AddDays(1) && config.Configuration.RedemarrerMinuit)
                {
                    // Starts a new process from this assembly's file and ends the current one with
                    // exit code 0. The start day's midnight plus one day means a start at 14:00
                    // restarts on the first tick after the following midnight.
                    Process.Start(Assembly.GetExecutingAssembly().Location);
                    Environment.Exit(0);
                }

                // The tick counter is reset only when the home screen is shown, so once past the
                // threshold the idle check below runs on every tick.
                _timerAccueilSecondes++;

                // DISPLAY MESSAGE BOX
                if (_timerAccueilSecondes > (_delaiEcranAccueil + _delaiPopupArticle))
                {
                    // Both conditions use AccueilDelai + ArticlesDelai; with 15 + 3 = 18, that
                    // means at least 19 ticks since the last home screen and more than 18 seconds
                    // since utilisateur_actif was last stamped.
                    bool msgBoxOuverte = (bool?)Application.Current.Properties["msgboxagba"] == true;
                    // Window_Loaded sets utilisateur_actif before this timer starts, so the
                    // unboxing cast finds a DateTime.
                    DateTime derniere_utilisation = (DateTime)Application.Current.Properties["utilisateur_actif"];
                    double utilisateur_absent_sec = DateTime.Now.Subtract(derniere_utilisation).TotalSeconds;

                    if (!msgBoxOuverte && !_configuration_en_cours && utilisateur_absent_sec > (_delaiEcranAccueil + _delaiPopupArticle) && frmAccueil == null)
                    {
                        if (frmArticle != null && frmArticle.Visibility == Visibility.Visible)
                        {
                            // Closing an open popup first, with _fermeeParForce set, makes the
                            // popup tick end its loops and skip its own activity stamp when that
                            // dialog's ShowDialog returns.
                            _fermeeParForce = true;
                            frmArticle.Close();
                            frmArticle = null;
                        }

                        // On place à l'écran d'accueil le plus rapidement possible
                        VerticalPanel.Children.Clear();
                        // The menu and the page are emptied before the dialog opens; this method
                        // does not rebuild the menu.
                        MainFrame.Navigate("");
                        frmAccueil = new frmAccueil();
                        frmAccueil.Owner = this;
                        frmAccueil.ACTUALISER = frmConfiguration != null;
                        frmAccueil.ShowDialog();
                        frmAccueil.Close();
                        frmAccueil = null;
                        // With a presentation running, -1 lets the next presentation step land on
                        // index 0, the first page.
                        imageIndex = (bool?)Application.Current.Properties["presentation_en_cours"] == true ? -1 : 0;
                        Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

                        _timerAccueilSecondes = 0;
                    }
                }

                // la présentation
                if (pages.Count > 0 && imageIndex < pages.Count - 1)
                {
                    // A presentation step happens only while presentation_en_cours is true and the
                    // popup timer is idle, i.e. once the previous page's popup round has finished.
                    // It stops at the last page, since imageIndex must be below pages.Count - 1.
                    if ((bool?)Application.Current.Properties["presentation_en_cours"] == true && !_timerPopupArticle.IsEnabled)
                    {
                        imageIndex++;
                        MainFrame.Navigate(new Page1(pages[imageIndex]));

                        if (config.Configuration.JouerUnSon)
                        {
                            _SoundPlayer.Play();
                        }

                        foreach (var child in VerticalPanel.Children)
                        {
                            if (child.GetType() == typeof(StackPanel))
                            {
                                StackPanel p1 = (StackPanel)child;
                                if (Math.Floor((decimal)p1.Tag) == imageIndex + 1)
                                {
                                    Point transformPoint = p1.TransformToAncestor(VerticalPanel).Transform(new Point(0, 0));
                                    svViewer.ScrollToVerticalOffset(transformPoint.Y);
                                    p1 = null;
                                    break;
                                }
                                p1 = null;
                            }
                        }

                        // Wait keeps the dispatcher running for 3 seconds before the popup
                        // countdown for the new page starts.
                        Wait(3000);

                        _timerPopupArticleSecondes = 0;
                        _timerPopupArticle.Start();
                        Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 08", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        // Cette fonction actualise soit  : couleur/image fond
        //                                  dimensions fonte et marges, etc
        //                  dans la liste de droite
        public void RechargerMenu()
        {
            // Takes the configuration published by other windows, then repaints the menu. svViewer
            // gets the plain colour and VerticalPanel the background image, with the same texture
            // and path rules as Window_Loaded.
            config = (Config)Application.Current.Properties["config"];
            Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

            Color backcolor = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.arriere_plan_couleur);
            svViewer.Background = new SolidColorBrush(backcolor);

            string imgname;

            string[] Dossiertextures = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Images\Textures"), "*.png", SearchOption.TopDirectoryOnly);
            Array.Sort(Dossiertextures);
            if (Dossiertextures != null && config.Configuration.Menu.arriere_plan_motif > 0 && config.Configuration.Menu.arriere_plan_motif <= Dossiertextures.Length)
            {
                imgname = Dossiertextures[config.Configuration.Menu.arriere_plan_motif - 1];
            }
            else
            {
                imgname = config.Configuration.Menu.arriere_plan_image;
            }
            Array.Clear(Dossiertextures, 0, Dossiertextures.Length);

            string tmpnomimg = "";
            if (imgname.StartsWith(@"\"))
            {
                tmpnomimg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Images" + imgname);
            }
            else
            {
                tmpnomimg = imgname;
            }

            if (File.Exists(tmpnomimg))
            {
                BitmapImage myBitmapImage = new BitmapImage();
                myBitmapImage.BeginInit();
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                myBitmapImage.UriSource = new Uri(tmpnomimg);
                myBitmapImage.EndInit();

                ImageBrush myBrush = new System.Windows.Media.ImageBrush(myBitmapImage);
                myBrush.Stretch = System.Windows.Media.Stretch.None;
                myBrush.AlignmentX = System.Windows.Media.AlignmentX.Left;
                myBrush.AlignmentY = System.Windows.Media.AlignmentY.Top;

                if (config.Configuration.Menu.arriere_plan_centrer)
                {
                    myBrush.AlignmentX = System.Windows.Media.AlignmentX.Center;
                }
                if (config.Configuration.Menu.arriere_plan_etirer)
                {
                    myBrush.Stretch = System.Windows.Media.Stretch.Fill;
                }
                if (config.Configuration.Menu.arriere_plan_remplire)
                {
                    myBrush.Stretch = System.Windows.Media.Stretch.UniformToFill;
                }
                if (config.Configuration.Menu.arriere_plan_repeter || config.Configuration.Menu.arriere_plan_motif > 0)
                {
                    myBrush.TileMode = System.Windows.Media.TileMode.Tile;
                    myBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                    myBrush.Viewport = new System.Windows.Rect(0, 0, myBrush.ImageSource.Width, myBrush.ImageSource.Height);
                }
                VerticalPanel.Background = myBrush;
            }
            else
            {
                VerticalPanel.Background = new SolidColorBrush(backcolor);
            }

            // The menu is rebuilt only when pictos has items; with an empty list, the previous
            // thumbnails stay.
            if (pictos.Count > 0)
            {
                VerticalPanel.Children.Clear();
                ChargerMenu();
            }

            // Hides the configuration and close buttons when every category is finished, and never
            // shows them again. A missing categories folder counts as unfinished, while a folder
            // with no *_articles subfolders counts as finished.
            bool configuration = true;
            if ((new DirectoryInfo(JaltaVan)).Exists)
            {
                foreach (string dirs in Directory.GetDirectories(JaltaVan, "*_articles"))
                {
                    string dossier_articles = new DirectoryInfo(dirs).Name;
                    dossier_articles = dossier_articles.Substring(0, dossier_articles.Length - 9);
                    IniFile cat = new IniFile(Path.Combine(JaltaVan, dossier_articles + ".ini"));
                    if (cat.GetValue("Infos categorie", "Configuration").ToLower() != "terminée")
                    {
                        configuration = false;
                        break;
                    }
                }
            }
            else
            {
                configuration = false;
            }

            if (configuration)
            {
                bouttonConfiguration.Visibility = System.Windows.Visibility.Hidden;
                bouttonFermer.Visibility = System.Windows.Visibility.Hidden;
            }
        }


        // Cette fonction actualise : les sons
        //                            "._delaiEcranAccueil"
        //                            "._delaiPopupArticle"
        //                            "._delaiPresentation"
        //                            le chemin des categories
        //                  puis effectue "AfficherPremierePage()"
        //                  puis effectue "RechargerMenu()"
        public void RechargerConfiguration()
        {
            // This test reads the config field as it stands before the reload a few lines below.
            if (config.Configuration.JouerUnSon)
            {
                if (_SoundPlayer != null)
                {
                    // The previous player is disposed before being replaced; when JouerUnSon is
                    // false, any existing player is kept.
                    _SoundPlayer.Dispose();
                }

                _SoundPlayer = new SoundPlayer();

                string chemin = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (File.Exists(Path.Combine(chemin, "JaltaVan", "Son1.wav")))
                {
                    _SoundPlayer.SoundLocation = Path.Combine(chemin, "JaltaVan", "Son1.wav");
                }
                else
                {
                    _SoundPlayer.SoundLocation = @"page05.wav";
                }
            }

            config = (Config)Application.Current.Properties["config"];

            // The direction follows the current UI culture, which the constructor set from the
            // language.
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
            }

            // The menu width sets both panels and MainFrame's left margin, so a largeur of 300
            // places the page 300 units from the left edge.
            LeftPanel.Width = config.Configuration.Menu.largeur;
            VerticalPanel.Width = config.Configuration.Menu.largeur;
            MainFrame.Margin = new System.Windows.Thickness(config.Configuration.Menu.largeur, 0, 0, 0);

            Color frameborder = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.cadre_couleur);
            MainFrame.BorderBrush = new SolidColorBrush(frameborder);
            MainFrame.BorderThickness = new Thickness(config.Configuration.Menu.cadre_epaisseur);

            _delaiEcranAccueil = config.Configuration.AccueilDelai;
            _delaiPopupArticle = config.Configuration.ArticlesDelai;
            _delaiPresentation = config.Configuration.PresentationDelai;
            // The categories path is replaced before RechargerMenu scans it for finished
            // categories.
            JaltaVan = config.Configuration.CheminCategories;

            // AfficherPremierePage restarts the popup countdown; RechargerMenu then repaints the
            // menu and rebuilds it from pictos.
            AfficherPremierePage();
            RechargerMenu();
        }


        private void ChargerMenu()
        {
            // Old thumbnails are cleared only when pictos has items, and each button is first
            // passed to RemoveRoutedEventHandlers with Button.ClickEvent.
            if (pictos.Count > 0)
            {
                foreach (var child in VerticalPanel.Children)
                {
                    if (child.GetType() == typeof(StackPanel))
                    {
                        foreach (var button in ((StackPanel)child).Children.OfType<Button>())
                        {
                            button.RemoveRoutedEventHandlers(Button.ClickEvent);
                        }
                    }
                }
                VerticalPanel.Children.Clear();
            }

            // The menu is scrolled back to the top before it is rebuilt.
            svViewer.ScrollToVerticalOffset(0.0);

            // même image
            int compteur = 0;
            // compteur is the article's rank within its page; it is reset to 1 whenever Numero
            // differs from the previous item's.
            int previous = 0;

            foreach (var item in pictos)
            {
                string nom = item.Nom;
                BitmapImage image = item.Image;
                string titre = item.Titre;
                string description = item.Description;

                StackPanel p1 = new StackPanel();

                // **********

                Image imageMiniature = new Image();
                imageMiniature.Source = image;
                imageMiniature.Stretch = Stretch.Uniform;
                // Thumbnails are 230 units wide and at most 200 high, scaled uniformly; the
                // centred transform origin makes the click animation grow from the middle.
                imageMiniature.Width = 230;
                imageMiniature.MaxHeight = 200;
                imageMiniature.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);

                Button boutonMiniature = new Button();
                boutonMiniature.Content = imageMiniature;
                boutonMiniature.Style = this.Resources["BouttonSansBordure"] as Style;
                // ZIndex 99 keeps the button above the other children of its panel, so a scaled
                // thumbnail draws over the title and text below it.
                Panel.SetZIndex(boutonMiniature, 99);

                // là on gère s'il y a plusieurs articles par image
                if (previous == item.Numero)
                {
                    compteur++;
                }
                else
                {
                    compteur = 1;
                }
                previous = item.Numero;

                // Encodes the page number plus the article's rank on that page, in the two decimal
                // places (ranks 1 to 99): the second article of page 3 gives 3 + 2 × 0.01 = 3.02,
                // the tenth 3.1. The double-to-decimal conversion keeps 15 significant digits, so
                // the value comes back as exactly 3.02.
                boutonMiniature.Tag = (decimal)(item.Numero + ((double)compteur * 0.01));
                // The panel carries the same tag, which the swipe and presentation code floor to
                // find a page's first panel.
                p1.Tag = (decimal)(item.Numero + ((double)compteur * 0.01));

                boutonMiniature.Click += (ss, ee) =>
                {
                    try
                    {
                        Application.Current.Properties["presentation_en_cours"] = false;
                        Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

                        // The click acts only while _caGlisse is still true, that is when the
                        // press began in the menu and no vertical swipe has used it.
                        if (_caGlisse)
                        {
                            decimal valeurTag = (decimal)((Button)ss).Tag;

                            // Example: a tag of 3.02 gives numeroPage 3 and a remainder of 0.02.
                            int numeroPage = (int)Math.Abs(valeurTag);
                            valeurTag = valeurTag - (decimal)numeroPage;

                            decimal i; // position de l'image dans la liste de droite
                            // The two decimal places are the rank, whatever the culture's
                            // separator: 0.02 gives 2 and 0.1 (rank 10) gives 10.
                            i = valeurTag * 100;

                            if (pages.Count > numeroPage - 1)
                            {
                                MainFrame.Navigate(new Page1(pages[numeroPage - 1]));

                                if (config.Configuration.JouerUnSon)
                                {
                                    _SoundPlayer.Play();
                                }
                            }

                            ScaleTransform st = new ScaleTransform();
                            imageMiniature.RenderTransform = st;
                            // Scales the thumbnail to 130% over 300 ms and back, using the same
                            // animation on both axes.
                            System.Windows.Media.Animation.DoubleAnimation myDoubleAnimation = new System.Windows.Media.Animation.DoubleAnimation(1, 1.3, TimeSpan.FromMilliseconds(300));
                            myDoubleAnimation.AutoReverse = true;
                            st.BeginAnimation(ScaleTransform.ScaleXProperty, myDoubleAnimation);
                            st.BeginAnimation(ScaleTransform.ScaleYProperty, myDoubleAnimation);


                            // Setting imageIndex to the page and articleIndex to the rank makes
                            // the popup tick show this article first, ArticlesDelai seconds later,
                            // then others as Montrer allows.
                            imageIndex = numeroPage - 1;
                            articleIndex = (int)i;

                            _timerPopupArticleSecondes = 0;
                            _timerPopupArticle.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message, "MainWindow : 09", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                };

                boutonMiniature.Margin = new System.Windows.Thickness(0, config.Configuration.EspaceDevant1, 0, 0);

                p1.Children.Add(boutonMiniature);

                // **********

                if (nom.Length > 0)
                {
                    // Title block, built only for a non-empty Nom; its colours, font and shadow
                    // come from the Menu section of the config.
                    Color titlecolor = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.titre_couleur);
                    Color titlebackcolor = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.titre_fond);

                    // **********

                    TextBlock bl = new TextBlock();
                    bl.TextWrapping = TextWrapping.Wrap;
                    bl.Text = nom;
                    bl.Padding = new Thickness(10, 0, 10, 0);
                    bl.FontWeight = FontWeights.Bold;
                    bl.FontFamily = new System.Windows.Media.FontFamily(config.Configuration.Menu.titre_fonte);
                    bl.FontSize = config.Configuration.Menu.titre_taille;
                    bl.Foreground = new SolidColorBrush(titlecolor);
                    bl.HorizontalAlignment = HorizontalAlignment.Center;
                    bl.TextAlignment = TextAlignment.Center;

                    // on s'assure que la phrase finisse par un mot entier
                    if (config.Configuration.MaxTitreArticle > 0)
                    {
                        // A title at least MaxTitreArticle long is cut at the first space at or
                        // after that index, so no word is split: with a limit of 10, "Tapis
                        // berbère en laine" becomes "Tapis berbère". With no later space the text
                        // stays whole, and no ellipsis is added.
                        string s = bl.Text;
                        int minlength = config.Configuration.MaxTitreArticle;
                        if (s != null && s.Length >= minlength)
                        {
                            // on ajoute un caractère après minlength jusqu'à trouver un espace pour nepas couper un mot :
                            if (s.IndexOf(" ", minlength) != -1)
                            {
                                s = s.Substring(0, s.IndexOf(" ", minlength));
                            }
                        }
                        bl.Text = s;
                    }

                    // A shadow number n uses the window resource "dropShadow" + n and the config
                    // entry Ombres[n - 1], e.g. 2 uses dropShadow2 and Ombres[1]. The configured
                    // direction is mirrored as 180 minus its value, and a title with a shadow gets
                    // no background colour.
                    int numeroOmbreTitre = config.Configuration.Menu.titre_ombre;
                    if (numeroOmbreTitre > 0)
                    {
                        DropShadowEffect e = this.Resources["dropShadow" + numeroOmbreTitre.ToString()] as DropShadowEffect;
                        e.ShadowDepth = config.Configuration.Ombres[numeroOmbreTitre - 1].Distance;
                        e.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[numeroOmbreTitre - 1].Couleur);
                        e.Direction = 180 - config.Configuration.Ombres[numeroOmbreTitre - 1].Direction;
                        e.BlurRadius = config.Configuration.Ombres[numeroOmbreTitre - 1].Flou;
                        e.Opacity = config.Configuration.Ombres[numeroOmbreTitre - 1].Opacite;
                        bl.Effect = e;
                    }
                    else
                    {
                        bl.Background = new SolidColorBrush(titlebackcolor);
                    }

                    p1.Children.Add(bl);

                }

                // **********

                string texte = "";
                // Les_Deux shows the title when it is non-empty, else the description; any other
                // setting leaves the text empty, and no label is added.
                if (config.Configuration.TitreSiDisponible == VoirMenu.Titre)
                {
                    texte = titre;
                }
                else if (config.Configuration.TitreSiDisponible == VoirMenu.Description)
                {
                    texte = description;
                }
                else if (config.Configuration.TitreSiDisponible == VoirMenu.Les_Deux)
                {
                    texte = titre.Length > 0 ? titre : description;
                }

                if (texte.Length > 0)
                {
                    Color descbackcolor1 = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_fond1);
                    Color descbackcolor2 = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_fond2);
                    Color desccolor = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_couleur);
                    Color descborder = (Color)ColorConverter.ConvertFromString(config.Configuration.Menu.description_bordure);

                    // The label background runs from description_fond1 to description_fond2 along
                    // the brush's default diagonal, top-left to bottom-right.
                    LinearGradientBrush myBrush = new LinearGradientBrush();
                    myBrush.GradientStops.Add(new GradientStop(descbackcolor1, 0.0));
                    myBrush.GradientStops.Add(new GradientStop(descbackcolor2, 1.0));

                    // **********

                    System.Windows.Controls.Label l1 = new System.Windows.Controls.Label();
                    l1.BorderBrush = new SolidColorBrush(descborder);
                    l1.Padding = new Thickness(10, 10, 10, 10);
                    l1.Margin = new Thickness(4, 0, 4, 10);
                    l1.BorderThickness = new Thickness(config.Configuration.Menu.description_taille_bordure);
                    l1.Background = myBrush;
                    l1.Style = this.Resources["LabelArrondi"] as Style;

                    TextBlock bl2 = new TextBlock();
                    bl2.MaxHeight = 200;
                    // Text taller than 200 units is cut at a word with an ellipsis, in addition to
                    // the MaxDescriptionArticle cut below.
                    bl2.TextTrimming = TextTrimming.WordEllipsis;
                    bl2.TextWrapping = TextWrapping.Wrap;
                    bl2.Text = texte;
                    bl2.Foreground = new SolidColorBrush(desccolor);
                    bl2.FontSize = config.Configuration.Menu.description_taille;
                    bl2.FontFamily = new System.Windows.Media.FontFamily(config.Configuration.Menu.description_fonte);

                    // on s'assure que la phrase finisse par un mot entier
                    if (config.Configuration.MaxDescriptionArticle > 0)
                    {
                        // Same whole-word cut as for the title, with MaxDescriptionArticle as the
                        // limit.
                        string s = bl2.Text;
                        int minlength = config.Configuration.MaxDescriptionArticle;
                        if (s != null && s.Length >= minlength)
                        {
                            // on ajoute un caractère après minlength jusqu'à trouver un espace pour nepas couper un mot :
                            if (s.IndexOf(" ", minlength) != -1)
                            {
                                s = s.Substring(0, s.IndexOf(" ", minlength));
                            }
                        }
                        bl2.Text = s;
                    }

                    int numeroOmbreDescription = config.Configuration.Menu.description_ombre;
                    if (numeroOmbreDescription > 0)
                    {
                        // Same shadow mapping as for the title; without a shadow, the label keeps
                        // its gradient background.
                        DropShadowEffect e = this.Resources["dropShadow" + numeroOmbreDescription.ToString()] as DropShadowEffect;
                        e.ShadowDepth = config.Configuration.Ombres[numeroOmbreDescription - 1].Distance;
                        e.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[numeroOmbreDescription - 1].Couleur);
                        e.Direction = 180 - config.Configuration.Ombres[numeroOmbreDescription - 1].Direction;
                        e.BlurRadius = config.Configuration.Ombres[numeroOmbreDescription - 1].Flou;
                        e.Opacity = config.Configuration.Ombres[numeroOmbreDescription - 1].Opacite;
                        bl2.Effect = e;
                    }

                    l1.Content = bl2;
                    p1.Children.Add(l1);

                }
                // **********

                VerticalPanel.Children.Add(p1);
                image = null;
            }

        }




        // affichage du premier diaporama

        public void AfficherPremierePage()
        {
            // Shows page 1 and starts a popup round. During a presentation, imageIndex becomes -1,
            // so the round looks for articles numbered 0, finds none and stops; the presentation
            // tick then moves to index 0.
            imageIndex = (bool?)Application.Current.Properties["presentation_en_cours"] == true ? -1 : 0;
            if (pages.Count > 0)
            {
                MainFrame.Navigate(new Page1(pages[0]));

                if (config.Configuration.JouerUnSon)
                {
                    _SoundPlayer.Play();
                }
            }
            _timerPopupArticleSecondes = 0;
            _timerPopupArticle.Start();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Removing with a new delegate works because delegates for the same method and target
            // compare equal; the process then ends with exit code 0.
            _timerPopupArticle.Tick -= new EventHandler(timerPopupArticle_Tick);
            _timerAccueil.Tick -= new EventHandler(timerEcranAccueil_Tick);
            _timerPopupArticle.Stop();
            _timerAccueil.Stop();

            Environment.Exit(0);
        }

        private void Wait(double milliseconds)
        {
            // Blocks the caller for the given milliseconds while the dispatcher keeps processing
            // input, rendering and timer ticks. A background thread sleeps, then ends the pushed
            // frame by setting Continue to false.
            DispatcherFrame frame = new DispatcherFrame();
            new Thread(new ThreadStart(() =>
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(milliseconds));
                frame.Continue = false;
            })).Start();
            Dispatcher.PushFrame(frame);
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Key, touch and mouse handlers stamp utilisateur_actif, which the home-screen tick
            // compares with the clock.
            Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
        }


        private void MainFrame_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

        private void Window_TouchDown(object sender, TouchEventArgs e)
        {
            Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
        }

        private void Window_TouchMove(object sender, TouchEventArgs e)
        {
            Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
        }

        /// <summary>
        /// Opens the configuration dialog with argument 0, then shows frmAccueil with ACTUALISER
        /// set to true.
        /// </summary>
        private void BouttonConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Application.Current.Properties["presentation_en_cours"] = false;
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

                _configuration_en_cours = true;
                Topmost = false;
                frmConfiguration = new frmConfiguration(0);
                if (frmConfiguration.Width >= System.Windows.SystemParameters.WorkArea.Width)
                {
                    frmConfiguration.Width = System.Windows.SystemParameters.WorkArea.Width;
                }
                frmConfiguration.ShowDialog();
                frmConfiguration.Close();
                Topmost = thisTopmost;
                _configuration_en_cours = false;

                frmAccueil = new frmAccueil();
                frmAccueil.Owner = this;
                // ACTUALISER is read before frmConfiguration is set to null on the next line,
                // which is what makes it true here; swapping the two lines would make it false.
                frmAccueil.ACTUALISER = frmConfiguration != null;
                frmConfiguration = null;
                frmAccueil.ShowDialog();
                frmAccueil.Close();
                frmAccueil = null;
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 12", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        private void VerticalPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Properties["presentation_en_cours"] = false;
        }

        private void BouttonFermer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

                SystemSounds.Question.Play();
                // OK ends the process at once with exit code 1, without closing the window; Cancel
                // only closes the question.
                MsgBox msg = new MsgBox
                {
                    OK_ANNULER = true,
                    IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png",
                    TITRE = Messages.QUESTION,
                    MESSAGE = Messages.FERMER_PROGRAMME
                };
                var resultat = msg.ShowDialog();
                if (resultat == true)
                {
                    Environment.Exit(1);
                }
                msg.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "MainWindow : 11", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is always cancelled, so the window cannot be closed the usual way. The
            // process ends through Environment.Exit in the close button, the startup dialogs or
            // the midnight restart.
            e.Cancel = true;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }
    }
}
