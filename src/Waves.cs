/*
 * Keeps a pool of wave copies under WavesHolder. StartWaves builds the pool and calls CreateWave
 * every cloudTime seconds, starting after one second. Each call activates the first inactive copy
 * and places it 5.45 units from LastWave: to the right for foreground waves, and to the left at y
 * 0.5 for background waves. That copy becomes the new LastWave, so the waves form a chain.
 */
using System.Collections.Generic;
using UnityEngine;


public class Waves : MonoBehaviour
{
    public float xPos, cloudTime = 1f;
    public int pooledAmount = 2;

    List<GameObject> pooledWaves;
    public GameObject cloud;
    public Transform LastWave, WavesHolder;

    private Vector2 newposition;
    public bool foregroundWave = true;
    public float backGroundWaveOffset = 1f;

    public void StartWaves()
    {
        // Every call to StartWaves builds a new pool and adds another repeating schedule.
        pooledWaves = new List<GameObject>();

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(cloud);
            obj.SetActive(false);
            obj.transform.SetParent(WavesHolder, false);

            pooledWaves.Add(obj);
        }
        InvokeRepeating("CreateWave", 1, cloudTime);
    }

    void CreateWave()
    {
        for (int i = 0; i < pooledAmount; i++)
        {
            // If every pooled wave is active, this call places nothing.
            if (!pooledWaves[i].activeInHierarchy)
            {
                if (foregroundWave)
                {
                    newposition = new Vector2(LastWave.position.x + 5.45f, 0);
                }
                else
                {
                    newposition = new Vector2(LastWave.position.x - 5.45f, 0.5f);
                }
                pooledWaves[i].transform.localPosition = newposition;
                LastWave = pooledWaves[i].transform;
                pooledWaves[i].SetActive(true);                
                break;
            }
        }
    }
}
