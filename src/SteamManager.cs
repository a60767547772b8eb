/*
 * An empty component that can appear at most once on a GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
}
