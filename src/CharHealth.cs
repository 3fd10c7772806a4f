using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Health, elemental armor, burns and death for player and monsters; a kill or hit on a monster
/// heals the player and gives them mana.
/// </summary>
public class CharHealth : MonoBehaviour
{

    public AudioClip deathSound;
    public Image healthBar;
    private AudioSource AS;
    private Animator Anim;
    private float maxHealth;
    [HideInInspector]
    private float currentHealth;
    private float healTimer;

    [HideInInspector]
    public int characterSetting;

    private bool isDead;

    private GameSetting GS;
    public healthbar HBComponent;
    private float deadTimer;

    private List<float> ElementalArmor = new List<float>();

    [HideInInspector]
    public bool burned;
    private float burnTimer;
    private float burnTick;

    [HideInInspector]
    public float burnDamage;

    private bool isPlayer;
    private GameObject player;

    private float playerHealPerSec;
    private float playerHealPerHit;
    private float playerHealPerKill;
    private float playerManaPerHit;
    private float playerManaPerKill;
    private int goldPerKill;
    private float dropChance;

    // Use this for initialization
    void Start()
    {


        AS = GetComponent<AudioSource>();
        Anim = GetComponent<Animator>();
        GS = (GameSetting)FindObjectOfType(typeof(GameSetting));

        maxHealth = GS.Characters[characterSetting].MaxHealth;
        currentHealth = maxHealth;
        ElementalArmor = GS.Characters[characterSetting].ElementalArmor;

        // Rewards for the player are read from character 0 even on monsters.
        playerHealPerSec = GS.Characters[0].HealPerSec;
        playerHealPerHit = GS.Characters[0].HealPerHit;
        playerHealPerKill = GS.Characters[0].HealPerKill;
        playerManaPerHit = GS.Characters[0].ManaPerHit;
        playerManaPerKill = GS.Characters[0].ManaPerKill;
        goldPerKill = GS.Characters[0].GoldPerKill;
        dropChance = GS.Characters[0].dropChance;

        if (tag == "Player")
        {
            isPlayer = true;
        }
        else
        {
            player = GameObject.FindGameObjectWithTag("Player");
            HBComponent.element = ElementalArmor;
        }
    }

    /// <summary>
    /// Disables movement, colliders and gravity so the body stays in place; Update turns gravity
    /// back on after 3s so it sinks.
    /// </summary>
    void CharDie()
    {
        Anim.SetBool("Die", true);
        if (!isPlayer)
        {
            GetComponent<AI>().isDead = true;           
        }
        else if (isPlayer)
        {
            GetComponent<PlayerControls>().isDead = true;            
        }
        GetComponent<CharCombat>().isDead = true;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<CharMove>().enabled = false;
        Collider[] Colliders = GetComponents<Collider>();
        foreach (Collider col in Colliders)
        {
            col.enabled = false;
        }

        if (!isPlayer)
        {
            
            HBComponent.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(0, 2, false);

            GS.golds += goldPerKill;
            
            player.GetComponent<CharHealth>().currentHealth += playerHealPerKill;
            player.GetComponent<CharCombat>().CurrentMana += playerManaPerKill;
            float loot = Random.Range(0, 100);
            if(dropChance > loot)
            {
                GS.itemloots += 1;
            }
            
            // Bookkeeping for wave counters and loot: dropChance is a percentage compared against
            // a roll of 0..100.
            GS.currentOnScene -= 1;
            GS.currentKills++;
        }
        else if(isPlayer)
        {
            GS.PlayerDie();
        }

       
        AS.Stop();
        AS.clip = deathSound;
        AS.Play();

    }

    public void applyDamage(float damage, int elementalIndex)
    {
        // Flat armor per element: 10 damage against 3 armor deals 7; damage at or below armor deals 1.
        float finalDamage = damage - ElementalArmor[elementalIndex];
        if (damage <= ElementalArmor[elementalIndex])
        {
            finalDamage = 1;
        }

        currentHealth -= finalDamage;

        if (isPlayer == false)
        {
            // Player's health can go over max here; Update clamps it.
            player.GetComponent<CharHealth>().currentHealth += playerHealPerHit;
            player.GetComponent<CharCombat>().CurrentMana += playerManaPerHit;
            if (healthBar.transform.parent.gameObject.activeInHierarchy == false)
            {
                healthBar.transform.parent.gameObject.SetActive(true);
            }

            healthBar.fillAmount = currentHealth / maxHealth;
            HBComponent.showDamage(finalDamage, elementalIndex);

        }
        else
        {
            GS.DisplayHitScreen();
            GS.displayDamageReceived(elementalIndex, finalDamage);
        }
        if (!isDead)
        {
            AS.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (burned)
        {
            burnTick += Time.deltaTime;
            if(burnTick>1)
            {
                burnTick = 0;
                // Burn ticks each second as element 2 for 5 seconds, so about four or five ticks.
                applyDamage(burnDamage, 2);

                if(isPlayer)
                {
                    GS.displayBurned();
                }
            }

            burnTimer += Time.deltaTime;
            if (burnTimer > 5)
            {
                burnTimer = 0;
                burned = false;
            }
        }

        healTimer += Time.deltaTime;
        if (healTimer > 1&&isDead==false&&isPlayer)
        {
            healTimer = 0;
            currentHealth += playerHealPerSec;
        }

        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
        
        
        if (isPlayer)
        {
            float percentage = currentHealth / maxHealth;
            GS.healthPercentage.text = Mathf.Round(percentage * 100) + "%";
            GS.HealthBar.fillAmount = percentage;
        }



        // isDead is set before CharDie, so death runs only once.
        if (currentHealth <= 0 && !isDead)
        {
            isDead = true;
            CharDie();
        }

        

        if (isDead)
        {
            deadTimer += Time.deltaTime;
            if (deadTimer > 3 && GetComponent<Rigidbody>().useGravity == false)
            {

                GetComponent<Rigidbody>().useGravity = true;
            }

            if (deadTimer > 9)
            {
                // The player's body is never destroyed.
                if(!isPlayer)
                Destroy(gameObject);
            }
        }
    }
}
