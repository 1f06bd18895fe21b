/*
 * Foot IK on the Animator's IK pass. For each foot, it casts a ray down from safetyHeight above
 * the animated foot position. When the ground is at least within FloorBias of the foot, it pins
 * the foot FloorBias above the hit along the normal and tilts it to match. Otherwise it leaves the
 * animation untouched.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]

/**
 * A light weight version that checks both feet to 
 * have proper alignment with the hit normal.
 * 
 * No support for hip incination.
 */
public class MilkFootIK : MonoBehaviour {

	private Animator animator;
	private float safetyHeight = 0;
	public float FloorBias = 0.1f;
	
	void Start () 
	{
		animator = GetComponent<Animator>();
		var r = GetComponentInChildren<SkinnedMeshRenderer>();
		// The ray starts half the skinned mesh's local height above the foot, so ground above the
		// animated foot is still found.
		safetyHeight = r.localBounds.size.y * 0.5f;
		Debug.Log(safetyHeight);
	}
	
	protected void FixFoot(AvatarIKGoal footGoal, RaycastHit hit, float weight)
	{
		animator.SetIKPosition(footGoal, hit.point + hit.normal * FloorBias);
		animator.SetIKPositionWeight (footGoal, weight);
		
		// Align foot rotation with the ground normal.
		Quaternion currentIKRotation = animator.GetIKRotation(footGoal);
		Vector3 currentErrorFootNormal = currentIKRotation * Vector3.up;
		// This rotates the foot's current up onto the ground normal and keeps its heading.
		currentIKRotation = Quaternion.FromToRotation(currentErrorFootNormal, hit.normal) * currentIKRotation;
		animator.SetIKRotation(footGoal, currentIKRotation);				
		animator.SetIKRotationWeight(footGoal, weight);
	}
	void OnAnimatorIK(int layerIndex)
	{
		Vector3 leftFootTargetLeftPosition = animator.GetIKPosition(AvatarIKGoal.LeftFoot);
		Vector3 rightFootTargetLeftPosition = animator.GetIKPosition(AvatarIKGoal.RightFoot);
		
		Vector3 leftFootTestPosition = leftFootTargetLeftPosition + Vector3.up * safetyHeight;;
		Vector3 rightFootTestPosition = rightFootTargetLeftPosition + Vector3.up * safetyHeight;
		
		var hitL = new RaycastHit();
		if (Physics.Raycast(leftFootTestPosition, -Vector3.up, out hitL))
		{
			// With FloorBias 0.1 and the foot at y 0, ground at -0.05 gets weight 1 and ground at
			// -0.3 gets weight 0.
			FixFoot(AvatarIKGoal.LeftFoot, hitL, hitL.point.y > leftFootTargetLeftPosition.y - FloorBias ? 1f : 0f);
		}
		// Right foot ray
		var hitR = new RaycastHit();
		if (Physics.Raycast(rightFootTestPosition, -Vector3.up, out hitR))
		{
			FixFoot(AvatarIKGoal.RightFoot, hitR, hitR.point.y > rightFootTargetLeftPosition.y - FloorBias ? 1f : 0f);
		}
	}
}
