using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Turns player input into movement, firing and facing, and handles stun, slow and auto-aim.
/// </summary>
public class PlayerControls : MonoBehaviour
{
    [HideInInspector]
    public float MoveSpeed;
    float AttSpeed;
    bool freezeMove, freezeRot;
    bool lookAtDir;
    RaycastHit hit;
    CharMove moveComponent;
    CharCombat combatComponent;
    GameSetting GS;
    [HideInInspector]
    public bool stunned;
    private float stunTimer;

    [HideInInspector]
    public bool slowed;
    private float slowTimer;

    [HideInInspector]
    public bool isDead;

    GameObject NearestEnemy;
    float findTimer;
    bool autoaim;
    // Use this for initialization
    void Start()
    {
        // Auto-aim is on unless the ManualAim key exists, whatever its value.
        if (!PlayerPrefs.HasKey("ManualAim"))
        {
            autoaim = true;
        }
        moveComponent = GetComponent<CharMove>();
        combatComponent = GetComponent<CharCombat>();
        GS = (GameSetting)FindObjectOfType(typeof(GameSetting));
        MoveSpeed = GS.Characters[0].MoveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        lookAtDir = combatComponent.lookAtDir;
        if (CrossPlatformInputManager.GetButton("Fire1") && !stunned && isDead == false)
        {
            combatComponent.Attack = true;
        }
        else
        {
            combatComponent.Attack = false;
        }

        moveComponent.lookAtDir = lookAtDir;

        if (stunned)
        {
            stunTimer += Time.deltaTime;
            freezeMove = true;
            freezeRot = true;
            // A player stun lasts 1 second; monsters' stun lasts 3.
            if (stunTimer > 1)
            {
                freezeMove = false;
                freezeRot = false;
                stunned = false;
                stunTimer = 0;
            }
        }

        if (slowed)
        {
            MoveSpeed = 2f;
            slowTimer += Time.deltaTime;
            if(slowTimer > 3.5f)
            {
                MoveSpeed = GS.Characters[0].MoveSpeed;
                slowTimer = 0;
                slowed = false;
                GetComponent<StatusParticle>().stopSlow();
            }
        }

        float horizontalMovement = CrossPlatformInputManager.GetAxis("Horizontal");
        float verticalMovement = CrossPlatformInputManager.GetAxis("Vertical");


        if (!freezeMove && !isDead)
        {
            moveComponent.movement = new Vector3(horizontalMovement, 0, verticalMovement) * MoveSpeed;

        }
        else
        {
            moveComponent.movement = Vector3.zero;
        }

        if (!freezeRot && !isDead)
        {
            // Aiming happens only while CharCombat says the character is attacking, or just after.
            if (lookAtDir)
            {
                if (autoaim)
                {
                    findTimer += Time.deltaTime;
                    // The nearest enemy is searched once a second; in between it can be a
                    // destroyed or untagged object.
                    if (findTimer > 1)
                    {
                        findTimer = 0;
                        findNearestEnemy();
                    }

                    if (NearestEnemy != null)
                    {
                        Vector3 Diff = transform.position - NearestEnemy.transform.position;
                        // +180 turns from the enemy-to-player direction to face the enemy.
                        moveComponent.angle = Mathf.Atan2(Diff.x, Diff.z) * Mathf.Rad2Deg + 180;
                    }

                }
                else
                {
                    moveComponent.angle = Mathf.Atan2(
                    CrossPlatformInputManager.GetAxis("AimHorizontal"),
                    CrossPlatformInputManager.GetAxis("AimVertical")
                    ) * Mathf.Rad2Deg;
                }
            }
            else
            {
                if (CrossPlatformInputManager.GetButton("Move"))
                {
                    moveComponent.angle = Mathf.Atan2(horizontalMovement, verticalMovement) * Mathf.Rad2Deg;
                }
            }
        }
    }

    public void findNearestEnemy()
    {
        GameObject[] Monsters = GameObject.FindGameObjectsWithTag("Enemy");

        // A squared cutoff: only enemies within about 31.6 units count, and a previous target is
        // kept if none qualify.
        float nearestdist = 1000f;
        if (Monsters != null)
        {
            for (int i = 0; i < Monsters.Length; i++)
            {
                float sqrDist = (transform.position - Monsters[i].transform.position).sqrMagnitude;

                if (sqrDist < nearestdist)
                {
                    nearestdist = sqrDist;
                    NearestEnemy = Monsters[i];
                }
            }
        }


    }

    public void displaySlow()
    {
        GS.displaySlowed();
    }

    public void displayStun()
    {
        GS.displayStunned();
    }
}
