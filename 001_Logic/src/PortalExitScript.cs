/*
 * Grows the portal exit from zero to its authored scale, and clears the level when the player
 * enters its trigger.
 */
using UnityEngine;

public class PortalExitScript : MonoBehaviour {

    private Vector3 startScale;

	// Use this for initialization
	private void Start ()
	{
        this.startScale = transform.localScale;
        transform.localScale = Vector3.zero;
	}
	
    private void Update()
    {
        Vector3 scale = transform.localScale;

        // Each frame it moves by 4×smoothed delta of the remaining gap, so the growth eases out.
        // Height grows at half that rate, and depth is set at once.
        float lerp = Time.smoothDeltaTime * 4;
        scale.x = Mathf.Lerp(scale.x, this.startScale.x, lerp);
        scale.y = Mathf.Lerp(scale.y, this.startScale.y, lerp * 0.5f);
        scale.z = this.startScale.z;

        this.transform.localScale = scale;
    }

    private void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Player")
        {
            StageScript.Instance.LevelCleared();
        }
    }
}
