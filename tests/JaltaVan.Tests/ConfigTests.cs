using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Xunit;

namespace JaltaVan.Tests
{
    /// <summary>
    /// La configuration telle que MainWindow et les pages de réglages l'utilisent.
    /// </summary>
    public class ConfigTests
    {
        private static readonly string dossier = AppContext.BaseDirectory;

        // Même requête et même désérialisation que MainWindow pour les formulaires exemples
        private static Config.Formulaire FormulaireExemple(string langue, string type)
        {
            XmlDocument formulaires = new XmlDocument();
            formulaires.Load(Path.Combine(dossier, "Formulaires_exemples.xml"));
            // The path is built by concatenation, so language and type must not contain quotes or
            // slashes. Only the first matching Formulaire is returned, and the result is null when
            // the language or type is absent.
            XmlNode formulaire = formulaires.SelectSingleNode("descendant::Langues/" + langue + "/Formulaires/Formulaire[TypeFormulaire='" + type + "']");
            // Fails here with a clear message rather than with a NullReferenceException inside the
            // deserializer.
            Assert.NotNull(formulaire);
            // XmlNodeReader lets the serializer read the selected node as its root element. "as"
            // yields null if the result is not a Formulaire.
            return new XmlSerializer(typeof(Config.Formulaire)).Deserialize(new XmlNodeReader(formulaire)) as Config.Formulaire;
        }

        [Fact]
        public void LeThemeLivreSeChargeAvecCeQueLeDemarrageLit()
        {
            Config.Parametres p = new Config(Path.Combine(dossier, "Beni Meskine.xml")).Configuration;

            Assert.Equal("Beni Meskine", p.Nom);
            Assert.Equal(@"C:\JaltaVan", p.CheminCategories);
            Assert.True(p.AccueilDelai > 0 && p.ArticlesDelai > 0);
            // Icones may hold null entries or empty paths. Only the 13 filled icons are counted.
            Assert.Equal(13, p.Icones.Count(i => i != null && i.Chemin != ""));
            Assert.Equal(3, p.Ombres.Length);
            Assert.True(p.Accueil.nombre_colonnes > 0);
            Assert.True(p.AutoriserZoomArticle);
            // Sans <Formulaires>, MainWindow charge les formulaires exemples
            Assert.Null(p.Formulaires);
        }

        [Fact]
        public void UneConfigurationSauvegardeeSeRechargeAIdentique()
        {
            // A fresh file name keeps parallel runs apart. The finally block removes it even when
            // an assertion fails.
            string chemin = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                Config config = new Config(Path.Combine(dossier, "Beni Meskine.xml"));
                config.Configuration.Nom = "Theme01";
                config.Configuration.AccueilDelai = 42;
                config.Configuration.TitreSiDisponible = VoirMenu.Les_Deux;
                config.Configuration.Menu.titre_couleur = "#FF123456";
                config.Configuration.Icones[12].Chemin = @"Images\Icônes\plein.png";
                // The null entries check that gaps survive the save and that indices do not shift.
                // The Arabic and French forms check non-Latin text.
                config.Configuration.Formulaires = new Config.Formulaire[] { null, FormulaireExemple("ar", "Contact"), null, FormulaireExemple("fr", "Achat") };
                config.Save(chemin);

                Config.Parametres p = new Config(chemin).Configuration;
                Assert.Equal("Theme01", p.Nom);
                Assert.Equal(42, p.AccueilDelai);
                Assert.Equal(VoirMenu.Les_Deux, p.TitreSiDisponible);
                Assert.Equal("#FF123456", p.Menu.titre_couleur);
                Assert.Equal(@"Images\Icônes\plein.png", p.Icones[12].Chemin);
                Assert.Equal(3, p.Ombres.Length);
                Assert.Equal(4, p.Formulaires.Length);
                Assert.Null(p.Formulaires[0]);
                Assert.Equal("اتصل بنا", p.Formulaires[1].Controles[0].Texte);
                // Single throws if the purchase form has no Carte control or several of them.
                Assert.Equal(new[] { 6, 7, 1 }, p.Formulaires[3].Controles.Single(c => c.TypeControle == Type_Controle.Carte).CarteMoyensPaiement);
            }
            finally { File.Delete(chemin); }
        }

        public static TheoryData<string, Type_Formulaire> Exemples()
        {
            TheoryData<string, Type_Formulaire> donnees = new TheoryData<string, Type_Formulaire>();
            // This gives 4 languages times every Type_Formulaire value. A new enum value therefore
            // needs an example form in all four languages, or FormulaireExemple fails.
            foreach (string langue in new[] { "fr", "en", "es", "ar" })
                foreach (Type_Formulaire type in Enum.GetValues(typeof(Type_Formulaire)))
                    donnees.Add(langue, type);
            return donnees;
        }

        [Theory]
        [MemberData(nameof(Exemples))]
        public void ChaqueFormulaireExempleSeChargeCommeDansMainWindow(string langue, Type_Formulaire type)
        {
            Config.Formulaire f = FormulaireExemple(langue, type.ToString());

            Assert.Equal(type, f.TypeFormulaire);
            // Example forms carry an empty background image, not a missing one.
            Assert.True(f.taille_texte > 0 && f.fonte != "" && f.image_fond == "" && f.ConditionsTitre != "");
            Assert.Equal(Type_Controle.Titre, f.Controles[0].TypeControle);
            Assert.False(string.IsNullOrEmpty(f.Controles[0].Texte));
            // Le formulaire d'achat s'envoie par le bouton de sa carte, les autres par un Bouton
            Config.Controle envoi = f.Controles.Last();
            if (type == Type_Formulaire.Achat)
            {
                Assert.Equal(Type_Controle.Carte, envoi.TypeControle);
                Assert.NotEmpty(envoi.CarteMoyensPaiement);
                Assert.False(string.IsNullOrEmpty(envoi.CarteBouton));
                Assert.NotNull(envoi.CartePrix);
            }
            else
            {
                Assert.Equal(Type_Controle.Bouton, envoi.TypeControle);
                Assert.False(string.IsNullOrEmpty(envoi.Nom));
            }
        }
    }
}
