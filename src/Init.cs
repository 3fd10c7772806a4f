using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;

public class Init : MonoBehaviour {

    [Header("Dont forget to put app ID")]
    public string appID;

    // Use this for initialization
    void Start ()
    {
        int invasionTime = CheckInvasionTime();
        CheckShopRefreshTime();
        NativeToolkit.ClearAllLocalNotifications();
        NativeToolkit.ScheduleLocalNotification("", "Monsters are invading the village. Come save us!",1, 360-invasionTime, "default_sound", false, "ic_notification", "ic_notification_large");
        NativeToolkit.ScheduleLocalNotification("", "New items are waiting to be discovered. Play now!",2, 1440, "default_sound", false, "ic_notification", "ic_notification_large");
        NativeToolkit.ScheduleLocalNotification("", "Help us defeat the army of the dead!",3, 2880, "default_sound", false, "ic_notification", "ic_notification_large");
    }

    /// <summary>
    /// Returns minutes since the last invasion start; at 360 or more it starts a new invasion and
    /// resets the clock.
    /// </summary>
    int CheckInvasionTime()
    {
        if (!PlayerPrefs.HasKey("InvasionTime"))
        {
            PlayerPrefs.SetString("InvasionTime", DateTime.Now.ToBinary().ToString());
        }
        // Dates are stored as DateTime.ToBinary strings, so they keep local-time kind across
        // launches.
        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("InvasionTime")));
        
        DateTime currentDate = DateTime.Now;

        
        TimeSpan difference = currentDate.Subtract(oldDate);

        int minutesPassed = (int)difference.TotalMinutes;
        if(minutesPassed >= 360)
        {
            PlayerPrefs.SetInt("UnderAttack", 0);
            PlayerPrefs.SetString("InvasionTime", DateTime.Now.ToBinary().ToString());
            minutesPassed = 0;
        }
        return minutesPassed;
    }

    void CheckShopRefreshTime()
    {
        if (!PlayerPrefs.HasKey("RefreshTime"))
        {
            Inventory.NewVendorList();
            PlayerPrefs.SetString("RefreshTime", System.DateTime.Now.ToBinary().ToString());
        }
            
        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("RefreshTime")));
        
        DateTime currentDate = DateTime.Now;
        
        TimeSpan difference = currentDate.Subtract(oldDate);
        int minutesPassed = (int)difference.TotalMinutes;
        
        // The shop restocks at most hourly.
        if (minutesPassed >= 60)
        {
            Inventory.NewVendorList();
            PlayerPrefs.SetString("RefreshTime", DateTime.Now.ToBinary().ToString());
        }
            
        

    }

    public void InitGame()
    {
        // The rating prompt shows only when the launch counter is exactly 20.
        if(PlayerPrefs.GetInt("NewGame")==20)
        {
            NativeToolkit.RateApp("Do you enjoy playing this game?", "We'll reward you with 5000 golds if you leave us a good rating.", "Rate Now", "Later", "No, Thanks",appID, AppRated);
        }
        else
        {
            LoadNext();
        }
        
    }

    private void AppRated(string result)
    {
        if (result == "1")
        {
            // Result 1 sets the counter to 0, so after LoadNext it is back at 1 and the prompt
            // shows again 19 launches later; 0 adds 5000 gold.
            PlayerPrefs.SetInt("NewGame", 0);
        }
        else if (result == "2")
        {
            //later
        }
        else if (result == "0")
        {
            PlayerPrefs.SetInt("playerGold", PlayerPrefs.GetInt("playerGold") + 5000);
        }
        LoadNext();
    }

    private void LoadNext()
    {
        // Every launch through the menu advances the counter used by the rating prompt.
        PlayerPrefs.SetInt("NewGame", PlayerPrefs.GetInt("NewGame") + 1);
        
        PlayerPrefs.Save();
        SceneManager.LoadScene(1);
    }



}
