// Stand-in for the Dynamic Bone plug-in, not the real library: a hair and cloth bone component that
// can be turned off; nothing is simulated.
using UnityEngine;

public class DynamicBone : MonoBehaviour { }
