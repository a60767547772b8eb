/*
 * Returns a single PlayStore as the platform implementation, created on the first read and reused
 * afterward.
 */
using UnityEngine;

public static class Multiplatform
{

    private static IPlatformSpecific _current;

    public static IPlatformSpecific Current
    {
        get
        {
            if(_current == null)
            {
                _current = new PlayStore();
            }

            return _current;
        }
    }

}
