using System;
using System.Globalization;
using Xunit;

namespace JaltaVan.Tests
{
    /// <summary>
    /// Le contrôle de la carte du formulaire d'achat, tel que frmFormulaire l'appelle :
    /// GetCardByType(type, numéro, "yyyy-MM", cryptogramme).IsValid().
    /// </summary>
    public class CreditCardTests
    {
        [Theory]
        // Numéros valides de chaque famille
        [InlineData(CardType.Visa, "4111111111111111", 2, "123", true)]
        [InlineData(CardType.MasterCard, "5555555555554444", 2, "123", true)]
        [InlineData(CardType.MasterCard, "2221000000000009", 2, "123", true)]
        [InlineData(CardType.AmericanExpress, "378282246310005", 2, "1234", true)]
        [InlineData(CardType.Discover, "6011111111111117", 2, "123", true)]
        [InlineData(CardType.JCB, "3530111333300000", 2, "123", true)]
        [InlineData(CardType.DinersClub, "30569309025904", 2, "123", true)]
        [InlineData(CardType.Maestro, "6759649826438453", 2, "123", true)]
        [InlineData(CardType.VisaElectron, "4026000000000002", 2, "123", true)]
        // Chiffre de Luhn faux
        [InlineData(CardType.Visa, "4111111111111112", 2, "123", false)]
        // Préfixe d'une autre famille, puis longueur fausse
        [InlineData(CardType.MasterCard, "4111111111111111", 2, "123", false)]
        [InlineData(CardType.DinersClub, "6011111111111117", 2, "123", false)]
        [InlineData(CardType.AmericanExpress, "3782822463100050", 2, "1234", false)]
        // Date d'expiration passée
        [InlineData(CardType.Visa, "4111111111111111", -1, "123", false)]
        // Cryptogramme : 4 chiffres pour AmEx, 3 pour les autres
        [InlineData(CardType.AmericanExpress, "378282246310005", 2, "123", false)]
        [InlineData(CardType.Visa, "4111111111111111", 2, "1234", false)]
        // Chiffres pleine chasse d'un clavier mobile : refusés, sans exception
        [InlineData(CardType.VisaElectron, "4026\uFF10\uFF10\uFF10\uFF10\uFF10\uFF10\uFF10\uFF10\uFF10\uFF10\uFF10\uFF12", 2, "123", false)]
        public void ControleDeLaCarte(CardType type, string numero, int decalageAnnees, string cvv, bool attendu)
        {
            string expiration = DateTime.Now.AddYears(decalageAnnees).ToString("yyyy-MM", CultureInfo.InvariantCulture);

            Assert.Equal(attendu, CreditCard.GetCardByType(type, numero, expiration, cvv).IsValid());
        }

        [Fact]
        public void ExpirationComparéeEnCalendrierGrégorien()
        {
            // L'année de la liste du formulaire est grégorienne, quelle que soit la culture (ici bouddhiste)
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                string expiration = (DateTime.Now.Year + 2) + "-01";
                Assert.True(CreditCard.GetCardByType(CardType.Visa, "4111111111111111", expiration, "123").IsValid());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
