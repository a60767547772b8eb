/*
 * Concrete subclass of ConsoleBase that adds no members of its own.
 */
using UnityEngine;

public class CheatMenu : ConsoleBase 
{

}
