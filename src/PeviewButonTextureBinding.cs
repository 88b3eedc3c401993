/*
 * Shows the original puzzle texture on this button's child UITexture when a game starts; it
 * unsubscribes after the first start, and on destroy it also clears the texture.
 */
using UnityEngine;

public class PeviewButonTextureBinding : MonoBehaviour {
    [SerializeField]
    private GameObject _spriteLoupe;
    private UITexture _uiTexture;
    // Use this for initialization
    void Start()
    {
        Puzzle.OnGameStart += updateTexture;
        _uiTexture = GetComponentInChildren<UITexture>();
    }   
    
	void OnDestroy()
    {
        disposeTexture();
    }

    private void disposeTexture()
    {
        Puzzle.OnGameStart -= updateTexture;
        _uiTexture.mainTexture = null;
    }

    private void updateTexture()
    {
        Puzzle.OnGameStart -= updateTexture;
        _uiTexture.mainTexture = TextureWizard.originalTexture;
    }
}
