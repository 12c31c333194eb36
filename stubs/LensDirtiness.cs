// Stand-in for the LensDirtiness camera image effect, a renderer's part that is not rebuilt here:
// Database.QualityLevel only switches its enabled.
using UnityEngine;

public class LensDirtiness : MonoBehaviour
{
}
