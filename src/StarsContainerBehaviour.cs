using System.Collections;
using UnityEngine;

/// <summary>
/// Stars around the promo button; while blinking, every other star is lit and the two halves swap
/// each period.
/// </summary>
public class StarsContainerBehaviour : MonoBehaviour
{
    private const float BLINK_PERIOD = 0.5f;
    private const float DIM_ALPHA = 0.3f;

    public void BlinkStart()
    {
        StopAllCoroutines();
        StartCoroutine(Blink());
    }

    public void BlinkStop()
    {
        StopAllCoroutines();
    }

    private IEnumerator Blink()
    {
        UIWidget[] stars = GetComponentsInChildren<UIWidget>();
        int step = 0;
        while (true)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].alpha = (i + step) % 2 == 0 ? 1f : DIM_ALPHA;
            }
            step++;
            yield return new WaitForSeconds(BLINK_PERIOD);
        }
    }
}
