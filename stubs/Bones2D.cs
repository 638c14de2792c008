// Stand-in for Bones2D: the dinosaur's armature, whose animator plays its states.
namespace Bones2D
{
    public class Armature : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Animator animator { get { return GetComponent<UnityEngine.Animator>(); } }
    }
}
