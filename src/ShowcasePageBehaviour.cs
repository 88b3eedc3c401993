/*
 * Runs a showcase page: it lays out the package grid and, when the page is shown, waits for every
 * image texture in the grid to load before playing UIManager's showcase animation. Each coroutine
 * sets its own flag while it runs, so calls made during that time are ignored. The reposition
 * coroutine anchors the page widget to its parent, waits 0.2 s, then sets the grid's cell width to
 * the first child's width plus 50. SetListener passes the image count and the position listener on
 * to the snap scroller.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ShowcasePageBehaviour : PageBehaviour
{
    public ScrollHorizontalSnap scrollSnap;
    public UILabel txt;
    public bool isMyImagesPackageActive = false;
    public UIGrid grid;

    private bool isRepositionActive = false;
    private bool isCorutineActive;
  
    
    void Start()
    {
        RepositionPackageGrid();
    }

    // Disabling the page stops its coroutines, so their flags are cleared for the next call.
    void OnDisable()
    {
        isRepositionActive = false;
        isCorutineActive = false;
    }

    public void RepositionPackageGrid()
    {
        if (!isRepositionActive)
        {
            StartCoroutine(RepositionPackageCorutine());    
        }
    }

    IEnumerator RepositionPackageCorutine()
    {
        isRepositionActive = true;

        var widjet = GetComponent<UIWidget>();

        widjet.SetAnchor(widjet.cachedTransform.parent.gameObject, 0, 0, 0, 0);
        yield return new WaitForSeconds(0.2f);
        if (grid.transform.childCount > 0)
        {
            // A first child 300 wide gives cells 350 wide, and every item in the grid uses that
            // spacing.
            grid.cellWidth = grid.transform.GetChild(0).GetComponent<UIWidget>().width + 50;
            grid.Reposition();
        }

        isRepositionActive = false;
        
    }

    public void SetListener(int imagesCount, GameObject positionListener)
    {
        scrollSnap.Screens = imagesCount;
        scrollSnap.PositionListener = positionListener;
    }

    public void ShowPage()
    {
        if (!this.isCorutineActive)
        {
            StartCoroutine(ShowPageCorutine());
        }
    }

    IEnumerator ShowPageCorutine()
    {
        this.isCorutineActive = true;

        var imageBehaviorsList = grid.GetComponentsInChildren<ImageBehavior>().ToList();
        
        if (imageBehaviorsList != null && imageBehaviorsList.Count > 0)
        {
            bool isAllTexturesLoaded = false;

            // The foreach stops at the first texture not yet loaded, leaving the flag false, so
            // the whole list is checked again each physics step until every item reports
            // TextureLoaded.
            while (!isAllTexturesLoaded)
            {
                foreach (var imageBehavior in imageBehaviorsList)
                {
                    isAllTexturesLoaded = imageBehavior.TextureLoaded;

                    if (!imageBehavior.TextureLoaded)
                    {
                        break;
                    }
                }
                yield return new WaitForFixedUpdate();
            }

            /* Если текстуры загрузились за 0.1секунду (0.2 чтобы перепозиционировалось в скроле) 
             * и показываем кейс то картинка отображается не по центру, + появлется оверскрол,  
             * пришлось сделать задержку до загрузки текстур. 
             * Затем показать кейс с небольшой задержкой  
            */
           
            yield return new WaitForSeconds(0.2f);

            UIManager.Instance.PlayShowCaceAnimation(true);

            this.isCorutineActive = false;
        }
        else
        {
            // With no images there is nothing to wait for, so the animation plays at once and the
            // flag is cleared.
            UIManager.Instance.PlayShowCaceAnimation(true);
            this.isCorutineActive = false;
        }
    }
}
