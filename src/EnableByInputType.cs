/*
 * At Awake, activates each listed GameObject only when the current platform supports at least one
 * of its input types, and deactivates it otherwise, through
 * Multiplatform.Current.SupportedInputTypes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region Classes
/// <summary>
/// Serializable so pairs of object and input list can be edited in the inspector array below.
/// </summary>
[System.Serializable]
public class GameObjectInputType
{
    public GameObject GO;
    public List<InputType> SuportedInput;
} 
#endregion

public class EnableByInputType : MonoBehaviour
{
    public GameObjectInputType[] supportedInputTypes;

    void Awake()
    {
        for (int i = 0; i < supportedInputTypes.Length; i++)
        {
            bool shouldEnable = false;

            List<InputType> inputTypes = supportedInputTypes[i].SuportedInput;
            // Stops at the first supported input; an empty list leaves shouldEnable false, so the
            // object is deactivated.
            for (int j = 0; j < inputTypes.Count; j++)
            {
                if (PlatformSupportsInput(inputTypes[j]))
                {
                    shouldEnable = true;
                    break;
                }
            }

            supportedInputTypes[i].GO.SetActive(shouldEnable);
        }
    }

    bool PlatformSupportsInput(InputType supportedInput)
    {
        return Multiplatform.Current.SupportedInputTypes.Contains(supportedInput);
    }

}
