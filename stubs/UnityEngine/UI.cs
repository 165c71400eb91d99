// Stand-in for the Unity engine's UI (not Unity's code): a Text holds what a host shows.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}
