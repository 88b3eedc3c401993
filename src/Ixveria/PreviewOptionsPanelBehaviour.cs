/*
 * Switches the panel to one state by activating only the button whose index in the serialized
 * array matches the state's enum value.
 */
namespace Ixveria
{
	using UnityEngine;

	public class PreviewOptionsPanelBehaviour : MonoBehaviour
	{
	    public enum PreviewOptionsPanelState
	    {
	        DOWNLOAD,
	        PURCHASE,
	        TRY
	    }

	    PreviewOptionsPanelState _state;
	    [SerializeField]
	    GameObject[] _buttons;

	    public void SetPreviewOptionsPanelState(PreviewOptionsPanelState state)
	    {
	        _state = state;
	        ApplyState();
	    }

	    void ApplyState()
	    {
	        // The enum order fixes the mapping: DOWNLOAD is 0, PURCHASE 1 and TRY 2, so TRY shows
	        // _buttons[2] and hides the rest.
	        for(int i=0; _buttons.Length > 0 && i<_buttons.Length; i++)
	        {
	            if (i == (int)_state)
	                _buttons[i].SetActive(true);
	            else
	                _buttons[i].SetActive(false);
	        }
	    }
	}
}
