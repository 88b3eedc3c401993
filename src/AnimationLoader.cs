using UnityEngine;

/// <summary>
/// Adds the menu's animation clips, kept in Resources under "Animations", to the object's
/// Animation, each under its own name.
/// </summary>
public class AnimationLoader : MonoBehaviour
{
    void Awake()
    {
        Animation animation = GetComponent<Animation>();
        foreach (AnimationClip clip in Resources.LoadAll<AnimationClip>("Animations"))
        {
            animation.AddClip(clip, clip.name);
        }
    }
}
