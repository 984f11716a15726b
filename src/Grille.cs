/*
 * Builds a Grid's layout from one attached int property: setting Colonnes on a Grid makes the
 * change callback discard its existing rows and columns and create three rows plus that many
 * equal-width columns. On any other element the value is stored but the layout is not touched.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaltaVan
{
    public class Grille
    {
        #region "Proprieties"
        public static int GetColonnes(DependencyObject obj)
        {
            return (int)obj.GetValue(ColonnesProperty);
        }

        public static void SetColonnes(DependencyObject obj, int value)
        {
            obj.SetValue(ColonnesProperty, value);
        }

        /// <summary>
        /// The default of 0 means the callback runs only when a different value is set, not at
        /// registration.
        /// </summary>
        public static readonly DependencyProperty ColonnesProperty =
            DependencyProperty.RegisterAttached("Colonnes", typeof(int), typeof(Grille), new PropertyMetadata(0, ColonnesChanged));
        #endregion
        #region "methodes"
        /// <summary>
        /// Example: Colonnes=4 yields three default star rows (equal heights) and four star columns
        /// of width 1, so each column gets a quarter of the width.
        /// </summary>
        public static void ColonnesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A negative value is stored but leaves the grid's current rows and columns as they
            // were.
            if ((int)e.NewValue < 0) return;

            if (obj is Grid)
            {
                Grid grille = (Grid)obj;


                //vide la grill
                grille.ColumnDefinitions.Clear();
                grille.RowDefinitions.Clear();

                grille.RowDefinitions.Add(new RowDefinition { }); //nout ligne
                grille.RowDefinitions.Add(new RowDefinition { }); //ligne ou tout les elements sont
                grille.RowDefinitions.Add(new RowDefinition { }); // note ligne

                for (int i = 0; i < (int)e.NewValue; i++)
                {
                    grille.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }
            }
        }
        #endregion

        ~Grille()
        {
        }
    }
}
