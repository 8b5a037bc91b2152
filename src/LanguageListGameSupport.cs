/// <summary>
/// The languages the game ships, by language code with '_' for '-' (e.g. pt_BR); each has its file
/// under Resources/Localization.
/// </summary>
public enum LanguageListGameSupport
{
    en,
    ru,
    ar
}
