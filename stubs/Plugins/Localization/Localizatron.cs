// Stand-in for the Localizatron asset (not available here): translations from Resources/Localization/Translations.txt
// (lines "key<TAB>language<TAB>text", "\n" for a line break); the active language, then English, then the key itself.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class Localizatron : Singleton<Localizatron>
{
    public const string UNLOCK = "UNLOCK";
    private const string DefaultLanguage = "English";

    private Dictionary<string, string> _table;
    private string _language = DefaultLanguage;

    public string Translate(string key)
    {
        if (key == null)
        {
            return null;
        }
        string text;
        if (Table.TryGetValue(_language + "\t" + key, out text) || Table.TryGetValue(DefaultLanguage + "\t" + key, out text))
        {
            return text;
        }
        return key;
    }

    public void SetLanguage(string language)
    {
        _language = string.IsNullOrEmpty(language) ? DefaultLanguage : language;
        Debug.Log("[Localizatron] language " + _language);
    }

    public string GetCurrentLanguage()
    {
        return _language;
    }

    private Dictionary<string, string> Table
    {
        get
        {
            if (_table == null)
            {
                _table = new Dictionary<string, string>();
                string path = Path.Combine(Resources.RootPath, "Localization", "Translations.txt");
                if (File.Exists(path))
                {
                    foreach (var line in File.ReadAllLines(path))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length >= 3 && !line.StartsWith("#"))
                        {
                            _table[parts[1] + "\t" + parts[0]] = parts[2].Replace("\\n", "\n");
                        }
                    }
                }
            }
            return _table;
        }
    }
}
