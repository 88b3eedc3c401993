/*
 * Returns a copy of the given SpriteState with only its pressed sprite replaced.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteStateChanger{
	public static SpriteState changeSpriteState(SpriteState st, Sprite sprite){
		st.pressedSprite = sprite;
		return st;
	}
}
