/*
 * Steps through tutorial pages, one button per page; each click reveals the next page, and the
 * click after the last page hides the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialDialog : MonoBehaviour
{
	public List<Button> buttons;
	int index;

	private void OnEnable () {
		index = 0;
	}

	// Use this for initialization
	void Start () {
		foreach (var i in buttons) {
			i.onClick.AddListener(OnTutorialButtonClicked);
		}
	}
	
	void OnTutorialButtonClicked () {
		index++;
		// With 3 buttons, the first click shows page 1, the second shows page 2, and the third
		// makes index 3 equal the count and hides the dialog.
		if (index == buttons.Count) {
			Hide();
			return;
		}
		buttons[index - 1].gameObject.SetActive(false);
		buttons[index].gameObject.SetActive(true);
	}

	private void Hide () {
		gameObject.SetActive(false);
	}

	public void Show () {
		for (int i = 0; i < buttons.Count; i++) {
			if (i == 0) {
				buttons[i].gameObject.SetActive(true);
			} else {
				buttons[i].gameObject.SetActive(false);
			}
		}
		gameObject.SetActive(true);
	}
}
