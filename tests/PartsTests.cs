/*
 * Tests build a turret from bare GameObjects and CShip, then check that it turns toward the origin
 * and fires on its own schedule. They follow enemy shells of types ZTail and STail until they are
 * destroyed and check where that happens and what it leaves behind. They also check the wave
 * offsets of the water material after 30 seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A turret, the enemies' shells and the water.
public class PartsTests
{
    [Fact]
    public void TurretAimsAtTheWeaponAndFiresEachBarrelEveryThreeSeconds()
    {
        Play.Start("Level1");
        GameObject turret = new GameObject("Turret"), barrel1 = new GameObject("Barrel"), barrel2 = new GameObject("Barrel"), tail = new GameObject("Tail");
        turret.transform.position = new Vector3(50, 3, 150);
        barrel1.transform.parent = barrel2.transform.parent = turret.transform;
        tail.AddComponent<Rigidbody>();
        // Registering the tail as a prefab makes its copies appear as "Tail(Clone)".
        PlayerLoop.MakePrefab(tail);
        CShip ship = turret.AddComponent<CShip>();
        Scenes.Set(ship, "cannonShip", turret.transform, "cannon01", barrel1.transform, "cannon02", barrel2.transform, "tail", tail);
        ship.TurnCannon();
        // A dot product of 1 means the turret's forward axis points straight at the origin.
        Assert.Equal(1, Vector3.Dot(turret.transform.forward, (Vector3.zero - turret.transform.position).normalized), 5);

        // 305 frames of 0.02 seconds cover 6.1 seconds, so each of the two barrels fires at 0, 3
        // and 6 seconds, six shells in all.
        for (int frame = 0; frame < 305; frame++)
        {
            ship.FireCannon();
            PlayerLoop.Run(0.02f);
        }
        Assert.Equal(6, Play.All<Rigidbody>().Count(shell => shell.gameObject.name == "Tail(Clone)"));
    }

    [Fact]
    public void EnemyShellsEndOnTheWeaponOrPastTheShore()
    {
        Play.Start("Level1");
        List<Object> used = new List<Object>();
        // Waits for a shell of type T not seen before, takes the newest such one and records it as
        // used so later calls skip it.
        T Fresh<T>() where T : Component
        {
            Play.Until(() => Play.All<T>().Any(shell => !used.Contains(shell)));
            T shell = Play.All<T>().Last(fresh => !used.Contains(fresh));
            used.Add(shell);
            return shell;
        }

        ZTail boatShell = Fresh<ZTail>();
        Vector3 at = boatShell.transform.position;
        Play.Until(() => { at = boatShell ? boatShell.transform.position : at; return !boatShell; }, 5);
        // The boat's shell ends within 8 units of the origin and leaves no explosion.
        Assert.InRange(at.magnitude, 0, 8);
        Assert.Null(GameObject.Find("Explosion(Clone)"));

        STail shell = Fresh<STail>();
        Play.Until(() => { at = shell ? shell.transform.position : at; return !shell; }, 5);
        Transform explosion = GameObject.FindGameObjectsWithTag("Exp01").Last().transform;
        // An STail ends with an explosion 0.4 to 0.6 above its last position and close to the
        // origin.
        Assert.InRange(explosion.position.y - at.y, 0.4, 0.6);
        Assert.InRange(Vector3.Distance(explosion.position, Vector3.zero), 0, 6);

        shell = Fresh<STail>();
        // Moved past the shore to z = -11, a shell is destroyed within one 0.02-second frame.
        shell.transform.position = new Vector3(0, 1, -11);
        Play.Do("wait 0.02");
        Assert.False(shell);
        foreach (string tag in new[] { "Plane", "PlayerCannon", "PlayerCannonPL" })
        {
            shell = Fresh<STail>();
            GameObject target = new GameObject(tag) { tag = tag };
            target.AddComponent<Collider>();
            // The target is put where the shell will be one frame later, so each of these tags
            // must destroy the shell on contact.
            target.transform.position = shell.transform.position + shell.GetComponent<Rigidbody>().velocity * 0.02f;
            Play.Do("wait 0.02");
            Assert.False(shell);
        }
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
