using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace JaltaVan
{
    /// <summary>
    /// Choix d'une des ombres prédéfinies de la configuration, ou d'aucune.
    /// </summary>
    public partial class ControlDropShadow : UserControl
    {
        /*
         * attributes :
         */
        // private
        private int shadowId = 0;
        // public
        /// <summary>
        /// 0 = aucune ombre, n = config.Configuration.Ombres[n - 1].
        /// Une affectation par le code ne lève pas ValueChanged.
        /// </summary>
        public int ShadowId
        {
            get { return shadowId; }
            set { shadowId = value; comboOmbres.SelectedIndex = value; }
        }

        /// <summary>
        /// Levé quand l'utilisateur choisit une autre ombre.
        /// </summary>
        [Browsable(true), Category("Action"), Description("Invoked when user changes value")]
        public event EventHandler ValueChanged;

        /*
         * constructor :
         */
        public ControlDropShadow()
        {
            InitializeComponent();

            try
            {
                comboOmbres.Items.Add(new TextBlock() { Text = "Aucune" });

                // Un aperçu par ombre prédéfinie, calculé comme dans les fenêtres
                Config config = (Config)Application.Current.Properties["config"];
                for (int i = 0; i < config.Configuration.Ombres.Length; i++)
                {
                    Config.Ombre ombre = config.Configuration.Ombres[i];
                    StackPanel element = new StackPanel() { Orientation = Orientation.Horizontal };
                    element.Children.Add(new TextBlock() { Text = (i + 1).ToString(), Width = 20, VerticalAlignment = VerticalAlignment.Center });
                    element.Children.Add(new Border()
                    {
                        Width = 40,
                        Height = 14,
                        Margin = new Thickness(2, 2, 8, 8),
                        Background = Brushes.White,
                        BorderBrush = Brushes.Gray,
                        BorderThickness = new Thickness(1),
                        Effect = new DropShadowEffect()
                        {
                            Color = (Color)ColorConverter.ConvertFromString(ombre.Couleur),
                            Direction = 180 - ombre.Direction,
                            ShadowDepth = ombre.Distance,
                            Opacity = ombre.Opacite,
                            BlurRadius = ombre.Flou
                        }
                    });
                    comboOmbres.Items.Add(element);
                }
                comboOmbres.SelectedIndex = shadowId;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlDropShadow : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /*
         * methods :
         */
        private void ComboOmbres_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Seul un choix de l'utilisateur change l'id ici : ShadowId a déjà pris la valeur
                if (comboOmbres.SelectedIndex < 0 || comboOmbres.SelectedIndex == shadowId) return;
                shadowId = comboOmbres.SelectedIndex;

                // Raise event to parent object :
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlDropShadow : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
