// Stand-in for the Localizatron asset (not available here): translation into a given language, whatever the active one.
public partial class Localizatron
{
    public string Translate(string key, string language)
    {
        string text;
        if (key != null && (Table.TryGetValue(language + "\t" + key, out text) || Table.TryGetValue(DefaultLanguage + "\t" + key, out text)))
        {
            return text;
        }
        return key;
    }
}
