using UnityEngine;

/// <summary>
/// The project's own base class for its behaviours. It adds nothing to MonoBehaviour.
/// </summary>
public class LCBehaviour : MonoBehaviour
{
}
