using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace JaltaVan.Tests
{
    /// <summary>
    /// Les textes lus par Messages dans chaque langue de la page de configuration générale.
    /// </summary>
    public class MessagesTests
    {
        // Les clés que le programme passe à string.Format, avec le nombre de valeurs qu'il fournit
        private static readonly Dictionary<string, int> Formats = new Dictionary<string, int>
        {
            ["CONFIGURATION_INCORRECTE_MESSAGE"] = 1, ["CONFIGURATION_INCORRECTE_MESSAGE2"] = 1,
            ["CORP_INFO_BULLE"] = 1, ["DOSSIER_CATEGORIE_VIDE_MESSAGE"] = 1, ["IMAGES_INTROUVABLES_MESSAGE"] = 1,
            ["UTILISER_FORMULAIRE"] = 1, ["FONTE_INTROUVABLE"] = 2, ["QUESTION_TAILLE"] = 2,
            ["RGPD_CLE_ACCEPTEE"] = 2, ["RGPD_SESAME_OK"] = 2,
        };

        [Theory]
        [InlineData("")]
        [InlineData("en")]
        [InlineData("es")]
        [InlineData("ar")]
        public void ChaqueTexteExisteDansLaLangue(string langue)
        {
            CultureInfo culture = CultureInfo.GetCultureInfo(langue);
            // Une langue sans assemblage satellite retomberait en silence sur le français
            if (langue != "")
                Assert.NotNull(Messages.ResourceManager.GetResourceSet(culture, true, false));
            Messages.Culture = culture;

            foreach (PropertyInfo propriete in typeof(Messages).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)))
            {
                string texte = (string)propriete.GetValue(null);
                Assert.False(string.IsNullOrWhiteSpace(texte), propriete.Name + " (" + langue + ")");
                var marques = Regex.Matches(texte, @"\{(\d+)\}").Select(m => int.Parse(m.Groups[1].Value)).Distinct().OrderBy(n => n);
                Assert.True(Enumerable.Range(0, Formats.GetValueOrDefault(propriete.Name)).SequenceEqual(marques), propriete.Name + " (" + langue + ") : " + texte);
            }
        }
    }
}
