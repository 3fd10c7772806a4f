using UnityEngine;

/// <summary>
/// Monster brain: alternates between chasing its target and wandering, optionally charges, and in
/// invasion mode walks waypoints instead of chasing the player.
/// </summary>
public class AI : MonoBehaviour
{
    private bool chasingMode = true;
    private float MoveSpeed;
    private bool movable = true;
    private bool lookable = true;
    private float speed;
    private Vector3 TargetPos;
    private float attackRange;

    [HideInInspector]
    public int characterSetting;
    private CharMove moveComponent;
    private Transform TargetPlayer;
    private CharCombat combatComponent;
    private float AttSpeed;
    private float stopChasingDistance;

    private float chaseDuration;
    private float chaseIgnoreDuration;
    private float chaseTimer;

    private bool charging;
    private float chargeInterval;
    private float chargeDamage;
    private float ChargeCooldown;

    private float chargeTimer;
    private bool charge;
    private bool ischarged;
    private bool getIntoAttackRange;
    private bool attackMode;

    [HideInInspector]
    public bool stunned;
    private bool briefStop;
    private float stunTimer;

    [HideInInspector]
    public bool slowed;
    private float slowTimer;

    [HideInInspector]
    public bool isDead;

    private float everySecTimer;


    private Vector3 targetDiff;
    private GameSetting GS;
    private PlayerControls PlayerController;

    private bool TDMode;
    private WaypointSystem WS;
    private int currentWaypoint;

