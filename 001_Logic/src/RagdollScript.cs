/*
 * Turns a model into a ragdoll on demand. Awake gives every child collider a rigidbody and records
 * each rigidbody's mass and CharacterJoint settings in a BoneConfig. It then destroys those
 * rigidbodies and joints and disables the colliders, leaving the animator in control until
 * StartRagdoll. StartRagdoll stops the animator, rebuilds bodies and joints from the configs,
 * enables physics and launches the bodies. With no Joint below, every body gets a random push;
 * otherwise only the root's own rigidbody is pushed, with the strength multiplied by the body
 * count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

public class RagdollScript : MonoBehaviour {
	Rigidbody impulseRoot;
	public PhysicMaterial OverrideMaterial;
	bool autoImpulseAll;
	Animator animator;
	float impulseStrength;
	/// <summary>
	/// Enough of a bone's rigidbody and CharacterJoint to rebuild them after they have been
	/// destroyed.
	/// </summary>
	private class BoneConfig {
		public GameObject gameObject;
		public float rigidBodyMass;
		public bool hasJoint;
		public GameObject connectedAnchorObject;
		public Vector3 connectedAnchor;
		public Vector3 axis;
		public Vector3 swingAxis;
		public float lowTwistLimit, highTwistLimit;
		public float swing1Limit;
	}
	List<BoneConfig> bones = new List<BoneConfig>();
	
	void Awake() {
		animator = GetComponent<Animator>();
		if (animator == null && transform.parent != null) {
			animator = transform.parent.gameObject.GetComponent<Animator>();
		}
		// Keeps the root on the decoration layer, while child colliders are moved to the debris
		// layer below.
		if (gameObject.layer != GameGlobals.LayerDecoration) {
			Debug.LogWarning("Ragdoll is not set to breakable decoration, setting manually");
			gameObject.layer = GameGlobals.LayerDecoration;
		}
		
		colliders = GetComponentsInChildren<Collider>();
		foreach (var c in colliders) {
			if(OverrideMaterial != null) {
				c.material = OverrideMaterial;
			}
			// Every collider gets a rigidbody, so each one becomes a recorded bone.
			if (c.gameObject.rigidbody == null) {
				var rb = c.gameObject.AddComponent<Rigidbody>();
				rb.mass = GameGlobals.RagdollMass;
			}
			if (c.gameObject != gameObject) {
				c.gameObject.layer = GameGlobals.LayerDebris;
			}
		}
		// No joint anywhere below means loose pieces, so every body later gets its own random
		// push.
		autoImpulseAll = GetComponentInChildren<Joint>() == null;
		impulseStrength = GameGlobals.RagdollImpulseVelocity;
		bodies = GetComponentsInChildren<Rigidbody>();
		foreach (var rb in bodies) {
			bones.Add(CreateBoneConfig(rb));
		}
		SetRagdollEnabled(false);
	}
	
	BoneConfig CreateBoneConfig(Rigidbody rb) {
		var result = new BoneConfig();
		result.rigidBodyMass = rb.mass;
		result.gameObject = rb.gameObject;
		CharacterJoint joint = rb.GetComponent<CharacterJoint>();
		result.hasJoint = joint != null;
		if (result.hasJoint) {
			result.axis = joint.axis;
			result.swingAxis = joint.swingAxis;
			result.swing1Limit = joint.swing1Limit.limit;
			result.lowTwistLimit = joint.lowTwistLimit.limit;
			result.highTwistLimit = joint.highTwistLimit.limit;
			result.connectedAnchor = joint.connectedAnchor;
			// Stores the connected object rather than its rigidbody, since that rigidbody is
			// destroyed below and recreated in CreateBodies.
			result.connectedAnchorObject = joint.connectedBody.gameObject; 
		}
		if (joint != null) {
			Destroy(joint);
		}
		Destroy(rb);
		return result;
	}
	
	void CreateBodies() {
		//create bodies separately
		foreach(var bone in bones) {
			// All bodies are added before any joint, so each joint's connected object already has
			// its new rigidbody.
			var rb = bone.gameObject.AddComponent<Rigidbody>();
			rb.mass = bone.rigidBodyMass;
		}
		
		
		//create joints (connectedBody must be set before modifying joint stuff)
		foreach(var bone in bones) {
			if (!bone.hasJoint) {
				continue;
			}
			var joint = bone.gameObject.AddComponent<CharacterJoint>();
			joint.connectedBody = bone.connectedAnchorObject.rigidbody;
			joint.axis = bone.axis;
			joint.swingAxis = bone.swingAxis;
			var limit = new SoftJointLimit();
			limit.limit = bone.swing1Limit;
			joint.swing1Limit = limit;
			limit.limit = bone.lowTwistLimit;
			joint.lowTwistLimit = limit;
			limit.limit = bone.highTwistLimit;
			joint.highTwistLimit = limit;
			joint.connectedAnchor = bone.connectedAnchor;
		}


		// The root is pushed only if it had a rigidbody of its own recorded in Awake.
		if (!autoImpulseAll && gameObject.rigidbody != null) {
			impulseRoot = gameObject.rigidbody;
		}
		bodies = GetComponentsInChildren<Rigidbody>();
		if(!autoImpulseAll) {
			// A jointed ragdoll is pushed only through its root, so strength grows with the body
			// count: 8 bodies at strength 3 give 24.
			impulseStrength *= bodies.Length;
		}
	}

	[ContextMenu("Ragdoll!")]
	public void StartRagdoll() {
		StartRagdoll(Vector3.zero);
	}
	
	void applyAutoImpulse(Rigidbody r) {
		var angle = UnityEngine.Random.Range(-Mathf.PI, Mathf.PI);
		// Random horizontal direction tilted up by 0.2 before normalizing; it replaces the
		// velocity rather than adding to it.
		var impulse = new Vector3(Mathf.Sin(angle), 0.2f, Mathf.Cos(angle));
		impulse.Normalize();
		r.velocity = impulse * impulseStrength;
		r.AddTorque(GameMath.RandomVector3() * UnityEngine.Random.Range(-impulseStrength, impulseStrength), ForceMode.Impulse);
	}
	
	public void StartRagdoll(Vector3 impulse) {
		if (animator != null) {
			animator.enabled = false;
		}
		
		CreateBodies();
		SetRagdollEnabled(true);
		
		if (impulseRoot != null) {
			// Vector3.zero, which the context-menu overload passes, means a random direction is
			// chosen.
			if (impulse == Vector3.zero) {
				applyAutoImpulse(impulseRoot);
			}
			else {
				impulseRoot.velocity = impulse * impulseStrength;
				impulseRoot.AddTorque(GameMath.RandomVector3() * 4 * UnityEngine.Random.Range(-impulseStrength, impulseStrength), ForceMode.Impulse);
			}
		}
		
		if (autoImpulseAll) {
			foreach (var rb in bodies) {
				applyAutoImpulse(rb);
			}
		}
	}
	
	void SetRagdollEnabled (bool enabled) {
		foreach (var rb in bodies) {
			rb.detectCollisions = enabled;
			rb.isKinematic = !enabled;
			// Velocity is cleared only on bodies that become dynamic, so they start from rest
			// before any push.
			if (!rb.isKinematic)
				rb.velocity = Vector3.zero;
		}
		foreach (var c in colliders) {
			c.enabled = enabled;
		}
	}
	
	/// <summary>
	/// Filled in Awake and refilled by CreateBodies with the recreated rigidbodies.
	/// </summary>
	Rigidbody[] bodies;
	Collider[] colliders;
}
