using UnityEngine;

/**
 * SECTION: PuzzleDifficultySlider -------------------------------------------------------
 * Handles the drag&slide events of slider, that is responsible for the
 * number of pieces of puzzles
 */
public class PuzzleDifficultySlider : MonoBehaviour {
    /// <summary>
    /// Font size of the labels that are not selected; the selected one is hidden with size 0.
    /// </summary>
    private const int DEFAULT_FONT_SIZE = 28;
	[SerializeField]
	public UISlider slider;

	private float sliderStep;

	/**
	 * Index is:
	 * 0(4pcs), 1(6pcs), 2(8pcs), 3(12pcs), 4(18pcs)
	 * */
	// Get all the children's toggle components
	private UIToggle[] mToggle;

	[SerializeField]
	private GameObject TabletNumbersHolder; //this needs to be popualted with all difficulty buttons

	[SerializeField]
	private GameObject PhoneNumbersHolder; //this needs to be populated with number 4,8 & 16 labels
	
	[SerializeField]
	private UI2DSprite iconCompleted;
	
	[SerializeField]
	private UI2DSprite iconSaved;

	public static bool isInitilize = false;
    
	public static PuzzleDifficultySlider Instance = null;
	
	void Awake() {
		Instance = this;
		// Runs in Awake so the mode count is set before other scripts read it in Start.
		SetupDifficulty(ScreenSizeHelper.NeedChangeScreenSize());
		slider.onChange.Add(new EventDelegate(OnDrag));
		slider.onDragFinished = OnDragFinished;
	}
	
	void Start() {
		isInitilize = true;
	}

	void Update() {
		// Re-anchors the fill every frame so it tracks layout changes in the bar.
		slider.foregroundWidget.UpdateAnchors();
		slider.ForceUpdate();
	}
	
	private void SetupDifficulty(bool needSetPhoneDifficulty) {
		if(needSetPhoneDifficulty) {
			// Phones offer 5 modes; tablets keep GameState.TotalModes as it already is.
			GameState.TotalModes = 5;
			TabletNumbersHolder.SetActive(false);
			PhoneNumbersHolder.SetActive(true);
			mToggle = PhoneNumbersHolder.GetComponentsInChildren<UIToggle>();
		} else {
			mToggle = TabletNumbersHolder.GetComponentsInChildren<UIToggle>();
		}
		UpdateSlider();
	}

	private void UpdateSlider() {		
		slider.numberOfSteps = GameState.TotalModes;
		slider.ForceUpdate();
		// With 5 steps the step is 0.25, so position 3 maps to slider value 0.75; fewer than 2
		// steps would divide by zero.
		sliderStep = 1.0f / (slider.numberOfSteps - 1);
	}

	/**
	 * FUNCTION: DisableMToggleText
	 * Change the default positions of M toggle
     * Change the appearance for activated level of complexity
     * using UILabel.fontSize properties
	 * Arguments:
	 * 	postion
	 * */
	void DisableMToggleText(int position) {
		for (int i = 0; i < mToggle.Length; i++) {
			// Each toggle's first child holds the highlight that fades in for the selected mode.
			AnimatedAlpha highlight = ((mToggle[i].transform).GetChild(0)).GetComponent <AnimatedAlpha>();
			highlight.alpha = (i == position) ? 1 : 0;
            
			UILabel label = ((mToggle[i].transform)).GetComponent<UILabel>();
            label.fontSize = (i == position) ? 0 : DEFAULT_FONT_SIZE;
		}		
	}

	/**
	 * FUNCTION: ChangeDifficulty
	 * When data set is changing, change the responding value.
	 * Arguments:
	 * 	postion
	 * */
	public void ChangeDifficulty(int position) {
		// ForceUpdate applies the new value right away instead of waiting for the slider's own
		// update.
		slider.value = sliderStep * position;
		slider.ForceUpdate();
		DisableMToggleText(position);
		SetMode(position);
	}

	private DLC.PictureStatusState getActiveStatus(int mode){
		// Status comes from the picture at GameState.GetIndex in the active set.
		var picture = DLC.Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex());
		return picture.GetStatus(mode);
	}


	public void SetMode(int mode){
		DLC.PictureStatusState status = getActiveStatus(mode);

		iconCompleted.enabled = false;
		iconSaved.enabled = false;


		if(status == DLC.PictureStatusState.STARTED)
		{
			iconSaved.enabled = true;
		}
		else if(status == DLC.PictureStatusState.COMPLETED)
		{
			iconCompleted.enabled = true;
		}

	}

	void changeToggleMode(float value) {
		int indexValue = GetIntSliderValue(value);
		if (indexValue >= 0) {		
			mToggle[indexValue].value = true;
			DisableMToggleText(indexValue);
		}
	}

	int GetIntSliderValue(float sliderValue) {
		if (sliderValue > 0) {
			return Mathf.RoundToInt(sliderValue / sliderStep);	
		} else {
			return 0;
		}
	}
	
	private void disableIcons() {
		iconCompleted.enabled = false;
		iconSaved.enabled = false;
	}

	/**
	 * FUNCTION OnDrag
	 * When slider is slided, change the indicator in responding to the position of thumb.
	 * */
	public void OnDrag() {
		changeToggleMode(slider.value);
	}

	/**
	 * FUNCTION OnDragFinished
	 * When the thumb is let go, its step becomes the mode, as a tap on that step's toggle does.
	 * */
	void OnDragFinished() {
		GameState.Mode = GetIntSliderValue(slider.value);
		ChangeDifficulty(GameState.Mode);
		UIManager.Instance.OnModeChanged();
	}

	void OnDestroy() {
		slider.onChange.Clear();
		slider.onDragFinished = null;
	}
}
