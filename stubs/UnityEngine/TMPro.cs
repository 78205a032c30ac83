// Stand-in for TextMesh Pro's text component.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
        public float fontSizeMin { get; set; }
        public float fontSizeMax { get; set; }
    }
}
