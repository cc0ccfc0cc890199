// Stand-in for the Localizatron asset's LocalizeableText component (not available here): translates its Text's text as a key.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public partial class LocalizeableText : MonoBehaviour
{
    public static string StripXML(string source)
    {
        return source == null ? null : Regex.Replace(source, "<[^>]*>", string.Empty);
    }

    private void Awake()
    {
        var text = GetComponent<Text>();
        if (text != null)
        {
            text.text = Localizatron.Instance.Translate(text.text);
        }
    }
}
