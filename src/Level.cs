/*
 * Builds the level-select screen from Base.instance.levels and loads the scene whose name matches
 * the clicked button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Level : MonoBehaviour {
    private bool[] levels;

	public Button [] levelButtons;
	public Image []	lockIcons;

	[SerializeField]
	private GameObject gameMenu;
	[SerializeField]
	private GameObject loadMenu;
	// Use this for initialization
	void Start () {
		InitializeLevelMenu();
	}
	
	private void InitializeLevelMenu() {
        levels = Base.instance.levels;
        // Starts at 1: unlock flag i drives button and lock icon i - 1, so flag 0 has no button.
        // Locked buttons are disabled, and unlocked ones lose their lock icon.
        for (int i = 1; i < levels.Length; i++)
        {
            if (levels[i]) { lockIcons[i -1].gameObject.SetActive(false); } else { levelButtons[i - 1].enabled = false; }
        }
    }
	
	public void LoadLevel()
	{
		gameMenu.gameObject.SetActive (false);
        loadMenu.SetActive(true);
        string item = EventSystem.current.currentSelectedGameObject.name;
		SceneManager.LoadScene(item);
	}
	
}
