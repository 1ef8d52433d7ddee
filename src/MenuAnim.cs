/*
 * Switches the menu between its level, upgrade and info panels by playing an In state on one
 * animator and Out states on the other two, with a click sound on each switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAnim : MonoBehaviour {

    [SerializeField]
    private AudioClip UPClick;
    private AudioSource audio;

    [SerializeField]
    private Animator LevelAnim;
    [SerializeField]
    private Animator UpgradeAnim;
    [SerializeField]
    private Animator InfoAnim;

    private bool LevelAnimStatus;
    private bool UpgradeAnimStatus;
    private bool InfoAnimStatus;

    void Awake()
    {
        // Awake hides the upgrade and info panels; Start then shows the level panel.
        UpgradeAnim.Play("UpgradeOut");
        InfoAnim.Play("InfoOut");
    }
    // Use this for initialization
    void Start () {
        audio = GetComponent<AudioSource>();
        audio.clip = UPClick;
        // Game sets Time.timeScale to 0 when paused or when a level ends, and that value persists
        // across scene loads, so it is put back to 1 here.
        Time.timeScale = 1;
        LevelAnim.Play("LevelIn");
    }

    public void LevelOpen()
    {
        audio.Play();
        LevelAnim.Play("LevelIn");
        UpgradeAnim.Play("UpgradeOut");
        InfoAnim.Play("InfoOut");
    }

    public void UpgradeOpen()
    {
        audio.Play();
        LevelAnim.Play("LevelOut");
        UpgradeAnim.Play("UpgradeIn");
        InfoAnim.Play("InfoOut");
    }

    public void InfoOpen()
    {
        audio.Play();
        LevelAnim.Play("LevelOut");
        UpgradeAnim.Play("UpgradeOut");
        InfoAnim.Play("InfoIn");
    }
}
