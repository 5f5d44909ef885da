/*
 * Starts a chain of indexed events at 0; each completion calls the next.
 */
using UnityEngine;

public class TipsManager : MonoBehaviour {
	// Use this for initialization
	void Start ()
	{
		CallEvent(0);
	}

	void EventDone(int index)
	{
		CallEvent(index + 1);
	}

	void CallEvent(int index)
	{
	}

	
}
