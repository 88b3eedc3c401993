using UnityEngine;

namespace Assets.Scripts.Shared.Socialization
{
	/// <summary>
	/// A player of the social network as the friends list shows it.
	/// </summary>
	public class PlayerInfo
	{
		public string UserName;
		public Texture2D AvatarTexture;
	}
}
