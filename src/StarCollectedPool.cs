/*
 * Pools the star-collect effects that sit under this object. On slow devices only the first half
 * of them stay in use.
 */
using UnityEngine;

public class StarCollectedPool : SingletonMonobehaviour<StarCollectedPool>
{
    public StarCollectedItem[] StarCollectedItems;

    void Start()
    {
        StarCollectedItems = GetComponentsInChildren<StarCollectedItem>();

        if (Multiplatform.Current.IsSlowDevice)
        {
            // Integer division rounds down, so 7 items leave 3 and a single item leaves none.
            var slotedUpStarCollectedItems = new StarCollectedItem[StarCollectedItems.Length / 2];
            for (int i = 0; i < slotedUpStarCollectedItems.Length; i++)
            {
                slotedUpStarCollectedItems[i] = StarCollectedItems[i];
            }
            StarCollectedItems = slotedUpStarCollectedItems;
        }
    }

    public void Pop(Vector3 atPosition)
    {
        // When every item is busy, the pop is dropped without any effect.
        StarCollectedItem item;

        if (GetAvailable(out item))
        {
            item.Use(atPosition);
        }
    }

    bool GetAvailable(out StarCollectedItem item)
    {
        // The scan returns the first available item in array order.
        item = null;

        for (int i = 0; i < StarCollectedItems.Length; i++)
        {
            if (StarCollectedItems[i].IsAvailable)
            {
                item = StarCollectedItems[i];
                return true;
            }
        }

        return false;
    }
}
