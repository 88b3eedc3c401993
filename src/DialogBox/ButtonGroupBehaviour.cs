using UnityEngine;

namespace DialogBox
{
	/// <summary>
	/// The buttons of a dialog in the order of its children: 0 is No, 1 is Yes.
	/// </summary>
	public class ButtonGroupBehaviour : MonoBehaviour
	{
		public ButtonBehaviour GetButton(int index)
		{
			return GetComponentsInChildren<ButtonBehaviour>()[index];
		}
	}
}