    // Use this for initialization
    void Start()
    {
        PlayerController = (PlayerControls)FindObjectOfType(typeof(PlayerControls));
        moveComponent = GetComponent<CharMove>();
        combatComponent = GetComponent<CharCombat>();
        TargetPlayer = GameObject.FindGameObjectWithTag("Player").transform;
        TargetPos = TargetPlayer.position;
        GS = (GameSetting)FindObjectOfType(typeof(GameSetting));

        stopChasingDistance = GS.Characters[characterSetting].stopChasingDistance;
        attackRange = GS.Characters[characterSetting].attackRange;

        charging = GS.Characters[characterSetting].charging;
        chargeInterval = GS.Characters[characterSetting].chargeInterval;
        chargeDamage = GS.Characters[characterSetting].chargeDamage;
        MoveSpeed = GS.Characters[characterSetting].MoveSpeed;

        chaseDuration = Random.Range(6, 10);
        chaseIgnoreDuration = Random.Range(3, 6);

        //for TD mode
        if(PlayerPrefs.HasKey("UnderAttack"))
        {
            TDMode = true;
            WS = (WaypointSystem)FindObjectOfType(typeof(WaypointSystem));
            TargetPlayer = WS.waypoints[0];
            stopChasingDistance = 0.25f;
            chaseDuration = 999;
            chaseIgnoreDuration = 0.1f;
            charging = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Compared against squared ranges below, so attackRange and stopChasingDistance act as
        // squared distances; a range of 4 means 2 units.
        targetDiff = TargetPos - transform.position;

        //chasing time limit
        chaseTimer += Time.deltaTime;
        // Never drops out of chasing mid-charge, so a wind-up is not cut off by the wander timer.
        if (chaseTimer > chaseDuration && chasingMode == true && charge == false)
        {
            chaseTimer = 0;
            chasingMode = false;
            briefStop = true;
            // Wander point up to 20 units away on each axis; TargetPos is only re-aimed at the
            // target while chasingMode is true.
            TargetPos = transform.position + new Vector3(Random.Range(-20, 20), 0, Random.Range(-20, 20));
        }

        // Uses the same chaseTimer, which was just reset, so wandering lasts chaseIgnoreDuration.
        if (chaseTimer > chaseIgnoreDuration && chasingMode == false)
        {
            chaseTimer = 0;
            chasingMode = true;
            briefStop = true;
        }

        //Attack
        if(targetDiff.sqrMagnitude > attackRange)
        {
            getIntoAttackRange = true;
            attackMode = false;
        }

        // Moves again only once it has left attack range and the current swing has finished.
        if(targetDiff.sqrMagnitude>stopChasingDistance && getIntoAttackRange &&combatComponent.isAttack == false)
        {
            movable = true;
            attackMode = false;
        }
        else if(targetDiff.sqrMagnitude <= stopChasingDistance)
        {
            if (!TDMode)
            {
                movable = false;
                getIntoAttackRange = false;
                if (chasingMode)
                {
                    attackMode = true;
                }                
            }
            else if (currentWaypoint < WS.waypoints.Length)
            {
                // Post-increment: the first arrival takes waypoints[0] again, so the index runs
                // one step ahead of the target; the last waypoint stays the target.
                TargetPlayer = WS.waypoints[currentWaypoint++];
            }
        }
        //Attack mode
        
        if (attackMode && !stunned && !isDead && !ischarged)
        {
            combatComponent.Attack = true;
        }
        else
        {
            combatComponent.Attack = false;
        }

        //charge
        if (charge && !stunned)
        {
            chargeTimer = 0;
            ChargeCooldown += Time.deltaTime;
            speed = MoveSpeed * 6;
            if (ChargeCooldown <= 2)
            {
                movable = false;
                TargetPos = TargetPlayer.position;
            }
            else if(ChargeCooldown > 2 && ChargeCooldown <= 3 && targetDiff.sqrMagnitude>0.5f)
            {
                ischarged = true;
                movable = true;
            }
            else if(ChargeCooldown > 3)
            {
                charge = false;
            }
        }
        else if (!charge)
        {
            ChargeCooldown = 0;
            speed = MoveSpeed;
            if(chasingMode)
            TargetPos = TargetPlayer.position;
            ischarged = false;

            if (charging)
            {
                chargeTimer += Time.deltaTime;
                if(chargeTimer > chargeInterval)
                {
                    charge = true;
                }
            }
            
        }
        
        
        // Only a stun from outside is cleared here after 3s.
        if (stunned)
        {
            stunTimer += Time.deltaTime;
            if (stunTimer > 3)
            {
                stunned = false;
                stunTimer = 0;
            }
        }

        // A brief stop reuses the stun flag and stunTimer, so both blocks can advance the same
        // timer in one frame.
        if (briefStop)
        {
            if(!stunned)
            stunned = true;

            stunTimer += Time.deltaTime;
            if (stunTimer > 1)
            {
                stunned = false;
                briefStop = false;
                stunTimer = 0;
            }

        }

        if (slowed)
        {
            // Slow also affects the base for the charge speed.
            MoveSpeed = 1.5f;
            slowTimer += Time.deltaTime;
            if(slowTimer > 5)
            {
                MoveSpeed = GS.Characters[characterSetting].MoveSpeed;
                slowTimer = 0;
                slowed = false;
                GetComponent<StatusParticle>().stopSlow();
            }
        }

        everySecTimer += Time.deltaTime;

        // Once a second, a monster more than 10 units (100 squared) from its target respawns.
        if (everySecTimer > 1 && !isDead)
        {
            float sqrDistance = (TargetPlayer.position - transform.position).sqrMagnitude;
            if (sqrDistance > 100)
            {
                transform.position = GS.getSpawnLocation();
            }
            everySecTimer = 0;
        }
        

        // Removing the Enemy tag takes the corpse out of the player's auto-aim search, which then
        // runs again.
        if (isDead && tag == "Enemy")
        {
            tag = "Untagged";
            PlayerController.findNearestEnemy();
        }
        
    }

    void OnTriggerStay(Collider other)
    {
        if(other.tag == "Level" && isDead == false)
        {
            transform.position = GS.getSpawnLocation();
        }
    }

    void FixedUpdate()
    {
        if (movable && !stunned && !isDead)
        {
            moveComponent.movement = (TargetPos - transform.position).normalized *speed;
        }
        else
        {
            moveComponent.movement = Vector3.zero;
        }

        if (lookable && !stunned && !isDead)
        {
            // -x makes the angle match the -90 applied for non-players in CharMove.
            moveComponent.angle = Mathf.Atan2(targetDiff.z, -targetDiff.x) * Mathf.Rad2Deg;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Only a dashing monster stuns on contact, and only once per charge.
        if(ischarged)
        {
            if(other.gameObject.tag =="Enemy")
            {
                Physics.IgnoreCollision(GetComponent<Collider>(), other.collider);
            }
            else if(other.gameObject.tag =="Player")
            {
                other.gameObject.GetComponent<PlayerControls>().stunned = true;
                other.gameObject.GetComponent<PlayerControls>().displayStun();
                other.gameObject.GetComponent<Animator>().SetTrigger("stunned");
                other.gameObject.GetComponent<CharHealth>().applyDamage(chargeDamage, 0);
                ischarged = false;
                other.gameObject.GetComponent<StatusParticle>().initStun();
            }
        }
    }
}
