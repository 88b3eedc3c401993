/*
 * Holds a page code and lazily owns one PreviewPageHelper, which is asked to destroy its preview
 * page when this object is destroyed.
 */
using UnityEngine;
using Ixveria;


public class PageBehaviour : MonoBehaviour
{
    public string code;
    public void SetPageInfo(string _code)
    {
        code = _code;
    }

    public PreviewPageHelper previewPageHelper = null;

    void OnDestroy()
	{
        //chiudo tutti i PreviewPage antri aperti
        if (previewPageHelper != null) previewPageHelper.DestroyPreviewPage();
	}

	public void createPreviewPage(bool isMyImagesActive)
	{
		// Later calls keep the first helper, so a different isMyImagesActive value passed
		// afterwards is ignored.
		if(previewPageHelper == null) previewPageHelper = new PreviewPageHelper(isMyImagesActive);	
	}
}
