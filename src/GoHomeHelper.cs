using System.Collections;
using UnityEngine;
using Assets.Scripts.Shared;

/// <summary>
/// Leaves the game for the menu, showing the load's progress.
/// </summary>
public static class GoHomeHelper
{
    public static IEnumerator LoadPreviousScene()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(SceneManager.MENU_SCENE);
        UIManager.StartShowingAsyncOperationProgress(operation);
        yield return operation;
    }
}
