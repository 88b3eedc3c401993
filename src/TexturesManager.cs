using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the textures of a showcase loaded only around the current screen: pictures within two
/// screens of it load, the others drop theirs.
/// </summary>
public class TexturesManager
{
    private const int LOADED_RANGE = 2;

    private readonly GameObject _container;
    private List<ImageBehavior> _images = new List<ImageBehavior>();

    public TexturesManager(GameObject container)
    {
        _container = container;
        UpdateList();
    }

    public void UpdateList()
    {
        _images = new List<ImageBehavior>(_container.GetComponentsInChildren<ImageBehavior>(true));
    }

    /// <summary>
    /// Screens are 1-based, as ImageBehavior.ImageId.
    /// </summary>
    public void UpdateTextures(int screen)
    {
        foreach (ImageBehavior image in _images)
        {
            if (image == null)
            {
                continue;
            }
            if (Mathf.Abs(image.ImageId - screen) <= LOADED_RANGE)
            {
                image.LoadTexture();
            }
            else
            {
                image.DeleteTexture();
            }
        }
    }

    public void Dispose()
    {
        _images.Clear();
    }
}
