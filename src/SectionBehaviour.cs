using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Stopwatch = System.Diagnostics.Stopwatch;
using UnityEngine;
using DLC;

/// <summary>
/// Store section with an optional expand toggle; a section without a name loses its toggle and
/// stays open with its items centered.
/// </summary>
public class SectionBehaviour : MonoBehaviour {
    //component references
	[SerializeField]
	private UIToggle sectionToggle;
	//arrow that animation the toggle event
	public Transform itemsList;
	//panel that hold the items of a section
	private UIWidget packageHolder;
	// get the container panel of all items
	public UIGrid packageGrid;
	// get the grid panel of items to reposition it during activation
	public UIScrollView scroll;
	// get the scroll panel reference to snap it in the center
	[SerializeField]
	private UILabel sectionName;
	
	[SerializeField]
	private UI2DSprite graphicOn;
	[SerializeField]
	private UI2DSprite graphicOff;
	
	public StoreSectionContentType ContentType;
    public bool ShowInFilter;
	
	int currentIndexBanner = 0;
	public List<GameObject> bannersList;  
	float timeRefresh = 10;
	string _name;

	BannersSetManager _managerBannersSet;
    
	public UILabel TextColor;
	
	public UIToggle SectionToggle{
		get {
			return sectionToggle;
		}
	}
	
	//getter & setter to programitically control the section toggle state
	//used when filter is applied: If choosed filter has only filter - expanded section will be opened and shown
	public bool SectionExpanded {
		get {
			//return true with no toggle so the items of the special section will stay always open 
			return sectionToggle != null ? sectionToggle.value : true;
		}
		set {
			if (sectionToggle != null) {		
				//update the section expanded property				
				sectionToggle.value = value;
				// The "on" graphic shows while collapsed and the "off" graphic while expanded, the
				// reverse of the value.
				graphicOn.enabled = !value;
				graphicOff.enabled = value;
				if((FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES || 
					FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_IOS))
				{
					ChangeTextColor();
				}
				
				if (value) {
					//re-parent the grid back to scrollview, changing it will automatically update grids player position
					packageGrid.transform.SetParent(scroll.transform);
					NGUITools.MarkParentAsChanged(packageGrid.gameObject);
				} else {
					//also reset it's local position for approperiate toggle animation
					scroll.ResetPosition();
					//re-parent the grid to the sections parent object, so the grid will staty at 0 0, and scroll will drag it's content panel
					packageGrid.transform.SetParent(scroll.transform.parent);
					// NGUI widgets cache their panel, so they must be told the parent changed or
					// they keep drawing through the old one.
					NGUITools.MarkParentAsChanged(packageGrid.gameObject);
				}
				
				scroll.snapToLeft = value;				
				scroll.enabled = value;

				UpdateAligment();

                // The table needs the new section height, so positions are recalculated after a
                // short delay and grids are reactivated later.
                PackageSelectorBuilder.sharedInstance.UpdateSectionsTable(initDelay: 0.1f, rebuildingDelay: 0.5f);
			}
		}
	}
	
