using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Runs attack volleys and reloads for any character, plus the player's mana and reload UI.
/// </summary>
public class CharCombat : MonoBehaviour
{

    private Animator Anim;
    [HideInInspector]
    public bool Attack;
    [HideInInspector]
    public bool isAttack;

    private float attackDelay;
    private float afterAttackDelay;

    [HideInInspector]
    public int characterSetting;

    private float loopcount;
    private float timer;
    private float ReloadDelay;
    private int attackVolley;

    public Transform gunPoint;
    public Projectile_DB projectileDB;
    private List<Projectile_DB.projectileProperties> projectileProperties;
    private List<Projectile_DB.impactProperties> impactProperties;
    private GameSetting GS;

    private float MaxMana;
    [HideInInspector]
    public float CurrentMana;
    private float ManaPerSec;
    private float manaTimer;
    private bool isPlayer;
    private GameObject reloadBar;
    private UIProgressBar reloadProgress;
    private Text reloadText;
    [HideInInspector]
    public bool isDead;
    private int loadoutCount;

    [HideInInspector]
    public bool lookAtDir;

    // Use this for initialization
    void Start()
    {
        Anim = GetComponent<Animator>();
        projectileProperties = projectileDB.projectile(characterSetting);
        impactProperties = projectileDB.impact(characterSetting);
        GS = (GameSetting)FindObjectOfType(typeof(GameSetting));

        if (tag == "Player")
        {
            isPlayer = true;
            reloadBar = GS.ReloadingBar;
            reloadProgress = GS.reloadProgress;
            reloadText = GS.reloadText;
            reloadBar.SetActive(false);
        }
        ReloadDelay = GS.Characters[characterSetting].ReloadDelay;
        attackVolley = GS.Characters[characterSetting].VolleyCount;

        // Mana always comes from character 0's settings.
        MaxMana = GS.Characters[0].MaxMana;
        CurrentMana = MaxMana;
        ManaPerSec = GS.Characters[0].ManaPerSec;

        UpdateAspd(GS.Characters[characterSetting].AttackSpeed);

        loadoutCount = GS.Characters[characterSetting].LoadOuts.Count;
    }

    void UpdateAspd(float value)
    {
        Anim.SetFloat("AttackSpeed", value);
    }

    // Update is called once per frame
    void Update()
    {
        manaTimer += Time.deltaTime;
        // Mana regenerates once per second only for the player; clamps keep it within 0..MaxMana.
        if (manaTimer > 1 && !isDead && isPlayer)
        {
            manaTimer = 0;
            CurrentMana += ManaPerSec;
        }

        if (CurrentMana > MaxMana && isPlayer)
        {
            CurrentMana = MaxMana;
        }
       
        if (CurrentMana < 0 && isPlayer)
        {
            CurrentMana = 0;
        }

        if (isPlayer)
        {
            float percentage = CurrentMana / MaxMana;
            GS.ManaPercentage.text = Mathf.Round(percentage * 100) + "%";
            GS.ManaBar.fillAmount = percentage;
        }


        //attack
        if (Attack&&!isDead)
        {
            // A volley fires attackVolley shots, counted in Attacks(); afterwards the reload timer
            // runs.
            if (loopcount < attackVolley)
            {
                afterAttackDelay = 0;
                lookAtDir = true;

                attackDelay += Time.deltaTime;
                // A 0.1s delay before the attack animation starts.
                if (attackDelay > 0.1f)
                {
                    Anim.SetBool("isAttack", true);
                }
            }
            else
            {
                attackDelay = 0;
                timer += Time.deltaTime;
                Anim.SetBool("isAttack", false);

                if (isPlayer)
                {
                    float progress = timer / ReloadDelay;
                    reloadProgress.fillAmount = progress;
                    reloadText.text = Mathf.Round(progress * 100) + "%";
                    if (!reloadBar.activeInHierarchy)
                    {
                        reloadBar.SetActive(true);
                    }
                }

                if (timer > ReloadDelay)
                {
                    if (isPlayer)
                    {
                        reloadBar.SetActive(false);
                    }
                    timer = 0;
                    loopcount = 0;
                }
            }
        }
        else
        {
            
            attackDelay = 0;
            Anim.SetBool("isAttack", false);
            // The reload timer also runs while not attacking, but loopcount resets only inside the
            // attack branch.
            timer += Time.deltaTime;

            if (isPlayer && reloadBar.activeInHierarchy)
            {
                reloadBar.SetActive(false);
            }
        }
        

        
        if (Anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
        {
            isAttack = true;
        }
        else
        {
            isAttack = false;
            afterAttackDelay += Time.deltaTime;
            // Keeps facing the aim direction for 0.1s after an attack animation ends.
            if(afterAttackDelay > 0.1f)
            {
                lookAtDir = false;
            }
        }
        
    }

    /// <summary>
    /// Called by name with no callers in C#; loopcount counts shots in the volley.
    /// </summary>
    private void Attacks()
    {
        afterAttackDelay = 0;
        loopcount += 1;

        
        int selectedLoadout = 0;
        
        if(loadoutCount>1)
        {
            // The upper bound is exclusive, so with several loadouts index 0 is never picked at
            // random; it is only the fallback when mana is short.
            selectedLoadout = Random.Range(1, loadoutCount);
        }
        
        
        float manaCost = projectileProperties[selectedLoadout].consumeMana;
        // Must have at least the cost in mana; otherwise one loadout-0 shot fires at no cost.
        if (CurrentMana >= manaCost)
        {
            CurrentMana -= manaCost;
            CurrentMana += projectileProperties[selectedLoadout].generateMana;
            int split = projectileProperties[selectedLoadout].split;
            for (int i = 0; i < split; i++)
            {
                GameObject go = (GameObject)Instantiate(projectileProperties[selectedLoadout].ProjectileObj, gunPoint.position, transform.rotation);
                // Stops the projectile from hitting its shooter.
                Physics.IgnoreCollision(GetComponent<Collider>(), go.GetComponent<Collider>());
                go.GetComponent<ProjectileProperty>().initProjectile(projectileProperties[selectedLoadout], impactProperties[selectedLoadout]);
            }
        }
        else
        {
            GS.displayManaOut();
            CurrentMana += projectileProperties[0].generateMana;
            GameObject go = (GameObject)Instantiate(projectileProperties[0].ProjectileObj, gunPoint.position, transform.rotation);
            Physics.IgnoreCollision(GetComponent<Collider>(), go.GetComponent<Collider>());
            go.GetComponent<ProjectileProperty>().initProjectile(projectileProperties[0], impactProperties[0]);
        }
    }

    public void displayManaBurned()
    {
        GS.displayManaBurned();
    }
}
