namespace JaltaVan {
    /// <summary>
    ///   Une classe de ressource fortement typée pour la recherche de chaînes localisées, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Messages {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaltaVan.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ACCEPTER_CONDITIONS {
            get {
                return ResourceManager.GetString("ACCEPTER_CONDITIONS", resourceCulture);
            }
        }
        
        internal static string ACHAT {
            get {
                return ResourceManager.GetString("ACHAT", resourceCulture);
            }
        }
        
        internal static string ACTIVER_MODE {
            get {
                return ResourceManager.GetString("ACTIVER_MODE", resourceCulture);
            }
        }
        
        internal static string AFFICHER_ACCUEIL_APRES {
            get {
                return ResourceManager.GetString("AFFICHER_ACCUEIL_APRES", resourceCulture);
            }
        }
        
        internal static string AFFICHER_ARTICLES_APRES {
            get {
                return ResourceManager.GetString("AFFICHER_ARTICLES_APRES", resourceCulture);
            }
        }
        
        internal static string AFFICHER_CLAVIER {
            get {
                return ResourceManager.GetString("AFFICHER_CLAVIER", resourceCulture);
            }
        }
        
        internal static string AJOUTER {
            get {
                return ResourceManager.GetString("AJOUTER", resourceCulture);
            }
        }
        
        internal static string AJOUTER_ARTICLE {
            get {
                return ResourceManager.GetString("AJOUTER_ARTICLE", resourceCulture);
            }
        }
        
        internal static string AJOUTER_AUDIO {
            get {
                return ResourceManager.GetString("AJOUTER_AUDIO", resourceCulture);
            }
        }
        
        internal static string AJOUTER_CATEGORIE {
            get {
                return ResourceManager.GetString("AJOUTER_CATEGORIE", resourceCulture);
            }
        }
        
        internal static string AJOUTER_FORMULAIRE {
            get {
                return ResourceManager.GetString("AJOUTER_FORMULAIRE", resourceCulture);
            }
        }
        
        internal static string AJOUTER_LICENSE {
            get {
                return ResourceManager.GetString("AJOUTER_LICENSE", resourceCulture);
            }
        }
        
        internal static string AJOUTER_PAGE {
            get {
                return ResourceManager.GetString("AJOUTER_PAGE", resourceCulture);
            }
        }
        
        internal static string AJOUTER_VIDEO {
            get {
                return ResourceManager.GetString("AJOUTER_VIDEO", resourceCulture);
            }
        }
        
        internal static string ANNULER {
            get {
                return ResourceManager.GetString("ANNULER", resourceCulture);
            }
        }
        
        internal static string APERCU_ARTICLE {
            get {
                return ResourceManager.GetString("APERCU_ARTICLE", resourceCulture);
            }
        }
        
        internal static string APPARENCE {
            get {
                return ResourceManager.GetString("APPARENCE", resourceCulture);
            }
        }
        
        internal static string ARRIERE_PLAN {
            get {
                return ResourceManager.GetString("ARRIERE_PLAN", resourceCulture);
            }
        }
        
        internal static string ARTICLES {
            get {
                return ResourceManager.GetString("ARTICLES", resourceCulture);
            }
        }
        
        internal static string AUCUN_CATEGORIES {
            get {
                return ResourceManager.GetString("AUCUN_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string AVANCE {
            get {
                return ResourceManager.GetString("AVANCE", resourceCulture);
            }
        }
        
        internal static string BOUTON_FERMER {
            get {
                return ResourceManager.GetString("BOUTON_FERMER", resourceCulture);
            }
        }
        
        internal static string CADRE_ARRIERE_PLAN {
            get {
                return ResourceManager.GetString("CADRE_ARRIERE_PLAN", resourceCulture);
            }
        }
        
        internal static string CARACTERES {
            get {
                return ResourceManager.GetString("CARACTERES", resourceCulture);
            }
        }
        
        internal static string CARTE_BOUTON {
            get {
                return ResourceManager.GetString("CARTE_BOUTON", resourceCulture);
            }
        }
        
        internal static string CARTE_BOUTON_LABEL {
            get {
                return ResourceManager.GetString("CARTE_BOUTON_LABEL", resourceCulture);
            }
        }
        
        internal static string CARTE_COMPANY {
            get {
                return ResourceManager.GetString("CARTE_COMPANY", resourceCulture);
            }
        }
        
        internal static string CARTE_INVALIDE {
            get {
                return ResourceManager.GetString("CARTE_INVALIDE", resourceCulture);
            }
        }
        
        internal static string CARTE_INVALIDE_TITRE {
            get {
                return ResourceManager.GetString("CARTE_INVALIDE_TITRE", resourceCulture);
            }
        }
        
        internal static string CARTE_MENTIONS_LABEL {
            get {
                return ResourceManager.GetString("CARTE_MENTIONS_LABEL", resourceCulture);
            }
        }
        
        internal static string CARTE_MENTIONS_LEGALES {
            get {
                return ResourceManager.GetString("CARTE_MENTIONS_LEGALES", resourceCulture);
            }
        }
        
        internal static string CARTE_MOYENS_PAIEMENT {
            get {
                return ResourceManager.GetString("CARTE_MOYENS_PAIEMENT", resourceCulture);
            }
        }
        
        internal static string CARTE_PRIVACY {
            get {
                return ResourceManager.GetString("CARTE_PRIVACY", resourceCulture);
            }
        }
        
        internal static string CARTE_PRIVACY_LABEL {
            get {
                return ResourceManager.GetString("CARTE_PRIVACY_LABEL", resourceCulture);
            }
        }
        
        internal static string CARTE_TERMS {
            get {
                return ResourceManager.GetString("CARTE_TERMS", resourceCulture);
            }
        }
        
        internal static string CARTE_TERMS_LABEL {
            get {
                return ResourceManager.GetString("CARTE_TERMS_LABEL", resourceCulture);
            }
        }
        
        internal static string CARTE_WEBSITE {
            get {
                return ResourceManager.GetString("CARTE_WEBSITE", resourceCulture);
            }
        }
        
        internal static string CATEGORIES {
            get {
                return ResourceManager.GetString("CATEGORIES", resourceCulture);
            }
        }
        
        internal static string CENTRER {
            get {
                return ResourceManager.GetString("CENTRER", resourceCulture);
            }
        }
        
        internal static string CHAMP_OBLIGATOIRE {
            get {
                return ResourceManager.GetString("CHAMP_OBLIGATOIRE", resourceCulture);
            }
        }
        
        internal static string CHERCHER_CATEGORIES {
            get {
                return ResourceManager.GetString("CHERCHER_CATEGORIES", resourceCulture);
            }
        }
        
        internal static string CHIFFRES {
            get {
                return ResourceManager.GetString("CHIFFRES", resourceCulture);
            }
        }
        
        internal static string CHOISIR {
            get {
                return ResourceManager.GetString("CHOISIR", resourceCulture);
            }
        }
        
        internal static string CHOISISSEZ_THEME {
            get {
                return ResourceManager.GetString("CHOISISSEZ_THEME", resourceCulture);
            }
        }
        
        internal static string COMPANY {
            get {
                return ResourceManager.GetString("COMPANY", resourceCulture);
            }
        }
        
        internal static string CONDITIONS_GENERALES {
            get {
                return ResourceManager.GetString("CONDITIONS_GENERALES", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_INCORRECTE {
            get {
                return ResourceManager.GetString("CONFIGURATION_INCORRECTE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_INCORRECTE_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIGURATION_INCORRECTE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_INCORRECTE_MESSAGE2 {
            get {
                return ResourceManager.GetString("CONFIGURATION_INCORRECTE_MESSAGE2", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_TERMINEE {
            get {
                return ResourceManager.GetString("CONFIGURATION_TERMINEE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_TERMINEE_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIGURATION_TERMINEE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONSENTEMENT {
            get {
                return ResourceManager.GetString("CONSENTEMENT", resourceCulture);
            }
        }
        
        internal static string CONTACT {
            get {
                return ResourceManager.GetString("CONTACT", resourceCulture);
            }
        }
        
        internal static string CORP_INFO_BULLE {
            get {
                return ResourceManager.GetString("CORP_INFO_BULLE", resourceCulture);
            }
        }
        
        internal static string COULEUR {
            get {
                return ResourceManager.GetString("COULEUR", resourceCulture);
            }
        }
        
        internal static string COULEUR_ARRIERE_PLAN {
            get {
                return ResourceManager.GetString("COULEUR_ARRIERE_PLAN", resourceCulture);
            }
        }
        
        internal static string COULEUR_BORDURE {
            get {
                return ResourceManager.GetString("COULEUR_BORDURE", resourceCulture);
            }
        }
        
        internal static string COULEUR_CADRE {
            get {
                return ResourceManager.GetString("COULEUR_CADRE", resourceCulture);
            }
        }
        
        internal static string COULEUR_DESCRIPTION {
            get {
                return ResourceManager.GetString("COULEUR_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string COULEUR_FOND {
            get {
                return ResourceManager.GetString("COULEUR_FOND", resourceCulture);
            }
        }
        
        internal static string COULEUR_LECTEUR {
            get {
                return ResourceManager.GetString("COULEUR_LECTEUR", resourceCulture);
            }
        }
        
        internal static string COULEUR_LECTEUR_TEMPS {
            get {
                return ResourceManager.GetString("COULEUR_LECTEUR_TEMPS", resourceCulture);
            }
        }
        
        internal static string COULEUR_TITRE {
            get {
                return ResourceManager.GetString("COULEUR_TITRE", resourceCulture);
            }
        }
        
        internal static string CREDIT_CARD_3DIGITS {
            get {
                return ResourceManager.GetString("CREDIT_CARD_3DIGITS", resourceCulture);
            }
        }
        
        internal static string CREDIT_CARD_ANNEE {
            get {
                return ResourceManager.GetString("CREDIT_CARD_ANNEE", resourceCulture);
            }
        }
        
        internal static string CREDIT_CARD_EXPIRATION {
            get {
                return ResourceManager.GetString("CREDIT_CARD_EXPIRATION", resourceCulture);
            }
        }
        
        internal static string CREDIT_CARD_MOIS {
            get {
                return ResourceManager.GetString("CREDIT_CARD_MOIS", resourceCulture);
            }
        }
        
        internal static string CREDIT_CARD_NAME {
            get {
                return ResourceManager.GetString("CREDIT_CARD_NAME", resourceCulture);
            }
        }
        
        internal static string CREDIT_CARD_NUMBER {
            get {
                return ResourceManager.GetString("CREDIT_CARD_NUMBER", resourceCulture);
            }
        }
        
        internal static string CREDIT_CARD_SECURITY {
            get {
                return ResourceManager.GetString("CREDIT_CARD_SECURITY", resourceCulture);
            }
        }
        
        internal static string DECALAGE {
            get {
                return ResourceManager.GetString("DECALAGE", resourceCulture);
            }
        }
        
        internal static string DEFINIR {
            get {
                return ResourceManager.GetString("DEFINIR", resourceCulture);
            }
        }
        
        internal static string DEMARRER_PRESENTATION_APRES {
            get {
                return ResourceManager.GetString("DEMARRER_PRESENTATION_APRES", resourceCulture);
            }
        }
        
        internal static string DESCENDRE {
            get {
                return ResourceManager.GetString("DESCENDRE", resourceCulture);
            }
        }
        
        internal static string DESCRIPTION {
            get {
                return ResourceManager.GetString("DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string DESSINER_CADRE {
            get {
                return ResourceManager.GetString("DESSINER_CADRE", resourceCulture);
            }
        }
        
        internal static string DESSINER_OMBRE {
            get {
                return ResourceManager.GetString("DESSINER_OMBRE", resourceCulture);
            }
        }
        
        internal static string DEVELOPPE_PAR {
            get {
                return ResourceManager.GetString("DEVELOPPE_PAR", resourceCulture);
            }
        }
        
        internal static string DIRECTION {
            get {
                return ResourceManager.GetString("DIRECTION", resourceCulture);
            }
        }
        
        internal static string DOSSIER_CATEGORIE_VIDE {
            get {
                return ResourceManager.GetString("DOSSIER_CATEGORIE_VIDE", resourceCulture);
            }
        }
        
        internal static string DOSSIER_CATEGORIE_VIDE_MESSAGE {
            get {
                return ResourceManager.GetString("DOSSIER_CATEGORIE_VIDE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string DROITS_RESERVES {
            get {
                return ResourceManager.GetString("DROITS_RESERVES", resourceCulture);
            }
        }
        
        internal static string ECOUTEZ {
            get {
                return ResourceManager.GetString("ECOUTEZ", resourceCulture);
            }
        }
        
        internal static string EFFACER {
            get {
                return ResourceManager.GetString("EFFACER", resourceCulture);
            }
        }
        
        internal static string EMAIL_INCORECTE {
            get {
                return ResourceManager.GetString("EMAIL_INCORECTE", resourceCulture);
            }
        }
        
        internal static string ENREGISTRER {
            get {
                return ResourceManager.GetString("ENREGISTRER", resourceCulture);
            }
        }
        
        internal static string ENTREZ_CHOIX {
            get {
                return ResourceManager.GetString("ENTREZ_CHOIX", resourceCulture);
            }
        }
        
        internal static string EPAISSEUR_BORDURE {
            get {
                return ResourceManager.GetString("EPAISSEUR_BORDURE", resourceCulture);
            }
        }
        
        internal static string EPAISSEUR_CADRE {
            get {
                return ResourceManager.GetString("EPAISSEUR_CADRE", resourceCulture);
            }
        }
        
        internal static string ERREUR {
            get {
                return ResourceManager.GetString("ERREUR", resourceCulture);
            }
        }
        
        internal static string ERREUR_CREATION_BDD {
            get {
                return ResourceManager.GetString("ERREUR_CREATION_BDD", resourceCulture);
            }
        }
        
        internal static string ERREUR_SAUVEGARDE_BDD {
            get {
                return ResourceManager.GetString("ERREUR_SAUVEGARDE_BDD", resourceCulture);
            }
        }
        
        internal static string ESPACE_DEVANT1 {
            get {
                return ResourceManager.GetString("ESPACE_DEVANT1", resourceCulture);
            }
        }
        
        internal static string ESPACE_DEVANT2 {
            get {
                return ResourceManager.GetString("ESPACE_DEVANT2", resourceCulture);
            }
        }
        
        internal static string ETIRER {
            get {
                return ResourceManager.GetString("ETIRER", resourceCulture);
            }
        }
        
        internal static string EXCLAMATION {
            get {
                return ResourceManager.GetString("EXCLAMATION", resourceCulture);
            }
        }
        
        internal static string FERMER {
            get {
                return ResourceManager.GetString("FERMER", resourceCulture);
            }
        }
        
        internal static string FERMER_ARTICLES_PAR_TOUCHER {
            get {
                return ResourceManager.GetString("FERMER_ARTICLES_PAR_TOUCHER", resourceCulture);
            }
        }
        
        internal static string FERMER_PROGRAMME {
            get {
                return ResourceManager.GetString("FERMER_PROGRAMME", resourceCulture);
            }
        }
        
        internal static string FLOU {
            get {
                return ResourceManager.GetString("FLOU", resourceCulture);
            }
        }
        
        internal static string FONCTIONNEMENT_AFFICHER {
            get {
                return ResourceManager.GetString("FONCTIONNEMENT_AFFICHER", resourceCulture);
            }
        }
        
        internal static string FONCTIONNEMENT_CACHER {
            get {
                return ResourceManager.GetString("FONCTIONNEMENT_CACHER", resourceCulture);
            }
        }
        
        internal static string FONCTIONNEMENT_JOUER {
            get {
                return ResourceManager.GetString("FONCTIONNEMENT_JOUER", resourceCulture);
            }
        }
        
        internal static string FONCTIONNEMENT_LECTEUR {
            get {
                return ResourceManager.GetString("FONCTIONNEMENT_LECTEUR", resourceCulture);
            }
        }
        
        internal static string FOND_TRANSPARENT {
            get {
                return ResourceManager.GetString("FOND_TRANSPARENT", resourceCulture);
            }
        }
        
        internal static string FOND_UNIFORME {
            get {
                return ResourceManager.GetString("FOND_UNIFORME", resourceCulture);
            }
        }
        
        internal static string FONTE {
            get {
                return ResourceManager.GetString("FONTE", resourceCulture);
            }
        }
        
        internal static string FONTE_INTROUVABLE {
            get {
                return ResourceManager.GetString("FONTE_INTROUVABLE", resourceCulture);
            }
        }
        
        internal static string FORMULAIRE_ACHAT {
            get {
                return ResourceManager.GetString("FORMULAIRE_ACHAT", resourceCulture);
            }
        }
        
        internal static string FORMULAIRE_CONTACT {
            get {
                return ResourceManager.GetString("FORMULAIRE_CONTACT", resourceCulture);
            }
        }
        
        internal static string FORMULAIRE_RESERVATION {
            get {
                return ResourceManager.GetString("FORMULAIRE_RESERVATION", resourceCulture);
            }
        }
        
        internal static string FORMULAIRE_SONDAGE {
            get {
                return ResourceManager.GetString("FORMULAIRE_SONDAGE", resourceCulture);
            }
        }
        
        internal static string FORUM {
            get {
                return ResourceManager.GetString("FORUM", resourceCulture);
            }
        }
        
        internal static string GENERALE {
            get {
                return ResourceManager.GetString("GENERALE", resourceCulture);
            }
        }
        
        internal static string HAUTEUR {
            get {
                return ResourceManager.GetString("HAUTEUR", resourceCulture);
            }
        }
        
        internal static string Hello {
            get {
                return ResourceManager.GetString("Hello", resourceCulture);
            }
        }
        
        internal static string ICONE_1 {
            get {
                return ResourceManager.GetString("ICONE_1", resourceCulture);
            }
        }
        
        internal static string ICONE_10 {
            get {
                return ResourceManager.GetString("ICONE_10", resourceCulture);
            }
        }
        
        internal static string ICONE_11 {
            get {
                return ResourceManager.GetString("ICONE_11", resourceCulture);
            }
        }
        
        internal static string ICONE_12 {
            get {
                return ResourceManager.GetString("ICONE_12", resourceCulture);
            }
        }
        
        internal static string ICONE_13 {
            get {
                return ResourceManager.GetString("ICONE_13", resourceCulture);
            }
        }
        
        internal static string ICONE_2 {
            get {
                return ResourceManager.GetString("ICONE_2", resourceCulture);
            }
        }
        
        internal static string ICONE_3 {
            get {
                return ResourceManager.GetString("ICONE_3", resourceCulture);
            }
        }
        
        internal static string ICONE_4 {
            get {
                return ResourceManager.GetString("ICONE_4", resourceCulture);
            }
        }
        
        internal static string ICONE_5 {
            get {
                return ResourceManager.GetString("ICONE_5", resourceCulture);
            }
        }
        
        internal static string ICONE_6 {
            get {
                return ResourceManager.GetString("ICONE_6", resourceCulture);
            }
        }
        
        internal static string ICONE_7 {
            get {
                return ResourceManager.GetString("ICONE_7", resourceCulture);
            }
        }
        
        internal static string ICONE_8 {
            get {
                return ResourceManager.GetString("ICONE_8", resourceCulture);
            }
        }
        
        internal static string ICONE_9 {
            get {
                return ResourceManager.GetString("ICONE_9", resourceCulture);
            }
        }
        
        internal static string ICONE_TITRE1 {
            get {
                return ResourceManager.GetString("ICONE_TITRE1", resourceCulture);
            }
        }
        
        internal static string ICONE_TITRE2 {
            get {
                return ResourceManager.GetString("ICONE_TITRE2", resourceCulture);
            }
        }
        
        internal static string IMAGE {
            get {
                return ResourceManager.GetString("IMAGE", resourceCulture);
            }
        }
        
        internal static string IMAGE_APRES_TITRE {
            get {
                return ResourceManager.GetString("IMAGE_APRES_TITRE", resourceCulture);
            }
        }
        
        internal static string IMAGE_COUVERTURE {
            get {
                return ResourceManager.GetString("IMAGE_COUVERTURE", resourceCulture);
            }
        }
        
        internal static string IMAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("IMAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string IMAGE_FILL {
            get {
                return ResourceManager.GetString("IMAGE_FILL", resourceCulture);
            }
        }
        
        internal static string IMAGE_FOND {
            get {
                return ResourceManager.GetString("IMAGE_FOND", resourceCulture);
            }
        }
        
        internal static string IMAGE_INCORRECTE {
            get {
                return ResourceManager.GetString("IMAGE_INCORRECTE", resourceCulture);
            }
        }
        
        internal static string IMAGE_INCORRECTE_RESOLUTION {
            get {
                return ResourceManager.GetString("IMAGE_INCORRECTE_RESOLUTION", resourceCulture);
            }
        }
        
        internal static string IMAGE_INCORRECTE_TAILLE {
            get {
                return ResourceManager.GetString("IMAGE_INCORRECTE_TAILLE", resourceCulture);
            }
        }
        
        internal static string IMAGE_NONE {
            get {
                return ResourceManager.GetString("IMAGE_NONE", resourceCulture);
            }
        }
        
        internal static string IMAGE_UNIFORM {
            get {
                return ResourceManager.GetString("IMAGE_UNIFORM", resourceCulture);
            }
        }
        
        internal static string IMAGE_UTILISEE {
            get {
                return ResourceManager.GetString("IMAGE_UTILISEE", resourceCulture);
            }
        }
        
        internal static string IMAGES {
            get {
                return ResourceManager.GetString("IMAGES", resourceCulture);
            }
        }
        
        internal static string IMAGES_INTROUVABLES {
            get {
                return ResourceManager.GetString("IMAGES_INTROUVABLES", resourceCulture);
            }
        }
        
        internal static string IMAGES_INTROUVABLES_MESSAGE {
            get {
                return ResourceManager.GetString("IMAGES_INTROUVABLES_MESSAGE", resourceCulture);
            }
        }
        
        internal static string IMPORTER_THEME {
            get {
                return ResourceManager.GetString("IMPORTER_THEME", resourceCulture);
            }
        }
        
        internal static string INI_CAR_INTERDIT {
            get {
                return ResourceManager.GetString("INI_CAR_INTERDIT", resourceCulture);
            }
        }
        
        internal static string JOUER {
            get {
                return ResourceManager.GetString("JOUER", resourceCulture);
            }
        }
        
        internal static string JOUER_UN_SON {
            get {
                return ResourceManager.GetString("JOUER_UN_SON", resourceCulture);
            }
        }
        
        internal static string LANGUE {
            get {
                return ResourceManager.GetString("LANGUE", resourceCulture);
            }
        }
        
        internal static string LANGUE_INVALIDE {
            get {
                return ResourceManager.GetString("LANGUE_INVALIDE", resourceCulture);
            }
        }
        
        internal static string LARGEUR {
            get {
                return ResourceManager.GetString("LARGEUR", resourceCulture);
            }
        }
        
        internal static string LARGEUR_DESCRIPTION {
            get {
                return ResourceManager.GetString("LARGEUR_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string LARGEUR_IMAGE {
            get {
                return ResourceManager.GetString("LARGEUR_IMAGE", resourceCulture);
            }
        }
        
        internal static string LARGEUR_IMAGES {
            get {
                return ResourceManager.GetString("LARGEUR_IMAGES", resourceCulture);
            }
        }
        
        internal static string LARGEUR_MENU {
            get {
                return ResourceManager.GetString("LARGEUR_MENU", resourceCulture);
            }
        }
        
        internal static string LARGEUR_TITRE {
            get {
                return ResourceManager.GetString("LARGEUR_TITRE", resourceCulture);
            }
        }
        
        internal static string LICENSE_ACCORDEE_A {
            get {
                return ResourceManager.GetString("LICENSE_ACCORDEE_A", resourceCulture);
            }
        }
        
        internal static string LICENSE_EXISTE {
            get {
                return ResourceManager.GetString("LICENSE_EXISTE", resourceCulture);
            }
        }
        
        internal static string LICENSE_INVALIDE {
            get {
                return ResourceManager.GetString("LICENSE_INVALIDE", resourceCulture);
            }
        }
        
        internal static string LICENSE_INVALIDE_2 {
            get {
                return ResourceManager.GetString("LICENSE_INVALIDE_2", resourceCulture);
            }
        }
        
        internal static string LICENSE_VALIDE {
            get {
                return ResourceManager.GetString("LICENSE_VALIDE", resourceCulture);
            }
        }
        
        internal static string LIST_BOX_ARTICLE_N {
            get {
                return ResourceManager.GetString("LIST_BOX_ARTICLE_N", resourceCulture);
            }
        }
        
        internal static string LOGO_TEXTE {
            get {
                return ResourceManager.GetString("LOGO_TEXTE", resourceCulture);
            }
        }
        
        internal static string LONGUEUR {
            get {
                return ResourceManager.GetString("LONGUEUR", resourceCulture);
            }
        }
        
        internal static string LORSQU_PAGE_CATEGORIE_AFFICHEE {
            get {
                return ResourceManager.GetString("LORSQU_PAGE_CATEGORIE_AFFICHEE", resourceCulture);
            }
        }
        
        internal static string LORSQU_VISITEUR_TOUCHE {
            get {
                return ResourceManager.GetString("LORSQU_VISITEUR_TOUCHE", resourceCulture);
            }
        }
        
        internal static string MASQUE_DE_COULEUR {
            get {
                return ResourceManager.GetString("MASQUE_DE_COULEUR", resourceCulture);
            }
        }
        
        internal static string MAXIMUM {
            get {
                return ResourceManager.GetString("MAXIMUM", resourceCulture);
            }
        }
        
        internal static string MEMOIRE_INSUFFISANTE {
            get {
                return ResourceManager.GetString("MEMOIRE_INSUFFISANTE", resourceCulture);
            }
        }
        
        internal static string MENU_ACCEPTER {
            get {
                return ResourceManager.GetString("MENU_ACCEPTER", resourceCulture);
            }
        }
        
        internal static string MENU_BLANC {
            get {
                return ResourceManager.GetString("MENU_BLANC", resourceCulture);
            }
        }
        
        internal static string MENU_BOUTON {
            get {
                return ResourceManager.GetString("MENU_BOUTON", resourceCulture);
            }
        }
        
        internal static string MENU_CARTE {
            get {
                return ResourceManager.GetString("MENU_CARTE", resourceCulture);
            }
        }
        
        internal static string MENU_COCHER {
            get {
                return ResourceManager.GetString("MENU_COCHER", resourceCulture);
            }
        }
        
        internal static string MENU_CONSENTEMENT {
            get {
                return ResourceManager.GetString("MENU_CONSENTEMENT", resourceCulture);
            }
        }
        
        internal static string MENU_DATE {
            get {
                return ResourceManager.GetString("MENU_DATE", resourceCulture);
            }
        }
        
        internal static string MENU_EMAIL {
            get {
                return ResourceManager.GetString("MENU_EMAIL", resourceCulture);
            }
        }
        
        internal static string MENU_INFORMATIONS {
            get {
                return ResourceManager.GetString("MENU_INFORMATIONS", resourceCulture);
            }
        }
        
        internal static string MENU_LATERAL {
            get {
                return ResourceManager.GetString("MENU_LATERAL", resourceCulture);
            }
        }
        
        internal static string MENU_LISTE {
            get {
                return ResourceManager.GetString("MENU_LISTE", resourceCulture);
            }
        }
        
        internal static string MENU_NOMBRE {
            get {
                return ResourceManager.GetString("MENU_NOMBRE", resourceCulture);
            }
        }
        
        internal static string MENU_NUMERIQUE {
            get {
                return ResourceManager.GetString("MENU_NUMERIQUE", resourceCulture);
            }
        }
        
        internal static string MENU_OPTION {
            get {
                return ResourceManager.GetString("MENU_OPTION", resourceCulture);
            }
        }
        
        internal static string MENU_PRESENTATION {
            get {
                return ResourceManager.GetString("MENU_PRESENTATION", resourceCulture);
            }
        }
        
        internal static string MENU_PRINCIPAL {
            get {
                return ResourceManager.GetString("MENU_PRINCIPAL", resourceCulture);
            }
        }
        
        internal static string MENU_REMERCIEMENT {
            get {
                return ResourceManager.GetString("MENU_REMERCIEMENT", resourceCulture);
            }
        }
        
        internal static string MENU_SEPARATEUR {
            get {
                return ResourceManager.GetString("MENU_SEPARATEUR", resourceCulture);
            }
        }
        
        internal static string MENU_TELEPHONE {
            get {
                return ResourceManager.GetString("MENU_TELEPHONE", resourceCulture);
            }
        }
        
        internal static string MENU_TEXTE {
            get {
                return ResourceManager.GetString("MENU_TEXTE", resourceCulture);
            }
        }
        
        internal static string MENU_TITRE {
            get {
                return ResourceManager.GetString("MENU_TITRE", resourceCulture);
            }
        }
        
        internal static string MENU_ZONETEXTE {
            get {
                return ResourceManager.GetString("MENU_ZONETEXTE", resourceCulture);
            }
        }
        
        internal static string MERCI {
            get {
                return ResourceManager.GetString("MERCI", resourceCulture);
            }
        }
        
        internal static string MINIMUM {
            get {
                return ResourceManager.GetString("MINIMUM", resourceCulture);
            }
        }
        
        internal static string MISE_EN_CACHE {
            get {
                return ResourceManager.GetString("MISE_EN_CACHE", resourceCulture);
            }
        }
        
        internal static string MODE_VISITEUR_ACTIVE {
            get {
                return ResourceManager.GetString("MODE_VISITEUR_ACTIVE", resourceCulture);
            }
        }
        
        internal static string MODE_VISITEUR_ATTENTION {
            get {
                return ResourceManager.GetString("MODE_VISITEUR_ATTENTION", resourceCulture);
            }
        }
        
        internal static string MODIFIER {
            get {
                return ResourceManager.GetString("MODIFIER", resourceCulture);
            }
        }
        
        internal static string MODIFIER_ARTICLE {
            get {
                return ResourceManager.GetString("MODIFIER_ARTICLE", resourceCulture);
            }
        }
        
        internal static string MODIFIER_AUDIO {
            get {
                return ResourceManager.GetString("MODIFIER_AUDIO", resourceCulture);
            }
        }
        
        internal static string MODIFIER_CATEGORIE {
            get {
                return ResourceManager.GetString("MODIFIER_CATEGORIE", resourceCulture);
            }
        }
        
        internal static string MODIFIER_FORMULAIRE {
            get {
                return ResourceManager.GetString("MODIFIER_FORMULAIRE", resourceCulture);
            }
        }
        
        internal static string MODIFIER_VIDEO {
            get {
                return ResourceManager.GetString("MODIFIER_VIDEO", resourceCulture);
            }
        }
        
        internal static string MONTER {
            get {
                return ResourceManager.GetString("MONTER", resourceCulture);
            }
        }
        
        internal static string MONTRER_LUI_ARTICLE {
            get {
                return ResourceManager.GetString("MONTRER_LUI_ARTICLE", resourceCulture);
            }
        }
        
        internal static string MONTRER_LUI_CATEGORIE {
            get {
                return ResourceManager.GetString("MONTRER_LUI_CATEGORIE", resourceCulture);
            }
        }
        
        internal static string MONTRER_LUI_PAGE {
            get {
                return ResourceManager.GetString("MONTRER_LUI_PAGE", resourceCulture);
            }
        }
        
        internal static string N_MOTIF {
            get {
                return ResourceManager.GetString("N_MOTIF", resourceCulture);
            }
        }
        
        internal static string NOM {
            get {
                return ResourceManager.GetString("NOM", resourceCulture);
            }
        }
        
        internal static string NOMBRE_CARACTERES {
            get {
                return ResourceManager.GetString("NOMBRE_CARACTERES", resourceCulture);
            }
        }
        
        internal static string NOMBRE_COLONNES {
            get {
                return ResourceManager.GetString("NOMBRE_COLONNES", resourceCulture);
            }
        }
        
        internal static string NON {
            get {
                return ResourceManager.GetString("NON", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string OMBRE_IMAGE {
            get {
                return ResourceManager.GetString("OMBRE_IMAGE", resourceCulture);
            }
        }
        
        internal static string OPACITE {
            get {
                return ResourceManager.GetString("OPACITE", resourceCulture);
            }
        }
        
        internal static string OUI {
            get {
                return ResourceManager.GetString("OUI", resourceCulture);
            }
        }
        
        internal static string PAGE {
            get {
                return ResourceManager.GetString("PAGE", resourceCulture);
            }
        }
        
        internal static string PAGE_INEXISTANTE {
            get {
                return ResourceManager.GetString("PAGE_INEXISTANTE", resourceCulture);
            }
        }
        
        internal static string PAGES {
            get {
                return ResourceManager.GetString("PAGES", resourceCulture);
            }
        }
        
        internal static string PARAMETRES_ACCUEIL {
            get {
                return ResourceManager.GetString("PARAMETRES_ACCUEIL", resourceCulture);
            }
        }
        
        internal static string PARAMETRES_APERCU {
            get {
                return ResourceManager.GetString("PARAMETRES_APERCU", resourceCulture);
            }
        }
        
        internal static string PARAMETRES_MENU {
            get {
                return ResourceManager.GetString("PARAMETRES_MENU", resourceCulture);
            }
        }
        
        internal static string PERTE_DE_DONNES {
            get {
                return ResourceManager.GetString("PERTE_DE_DONNES", resourceCulture);
            }
        }
        
        internal static string PIXELS {
            get {
                return ResourceManager.GetString("PIXELS", resourceCulture);
            }
        }
        
        internal static string POLITIQUE_CONFIDENTIALITE {
            get {
                return ResourceManager.GetString("POLITIQUE_CONFIDENTIALITE", resourceCulture);
            }
        }
        
        internal static string PRIX {
            get {
                return ResourceManager.GetString("PRIX", resourceCulture);
            }
        }
        
        internal static string QUESTION {
            get {
                return ResourceManager.GetString("QUESTION", resourceCulture);
            }
        }
        
        internal static string QUESTION_TAILLE {
            get {
                return ResourceManager.GetString("QUESTION_TAILLE", resourceCulture);
            }
        }
        
        internal static string QUESTIONS {
            get {
                return ResourceManager.GetString("QUESTIONS", resourceCulture);
            }
        }
        
        internal static string REDEMARRER_MINUIT {
            get {
                return ResourceManager.GetString("REDEMARRER_MINUIT", resourceCulture);
            }
        }
        
        internal static string REMPLIRE {
            get {
                return ResourceManager.GetString("REMPLIRE", resourceCulture);
            }
        }
        
        internal static string REPETER {
            get {
                return ResourceManager.GetString("REPETER", resourceCulture);
            }
        }
        
        internal static string RESERVATION {
            get {
                return ResourceManager.GetString("RESERVATION", resourceCulture);
            }
        }
        
        internal static string RGPD_CLE_ACCEPTEE {
            get {
                return ResourceManager.GetString("RGPD_CLE_ACCEPTEE", resourceCulture);
            }
        }
        
        internal static string RGPD_CLE_INVALIDE {
            get {
                return ResourceManager.GetString("RGPD_CLE_INVALIDE", resourceCulture);
            }
        }
        
        internal static string RGPD_CLE_PLEINE {
            get {
                return ResourceManager.GetString("RGPD_CLE_PLEINE", resourceCulture);
            }
        }
        
        internal static string RGPD_CREATION_CLE {
            get {
                return ResourceManager.GetString("RGPD_CREATION_CLE", resourceCulture);
            }
        }
        
        internal static string RGPD_INSERER_CLE {
            get {
                return ResourceManager.GetString("RGPD_INSERER_CLE", resourceCulture);
            }
        }
        
        internal static string RGPD_INSERER_CLE_VIDE {
            get {
                return ResourceManager.GetString("RGPD_INSERER_CLE_VIDE", resourceCulture);
            }
        }
        
        internal static string RGPD_NOTER_SESAME {
            get {
                return ResourceManager.GetString("RGPD_NOTER_SESAME", resourceCulture);
            }
        }
        
        internal static string RGPD_SAISIR_LE_SESAME {
            get {
                return ResourceManager.GetString("RGPD_SAISIR_LE_SESAME", resourceCulture);
            }
        }
        
        internal static string RGPD_SAISIR_NOM {
            get {
                return ResourceManager.GetString("RGPD_SAISIR_NOM", resourceCulture);
            }
        }
        
        internal static string RGPD_SAISIR_SESAME {
            get {
                return ResourceManager.GetString("RGPD_SAISIR_SESAME", resourceCulture);
            }
        }
        
        internal static string RGPD_SESAME_FAIBLE {
            get {
                return ResourceManager.GetString("RGPD_SESAME_FAIBLE", resourceCulture);
            }
        }
        
        internal static string RGPD_SESAME_OK {
            get {
                return ResourceManager.GetString("RGPD_SESAME_OK", resourceCulture);
            }
        }
        
        internal static string RGPD_VERIFICATION_CLE {
            get {
                return ResourceManager.GetString("RGPD_VERIFICATION_CLE", resourceCulture);
            }
        }
        
        internal static string RGPD_VOULEZ_VOUS_CREER {
            get {
                return ResourceManager.GetString("RGPD_VOULEZ_VOUS_CREER", resourceCulture);
            }
        }
        
        internal static string RGPD_VOUS_DEVEZ_CREER {
            get {
                return ResourceManager.GetString("RGPD_VOUS_DEVEZ_CREER", resourceCulture);
            }
        }
        
        internal static string SANS_TITRE {
            get {
                return ResourceManager.GetString("SANS_TITRE", resourceCulture);
            }
        }
        
        internal static string SECONDES {
            get {
                return ResourceManager.GetString("SECONDES", resourceCulture);
            }
        }
        
        internal static string SELECTIONNER_REPERTOIRE {
            get {
                return ResourceManager.GetString("SELECTIONNER_REPERTOIRE", resourceCulture);
            }
        }
        
        internal static string SESAME {
            get {
                return ResourceManager.GetString("SESAME", resourceCulture);
            }
        }
        
        internal static string SITE_WEB {
            get {
                return ResourceManager.GetString("SITE_WEB", resourceCulture);
            }
        }
        
        internal static string SONDAGE {
            get {
                return ResourceManager.GetString("SONDAGE", resourceCulture);
            }
        }
        
        internal static string SUPPRIMER {
            get {
                return ResourceManager.GetString("SUPPRIMER", resourceCulture);
            }
        }
        
        internal static string SURS_QUESTION {
            get {
                return ResourceManager.GetString("SURS_QUESTION", resourceCulture);
            }
        }
        
        internal static string TAILLE {
            get {
                return ResourceManager.GetString("TAILLE", resourceCulture);
            }
        }
        
        internal static string TAILLE_BORDURE {
            get {
                return ResourceManager.GetString("TAILLE_BORDURE", resourceCulture);
            }
        }
        
        internal static string TAILLE_CADRE {
            get {
                return ResourceManager.GetString("TAILLE_CADRE", resourceCulture);
            }
        }
        
        internal static string TAILLE_DESCRIPTION {
            get {
                return ResourceManager.GetString("TAILLE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string TAILLE_TITRE {
            get {
                return ResourceManager.GetString("TAILLE_TITRE", resourceCulture);
            }
        }
        
        internal static string TEXTE_COTEACOTE {
            get {
                return ResourceManager.GetString("TEXTE_COTEACOTE", resourceCulture);
            }
        }
        
        internal static string TEXTE_LIMITE {
            get {
                return ResourceManager.GetString("TEXTE_LIMITE", resourceCulture);
            }
        }
        
        internal static string TITRE {
            get {
                return ResourceManager.GetString("TITRE", resourceCulture);
            }
        }
        
        internal static string TITRE_INFO_BULLE {
            get {
                return ResourceManager.GetString("TITRE_INFO_BULLE", resourceCulture);
            }
        }
        
        internal static string TITRE_SIDISPONIBLE1 {
            get {
                return ResourceManager.GetString("TITRE_SIDISPONIBLE1", resourceCulture);
            }
        }
        
        internal static string TITRE_SIDISPONIBLE2 {
            get {
                return ResourceManager.GetString("TITRE_SIDISPONIBLE2", resourceCulture);
            }
        }
        
        internal static string TITRE_SIDISPONIBLE3 {
            get {
                return ResourceManager.GetString("TITRE_SIDISPONIBLE3", resourceCulture);
            }
        }
        
        internal static string TITRES {
            get {
                return ResourceManager.GetString("TITRES", resourceCulture);
            }
        }
        
        internal static string UNITE {
            get {
                return ResourceManager.GetString("UNITE", resourceCulture);
            }
        }
        
        internal static string UTILISER {
            get {
                return ResourceManager.GetString("UTILISER", resourceCulture);
            }
        }
        
        internal static string UTILISER_FORMULAIRE {
            get {
                return ResourceManager.GetString("UTILISER_FORMULAIRE", resourceCulture);
            }
        }
        
        internal static string UTILISER_FORMULAIRE_POUR {
            get {
                return ResourceManager.GetString("UTILISER_FORMULAIRE_POUR", resourceCulture);
            }
        }
        
        internal static string VEUILLEZ_CONFIGUREZ {
            get {
                return ResourceManager.GetString("VEUILLEZ_CONFIGUREZ", resourceCulture);
            }
        }
        
        internal static string VEUILLEZ_SEL_ARTICLE {
            get {
                return ResourceManager.GetString("VEUILLEZ_SEL_ARTICLE", resourceCulture);
            }
        }
        
        internal static string VEUILLEZ_SEL_CATEGORIE {
            get {
                return ResourceManager.GetString("VEUILLEZ_SEL_CATEGORIE", resourceCulture);
            }
        }
        
        internal static string VEUILLEZ_SEL_PAGE {
            get {
                return ResourceManager.GetString("VEUILLEZ_SEL_PAGE", resourceCulture);
            }
        }
        
        internal static string VOIR {
            get {
                return ResourceManager.GetString("VOIR", resourceCulture);
            }
        }
        
        internal static string VOTRE_NOM {
            get {
                return ResourceManager.GetString("VOTRE_NOM", resourceCulture);
            }
        }
        
        internal static string VOUS_ALLEZ_PERDRE_MODIFICATIONS {
            get {
                return ResourceManager.GetString("VOUS_ALLEZ_PERDRE_MODIFICATIONS", resourceCulture);
            }
        }
        
        internal static string VOUS_ALLEZ_PERDRE_THEME {
            get {
                return ResourceManager.GetString("VOUS_ALLEZ_PERDRE_THEME", resourceCulture);
            }
        }
        
        internal static string ZAGRANDIRE_IMAGE {
            get {
                return ResourceManager.GetString("ZAGRANDIRE_IMAGE", resourceCulture);
            }
        }
        
        internal static string ZAJOUTER_VIDEO {
            get {
                return ResourceManager.GetString("ZAJOUTER_VIDEO", resourceCulture);
            }
        }
        
        internal static string ZCLIQUER_POUR_ECOUTER {
            get {
                return ResourceManager.GetString("ZCLIQUER_POUR_ECOUTER", resourceCulture);
            }
        }
        
        internal static string ZECOUTER_SON {
            get {
                return ResourceManager.GetString("ZECOUTER_SON", resourceCulture);
            }
        }
        
        internal static string ZJOUER_PLEIN_ECRAN {
            get {
                return ResourceManager.GetString("ZJOUER_PLEIN_ECRAN", resourceCulture);
            }
        }
        
        internal static string ZREDIMENSIONNER_VIDEO {
            get {
                return ResourceManager.GetString("ZREDIMENSIONNER_VIDEO", resourceCulture);
            }
        }
        
        internal static string ZRETABLIR_ZOOM {
            get {
                return ResourceManager.GetString("ZRETABLIR_ZOOM", resourceCulture);
            }
        }
        
        internal static string ZVIDEO_INCOMPATIBLE {
            get {
                return ResourceManager.GetString("ZVIDEO_INCOMPATIBLE", resourceCulture);
            }
        }
        
        internal static string ZVISUALISER_VIDEO {
            get {
                return ResourceManager.GetString("ZVISUALISER_VIDEO", resourceCulture);
            }
        }
        
        internal static string ZVOIR_VIDEO {
            get {
                return ResourceManager.GetString("ZVOIR_VIDEO", resourceCulture);
            }
        }
        
        internal static string ZZOOMER_IMAGE {
            get {
                return ResourceManager.GetString("ZZOOMER_IMAGE", resourceCulture);
            }
        }
    }
}
