/*
 * Rotates a promotional button between two images and two star sets, and opens a store link when
 * the button is released. Awake registers the static Instance and loads every sprite under the Ads
 * resource folder. The static ShowPromoBehavior starts the endless rotation coroutine once,
 * guarded by isButtonShowed, which Start resets to false. Each cycle advances the index, swaps the
 * sprite and switches which star container is shown and blinking, and the link opened on release
 * is chosen by that same index.
 */
using UnityEngine;
using System.Collections;


public class CrystalsPromoButtonBehavior : MonoBehaviour
{
	const int max_promo = 2;
	private const int maxStar = 4;
	TweenPosition _tweenPosition;
	[SerializeField]
	public StarsContainerBehaviour StarsContainer;
	
	/// <summary>
	/// Static, so it is shared by every instance; once set, later ShowPromoBehavior calls do
	/// nothing until a Start resets it.
	/// </summary>
	private static bool isButtonShowed;
	
	public StarsContainerBehaviour StarsContainerSecondSet;
	
	/// <summary>
	/// Holds whichever instance ran Awake last, and the static entry point acts only through it.
	/// </summary>
	static CrystalsPromoButtonBehavior Instance = null;
	
	AnimatedAlpha AnimatedAplha;
	
	UI2DSprite sprite;
	
	Sprite[] sprites;
	int currentIndexPromo;
	
	string[] AndroidRedirectUrl = new string[]{
		"https://promo.example/android/app1",
		"https://promo.example/android/app2"
	};
	
	string[] AmazonRedirectUrl = new string[]{
		"https://promo.example/amazon/app1",
		"https://promo.example/amazon/app2"
	};
	
	string[] IosRedirectUrl = new string[]{
		"https://promo.example/ios/app1",
		"https://promo.example/ios/app2"
	};
	string pathSprites = "Textures/UI/Ads";
	
	/// <summary>
	/// Seconds each promo stays on screen before changePromo advances to the next one.
	/// </summary>
	float timeRefresh = 15f;

	void Awake()
	{
		Instance = this;
		sprite = GetComponent<UI2DSprite>();
		loadPicture();
	}
	
	void Start ()
	{
		AnimatedAplha = GetComponent<AnimatedAlpha> ();
		isButtonShowed = false;
	}

	private void AddTweenPosition()
	{
		// Builds a disabled tween at factor 0 that moves the button from its current local
		// position to y = 5 over 1.5 seconds, keeping x and z, so it starts only when Play is
		// called.
		_tweenPosition = gameObject.AddComponent<TweenPosition>();
		_tweenPosition.duration = 1.5f;
		_tweenPosition.enabled = false;
		_tweenPosition.tweenFactor = 0;
		_tweenPosition.from = transform.localPosition;
		_tweenPosition.to = new Vector3(transform.localPosition.x, 5f ,transform.localPosition.z);
	}

	string FinalRedirectUrl
	{
		get
		{
			// Indexed by the same currentIndexPromo as the sprite, so the link follows the image
			// currently shown.
			return AndroidRedirectUrl[currentIndexPromo];
		}
	}
	
	public static void ShowPromoBehavior()
	{
		// A call made before any Awake has run is ignored, because Instance is still null.
		if (Instance != null && !isButtonShowed)
		{
			Instance._ShowPromoBehavior();
			isButtonShowed = true;
		}
	}
	
	void _ShowPromoBehavior() 
	{
		StartCoroutine(changePromo());
	}
	
	
	private IEnumerator TweenPlayerCorutine()
	{
		yield return new WaitForSeconds(0.4f);
		AddTweenPosition();
		_tweenPosition.Play();
	}

	public void OpenSpecialUrl()	
	{
		Application.OpenURL(FinalRedirectUrl);
	}
	
	public void OnPromoRedirectUrlButtonClick()
	{
		OpenSpecialUrl();
	}
	 
	
	 void loadPicture(){
		sprites = Resources.LoadAll<Sprite>(pathSprites);
	}
	
	
	IEnumerator changePromo(){
		while(true){
			currentIndexPromo ++;
			// Wraps at max_promo so the index alternates 0, 1, 0. The field starts at 0, so the
			// first pass shows sprite 1 and the second star set. sprites must hold at least two
			// entries, or the indexing below throws.
			currentIndexPromo = currentIndexPromo == max_promo ? 0 : currentIndexPromo;
			sprite.sprite2D = sprites[currentIndexPromo];
			if(currentIndexPromo == 1){
				// Only the container that matches the current index is left active and blinking.
				StarsContainer.BlinkStop();
				StarsContainer.gameObject.SetActive(false);
				StarsContainerSecondSet.gameObject.SetActive(true);
				StarsContainerSecondSet.BlinkStart();
			}
			
			else{
				
				StarsContainerSecondSet.BlinkStop();
				StarsContainer.gameObject.SetActive(true);
				StarsContainerSecondSet.gameObject.SetActive(false);
				StarsContainer.BlinkStart();
			}
			yield return new WaitForSeconds(timeRefresh);
		}
	}
	
	void OnDestroy(){

		// Ends the rotation loop, which has no exit of its own.
		StopAllCoroutines();

	}
	
	private void OnPress( bool isPressed)
	{
		// The link opens when the press is released, not when it goes down.
		if(!isPressed) {
			OnPromoRedirectUrlButtonClick();
		}
	}

}
