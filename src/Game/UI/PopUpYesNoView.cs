using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Serialized references for the question popup with yes, no and close buttons.
	/// </summary>
	public class PopUpYesNoView : ViewBase
	{
		public UILabel		labelTitle;
		public UILabel		labelMessage;
		public GameObject	btnYes;
		public GameObject	btnNo;
		public GameObject	btnExit;
	}
}
