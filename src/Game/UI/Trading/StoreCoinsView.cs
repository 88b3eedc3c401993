using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI.Trading
{
	/// <summary>
	/// Serialized references for the coin store screen.
	/// </summary>
	public class StoreCoinsView : ViewBase
	{
		public GameObject	btnClose;
	}
}
