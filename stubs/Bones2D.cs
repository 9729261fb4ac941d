// Stand-in for Bones2D's Armature: the skeleton component whose animator plays the character's states.
using UnityEngine;

namespace Bones2D
{
    public class Armature : MonoBehaviour
    {
        public Animator animator;
    }
}
