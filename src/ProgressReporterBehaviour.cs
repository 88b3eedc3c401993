/*
 * Fills a sprite with weighted progress that combines TextureWizard's preparation progress with
 * the caller's placing progress.
 */
using UnityEngine;

public class ProgressReporterBehaviour : MonoBehaviour
{
    #region Enums

    public enum Mode
    {
        CUT_N_PLACE = 1,
        PLACE = 2
    }

    #endregion
    #region Fields

    public UI2DSprite reporter;
    private float _cuttingWeight;

    private float _placingWeight;

    #endregion        

    #region Properties

    /// <summary>
    /// Sets the weights; they start at the cut-and-place split in Awake.
    /// </summary>
    public Mode ReportingMode
    {       
        set
        {
            if (value == Mode.CUT_N_PLACE)
            {
                _cuttingWeight = 0.3f;
                _placingWeight = 0.7f;
            }
            else if (value == Mode.PLACE)
            {
                _cuttingWeight = 0f;
                _placingWeight = 1f;
            }
        }
    }
    #endregion

    #region Methods

    private void Awake()
    {
        ReportingMode = Mode.CUT_N_PLACE;
    }

    public void Refresh(float placingProgress)
    {            
        // Example: in CUT_N_PLACE with preparation 1 and placing 0.5, the fill is 0.3 + 0.35 =
        // 0.65.
        reporter.fillAmount = _cuttingWeight * TextureWizard.PreparationProgress + _placingWeight * placingProgress;
    }

    public void ShowMe()
    {
        gameObject.SetActive(true);
    }

    public void HideMe()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
