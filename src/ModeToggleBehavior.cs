using UnityEngine;

/// <summary>
/// Marks a difficulty mode selector of the showcase page.
/// </summary>
public class ModeToggleBehavior : MonoBehaviour
{
}
