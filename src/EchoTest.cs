/*
 * Connects a WebSocket to url on Start and sends a greeting. Each frame it polls for a reply, logs
 * it and answers with a numbered greeting. On the first error it logs it, stops the loop and
 * closes the socket.
 */
using UnityEngine;
using System.Collections;

public class EchoTest : MonoBehaviour {
	public string url = "ws://pool.ntp.org";
	IEnumerator Start () {
		WebSocket w = new WebSocket(new System.Uri(url));
		yield return StartCoroutine(w.Connect());
		w.SendString("Hi there");
		int i=0;
		while (true)
		{
			string reply = w.RecvString();
			if (reply != null)
			{
				Debug.Log ("Received: "+reply);
				w.SendString("Hi there" + i++);
			}
			if (w.error != null)
			{
				Debug.LogError ("Error: "+ w.error);
				break;
			}
			yield return 0;
		}
		w.Close();
	}
}
