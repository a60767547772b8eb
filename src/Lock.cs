/*
 * This lock is solid until its own Key is delivered. Unlock then plays the wall and lock
 * animations. After the wall animation ends, it makes the lock non-collidable and deactivates both
 * the lock and the wall.
 */
using UnityEngine;
using System.Collections;

public class Lock : TriggerBase
{
    public GameObject Wall;
    public Key Key;
    Animation _wallAnimation;
    Animation _lockAnimation;

    protected override void Start()
    {
        base.Start();

        tag = "Collidable";

        _wallAnimation = Wall.GetComponentInChildren<Animation>();
        _lockAnimation = GetComponent<Animation>();
    }
    
    public void Unlock(Key withKey)
    {
        // Keys are matched by reference; any other key only logs an error.
        if(withKey == Key)
        {
            StartCoroutine(DoUnlock());
        }
        else
        {
            Debug.LogError("The key doesn't fit this lock!", this);
        }
    }

    IEnumerator DoUnlock()
    {
        _wallAnimation.Play();
        _lockAnimation.Play();

        yield return new WaitForSeconds(_wallAnimation.clip.length);

        tag = "NonCollidable";
        _localGameObject.SetActive(false);
        Wall.SetActive(false);
    }
}
