using UnityEngine;

/// <summary>
/// The faint picture behind the field ("HintImage"), shown at its opacity or hidden.
/// </summary>
public class BackgroundHint : MonoBehaviour
{
    public float opacity = 0.2f;
    private UITexture _texture;

    private UITexture Texture
    {
        get
        {
            if (_texture == null)
            {
                _texture = GetComponent<UITexture>();
            }
            return _texture;
        }
    }

    public void ChangeSizeHint()
    {
        Texture.width = (int)PuzzleGrid.Width;
        Texture.height = (int)PuzzleGrid.Height;
    }

    public void ChangeState(bool state)
    {
        Texture.mainTexture = TextureWizard.originalTexture;
        Texture.alpha = state ? opacity : 0f;
    }
}
