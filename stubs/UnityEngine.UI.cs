// Stand-in for Unity's UI (UnityEngine.UI): the fields of the menu's widgets that the scripts read and set.
namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public TextAnchor alignment;
    }
}
