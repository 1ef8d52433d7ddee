/*
 * Tests start the menu on a save folder and check what Base loads. A first start gives defaults
 * and writes them at once to GameData.dat. A later start from the same folder gives the saved
 * values. A file holding a type the loader refuses gives the defaults again.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// Base keeps the player's progress.
public class ProgressTests
{
    [Fact]
    public void FirstStartWritesTheDefaultsAndTheNextStartLoadsTheSave()
    {
        Play.Start();
        Base progress = Base.instance;
        Assert.Equal((15, 1, 80, 60, 60), (progress.gameCoins, progress.gameCannonDmg, progress.gameRepairTime, progress.gameMineTime, progress.gameFireAllTime));
        Assert.Equal(new bool[10], progress.levels);
        Assert.True(File.Exists(Application.persistentDataPath + "/GameData.dat"));

        progress.gameCoins = 99;
        progress.levels[3] = true;
        // Save writes the changes so the next start from this folder reads them.
        progress.Save();
        Play.Start("Menu", Application.persistentDataPath);
        Assert.Equal(99, Base.instance.gameCoins);
        Assert.True(Base.instance.levels[3]);
    }

    [Fact]
    public void SaveHoldingAForeignTypeIsRefusedAndCountsAsAFirstStart()
    {
        string folder = Play.NewFolder();
        using (FileStream file = File.Create(folder + "/GameData.dat"))
        {
            // A List<int> written with BinaryFormatter is a type the loader rejects.
            new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<int> { 500 });
        }
        Play.Start("Menu", folder);
        Assert.Contains("Type not allowed in save data", File.ReadAllText(folder + "/Player.log"));
        Assert.Equal(15, Base.instance.gameCoins);
        Play.Start("Menu", folder);
        // A second start from the same folder still sees the default levels.
        Assert.Equal(new bool[10], Base.instance.levels);
    }

    [Fact]
    public void ASecondBaseDestroysItselfAndTheFirstKeepsItsState()
    {
        Play.Start();
        Base first = Base.instance;
        first.gameCoins = 42;
        // Loading Level1 brings a second Base, which destroys itself and leaves the first instance
        // with its coins.
        Play.Do("click Level1;wait 0.1");
        Assert.Same(first, Base.instance);
        Assert.Single(Play.All<Base>());
        Assert.Equal(42, Base.instance.gameCoins);
    }
}
