/*
 * Opens and closes a panel of special packages from one button, playing show or hide animations
 * and swapping the button's sprites to match. Awake finds the child button and grid and gives each
 * a ClickHelper. In every Update, a left-click outside both of them closes the panel if it is
 * open. UpdateSpecialPackagesGridWidth sizes the grid widget to a single row of cells, lays out
 * the children and sets their depth to 2.
 */
using UnityEngine;

public class SpecialPackagesBehavior : MonoBehaviour
{
  private UIButton ButtonShowSpecialPanel;
  private UIGrid SpecialPackagesGrid;
  private Animation Animation;
  /// <summary>
  /// Open state of the panel; starts closed and is flipped only by
  /// OnShowSpecialPackagesButtonClick.
  /// </summary>
  private bool _isSpecialPanelShowed = false;
  [SerializeField]
  private Sprite ButtonShowPanelNotPressedSprite;
  [SerializeField]
  private Sprite ButtonShowPanelPressedSprite;
  [SerializeField]
  private Sprite ButtonHidePanelNotPressedSprite;
  [SerializeField]
  private Sprite ButtonHidePanelPressedSprite;

  private void Awake()
  {
    ButtonShowSpecialPanel = GetComponentInChildren<UIButton>();
    SpecialPackagesGrid = GetComponentInChildren<UIGrid>();
    Animation = GetComponent<Animation>();

    // The ClickHelpers added here are read every frame by CheckIsSpecialPanelPressed, so Awake
    // must run before the first Update.
    ButtonShowSpecialPanel.gameObject.AddComponent<ClickHelper>();
    SpecialPackagesGrid.gameObject.AddComponent<ClickHelper>();
  }

  public void OnShowSpecialPackagesButtonClick()
  {
    _isSpecialPanelShowed = !_isSpecialPanelShowed;

    if (_isSpecialPanelShowed)
    {
      Animation.Play("ShowSpecialPackagesPanel");
    }
    else
    {
      Animation.Play("HideSpecialPackagesPanel");  
    }

    ChangeButtonSprites();
  }

	/// <summary>
	/// Closes through the toggle so the hide animation and sprite swap also run; does nothing when
	/// the panel is already closed.
	/// </summary>
	public void HideSpecialPanel()
	{
		if (_isSpecialPanelShowed)
		{
			OnShowSpecialPackagesButtonClick();
		}
	}

  private void Update()
  {
    CheckIsSpecialPanelPressed();
  }
  
  private void CheckIsSpecialPanelPressed()
  {
    var isOverSpecialPackagesGrid = SpecialPackagesGrid.GetComponent<ClickHelper>().IsClicked;
    var isOverShowButton = ButtonShowSpecialPanel.GetComponent<ClickHelper>().IsClicked;

    // Only a press that lands outside both the grid and the show button closes the panel.
    if (Input.GetMouseButtonDown(0) &&
        !isOverSpecialPackagesGrid &&
        !isOverShowButton)
    {
      HideSpecialPanel();
    }
  }

  private void ChangeButtonSprites()
  {
    if (_isSpecialPanelShowed)
    {
      ButtonShowSpecialPanel.normalSprite2D = ButtonHidePanelNotPressedSprite;
      ButtonShowSpecialPanel.pressedSprite2D = ButtonHidePanelPressedSprite;
    }
    else
    {
      ButtonShowSpecialPanel.normalSprite2D = ButtonShowPanelNotPressedSprite;
      ButtonShowSpecialPanel.pressedSprite2D = ButtonShowPanelPressedSprite;
    }
  }
 
  private void ChangeGridChildsDepth()
  {
    var gridChildsList = SpecialPackagesGrid.GetChildList();

    foreach (var child in gridChildsList)
    {
      var childWidget = child.GetComponent<UIWidget>();

      childWidget.depth = 2;
    }
  }

  public void UpdateSpecialPackagesGridWidth()
  {
    var childListCount = SpecialPackagesGrid.GetChildList().Count;
    var specialGridWidget = SpecialPackagesGrid.GetComponent<UIWidget>();

    var intGridCellWidth = Mathf.RoundToInt(SpecialPackagesGrid.cellWidth);
    var intGridCellHeight = Mathf.RoundToInt(SpecialPackagesGrid.cellHeight);

    // One row: width is cell width times child count, so 3 children in 120-wide cells give a width
    // of 360.
    specialGridWidget.width = intGridCellWidth*childListCount;
    specialGridWidget.height = intGridCellHeight;

    SpecialPackagesGrid.Reposition();
    ChangeGridChildsDepth();
  }
}
