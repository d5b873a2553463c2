/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class DeleteMeFromMyPane : MonoBehaviour
{
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
}
