// Stand-in for Unity 4.6's UI (UnityEngine.UI), so the game's scripts run outside Unity: the
// components keep what the scripts set on them; nothing is drawn.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}
	public class Button : Selectable { }
	public class Text : MonoBehaviour
	{
		public string text;
	}
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
