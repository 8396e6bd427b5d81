using UnityEngine;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// A handler of one input state, input type and command: the input's screen position (or stick direction) and
    /// its pointer, key or slot id.
    /// </summary>
    public delegate void InputEventHandler(Vector3 v3Point, int iID);
}
