using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Common contract for optional features; callers can only read IsActive.
/// </summary>
public interface IFeature
{
    void Init();

    bool IsActive
    {
        get;
    }
}

public delegate void InitFunc();

/// <summary>
/// The puzzles version this build is and the optional SDK features in use (none here).
/// </summary>
public static class FeatureManager
{
    public enum AVAILABLE_VERSIONS
    {
        NONE,
        COOL_JIGSAW_PUZZLES,
        COOL_JIGSAW_PUZZLES_IOS
    }

    public enum AVAILABLE_SDK
    {
        ADMOB
    }

    public static AVAILABLE_VERSIONS CurrentPuzzlesVersion = AVAILABLE_VERSIONS.COOL_JIGSAW_PUZZLES_IOS;

    public static Dictionary<AVAILABLE_SDK, IFeature> UsedFeature = new Dictionary<AVAILABLE_SDK, IFeature>();
}
