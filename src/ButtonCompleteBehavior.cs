/*
 * Switches between the finished picture and the puzzle, either hiding the puzzle field with the
 * hint fully opaque or showing the field with the hint faded to 0.2.
 */
using UnityEngine;

public class ButtonCompleteBehavior : MonoBehaviour
{
    private BackgroundHint _hint;
    private bool _isWholePicture = true;
    
    private void Awake()
    {
        _hint = GameObject.Find("HintImage").GetComponent<BackgroundHint>();
        _hint.ChangeSizeHint();
        
        var toggle = GetComponent<UIToggle>();

        toggle.value = !toggle.value;
    }

    public void ChangeStatePicture()
    {
        if (!_isWholePicture)
        {
            Puzzle.Instance.containerField.gameObject.SetActive(true);
            _hint.opacity = 0.2f;
        }
        else
        {
            Puzzle.Instance.containerField.gameObject.SetActive(false);
            _hint.opacity = 1f;
        }
        _hint.ChangeState(true);
        // The flag flips after the display change, so the first call, starting from true, hides
        // the field.
        _isWholePicture = !_isWholePicture;
    }
}
