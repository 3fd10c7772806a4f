/*
 * Opens or closes a battle window as the player's collider enters or leaves this trigger, and
 * passes this probe's LevelSetting to the window when it opens.
 */
using UnityEngine;

public class BattleProbe : MonoBehaviour
{
    public GameObject BattleWindow;
    public LevelSetting setting;
    public bool isTownHall;

    void OnTriggerEnter(Collider other)
	{
        if (other.tag == "Player")
        {
            // The window opens only when isTownHall matches whether an UnderAttack key exists: the
            // town hall opens during an attack, other probes open otherwise. A mismatch resets and
            // hides the window.
            if (isTownHall==false && PlayerPrefs.HasKey("UnderAttack"))
            {
                BattleWindow.GetComponent<LevelProperties>().reset();
                BattleWindow.SetActive(false);
            }
            else if(isTownHall==true && !PlayerPrefs.HasKey("UnderAttack"))
            {
                BattleWindow.GetComponent<LevelProperties>().reset();
                BattleWindow.SetActive(false);
            }
            else
            {
                BattleWindow.SetActive(true);
                BattleWindow.GetComponent<LevelProperties>().setting(setting);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            BattleWindow.GetComponent<LevelProperties>().reset();
            BattleWindow.SetActive(false);
        }
    }
}
