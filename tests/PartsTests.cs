using System.Linq;
using UnityEngine;
using Xunit;

// J23 to J25: a turret, the enemies' shells and the water.
public class PartsTests
{
    [Fact]
    public void TurretAimsAtTheWeaponAndFiresItsAssignedBarrelEveryThreeSeconds()
    {
        Play.Start("Level1");
        GameObject turret = new GameObject("Turret"), barrel = new GameObject("Barrel"), tail = new GameObject("Tail");
        turret.transform.position = new Vector3(50, 3, 150);
        barrel.transform.parent = turret.transform;
        tail.AddComponent<Rigidbody>();
        PlayerLoop.MakePrefab(tail);
        CShip ship = turret.AddComponent<CShip>();
        Scenes.Set(ship, "cannonShip", turret.transform, "cannon01", barrel.transform, "tail", tail);
        ship.TurnCannon();
        Assert.Equal(1, Vector3.Dot(turret.transform.forward, (Vector3.zero - turret.transform.position).normalized), 5);

        for (int frame = 0; frame < 305; frame++)
        {
            ship.FireCannon();
            PlayerLoop.Run(0.02f);
        }
        Assert.Equal(3, Play.All<Rigidbody>().Count(shell => shell.gameObject.name == "Tail(Clone)"));
    }

    [Fact]
    public void EnemyShellsEndOnTheWeaponOrPastTheShore()
    {
        Play.Start("Level1");
        Play.Until(() => Play.All<ZTail>().Any());
        ZTail boatShell = Play.All<ZTail>()[0];
        Play.Until(() => !boatShell, 5);
        Assert.Null(GameObject.Find("Explosion(Clone)"));

        Play.Until(() => Play.All<STail>().Length > 2);
        STail[] shells = Play.All<STail>();
        Vector3 at = shells[0].transform.position;
        Play.Until(() => { at = shells[0] ? shells[0].transform.position : at; return !shells[0]; }, 5);
        Transform explosion = GameObject.Find("Explosion(Clone)").transform;
        Assert.InRange(explosion.position.y - at.y, 0.4, 0.6);
        Assert.InRange(Vector3.Distance(explosion.position, Vector3.zero), 0, 6);

        shells[1].transform.position = new Vector3(0, 1, -11);
        foreach (string tag in new[] { "Plane", "PlayerCannon", "PlayerCannonPL" })
        {
            GameObject target = new GameObject(tag) { tag = tag };
            target.AddComponent<Collider>();
            target.transform.position = shells[2].transform.position + shells[2].GetComponent<Rigidbody>().velocity * 0.02f;
            Play.Do("wait 0.02");
            Assert.False(shells[2]);
            Play.Until(() => Play.All<STail>().Except(shells).Any());
            shells[2] = Play.All<STail>().Except(shells).First();
        }
        Assert.False(shells[1]);
    }

    [Fact]
    public void WaterScrollsItsWavesWithTime()
    {
        Play.Start("Level1");
        Material water = Play.Find<Renderer>("Water").sharedMaterial;
        Play.Do("wait 30");
        Vector4 offset = water.GetVector("_WaveOffset");
        Assert.Equal(new[] { 0.797, 0.851, 0.487, 0.338 }, new[] { offset.x, offset.y, offset.z, offset.w }.Select(value => System.Math.Round(value, 3)));
    }
}
