using UnityEngine;

/// <summary>
/// A mission strip of the debrief missions page; the page turns its strips away when the lineup
/// is empty.
/// </summary>
public class MissionStrip2 : MonoBehaviour
{
}
