/*
 * Shows one of three alert panels when the scene starts, chosen from the stored UnderAttack state.
 * Once a finished attack's result has been displayed, that stored result is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackAlert : MonoBehaviour
{
    public GameObject underAttackPanel;
    public GameObject failedDefensePanel;
    public GameObject SucceedDefensePanel;
    public Text MoneyLost;
    public Text GemGained;

    void Start()
    {
        if(underAttackPanel)underAttackPanel.SetActive(false);
        if(failedDefensePanel)failedDefensePanel.SetActive(false);
        if(SucceedDefensePanel)SucceedDefensePanel.SetActive(false);

        // State 0 keeps its key, so the warning shows again on the next load. States 1, 2 and 3
        // show the pending gold or gems and then delete those keys. With no key stored, GetInt
        // gives 0 but HasKey fails, so no panel opens.
        if (PlayerPrefs.HasKey("UnderAttack") && PlayerPrefs.GetInt("UnderAttack") == 0) { underAttackPanel.SetActive(true); }
        else if (PlayerPrefs.GetInt("UnderAttack") == 1 || PlayerPrefs.GetInt("UnderAttack") == 2) { failedDefensePanel.SetActive(true);MoneyLost.text = PlayerPrefs.GetInt("playerGoldPending").ToString(); PlayerPrefs.DeleteKey("playerGoldPending");PlayerPrefs.DeleteKey("UnderAttack");}
        else if (PlayerPrefs.GetInt("UnderAttack") == 3) { SucceedDefensePanel.SetActive(true); GemGained.text = PlayerPrefs.GetInt("playerGemPending").ToString(); PlayerPrefs.DeleteKey("playerGemPending"); PlayerPrefs.DeleteKey("UnderAttack"); }
        PlayerPrefs.Save();
    }
}
