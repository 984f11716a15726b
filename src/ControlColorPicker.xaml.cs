/*
 * Implements a popup colour picker that reads colours from rendered pixels rather than computing
 * them. Opening the popup takes bitmap snapshots of the hue strip and the saturation area. Moving
 * over the hue strip previews the pixel under the pointer in the gradient stop. A click on the
 * strip freezes that hue and snapshots the saturation area again. Moving over the saturation area
 * then writes its pixel into the button background. Releasing there copies that colour to the
 * control's own Background, closes the popup and raises ValueChanged; closing any other way
 * restores the button from Background.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.ComponentModel;

namespace JaltaVan
{
    /// <summary>
    /// Interaction logic for ControlColorPicker.xaml
    /// </summary>
    public partial class ControlColorPicker : UserControl
    {
        /*
         * attributes :
         */
        // private
        private Color? hueValue;
        /// <summary>
        /// Snapshots made by copierPalette and copierSaturation. Pixel sampling reads these instead
        /// of the live visuals, so they must be taken again whenever the drawn area changes.
        /// </summary>
        private BitmapSource bitmapSourceHue;
        private BitmapSource bitmapSourceSaturation;
        // public
        [Browsable(true), Category("Action"), Description("Invoked when user changes value")]
        public event EventHandler ValueChanged; // For usercontrol to raise an event for its parent

        /*
         * constructor :
         */
        public ControlColorPicker()
        {
            // InitializeComponent has to run first, because the following lines use named elements
            // such as ArabicCheckBox.
            InitializeComponent();

            try
            {
                // When the UI culture's two-letter language is "ar", the check box is ticked and
                // the layout flips to right to left. Other cultures leave both unchanged.
                ArabicCheckBox.IsChecked = (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar");

                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                {
                    this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                }
                
                // PreviewKeyDown sees Esc before any child element can handle it.
                this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /*
         * destructor :
         */
        ~ControlColorPicker()
        {
            ValueChanged = null;

            // Removal matches by target and method, so this new delegate instance removes the
            // handler added in the constructor.
            this.PreviewKeyDown -= new KeyEventHandler(HandleEsc);
        }

        /*
         * methods :
         */
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    // Closing raises Popup_Closed, which restores the button colour, so Esc drops
                    // any colour that was previewed but not committed.
                    Popup.IsOpen = false;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            try
            {
                // A null hueValue puts the picker back into hue-preview mode.
                hueValue = null;
                copierPalette();
                // Seeds the gradient stop with the current colour before the saturation snapshot
                // is taken. The cast requires the button background to be a SolidColorBrush; any
                // other brush throws, and the exception is shown in the message box.
                stopToBind.Color = ((SolidColorBrush)buttonShowPopup.Background).Color;
                copierSaturation();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            try
            {
                // The button only keeps the picked colour if Saturation_MouseUp has already copied
                // it into Background, so this reverts any preview.
                buttonShowPopup.Background = this.Background;

                // Clears the cross cursor from Border_MouseEnter in case the popup closed while
                // the pointer was over the sampling area.
                Mouse.OverrideCursor = null;

                hueValue = null;
                bitmapSourceHue = null;
                bitmapSourceSaturation = null;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Hue_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The click samples the strip under the pointer, so a later click on another hue
                // changes the colour. A non-null hueValue freezes that top colour, and it enables
                // sampling in the gradient.
                couleurPalette();
                hueValue = stopToBind.Color;

                copierSaturation();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Hue_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (hueValue == null)
                {
                    // Samples only while the pointer is more than one unit inside every edge, so
                    // the 1x1 crop in couleurPalette stays inside the snapshot. For example, with
                    // Height 200 the accepted Y lies between 1 and 199 exclusive, which truncates
                    // to rows 1 through 198.
                    if (Mouse.GetPosition(hue).Y > 1 && Mouse.GetPosition(hue).X > 1 && (Mouse.GetPosition(hue).Y < hue.Height - 1) && (Mouse.GetPosition(hue).X < hue.Width - 1))
                    {
                        couleurPalette();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Saturation_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Before a hue has been clicked, moving over this area previews nothing;
                // Saturation_MouseUp handles that case on its own.
                if (hueValue != null)
                {
                    if (Mouse.GetPosition(saturation).Y > 1 && Mouse.GetPosition(saturation).X > 1 && (Mouse.GetPosition(saturation).Y < saturation.Height - 1) && (Mouse.GetPosition(saturation).X < saturation.Width - 1))
                    {
                        couleurSaturation();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 07", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Saturation_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Without a clicked hue, Hue_MouseMove may have changed the gradient stop since
                // the last snapshot, so the snapshot is taken again before the pixel under the
                // pointer is read.
                if (hueValue == null)
                {
                    copierSaturation();
                    couleurSaturation();
                }

                // Commits the choice: the control's Background now holds the sampled colour, and
                // Popup_Closed copies it back onto the button.
                Background = buttonShowPopup.Background;

                Popup.IsOpen = false;

                // Raise event to parent object :
                if (ValueChanged != null)
                {
                    // The mouse event arguments are passed on as plain EventArgs.
                    ValueChanged(this, e);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 08", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void copierPalette()
        {
            // At 96 DPI one bitmap pixel equals one device-independent unit, so mouse coordinates
            // index pixels directly. Fractional actual sizes are truncated by the int casts.
            RenderTargetBitmap targetImage = new RenderTargetBitmap((int)hue.ActualWidth, (int)hue.ActualHeight, 96, 96, PixelFormats.Default);
            DrawingVisual drawingVisual = new DrawingVisual();

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                // Painting the element through a VisualBrush into a DrawingVisual, then rendering
                // that visual, copies what the element currently shows, gradients included, into
                // the bitmap.
                VisualBrush sourceBrush = new VisualBrush(hue);

                Size size = new Size(hue.ActualWidth, hue.ActualHeight);
                Rect rect = new Rect(new Point(), size);

                drawingContext.DrawRectangle(sourceBrush, null, rect);
            }

            targetImage.Render(drawingVisual);

            bitmapSourceHue = targetImage;
        }

        private void copierSaturation()
        {
            // Same capture as copierPalette, for the saturation area. It is called on open, after
            // a hue click, on a commit without a clicked hue, and when the brightness box toggles.
            RenderTargetBitmap targetImage = new RenderTargetBitmap((int)saturation.ActualWidth, (int)saturation.ActualHeight, 96, 96, PixelFormats.Default);
            DrawingVisual drawingVisual = new DrawingVisual();

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                VisualBrush sourceBrush = new VisualBrush(saturation);

                Point point = new Point();
                Size size = new Size(saturation.ActualWidth, saturation.ActualHeight);
                Rect rect = new Rect(point, size);

                drawingContext.DrawRectangle(sourceBrush, null, rect);
            }

            targetImage.Render(drawingVisual);

            bitmapSourceSaturation = targetImage;
        }

        private void couleurPalette()
        {
            // A 1x1 crop at the truncated pointer position; a pointer at (10.7, 42.3) reads pixel
            // (10, 42).
            Int32Rect pixels = new Int32Rect((int)Mouse.GetPosition(hue).X, (int)Mouse.GetPosition(hue).Y, 1, 1);
            CroppedBitmap croppedBitmap = new CroppedBitmap(bitmapSourceHue, pixels);

            byte[] buffer = new byte[4];
            // A stride of 4 bytes covers the single pixel. The bytes arrive in blue, green, red,
            // alpha order, so indexes 2, 1 and 0 give red, green and blue, and alpha is dropped.
            croppedBitmap.CopyPixels(buffer, 4, 0);
            stopToBind.Color = Color.FromRgb(buffer[2], buffer[1], buffer[0]);

            Array.Clear(buffer, 0, buffer.Length);
        }

        private void couleurSaturation()
        {
            Int32Rect pixels = new Int32Rect((int)Mouse.GetPosition(saturation).X, (int)Mouse.GetPosition(saturation).Y, 1, 1);
            CroppedBitmap croppedBitmap = new CroppedBitmap(bitmapSourceSaturation, pixels);

            byte[] buffer = new byte[4];
            croppedBitmap.CopyPixels(buffer, 4, 0);
            // This is only a preview until Saturation_MouseUp copies it into Background.
            buttonShowPopup.Background = new SolidColorBrush(Color.FromRgb(buffer[2], buffer[1], buffer[0]));

            Array.Clear(buffer, 0, buffer.Length);
        }

        private void Brillance_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // White shows the overlay in the saturation area. The snapshot is taken again so
                // later samples include it.
                opacite.Color = Colors.White;
                copierSaturation();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 09", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Brillance_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Transparent hides the overlay, and the snapshot is taken again so samples match
                // what is drawn.
                opacite.Color = Colors.Transparent;
                copierSaturation();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlColorPicker : 10", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /*
         * Not essential but we allow it :
         */

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // The cross cursor marks the sampling area; Border_MouseLeave and Popup_Closed both
            // clear it.
            Mouse.OverrideCursor = Cursors.Cross;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        private void Brillance_MouseEnter(object sender, MouseEventArgs e)
        {
            // Puts the normal cursor back while the pointer is over the brightness check box.
            Mouse.OverrideCursor = null;
        }
    }
}
