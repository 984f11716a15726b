/*
 * Builds the About page: it shows the running assembly's file version and localized labels, checks
 * the stored licence file against an embedded RSA public key, and lets the user load a new signed
 * licence. The constructor reads the language from Application.Current.Properties and switches the
 * page to right-to-left for Arabic. It then loads License.xml from the roaming application data
 * folder and verifies its XML signature. ButtonAjouterLicense_Click runs the same check on a file
 * the user picks and copies a file that passes over the stored licence, asking first if one
 * exists. The link handlers add sLangue to their query strings, so they depend on the constructor
 * having set it.
 */
using System;
using System.Linq.Expressions;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using JaltaVan;
using System.Xml.Serialization;
using System.Reflection;
using Microsoft.Win32;
using System.IO;

namespace JaltaVan
{
    public partial class PageConfApropos : Page
    {
        /// <summary>
        /// Language code read once in the constructor; it sets the layout direction and is appended
        /// as the lng value of each help link.
        /// </summary>
        string sLangue;
        Window _win;

        public PageConfApropos(Window win)
        {
            // Must run before the code below so that the named labels, the check box and the
            // button already exist when they are set.
            InitializeComponent();

            // Any exception below is shown in a message box tagged 01. A missing Langue property
            // or a malformed licence are examples. The page keeps whatever labels were set before
            // the failure.
            try
            {

                sLangue = Application.Current.Properties["Langue"].ToString();
                // The check box only reflects whether the current language code is "ar".
                ArabicCheckBox.IsChecked = (sLangue == "ar" ? true : false);

                _win = win;

                if (sLangue == "ar")
                {
                    this.FlowDirection = FlowDirection.RightToLeft;
                }

                // Version
                string sFileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                // The text comes from the file version resource of the executing assembly's file,
                // not from the assembly version.
                LabelVersion.Content = "Version : " + sFileVersion;

                LabelDeveloppePar.Content = Messages.DEVELOPPE_PAR + " :";
                LabelDroitsReserves.Content = Messages.DROITS_RESERVES;

                LabelSiteWeb.Text = Messages.SITE_WEB;
                LabelForum.Text = Messages.FORUM;
                LabelQuestions.Text = Messages.QUESTIONS;

                LabelAjouterLicense.Content = Messages.AJOUTER_LICENSE;

                // Licence
                bool isError = true;

                // When this file is absent the document below stays empty, no Signature element is
                // found, and the page shows the invalid-licence message.
                string sEmplacementLicense = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", "License.xml");

                // Public key in the .NET XML key format; it can only verify signatures, not create
                // them.
                const string publicOnlyKeyXML = @"<RSAKeyValue><Modulus>7D3thfEi7sWC2TSU6iaIcvEwQaBMLXSx/147YTyWfalefTdLmd6AqGB/b61iulq2KRon1vV5iCFpJ/aRZ7ml6lqhkOjwCwczFtyDT8JLZ+GyS9eF+tU8jhAf2ZhGFeJxIn0QQXhCiHBFuqxMv7R7Ypu3s2awfZ9qif7oFObFAIE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

                var xmlToSign = new System.Xml.XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the file
                // refers to.
                xmlToSign.XmlResolver = null;
                if (File.Exists(sEmplacementLicense))
                {
                    xmlToSign.Load(sEmplacementLicense);
                }

                var signedXml = new System.Security.Cryptography.Xml.SignedXml(xmlToSign);

                // Only the first Signature element in the XML-DSig namespace is used. The
                // XmlNodeList indexer returns null for an out-of-range index, which is how an
                // unsigned or empty document reaches the null branch.
                System.Xml.XmlNode nodeSignature = xmlToSign.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
                if (nodeSignature == null)
                {
                    isError = true;
                }
                else
                {
                    var rsaPublicKey = System.Security.Cryptography.RSA.Create();
                    rsaPublicKey.FromXmlString(publicOnlyKeyXML);
                    signedXml.LoadXml((System.Xml.XmlElement)nodeSignature);
                    // CheckSignature recomputes the digests of the signed references and verifies
                    // the signature value with the given key, so any edit to the signed content
                    // makes it return false.
                    if (signedXml.CheckSignature(rsaPublicKey))
                        isError = false;
                    else
                        isError = true;
                }


                // Both a missing signature and a failed check end here. The "granted to" prefix is
                // cleared and the invalid message is shown in dark red.
                if (isError)
                {
                    LabelAccordeA.Content = "";
                    LabelAccordeANom.Content = Messages.LICENSE_INVALIDE_2;
                    LabelAccordeANom.Foreground = Brushes.DarkRed;
                }
                else
                {
                    // Reached only with a verified signature; the first License element supplies
                    // the Version and Nom attributes.
                    XmlNode nodeLicense = xmlToSign.GetElementsByTagName("License")[0];
                    string sVersion = nodeLicense.Attributes["Version"].Value;
                    // Only the part before the first dot is compared. For example, "1.4" becomes
                    // "1" and is accepted, while "10.2" becomes "10" and falls to the rejected
                    // branch.
                    if (sVersion.IndexOf(".") > -1)
                        sVersion = sVersion.Substring(0, sVersion.IndexOf("."));
                    if (sVersion == "1") // JALTAVAN
                    {
                        // The name "JaltaVan" is shown as a valid licence with no holder. Any
                        // other name is shown after the "granted to" label.
                        if (nodeLicense.Attributes["Nom"].Value == "JaltaVan") // License non achetée
                        {
                            LabelAccordeA.Content = "";
                            LabelAccordeANom.Content = Messages.LICENSE_VALIDE;
                            LabelAccordeANom.Foreground = Brushes.Black;
                        }
                        else
                        {
                            LabelAccordeA.Content = Messages.LICENSE_ACCORDEE_A + " :";
                            LabelAccordeANom.Content = nodeLicense.Attributes["Nom"].Value;
                            LabelAccordeANom.Foreground = Brushes.Black;
                        }

                        // Hidden rather than Collapsed, so the button keeps its space in the
                        // layout.
                        ButtonAjouterLicense.Visibility = Visibility.Hidden;
                    }
                    else // Pas licence JALTAVAN, donc non accepté !
                    {
                        LabelAccordeA.Content = "";
                        LabelAccordeANom.Content = Messages.LICENSE_INVALIDE_2;
                        LabelAccordeANom.Foreground = Brushes.DarkRed;
                    }
                }
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.Message, "PageConfApropos : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        ~PageConfApropos()
        {

        }

        private void LabelCopyRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each link handler opens its page through Process.Start and reports any exception
                // with its own tag, 02 to 05.
                System.Diagnostics.Process.Start("https://www.author-site.example");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageConfApropos : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LabelSiteWeb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The language code is appended as it is, so the site receives the same code the
                // page uses for its layout.
                System.Diagnostics.Process.Start("https://www.slideshow-app.example/index.php?lng=" + sLangue);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageConfApropos : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LabelForum_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.slideshow-app.example/forum.php?lng=" + sLangue);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageConfApropos : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LabelQuestions_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.slideshow-app.example/faq.php?lng=" + sLangue);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "PageConfApropos : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Lets the user pick a licence file and verifies it with the same steps as the
        /// constructor. A valid file is installed into application data and the labels are
        /// refreshed from it.
        /// </summary>
        private void ButtonAjouterLicense_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.Filter = "XML Files(*.XML)|*.XML|All files (*.*)|*.*";
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The dialog starts in the folder stored in the shared dossier_en_cours property
                // when that value is non-empty, and otherwise in the user's documents folder.
                if (Application.Current.Properties["dossier_en_cours"] != null && Application.Current.Properties["dossier_en_cours"].ToString() != string.Empty)
                    openFileDialog.InitialDirectory = Application.Current.Properties["dossier_en_cours"].ToString();
                bool? result = openFileDialog.ShowDialog();
                // Cancelling the dialog, or a file that no longer exists, leaves the page and the
                // stored licence unchanged.
                if (result == true && File.Exists(openFileDialog.FileName))
                {
                    // Sauvegarder dossier pour l'ouverture de fichier
                    Application.Current.Properties["dossier_en_cours"] = Path.GetDirectoryName(openFileDialog.FileName);

                    // Licence
                    bool isError = true;

                    // Must stay identical to the constructor's key, or a licence accepted here
                    // would be shown as invalid the next time the page is built.
                    const string publicOnlyKeyXML = @"<RSAKeyValue><Modulus>7D3thfEi7sWC2TSU6iaIcvEwQaBMLXSx/147YTyWfalefTdLmd6AqGB/b61iulq2KRon1vV5iCFpJ/aRZ7ml6lqhkOjwCwczFtyDT8JLZ+GyS9eF+tU8jhAf2ZhGFeJxIn0QQXhCiHBFuqxMv7R7Ypu3s2awfZ9qif7oFObFAIE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

                    var xmlToSign = new System.Xml.XmlDocument();
                    xmlToSign.XmlResolver = null;
                    // Unlike the constructor, this loads the file without checking it first. An
                    // unreadable or non-XML file throws and is reported under 06.
                    xmlToSign.Load(openFileDialog.FileName);
                    var signedXml = new System.Security.Cryptography.Xml.SignedXml(xmlToSign);

                    System.Xml.XmlNode nodeSignature = xmlToSign.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
                    if (nodeSignature == null)
                    {
                        isError = true;
                    }
                    else
                    {
                        var rsaPublicKey = System.Security.Cryptography.RSA.Create();
                        rsaPublicKey.FromXmlString(publicOnlyKeyXML);
                        signedXml.LoadXml((System.Xml.XmlElement)nodeSignature);
                        if (signedXml.CheckSignature(rsaPublicKey))
                            isError = false;
                        else
                            isError = true;
                    }

                    // A rejected file is never copied, so any licence already installed remains in
                    // place.
                    if (isError)
                    {
                        this.LabelAccordeA.Content = "";
                        this.LabelAccordeANom.Content = Messages.LICENSE_INVALIDE_2;
                        this.LabelAccordeANom.Foreground = Brushes.DarkRed;

                        System.Media.SystemSound playSound = System.Media.SystemSounds.Asterisk;
                        playSound.Play();

                        MsgBox msgBox = new MsgBox { OK_ANNULER = false, IMAGE_SOURCE = "/Images/Boutons/pixabay-false-2061131_640.png", TITRE = Messages.ERREUR, MESSAGE = Messages.LICENSE_INVALIDE_2 };
                        msgBox.ShowDialog();
                    }
                    else
                    {
                        // This must stay the same path that the constructor reads. File.Copy does
                        // not create the JaltaVan folder, and an error there is reported under 06.
                        string sEmplacementLicense = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JaltaVan", "License.xml");
                        // When a licence is already installed, the user must confirm replacing it
                        // in an OK/Cancel MsgBox, and result is reused to hold that answer.
                        if (File.Exists(sEmplacementLicense))
                        {
                            System.Media.SystemSound playSound = System.Media.SystemSounds.Question;
                            playSound.Play();

                            MsgBox msgBox = new MsgBox { OK_ANNULER = true, IMAGE_SOURCE = "/Images/pixabay-question-mark-460864_640.png", TITRE = Messages.QUESTION, MESSAGE = Messages.LICENSE_EXISTE };
                            result = msgBox.ShowDialog();
                            if (result == true)
                                File.Copy(openFileDialog.FileName, sEmplacementLicense, true);
                        }
                        else
                            File.Copy(openFileDialog.FileName, sEmplacementLicense, true);


                        // Version parsing and the Nom test match the constructor, so a given file
                        // shows the same text here as after the page is rebuilt.
                        XmlNode nodeLicense = xmlToSign.GetElementsByTagName("License")[0];
                        string sVersion = nodeLicense.Attributes["Version"].Value;
                        if (sVersion.IndexOf(".") > -1)
                            sVersion = sVersion.Substring(0, sVersion.IndexOf("."));
                        if (sVersion == "1") // JALTAVAN
                        {
                            if (nodeLicense.Attributes["Nom"].Value == "JaltaVan") // License non achetée
                            {
                                this.LabelAccordeA.Content = "";
                                this.LabelAccordeANom.Content = Messages.LICENSE_VALIDE;
                                this.LabelAccordeANom.Foreground = Brushes.Black;
                            }
                            else
                            {
                                this.LabelAccordeA.Content = Messages.LICENSE_ACCORDEE_A + " :";
                                this.LabelAccordeANom.Content = nodeLicense.Attributes["Nom"].Value;
                                LabelAccordeANom.Foreground = Brushes.Black;
                            }

                            ButtonAjouterLicense.Visibility = Visibility.Hidden;
                        }
                        else // Pas licence JALTAVAN, donc non accepté !
                        {
                            this.LabelAccordeA.Content = "";
                            this.LabelAccordeANom.Content = Messages.LICENSE_INVALIDE_2;
                            this.LabelAccordeANom.Foreground = Brushes.DarkRed;
                        }
                    }

                }
            }
            catch (Exception Ex)
            {
                // Dialog, load, signature and copy failures are all reported here under tag 06,
                // with the labels left as they were at the point of failure.
                System.Windows.MessageBox.Show(Ex.Message, "PageConfApropos : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
