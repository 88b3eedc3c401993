using UnityEngine;

namespace Assets.Scripts.Shared.Engine.UI
{
	/// <summary>
	/// Component at the root of a screen's prefab; the screen's controller binds its fields.
	/// </summary>
	public class ViewBase : MonoBehaviour
	{
	}
}
