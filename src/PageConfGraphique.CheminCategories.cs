using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageConfGraphique.xaml
    /// </summary>
    public partial class PageConfGraphique : Page
    {
        /// <summary>
        /// Yields C:\JaltaVan; static, so every page reads the same folder path.
        /// </summary>
        public static string JaltaVan = System.IO.Path.Combine("C:\\", "JaltaVan");
    }
}
