// Stand-in for Unity Standard Assets' image effects (UnityStandardAssets.ImageEffects): their common base
// only, as nothing of the package is called; there is no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }
}
