/*
 * One friends-list row: Init fills its number, name and avatar, and Dispose destroys the avatar
 * texture it was given and the row's GameObject.
 */
using UnityEngine;

public class FriendItem : MonoBehaviour {
	public	UILabel		labelNumber,
						labelName;

	public	UITexture	avatar;


	public void Init(string number, string name, Texture2D avatar) {
		labelNumber.text = number;
		this.avatar.mainTexture = avatar;
		labelName.text = name;
	}

	public	void	Dispose() {
		Object.Destroy(avatar.mainTexture);
		avatar = null;
		Object.Destroy(this.gameObject);
	}

}
