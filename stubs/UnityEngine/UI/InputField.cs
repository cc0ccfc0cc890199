// Stand-in for Unity's UnityEngine.UI.InputField (engine not available here): the entered text, shown by its text component.
namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        private string _text = string.Empty;

        public Text textComponent { get; set; }

        public Graphic placeholder { get; set; }

        // As Unity: the text component shows the text, the placeholder only while it is empty.
        public string text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                if (textComponent != null)
                {
                    textComponent.text = _text;
                }
                if (placeholder != null)
                {
                    placeholder.enabled = _text.Length == 0;
                }
            }
        }
    }
}
