// Stand-in for the Pixelation image effect (Assets.Pixelation.Scripts): a component with no behaviour.
using UnityEngine;

namespace Assets.Pixelation.Scripts
{
    public class Pixelation : MonoBehaviour
    {
    }
}
