// Stand-in for the Unity UI components that the scripts in src/ set: plain values, nothing drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}
