using UnityEngine;

/// <summary>
/// Empty state placeholder with no behaviour yet.
/// </summary>
public class Character_Idle_State:State
{
    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }
}
