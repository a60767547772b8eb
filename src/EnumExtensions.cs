public static class EnumExtensions
{

    /// <summary>
    /// A bitwise flag test: true if any bit of type is set in inputType, so a zero type always
    /// gives false.
    /// </summary>
    public static bool Contains(this InputType inputType, InputType type)
    {
        //Checking to see if inputType is type
        return (inputType & type) != 0;
    }
}
