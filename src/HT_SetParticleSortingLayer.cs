/*
 * At start, moves this particle system's renderer to the configured sorting layer and order, so it
 * is drawn in line with 2D sprites.
 */
using UnityEngine;

public class HT_SetParticleSortingLayer : MonoBehaviour 
{
    public string sortingLayerName;
    public int  sortingOrder;

    void Start () 
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
