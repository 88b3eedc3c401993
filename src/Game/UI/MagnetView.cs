/*
 * Prefab-assigned references for the magnet purchase popup: count and cost labels, buy button,
 * quantity slider, overlay and max label.
 */
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	public class MagnetView : ViewBase
	{
		public UILabel		MagnetCountLabel;
		public UILabel		MagnetCostLabel;
		public GameObject	btnBuyMagnet;
		public UISlider		slider;
		public GameObject 	Overlay;
		public UILabel		MaxValueLabel;
	}
}
