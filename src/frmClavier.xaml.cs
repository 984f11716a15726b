using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace JaltaVan
{
    /// <summary>
    /// Clavier à l'écran : tape dans la cible au curseur, sans lui prendre le focus.
    /// Une instance sert plusieurs champs ; la touche de fermeture la cache seulement.
    /// </summary>
    public partial class frmClavier : Window
    {
        private const string EFFACER = "⌫";
        private const string ENTREE = "↵";
        private const string MAJ = "Maj";
        private const string ESPACE = "Espace";
        private const string FERMER = "✕";

        private static readonly string[][] lignes =
        {
            new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", EFFACER },
            new[] { "a", "z", "e", "r", "t", "y", "u", "i", "o", "p", "é", "è" },
            new[] { "q", "s", "d", "f", "g", "h", "j", "k", "l", "m", "à", "ç" },
            new[] { MAJ, "w", "x", "c", "v", "b", "n", ",", ".", "-", "'", "@", ENTREE },
            new[] { "!", "?", "#", "&", "_", "+", "*", "/", "(", ")", ESPACE, FERMER },
        };

        private FrameworkElement _cible;
        private bool majuscules = false;

        public frmClavier()
        {
            InitializeComponent();

            try
            {
                foreach (string[] ligne in lignes)
                {
                    StackPanel panneauLigne = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
                    foreach (string touche in ligne)
                    {
                        // Les touches ne prennent jamais le focus : il reste dans la cible
                        Button bouton = new Button()
                        {
                            Content = touche,
                            Tag = touche,
                            Focusable = false,
                            Height = 48,
                            MinWidth = 48,
                            Margin = new Thickness(2),
                            FontSize = 18
                        };
                        if (touche == ESPACE) bouton.Width = 200;
                        bouton.Click += Touche_Click;
                        panneauLigne.Children.Add(bouton);
                    }
                    panneauTouches.Children.Add(panneauLigne);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmClavier : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// WS_EX_NOACTIVATE : un clic sur une touche n'active pas le clavier, la fenêtre de la cible garde le focus.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, -20, GetWindowLong(hwnd, -20) | 0x08000000);
        }

        public void Show(FrameworkElement cible)
        {
            Show(cible, true);
        }

        /// <summary>
        /// Affiche le clavier sous la cible (au-dessus si la place manque) et la prend pour cible.
        /// auPremierPlan : au-dessus de toutes les fenêtres, pour les fenêtres du kiosque
        /// (MsgBox, frmFormulaire) sur la MainWindow Topmost ; false pour les pages de
        /// frmConfiguration, ouvertes quand la MainWindow n'est plus Topmost.
        /// </summary>
        public void Show(FrameworkElement cible, bool auPremierPlan)
        {
            _cible = cible;
            // Le clavier appartient à la fenêtre de la cible : il reste devant elle et se ferme avec elle
            Window fenetre = Window.GetWindow(cible);
            if (fenetre != null && fenetre != Owner) Owner = fenetre;
            Topmost = auPremierPlan;
            Show();

            PresentationSource source = PresentationSource.FromVisual(cible);
            if (source == null) return;
            Point bas = source.CompositionTarget.TransformFromDevice.Transform(cible.PointToScreen(new Point(0, cible.ActualHeight)));
            Point haut = source.CompositionTarget.TransformFromDevice.Transform(cible.PointToScreen(new Point(0, 0)));
            Rect ecran = SystemParameters.WorkArea;
            Left = Math.Max(ecran.Left, Math.Min(bas.X, ecran.Right - ActualWidth));
            Top = (bas.Y + ActualHeight <= ecran.Bottom) ? bas.Y : Math.Max(ecran.Top, haut.Y - ActualHeight);
        }

        private void Touche_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string touche = (string)((Button)sender).Tag;
                switch (touche)
                {
                    case FERMER:
                        Hide();
                        break;
                    case MAJ:
                        majuscules = !majuscules;
                        foreach (StackPanel panneauLigne in panneauTouches.Children)
                        {
                            foreach (Button bouton in panneauLigne.Children)
                            {
                                string texte = (string)bouton.Tag;
                                if (texte.Length == 1) bouton.Content = majuscules ? texte.ToUpper() : texte;
                            }
                        }
                        break;
                    case EFFACER:
                        if (_cible != null) EditingCommands.Backspace.Execute(null, _cible);
                        break;
                    case ENTREE:
                        // Retour à la ligne dans une zone qui l'accepte ; ailleurs Entrée termine la saisie
                        if (_cible is TextBox zone && zone.AcceptsReturn)
                            EditingCommands.EnterParagraphBreak.Execute(null, zone);
                        else
                            Hide();
                        break;
                    default:
                        // Vraie saisie de texte : la cible insère au curseur, remplace la sélection,
                        // respecte MaxLength et lève TextChanged comme au clavier physique
                        string caracteres = touche == ESPACE ? " " : (string)((Button)sender).Content;
                        if (_cible != null) TextCompositionManager.StartComposition(new TextComposition(InputManager.Current, _cible, caracteres));
                        break;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmClavier : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
