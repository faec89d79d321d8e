// Stand-in for the engine's text package (TMPro): a label that holds its text.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
