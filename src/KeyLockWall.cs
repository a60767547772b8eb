/*
 * Holds references to the key, lock and wall sprites; it has no behaviour of its own.
 */
using UnityEngine;

public class KeyLockWall : MonoBehaviour
{
    public SSESprite Key;
    public SSESprite Lock;
    public SSESprite Wall;

}
