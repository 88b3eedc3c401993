using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Serialized references for the game scene's settings popup; its sound controls are
	/// components of the prefab itself.
	/// </summary>
	public class SettingsView : ViewBase
	{
		public GameObject	btnClose;
		public GameObject	btnOverlay;
	}
}
