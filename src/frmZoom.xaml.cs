/*
 * Shows one picto full-screen in a borderless, topmost window that spans the whole virtual screen,
 * drawn over the configured background image, texture or colour. The user pans the image by
 * dragging and zooms it by 1.5 around the pointer with a plain click. A click is told apart from a
 * drag through mousePos and imageMoved, which are shared by the down, move and up handlers. Reset
 * restores the transform captured at the first press. Each interaction writes the current time
 * into Application.Current.Properties["utilisateur_actif"].
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour frmZoom.xaml
    /// </summary>
    public partial class frmZoom : Window
    {
        /// <summary>
        /// Pointer position from the press or the last move, relative to the element; null outside
        /// a press, so moves without a button do nothing.
        /// </summary>
        private Point? mousePos;
        /// <summary>
        /// Set by any drag movement; MouseUp reads it to skip the zoom after a drag, then clears
        /// it.
        /// </summary>
        private bool imageMoved;
        private Config config;
        /// <summary>
        /// Created only when JouerUnSon is on; MouseUp plays it under the same flag.
        /// </summary>
        protected SoundPlayer _SoundPlayer;
        /// <summary>
        /// Clone of the transform taken at the first press only, so Reset always returns to the
        /// pre-interaction view.
        /// </summary>
        private MatrixTransform oldMatrix;

        /// <summary>
        /// Builds only the XAML content; background, title, image and sound are set up solely by
        /// the Picto constructor.
        /// </summary>
        public frmZoom()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Any exception during setup is shown as "frmZoom : 01" and the rest of the setup after
        /// the failing step is skipped.
        /// </summary>
        public frmZoom(MainWindow.Picto Picto)
        {
            InitializeComponent();
            try
            {
                // An Arabic UI culture mirrors the window layout.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                }
                config = (Config)Application.Current.Properties["config"];

                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
                Left = SystemParameters.VirtualScreenLeft;
                Top = SystemParameters.VirtualScreenTop;
                // The virtual-screen origin and size make the borderless window span every
                // monitor, also one left of or above the primary.
                Width = SystemParameters.VirtualScreenWidth;
                Height = SystemParameters.VirtualScreenHeight;
                Topmost = true;

                // Parsed before the image search; a string the converter can't read throws into
                // the catch, skipping everything after.
                Color theColor = (Color)ColorConverter.ConvertFromString(config.Configuration.Accueil.arriere_plan_couleur);

                ///charger arriere plan
                ///
                String[] mesFichiers = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images\\Textures"), "*.png", System.IO.SearchOption.TopDirectoryOnly);
                // Sorting by full path makes arriere_plan_motif a stable 1-based index: 3 picks
                // the third PNG alphabetically. A value above the file count falls back to
                // arriere_plan_image.
                Array.Sort(mesFichiers);
                String imagePath;
                if (mesFichiers != null && config.Configuration.Accueil.arriere_plan_motif > 0 && config.Configuration.Accueil.arriere_plan_motif <= mesFichiers.Length)
                {
                    imagePath = mesFichiers[config.Configuration.Accueil.arriere_plan_motif - 1];
                }
                else
                {
                    imagePath = config.Configuration.Accueil.arriere_plan_image;
                }
                // Only the array slots are cleared; imagePath keeps its own reference to the
                // chosen string.
                Array.Clear(mesFichiers, 0, mesFichiers.Length);
                String path = "";
                // A leading backslash marks a path under the application's Images folder:
                // "\Fonds\a.png" becomes BaseDirectory\Images\Fonds\a.png; anything else is used
                // as given.
                if (imagePath.StartsWith("\\"))
                {
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images" + imagePath);
                }
                else
                {
                    path = imagePath;
                }
                if (System.IO.File.Exists(path))
                {
                    System.Windows.Media.Imaging.BitmapImage bmp = new System.Windows.Media.Imaging.BitmapImage();
                    bmp.BeginInit();
                    // OnLoad reads the whole file during EndInit, so the image is fully loaded
                    // before it is handed to the brush.
                    bmp.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    bmp.UriSource = new System.Uri(path);
                    bmp.EndInit();
                    ImageBrush myBrush = new ImageBrush(bmp);
                    myBrush.Stretch = Stretch.None;
                    myBrush.AlignmentX = AlignmentX.Left;
                    myBrush.AlignmentY = AlignmentY.Top;

                    // The flags are applied in order, so a later one overrides an earlier one:
                    // with both etirer and remplire set, Stretch ends as UniformToFill.
                    if (config.Configuration.Accueil.arriere_plan_centrer)
                        myBrush.AlignmentX = AlignmentX.Center;
                    if (config.Configuration.Accueil.arriere_plan_etirer)
                        myBrush.Stretch = Stretch.Fill;
                    if (config.Configuration.Accueil.arriere_plan_remplire)
                        myBrush.Stretch = Stretch.UniformToFill;
                    // A configured motif number turns on tiling even when it was out of range and
                    // the plain arriere_plan_image was picked instead.
                    if (config.Configuration.Accueil.arriere_plan_repeter || config.Configuration.Accueil.arriere_plan_motif > 0)
                    {
                        myBrush.TileMode = TileMode.Tile;
                        myBrush.ViewportUnits = BrushMappingMode.Absolute;
                        // An absolute viewport equal to the image's own size makes each tile
                        // repeat at natural size instead of one tile stretched across the grid.
                        myBrush.Viewport = new Rect(0, 0, myBrush.ImageSource.Width, myBrush.ImageSource.Height);
                    }
                    gridMain.Background = myBrush;
                }
                else
                {
                    gridMain.Background = new System.Windows.Media.SolidColorBrush(theColor);
                }
                this.Title = Picto.Nom;
                this.imgArticle.Source = Picto.Image;
                if (config.Configuration.JouerUnSon)
                {
                    String appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    _SoundPlayer = new SoundPlayer();
                    // A Son2.wav in the user's JaltaVan application-data folder takes priority
                    // over the bundled flash05.wav.
                    if (System.IO.File.Exists(System.IO.Path.Combine(appData, "JaltaVan", "Son2.wav")))
                    {
                        _SoundPlayer.SoundLocation = System.IO.Path.Combine(appData, "JaltaVan", "Son2.wav");
                    }
                    else
                    {
                        _SoundPlayer.SoundLocation = "flash05.wav";
                    }
                }

                // The toolbar button style gives both buttons the flat toolbar look.
                bouttonReset.Style = this.FindResource(ToolBar.ButtonStyleKey) as Style;
                bouttonFermer.Style = this.FindResource(ToolBar.ButtonStyleKey) as Style;

                imgArticle.HorizontalAlignment = HorizontalAlignment.Center;
                imgArticle.VerticalAlignment = VerticalAlignment.Center;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmZoom : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Pans by the distance moved since the last recorded position, then stores the new
        /// position so the next move is relative to it. Example: press at (100,100), move to
        /// (130,90) shifts the image by (30,-10).
        /// </summary>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                var element = (UIElement)sender;
                if (mousePos != null && element.IsMouseCaptured)
                {
                    var pos = e.GetPosition(element);
                    // Matrix is a value type, so the copy is changed and then assigned back;
                    // calling Translate on transform.Matrix directly would change only a temporary
                    // copy.
                    var matrix = transform.Matrix;
                    matrix.Translate(pos.X - mousePos.Value.X, pos.Y - mousePos.Value.Y);
                    transform.Matrix = matrix;
                    mousePos = pos;
                    ///tant qu'on mouline, l'application n'est pas en repous
                    Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                    imageMoved = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmZoom : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var element = (UIElement)sender;
                // Capture keeps the move and up events flowing to this element even when the
                // pointer leaves it.
                element.CaptureMouse();
                mousePos = e.GetPosition(element);
                if(oldMatrix==null)
                    oldMatrix = transform.Clone();

                ///tant qu'on mouline, l'application n'est pas en repous
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmZoom : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// A release with no drag zooms by 1.5 while keeping the point under the pointer fixed, so
        /// two clicks give 2.25. Any drag movement suppresses the zoom for that release.
        /// </summary>
        private void Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var element = (UIElement)sender;
                element.ReleaseMouseCapture();
                mousePos = null;
                if (!imageMoved)
                {
                    var pos = e.GetPosition(element);
                    var matrix = transform.Matrix;
                    matrix.ScaleAt(1.5, 1.5, pos.X, pos.Y);
                    transform.Matrix = matrix;
                    if (config.Configuration.JouerUnSon)
                        _SoundPlayer.Play();
                }
                imageMoved = false;
                ///tant qu'on mouline, l'application n'est pas en repous
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmZoom : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void bouttonFermer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The activity time is recorded before the window closes.
                Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmZoom : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Before the first press oldMatrix is null and Reset does nothing.
        /// </summary>
        private void bouttonReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (oldMatrix != null)
                {
                    this.transform.Matrix = oldMatrix.Matrix;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmZoom : 07", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The player exists only when sound was enabled at construction.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_SoundPlayer != null)
                _SoundPlayer.Dispose();
        }

        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {

        }
    }
}
