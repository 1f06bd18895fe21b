/*
 * A melee hit done through a child trigger box. Awake builds the box once, sizes it from
 * HitboxSize and leaves it inactive. Attack records the attacker, team, multiplier and start time,
 * then switches the box on. From then on, the trigger callback or Update switches it off,
 * whichever comes first. Attack can also shake the player's view and spawn explosions in front of
 * the box or at the origin.
 */
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Close Quarters Attack")]
internal class CloseQuartersAttackBehaviour : AttackBehaviour
{
    /// <summary>
    /// Read only in Awake, so changing it later does not resize the collider. The box rests on the
    /// pivot and extends forward: its center is raised by half the height and pushed forward by
    /// half the depth.
    /// </summary>
    public Vector3 HitboxSize = new Vector3(1, 1.5f, 0.8f);
    public float DamageDuration = 0.1f;
    public int Damage = 5;
    public float Impulse = 1;
    public GameObject Explosion;
    public GameObject ExplosionOnSource;

    public bool Tremble;

    private GameObject hitbox;
    private float attackTime;
    private float damageMultiplier = 1.0f;
    private GameObject attacker;
    private Teams attackerTeam;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.matrix = transform.localToWorldMatrix;
        // Uses the same center offset as the collider built in Awake, so the gizmo shows where
        // hits actually land. Keep the two in sync.
        Gizmos.DrawWireCube(new Vector3(0, HitboxSize.y * 0.5f, HitboxSize.z * 0.5f), HitboxSize);
    }

    public override void Awake()
    {
        base.Awake();
        //create hitbox info
        this.hitbox = new GameObject("Attack hitbox");
        this.hitbox.transform.parent = transform;

        this.hitbox.transform.localPosition = Vector3.zero;
        this.hitbox.transform.localRotation = Quaternion.identity;
        this.hitbox.transform.localScale = Vector3.one;
        this.hitbox.layer = GameGlobals.LayerTrigger;

        BoxCollider bc = this.hitbox.AddComponent<BoxCollider>();
        bc.center = new Vector3(0, HitboxSize.y * 0.5f, HitboxSize.z * 0.5f);
        bc.size = HitboxSize;
        bc.isTrigger = true;

        TriggerScript ts = this.hitbox.AddComponent<TriggerScript>();
        ts.TriggerEnter += HitboxCollided;

        // Starts disabled so that nothing is hit until Attack enables it.
        this.hitbox.SetActive(false);
    }

    /// <summary>
    /// Only the first collider other than the attacker is hurt, because the box is deactivated
    /// straight after the message is sent.
    /// </summary>
    private void HitboxCollided(Collider hitbox, Collider obj)
    {
        //this event can be called when the hitbox is being activated
        if (obj.gameObject != attacker)
        {
            //find hit impulse
            Vector3 hitPoint = obj.ClosestPointOnBounds(hitbox.transform.position);
            // The push direction runs from the box origin to the nearest point on the target's
            // bounds. A target straight ahead is therefore pushed forward.
            Vector3 impulseVector = hitPoint - hitbox.transform.position;
            // Damage is scaled as a float, for example 5 * 1.5 = 7.5.
            obj.gameObject.SendMessageUpwards("Hurt", new DamageStruct(attackerTeam, Damage * damageMultiplier, impulseVector.normalized, hitPoint, Impulse, this, EnemyStateEffects.None), SendMessageOptions.DontRequireReceiver);
            Deactivate();
        }
    }

    private void Deactivate()
    {
        hitbox.SetActive(false);
    }

    private void Update()
    {
        // With attackTime 2.0 and DamageDuration 0.1, the box is switched off on the first frame
        // after time 2.1.
        if (hitbox.activeSelf && Time.time - attackTime > DamageDuration)
        {
            Deactivate();
        }
    }

    public override void Attack(GameObject attacker, Teams attackerTeam, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        this.attacker = attacker;
        this.attackerTeam = attackerTeam;
        this.damageMultiplier = damageMultiplier;
        // The time is stored before the box is enabled, so Update measures the damage window from
        // this call.
        this.attackTime = Time.time;
        this.hitbox.SetActive(true);

        PlaySound();

        //tremble should only be used by the main character
        if (Tremble)
            StageScript.Instance.Player.SendMessageUpwards("Tremble", new System.Collections.Generic.KeyValuePair<float, float>(10f, 10f), SendMessageOptions.DontRequireReceiver);

        if (Explosion != null)
        {
            // Vector3.Scale(HitboxSize, (0,0,0.5)) keeps only half the depth, which is 0.4 with
            // the default size. TransformPoint turns that point into world space, at ground level
            // halfway along the box's depth.
            StageScript.Instance.SpawnExplosion(Explosion, hitbox.transform.TransformPoint(Vector3.Scale(HitboxSize, new Vector3(0, 0, 0.5f))), attackerTeam, this, damageMultiplier, EnemyStateEffects.None);
        }

        if (ExplosionOnSource != null) {
            StageScript.Instance.SpawnExplosion(ExplosionOnSource, origin, attackerTeam, this, damageMultiplier, EnemyStateEffects.None);
        }
    }
}
