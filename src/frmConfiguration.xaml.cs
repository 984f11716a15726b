/*
 * A WPF settings window that hosts one page per tab, with headers taken from the Messages strings
 * and layout direction set to right-to-left for an Arabic UI culture. The constructor first
 * selects tab 1, then uses a dispatcher timer to switch to the requested tab. A button steps
 * forward through the tabs and closes the window from the last one. A filler tab is resized to
 * take up the tab strip's spare width. Closing the window makes the main and home windows reload
 * their configuration.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace JaltaVan
{
    /// <summary>
    /// Interaction logic for frmConfiguration.xaml
    /// </summary>
    public partial class frmConfiguration : Window
    {
        /// <summary>
        /// Tab index requested by the caller, read by the timer callback once the constructor has
        /// returned.
        /// </summary>
        int _actifTab;

        //-----------------------------------------------
        public frmConfiguration(int tab)
        {
            InitializeComponent();

            try
            {
                ChargerApparence();

                _actifTab = tab;
                // Marks a configuration session in the application-wide properties.
                System.Windows.Application.Current.Properties["configuration_en_cours"] = true;
                // Tab 1 is shown first; when the caller also asks for tab 1, no timer is started.
                tabPages.SelectedIndex = 1;

                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();

                // A zero interval makes the tick run on the next dispatcher pass, after the
                // constructor returns, so the Tick handler added below is in place before it runs.
                timer.Interval = new TimeSpan(0, 0, 0);
                if (_actifTab != 1)
                {
                    timer.Start();
                }

                timer.Tick += (ss, ee) =>
                {
                    try
                    {
                        // For example, with tab 3 the first tick selects tab 3, and stopping the
                        // timer keeps it from selecting that tab again.
                        tabPages.SelectedIndex = _actifTab;
                        timer.Stop();
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, "frmConfiguration : 02", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmConfiguration : 01", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        ~frmConfiguration()
        {

        }

        //-----------------------------------------------
        public void ChargerApparence()
        {
            // Throws if the "Langue" property is absent; the constructor's catch reports this as
            // error 01.
            String langue = System.Windows.Application.Current.Properties["Langue"].ToString();
            ArabicCheckBox.IsChecked = langue == "ar";

            // Flow direction follows the thread's UI culture, not the "Langue" property used for
            // the check box above.
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
            {
                this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                this.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }

            tabGenerale.Header = Messages.GENERALE;
            tabCategories.Header = Messages.CATEGORIES;
            tabApparence.Header = Messages.APPARENCE;

            // Each page gets this window, and most also get the tab control, so they can act on
            // the window and the tabs.
            frameCategories.Navigate(new PageConfCategories(this, tabPages));
            frameApparence.Navigate(new PageConfGraphique(this, tabPages));
            frameApropos.Navigate(new PageConfApropos(this));
        }

        //-----------------------------------------------
        private void BtnFermer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With three steps, index 0 goes to 1, 1 goes to 2, and 2 closes the window. The
                // second test is false after a close because the index is still 2.
                if (tabPages.SelectedIndex > 1)
                {
                    Close();
                }

                if (tabPages.SelectedIndex < 2)
                    tabPages.SelectedIndex += 1;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmConfiguration : 03", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------
        private void BtnAgrandir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Toggles between maximized and normal; a minimized window is maximized.
                if (WindowState != WindowState.Maximized)
                {
                    WindowState = WindowState.Maximized;
                }
                else
                {
                    WindowState = WindowState.Normal;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmConfiguration : 04", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //-----------------------------------------------
        private void BtnReduire_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        //-----------------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The general page is loaded when the window loads, unlike the other pages, which
                // are loaded in ChargerApparence.
                frameGenerale.Navigate(new PageConfGenerale(this, tabPages));
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmConfiguration : 05", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //------------------------------------------------
        private void TabPages_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The margin is 20 when Arabic is checked and 10 otherwise. For example, a strip
                // 800 wide with four tabs 150 wide each and margin 10 gives the filler tab 190.
                int marge = ArabicCheckBox.IsChecked == true ? 20 : 10;
                double width = tabPages.ActualWidth - marge - (tabGenerale.ActualWidth + tabCategories.ActualWidth + tabApparence.ActualWidth + tabApropos.ActualWidth);
                // When the value is zero or negative, the filler keeps its previous width.
                if (width > 0)
                {
                    invisibletab.Width = width;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmConfiguration : 06", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //------------------------------------------------
        private void TabPages_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                // Runs the same width calculation as the Loaded handler again on every layout
                // pass, so the filler tracks resizing and header changes.
                int marge = ArabicCheckBox.IsChecked == true ? 20 : 10;
                double width = tabPages.ActualWidth - marge - (tabGenerale.ActualWidth + tabCategories.ActualWidth + tabApparence.ActualWidth + tabApropos.ActualWidth);
                if (width > 0)
                {
                    invisibletab.Width = width;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "frmConfiguration : 07", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //-------------------------------------------------------------------------
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only the first open window of each type is told to reload; a type with no open
            // window is skipped.
            MainWindow mainWindow = Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            frmAccueil frmAccueil = Application.Current.Windows.OfType<frmAccueil>().FirstOrDefault();

            if (mainWindow != null)
                mainWindow.RechargerConfiguration();

            if (frmAccueil != null)
                frmAccueil.RechargerConfiguration();
        }
    }
}
