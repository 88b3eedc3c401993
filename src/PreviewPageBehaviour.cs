/*
 * Sets up a preview page: the description block appears only for non-empty text, and Start lays
 * out the image grid once the page is anchored and its images exist.
 */
using UnityEngine;
using System.Collections;

public class PreviewPageBehaviour : PageBehaviour
{
    [SerializeField]
    private UILabel _descriptionText;

    [SerializeField]
    private GameObject _descriptionBlock;

    public UITable table;
    public UIGrid grid;

    public string Description
    {
        set
        {
            if (_descriptionBlock != null && _descriptionText != null)
            {
                _descriptionText.text = value;
                _descriptionBlock.SetActive(!string.IsNullOrEmpty(value));
            }
        }
    }

    /// <summary>
    /// Anchors the page to its parent, then waits 0.2 s before sizing the grid to the page width
    /// minus 200, using the first grid child's size as the cell size; the grid therefore needs at
    /// least one child by then.
    /// </summary>
    private IEnumerator Start()
    {
        UIWidget widjet = GetComponent<UIWidget>();
        widjet.SetAnchor(widjet.cachedTransform.parent.gameObject, 0, 0, 0, 0);

        yield return new WaitForSeconds(0.2f);
        UIManager.PrepareGrid(grid, widjet.width - 200, grid.transform.GetChild(0).GetComponent<UIWidget>().localSize, true);
        table.Reposition();

        GetComponentInChildren<UIScrollView>().ResetPosition();

    }

	void OnDestroy()
	{
		StopAllCoroutines();
	}

	public void destroyPreviewPage()
    {
        DestroyImmediate(gameObject, true);
    }

}
