using UnityEngine;

/// <summary>
/// Moves the background layers by the followed object's change in x times factor. It follows the
/// ball until ChangeTarget, then the target.
/// </summary>
public class BackgroundParallax : MonoBehaviour {
    public static BackgroundParallax bgParallax;
    public Transform ball, target;
    public Transform[] layers;
    public float factor = 0.5f;

    private float lastX;

    void Awake()
    {
        bgParallax = this;
    }

    void Start()
    {
        lastX = ball.position.x;
    }

    public void ChangeTarget()
    {
        ball = target;
    }

    void Update()
    {
        float dx = ball.position.x - lastX;
        lastX = ball.position.x;
        foreach (Transform layer in layers)
        {
            layer.position += new Vector3(dx * factor, 0, 0);
        }
    }
}
