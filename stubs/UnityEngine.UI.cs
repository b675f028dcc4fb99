// Stand-in for Unity's UI package (namespace UnityEngine.UI): the two members that the scripts set.
// Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}
