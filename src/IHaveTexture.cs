using System.Collections.Generic;

/// <summary>
/// Owner of UITextures filled by LocalTextureLoader; LoadingView waits for the visible ones whose
/// texture has not loaded.
/// </summary>
public interface IHaveTexture
{
    void LocalTextureLoaded(List<UITexture> victims);
    bool TextureLoaded();
    bool Visible();
}