	//get the transform group reference
	void Awake(){
		if (sectionToggle!=null) {
			// Sections start expanded so the first onChange matches the visible state.
			sectionToggle.value = true;
		}
		//cache the reference to the package holder

		packageHolder = itemsList.GetComponentInParent<UIWidget>();
		if((FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES || 
		    FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_IOS))
		{
			if(TextColor != null)
			{
				TextColor.color = Color.white;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		if (sectionToggle != null) {
			// Registered in Start so the first set of the toggle value in Awake does not run the
			// full expand logic.
			sectionToggle.onChange.Add( new EventDelegate(()=>{
				SectionExpanded = sectionToggle.value;
			}));
		}
	}

    void OnEnable() {
        UIManager.OnBannerPurchased += DeleteBanner;
    }

    void OnDisable() {
        UIManager.OnBannerPurchased -= DeleteBanner;
    }
	
	void OnDestroy() {
		StopAllCoroutines();
		CancelInvoke();
		
		if (sectionToggle != null) {
			sectionToggle.onChange.Clear();
		}
	}
	
	//scroll to the bounds if left or right for the special sections
	void RepositionScrollAfterFilters() {		
		if (scroll) {

			scroll.ResetPosition();
		}

		if (_managerBannersSet) {
			_managerBannersSet.UpdateGridAndResetScroll();
			findCenterBanner();
			// Call findCenterBanner first so the index matches the banner actually shown before
			// advancing from it.
			_managerBannersSet.Next(bannersList[currentIndexBanner].transform);
		}
	}

	public void SetSectionProperties(string name, bool ShowInFilter, StoreSectionContentType ContentType) {

        if (string.IsNullOrEmpty(name))	
			{
				if (sectionToggle != null) {
					// An empty name marks a special section: the toggle is removed and scrolling
					// is turned off so it stays fixed.
					Destroy(sectionToggle.gameObject);
					scroll.snapToLeft = false;				
					scroll.enabled = false;
					scroll.transform.localPosition = new Vector3(0, scroll.transform.localPosition.y, scroll.transform.localPosition.z);
					// Keeps the widget small so the section adds almost no height above its items.
					GetComponent<UIWidget>().height = 10;
					StartCoroutine(CenterSpecialSection(-1));
				}
			}
		else
			{
				_name = name;
				this.ShowInFilter = ShowInFilter;
				this.ContentType = ContentType;
            if (sectionName == null)
            {
                // The label may not be assigned yet, so it is looked up after the frame ends.
                StartCoroutine(DelayedName(_name));
            }
            else { 
                SetSectionName(name);
            }
			}
		
	}

	//way to center the square banner manually to not depent on the way the grid is postioned
	IEnumerator CenterSpecialSection(int columnCount = -1) {
		// Waits a frame so child counts and grid layout are current.
		yield return new WaitForEndOfFrame();
		if(columnCount == -1) {
			columnCount = packageGrid.transform.childCount;
		} else if(columnCount > packageGrid.transform.childCount) {
			columnCount = packageGrid.transform.childCount;
		}
		
		float xPos = 0;
		if(columnCount>1) {
			// Shifts the grid left by half the span between the first and last cell centers, e.g.
			// 3 columns of width 200 give -200.
			xPos = -1 * (columnCount-1)* packageGrid.cellWidth *0.5f;
		}
		
		packageGrid.transform.localPosition = new Vector3(xPos, packageGrid.transform.localPosition.y, packageGrid.transform.localPosition.z);
	}

	public void UpdateAligment() {
		// Unnamed or collapsed sections lay out as a wrapped grid; expanded named ones as one
		// scrolling row.
		if(string.IsNullOrEmpty(sectionName.text) || !sectionToggle.value) {
			Invoke("ChildModeDelayedAligment", 0.1f);
		} else { 
			StartCoroutine(AdultModeDelayedAligment());
		}
	}

	private void ChildModeDelayedAligment() {
		UIManager.PrepareGrid(packageGrid, packageHolder.width, 
     		    packageGrid.GetChild(0).GetComponent<UIWidget>().localSize, false);
		// center special section
		StartCoroutine(CenterSpecialSection(packageGrid.maxPerLine));
	}

	private IEnumerator AdultModeDelayedAligment() {
		// maxPerLine 0 puts every item on one line for horizontal scrolling.
		packageGrid.maxPerLine = 0;
		packageGrid.Reposition();
		
		// When laoding a sku removed from a section the section name is reveealed, 
		// thus breaking the scroll since the expected height isnt set yet.
		// This means we should delay correct scroll alignment until current frame has finished.		
		yield return new WaitForFixedUpdate();

		// Reposition scrollview to leftmost section
		scroll.ResetPosition();
	}

	IEnumerator DelayedName(string name) {
		yield return new WaitForEndOfFrame();
		
		if(sectionName==null) {
			// Falls back to the first label found, including inactive children.
			sectionName = GetComponentsInChildren<UILabel>(true)[0];
		}
		SetSectionName(name);
	}

	private void SetSectionName(string name) {
		if((FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES || 
		    FeatureManager.CurrentPuzzlesVersion == FeatureManager.AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_IOS))
		{
			sectionName.text ="[b]"+ name.ToUpper();
		}
		else
		{
			sectionName.text = name.ToUpper();
		}
	}
	
	private void ChangeTextColor()
	{
		if(TextColor != null)
		{
			if(graphicOn.enabled)
			{
				// The collapsed section's label is dimmed to about 59 percent opacity.
				TextColor.alpha = 150/255f;
			}
			else
			{
				TextColor.alpha = 1f;
			}
		}
	}

    public void StartChangeBanners() {
        _managerBannersSet = GetComponentInChildren<BannersSetManager>();
		StartCoroutine(changeBanner());
	}
	
	IEnumerator changeBanner()
	{
		// Runs until the object is destroyed or its coroutines stop; every timeRefresh seconds it
		// advances one banner.
		while (true) {
			yield return new WaitForSeconds(timeRefresh);
			// IsCalled means a purchase or manual move already changed the view, so this tick
			// resynchronises the index instead of advancing.
			if (!_managerBannersSet.IsCalled) {
				changeIndexBanner();
				_managerBannersSet.Next(bannersList[currentIndexBanner].transform);
			} else {
				findCenterBanner();
				_managerBannersSet.IsCalled = false;
			}
		}
	}

	public void DeleteBanner(string itemID){
        // so that we avoid the adjustment in this iteration of the timed rotation
		if (ContentType == StoreSectionContentType.BANNERS_SET) {
			_managerBannersSet.IsCalled = true;			
		}
		// Int32.MaxValue marks that no banner was removed.
		int index = Int32.MaxValue;
		for(int i = 0; i< bannersList.Count; i++) {
            if (bannersList[i].GetComponent<BannerBehaviour>().ItemID == itemID && bannersList.Count != 1) {
                Destroy(bannersList[i]);
                index = i;
			} else if (bannersList[i].GetComponent<BannerBehaviour>().ItemID == itemID && bannersList.Count == 1) {
				// Buying the last banner removes the whole section.
				Destroy(gameObject);
			}
		}
        if (index != Int32.MaxValue) {
            // Removed after the loop so indices stay valid during it; with duplicate IDs only the
            // last match is removed from the list.
            bannersList.Remove(bannersList[index]);
            if (ContentType == StoreSectionContentType.BANNERS_SET) {
                _managerBannersSet.UpdateGrid();
                changeIndexBanner();
                _managerBannersSet.Next(bannersList[currentIndexBanner].transform);
            }
        }
	}

	void changeIndexBanner(){
		currentIndexBanner ++;
		// Wraps to 0 past the end, so the index stays within the list.
		currentIndexBanner = currentIndexBanner >= bannersList.Count ? 0 : currentIndexBanner;
	}

	void findCenterBanner() {
		// Loops forever if no banner in the list is the current one.
		while ( ! _managerBannersSet.IsCurrentBanner(bannersList[currentIndexBanner]) ){
			changeIndexBanner();
		}
	}
}
