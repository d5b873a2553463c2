// Stand-in for Chronos (Timeline): a time scale of its own for one object.
using UnityEngine;

namespace Chronos
{
    public class Timeline : MonoBehaviour
    {
        public float timeScale = 1f;
    }
}
