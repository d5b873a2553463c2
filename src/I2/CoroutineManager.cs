/*
 * Runs coroutines for callers that have no MonoBehaviour of their own. It lazily creates one
 * hidden host object and starts each coroutine on that object's component.
 */
using UnityEngine;
using System.Collections;

namespace I2
{
	public class CoroutineManager : MonoBehaviour
	{
		private static CoroutineManager mInstance;

		public static Coroutine Start( IEnumerator coroutine )
		{
			if (mInstance==null)
			{
				GameObject go = new GameObject("_Coroutiner");
				go.hideFlags |= HideFlags.HideAndDontSave;
				mInstance = go.AddComponent<CoroutineManager>();

				// Outside play mode the object is not marked DontDestroyOnLoad and relies only on
				// its hide flags.
				if (Application.isPlaying)
					GameObject.DontDestroyOnLoad(go);
			}

			return mInstance.StartCoroutine(coroutine);
		}
	}
}
