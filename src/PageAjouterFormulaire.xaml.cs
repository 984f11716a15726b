/*
 * A WPF page whose code-behind holds, in fields, the page's state and its references to other
 * controls, and whose constructor only loads the page's markup.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Collections.Generic;
using System.Windows.Interop;
using Microsoft.Win32;

namespace JaltaVan
{
    /// <summary>
    /// Logique d'interaction pour PageAjouterFormulaire.xaml
    /// </summary>
    public partial class PageAjouterFormulaire : Page
    {
        /// <summary>
        /// Created with the page but not started; a DispatcherTimer raises Tick on the UI thread
        /// once enabled.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Path.Combine yields the fixed absolute folder "C:\JaltaVan", whatever the working
        /// directory is.
        /// </summary>
        private string JaltaVan = Path.Combine("C:\\", "JaltaVan");
        private TabControl _tab;
        private Frame _frame;
        private ListBox _listbox;
        private string _categorie;
        private string _formulaire;
        /// <summary>
        /// Only _row gets an initializer, so _numeroPage starts at 0 while _row starts at 1.
        /// </summary>
        private int _numeroPage, _row = 1;
        private bool _afficherEtoile = true;
        public Config config;
        private bool configurationModifiee;
        private MsgBox msgBox;
        /// <summary>
        /// Starts empty rather than null, so it can be added to without a null check.
        /// </summary>
        private List<CheckBox> _listCheckBox = new List<CheckBox>();
        private int id_formulaire;
        private string _contextMenuItem;
        private int _col;
        private bool _modifier;
        private frmClavier _frmClavier;
        private int _utilisations;
        private string[] files;
        private int index_motif = 0;
        private System.Windows.Media.ImageBrush brosse_fond;
        private string image_arriere_plan;
        public PageAjouterFormulaire()
        {
            // Builds the elements declared in the XAML; fields bound to named elements stay null
            // until this runs.
            InitializeComponent();
        }
    }
}
