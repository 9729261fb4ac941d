// Stand-in for the 2D particle system component: nothing is drawn, so playing shows nothing.
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    public bool playOnAwake = true;

    public void Play()
    {
    }
}
