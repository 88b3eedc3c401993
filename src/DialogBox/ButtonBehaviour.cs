using UnityEngine;

namespace DialogBox
{
	/// <summary>
	/// One button of a dialog; a click runs the handler the dialog gives it.
	/// </summary>
	public class ButtonBehaviour : MonoBehaviour
	{
		public void SetCallback(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(gameObject).onClick = callback;
		}
	}
}
