/*
 * Makes Analytics.MonoSingleton available under this namespace without adding any members.
 */
using UnityEngine;

namespace Assets.Scripts.Shared
{
    public class MonoSingleton<T> : Analytics.MonoSingleton<T> where T : MonoBehaviour
    {
    }
}
