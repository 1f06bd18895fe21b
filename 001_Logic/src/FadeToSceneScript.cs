/*
 * Fades the attached UIPanel's alpha from 0 up to 1 over one second, then loads the scene named by
 * SceneToLoad.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIPanel))]
public class FadeToSceneScript : MonoBehaviour {
	const float FadeTime = 1f;

	public string SceneToLoad = "MainMenu";

	UIPanel panel;
	
	float elapsedTime;
	
	float lastTime;


	void Awake () {
		panel = GetComponent<UIPanel>();
	}
	
	void Start () {
		this.elapsedTime = 0f;
		StartCoroutine(Fade());
	}
	
	IEnumerator Fade() {
		lastTime = Time.time;
		do {
			this.elapsedTime += Time.time - lastTime;
			// For example, 0.5 s elapsed gives alpha 0.5, and clamping holds alpha at 1 once
			// elapsed time passes FadeTime.
			panel.alpha = Mathf.Clamp01(this.elapsedTime / FadeTime);
			lastTime = Time.time;

			yield return new WaitForSeconds(0.033333335f);
		}
		while (elapsedTime < FadeTime);
		
		Application.LoadLevel(SceneToLoad);
	}
}
