/*
 * A plain C# helper that builds the preview page for the active picture set on first use and turns
 * each preview tile into a button. It switches between the preview page and the showcase page with
 * animations. needShowPreviewPage decides the direction of the next switch: true means the preview
 * is hidden and the next ShowOrHidePreviewWindow shows it. Both that method and
 * changePreviewPageAlpha flip it. Clicking a tile hides the preview, jumps the horizontal snap
 * scroller to that image and sets the preview button back to its show sprites.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

//Class creates and destroys preview page and controls PreviewPageBehaviour.cs
public class PreviewPageHelper: IDisposable {
	private GameObject previewPage;
	private GameObject ShowcasePage = null;
	private bool disposed = false;
	private Transform PreviewPageParent = null;
	private bool isMyImagesPackageActive = false;
	public bool needShowPreviewPage = true;
	public PreviewPageHelper(bool isMyImagesPackageActive)
	{
		this.isMyImagesPackageActive = isMyImagesPackageActive;
		needShowPreviewPage = true;
		DisablePreviewButton();
	}

	public void CreatePreviewPage() {
		// The page is built once. Later calls are ignored until previewPage is destroyed, because
		// Unity's == null is true for a destroyed object.
		if (previewPage != null) return;
		DLC.PictureSet set = DLC.Content.GetActivePictureSet();
		previewPage = PackageSelectorBuilder.sharedInstance.CreatePreview(set, true);
		previewPage.name = "Preview_" + set.Alias;
		// Found by naming convention. If no page named Page_ plus the alias exists, ShowcasePage
		// stays null and ShowOrHidePreviewWindow does nothing.
		ShowcasePage = GameObject.Find("Page_" + set.Alias);
		// Throws if the page lacks this child path, because Find then returns null.
		PreviewPageParent = previewPage.transform.Find("Preview Scroller/Preview Scroller Content").transform;
		foreach (Transform tile in PreviewPageParent)
		{
			AddButtonComponent(tile.gameObject);
		}
	}

	private void DisablePreviewButton()
	{
		var isVisible = true;
		// With zero or one available picture the button is hidden; for example, an AvailableSize
		// of 1 gives isVisible false.
		if (DLC.Content.GetActivePictureSet().AvailableSize <= 1)
		{
			isVisible = false;
		}
		UIManager.Instance.PreviewButton.Active(isVisible);
	}

	public void UpdatePreviewPage()
	{
		if (PreviewPageParent != null)
		{
			foreach (Transform tile in PreviewPageParent)
			{
				// Skips tiles that already have a UIButton, so no tile gets a second button and a
				// second click handler.
				if (tile.gameObject.GetComponent<UIButton>() == null)
				{
					AddButtonComponent(tile.gameObject);
				}
			}
			
			PreviewPageParent.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	private void AddButtonComponent(GameObject PreviewImage)
	{
		PreviewImageBehaviour PreviewImageBehaviourComponent = PreviewImage.GetComponent<PreviewImageBehaviour>();
		UIButton Ubutton = PreviewImage.AddComponent<UIButton>();
		// Requires a PreviewImageBehaviour on the tile; press effects tween its image rather than
		// the tile itself.
		Ubutton.tweenTarget = PreviewImageBehaviourComponent.image.cachedGameObject;
		Action clickHandler = () =>
		{
			ShowOrHidePreviewWindow();
			// ShowOrHidePreviewWindow has already flipped the flag to true, meaning the preview is
			// hidden, so the show sprites match that state.
			UIManager.Instance.GetComponentInChildren<ScrollHorizontalSnap>().JumpToScreen(PreviewImageBehaviourComponent.imageId, false);
			UIManager.Instance.PreviewButton.changeButtonSprites(false);
		};
		Ubutton.onClick.Add(new EventDelegate(() => { clickHandler(); }));
	}

	public void ShowOrHidePreviewWindow()
	{
		if (previewPage != null && ShowcasePage != null)
		{
			// All three animations use the value before it is flipped below. For example, with the
			// flag true the options panel hides, the preview shows and the showcase hides.
			UIManager.Instance.GetComponent<Animation>().Play(needShowPreviewPage ? "HideImageOptionsPanel" : "ShowImageOptionsPanel");
			previewPage.GetComponent<Animation>().Play(needShowPreviewPage ? "ShowPage" : "HidePage");
			ShowcasePage.GetComponent<Animation>().Play(needShowPreviewPage ? "HidePage" : "ShowPage");
			
			if(isMyImagesPackageActive)
				UIManager.Instance.PlayMyImagesAnimation (needShowPreviewPage ? "HideGalleryButtons" : "ShowGalleryButtons");
			
			needShowPreviewPage = !needShowPreviewPage;
		}
	}

	public GameObject GetPreviewPageParent()
	{
		if (PreviewPageParent != null)
		{
			return PreviewPageParent.gameObject;
		}

		return null;
	}

	public void AddImage(GameObject img)
	{
		AddButtonComponent(img);
	}

	public void Dispose() {
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	public void changePreviewPageAlpha()
	{
		if (previewPage != null)
		{
			var animAlpha = previewPage.GetComponent<AnimatedAlpha>();
			// Exact comparison: only a fully opaque page is faded out and has its flag flipped;
			// any partial alpha leaves the state unchanged.
			if (animAlpha.alpha == 1f)
			{
				animAlpha.alpha = 0f;
				needShowPreviewPage = !needShowPreviewPage;
			}
		}
	}

	public void DestroyPreviewPage()
	{
		if (previewPage != null && ShowcasePage != null)
		{
			previewPage.GetComponent<PreviewPageBehaviour>().destroyPreviewPage();
		}
	}
	protected virtual void Dispose(bool disposing) {
		if (disposed)
		return;

		disposed = true;
	}
}
