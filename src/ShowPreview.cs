/*
 * Opens and closes a preview widget through its alpha and tracks whether it is open. Opening asks
 * SizePrevWin to set the texture; closing also updates the optional toggle.
 */
using SmartLocalization;
using UnityEngine;

public class ShowPreview : MonoBehaviour
{
	private UIWidget _widget;
	public UIWidget Widget
	{
		get
		{
			if(_widget == null)
			{
				_widget = GetComponent<UIWidget>();
			}
			return _widget;
		}

		set { _widget = value; }
	}

	private bool _activeMenu = false;
	public SizePreviewWindow SizePrevWin;//контроллер превью
	
	public bool IsPreviewActive
	{
		get
		{
			return _activeMenu;
		}
	}

	[HideInInspector]
	public UIToggle toggler;

	private void _show()
	{
		Widget.alpha = 1;
	}

	private void _close()
	{
		if (toggler != null)
		{
			// The flag is still true here and flips afterward, so the toggle is set to false.
			toggler.value = !_activeMenu;
		}
		Widget.alpha = 0;
	}

    public void ChangeStatePreview()
    {
        if (_activeMenu)
        {
            _close();
        }
        else
        {
            _show();
            SizePrevWin.TextureSet();
        }
		_activeMenu = !_activeMenu;
    }
	
	public void CloseButtonPreview()
	{
		// Only closes an open preview, so repeated calls do nothing.
		if (_activeMenu)
		{
			ChangeStatePreview();
		}
	}
}
