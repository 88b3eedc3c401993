/*
 * Drives an interceptor panel. It anchors itself to the scene's UI Root and fills a table with
 * banner or offer entries built from prefabs. It also offers a default button that buys the stored
 * item directly. After entries are added, the SizeCatcher is told to redraw, and the table is
 * repositioned only when that redraw finishes, so the layout uses the final sizes. The close and
 * default buttons both go through UIManager to close the panel; the default purchase is confirmed
 * after the panel closes.
 */
using System.Collections.Generic;
using DLC;
using Fabric.Crashlytics;
using UnityEngine;

public class InterceptorBehaviour : MonoBehaviour
{
	private Transform _root;
	private UIWidget _widget;
	
	private TradingItem _defaultItem;
	public TradingItem DefaultItem
	{
		set
		{
			// The item is stored even when no label is assigned. When a label exists, value must
			// not be null, because its Name is read.
			_defaultItem = value;
			
			if(_defaultLabel != null)
			{
				_defaultLabel.text = string.Format("Buy \"{0}\" only", value.Name);
			}
		}
	}
	
	[SerializeField]
	UILabel _defaultLabel;
	[SerializeField]
	GameObject _defaultButtonObject;

	[SerializeField]
	Transform _bannerContainer;
	UITable _bannerContainerTable;
	
	[SerializeField]
	private SizeCatcher _catcher;
	
	void Awake()
	{
		// Needs an active object named exactly "UI Root"; if there is none, Find returns null and
		// reading .transform throws.
		_root = GameObject.Find("UI Root").transform;
		_widget = GetComponent<UIWidget>();
		_bannerContainerTable = _bannerContainer.GetComponent<UITable>();
	}

	// Use this for initialization
	void Start()
	{
		// Stretches this widget to the root transform found in Awake.
		_widget.SetAnchor(_root);

		BackButtonHelper.SetCurrentState(BackButtonHelper.BACK_BUTTON_STATE.CLOSE_INTERCEPTOR_PANEL);	
	}

	public void AddBanners(List<DLC.StoreBanner> banners, GameObject bannerPrefab, UIWidget InterceptorParentWidget)
	{
		// Numbers the instances in the order they are added; for example, the third entry is named
		// "2 Intercept". AddOffers also starts from 0, so names repeat if both methods are called.
		int counter = 0;
		foreach(DLC.StoreBanner b in banners)
		{
			GameObject bannerObject = NGUITools.AddChild(_bannerContainer.gameObject, bannerPrefab);
			bannerObject.name = counter + " Intercept";
			counter++;
			
			InterceptorBannerBehaviour bannerBehaviour = bannerObject.GetComponent<InterceptorBannerBehaviour>();
			bannerBehaviour.SetBannerProperties(b);
		}
		
		// The layout is deferred: RepositionBannerContainer runs only once the SizeCatcher reports
		// that its redraw has finished.
		_catcher.InterceptorParentWidget = InterceptorParentWidget;
		_catcher.SetOnRedrawFinished(new EventDelegate(RepositionBannerContainer));
		_catcher.Redraw = true;
	}
	
	void RepositionBannerContainer()
	{
		_bannerContainerTable.Reposition();
	}

	public void AddOffers(List<DLC.StoreOffer> offers, GameObject offerPrefab, UIWidget InterceptorParentWidget)
	{
		int counter = 0;
		foreach(DLC.StoreOffer o in offers)
		{
			GameObject offerObject = NGUITools.AddChild(_bannerContainer.gameObject, offerPrefab);
			offerObject.name = counter + " Intercept";
			counter++;
			
			OfferBehaviour offerBehaviour = offerObject.GetComponent<OfferBehaviour>();
			offerBehaviour.SetOfferProperties(o);
		}

		_catcher.InterceptorParentWidget = InterceptorParentWidget;
		_catcher.SetOnRedrawFinished(new EventDelegate(RepositionBannerContainer));
		_catcher.Redraw = true;
	}
	
	public void DefaultButtonPressed()
	{
		// Closes the panel before confirming the purchase of the item given through DefaultItem.
		// If DefaultItem was never set, null is passed on.
		UIManager.Instance.CloseInterceptorsPanel();
		
		UIManager.Instance.PurchaseRequestConfirmed(_defaultItem);
	}
	
	public void RemoveDefaultButton()
	{
		NGUITools.Destroy(_defaultButtonObject);
	}
	
	public void CloseButtonClicked()
	{
		UIManager.Instance.CloseInterceptorsPanel();
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
