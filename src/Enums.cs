/*
 * Declares the shared enumerations for page fill modes, card networks, player states, what to
 * show, form control and form kinds, and how menus are displayed.
 */
namespace JaltaVan
{
    public enum AfficherPage { None, Fill, Uniform };
    /// <summary>
    /// Card types carry explicit values 0 to 7, so any cast between an int and CardType depends on
    /// these numbers.
    /// </summary>
    public enum CardType
    {
        MasterCard = 0,
        Visa = 1,
        AmericanExpress = 2,
        DinersClub = 3,
        Discover = 4,
        JCB = 5,
        Maestro = 6,
        VisaElectron = 7
    };
    public enum Lecteur { Afficher, Cacher, Jouer };
    public enum Montrer { Article, Page, Categorie }
    public enum Type_Controle{
        Titre, Presentation, Texte, Numerique, ZoneTexte, Email, Telephone, Carte, Nombre, Date, Liste, Option, Cocher, Blanc, Separateur, Bouton, Informations, Consentement
    }
    public enum Type_Formulaire{Reservation, Contact, Sondage, Achat}
    public enum VoirMenu { Titre, Description, Les_Deux }
}
