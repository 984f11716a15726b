/*
 * Shows one article (a picto) in a window. The constructor copies the picto's image, title,
 * description and media paths, then styles the buttons, borders, texts and shadows from the shared
 * Config in Application.Current.Properties, and starts the opening storyboard. Each close path
 * begins the hideWin storyboard, and its Completed handler closes the window. The close path can
 * be the close button, a click when click-to-close is on, or a timer started after the first
 * render while a presentation runs. One MediaElement serves an audio player and a video player,
 * which the audio and video buttons toggle. The visibility of progressAudioBarre and progression
 * records which player is open, and a 100 ms timer keeps the time label and slider in step with
 * playback.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;

namespace JaltaVan
{
	/// <summary>
	/// Interaction logic for frmArticle.xaml
	/// </summary>
	public partial class frmArticle : Window
	{
		#region Variables privées

		/// <summary>
		/// Base folder for media paths. The main constructor replaces it with
		/// config.Configuration.CheminCategories before any audio or video file is combined with
		/// it.
		/// </summary>
		private String _JaltaVan = Path.Combine("C:\\", "JaltaVan");

		/// <summary>
		/// Taken from the window resources "showWin" and "hideWin". HideWin_Close is attached to
		/// hideWin's Completed event, so beginning hideWin is how the window gets closed.
		/// </summary>
		private Storyboard _showWin;
		private Storyboard _hideWin;
		/// <summary>
		/// Last mouse position relative to the window, written by MouseMove. MouseDown reads it to
		/// tell whether a click fell outside the window's bounds.
		/// </summary>
		private double _posX;
		private double _posY;
		private Config config;
		private frmZoom frmZoom;
		private frmFormulaire frmFormulaire;
		private MainWindow.Picto _picto;
		/// <summary>
		/// Auto-close timer. It is created only in Window_ContentRendered when a presentation is
		/// running, so it stays null otherwise, and Window_Closing checks for that.
		/// </summary>
		private DispatcherTimer _timer;
		/// <summary>
		/// Player refresh timer. Its 100 ms interval is set in the constructor, and the player show
		/// and hide methods and the slider drag handlers start and stop it. While it is off,
		/// timelineSlider_ValueChanged takes over the time label.
		/// </summary>
		DispatcherTimer _timerAudioVideo = new DispatcherTimer();
		/// <summary>
		/// Seeded from a new Guid's hash rather than the clock, so instances created in the same
		/// moment get different sequences. It only feeds the values of progressAudioBarre during
		/// playback.
		/// </summary>
		Random _randomAudio = new System.Random(Guid.NewGuid().GetHashCode());
		/// <summary>
		/// True while playback was started from this window. Play and DragCompleted set it, and
		/// Pause, Stop and DragStarted clear it. The refresh tick reads it to decide whether to
		/// move the audio bar.
		/// </summary>
		Boolean _lectureEnCours;
		/// <summary>
		/// Set when Play is pressed while the video panel (progression) is shown, and by
		/// DragCompleted. The audio player's show and hide methods clear it. DragCompleted skips
		/// its 300 ms wait when it is set, and showVideoPlayer makes the MediaElement visible only
		/// if it is already set.
		/// </summary>
		Boolean _videoEnCours;
		String cheminFichierAudio;
		String cheminFichierVideo;
		/// <summary>
		/// Form number from the picto, counted from 1. When it is null the form button is hidden.
		/// Otherwise it picks Icones[n - 1] for the button and the n-th of the four form names in
		/// btnFormulaire_Click.
		/// </summary>
		Int32? numeroFormulaire;

		#endregion

		#region Constructeurs + destructeur

		/// <summary>
		/// Only builds the XAML. It leaves config, _showWin, _hideWin and the player state unset,
		/// and the main constructor does all of that setup.
		/// </summary>
		public frmArticle()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// All setup runs inside one try block. The first failing step stops every step after it
		/// and only shows a message box. Examples are a colour string ColorConverter cannot parse,
		/// an icon index outside Icones, or a missing "dropShadow" resource. The order matters:
		/// _hideWin has to be assigned before any close path can work.
		/// </summary>
		public frmArticle(MainWindow.Picto Picto)
		{
			this.InitializeComponent();

			try
			{
				// For an Arabic UI culture the whole window is laid out right to left. The same
				// culture test later decides the direction of the image shadow.
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
					FlowDirection = System.Windows.FlowDirection.RightToLeft;

				_picto = Picto;
				this.Title = Picto.Nom;

				imgArticle.Source = Picto.Image;

				cheminFichierAudio = Picto.Audio;
				cheminFichierVideo = Picto.Video;
				numeroFormulaire = Picto.Formulaire;

				// All player parts start collapsed. The audio and video button handlers read the
				// Collapsed or non-Visible state of progressAudioBarre and progression as "this
				// player is closed".
				mediaPlayerBoutons.Visibility = Visibility.Collapsed;
				mediaPlayer.Visibility = Visibility.Collapsed;
				progression.Visibility = Visibility.Collapsed;
				progressAudioBarre.Visibility = Visibility.Collapsed;

				// The Config object is shared under the key "config" and has to be stored there
				// before an article opens. If it is missing, config is null and the next line
				// throws.
				config = (Config)Application.Current.Properties["config"];
				_JaltaVan = config.Configuration.CheminCategories;

				// Images des boutons de volet
				String cheminImageFermer = config.Configuration.Article.bouton_fermer_image;
				// A path that starts with a backslash is taken as relative to Images\Boutons under
				// the application folder. For example, "\close.png" becomes
				// BaseDirectory\Images\Boutons\close.png. The image is loaded only if the file
				// exists, so a missing file leaves the XAML image in place.
				if (cheminImageFermer.StartsWith("\\")) cheminImageFermer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images\\Boutons" + cheminImageFermer);
				if (File.Exists(cheminImageFermer)) this.imgFermer.Source = new BitmapImage(new Uri(cheminImageFermer));
				// ToolBar.ButtonStyleKey gives these buttons the flat toolbar button style instead
				// of the normal button chrome.
				btnFermer.Style = FindResource(ToolBar.ButtonStyleKey) as Style;
				btnZoom.Style = FindResource(ToolBar.ButtonStyleKey) as Style;
				btnAudio.Style = FindResource(ToolBar.ButtonStyleKey) as Style;
				btnVideo.Style = FindResource(ToolBar.ButtonStyleKey) as Style;
				btnFormulaire.Style = FindResource(ToolBar.ButtonStyleKey) as Style;
                // With click-to-close on, the close button is hidden, because MouseDown closes the
                // window on any click. The zoom button shows only when zoom is allowed.
                btnFermer.Visibility = config.Configuration.FermerApercuParClique ? Visibility.Hidden : Visibility.Visible;
                btnZoom.Visibility = config.Configuration.AutoriserZoomArticle ? Visibility.Visible : Visibility.Hidden;

                // Appliquer la configuration des couleurs, des tailles et des boutons
                Color cadre_couleur = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.cadre_couleur);
				Color cadre_fond = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.cadre_fond);
				Color titre_couleur = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.titre_couleur);
				Color titre_fond = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.titre_fond);
				Color description_couleur = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.description_couleur);
				Color description_fond1 = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.description_fond1);
				Color description_fond2 = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.description_fond2);
				Color couleur_bordure = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.couleur_bordure);
				Color lecteur_couleur = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.lecteur_couleur);
				Color lecteur_temps_couleur = (Color)ColorConverter.ConvertFromString(config.Configuration.Article.lecteur_temps_couleur);

				// Icons are looked up by the Mesicones value cast to int, so the order of Icones
				// in the configuration must match that enum.
				ImageSource imagebtnaudio = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.audio].Chemin);
				ImageSource imagebtnvideo = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.video].Chemin);
				ImageSource imagebtnzoom = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.zoom_in].Chemin);
				ImageSource imagebtnzoomout = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.zoom_out].Chemin);
				ImageSource imagebtnfermer = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.close].Chemin);
				ImageSource imagebtnplay = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.play].Chemin);
				ImageSource imagebtnpause = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.pause].Chemin);
				ImageSource imagebtnstop = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.stop].Chemin);
				ImageSource imagebtnfull = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(int)Mesicones.full].Chemin);

				// Each brush uses the icon as an opacity mask for the buttons drawn in colour.
				ImageBrush imageaudiobrush = new ImageBrush(imagebtnaudio);
				ImageBrush imagevideobrush = new ImageBrush(imagebtnvideo);
				ImageBrush imagezoombrush = new ImageBrush(imagebtnzoom);
				ImageBrush imagezoomoutbrush = new ImageBrush(imagebtnzoomout);
				ImageBrush imagefermerbrush = new ImageBrush(imagebtnfermer);
				ImageBrush imageplaybrush = new ImageBrush(imagebtnplay);
				ImageBrush imagepausebrush = new ImageBrush(imagebtnpause);
				ImageBrush imagestopbrush = new ImageBrush(imagebtnstop);
				ImageBrush imagefullbrush = new ImageBrush(imagebtnfull);

				// An icon's colour decides how its button is drawn. Transparent puts the image as
				// it is into the button's Image child. Any other colour fills the button
				// background with that colour and uses the image as an opacity mask, so only the
				// image's opaque pixels show, tinted with the colour.
				SolidColorBrush couleurbtnaudio = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.audio].Couleur));
				SolidColorBrush couleurbtnvideo = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.video].Couleur));
				SolidColorBrush couleurbtnzoom = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.zoom_in].Couleur));
				SolidColorBrush couleurbtnzoomout = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.zoom_out].Couleur));
				SolidColorBrush couleurbtnfermer = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.close].Couleur));
				SolidColorBrush couleurbtnplay = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.play].Couleur));
				SolidColorBrush couleurbtnpause = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.pause].Couleur));
				SolidColorBrush couleurbtnstop = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.stop].Couleur));
				SolidColorBrush couleurbtnfull = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(int)Mesicones.full].Couleur));

				// Gestion des formulaires
				if (!numeroFormulaire.HasValue)
				{
					this.btnFormulaire.Visibility = Visibility.Collapsed;
				}
				else
				{
					// The form number doubles as an icon index: form n takes its image and colour
					// from Icones[n - 1], so form 1 uses Icones[0].
					ImageSource imagebtnformulaire = (ImageSource)new ImageSourceConverter().ConvertFromString(config.Configuration.Icones[(Int32)numeroFormulaire - 1].Chemin);
					ImageBrush imageformulairebrush = new ImageBrush(imagebtnformulaire);
					SolidColorBrush couleurbtnformulaire = new SolidColorBrush((Color)ColorConverter.ConvertFromString(config.Configuration.Icones[(Int32)numeroFormulaire - 1].Couleur));
					if (couleurbtnformulaire.Color == Colors.Transparent)
						this.btnFormulaireImage.Source = imagebtnformulaire;
					else
					{
						// Same tinting rule as the other buttons: a coloured background shaped by
						// the icon's opaque pixels.
						this.btnFormulaire.Background = couleurbtnformulaire;
						this.btnFormulaire.OpacityMask = imageformulairebrush;
					}
				}

				// Montage du fond audio
				if (cheminFichierAudio.Trim().Length == 0)
					btnAudio.Visibility = Visibility.Collapsed;
				else if (couleurbtnaudio.Color == Colors.Transparent)
					this.btnAudioImage.Source = imagebtnaudio;
				else
				{
					// The audio button is drawn only when the picto has a non-blank audio path.
					// Trim is called on the path, so it must not be null.
					this.btnAudio.Background = couleurbtnaudio;
					this.btnAudio.OpacityMask = imageaudiobrush;
				}

				// Montage du fond video
				if (cheminFichierVideo.Trim().Length == 0)
					btnVideo.Visibility = Visibility.Collapsed;
				else if (couleurbtnvideo.Color == Colors.Transparent)
					this.btnVideoImage.Source = imagebtnvideo;
				else
				{
					// The video button follows the same rule as audio: a blank video path
					// collapses the button.
					this.btnVideo.Background = couleurbtnvideo;
					this.btnVideo.OpacityMask = imagevideobrush;
				}

				// Montage du fond zoom
				if (couleurbtnzoom.Color == Colors.Transparent)
					this.btnZoomImage.Source = imagebtnzoom;
				else
				{
					this.btnZoom.Background = couleurbtnzoom;
					this.btnZoom.OpacityMask = imagezoombrush;
				}

				// Montage du fond play
				if (couleurbtnplay.Color == Colors.Transparent)
					this.BtnPlayImage.Source = imagebtnplay;
				else
				{
					this.BtnPlay.Background = couleurbtnplay;
					this.BtnPlay.OpacityMask = imageplaybrush;
				}

				// Montage du fond pause
				if (couleurbtnpause.Color == Colors.Transparent)
					this.BtnPauseImage.Source = imagebtnpause;
				else
				{
					this.BtnPause.Background = couleurbtnpause;
					this.BtnPause.OpacityMask = imagepausebrush;
				}

				// Montage du fond stop
				if (couleurbtnstop.Color == Colors.Transparent)
					this.BtnStopImage.Source = imagebtnstop;
				else
				{
					this.BtnStop.Background = couleurbtnstop;
					this.BtnStop.OpacityMask = imagestopbrush;
				}

				// Montage du fond full
				if (couleurbtnfull.Color == Colors.Transparent)
					this.BtnFullImage.Source = imagebtnfull;
				else
				{
					this.BtnFull.Background = couleurbtnfull;
					this.BtnFull.OpacityMask = imagefullbrush;
				}

				// Couleurs, tailles et fontes du cadre, du titre et de la description
				this.bordure.BorderThickness = new Thickness(config.Configuration.Article.cadre_largeur);
				this.bordure.BorderBrush = new SolidColorBrush(cadre_couleur);
				this.fenetre.Background = new SolidColorBrush(cadre_fond);
				// The frame gets a 2 px right and bottom border only when its background colour is
				// not Transparent. With a transparent background no border is drawn.
				this.fenetre.BorderThickness = cadre_fond == Colors.Transparent ? new Thickness(0) : new Thickness(0, 0, 2, 2);
				this.txtTitre1.Foreground = new SolidColorBrush(titre_couleur);
				this.txtTitre1.FontSize = config.Configuration.Article.titre_taille;
				this.txtTitre1.FontFamily = new FontFamily(config.Configuration.Article.titre_fonte);
				this.txtTitre1.FontWeight = FontWeights.Bold;
				this.txtTitre2.Foreground = new SolidColorBrush(titre_couleur);
				this.txtTitre2.FontSize = config.Configuration.Article.titre_taille;
				this.txtTitre2.FontFamily = new FontFamily(config.Configuration.Article.titre_fonte);
				this.txtTitre2.FontWeight = FontWeights.Bold;
				this.txtDescription.Foreground = new SolidColorBrush(description_couleur);
				this.txtDescription.Background = Brushes.Transparent;
				// fondstart and fondstop are the gradient stops of the description background. The
				// text box itself is set transparent so that the gradient shows through it.
				this.fondstart.Color = description_fond1;
				this.fondstop.Color = description_fond2;
				this.txtDescription.FontSize = config.Configuration.Article.description_taille;
				this.txtDescription.FontFamily = new FontFamily(config.Configuration.Article.description_fonte);

				// Dimensions de l'image et de la description
				this.MaxHeight = System.Windows.SystemParameters.VirtualScreenHeight;
				// The window may grow to the whole virtual screen, which covers all monitors. The
				// image and description limits below are derived from these maxima.
				this.MaxWidth = System.Windows.SystemParameters.VirtualScreenWidth;
				// The side-by-side layout is used only when TexteCoteACote is on and the image is
				// taller than it is wide. The same test later turns the stack horizontal.
				if (config.Configuration.TexteCoteACote && Picto.Image.Height > Picto.Image.Width)
				{
					// Example: a 1920 px virtual width, cadre_largeur 10 and largeur_bordure 2
					// give (1920 - 10 - 46) / 3 * 2 = 1242.67 for the image. The description gets
					// 1864 / 3 - 4 - 20 = 597.33, that is, one third minus both borders and 20 px.
					this.imgArticle.MaxWidth = (this.MaxWidth - (config.Configuration.Article.cadre_largeur) - 46) / 3 * 2;
					this.lblDescription.MaxWidth = (this.MaxWidth - (config.Configuration.Article.cadre_largeur) - 46) / 3 - (config.Configuration.Article.largeur_bordure * 2) - 20;
					// In this layout image_largeur limits the image's height, not its width, and
					// the description is held to 90 % of that height.
					this.imgArticle.MaxHeight = config.Configuration.Article.image_largeur;
					this.lblDescription.MaxHeight = imgArticle.MaxHeight * 0.9;
					// The close button moves to the top-left corner and sits 9 px outside it,
					// because the text now lies beside the image.
					this.btnFermer.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
					this.btnFermer.Margin = new Thickness(-9, -9, 0, 0);
				}
				else
				{
					// Stacked layout: two thirds of the height left after the title, frame and 46
					// px go to the image. Example: a 1080 px height, a 40 px title and
					// cadre_largeur 10 leave 984, so the image gets 656. The description gets 328
					// - 2 * largeur_bordure - 20, which is 304 with largeur_bordure 2.
					this.imgArticle.MaxHeight = (this.MaxHeight - this.txtTitre2.ActualHeight - (config.Configuration.Article.cadre_largeur) - 46) / 3 * 2;
					this.lblDescription.MaxHeight = (this.MaxHeight - this.txtTitre2.ActualHeight - (config.Configuration.Article.cadre_largeur) - 46) / 3 - (config.Configuration.Article.largeur_bordure * 2) - 20;
					// In this layout both widths come straight from the configuration.
					this.imgArticle.MaxWidth = config.Configuration.Article.image_largeur;
					this.lblDescription.MaxWidth = config.Configuration.Article.description_largeur;
				}

				this.lblDescription.BorderThickness = new Thickness(config.Configuration.Article.largeur_bordure);
				this.lblDescription.BorderBrush = new SolidColorBrush(couleur_bordure);
				// Background of the player's button bar and colour of its time label.
				this.mediaPlayerBoutons.Background = new SolidColorBrush(lecteur_couleur);
				this.LabelTime.Foreground = new SolidColorBrush(lecteur_temps_couleur);

				// Montage du titre et de la description
				if (Picto.Nom.Length > 0)
				{
					// txtTitre1 and txtTitre2 are two copies of the title placed on either side of
					// the image, and only one of them is shown at a time.
					txtTitre1.Text = Picto.Nom;
					txtTitre2.Text = Picto.Nom;
				}
				else
				{
					txtTitre1.Visibility = Visibility.Collapsed;
					txtTitre2.Visibility = Visibility.Hidden;
				}

				// This runs after the empty-name case above and sets both visibilities again.
				// ImageApresTitre therefore decides which copy is visible: txtTitre1 when the
				// image comes after the title, otherwise txtTitre2.
				if (config.Configuration.ImageApresTitre)
				{
					this.txtTitre1.Visibility = Visibility.Visible;
					this.txtTitre2.Visibility = Visibility.Hidden;
				}
				else
				{
					this.txtTitre1.Visibility = Visibility.Collapsed;
					this.txtTitre2.Visibility = Visibility.Visible;
				}

				// An empty description collapses its whole bordered container, not just the text.
				if (Picto.Description.Length > 0)
					txtDescription.Text = Picto.Description;
				else
					lblDescription.Visibility = Visibility.Collapsed;

				if (config.Configuration.TexteCoteACote && Picto.Image.Height > Picto.Image.Width)
				{
					// The side-by-side layout lays the stack out horizontally and always uses
					// txtTitre2, which overrides the ImageApresTitre choice above.
					this.spOrientation.Orientation = System.Windows.Controls.Orientation.Horizontal;
					this.txtTitre1.Visibility = Visibility.Collapsed;
					this.txtTitre2.Visibility = Visibility.Visible;
				}

				// Montage des effets d'ombres
				Int32 numero = config.Configuration.Article.image_ombre;
				// A shadow number of 0 means no shadow. Number n uses the resource "dropShadow" +
				// n for the effect and Ombres[n - 1] for its settings. For example, image_ombre 2
				// uses dropShadow2 and Ombres[1].
				if (numero > 0)
				{
					// The image's effect is a clone, so the settings below change only this copy,
					// not the resource itself.
					System.Windows.Media.Effects.DropShadowEffect mDropShadowEffect1 = ((System.Windows.Media.Effects.DropShadowEffect)(this.Resources["dropShadow" + numero.ToString()])).Clone();
					mDropShadowEffect1.ShadowDepth = config.Configuration.Ombres[numero - 1].Distance;
					mDropShadowEffect1.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[numero - 1].Couleur);
					// 180 - d reflects the configured angle left to right, so 45 becomes 135.
					// Under an Arabic culture the configured angle is used as it is, while
					// FlowDirection already mirrors the window.
					if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
						mDropShadowEffect1.Direction = config.Configuration.Ombres[numero - 1].Direction;
					else
						mDropShadowEffect1.Direction = 180 - config.Configuration.Ombres[numero - 1].Direction;
					mDropShadowEffect1.BlurRadius = config.Configuration.Ombres[numero - 1].Flou;
					mDropShadowEffect1.Opacity = config.Configuration.Ombres[numero - 1].Opacite;
					this.imgArticle.Effect = mDropShadowEffect1;
				}

				numero = config.Configuration.Article.titre_ombre;
				if (numero > 0)
				{
					// Here the resource object itself is changed. The one effect instance is then
					// shared by both title copies.
					System.Windows.Media.Effects.DropShadowEffect mDropShadowEffect2 = (System.Windows.Media.Effects.DropShadowEffect)this.Resources["dropShadow" + numero.ToString()];
					mDropShadowEffect2.ShadowDepth = config.Configuration.Ombres[numero - 1].Distance;
					mDropShadowEffect2.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[numero - 1].Couleur);
					mDropShadowEffect2.Direction = 180 - config.Configuration.Ombres[numero - 1].Direction;
					mDropShadowEffect2.BlurRadius = config.Configuration.Ombres[numero - 1].Flou;
					mDropShadowEffect2.Opacity = config.Configuration.Ombres[numero - 1].Opacite;
					txtTitre1.Effect = mDropShadowEffect2;
					txtTitre2.Effect = mDropShadowEffect2;
				}
				else
				{
					// With no title shadow, the title copies get the titre_fond background
					// instead. The shadow and the background never apply together.
					txtTitre1.Background = new SolidColorBrush(titre_fond);
					txtTitre2.Background = new SolidColorBrush(titre_fond);
				}

				numero = config.Configuration.Article.description_ombre;
				if (numero > 0)
				{
					System.Windows.Media.Effects.DropShadowEffect mDropShadowEffect3 = (System.Windows.Media.Effects.DropShadowEffect)this.Resources["dropShadow" + numero.ToString()];
					mDropShadowEffect3.ShadowDepth = config.Configuration.Ombres[numero - 1].Distance;
					mDropShadowEffect3.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[numero - 1].Couleur);
					mDropShadowEffect3.Direction = 180 - config.Configuration.Ombres[numero - 1].Direction;
					mDropShadowEffect3.BlurRadius = config.Configuration.Ombres[numero - 1].Flou;
					mDropShadowEffect3.Opacity = config.Configuration.Ombres[numero - 1].Opacite;
					txtDescription.Effect = mDropShadowEffect3;
				}

				numero = config.Configuration.Article.ombre_bordure;
				if (numero > 0)
				{
					System.Windows.Media.Effects.DropShadowEffect mDropShadowEffect4 = (System.Windows.Media.Effects.DropShadowEffect)this.Resources["dropShadow" + numero.ToString()];
					mDropShadowEffect4.ShadowDepth = config.Configuration.Ombres[numero - 1].Distance;
					mDropShadowEffect4.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[numero - 1].Couleur);
					mDropShadowEffect4.Direction = 180 - config.Configuration.Ombres[numero - 1].Direction;
					mDropShadowEffect4.BlurRadius = config.Configuration.Ombres[numero - 1].Flou;
					mDropShadowEffect4.Opacity = config.Configuration.Ombres[numero - 1].Opacite;
					lblDescription.Effect = mDropShadowEffect4;
				}

				numero = config.Configuration.Article.cadre_ombre;
				if (numero > 0)
				{
					System.Windows.Media.Effects.DropShadowEffect mDropShadowEffect5 = (System.Windows.Media.Effects.DropShadowEffect)this.Resources["dropShadow" + numero.ToString()];
					mDropShadowEffect5.ShadowDepth = config.Configuration.Ombres[numero - 1].Distance;
					mDropShadowEffect5.Color = (Color)ColorConverter.ConvertFromString(config.Configuration.Ombres[numero - 1].Couleur);
					mDropShadowEffect5.Direction = 180 - config.Configuration.Ombres[numero - 1].Direction;
					mDropShadowEffect5.BlurRadius = config.Configuration.Ombres[numero - 1].Flou;
					mDropShadowEffect5.Opacity = config.Configuration.Ombres[numero - 1].Opacite;
					// The frame's shadow goes on the fenetre element, which also carries the frame
					// background set above.
					fenetre.Effect = mDropShadowEffect5;
				}

				// Demarrer l'animation d'ouverture
				this._showWin = this.Resources["showWin"] as System.Windows.Media.Animation.Storyboard;
				this._hideWin = this.Resources["hideWin"] as System.Windows.Media.Animation.Storyboard;
				// This handler is what actually closes the window. Window_Closing detaches it
				// again.
				_hideWin.Completed += HideWin_Close;

				this.BeginStoryboard(this._showWin);

				// The refresh handler is attached once here and removed in Window_Closing. Stop
				// keeps the timer off until a player is opened.
				_timerAudioVideo.Tick += new EventHandler(timerAudioVideo_Tick);
				_timerAudioVideo.Interval = TimeSpan.FromMilliseconds(100);
				_timerAudioVideo.Stop();

				// Gestion de l'affichage des lecteurs
				switch (config.Configuration.Lecteur)
				{
					// Both modes open the video player when there is a video, or else the audio
					// player. They do this by raising Click on the buttons, so the toggle handlers
					// run. Jouer also raises Play when either file exists. Window_ContentRendered
					// later opens the same player again by calling its show method directly.
					case Lecteur.Afficher:
						if (cheminFichierVideo != String.Empty)
							btnVideo.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
						else if (cheminFichierAudio != String.Empty)
							btnAudio.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
						break;
					case Lecteur.Jouer:
						if (cheminFichierVideo != String.Empty)
							btnVideo.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
						else if (cheminFichierAudio != String.Empty)
							btnAudio.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
						if (cheminFichierVideo != String.Empty || cheminFichierAudio != String.Empty)
							BtnPlay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
						break;
				}
			}
			catch (Exception ex)
			{
				// Every handler reports exceptions with a numbered caption of the form "frmArticle
				// : NN", so the message box shows which handler failed.
				MessageBox.Show(ex.Message, "frmArticle : 01", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// The finalizer has an empty body. Media and timer cleanup happens in Window_Closing.
		/// </summary>
		~frmArticle()
		{
		}

		#endregion

		//------------------------------------------------------------------------------------------

		#region Gestion des events

		private void BtnFermer_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// "utilisateur_actif" holds the time of the last user action. Setting
				// "presentation_en_cours" to false marks that no presentation is running any more,
				// which Window_ContentRendered reads before creating its auto-close timer.
				Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
				Application.Current.Properties["presentation_en_cours"] = false;
				// The window is not closed here. Completing the storyboard calls HideWin_Close.
				this.BeginStoryboard(this._hideWin);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 02", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		void HideWin_Close(object sender, EventArgs e)
		{
			this.Close();
		}

		private void ArticleWindow_Activated(object sender, EventArgs e)
		{
			try
			{
				// A negative Top is reset to 0, which keeps the window's top edge on screen.
				if (this.Top < 0)
					this.Top = 0;
				// Capturing the mouse for the window and its children routes clicks and moves
				// outside the window to MouseDown and MouseMove. That is how an outside click gets
				// seen at all.
				Mouse.Capture(this, CaptureMode.SubTree);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 03", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void ArticleWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				Application.Current.Properties["utilisateur_actif"] = DateTime.Now;
				Application.Current.Properties["presentation_en_cours"] = false;
                if (this.config.Configuration.FermerApercuParClique)
				{
					// Click-to-close mode: any click, inside or outside, starts the closing
					// animation.
					this.BeginStoryboard(this._hideWin);
				}
				//Lorsqu'on est hors screen l'apercu, l'affichage est foireux
				//parce que la souris sort du PopUp avant de clicker dessus.
				//Dans ce cas, on fait un effet "visuel".
				else
				{
					// Uses the position stored by the last MouseMove. Any coordinate below 0 or
					// beyond Width or Height means the click landed outside the window.
					if (_posX < 0 || _posX > this.Width || _posY < 0 || _posY > this.Height)
					{
						// The window is shifted 5 px down and right, then put back after 150 ms.
						double savHaut = this.Top;
						double savGauche = this.Left;
						this.Top = savHaut + 5;
						this.Left = savGauche + 5;
						// Sleep blocks the dispatcher thread for 150 ms between the shift and the
						// restore.
						System.Threading.Thread.Sleep(150);
						this.Top = savHaut;
						this.Left = savGauche;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 04", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void ArticleWindow_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			try
			{
				Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

				// Relative to the window. Because of the mouse capture it can be negative or
				// larger than the window's size.
				Point currentPoint = e.GetPosition(this);
				_posX = currentPoint.X;
				_posY = currentPoint.Y;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 05", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

        /// <summary>
        /// Runs after the first render. If more than a day has passed since
        /// MainWindow.date_demarrage and RedemarrerMinuit is on, it starts a new process of the
        /// running executable and exits this one immediately.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                //redemarrage quotidien si configure
                if (DateTime.Now > MainWindow.date_demarrage.AddDays(1) && config.Configuration.RedemarrerMinuit)
                {
                    System.Diagnostics.Process.Start(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    System.Environment.Exit(0);
                }

                // Auto-close delay: 3 s by default, raised to 9 s when a video or audio player is
                // opened here.
                Int32 millisecondes = 3000;

                if (this.config.Configuration.Lecteur == Lecteur.Jouer || this.config.Configuration.Lecteur == Lecteur.Afficher)
                {
                    if (cheminFichierVideo != String.Empty)
                    {
                        // Calls the show method directly rather than toggling, so the player is
                        // open after this call whatever the earlier Click raised.
                        showVideoPlayer();
                        millisecondes = 9000;
                    }
                    else if (cheminFichierAudio != String.Empty)
                    {
                        showAudioPlayer();
                        millisecondes = 9000;
                    }
                }

                // The auto-close timer exists only while a presentation runs. The property must
                // already hold a Boolean, since the unboxing cast throws on null.
                if ((Boolean)Application.Current.Properties["presentation_en_cours"])
                {
                    this._timer = new DispatcherTimer();
                    this._timer.Interval = TimeSpan.FromMilliseconds(millisecondes);
                    this._timer.Tick += new EventHandler(this.timer_Tick);
                    this._timer.Start();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "frmArticle : 06", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // One-shot: the hide animation starts and the timer is stopped, so it ticks once.
            this.BeginStoryboard(this._hideWin);
            this._timer.Stop();
        }

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				// Clearing Source and calling Close release the media. The timers and storyboard
				// handlers are then detached, so nothing fires on the closed window, and an open
				// zoom window is closed with it.
				mediaPlayer.Source = null;
				mediaPlayer.Close();

				_timerAudioVideo.Stop();
				_timerAudioVideo.Tick -= new EventHandler(timerAudioVideo_Tick);

                // _timer is null when no presentation was running at render time.
                if (this._timer != null)
                {
                    this._timer.Tick -= new EventHandler(this.timer_Tick);
                    this._timer.Stop();
                }

				_hideWin.Completed -= HideWin_Close;

				if (this.frmZoom != null)
				{
					this.frmZoom.Close();
					this.frmZoom = null;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 07", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void btnFormulaire_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

				// numeroFormulaire - 1 indexes these names: 1 is Reservation, 2 Contact, 3 Sondage
				// and 4 Achat. Any other number throws, and the catch below reports it.
				String[] NomsFormulaires = new String[] { "Reservation", "Contact", "Sondage", "Achat" };

				frmFormulaire = new frmFormulaire(NomsFormulaires[(Int32)numeroFormulaire - 1]);
				frmFormulaire.Owner = this;
				// ShowDialog returns once the form has closed. The field is then cleared so the
				// form is not kept.
				frmFormulaire.ShowDialog();
				if (this.frmFormulaire != null)
				{
					this.frmFormulaire.Close();
					this.frmFormulaire = null;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 08", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void BtnZoom_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Application.Current.Properties["utilisateur_actif"] = DateTime.Now;

				// The zoom window gets the same picto and is modal. Window_Closing also closes it
				// if it is still referenced.
				frmZoom = new frmZoom(this._picto);
				frmZoom.Owner = this;
				frmZoom.ShowDialog();
				if (this.frmZoom != null)
				{
					this.frmZoom.Close();
					this.frmZoom = null;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 09", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		//-----

		void timerAudioVideo_Tick(object sender, EventArgs e)
		{
			// Actions pour les lecteurs audio / video
			try
			{
				// Refreshes only when a source is loaded and its duration is known. For example,
				// 75 s into a 3:20 file the label shows "01:15 / 03:20". The slider value is in
				// milliseconds.
				if (this.mediaPlayer.Source != null)
				{
					if (this.mediaPlayer.NaturalDuration.HasTimeSpan)
					{
						this.LabelTime.Content = String.Format("{0} / {1}", mediaPlayer.Position.ToString(@"mm\:ss"), mediaPlayer.NaturalDuration.TimeSpan.ToString(@"mm\:ss"));
						this.timelineSlider.Value = mediaPlayer.Position.TotalMilliseconds;
						if (_lectureEnCours)
						{
							// Next(100) gives 0 to 99 on each tick. This moves the audio bar about
							// every 100 ms while playing, with no link to the actual sound.
							this.progressAudioBarre.Value = _randomAudio.Next(100);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 10", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void mediaPlayer_MediaOpened(object sender, RoutedEventArgs e)
		{
			try
			{
				// The slider's range is in milliseconds, matching the values the refresh tick
				// writes and DragCompleted reads back.
				this.timelineSlider.Maximum = mediaPlayer.NaturalDuration.TimeSpan.TotalMilliseconds;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 11", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void mediaPlayer_Unloaded(object sender, RoutedEventArgs e)
		{
			// Gestion des lecteurs audio / video
			try
			{
				// The handler detaches itself and releases the media, so it runs only once.
				mediaPlayer.Unloaded -= new RoutedEventHandler(mediaPlayer_Unloaded);
				mediaPlayer.Source = null;
				mediaPlayer.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 12", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void BtnStop_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Seeks to 0, plays muted for 30 ms, stops and unmutes. This leaves the player at
				// the start with sound restored. showVideoPlayer uses the same sequence when it
				// loads a video.
				mediaPlayer.Position = new TimeSpan(0, 0, 0, 0, 0);
				mediaPlayer.IsMuted = true;
				mediaPlayer.Play();
				System.Threading.Thread.Sleep(30);
				mediaPlayer.Stop();
				mediaPlayer.IsMuted = false;
				_lectureEnCours = false;
				progressAudioBarre.Visibility = Visibility.Hidden;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 13", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void BtnPause_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Pausing also hides the audio bar and stops its random movement.
				mediaPlayer.Pause();
				_lectureEnCours = false;
				progressAudioBarre.Visibility = Visibility.Hidden;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 14", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void BtnPlay_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// When progression is Collapsed the audio player is open, so the audio bar is
				// shown. Otherwise the video player is open, so the video flag is set.
				mediaPlayer.Play();
				mediaPlayer.Visibility = Visibility.Visible;
				if (progression.Visibility == Visibility.Collapsed)
					progressAudioBarre.Visibility = Visibility.Visible;
				else
					_videoEnCours = true;
				_lectureEnCours = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 15", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void BtnFull_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The full-screen view is a borderless maximized window. Its VisualBrush
				// background paints the MediaElement live, replacing the black background set just
				// above. Any click closes it.
				Window darkwindow = new Window()
		{
					Background = Brushes.Black,
					WindowStyle = WindowStyle.None,
					WindowState = WindowState.Maximized
				};
				darkwindow.Background = new VisualBrush(mediaPlayer);
				darkwindow.MouseDown += (ss, ee) => { darkwindow.Close(); };
				darkwindow.ShowDialog();
				darkwindow.Close();
				darkwindow = null;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 16", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void timelineSlider_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
		{
			try
			{
				// Stopping the timer keeps the tick from moving the slider back during the drag.
				// It also lets ValueChanged show the target time.
				_timerAudioVideo.Stop();
				mediaPlayer.Pause();
				_lectureEnCours = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 17", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void timelineSlider_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			try
			{
				// The slider value in milliseconds becomes the new position. For example, 83500
				// gives 01:23.
				Int32 newposition = (Int32)this.timelineSlider.Value;
				TimeSpan newposition2 = new TimeSpan(0, 0, 0, 0, newposition);
				// Play comes before the seek. The 300 ms wait happens only when _videoEnCours is
				// not yet set. Afterwards the refresh timer runs again and both flags are set.
				mediaPlayer.Play();
				mediaPlayer.Position = newposition2;
				if (!_videoEnCours)
					System.Threading.Thread.Sleep(300);
				_timerAudioVideo.Start();
				mediaPlayer.Visibility = Visibility.Visible;
				_lectureEnCours = true;
				_videoEnCours = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 18", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void timelineSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			try
			{
				// Works only while the refresh timer is off, as during a drag. It shows the time
				// under the thumb instead of the player position.
				if (!_timerAudioVideo.IsEnabled)
				{
					if (mediaPlayer.NaturalDuration.HasTimeSpan)
					{
						TimeSpan newposition = new TimeSpan(0, 0, 0, 0, (Int32)e.NewValue);
						this.LabelTime.Content = String.Format("{0} / {1}", newposition.ToString(@"mm\:ss"), mediaPlayer.NaturalDuration.TimeSpan.ToString(@"mm\:ss"));
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 19", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// The audio path is combined with the base folder, and the Uri constructor needs the
		/// result to be absolute. The MediaElement is hidden because audio has no picture, and the
		/// full-screen button is hidden too. In Jouer mode playback starts at once.
		/// </summary>
		private void showAudioPlayer()
		{
			_videoEnCours = false;
			_timerAudioVideo.Start();
			this.mediaPlayer.Source = new System.Uri(Path.Combine(_JaltaVan, cheminFichierAudio));
            this.mediaPlayer.Visibility = Visibility.Hidden;
			this.mediaPlayer.Stop();
			this.mediaPlayerBoutons.Visibility = Visibility.Visible;
			this.progressAudioBarre.Visibility = Visibility.Hidden;
			this.BtnFull.Visibility = Visibility.Hidden;
			if (config.Configuration.Lecteur == Lecteur.Jouer && cheminFichierAudio != String.Empty)
                BtnPlay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
		}

		/// <summary>
		/// Closing the audio player also collapses progression and stops the refresh timer.
		/// </summary>
		private void hideAudioPlayer()
		{
			_videoEnCours = false;
			this.mediaPlayer.Visibility = Visibility.Hidden;
			this.mediaPlayer.Stop();
			this.mediaPlayerBoutons.Visibility = Visibility.Collapsed;
			this.progression.Visibility = Visibility.Collapsed;
			this.progressAudioBarre.Visibility = Visibility.Hidden;
			this.BtnFull.Visibility = Visibility.Hidden;
			_timerAudioVideo.Stop();
		}

		/// <summary>
		/// Loads the video and runs the muted play and stop from 0. The MediaElement becomes
		/// visible only if video playback was already flagged; otherwise BtnPlay_Click shows it. In
		/// Jouer mode playback starts at once.
		/// </summary>
		private void showVideoPlayer()
		{
			_timerAudioVideo.Start();
			this.mediaPlayer.Source = new System.Uri(Path.Combine(_JaltaVan, cheminFichierVideo));
			mediaPlayer.Position = new TimeSpan(0, 0, 0, 0, 0);
			mediaPlayer.IsMuted = true;
			mediaPlayer.Play();
			System.Threading.Thread.Sleep(30);
			mediaPlayer.Stop();
			mediaPlayer.IsMuted = false;
			if (_videoEnCours)
				this.mediaPlayer.Visibility = Visibility.Visible;
			this.mediaPlayerBoutons.Visibility = Visibility.Visible;
			this.progression.Visibility = Visibility.Visible;
			this.progressAudioBarre.Visibility = Visibility.Hidden;
			this.BtnFull.Visibility = Visibility.Visible;
			if (config.Configuration.Lecteur == Lecteur.Jouer && cheminFichierVideo != String.Empty)
                BtnPlay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
		}

		/// <summary>
		/// Closing the video player collapses its panel and bar and stops the refresh timer.
		/// </summary>
		private void hideVideoPlayer()
		{
			this.mediaPlayer.Visibility = Visibility.Hidden;
			this.mediaPlayer.Stop();
			this.mediaPlayerBoutons.Visibility = Visibility.Collapsed;
			this.progression.Visibility = Visibility.Collapsed;
			this.progressAudioBarre.Visibility = Visibility.Hidden;
			this.BtnFull.Visibility = Visibility.Visible;
			_timerAudioVideo.Stop();
		}

		private void btnAudio_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The bar's visibility doubles as the audio player state. Hidden or Collapsed (as
				// when the window opens) opens the audio player after closing the video one;
				// Visible closes it.
				if (this.progressAudioBarre.Visibility != Visibility.Visible)
				{
					// The video player is closed first, so only one player is open at a time.
					this.hideVideoPlayer();
					this.showAudioPlayer();
				}
				else
					this.hideAudioPlayer();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 20", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		private void btnVideo_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// A collapsed progression panel means the video player is closed. Opening it first
				// closes the audio player; otherwise the click closes the video player.
				if (this.progression.Visibility == Visibility.Collapsed)
				{
					this.hideAudioPlayer();
					this.showVideoPlayer();
				}
				else
					this.hideVideoPlayer();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "frmArticle : 21", MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}
		#endregion
	}
}
