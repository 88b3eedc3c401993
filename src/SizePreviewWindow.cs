using UnityEngine;

/// <summary>
/// The game's preview window: shows the whole picture, keeping the window's width and the
/// picture's proportions.
/// </summary>
public class SizePreviewWindow : MonoBehaviour
{
    [SerializeField]
    private UITexture _preview;

    public void TextureSet()
    {
        Texture picture = TextureWizard.originalTexture;
        _preview.mainTexture = picture;
        _preview.height = Mathf.RoundToInt(_preview.width * (float)picture.height / picture.width);
    }
}
