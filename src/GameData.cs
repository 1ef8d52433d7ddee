/*
 * Serializable save record in which each private field has a set/get pair and adsTime is also
 * public. Nothing here validates or defaults values, so a levels array that was never set reads
 * back as null.
 */
using UnityEngine;
using System;

[System.Serializable]
class GameData
{
    private bool isGameStartedFirstTime;

    public void SetIsGameStartedFirstTime(bool isGameStartedFirstTime)
    {
        this.isGameStartedFirstTime = isGameStartedFirstTime;
    }

    public bool getIsGameStartedFirstTime()
    {
        return isGameStartedFirstTime;
    }

    private bool [] levels;

    /// <summary>
    /// Stores the caller's array reference, so later changes to that array show through getLevels.
    /// </summary>
    public void SetLevels(bool[] levels)
    {
        this.levels = levels;
    }

    public bool[] getLevels()
    {
        return levels;
    }
    
    private int gameCoins;
    private int gameRepairTime;
    private int gameMineTime;
    private int gameFireAllTime;
    private int gameCannonDmg;
    
    public void SetCoins(int coinsAmount)
    {
        gameCoins = coinsAmount;
    }
    public int GetCoins()
    {
        return gameCoins;
    }
    
    public void SetRepairTime(int rTime)
    {
        gameRepairTime = rTime;
    }
    public int GetRepairTime()
    {
        return gameRepairTime;
    }
    
    public void SetMineTime(int mTime)
    {
        gameMineTime = mTime;
    }
    public int GetMineTime()
    {
        return gameMineTime;
    }
    
    public void SetFireAllTime(int fTime)
    {
        gameFireAllTime = fTime;
    }
    public int GetFireAllTime()
    {
        return gameFireAllTime;
    }

    public void SetCannonDmg(int dmgNum)
    {
        gameCannonDmg = dmgNum;
    }
    public int GetCannonDmg()
    {
        return gameCannonDmg;
    }

    /// <summary>
    /// DateTime is a value type, so the setter and getter copy it.
    /// </summary>
    public DateTime adsTime;

    public void SetAdsTime (DateTime valueAds)
    {
        adsTime = valueAds;
    }

    public DateTime GetAdsTime ()
    {
        return adsTime;
    }
}
