/*
 * Once at start, places each listed object at a random x between the left and right markers and a
 * random y between lowerPoint and upperPoint, keeping its z.
 */
using UnityEngine;

public class CloudsSet : MonoBehaviour {
    public GameObject[] objects;
    public Transform left, right;
    public float upperPoint, lowerPoint;

    void Start()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].transform.position = new Vector3(Random.Range(left.position.x, right.position.x), Random.Range(lowerPoint, upperPoint), objects[i].transform.position.z);
        }
    }
}
