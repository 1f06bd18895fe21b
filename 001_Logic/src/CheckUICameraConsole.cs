/*
 * Turns off mouse input on the UICamera in Awake, then removes this component.
 */
using UnityEngine;

[RequireComponent(typeof(UICamera))]
class CheckUICameraConsole : MonoBehaviour {
	
	void Awake () {
		GetComponent<UICamera>().useMouse = false;
		Destroy(this);
	}
}
