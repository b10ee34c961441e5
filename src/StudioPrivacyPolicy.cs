/// <summary>
/// The policies that UserConsent's Policy field can take; the consent scene sets one.
/// </summary>
public enum StudioPrivacyPolicy
{
    ObroLix,
    NordaVio,
    RaltaZo,
    Valmefen
}
