/*
 * Empty view component that marks the loading overlay prefab.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;


namespace Game.UI
{
	public class LoadingOverlayView : ViewBase {}
}
