using UnityEngine;

// Stand-in for Unity Standard Assets' PostEffectsBase (the base of the camera image effects).
// Nothing is rendered here, so it only has to be a camera component the effects can derive from.
public class PostEffectsBase : MonoBehaviour
{
}
