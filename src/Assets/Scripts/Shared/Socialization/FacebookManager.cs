using System.Collections.Generic;

namespace Assets.Scripts.Shared.Socialization
{
	/// <summary>
	/// The social sign-in. Its service is not rebuilt: the stand-in is never signed in, so the
	/// player has no friends.
	/// </summary>
	public class FacebookManager : MonoSingleton<FacebookManager>
	{
		private readonly Dictionary<string, PlayerInfo> _friends = new Dictionary<string, PlayerInfo>();

		public Dictionary<string, PlayerInfo> getFriendsInfo()
		{
			return _friends;
		}
	}
}
