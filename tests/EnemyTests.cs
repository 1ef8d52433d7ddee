/*
 * Plays Level1 and checks the enemies: when each kind spawns, how a held lane or a repeated roll
 * stops a spawn, how ships, mid ships and boats move, halt and fire, and how shells and mines sink
 * them. PlayerPrefs Result rises by one per enemy sunk, once per enemy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Spawning, enemy ships, mid ships and boats.
public class EnemyTests
{
    [Fact]
    public void EachKindSpawnsOnItsOwnCountdownAndEveryThirdPlaneTimerSendsThree()
    {
        Play.Start("Level1");
        Play.Do("wait 29.9");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Plane"));
        Play.Do("wait 30.2");
        // Nothing is tagged Plane at 29.9 s, two are by 60.1 s, and each enemy kind is out by
        // then.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Plane").Length);
        Assert.NotEmpty(Play.All<MoveShip>());
        Assert.NotEmpty(Play.All<MoveSM>());
        Assert.NotEmpty(Play.All<MoveZodiac>());
        Play.Do("wait 30");
        GameObject[] planes = GameObject.FindGameObjectsWithTag("Plane");
        // The planes beyond the first two, from the round near 90 s, sit at x -60, 0 and 60.
        Assert.Equal(new[] { -60f, 0, 60 }, planes.Skip(2).Select(plane => plane.transform.position.x));
    }

    [Fact]
    public void NoShipSpawnsIntoALaneThatHoldsOne()
    {
        Play.Start("Level1");
        // One radius-5 blocker tagged Ship01 at z 250 in each lane x -60, -30, 0, 30 and 60 keeps
        // every ship and mid ship out for 90 s.
        foreach (float x in new[] { -60f, 0, 60, -30, 30 })
        {
            GameObject blocker = new GameObject("Blocker") { tag = "Ship01" };
            blocker.AddComponent<Collider>().radius = 5;
            blocker.transform.position = new Vector3(x, 0, 250);
        }
        Play.Do("wait 90");
        Assert.Empty(Play.All<MoveShip>());
        Assert.Empty(Play.All<MoveSM>());
    }

    [Fact]
    public void ARollThatRepeatsTheLastOneSkipsTheSpawn()
    {
        Play.Start("Level1");
        List<string> ships = new List<string>(), boats = new List<string>();
        HashSet<Object> seen = new HashSet<Object>();
        // 200 seconds are run frame by frame, 50 frames of 0.02 s each, so each enemy is caught
        // the frame it appears; HashSet.Add returns false for one already seen.
        for (int frame = 0; frame < 200 * 50; frame++)
        {
            PlayerLoop.Run(0.02f);
            foreach (MoveShip ship in Play.All<MoveShip>().Where(seen.Add))
            {
                ships.Add(ship.gameObject.name);
                // Destroying each ship keeps its lane from staying held, which would block later
                // spawns.
                Object.Destroy(ship.gameObject);
            }
            boats.AddRange(Play.All<MoveZodiac>().Where(seen.Add).Select(boat => boat.transform.position.x.ToString()));
        }
        Assert.InRange(ships.Count, 2, 9);
        Assert.InRange(boats.Count, 2, 12);
        Assert.All(ships.Zip(ships.Skip(1)).Concat(boats.Zip(boats.Skip(1))), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void ShipStopsTurnsFiresAndSinksUnderTheCannonsDamage()
    {
        Play.Start("Level1");
        Play.Until(() => Play.All<MoveShip>().Any());
        Transform ship = Play.All<MoveShip>()[0].transform;
        float z = ship.position.z;
        Play.Do("wait 1");
        // A ship moves 8 units a second along -z.
        Assert.Equal(z - 8, ship.position.z, 1);
        GameObject bar = ship.GetChild(5).gameObject, turret = ship.GetChild(1).gameObject;
        ParticleSystem wake = ship.GetChild(0).GetComponent<ParticleSystem>();
        // The wake, child 0, stopping marks the halt 159 to 220 units out; the health bar, child
        // 5, is still hidden.
        Play.Until(() => !wake.isPlaying);
        Assert.InRange(Vector3.Distance(ship.position, Vector3.zero), 159, 220);
        float stopped = Time.time;
        Assert.False(bar.activeSelf);
        Play.Until(() => bar.activeSelf);
        // The bar shows 92/30, about 3.07, seconds after the halt; the ship faces -z, turret child
        // 1 points at the origin, and an STail shell comes within 15 units within 6 s.
        Assert.Equal(92 / 30f, Time.time - stopped, 1);
        Assert.Equal(-1, ship.forward.z, 2);
        Assert.Equal(1, Vector3.Dot(turret.transform.forward, (Vector3.zero - turret.transform.position).normalized), 4);
        Assert.True(Play.Until(() => Play.All<STail>().Any(shell => Vector3.Distance(shell.transform.position, ship.position) < 15), 6));

        Base.instance.gameCannonDmg = 2;
        Aim(ship.position);
        Play.Do("click Fire;wait 2");
        // At damage 2 one hit halves the bar's fill and the second sinks the ship.
        Assert.Equal(0.5f, bar.transform.GetChild(0).localScale.x);
        Play.Do("click Fire;wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("Result"));
        Assert.False(bar.activeSelf);
        Touch(ship, "PMine");
        Assert.Equal(1, PlayerPrefs.GetInt("Result"));
        // The fire effect sits at (5, 1, 0) in the ship's frame; the wreck drops 1 unit a second
        // and is gone after 15 s.
        Assert.Equal(ship.position + ship.rotation * new Vector3(5, 1, 0), GameObject.Find("Fire(Clone)").transform.position);
        float y = ship.position.y;
        Play.Do("wait 1");
        Assert.Equal(y - 1, ship.position.y, 3);
        Play.Do("wait 14");
        Assert.False(ship);
    }

    [Fact]
    public void EveryTurretPairTakesItsTurnAndNoneFiresTwiceRunning()
    {
        Play.Start("Level1");
        Play.Until(() => Play.All<MoveShip>().Any());
        Transform ship = Play.All<MoveShip>()[0].transform;
        HashSet<STail> seen = new HashSet<STail>();
        List<int> pairs = new List<int>();
        for (int frame = 0; frame < 150 * 50; frame++)
        {
            PlayerLoop.Run(0.02f);
            // Each new shell is put down to the first turret child, 1 to 4, within 7 units;
            // FirstOrDefault gives 0 when none is near, and those are dropped.
            int[] volley = Play.All<STail>().Where(seen.Add)
                .Select(shell => Enumerable.Range(1, 4).FirstOrDefault(t => Vector3.Distance(ship.GetChild(t).position, shell.transform.position) < 7))
                .Where(pair => pair > 0).ToArray();
            if (volley.Length > 0)
            {
                // A frame's shells all come from one pair.
                Assert.Equal(new[] { volley[0], volley[0] }, volley);
                pairs.Add(volley[0]);
            }
        }
        Assert.Equal(new[] { 1, 2, 3, 4 }, pairs.Distinct().OrderBy(pair => pair));
        Assert.All(pairs.Zip(pairs.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void MidShipSailsStopsFiresBothBarrelsAndOneHitSinksItOnce()
    {
        Play.Start("Level1");
        Play.Until(() => Play.All<MoveSM>().Any());
        Transform ship = Play.All<MoveSM>()[0].transform;
        float z = ship.position.z;
        Play.Do("wait 1");
        Assert.Equal(z - 10, ship.position.z, 1);
        Transform turret = ship.GetChild(0);
        System.Func<STail[]> volley = () => Play.All<STail>().Where(shell => Vector3.Distance(shell.transform.position, turret.position) < 8).ToArray();
        Assert.True(Play.Until(() => volley().Any()));
        // The mid ship moves 10 units a second and fires two shells at 100 units a second from
        // turret child 0, halting 79 to 140 units out.
        Assert.Equal(new[] { 100.0, 100 }, volley().Select(shell => System.Math.Round(shell.GetComponent<Rigidbody>().velocity.magnitude)));
        Assert.InRange(Vector3.Distance(ship.position, Vector3.zero), 79, 140);

        Aim(ship.position);
        Play.Do("click Fire;wait 1;click Fire;wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("Result"));
        Assert.True(ship.position.y < 0);
        Play.Do("wait 13");
        Assert.False(ship);
    }

    [Fact]
    public void BoatRunsFiresAtTheWeaponVeersAndLeaves()
    {
        Play.Start("Level1");
        Play.Until(() => Play.All<MoveZodiac>().Any());
        Transform boat = Play.All<MoveZodiac>()[0].transform;
        float z = boat.position.z;
        Play.Do("wait 0.5");
        // A boat covers about 20 units in half a second with forward.z at 0, fires 50 to 100 units
        // out, then veers inside 50.
        Assert.Equal(z - 20, boat.position.z, 0);
        Assert.Equal(0, boat.forward.z, 4);
        Assert.True(Play.Until(() => Play.All<ZTail>().Any(), 10));
        Assert.InRange(Vector3.Distance(boat.position, Vector3.zero), 50, 100);
        Play.Until(() => Vector3.Distance(boat.position, Vector3.zero) < 50, 10);
        Assert.NotEqual(0, boat.forward.z, 2);
        float x = 0;
        Play.Until(() => { x = boat ? boat.position.x : x; return !boat; }, 20);
        // x holds the boat's last position: it leaves at |x| from 50 to 50.5, and an escape adds
        // nothing to Result.
        Assert.InRange(System.Math.Abs(x), 50, 50.5);
        Assert.Equal(0, PlayerPrefs.GetInt("Result"));
    }

    [Fact]
    public void AShellSinksABoatThatGoesThreeSecondsLater()
    {
        Play.Start("Level1");
        Play.Until(() => Play.All<MoveZodiac>().Any());
        Transform boat = Play.All<MoveZodiac>()[0].transform;
        Touch(boat, "PTail");
        Assert.Equal(1, PlayerPrefs.GetInt("Result"));
        Touch(boat, "PMine");
        Assert.Equal(1, PlayerPrefs.GetInt("Result"));
        Play.Do("wait 2.7");
        Assert.True(boat.position.y < 1);
        // After the two 0.1 s touches and 2.7 s, 2.9 s in all, the boat is below y 1, and it is
        // gone by 3.1 s.
        Play.Do("wait 0.2");
        Assert.False(boat);
    }

    [Fact]
    public void AMineSinksEachKindOfEnemyAtOnce()
    {
        Play.Start("Level1");
        // Clicking CreateNusret at 61 s, with a ship and mid ship out, lays the mine tagged PMine.
        Play.Do("wait 61;click CreateNusret");
        Transform mine = GameObject.FindGameObjectsWithTag("PMine")[0].transform;
        Transform[] enemies = { Play.All<MoveShip>()[0].transform, Play.All<MoveSM>()[0].transform, null };
        Play.Until(() => Play.All<MoveZodiac>().Any());
        enemies[2] = Play.All<MoveZodiac>()[0].transform;
        foreach (Transform enemy in enemies)
        {
            mine.position = enemy.position;
            Play.Do("wait 0.1");
            // Parking the mine at (130, 0.1, 100) after each 0.1 s visit makes the next contact a
            // fresh overlap.
            mine.position = new Vector3(130, 0.1f, 100);
        }
        Assert.Equal(3, PlayerPrefs.GetInt("Result"));
        float[] heights = enemies.Select(enemy => enemy.position.y).ToArray();
        Play.Do("wait 2");
        Assert.All(enemies.Zip(heights), sinking => Assert.True(sinking.First.position.y < sinking.Second));
    }

    // Puts an object with the tag against the enemy for a moment.
    static void Touch(Transform enemy, string tag)
    {
        // The default 0.5 radius collider overlaps the enemy, so a physics step in the 0.1 s wait
        // sends OnTriggerEnter to both; the object stays, and the lasting overlap does not fire
        // again.
        GameObject touching = new GameObject(tag) { tag = tag };
        touching.AddComponent<Collider>();
        touching.transform.position = enemy.position;
        Play.Do("wait 0.1");
    }

    // Turns the cannon onto the target with the arrow buttons.
    static void Aim(Vector3 target)
    {
        // Yaw in degrees from +z toward +x; at 10 degrees a second the button is held |yaw|/10 s
        // less one 0.02 s frame, with an invariant decimal point. Target (100, 0, 100): yaw 45,
        // press Right, wait 4.48.
        double yaw = System.Math.Atan2(target.x, target.z) * 180 / System.Math.PI;
        string arrow = yaw > 0 ? "Right" : "Left";
        Play.Do(System.FormattableString.Invariant($"press {arrow};wait {System.Math.Abs(yaw) / 10 - 0.02:F2};release {arrow}"));
    }
}
