/*
 * Lets the user choose one of four form types (reservation, contact, survey or purchase) for the
 * article selected in the list box, then opens PageAjouterFormulaire in the tab at index 3. The
 * constructor highlights the button that matches the article's Formulaire number. It also switches
 * off hit testing on every non-Frame child of the categories page grid in tab 1. RendreActif turns
 * those children back on whenever this page closes or hands off. Before any form page opens, a
 * public key file must exist under the application data folder; if it does not,
 * GenerationCleSecurite walks the user through validating a key pair already on a removable drive
 * or creating a new one, and AllData is the XML record written to both key files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Media;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Serialization;
using Path = System.IO.Path;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageChoixFormulaire.xaml
    /// </summary>
    public partial class PageChoixFormulaire : Page
    {
        /// <summary>
        /// Reused by every dialog in GenerationCleSecurite: each step assigns a fresh MsgBox, so
        /// the field only ever holds the last dialog shown.
        /// </summary>
        MsgBox msgBox;

        /// <summary>
        /// Frame hosting this page; it is hidden once a form type is chosen or the page is closed.
        /// </summary>
        Frame _frame;
        /// <summary>
        /// Kept so it can be passed on by ref to PageAjouterFormulaire; its SelectedItem must be an
        /// Article.
        /// </summary>
        ListBox _listbox;
        /// <summary>
        /// Tab control whose item 1 holds the categories page and item 3 the form editing frame;
        /// both indexes are used without bounds checks.
        /// </summary>
        TabControl _tab;
        /// <summary>
        /// Stored only so it can be forwarded unchanged to PageAjouterFormulaire, together with
        /// _categorie.
        /// </summary>
        int _numeroPage;
        String _categorie;

        /// <summary>
        /// If no Article is selected, the cast at 65 yields null and the exception ends in the
        /// catch with code 01. The catch also skips the highlighting and the locking of the
        /// categories grid.
        /// </summary>
        public PageChoixFormulaire(TabControl tab, Frame frame, string categorie, int numeroPage, ref ListBox listbox)
        {
            InitializeComponent();

            try
            {
                _tab  = tab;
                _frame = frame;
                _listbox = listbox;
                _categorie = categorie;
                _numeroPage = numeroPage;

                // The Langue property must already be set on the application; a missing entry
                // makes ToString throw, and the error goes to the catch.
                string langue = Application.Current.Properties["Langue"].ToString();

                // An Arabic interface ticks the checkbox and mirrors the whole page to
                // right-to-left layout.
                ArabicCheckBox.IsChecked = (langue == "ar" ? true : false);
                if (langue == "ar")
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }

                // Comme les boutons sont sur un grid external au Frame, ils ne respectent pas le style
                btnFermer.Style = this.FindResource(ToolBar.ButtonStyleKey) as Style;

                // Labels des boutons
                LabelReservation.Content = Messages.RESERVATION;
                LabelContact.Content = Messages.CONTACT;
                LabelSondage.Content = Messages.SONDAGE;
                LabelAchat.Content = Messages.ACHAT;

                // The article's form number selects the button to highlight; for example, 3 gives
                // btnSondage a black border and bisque background, and any value outside 1 to 4
                // leaves all four buttons plain.
                int numeroFormulaire = (_listbox.SelectedItem as Article).Formulaire;

                switch (numeroFormulaire)
                {
                    case 1:
                        btnReservation.BorderBrush = Brushes.Black;
                        btnReservation.Background = Brushes.Bisque;
                        break;
                    case 2:
                        btnContact.BorderBrush = Brushes.Black;
                        btnContact.Background = Brushes.Bisque;
                        break;
                    case 3:
                        btnSondage.BorderBrush = Brushes.Black;
                        btnSondage.Background = Brushes.Bisque;
                        break;
                    case 4:
                        btnAchat.BorderBrush = Brushes.Black;
                        btnAchat.Background = Brushes.Bisque;
                        break;
                }

                // Walks tab 1, then its Frame, then the PageConfCategories page, then its root
                // Grid; RendreActif repeats the same chain, and any step of the wrong type yields
                // null and throws.
                TabItem ongletCategories = _tab.Items[1] as TabItem;
                Frame frameCategories = ongletCategories.Content as Frame;
                PageConfCategories pageCategories = frameCategories.Content as PageConfCategories;
                Grid grid = pageCategories.Content as Grid;

                // Blocks clicks on the categories grid while this page is open, except for
                // children whose exact type is Frame. A subclass of Frame would still be blocked
                // because the check compares types exactly.
                foreach (UIElement uie in grid.Children)
                {
                    uie.IsHitTestVisible = false;

                    if (uie.GetType() == typeof(Frame))
                    {
                        uie.IsHitTestVisible = true;
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageChoixFormulaire : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// All four form handlers are identical apart from the form type string given to
        /// PageAjouterFormulaire and the error code shown on failure.
        /// </summary>
        private void BtnReservation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Création de la clé de sécurité
                string cheminFichierCle = Path.Combine(
                    Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData), "JaltaVan", "PublicKey.xml");

                // When the key file is missing, the dialog flow runs. It can end without writing
                // the file, for example on cancel.
                if (!File.Exists(cheminFichierCle))
                {
                    GenerationCleSecurite();
                }

                // Checked again after the dialog flow, so a cancelled or failed key setup leaves
                // this page open and nothing else happens.
                if (File.Exists(cheminFichierCle))
                {
                    // Selects the form tab and navigates its frame to a new form page, passing
                    // along the category, page number, list box and tab control this page
                    // received.
                    TabItem ti3 = _tab.Items[3] as TabItem;
                    ti3.IsSelected = true;

                    (ti3.Content as Frame).Navigate(new PageAjouterFormulaire("Reservation", _frame, _categorie, _numeroPage, ref _listbox, _tab));
                    // Hides the host frame and unlocks the categories grid, just as the Fermer
                    // button does.
                    _frame.Visibility = Visibility.Hidden;

                    RendreActif();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageChoixFormulaire : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same flow as the reservation handler, opening the form page with the Contact type.
        /// </summary>
        private void BtnContact_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Création de la clé de sécurité
                string cheminFichierCle = Path.Combine(
                    Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData), "JaltaVan", "PublicKey.xml");

                if (!File.Exists(cheminFichierCle))
                {
                    GenerationCleSecurite();
                }

                if (File.Exists(cheminFichierCle))
                {
                    TabItem ti3 = _tab.Items[3] as TabItem;
                    ti3.IsSelected = true;

                    (ti3.Content as Frame).Navigate(new PageAjouterFormulaire("Contact", _frame, _categorie, _numeroPage, ref _listbox, _tab));
                    _frame.Visibility = Visibility.Hidden;

                    RendreActif();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageChoixFormulaire : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same flow as the reservation handler, opening the form page with the Sondage type.
        /// </summary>
        private void BtnSondage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Création de la clé de sécurité
                string cheminFichierCle = Path.Combine(
                    Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData), "JaltaVan", "PublicKey.xml");

                if (!File.Exists(cheminFichierCle))
                {
                    GenerationCleSecurite();
                }

                if (File.Exists(cheminFichierCle))
                {
                    TabItem ti3 = _tab.Items[3] as TabItem;
                    ti3.IsSelected = true;

                    (ti3.Content as Frame).Navigate(new PageAjouterFormulaire("Sondage", _frame, _categorie, _numeroPage, ref _listbox, _tab));
                    _frame.Visibility = Visibility.Hidden;

                    RendreActif();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageChoixFormulaire : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same flow as the reservation handler, opening the form page with the Achat type.
        /// </summary>
        private void BtnAchat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Création de la clé de sécurité
                string cheminFichierCle = Path.Combine(
                    Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData), "JaltaVan", "PublicKey.xml");

                if (!File.Exists(cheminFichierCle))
                {
                    GenerationCleSecurite();
                }

                if (File.Exists(cheminFichierCle))
                {
                    TabItem ti3 = _tab.Items[3] as TabItem;
                    ti3.IsSelected = true;

                    (ti3.Content as Frame).Navigate(new PageAjouterFormulaire("Achat", _frame, _categorie, _numeroPage, ref _listbox, _tab));
                    _frame.Visibility = Visibility.Hidden;

                    RendreActif();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageChoixFormulaire : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Closes the chooser without opening a form: hides the host frame and gives the categories
        /// grid its clicks back.
        /// </summary>
        private void BtnFermer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _frame.Visibility = Visibility.Hidden;
                RendreActif();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PageChoixFormulaire : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reverses the constructor's locking by enabling hit testing on every grid child, Frames
        /// included. It has no try block, so errors surface in the caller's catch.
        /// </summary>
        private void RendreActif()
        {
            TabItem ongletCategories = _tab.Items[1] as TabItem;
            Frame frameCategories = ongletCategories.Content as Frame;
            PageConfCategories pageCategories = frameCategories.Content as PageConfCategories;
            Grid grid = pageCategories.Content as Grid;

            foreach (UIElement uie in grid.Children)
            {
                uie.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Outer loop of dialogs: a notice (cancel exits), then a yes/no question. Answering no
        /// validates an existing key pair on a removable drive; answering yes creates a new pair on
        /// an empty drive. Only success copies PublicKey.xml into the application data folder.
        /// </summary>
        private void GenerationCleSecurite()
        {
            // Ends the outer loop. It is set on success and also on several exits that leave
            // without a key.
            bool fini = false;

            while (!fini)
            {
                SystemSounds.Exclamation.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = true;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                msgBox.TITRE = Messages.RGPD_CREATION_CLE;
                msgBox.MESSAGE = Messages.RGPD_VOUS_DEVEZ_CREER;
                // Cancelling the first notice leaves with no key file, so the calling handler does
                // nothing further.
                if (msgBox.ShowDialog() == false)
                {
                    break;
                }

                SystemSounds.Question.Play();
                msgBox = new MsgBox();
                msgBox.OK_ANNULER = true;
                msgBox.IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png";
                msgBox.TITRE = Messages.QUESTION;
                msgBox.MESSAGE = Messages.RGPD_VOULEZ_VOUS_CREER;
                // A no answer here is taken to mean the user already holds a key pair on a drive.
                if (msgBox.ShowDialog() == false)
                {
                    bool cleInseree = false;

                    while (!cleInseree)
                    {
                        // https://docs.microsoft.com/fr-fr/dotnet/api/system.io.drivetype
                        IEnumerable<DriveInfo> cleEnMemoire = DriveInfo.GetDrives().Where(drive => drive.IsReady && drive.DriveType == DriveType.Removable);

                        // Any ready removable drive sets cleInseree, even if none of them holds a
                        // valid pair; in that case the invalid-key message at 393 ends the method.
                        if (cleEnMemoire.Count() > 0)
                        {
                            cleInseree = true;

                            string drive = "";
                            string nom = "";
                            string date = "";

                            // Drives are tried in enumeration order; the first one that holds both
                            // files and passes both checks stops the scan through the break at
                            // 369.
                            foreach (DriveInfo d in cleEnMemoire)
                            {
                                drive = d.Name;

                                string cheminPrivateKey = Path.Combine(drive, "PrivateKey.xml");
                                string cheminPublicKey = Path.Combine(drive, "PublicKey.xml");

                                if (File.Exists(cheminPrivateKey) && File.Exists(cheminPublicKey))
                                {
                                    // The pair is validated by encrypting a fixed text with the
                                    // public key file and decrypting it with the private key file,
                                    // then comparing the password hash against the one stored in
                                    // the private file.
                                    RSACryptoServiceProvider rsa1 = new RSACryptoServiceProvider(1024);
                                    XmlSerializer xser1 = new XmlSerializer(typeof(AllData));
                                    AllData keyData1;
                                    using (FileStream stream1 = File.OpenRead(Path.Combine(drive, "PublicKey.xml")))
                                        keyData1 = (AllData)xser1.Deserialize(stream1);
                                    rsa1.ImportParameters(keyData1.RSAParameters);

                                    // Encrypt builds its own provider from the parameters, so rsa1
                                    // is only imported and cleared here.
                                    string encryptedData = Convert.ToBase64String(Encrypt("Bonjour le monde", keyData1.RSAParameters));

                                    rsa1.Clear();

                                    RSACryptoServiceProvider rsa2 = new RSACryptoServiceProvider(1024);
                                    XmlSerializer xser2 = new XmlSerializer(typeof(AllData));
                                    AllData keyData2;
                                    using (FileStream stream2 = File.OpenRead(Path.Combine(drive, "PrivateKey.xml")))
                                        keyData2 = (AllData)xser2.Deserialize(stream2);
                                    rsa2.ImportParameters(keyData2.RSAParameters);

                                    string decryptedData = Decrypt(Convert.FromBase64String(encryptedData), keyData2.RSAParameters);

                                    // Stays empty if the password dialog is cancelled, since no
                                    // hash is computed then.
                                    string saisieHash = "";

                                    SystemSounds.Beep.Play();
                                    msgBox = new MsgBox();
                                    msgBox.OK_ANNULER = true;
                                    msgBox.SAISIE_PASSE = true;
                                    msgBox.SAISIE1 = Messages.VOTRE_NOM + " : ";
                                    msgBox.SAISIE3 = Messages.SESAME + " : ";
                                    msgBox.IMAGE_SOURCE = "/Images/pixabay-settings-98446_640.png";
                                    msgBox.TITRE = Messages.RGPD_VERIFICATION_CLE;
                                    msgBox.MESSAGE = Messages.RGPD_SAISIR_LE_SESAME;
                                    if (msgBox.ShowDialog() == true)
                                    {
                                        string mdpMsgBox = msgBox.SAISIE3;
                                        // Formats the MD5 digest as uppercase hex without
                                        // separators, matching the format stored at creation. For
                                        // example, bytes 0A and FF become "0A-FF" from
                                        // BitConverter and then "0AFF".
                                        saisieHash = BitConverter.ToString((MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(mdpMsgBox)))).Replace("-", string.Empty);
                                    }
                                    // Both conditions must hold: the text survives the round trip
                                    // through the two key files, and the entered password hashes
                                    // to the stored value.
                                    if (decryptedData == "Bonjour le monde" && saisieHash == keyData2.Hash)
                                    {
                                        fini = true;

                                        // Name and date come from the public key file and are only
                                        // used in the acceptance message.
                                        nom = keyData1.Nom;
                                        date = keyData1.Date;

                                        string cheminFichierCleCible = Path.Combine(
                                        Environment.GetFolderPath(
                                        Environment.SpecialFolder.ApplicationData), "JaltaVan", "PublicKey.xml");

                                        // Overwrites any existing target; this copy is the file
                                        // the button handlers test for afterwards.
                                        File.Copy(Path.Combine(drive, "PublicKey.xml"), cheminFichierCleCible, true);
                                    }
                                }

                                // After a drive passes, the acceptance message is shown and the
                                // remaining drives are skipped.
                                if (fini)
                                {
                                    SystemSounds.Exclamation.Play();
                                    msgBox = new MsgBox();
                                    msgBox.OK_ANNULER = false;
                                    msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-ok-1976099_640.png";
                                    msgBox.TITRE = Messages.RGPD_VERIFICATION_CLE;
                                    msgBox.MESSAGE = string.Format(Messages.RGPD_CLE_ACCEPTEE, date, nom);
                                    msgBox.ShowDialog();
                                    break;
                                }
                            }
                        }

                        // Cas ou la clé n'a pas été trouvée
                        if (!cleInseree)
                        {
                            SystemSounds.Hand.Play();
                            msgBox = new MsgBox();
                            msgBox.OK_ANNULER = true;
                            msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png";
                            msgBox.TITRE = Messages.RGPD_VERIFICATION_CLE;
                            msgBox.MESSAGE = Messages.RGPD_INSERER_CLE;
                            // Cancelling here exits the inner loop with cleInseree false. The
                            // invalid-key message is skipped and the outer loop restarts from the
                            // first notice.
                            if (msgBox.ShowDialog() == false)
                            {
                                break;
                            }
                        }
                    }

                    // Clé non valide
                    if (cleInseree && !fini)
                    {
                        // Reached when at least one drive was present but none passed; returning
                        // directly stops the outer loop from asking again and leaves no key file.
                        SystemSounds.Asterisk.Play();
                        msgBox = new MsgBox();
                        msgBox.OK_ANNULER = false;
                        msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png";
                        msgBox.TITRE = Messages.ERREUR;
                        msgBox.MESSAGE = Messages.RGPD_CLE_INVALIDE;
                        msgBox.ShowDialog();

                        return;
                    }
                }
                else
                {
                    // Creation branch: encore ends this loop; fini is set alongside it so the
                    // outer loop ends too.
                    bool encore = false;

                    while (!encore)
                    {
                        SystemSounds.Exclamation.Play();
                        msgBox = new MsgBox();
                        msgBox.OK_ANNULER = true;
                        msgBox.IMAGE_SOURCE = "/Images/pixabay-sign-36071_640.png";
                        msgBox.TITRE = Messages.RGPD_CREATION_CLE;
                        msgBox.MESSAGE = Messages.RGPD_INSERER_CLE_VIDE;
                        // A cancel here falls through to 557, which ends both loops without
                        // creating a key.
                        if (msgBox.ShowDialog() == true)
                        {
                            // Il faut préparer le dossier CleSecurite
                            string drive = "";

                            // https://docs.microsoft.com/fr-fr/dotnet/api/system.io.drivetype
                            IEnumerable<DriveInfo> cleEnMemoire = DriveInfo.GetDrives().Where(d => d.IsReady && d.DriveType == DriveType.Removable);
                            // With several removable drives, drive ends up as the last one
                            // enumerated; for example, E:\ then F:\ gives F:\.
                            if (cleEnMemoire.Count() > 0)
                            {
                                encore = true;
                                foreach (DriveInfo d in cleEnMemoire)
                                {
                                    drive = d.Name;
                                }
                            }

                            // No ready removable drive was found, so the empty-drive prompt is
                            // shown again.
                            if (!encore)
                            {
                                // Boucle sur le msgBox de détection de clé vide
                                continue;
                            }

                            string cheminPrivateKey = Path.Combine(drive, "PrivateKey.xml");
                            string cheminPublicKey = Path.Combine(drive, "PublicKey.xml");

                            // Keys are written only when neither file is present; if either
                            // exists, the drive-full message ends the method.
                            if (!File.Exists(cheminPrivateKey) && !File.Exists(cheminPublicKey))
                            {
                                SystemSounds.Beep.Play();
                                msgBox = new MsgBox();
                                msgBox.OK_ANNULER = true;
                                msgBox.SAISIE_PASSE = true;
                                msgBox.SAISIE1 = Messages.VOTRE_NOM + " : ";
                                msgBox.SAISIE3 = Messages.SESAME + " : ";
                                msgBox.IMAGE_SOURCE = "/Images/pixabay-settings-98446_640.png";
                                msgBox.TITRE = Messages.RGPD_CREATION_CLE;
                                msgBox.MESSAGE = Messages.RGPD_SAISIR_SESAME;
                                // Cancelling the name and password dialog reaches 536, which ends
                                // both loops without writing anything.
                                if (msgBox.ShowDialog() == true)
                                {
                                    // Le regex du mot de passe
                                    string regexSesame = "((?=.*\\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[\\W]).{8,})";
                                    // The creation date is stored as text in the current culture's
                                    // short date format.
                                    string date = string.Format("{0:d}", DateTime.Now);

                                    string nom = msgBox.SAISIE1;
                                    string mdpMsgBox = msgBox.SAISIE3;

                                    // The password must contain at least one digit, one lowercase
                                    // letter, one uppercase letter and one non-word character, and
                                    // be eight or more characters long; "Abcdef1!" passes,
                                    // "abcdef1!" fails for lacking an uppercase letter. The name
                                    // must contain a non-whitespace character.
                                    if (Regex.IsMatch(mdpMsgBox, regexSesame) && nom.Trim() != string.Empty)
                                    {
                                        SystemSounds.Asterisk.Play();
                                        msgBox = new MsgBox();
                                        msgBox.OK_ANNULER = false;
                                        msgBox.IMAGE_SOURCE = "/Images/pixabay-warning-sign-30915_640.png";
                                        msgBox.TITRE = Messages.RGPD_CREATION_CLE;
                                        msgBox.MESSAGE = Messages.RGPD_NOTER_SESAME + "\r\r >>>>  " + mdpMsgBox + "  <<<<";
                                        msgBox.ShowDialog();

                                        // Génération du hash MD5 du mot de passe
                                        string hash = BitConverter.ToString((MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(mdpMsgBox)))).Replace("-", string.Empty);

                                        // Generates a 2048-bit pair. The private parameters and
                                        // the password hash go to PrivateKey.xml; the public
                                        // parameters go to PublicKey.xml with no hash.
                                        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);
                                        XmlSerializer xser = new XmlSerializer(typeof(AllData));

                                        RSAParameters privateKey = rsa.ExportParameters(true);
                                        RSAParameters publicKey = rsa.ExportParameters(false);

                                        string cleSecurite = Path.Combine(drive, "PrivateKey.xml");
                                        // OpenWrite starts from empty files here, because 441
                                        // already confirmed neither file exists.
                                        using (FileStream stream = File.OpenWrite(cleSecurite))
                                            xser.Serialize(stream, new AllData { Nom = nom, Date = date, Hash = hash, RSAParameters = privateKey });

                                        cleSecurite = Path.Combine(drive, "PublicKey.xml");
                                        using (FileStream stream2 = File.OpenWrite(cleSecurite))
                                            xser.Serialize(stream2, new AllData {Nom = nom, Date = date, RSAParameters = publicKey });

                                        rsa.Clear();

                                        string cheminFichierCleCible = Path.Combine(
                                        Environment.GetFolderPath(
                                        Environment.SpecialFolder.ApplicationData), "JaltaVan", "PublicKey.xml");

                                        // Puts the public key where the button handlers look, so
                                        // their second File.Exists check succeeds.
                                        File.Copy(Path.Combine(drive, "PublicKey.xml"), cheminFichierCleCible, true);

                                        SystemSounds.Exclamation.Play();
                                        msgBox = new MsgBox();
                                        msgBox.OK_ANNULER = false;
                                        msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-ok-1976099_640.png";
                                        msgBox.TITRE = Messages.RGPD_CREATION_CLE;
                                        msgBox.MESSAGE = string.Format(Messages.RGPD_SESAME_OK, date, nom) + "\r\r >>>>  " + mdpMsgBox + "  <<<<";
                                        msgBox.ShowDialog();

                                        // Setting both flags and continuing ends the inner loop
                                        // and then the outer one, so the method returns.
                                        encore = true;
                                        fini = true;
                                        continue;
                                    }
                                    // The name is checked first, so if both inputs are wrong only
                                    // the name message appears. Either error sends the user back
                                    // to the empty-drive prompt.
                                    if (nom.Trim() == string.Empty)
                                    {
                                        SystemSounds.Asterisk.Play();
                                        msgBox = new MsgBox();
                                        msgBox.OK_ANNULER = false;
                                        msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png";
                                        msgBox.TITRE = Messages.ERREUR;
                                        msgBox.MESSAGE = Messages.RGPD_SAISIR_NOM;
                                        msgBox.ShowDialog();

                                        encore = false;
                                        continue;
                                    }
                                    else
                                    {
                                        SystemSounds.Asterisk.Play();
                                        msgBox = new MsgBox();
                                        msgBox.OK_ANNULER = false;
                                        msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png";
                                        msgBox.TITRE = Messages.ERREUR;
                                        msgBox.MESSAGE = Messages.RGPD_SESAME_FAIBLE + "\r\n" + Messages.RGPD_SAISIR_SESAME;
                                        msgBox.ShowDialog();

                                        encore = false;
                                        continue;
                                    }
                                }

                                // Reached only when the name and password dialog was cancelled.
                                encore = true;
                                fini = true;

                                continue;
                            }
                            else
                            {
                                SystemSounds.Asterisk.Play();
                                msgBox = new MsgBox();
                                msgBox.OK_ANNULER = false;
                                msgBox.IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png";
                                msgBox.TITRE = Messages.ERREUR;
                                msgBox.MESSAGE = Messages.RGPD_CLE_PLEINE;
                                msgBox.ShowDialog();

                                // Ends both loops, leaving the existing drive files untouched and
                                // no key in the application data folder.
                                fini = true;

                                break;
                            }
                        }

                        // Reached when the empty-drive prompt is cancelled.
                        encore = true;
                        fini = true;
                        break;
                    }
                    // C'est fini !!!
                }
            }
        }

        /// <summary>
        /// Chiffrement
        /// </summary>
        private static byte[] Encrypt(string value, RSAParameters rsaKeyInfo)
        {
            // Uses a fresh provider built from the given parameters; the key size follows those
            // parameters.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(rsaKeyInfo);

                // Uses the default encoding, which Decrypt mirrors, so the sample text round-trips
                // unchanged. The true flag selects OAEP padding.
                byte[] data = Encoding.Default.GetBytes(value);
                byte[] encryptedData = rsa.Encrypt(data, true);

                rsa.Clear();

                return encryptedData;
            }
        }

        /// <summary>
        /// Dechiffrement
        /// </summary>
        private static string Decrypt(byte[] encryptedData, RSAParameters rsaKeyInfo)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(rsaKeyInfo);

                // OAEP decoding with a private key that does not belong to the public key fails
                // with a CryptographicException. It is not caught here, so it ends in the calling
                // button's catch.
                byte[] data = rsa.Decrypt(encryptedData, true);

                string result = Encoding.Default.GetString(data);

                rsa.Clear();

                return result;
            }
        }
    }

    // La classe pour la sérialisation XML
    [Serializable]
    public class AllData
    {
        /// <summary>
        /// Creation date as text, written to both key files.
        /// </summary>
        public string Date;
        public string Nom;
        /// <summary>
        /// Uppercase hex MD5 of the password; only the private key file receives it, and the public
        /// file leaves it null.
        /// </summary>
        public string Hash;
        /// <summary>
        /// Holds the full private parameters in PrivateKey.xml and only the public ones in
        /// PublicKey.xml.
        /// </summary>
        public RSAParameters RSAParameters;
    }
}
