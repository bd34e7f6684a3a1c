// Stand-in for Unity's standard assets image effect (UnityStandardAssets.ImageEffects.Grayscale): a holder of enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : Behaviour
    {
    }
}
