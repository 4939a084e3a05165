// Stand-in for the camera-follow script: the scripts only name its type.
using UnityEngine;

public class SmoothFollow : MonoBehaviour { }
