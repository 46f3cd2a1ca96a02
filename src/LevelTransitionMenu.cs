/*
 * Wires the continue, share and theme buttons shown on a LevelTransition. For any transition other
 * than a newly completed level, the buttons are hidden and Continue is called at once, so the
 * transition proceeds without input. This relies on Setup having set the type before Start runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelTransitionMenu : MonoBehaviour
{
	public Button							continueButton;
	public Button							shareButton;
	public Button							themeMenuButton;
	public GameObject						themeMenuPrefab;

	public LevelTransition					levelTransition;

	private void Awake()
	{
		continueButton.onClick.AddListener(	OnContinueButtonClicked );
		shareButton.onClick.AddListener(	OnShareButtonClicked );
		themeMenuButton.onClick.AddListener( OnThemeMenuButtonClicked );
	}

	private void Start()
	{
		if (levelTransition.type != LevelTransition.Type.NewLevelComplete)
		{
			continueButton.gameObject.SetActive( false );
			shareButton.gameObject.SetActive( false );
			themeMenuButton.gameObject.SetActive( false );
			levelTransition.Continue();
		}
	}

	/// <summary>
	/// Disabling the Button components stops further clicks, so Continue is sent only once.
	/// </summary>
	void OnContinueButtonClicked()
	{
		levelTransition.Continue();
		continueButton.enabled	= false;
		shareButton.enabled		= false;
		themeMenuButton.enabled	= false;
	}

	void OnShareButtonClicked()
	{
		string					text;

		// The shared level number is CurrentLevel − 1, and two fixed lines are appended to the
		// localized text.
		text					= Localizer.GetText("SHARE", (CustomSceneManager.CurrentLevel - 1) + "");
		text					+= "\nhttps://play.google.com/store/apps/details?id=com.tallerex.igniss";
		text					+= "\nhttps://itunes.apple.com/tr/app/tornevel-puzzle-game/id1382208971?mt=8&ign-mpt=uo%3D4";

		AnalyticsWrapper.SendShare();

		new NativeShare()
			.SetTitle( "Tornevel" )
			.SetText(text)
			.Share();

		Debug.Log( "Share: " + text );
	}

	void OnThemeMenuButtonClicked()
	{
		AnalyticsWrapper.SendThemeMenu("LevelTransitionMenu");
		Instantiate(themeMenuPrefab);
	}
}
