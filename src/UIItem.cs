using UnityEngine;

/// <summary>
/// Base of the UI's own components: pages and buttons.
/// </summary>
public class UIItem : MonoBehaviour
{
}
