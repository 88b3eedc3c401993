/*
 * Opens or closes the preview page of the active picture set and swaps its own sprites between the
 * show and hide states. It can also move to a given local position and back to the one recorded in
 * Start.
 */
using UnityEngine;
using DLC;

public class PreviewButtonBehavior : MonoBehaviour
{
	public string showPreviewSpriteNormal = null;
	public string showPreviewSpritePressed = null;
	public string hidePreviewSpriteNormal = null;
	public string hidePreviewSpritePressed = null;
	private UIButton button = null;
	private Vector3 _initPosition;
	// Use this for initialization
	void Start ()
	{
		_initPosition = transform.localPosition;
		button = GetComponent<UIButton>();
	}
	
	public void OnpreviewButton()
	{
		// Does nothing when no helper exists or the active set has no pictures.
		if (UIManager.Instance.previewPageHelper != null && Content.GetActivePictureSet().Size > 0)
		{
			// The sprites are chosen from the flag before ShowOrHidePreviewWindow flips it: true
			// means the page is about to open, so the hide sprites appear.
			changeButtonSprites(UIManager.Instance.previewPageHelper.needShowPreviewPage);
			
			UIManager.Instance.previewPageHelper.CreatePreviewPage();
			UIManager.Instance.previewPageHelper.ShowOrHidePreviewWindow();
		}
	}

	public void Active(bool needEnabled)
	{
		gameObject.SetActive(needEnabled);
	}
	
	public void changeButtonSprites(bool needShowCloseSprite)
	{
		// Fetched here as well, because this may be called before Start has run.
		if (button == null) button = GetComponent<UIButton>();
		button.normalSprite = needShowCloseSprite ? hidePreviewSpriteNormal : showPreviewSpriteNormal;
		button.pressedSprite = needShowCloseSprite ? hidePreviewSpritePressed : showPreviewSpritePressed;
	}

	public void ChangePosition(bool isNeedChange, Vector3 position)
	{
		if (isNeedChange)
		{
			transform.localPosition = position;
		}
		else
		{
			// _initPosition is the position seen in Start; before Start runs it is a zero vector.
			transform.localPosition = _initPosition;
		}
	}
}
