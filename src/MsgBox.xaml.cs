/*
 * A dialog window that callers configure through its properties before showing it; Window_Loaded
 * then copies those values onto the controls once, so changes made after loading are not shown. It
 * has two layouts: a short message, or a long message when MESSAGE is empty, which sizes the
 * window to its text inside a scroll viewer capped to the screen. SAISIE shows two text boxes and
 * SAISIE_PASSE shows one text box and a password box. SAISIE wins when both are set. The OK and
 * cancel handlers set DialogResult. The application-wide "msgboxagba" flag is true from load until
 * any of the closing paths sets it back to false.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace JaltaVan
{
    public partial class MsgBox : Window
    {
        private String sImageSource = "/Images/pixabay-sign-304093_640.png";
        private String sMessage = "";
        private String sLongMessage = "";
        private String sTitre = "";
        /// <summary>
        /// True shows both buttons; false hides the cancel button, leaving OK as the only choice.
        /// </summary>
        private bool ok_annuler = true;
        public bool OK_ANNULER { get => ok_annuler; set => ok_annuler = value; }
        public String IMAGE_SOURCE { get => sImageSource; set => sImageSource = value; }
        public String MESSAGE { get => sMessage; set => sMessage = value; }
        public String LONG_MESSAGE { get => sLongMessage; set => sLongMessage = value; }
        public String TITRE { get => sTitre; set => sTitre = value; }
        private bool saisie = false;
        public bool SAISIE { get => saisie; set => saisie = value; }
        private bool saisiePasse = false;
        public bool SAISIE_PASSE { get => saisiePasse; set => saisiePasse = value; }
        /// <summary>
        /// Asymmetric on purpose: setting writes the caption of the label beside the box, while
        /// getting returns what the user typed. Both touch the controls directly, which exist once
        /// the constructor has run.
        /// </summary>
        public String SAISIE1 { get => textboxSaisie1.Text; set => LabelSaisie1.Content = value; }
        public String SAISIE2 { get => textboxSaisie2.Text; set => LabelSaisie2.Content = value; }
        /// <summary>
        /// Reads the Password of the third box, so the typed secret is never shown as plain text.
        /// </summary>
        public String SAISIE3 { get => textboxSaisie3.Password; set => LabelSaisie3.Content = value; }

        //******************************************************************
        // MsgBox : constructeur
        //******************************************************************
        public MsgBox()
        {
            InitializeComponent();

            try 
            { 
                // A missing "Langue" entry makes ToString throw here. The catch below then reports
                // "MsgBox : 01", and the buttons keep their XAML captions.
                string sLangue = Application.Current.Properties["Langue"].ToString();
                ArabicCheckBox.IsChecked = sLangue == "ar";

                // Layout direction follows the thread's UI culture, not the "Langue" property read
                // just above, so the checkbox and the direction are set independently.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }

                bouttonOK.Content = Messages.OK;
                bouttonAnnuler.Content = Messages.ANNULER;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "MsgBox : 01", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        //*******************************************************************
        // MsgBox : destructeur
        //*******************************************************************
        ~MsgBox()
        {
        }

        //******************************************************************
        // Windows_Loaded
        //******************************************************************
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once, when the window first loads, and reads the private fields set through the
            // public properties at that moment.
            try 
            { 
                // ImageSource
                imgImage.Source = new BitmapImage(new Uri("pack://application:,,," + sImageSource));

                // Message
                if (sMessage.Length > 0)
                {
                    txtMessage.Text = sMessage;
                }
                else
                {
                    // An empty MESSAGE selects long-message mode. The window moves to the screen's
                    // top-left, grows to its content, and the scroll viewer is capped at the
                    // virtual screen minus 300 by 150 pixels. For example, a 1920x1080 screen
                    // gives at most 1620x930.
                    txtMessage.Text = sLongMessage;
                    this.Left = 0;
                    this.Top = 0;
                    this.SizeToContent = SizeToContent.WidthAndHeight;
                    sv.MaxWidth = SystemParameters.VirtualScreenWidth - 300;
                    sv.MaxHeight = SystemParameters.VirtualScreenHeight - 150;
                    // Forces layout now so that ComputedVerticalScrollBarVisibility, tested next,
                    // reflects the new text rather than the state before it was set.
                    txtMessage.UpdateLayout();
                    sv.UpdateLayout();
                    if (sv.ComputedVerticalScrollBarVisibility != Visibility.Visible)
                    {
                        // Only text that fits without a vertical scrollbar is pinned to 600 wide;
                        // scrolling text keeps the width limited by MaxWidth alone.
                        sv.Width = 600;
                    }
                }

                // Titre
                txtTitre.Text = sTitre; 

                // OK_ANNULER
                if (!ok_annuler)
                {
                    // Hidden, not Collapsed, so the cancel button's space stays reserved and the
                    // OK button does not move.
                    bouttonAnnuler.Visibility = Visibility.Hidden;
                }  

                // Saisie
                if (saisie)
                {
                    // One on-screen keyboard window is created per load and shared by both focus
                    // handlers. Each handler reads AfficherClavier at focus time, so the keyboard
                    // follows the current setting rather than the one at load.
                    Config config = (Config)Application.Current.Properties["config"];
                    frmClavier _frmClavier = new frmClavier();

                    // Focus saisie1
                    textboxSaisie1.GotFocus += (sss, eee) =>
                    {
                        if (config.Configuration.AfficherClavier)
                            _frmClavier.Show(textboxSaisie1, true);
                    };

                    // Focus saisie2
                    textboxSaisie2.GotFocus += (sss, eee) =>
                    {
                        if (config.Configuration.AfficherClavier)
                            _frmClavier.Show(textboxSaisie2, true);
                    };

                    // Visibility
                    LabelSaisie1.Visibility = Visibility.Visible;
                    textboxSaisie1.Visibility = Visibility.Visible;
                    LabelSaisie2.Visibility = Visibility.Visible;
                    textboxSaisie2.Visibility = Visibility.Visible;

                    // Focus saisie1
                    textboxSaisie1.Focus();
                }
                else if (saisiePasse)
                {
                    // Reached only when SAISIE is false. The setup matches the SAISIE branch, but
                    // the second field is the password box, textboxSaisie3.
                    Config config = (Config)Application.Current.Properties["config"];
                    frmClavier _frmClavier = new frmClavier();

                    // Focus saisie1
                    textboxSaisie1.GotFocus += (sss, eee) =>
                    {
                        if (config.Configuration.AfficherClavier)
                            _frmClavier.Show(textboxSaisie1, true);
                    };

                    // Focus saisie3
                    textboxSaisie3.GotFocus += (sss, eee) =>
                    {
                        if (config.Configuration.AfficherClavier)
                            _frmClavier.Show(textboxSaisie3, true);
                    };

                    // Visibility
                    LabelSaisie1.Visibility = Visibility.Visible;
                    textboxSaisie1.Visibility = Visibility.Visible;
                    LabelSaisie3.Visibility = Visibility.Visible;
                    textboxSaisie3.Visibility = Visibility.Visible;

                    // Focus saisie1
                    textboxSaisie1.Focus();
                }

                // Stays true while the dialog is up; Window_Closing resets it, whichever way the
                // dialog closes.
                Application.Current.Properties["msgboxagba"] = true;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "MsgBox : 02", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        //*******************************************************************
        // BouttonOK_Click
        //*******************************************************************
        private void BouttonOK_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                // Setting DialogResult closes a window opened with ShowDialog, which also raises
                // Window_Closing. On a window not shown as a dialog it throws, and the catch
                // reports "MsgBox : 03".
                DialogResult = true;
                Application.Current.Properties["msgboxagba"] = false;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "MsgBox : 03", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        //*******************************************************************
        // BouttonAnnuler_Click
        //*******************************************************************
        private void BouttonAnnuler_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                DialogResult = false;
                Application.Current.Properties["msgboxagba"] = false;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "MsgBox : 04", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        //*******************************************************************
        // Window_Closing
        //*******************************************************************
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including the title-bar close button, so the flag is reset even
            // when neither button was pressed.
            Application.Current.Properties["msgboxagba"] = false;
        }
    }

}
