/*
 * Runs one level. Start resets the "Result" and "PlayerHealt" PlayerPrefs keys and reads level
 * settings from LSController.instance and cooldowns from Base.instance; Update reads both keys
 * back every frame to draw the progress and health bars. Reaching the destroy target calls
 * YouFinished, which pays out coins, unlocks the next level and saves through Base.instance, while
 * health at or below zero shows the lose panel. Both outcomes, and GameStop, set timeScaleStatus,
 * which Update turns into Time.timeScale 0 or 1 each frame. The public button methods start
 * cooldowns that Update counts down and shows on their buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Game : MonoBehaviour {
    [SerializeField]
    private GameObject[] skyPanel;

    [SerializeField]
    private Transform _camera01;
    [SerializeField]
    private Transform _camera02;
    private int camNumber;

    [SerializeField]
    private GameObject _nusret;

    [SerializeField]
    private Text nusretReloadText;
    [SerializeField]
    private Button nusretButton;

    [SerializeField]
    private GameObject healtBar01;
    [SerializeField]
    private GameObject resultBar01;

    [SerializeField]
    private GameObject healtBar02;
    [SerializeField]
    private GameObject resultBar02;

    private Vector3 repeairTextPos;
    /// <summary>
    /// Points shown in the rising "+N" label; RepairHealt sets it, and it is reset to -1 once the
    /// label's two seconds run out, which stops that block in Update.
    /// </summary>
    private float repeairPointsText;
    private float repeairPointsTextTime = 2f;
    private float repeairHealtStatus;

    [SerializeField]
    private Text repeairText;
    [SerializeField]
    private Text repeairTextUp;
    [SerializeField]
    private Button repeairButton;

    /// <summary>
    /// Starts at 1, so the first ChanceJoystick call takes the odd branch and shows the first
    /// joystick pair.
    /// </summary>
    private int joystickNumber = 1;

    [SerializeField]
    private GameObject jy01;
    [SerializeField]
    private GameObject jy02;
    [SerializeField]
    private GameObject jy01Controller;
    [SerializeField]
    private GameObject jy02Controller;

    [SerializeField]
    private Text healtBarShowText;

    [SerializeField]
    private Text resultBarShowText;

    private float playerHealtStatus;

    private float spawnResultStatus;
    private float spawnResult;

    [SerializeField]
    private Animator _fireObjAnim;

    private bool fireAllTimeStatus;

    [SerializeField]
    private GameObject tail;
    [SerializeField]
    private GameObject tailAll;

    [SerializeField]
    private GameObject Exp05;

    [SerializeField]
    private Transform _cannon;

    [SerializeField]
    private Text fireReloadText;
    [SerializeField]
    private Button fireAllButton;
    [SerializeField]
    private Button fireButton;

    private Vector3 offset;

    private Quaternion rots;

    private float tailVelocity = 6000f;

    private bool fireButtonStatus;

    /// <summary>
    /// Salvo index 0 to 5 within the current volley; it picks the sideways offset, and reaching 6
    /// ends the volley.
    /// </summary>
    private int fireNumber;

    private float fireAllTime = 0.2f;

    [SerializeField]
    private Text sHealtShowText;
    [SerializeField]
    private Text levelShowText;

    [SerializeField]
    private Animator levelShowTextAnim;

    [SerializeField]
    private GameObject levelShowTextObj;

    [SerializeField]
    private GameObject youLostPanel;
    [SerializeField]
    private GameObject finishPanel;
    [SerializeField]
    private GameObject resumePanel;

    private bool timeScaleStatus;
    
    [SerializeField]
    private Text coinsShowText;

    [SerializeField]
    private AudioClip gunClick;
    private AudioSource audio;

    [SerializeField]
    private GameObject[] WSplashObj;

    private GameObject[] Exp01Obj;

    private GameObject[] PLTailObj;

    private float fireAllReloadTime;
    private float repeairReloadTime;
    private float nusretReloadTime;

    /// <summary>
    /// Starts at 0.9, so the single shot first becomes available 0.9 seconds into the level.
    /// </summary>
    private float fireReloadTime = 0.9f;

    private float animTime = 5f;

    // Use this for initialization
    void Start () {
        audio = GetComponent<AudioSource>();
        playerHealt = LSController.instance.playerHealt;
        fireAllReloadTime = Base.instance.gameFireAllTime;
        repeairReloadTime = Base.instance.gameRepairTime;
        nusretReloadTime = Base.instance.gameMineTime;

        // Both keys are cleared and rewritten so values from an earlier level never reach the
        // bars; health starts at LSController.instance.playerHealt and the destroy count at 0.
        PlayerPrefs.DeleteKey("Result");
        PlayerPrefs.DeleteKey("PlayerHealt");
        PlayerPrefs.SetInt("Result", 0);
        PlayerPrefs.SetFloat("PlayerHealt", playerHealt);

        sHealtShowText.text = "SHIP HEALTH X " + LSController.instance.shipHealt;

        int level = (LSController.instance.level + 1);
        levelShowText.text = "LEVEL "+ level.ToString();

        spawnResult = LSController.instance.destroyLevelSpawnCount;
        skyPanel[Random.Range(0, skyPanel.Length)].SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        // Applied every frame from the flag; at timeScale 0, Update still runs but Time.deltaTime
        // is 0, so every countdown below freezes.
        if(timeScaleStatus) { Time.timeScale = 0; } else { Time.timeScale = 1;}

        animTime -= Time.deltaTime;
        // animTime is never reset, so once it passes zero a new ShowLevelText coroutine is started
        // on every frame.
        if(animTime < 0) { StartCoroutine(ShowLevelText()); }

        fireReloadTime -= Time.deltaTime;
        if (fireReloadTime < 0) { fireButton.image.color = Color.yellow; fireButtonStatus = true; }

        spawnResultStatus = PlayerPrefs.GetInt("Result");
        // Progress fraction used as the bars' x scale; for example, 5 destroyed out of 20 gives
        // 0.25.
        float resultBar = (spawnResultStatus / spawnResult);
        // Once the target is met this branch runs every frame; YouFinished guards its payout with
        // youFinishedStatus, while the finish panel and the pause are reapplied each time.
        if (spawnResultStatus >= spawnResult)
        {
            resultBarShowText.text = PlayerPrefs.GetInt("Result").ToString() + " / " + LSController.instance.destroyLevelSpawnCount;
            resultBar01.transform.localScale = new Vector3(resultBar, resultBar01.transform.localScale.y, resultBar01.transform.localScale.z);
            resultBar02.transform.localScale = new Vector3(resultBar, resultBar02.transform.localScale.y, resultBar02.transform.localScale.z);
            YouFinished();
            finishPanel.SetActive(true);
            timeScaleStatus = true;
        }
        else
        {
            resultBarShowText.text = PlayerPrefs.GetInt("Result").ToString() + " / " + LSController.instance.destroyLevelSpawnCount;     
            resultBar01.transform.localScale = new Vector3(resultBar, resultBar01.transform.localScale.y, resultBar01.transform.localScale.z);
            resultBar02.transform.localScale = new Vector3(resultBar, resultBar02.transform.localScale.y, resultBar02.transform.localScale.z);
        }

        playerHealtStatus = PlayerPrefs.GetFloat("PlayerHealt");
        // Health is on a 0 to 100 scale, so 60 gives a bar scale of 0.6; a negative value leaves
        // the bars at their last scale.
        float healtBar = playerHealtStatus / 100f;
        if(healtBar >= 0)
        {
            healtBarShowText.text = "100 / " + PlayerPrefs.GetFloat("PlayerHealt").ToString();
            healtBar01.transform.localScale = new Vector3(healtBar, healtBar01.transform.localScale.y, healtBar01.transform.localScale.z);
            healtBar02.transform.localScale = new Vector3(healtBar, healtBar02.transform.localScale.y, healtBar02.transform.localScale.z);
        }
        // This check has no one-time flag, so the lose panel is shown again each frame while
        // health stays at or below zero.
        if (playerHealtStatus <= 0)
        {
            YouLosePlayer();
            timeScaleStatus = true;
        }

        // Six salvos make one volley; the counter and the flag are reset together before the next
        // salvo check.
        if(fireNumber >= 6) { fireAllTimeStatus = false; fireNumber = 0; }

        if (fireAllTimeStatus)
        {
            fireAllTime -= Time.deltaTime;
            if(fireAllTime < 0)
            {
                // Cases 0 to 5 step the sideways offset from 10 down to -10 in steps of 4,
                // sweeping the salvos across the cannon; the raw x component of the cannon's
                // rotation quaternion is multiplied by -10 before it rotates the offset.
                switch (fireNumber)
                {
                    case 0:
                        rots = _cannon.transform.rotation;
                        rots.x = rots.x * -10;
                        offset = rots * new Vector3(10, 5, -10);
                        break;
                    case 1:
                        rots = _cannon.transform.rotation;
                        rots.x = rots.x * -10;
                        offset = rots * new Vector3(6, 5, -10);
                        break;
                    case 2:
                        rots = _cannon.transform.rotation;
                        rots.x = rots.x * -10;
                        offset = rots * new Vector3(2, 5, -10);
                        break;
                    case 3:
                        rots = _cannon.transform.rotation;
                        rots.x = rots.x * -10;
                        offset = rots * new Vector3(-2, 5, -10);
                        break;
                    case 4:
                        rots = _cannon.transform.rotation;
                        rots.x = rots.x * -10;
                        offset = rots * new Vector3(-6, 5, -10);
                        break;
                    case 5:
                        rots = _cannon.transform.rotation;
                        rots.x = rots.x * -10;
                        offset = rots * new Vector3(-10, 5, -10);
                        break;
                }
                // Three projectiles per salvo share one spawn point and differ only in force along
                // the cannon's forward (4000, 4500, 5000), so they spread out in range; a full
                // volley makes 18.
                GameObject tailFire1 = Instantiate(tailAll, _cannon.transform.position + offset, Quaternion.identity);
                GameObject tailFire2 = Instantiate(tailAll, _cannon.transform.position + offset, Quaternion.identity);
                GameObject tailFire3 = Instantiate(tailAll, _cannon.transform.position + offset, Quaternion.identity);
                Rigidbody rb01 = tailFire1.GetComponent<Rigidbody>();
                rb01.AddForce(_cannon.forward * 4000f);
                Rigidbody rb02 = tailFire2.GetComponent<Rigidbody>();
                rb02.AddForce(_cannon.forward * 4500f);
                Rigidbody rb03 = tailFire3.GetComponent<Rigidbody>();
                rb03.AddForce(_cannon.forward * 5000f);
                fireAllTime = 0.2f;
                fireNumber += 1;
            }
        }

        // Each cooldown works the same way: while the timer is positive the button is disabled,
        // white and shows the remaining seconds rounded by F0 (3.6 shows as 4); below zero it is
        // enabled and yellow. The timer keeps decreasing until the matching action resets it.
        fireAllReloadTime -= Time.deltaTime;
        if (fireAllReloadTime < 0)
        {
            fireAllButton.enabled = true;
            fireAllButton.image.color = Color.yellow;
        }
        else
        {
            fireAllButton.enabled = false;
            fireReloadText.text = fireAllReloadTime.ToString("F0");
            fireAllButton.image.color = Color.white;
        }
        nusretReloadTime -= Time.deltaTime;
        if (nusretReloadTime < 0)
        {
            nusretButton.enabled = true;
            nusretButton.image.color = Color.yellow;
        }
        else
        {
            nusretButton.enabled = false;
            nusretReloadText.text = nusretReloadTime.ToString("F0");
            nusretButton.image.color = Color.white;
        }
        repeairReloadTime -= Time.deltaTime;
        if (repeairReloadTime < 0) { repeairButton.enabled = true; repeairButton.image.color = Color.yellow; }
        else
        {
            repeairButton.enabled = false;
            repeairText.text = repeairReloadTime.ToString("F0");
            repeairButton.image.color = Color.white;
        }

        // A value above zero marks a pending "+N" label, which rises 20 units per second for two
        // seconds before being hidden.
        if(repeairPointsText > 0)
        {
            repeairPointsTextTime -= Time.deltaTime;
            if (repeairPointsTextTime > 0)
            {
                repeairTextUp.gameObject.SetActive(true);
                repeairTextUp.text = "+" + repeairPointsText.ToString();
                repeairTextUp.transform.Translate(0, 20 * Time.deltaTime, 0);
            }
            else
            {
                repeairTextUp.gameObject.SetActive(false);
                repeairTextUp.text = string.Empty;
                repeairPointsTextTime = 2f;
                repeairPointsText = -1f;
            }
        }
    }

    float playerHealt;

    bool youFinishedStatus;

    /// <summary>
    /// Destroys every object tagged WSplash, Exp01 or PLTail present in the scene at the time of
    /// the call; YouFinished calls it once when the level is won.
    /// </summary>
    public void MyClearObj()
    {
        WSplashObj = GameObject.FindGameObjectsWithTag("WSplash");
        Exp01Obj = GameObject.FindGameObjectsWithTag("Exp01");
        PLTailObj = GameObject.FindGameObjectsWithTag("PLTail");
        if (WSplashObj.Length > 0) { for (int i = 0; i < WSplashObj.Length; i++) { Destroy(WSplashObj[i]); } }
        if (Exp01Obj.Length > 0) { for (int i = 0; i < Exp01Obj.Length; i++) { Destroy(Exp01Obj[i]); } }
        if (PLTailObj.Length > 0) { for (int i = 0; i < PLTailObj.Length; i++) { Destroy(PLTailObj[i]); } }
    }

    public void GameStop()
    {
        timeScaleStatus = true;
        resumePanel.SetActive(true);
    }

    public void GameStopGo()
    {
        timeScaleStatus = false;
        resumePanel.SetActive(false);
    }

    public void ChanceJoystick()
    {
        // Alternates the two joystick sets by the parity of joystickNumber: 1 shows set 1, 2 shows
        // set 2, and so on.
        if(joystickNumber % 2 == 0)
        {
            jy01.gameObject.SetActive(false);
            jy01Controller.gameObject.SetActive(false);
            jy02.gameObject.SetActive(true);
            jy02Controller.gameObject.SetActive(true);
        }
        else
        {
            jy01.gameObject.SetActive(true);
            jy01Controller.gameObject.SetActive(true);
            jy02.gameObject.SetActive(false);
            jy02Controller.gameObject.SetActive(false);
        }
        joystickNumber++;
    }

    public void Fire()
    {
        // fireButtonStatus is set only by Update once fireReloadTime drops below zero, so calls
        // made during the 0.9 second reload do nothing.
        if (fireButtonStatus)
        {
            audio.clip = gunClick;
            audio.Play();
            _fireObjAnim.Play("Fire");
            Instantiate(Exp05, _cannon.transform.position + _cannon.transform.rotation * new Vector3(0f, 2.5f, 8f), Quaternion.identity);
            Vector3 Pos = _cannon.transform.rotation * new Vector3(-0.2f, 2f, 10);
            GameObject tailFire = Instantiate(tail, _cannon.transform.position + Pos, Quaternion.identity);
            Rigidbody rb = tailFire.GetComponent<Rigidbody>();
            rb.AddForce(_cannon.forward * tailVelocity);
            fireButtonStatus = false;
            fireButton.image.color = Color.white;
            fireReloadTime = 0.9f;
        }
    }

    public void FireAll()
    {
        // The volley starts only when the x component of the cannon's rotation quaternion is
        // negative; otherwise neither the cooldown nor the volley flag changes.
        if(_cannon.transform.rotation.x < 0)
        {
            fireAllReloadTime = Base.instance.gameFireAllTime;
            fireAllTimeStatus = true;
        }
    }

    public void CreateNusret () {
        // Every object tagged PMine is destroyed first, so each call leaves one freshly placed
        // mine at the fixed point and restarts the mine cooldown.
        if(GameObject.FindGameObjectsWithTag("PMine").Length > 0)
        {
            GameObject[] obj = GameObject.FindGameObjectsWithTag("PMine");
            foreach (GameObject o in obj)
            {
                Destroy(o); 
            }
        }
        Instantiate(_nusret, new Vector3(130,0.1f,100), Quaternion.Euler(new Vector3(0,180,0)));
        nusretReloadTime = Base.instance.gameMineTime;
    }

    public void ChanceCam()
    {
        // camNumber starts at 0, so the first call switches to camera 2 and each later call swaps
        // back.
        if(camNumber % 2 == 0)
        {
            _camera01.gameObject.SetActive(false);
            _camera02.gameObject.SetActive(true);
        }
        else
        {
            _camera01.gameObject.SetActive(true);
            _camera02.gameObject.SetActive(false);
        }
        camNumber++;

    }

    public void RepairHealt()
    {
        // The label is moved above the repair button even when health is already full and the
        // method returns early.
        repeairTextUp.transform.position = repeairButton.transform.position + new Vector3(0, 20, 0);
        float repPoints = 20f;
        repeairHealtStatus = PlayerPrefs.GetFloat("PlayerHealt");
        // At 100 or more nothing is healed and the cooldown is not restarted.
        if (repeairHealtStatus >= 100) { return; }

        // Healing is 20 points capped at 100: from 90 the excess is 10, so repPoints becomes 10,
        // health becomes 100 and the label shows +10; from 50 health becomes 70.
        if(repeairHealtStatus + repPoints > 100f )
        {
            float excess = repeairHealtStatus + repPoints - 100;
            repPoints = repPoints - excess;
            float newResult = repPoints + repeairHealtStatus;
            PlayerPrefs.SetFloat("PlayerHealt", newResult);
        }
        else
        {
            float newResult = repeairHealtStatus + repPoints;
            PlayerPrefs.SetFloat("PlayerHealt", newResult);
        }

        repeairPointsText = repPoints;
        repeairReloadTime = Base.instance.gameRepairTime;
    }

    private void YouLosePlayer()
    {
        youLostPanel.SetActive(true);
    }

    private void YouFinished()
    {
        // The body runs once per level, because Update keeps calling this method every frame after
        // the target is met.
        if (!youFinishedStatus)
        {
            coinsShowText.text = "YOU HAVE WON " + LSController.instance.coins + " GOLD";
            Base.instance.gameCoins = Base.instance.gameCoins + LSController.instance.coins;
            // The next level's index reaches 9 at most, so the saved levels array needs at least
            // ten entries.
            if(LSController.instance.level <= 8)
            {
                Base.instance.levels[LSController.instance.level + 1] = true;
            }
            Base.instance.Save();
            MyClearObj();
        }
        youFinishedStatus = true;
    }

    private IEnumerator ShowLevelText()
    {
        levelShowTextAnim.Play("LevelShow");
        // WaitForSeconds uses scaled time, so pausing during these 8 seconds keeps the title up
        // longer.
        yield return new WaitForSeconds(8f);
        levelShowTextObj.SetActive(false);
    }
}
