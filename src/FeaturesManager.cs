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
