/*
 * Checks that IniFile values survive a round trip: each test writes through one IniFile object and
 * saves, then reads the file back through a new IniFile on the same path. Each test instance gets
 * its own temporary folder, which Dispose deletes with its contents. The Pages helper turns the
 * keys of [Sous-catégories] into the list of image paths in numeric key order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace JaltaVan.Tests
{
    /// <summary>
    /// Les fichiers X.ini et X_articles.ini écrits par la première utilisation (MainWindow) et par
    /// l'enregistrement des catégories (PageConfCategories), relus comme frmAccueil les lit.
    /// </summary>
    public class IniFileTests : IDisposable
    {
        /// <summary>
        /// The Guid makes the folder unique, so tests running side by side never read each other's
        /// files.
        /// </summary>
        private readonly string _racine = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(_racine, true);

        private string Chemin(string fichier) => Path.Combine(_racine, fichier);

        // Les images des pages comme frmAccueil.anim_Completed : clés de [Sous-catégories] triées en nombres
        private static string[] Pages(IniFile ini)
        {
            var sections = ini.GetSection("Sous-catégories");
            string[] s = new string[sections.Count];
            sections.CopyTo(s, 0);
            // int.Parse throws on any key that isn't a number. Sorting as integers matters: the
            // keys "10", "2", "1" sort as strings to 1, 10, 2 but as numbers to 1, 2, 10.
            int[] numeros = Array.ConvertAll(s, z => int.Parse(z));
            Array.Sort(numeros);
            return Array.ConvertAll(numeros, n => ini.GetValue("Sous-catégories", n.ToString()));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(11)]
        public void PremiereUtilisation(int images)
        {
            IniFile categorie = new IniFile(Chemin("Tapis.ini"));
            categorie.SetValue("Infos categorie", "Image", "");
            categorie.SetValue("Infos categorie", "Titre", "Sans titre");
            IniFile articles = new IniFile(Chemin("Tapis_articles.ini"));
            // With images = 0 no page is written, and the test expects Pages to return an empty
            // array. The D2 format pads the number, so page 1 is stored as Tapis\p01.jpg.
            for (int numero = 1; numero <= images; numero++)
                categorie.SetValue("Sous-catégories", numero.ToString(), $@"Tapis\p{numero:D2}.jpg");
            // The articles file is saved without any value, yet it must exist on disk and read
            // back with no sections.
            articles.Save();
            categorie.Save();

            IniFile ini = new IniFile(Chemin("Tapis.ini"));
            Assert.Equal(Enumerable.Range(1, images).Select(n => $@"Tapis\p{n:D2}.jpg"), Pages(ini));
            Assert.Equal("Sans titre", ini.GetValue("Infos categorie", "Titre"));
            // Clé absente : MainWindow en fait « pas terminée »
            Assert.Equal("", ini.GetValue("Infos categorie", "Configuration"));
            Assert.True(File.Exists(Chemin("Tapis_articles.ini")));
            Assert.Empty(new IniFile(Chemin("Tapis_articles.ini")).GetSections().Keys);
        }

        [Fact]
        public void EnregistrementDesCategories()
        {
            // Les deux fichiers viennent d'être supprimés
            IniFile categorie = new IniFile(Chemin("Céramique.ini"));
            IniFile articles = new IniFile(Chemin("Céramique_articles.ini"));
            Assert.Empty(articles.GetSections());

            categorie.SetValue("Infos categorie", "Image", @"Céramique_articles\Céramique_mini.jpg");
            categorie.SetValue("Infos categorie", "Titre", "Poteries berbères\tفخار");
            categorie.SetValue("Sous-catégories", "1", @"Céramique\p1.jpg");
            categorie.SetValue("Sous-catégories", "2", @"Céramique\p2.jpg");
            // The sections are added out of alphabetical order. The names include "=" and "€" to
            // check that a value holding those characters is read back whole.
            foreach (var (section, nom, formulaire) in new[] { ("Céramique 02a", "Plat", "2"), ("Céramique 01b", "Jarre", ""), ("Céramique 01a", "Tajine = 4 €", "") })
            {
                articles.SetValue(section, "Image", @"Céramique_articles\" + nom + ".jpg");
                articles.SetValue(section, "Nom", nom);
                // A null value is stored and expected back as "".
                articles.SetValue(section, "Audio", null);
                articles.SetValue(section, "Formulaire", formulaire);
            }
            categorie.Save();
            articles.Save();
            // Puis le passage en mode visiteur, sur un autre objet
            IniFile modeVisiteur = new IniFile(Chemin("Céramique.ini"));
            // A separate object saves again after the first save, and the Titre and page values
            // read below must still be there.
            modeVisiteur.SetValue("Infos categorie", "Configuration", "terminée");
            modeVisiteur.Save();

            IniFile ini = new IniFile(Chemin("Céramique.ini"));
            Assert.Equal("terminée", ini.GetValue("Infos categorie", "Configuration").ToLower());
            Assert.Equal("Poteries berbères\tفخار", ini.GetValue("Infos categorie", "Titre"));
            Assert.Equal(new[] { @"Céramique\p1.jpg", @"Céramique\p2.jpg" }, Pages(ini));
            ini = new IniFile(Chemin("Céramique_articles.ini"));
            // Sorting makes the check independent of the order GetSections returns.
            var sections = ini.GetSections().Keys.Cast<string>().OrderBy(x => x).ToArray();
            Assert.Equal(new[] { "Céramique 01a", "Céramique 01b", "Céramique 02a" }, sections);
            Assert.Equal(new[] { "Tajine = 4 €", "Jarre", "Plat" }, sections.Select(s => ini.GetValue(s, "Nom")));
            Assert.Equal(@"Céramique_articles\Plat.jpg", ini.GetValue("Céramique 02a", "Image"));
            Assert.Equal("", ini.GetValue("Céramique 01a", "Audio"));
            // Video was never written, so it reads as "" like any absent key.
            Assert.Equal("", ini.GetValue("Céramique 01a", "Video"));
            // After sorting, only "Céramique 02a" has a Formulaire that parses as an integer
            // ("2"); the other two are empty.
            Assert.Equal(new[] { false, false, true }, sections.Select(s => int.TryParse(ini.GetValue(s, "Formulaire"), out _)));
        }

        [Fact]
        public void FichierEcritAuBlocNotes()
        {
            // UTF-8 sans BOM, pages dans le désordre
            File.WriteAllText(Chemin("Tapis.ini"), "[Infos categorie]\r\nConfiguration=Terminée\r\n\r\n[Sous-catégories]\r\n10=Tapis\\j.jpg\r\n2=Tapis\\b.jpg\r\n1=Tapis\\a.jpg\r\n", new UTF8Encoding(false));

            // The file was written as UTF-8 without a BOM, so "é" must still be decoded correctly.
            IniFile ini = new IniFile(Chemin("Tapis.ini"));

            // ToLower is needed because the file stores "Terminée" with a capital letter.
            Assert.Equal("terminée", ini.GetValue("Infos categorie", "Configuration").ToLower());
            Assert.Equal(new[] { @"Tapis\a.jpg", @"Tapis\b.jpg", @"Tapis\j.jpg" }, Pages(ini));
        }
    }
}
