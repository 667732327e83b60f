namespace EvroTro.Enums
{
    /// <summary>
    /// The languages a word title carries translations for; each name is also the title's key
    /// for that translation ("My", "En", "Other", "TaungYo").
    /// </summary>
    public enum LanguageTypes
    {
        My,
        En,
        Other,
        TaungYo
    }
}
