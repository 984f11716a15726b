using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaltaVan
{
    /// <summary>
    /// Compteur entier avec boutons haut et bas et saisie de chiffres, borné par Min et Max.
    /// </summary>
    public partial class ControlNumericUpDown : UserControl
    {
        /*
         * attributes :
         */
        // private
        private bool saisieEnCours = false;
        // public
        /// <summary>
        /// Propriété de dépendance, pour servir de source aux liaisons (tailles de fonte).
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(ControlNumericUpDown),
            new PropertyMetadata(0, ValeurModifiee, ValeurBornee));

        public int Min { get; set; } = 0;
        public int Max { get; set; } = int.MaxValue;

        /// <summary>
        /// Toute nouvelle valeur s'affiche, même identique, pour remettre le texte en forme.
        /// </summary>
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); afficherValeur(); }
        }

        /// <summary>
        /// Levé à chaque changement de valeur, par l'utilisateur ou par le code.
        /// </summary>
        [Browsable(true), Category("Action"), Description("Invoked when value changes")]
        public event EventHandler ValueChanged;

        /*
         * constructor :
         */
        public ControlNumericUpDown()
        {
            InitializeComponent();

            afficherValeur();
        }

        /*
         * methods :
         */
        private static object ValeurBornee(DependencyObject d, object valeur)
        {
            ControlNumericUpDown controle = (ControlNumericUpDown)d;
            return Math.Max(controle.Min, Math.Min(controle.Max, (int)valeur));
        }

        private static void ValeurModifiee(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ControlNumericUpDown controle = (ControlNumericUpDown)d;
            // Pendant la frappe, le texte saisi reste tel quel
            if (!controle.saisieEnCours) controle.afficherValeur();
            controle.ValueChanged?.Invoke(controle, EventArgs.Empty);
        }

        private void afficherValeur()
        {
            textBoxValeur.Text = Value.ToString();
        }

        private void BoutonPlus_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Value < Max) Value = Value + 1;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlNumericUpDown : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void BoutonMoins_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Value > Min) Value = Value - 1;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlNumericUpDown : 02", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void TextBoxValeur_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Seuls les chiffres sont acceptés
            foreach (char c in e.Text)
            {
                if (!char.IsDigit(c)) e.Handled = true;
            }
        }

        private void TextBoxValeur_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Un nombre saisi dans les bornes est pris tout de suite
                if (int.TryParse(textBoxValeur.Text, out int valeur) && valeur >= Min && valeur <= Max)
                {
                    saisieEnCours = true;
                    SetValue(ValueProperty, valeur);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlNumericUpDown : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                saisieEnCours = false;
            }
        }

        private void TextBoxValeur_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // En sortie, le nombre saisi est ramené entre Min et Max, ou la valeur précédente revient
                if (long.TryParse(textBoxValeur.Text, out long valeur))
                    Value = (int)Math.Max(Min, Math.Min(Max, valeur));
                else
                    Value = Value;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "ControlNumericUpDown : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
