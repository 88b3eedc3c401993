using System;

/// <summary>
/// Calls an action that may have no handlers.
/// </summary>
public static class ActionExtensions
{
    public static void CallAction(this Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
