/*
 * Wraps a stored init callback as a feature, active only while SdKStorage is assigned.
 */
using UnityEngine;

public class ExternalSDKFeature : IFeature
{
    public GameObject SdKStorage;
    private InitFunc _anonymFunc;

    public void InitDelegate(InitFunc func)
    {
        _anonymFunc = func;
    }

    public bool IsActive
    {
        get { return SdKStorage != null; }
    }

    public void Init()
    {
        // InitDelegate must be called first, or the null delegate throws.
        _anonymFunc();
    }
}
