// Stand-in for the 2D particle system component: it plays on awake or when told to.
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public bool playOnAwake = true;

    public bool isPlaying { get; private set; }

    void Awake()
    {
        if (playOnAwake)
        {
            Play();
        }
    }

    public void Play()
    {
        isPlaying = true;
    }
}
