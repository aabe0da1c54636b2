// Stand-in for the engine's UI library (UnityEngine.UI): the Image that SpyCar fills as its bar.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1);
    }
}
