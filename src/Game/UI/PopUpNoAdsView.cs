using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Serialized references for the popup that offers to buy the removal of ads.
	/// </summary>
	public class PopUpNoAdsView : ViewBase
	{
		public GameObject	btnBuy;
		public GameObject	btnCancel;
	}
}
