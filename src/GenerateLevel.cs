/*
 * Builds a level inside Box. It fits the galaxy boundary collider to Box, then lines Box's edges
 * with random rocks. After that it places NumberOfPlanets planet instances at random spots that do
 * not overlap, waiting a couple of frames after each instantiation before reading it. It runs as a
 * coroutine, so placement spreads over many frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GenerateLevel : MonoBehaviour
{
    //---------------------------------------
    // Data
    //---------------------------------------
    public Rect Box;
    public float RockBorderSize;

    public int NumberOfPlanets;

    public GameObject[] RockPrefabs;
    public GameObject PlanetPrefabs;

	public BoxCollider GalaxyBoundery;

    private Vector3 UfoStartPosition;



    //---------------------------------------
    // Functions
    //---------------------------------------

    // Use this for initialization
    IEnumerator Start()
    {
		GalaxyBoundery.transform.position = transform.position;
        // The collider's centre is local to its transform, which was just moved here. For example,
        // Box (0, 0, 10000, 8000) gives centre (5000, 4000, 0) and size (10000, 8000, 1).
        GalaxyBoundery.center = new Vector3(Box.x + Box.width / 2, Box.y + Box.height / 2, 0);
        GalaxyBoundery.size = new Vector3(Box.width, Box.height, 1);

        CreateBorder();

        List<Atmosphere> planets   = new List<Atmosphere>();


        // This extra instance is used only to read the planet radius, and it is destroyed once
        // placement ends.
        GameObject prefab = (GameObject)Instantiate(PlanetPrefabs);
		// The waits let the new instance's own start-up run before Radius is read, since Unity
		// calls Start before an object's first update.
		yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // One radius stands for every planet, both in the clamp and in the overlap test.
        float radius = prefab.GetComponentInChildren<Atmosphere>().Radius;

        int planetsProcessed = 0;
        // Retries until enough fit, a frame a rejected try, so a Box that cannot hold
        // NumberOfPlanets without overlap keeps trying without stopping the game.
        while (planetsProcessed < NumberOfPlanets)
        {
            Vector3 position = Vector3.zero;
            position.x = Random.Range(Box.x, Box.x + Box.width);
            position.y = Random.Range(Box.y, Box.y + Box.height);
            // The clamp keeps each centre two radii inside Box. For example, Box x 0 with width
            // 10000 and radius 500 gives x from 1000 to 9000, so draws outside that range pile up
            // on those edge lines.
            position.x = Mathf.Clamp(position.x, Box.x + radius * 2, Box.x + Box.width - radius * 2);
            position.y = Mathf.Clamp(position.y, Box.y + radius * 2, Box.y + Box.height - radius * 2);
            if (!DoCirclesOverlap(position, radius, planets))
            {
                // The planet is created at the origin and only moved after its start-up frames.
                GameObject planet = (GameObject)Instantiate(PlanetPrefabs, Vector3.zero, Quaternion.identity);
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                Atmosphere atmosphere = planet.GetComponentInChildren<Atmosphere>();
                // The planet's index is appended to its parent's name, so every placed planet gets
                // a distinct name.
                atmosphere.transform.parent.name += planetsProcessed;
                planet.transform.position = position;
                planets.Add(atmosphere);

                planetsProcessed++;
            }
            else
            {
                yield return null;
            }
        }

        Destroy(prefab);
    }

    protected virtual void CreateBorder()
    {
        GameObject asteroids = new GameObject("Asteroids");
        // calculate rects
        Rect left = new Rect(Box.x - RockBorderSize, Box.y - RockBorderSize, RockBorderSize, Box.height + RockBorderSize * 2);
        Rect top = new Rect(Box.x, Box.y + Box.height, Box.width, RockBorderSize);
        Rect right = new Rect(Box.x + Box.width, Box.y - RockBorderSize, RockBorderSize, Box.height + RockBorderSize * 2);
        Rect bottom = new Rect(Box.x, Box.y - RockBorderSize, Box.width, RockBorderSize);

        // create rocks for left
        float progress = 0;
        // The limit equals Box.height. The check runs before each rock is placed, so the last rock
        // can reach past the corner.
        while (progress < left.height  - (RockBorderSize * 2))
        {
            // Progress only grows by collider diameters, so every rock prefab needs a positive
            // SphereCollider radius for these loops to end.
            GameObject prefab = RockPrefabs[Random.Range(0, RockPrefabs.Length)];
            float radius = prefab.GetComponent<SphereCollider>().radius;

            // Vector3 built from two values gets z 0.
            GameObject rock = (GameObject)Instantiate(prefab, new Vector3(left.x + left.width, left.y + progress + radius + RockBorderSize), Quaternion.identity);
            
            progress += radius * 2;

            rock.transform.parent = asteroids.transform;
        }

        // create rocks for top
        progress = 0;
        // Top and bottom rows run the full Box width starting at Box.x, while the side columns
        // cover Box's height.
        while (progress < top.width)
        {
            GameObject prefab = RockPrefabs[Random.Range(0, RockPrefabs.Length)];
            float radius = prefab.GetComponent<SphereCollider>().radius;

            GameObject rock = (GameObject)Instantiate(prefab, new Vector3(top.x + progress + radius, top.y), Quaternion.identity);
            
            progress += radius * 2;
            rock.transform.parent = asteroids.transform;
        }

        // create rocks for right
        progress = 0;
        while (progress < right.height - (RockBorderSize * 2))
        {
            GameObject prefab = RockPrefabs[Random.Range(0, RockPrefabs.Length)];
            float radius = prefab.GetComponent<SphereCollider>().radius;

            GameObject rock = (GameObject)Instantiate(prefab, new Vector3(right.x, right.y + progress + radius + RockBorderSize), Quaternion.identity);
            
            progress += radius * 2;
            rock.transform.parent = asteroids.transform;
        }

        // create rocks for bottom
        progress = 0;
        while (progress < bottom.width)
        {
            GameObject prefab = RockPrefabs[Random.Range(0, RockPrefabs.Length)];
            float radius = prefab.GetComponent<SphereCollider>().radius;

            GameObject rock = (GameObject)Instantiate(prefab, new Vector3(bottom.x + progress + radius, bottom.y + RockBorderSize), Quaternion.identity);

            progress += radius * 2;

            rock.transform.parent = asteroids.transform;
        }
    }

    

    private bool DoCirclesOverlap(Vector3 position, float radius, List<Atmosphere> planets)
    {
        bool intersect = false;
        for (int i = 0; i < planets.Count; i++)
        {
            // Both circles use the shared radius. The loop stops at the first hit, and an empty
            // list means no overlap, so the first planet always fits.
            intersect = MathUtilities.DoCirclesIntersect(position, radius, planets[i].transform.position, radius);

            if (intersect)
                break;
        }

        return intersect;
    }

    void Update()
    {
    }
}
