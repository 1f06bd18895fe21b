/*
 * Drives a physics pickup. While waiting, it counts down a lifetime scaled by difficulty and a
 * player factor, pulses its visual child's scale in the last two seconds, and then destroys
 * itself. Once the player may collect it and is within attract range, it turns kinematic and flies
 * toward a point above the player. Collection itself is handed to the player logic through
 * OnPickup.
 */
using UnityEngine;

public class PickupScript : IPickupScript
{
    private const float MOVEMENT_TIME = 1.0f;

    public PickupTypes PickupType;
    public int Amount;
    public bool DisappearOverTime = true;
    private PickupStates pickupState = PickupStates.Waiting;
    private float startTime;

    private GameObject childGO;

    public enum PickupStates
    {
        Waiting,
        PickedUp
    }

	private void Start ()
	{
        startTime = Time.time;
        // The first child is the visual whose scale gets animated.
        childGO = transform.GetChild(0).gameObject;
        childGO.transform.localScale = Vector3.one;
	}

    public override void FixedUpdate()
    {
        if (StageScript.Instance == null || StageScript.Instance.Player == null)
            return;

        // Outside the Playing state the pickup neither moves toward the player nor animates, but
        // the base update still runs.
        if (StageScript.Instance.State != StageScript.StageState.Playing)
        {
            base.FixedUpdate();
            return;
        }

        Vector3 pos = StageScript.Instance.Player.transform.position + new Vector3(0, 0.9f, 0); // 0.9 is the height above the player the pickup flies to
        Vector3 dir = (pos - transform.position);
        float distance = dir.magnitude;

        switch (pickupState)
        {
            case PickupStates.Waiting:
                if (StageScript.Instance.PlayerLogic.CanPickup(PickupType) && AllowPickup && distance < StageScript.Instance.PlayerLogic.PickupAttrackDistance)
                {
                    startTime = Time.time;
                    pickupState = PickupStates.PickedUp;
                    // Kinematic so physics forces no longer act against the manual position
                    // changes below.
                    rigidbody.isKinematic = true;
                }
                else
                {
                    if (DisappearOverTime)
                    {
                        float elapsedTime = Time.time - startTime;
                        float total = GameGlobals.PickupLifeTime(PickupType, StageScript.Instance.Difficulty) * StageScript.Instance.PlayerLogic.PickupDisappearTimeFactor;
                        if (elapsedTime > total)
                            Destroy(this.gameObject);
                        else
                        {
                            // Holds the remaining seconds at first. Within the last 2 s it is
                            // remapped to a scale that grows and shrinks twice: 2.0 gives 1.0,
                            // 1.75 gives 1.25, 1.5 gives 1.5, 1.0 gives 1.0, 0.5 gives 1.5, and 0
                            // gives 0.
                            float normalizedTime = total - elapsedTime;

                            if (normalizedTime < 2.0f)
                            {
                                const float upFactor = 1.5f;
                                if (normalizedTime > upFactor)
                                    normalizedTime = Mathf.SmoothStep(1.0f, upFactor, 1.0f - (normalizedTime - upFactor) * 2);
                                else if (normalizedTime > 1.0f)
                                    normalizedTime = Mathf.SmoothStep(upFactor, 1.0f, 1.0f - (normalizedTime - 1.0f) * 2);
                                else if (normalizedTime > 0.5f)
                                    normalizedTime = Mathf.SmoothStep(1.0f, upFactor, 1.0f - (normalizedTime - 0.5f) * 2);
                                else
                                    normalizedTime = Mathf.SmoothStep(upFactor, 0, 1.0f - normalizedTime * 2);
                            }
                            else
                                normalizedTime = 1.0f;

                            childGO.transform.localScale = new Vector3(normalizedTime, normalizedTime, normalizedTime);
                        }
                    }
                }
                break;
            case PickupStates.PickedUp:
                if (AllowPickup)
                    rigidbody.position += dir * Mathf.Clamp01((Time.time - startTime) / MOVEMENT_TIME);
                    break;
        }

        base.FixedUpdate();
    }


    public override bool OnPickup()
    {
        return StageScript.Instance.PlayerLogic.Pickup(this);
    }

    /// <summary>
    /// Returns the pickup to physics-driven waiting. startTime still holds the moment of
    /// attraction, so the lifetime countdown continues from there.
    /// </summary>
    public void ResetPickState()
    {
        rigidbody.isKinematic = false;
        pickupState = PickupStates.Waiting;
        rigidbody.velocity = Vector3.zero;
    }
}
