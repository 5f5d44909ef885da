/*
 * At startup, turns off both scroll directions on the ScrollRect and logs drag events received as
 * an IDragHandler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SnapScroll : MonoBehaviour, IDragHandler
{
	private UnityEngine.UI.ScrollRect sRect;
	// Use this for initialization
	void Awake()
	{
		sRect = GetComponent<UnityEngine.UI.ScrollRect>();
		sRect.horizontal = false;
		sRect.vertical = false;
	}

	public void OnDrag()
	{
		Debug.Log("ON Drag");
	}

	public void OnDrag(PointerEventData eventData)
	{
		Debug.LogWarning("OnDrag");
		
	}
}
