/*
 * Singleton that survives scene loads and opens dialogs by instantiating prefabs from
 * Resources/Prefabs/Dialogs. Most dialogs are pushed onto a stack, but the element-count and
 * hero-mode announcers are not tracked. Opening a tracked dialog slides each earlier one to x=10
 * and then deactivates it, and the first one opened also spawns a shared modal backdrop.
 * removeOpenedDialog reactivates the new top and slides it back, or destroys the backdrop once the
 * stack is empty. Dialog scripts call it themselves before loading a scene, and on Android the
 * back key asks the top dialog's BaseDialog to play its close animation.
 */
using UnityEngine;
using System.Collections.Generic;


public class DialogsController : MonoBehaviour  {

	private GameObject modal;
	/// <summary>
	/// Assigned in Awake, so instance is null until this object has awoken.
	/// </summary>
	private static DialogsController _instance;
	
	/// <summary>
	/// Stack of tracked dialogs: the last entry is the one on screen, and earlier entries are slid
	/// away and deactivated.
	/// </summary>
	private List<GameObject> openedDialogs = new List<GameObject>();

	/// <summary>
	/// Z used by every slide tween; Awake sets it to -7.
	/// </summary>
	public float layerOrder{ get; set;}
	
	public static DialogsController instance {
		get{
			return _instance;
			}
	}

	
	void Awake() {
		_instance = this;

		// Keeps the controller and its stack alive across the Application.LoadLevel calls that the
		// dialogs make.
		DontDestroyOnLoad(gameObject);

		layerOrder = -7;
		}
	
	public void showRewardCoinsDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/rewardCoins"));
		addOpenedDialog(go);
		}
	
	public void showRateDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/rateDialog"));
		addOpenedDialog(go);
		}
	
	public void showCoinsShopDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/shopDialog"));
		addOpenedDialog(go);
		}
	
	public void showBuyHeartDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/buyHeartDialog"));
		addOpenedDialog(go);
		}
	
	public void showLevelSelectDialog(int levelIndex)
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/levelSelectDialog"));
		// setTitle runs right after Instantiate and before the dialog's Start, so the title is
		// already set when the dialog first renders.
		go.GetComponent<LevelSelectDialog>().setTitle(levelIndex);
		addOpenedDialog(go);
		}
	
	public void showBuyBoosterDialog(int boosterType)
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/buyBoosterDialog"));
		go.GetComponent<BuyBoosterDialog>().setBoosterType(boosterType);
		addOpenedDialog(go);
		}
	
	public void showSettingsDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/settingsDialog"));
		addOpenedDialog(go);
		}

	public void showSettingsDialogMainMenu()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/settingsDialogMainMenu"));
		addOpenedDialog(go);
		}
	
	public void showNoHeartsDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/noHeartsDialog"));
		addOpenedDialog(go);
		}
	
	public void showLooseLifeDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/looseLifeDialog"));
		addOpenedDialog(go);
		}
	
	public void showGameplayMenuDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/gameplayMenuDialog"));
		addOpenedDialog(go);
		}

	public void showLevelCompletedDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/levelCompletedDialog"));
		addOpenedDialog(go);
		}

	public void showGoalsAnnounce()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/goalsAnnounce"));
		addOpenedDialog(go);
		}

	public void showElementCountAnnounce(int count, Vector3 pos)
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/elementCountAnnouncer"));
			// Not added to the stack, because the announcer fades and destroys itself; it needs no
			// modal and hides no dialog.
			go.GetComponent<ElementCountAnnouncer>().setCount(count, pos);
		}

	public void showHeroModeAnnounce()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/heroModeAnnounce"));
		}

	public void showLevelFailedLevelDialog()
		{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/levelFailedDilaog"));
		addOpenedDialog(go);
		}
	
	
	/// <summary>
	/// Hides the already open dialogs before adding the new one. The loop runs before Add, so the
	/// new dialog is never tweened away. The disableDialog callbacks fire later, when the new
	/// dialog is last, so it stays active. The backdrop is created only when the stack goes from 0
	/// to 1 entries.
	/// </summary>
	private void addOpenedDialog(GameObject go)
		{
		foreach(GameObject goDialog  in openedDialogs)
			{
			hideDialog(goDialog);
			}
		
		openedDialogs.Add(go);
		
		if(openedDialogs.Count == 1)
			{
			modal = (GameObject)Instantiate(Resources.Load("Prefabs/Dialogs/modal"));
			}
			
		}
	
	public int getOpenedDialogsCount()
		{
		return openedDialogs.Count;
		}
	
	/// <summary>
	/// Removes go and reveals whatever lies beneath it. With [A,B], removing B reactivates A and
	/// slides it from x=10 back to x=0. Removing the only entry destroys the modal instead.
	/// </summary>
	public void removeOpenedDialog(GameObject go)
		{
		openedDialogs.Remove(go);
		
		if(openedDialogs.Count == 0)
			{
			Destroy(modal);
			}
			else
			{
			// Reactivated before tweening, since disableDialog left it inactive.
			openedDialogs[openedDialogs.Count-1].SetActive(true);
			showDialog(openedDialogs[openedDialogs.Count-1]);
			}
		}
	
	public void removeAllOpenedDialogs()
		{
		// Only empties the list; it destroys neither the dialog objects nor the modal.
		openedDialogs.Clear();
		}
	
	/// <summary>
	/// Slides the dialog to x=10 over 0.4 s after a 0.1 s delay, then calls disableDialog.
	/// </summary>
	private void hideDialog(GameObject dialog)
		{
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		parms.Prop("localPosition", new Vector3(10,0,DialogsController.instance.layerOrder));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
		parms.Delay(0.1f);
		parms.OnComplete(disableDialog);
		
		Holoville.HOTween.HOTween.To(dialog.transform, 0.4f, parms);
		}
	
	/// <summary>
	/// Deactivates every entry except the last. It does not depend on which tween finished, so each
	/// completed hide tween repeats the same pass.
	/// </summary>
	private void disableDialog()
		{
		for(int i = 0; i < openedDialogs.Count - 1; i ++)
			{
			openedDialogs[i].SetActive(false);
			}
		}
	
	private void showDialog(GameObject dialog)
		{
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
		// Returns the dialog to x=0 at the shared Z, reversing hideDialog's slide.
		parms.Prop("localPosition", new Vector3(0,0,DialogsController.instance.layerOrder));
		parms.Ease(Holoville.HOTween.EaseType.EaseOutExpo);
		parms.Delay(0);
		
		Holoville.HOTween.HOTween.To(dialog.transform, 0.4f, parms);
		}

	void Update()
		{
		// Back-key handling runs only on Android, and the top dialog must carry a BaseDialog
		// component.
		if(Application.platform==RuntimePlatform.Android)
			{
			if(Input.GetKeyUp(KeyCode.Escape) && openedDialogs.Count > 0)
				{
				openedDialogs[openedDialogs.Count-1].GetComponent<BaseDialog>().playCloseAnim();
				}
			}
		}
	}
