using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Serialized references for the message popup with one button.
	/// </summary>
	public class PopUpOKView : ViewBase
	{
		public UILabel		labelTitle;
		public UILabel		labelMessage;
		public UILabel		labelButton;
		public GameObject	btnOk;
		public GameObject	btnOverlay;
	}
}
