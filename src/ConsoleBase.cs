/*
 * Abstract MonoBehaviour base with no members; CheatMenu derives from it.
 */
using UnityEngine;

public abstract class ConsoleBase : MonoBehaviour
{

}
