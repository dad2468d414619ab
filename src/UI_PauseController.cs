/*
 * Pause overlay for a running level: the pause button toggles the level's pause state and fills
 * the window with time, score and coins, while the restart and menu buttons forward to the Game
 * singleton. Handlers are attached in OnEnable and removed in OnDisable, so they don't pile up
 * across enable cycles.
 */
using UnityEngine;

public class UI_PauseController : MonoBehaviour
{
	public tk2dUIItem buttonGoMenu;
	public GameObject window;
	public tk2dUIItem buttonRestart;
	public tk2dUIItem buttonPause;
	private GameObject currWindow;
	
	public tk2dTextMesh textTime;
	public tk2dTextMesh textScore;
	public tk2dTextMesh textCoins;
	
	public UI_PauseController()
		: base() {
		
	}
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
		buttonPause.OnClick += PauseGame;
		buttonGoMenu.OnClick += GoMenu;
		buttonRestart.OnClick += Restart;
	}
	
	void OnDisable()
	{
		buttonPause.OnClick -= PauseGame;
		buttonGoMenu.OnClick -= GoMenu;
		buttonRestart.OnClick -= Restart;
	}
	
	/// <summary>
	/// One button serves as a toggle, pausing or resuming depending on Level.isPaused.
	/// </summary>
	void PauseGame()
	{
		Level level = Level.getInstance();
		if(level.isPaused())
		{
			level.unpauseLevel();
			HideWindow(window);
		}
		else
		{
			level.pauseLevel();
			textTime.text = "time:" + Level.timeLevel;
			textScore.text = "score:" + level.score;
			textCoins.text = "coins:" + level.numberGemsCollected;
			ShowWindow(window);
		}
			
	}
	
	void Restart()
	{
		Game.getInstance().restart(Level.getInstance());
		HideWindow(window);
	}
	
	void GoMenu()
	{
		Game.getInstance().goMenu((Game.getInstance().idCurrentLevel));
	}
	
	void ShowWindow(GameObject window)
	{
		this.window.SetActive(true);
	}
	
	void HideWindow(GameObject window)
	{
		this.window.SetActive(false);
	}
}
