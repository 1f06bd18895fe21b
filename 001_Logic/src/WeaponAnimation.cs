/*
 * Attaches the character class's hand model to a weapon and drives the model's Animator from the
 * weapon. Start creates the hands for the current class and re-parents the weapon's original
 * children onto parts of the hand model. If an enabled Animator is found, Start also hooks the
 * weapon's Prepare, PreShoot and Fire events to Animator triggers. Update sends the player's speed
 * every frame, and sends the weapon state plus a StateChanged trigger only when the state differs
 * from the last one sent.
 */
using System;
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(WeaponScript))]
public class WeaponAnimation : MonoBehaviour
{
    public RuntimeAnimatorController Controller;

    private WeaponScript weapon;
    private Animator anim;

    private int speedHash;
    private int stateHash;
    private int stateChangedHash;
    /// <summary>
    /// Starts at -1 so that the first Update sends the weapon state as a change.
    /// </summary>
    private int lastState = -1;

    private void Start()
    {
        // The children are collected before the hands are added, so the new model is not itself
        // moved.
        List<GameObject> children = new List<GameObject>(transform.childCount);

        for (int i = 0; i < transform.childCount; ++i)
        {
            children.Add(transform.GetChild(i).gameObject);
        }

        // The prefab path is Hands/ followed by the character class Id.
        var prefab = Resources.Load<GameObject>("Hands/" + StageScript.Instance.PlayerLogic.CharacterClass.Id);
        var obj = Instantiate(prefab) as GameObject;
        obj.name = "hero_manos";

        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;

        foreach (GameObject c in children)
        {
            // Each original child is matched by its GetFullSuffix value through GetChild on the
            // hands object; a child with no match stays under the weapon.
            string name = c.name.GetFullSuffix();
            GameObject other = obj.GetChild(name);

            if (other != null)
            {
                c.transform.parent = other.transform;
            }
        }

        weapon = GetComponent<WeaponScript>();
        anim = GetComponentInChildren<Animator>();

        // A disabled Animator counts as none: no events are hooked, and Update skips animation.
        if (anim != null && !anim.enabled)
        {
            anim = null;
        }

        if (anim)
        {
            if (Controller != null)
            {
                anim.runtimeAnimatorController = Controller;
            }

            anim.applyRootMotion = false;
            weapon.OnFire += new Action(weapon_OnFire);
            weapon.OnPrepare += new Action(weapon_OnPrepare);
            weapon.OnPreShoot += new Action(weapon_OnPreShoot);
        }

        // These hashes are computed whether or not an Animator exists, but only Update uses them,
        // and only when anim is set.
        speedHash = Animator.StringToHash("Speed");
        stateHash = Animator.StringToHash("State");
        stateChangedHash = Animator.StringToHash("StateChanged");
    }

    private void weapon_OnPrepare()
    {
        anim.SetTrigger("Prepare");
    }

    private void weapon_OnPreShoot()
    {
        anim.SetTrigger("PreShoot");
    }

    private void weapon_OnFire()
    {
        anim.SetTrigger("Attack");
    }

    private void Update()
    {
        if (anim != null)
        {
            anim.SetFloat(speedHash, StageScript.Instance.PlayerMove.Speed.magnitude);

            int state = (int)weapon.WeaponState;

            if (state != lastState)
            {
                anim.SetInteger(stateHash, state);
                anim.SetTrigger(stateChangedHash);
                lastState = state;
            }
        }
    }
}
