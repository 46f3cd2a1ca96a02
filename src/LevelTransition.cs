/*
 * Drives the screen shown between levels: the chapter icon, title, progress and a grid of level
 * icons, plus the level-complete effect. Setup fills the display. OnTransitionOut, registered
 * while enabled, slides the container aside, plays the effect in StartTransition and waits until
 * Continue is called. OnTransitionIn slides the container the other way, saves data and destroys
 * the object, and DontDestroyOnLoad keeps it alive across the scene load between these two
 * handlers. When a chapter is finished, the screen also plays a chapter animation and may show a
 * gift popup.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Pelnelin;

public class LevelTransition : MonoBehaviour
{
	public Text						levelNoText;
	public TextMeshProUGUI			chapterTitleText;
	public TextMeshProUGUI			chapterProgressText;

	public GridLayoutGroup					gridLayoutGroup;
	public Sprite							lockedLevelSprite;
	public Sprite							completedLevelSprite;
	public Image							chapterIconImage;
	public Image							filledCircleImage;
	public Image							dashedCircleImage;
	public Image[]							levelIconImages;

	public RectTransform					containerTransform;
	/// <summary>
	/// Captured in Awake. Both transition handlers offset the container from this position by one
	/// canvas width.
	/// </summary>
	Vector3									containerTransformInitPos;

	public RectTransform					completedLevelTransform;

	private Canvas							canvas;
	private RectTransform					canvasTransform;

	public Type								type;
	private int								levelNo;
	private ChapterList.Chapter				chapter;
	/// <summary>
	/// Computed in Setup. It decides whether the effect blocks the transition and whether the
	/// chapter animation and gift run.
	/// </summary>
	private bool							chapterCompleted;
	private bool							goToNextLevel;

	public GameObject						chapterCompleteGiftPrefab;

	public enum Type
	{
		LevelComplete,
		NewLevelComplete,
		ToLevelMenu,
		FromLevelMenu
	}

	private void Awake()
	{
		DontDestroyOnLoad( this );

		canvas						= GetComponent<Canvas>();
		canvas.worldCamera			= Camera.main;
		canvasTransform				= (RectTransform)canvas.transform;
		canvas.sortingLayerName		= "ParticleUI";

		containerTransformInitPos	= containerTransform.transform.localPosition;

		// The material is copied so that fill changes affect only this image. The fill starts
		// empty.
		filledCircleImage.material	= new Material( filledCircleImage.material );
		filledCircleImage.material.SetFloat( "_FillAmount", 0.0f );
		filledCircleImage.material.SetFloat( "_FillCenter", 0.8f );
	}

	public void Setup( Type type, int levelNo )
	{
		int							n;
		int							nCompleted;

		this.type = type;
		this.levelNo = levelNo;

		// The chapter and completed count come from the current pack's chapter list and last
		// unlocked level. Setup must run before OnThemeChanged or the transition handlers, which
		// read chapter.
		chapter						= CustomSceneManager.ChapterList( CustomSceneManager.CurrentPack ).GetChapterWithLevelNo( levelNo );
		n							= chapter.NumberOfLevels;
		nCompleted		            = chapter.GetNumberOfCompletedLevels( TornevelData.LastUnlockedLevel(CustomSceneManager.CurrentPack) );

		chapterIconImage.sprite		= chapter.chapterIcon;
		chapterTitleText.text		= chapter.chapterName;
		chapterProgressText.text	= nCompleted + "/" + n;
		levelNoText.text			= levelNo + "";

		chapterCompleted			= chapter.IsChapterComplete( levelNo );

		// For a newly completed level the count is shown one lower, so the effect can then fill
		// that icon. With 3 of 10 levels done, the label reads 2/10 and icon index 2 becomes the
		// effect's target. The dashed circle stays hidden until the effect scales it back in.
		if (type == Type.NewLevelComplete)
		{
			nCompleted--;
			chapterProgressText.text	= nCompleted + "/" + n;
			dashedCircleImage.rectTransform.localScale	= Vector3.zero;
		}

		SetupLevelIconImages( n, nCompleted );
	}

	void OnEnable()
	{
		DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.RegisterCoroutine( OnTransitionOut );
		DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.RegisterCoroutine( OnTransitionIn );

		GameThemeManager.EventThemeChange	+= OnThemeChanged;
	}

	void OnDisable()
	{
		DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.UnregisterCoroutine( OnTransitionOut );
		DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.UnregisterCoroutine( OnTransitionIn );

		GameThemeManager.EventThemeChange	-= OnThemeChanged;
	}

	/// <summary>
	/// Reapplies icon sprites and theme colour using the current, undecremented completed count.
	/// </summary>
	void OnThemeChanged()
	{
		int							n;
		int							nCompleted;

		n							= chapter.NumberOfLevels;
		nCompleted		            = chapter.GetNumberOfCompletedLevels( TornevelData.LastUnlockedLevel(CustomSceneManager.CurrentPack) );

		SetupLevelIconImages( n, nCompleted );
	}

	IEnumerator OnTransitionOut( TransitionInfo info )
	{
		transitionOutInfo				= info;

		// Moves the container one canvas width to the side. RightToLeft mirrors this, and any
		// other direction value leaves the container in place.
		if (info.direction == TransitionInfo.Direction.LeftToRight)
			containerTransform.localPosition = containerTransformInitPos + Vector3.right * canvasTransform.rect.width;
		else if (info.direction == TransitionInfo.Direction.RightToLeft)
			containerTransform.localPosition = containerTransformInitPos + Vector3.left * canvasTransform.rect.width;

		var					slideCanvas = GetComponent<SlideCanvas>();
		// SlideCanvas is optional; without it there is no wait.
		while (slideCanvas != null && slideCanvas.Sliding)
		{
			yield return null;
		}

		// Analytics events are sent only for levels 1 and 2 of the default pack.
		if (CustomSceneManager.CurrentPack == "journey_pack")
		{
			if (levelNo == 1)
			{
				FirebaseSDKManager.LevelCompleteScene1();
			}
			else if (levelNo == 2)
			{
				FirebaseSDKManager.LevelCompleteScene2();
			}
		}
		
		yield return StartTransition();
	}

	TransitionInfo					transitionOutInfo;

	IEnumerator OnTransitionIn( TransitionInfo info )
	{
		if (info.direction == TransitionInfo.Direction.LeftToRight)
			containerTransform.localPosition = containerTransformInitPos + Vector3.left * canvasTransform.rect.width;
		else if (info.direction == TransitionInfo.Direction.RightToLeft)
			containerTransform.localPosition = containerTransformInitPos + Vector3.right * canvasTransform.rect.width;

		var					slideCanvas = GetComponent<SlideCanvas>();
		while (slideCanvas != null && slideCanvas.Sliding)
		{
			yield return null;
		}

		// Saves data before the object destroys itself at the end of the transition.
		DalDataManager.Save();
		Destroy( gameObject );
	}

	IEnumerator StartTransition()
	{
		Coroutine				completeAnimation;

		completeAnimation		= null;
		// Without a finished chapter, the effect runs alongside the wait and is stopped if
		// Continue comes first. With a finished chapter, it runs to the end, including the chapter
		// animation and gift, before the wait starts.
		if (type == Type.NewLevelComplete)
		{
			if (!chapterCompleted)
			{
				completeAnimation = StartCoroutine( PlayCompleteEffect() );
			}
			else
			{
				yield return PlayCompleteEffect();
			}
		}

		// The check on this ends the loop once the object has been destroyed.
		while (this != null && !goToNextLevel)
		{
			yield return null;
		}

		if (this != null && completeAnimation != null)
		{
			StopCoroutine( completeAnimation );
		}
	}

	public void Continue()
	{
		goToNextLevel				= true;
		if (CustomSceneManager.CurrentPack == "journey_pack")
		{
			if (levelNo == 1)
			{
				FirebaseSDKManager.ContinueTap1();
			}
			else if (levelNo == 2)
			{
				FirebaseSDKManager.ContinueTap2();
			}
		}
	}

	IEnumerator PlayCompleteEffect()
	{
		// For the first half second, fills the circle and turns it by −180 × fillAmount² degrees.
		yield return DalCoroutines.PlayAnimationLoop(0.5f, (nTime) =>
		{
			var fillAmount = DalEasing.SmoothStart2Stop2(nTime);
			var fillCenter = 1.0f - DalEasing.SmoothStop2(nTime);
			filledCircleImage.material.SetFloat("_FillAmount", fillAmount);
			filledCircleImage.material.SetFloat("_FillCenter", fillCenter);
			filledCircleImage.rectTransform.rotation = Quaternion.Euler(0, 0, -180 * fillAmount * fillAmount);
			return true;
		});

		levelNoText.rectTransform.localScale	= Vector3.zero;

		Vector3						filledStartPos;
		Vector2						filledStartSize;

		filledStartPos				= filledCircleImage.rectTransform.position;
		filledStartSize				= filledCircleImage.rectTransform.sizeDelta;

		// Then moves and resizes the filled circle onto completedLevelTransform, the first
		// not-completed icon chosen in SetupLevelIconImages.
		yield return DalCoroutines.PlayAnimationLoop(0.5f, (nTime) =>
		{
			var moveTime = DalEasing.SmoothStart4(nTime);
			filledCircleImage.rectTransform.position = Vector3.Lerp(filledStartPos, completedLevelTransform.position, moveTime);
			filledCircleImage.rectTransform.sizeDelta = Vector3.Lerp(filledStartSize, completedLevelTransform.sizeDelta, moveTime);
			return true;
		});

		var				shakeT = containerTransform.DOShakeAnchorPos(0.5f, 50f, 10, 90f, false, true);

		// Switches the labels to the next level and its chapter progress while the container
		// shakes.
		levelNoText.text			= "" + ( levelNo + 1 );
		chapterProgressText.text	= chapter.GetNumberOfCompletedLevels( levelNo + 1 ) + "/" + chapter.NumberOfLevels;

		UnitySingleton<VibrationManager>.Instance.TriggerSuccess();
		UnitySingleton<SoundManager>.Instance.PlayTransitionOut();

		levelNoText.rectTransform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
		dashedCircleImage.rectTransform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);

		while (shakeT.IsPlaying())
		{
			yield return null;
		}

		if (chapterCompleted)
		{
			yield return PlayChapterCompleteAnim();
		}

		if (chapterCompleted)
		{
			var gift = UnitySingleton<ChapterGiftManager>.Instance.GetNextGift();
			if (gift != null)
			{
				// A gift whose pack or theme is already unlocked is skipped.
				if (!((gift.type == ChapterGift.Type.Pack && TornevelData.IsPackUnlocked(gift.packId))
					|| (gift.type == ChapterGift.Type.Theme && TornevelData.IsThemeUnlocked(gift.themeId))))
				{
					if (gift.type == ChapterGift.Type.Pack)
					{
						// Cancels the pending transition and requests this object's destruction.
						// Destroy takes effect at the end of the frame, so the popup below is
						// still created.
						transitionOutInfo.cancelTransition = true;
						Destroy(gameObject);
					}

					var giftPopupGO = Instantiate(chapterCompleteGiftPrefab);
					var popup = giftPopupGO.GetComponent<ChapterGiftPopup>();
					popup.Setup(gift);
					while (popup != null)
					{
						yield return null;
					}
				}
			}
		}
	}

	IEnumerator PlayChapterCompleteAnim()
	{
		int						n = chapter.NumberOfLevels;

		Tween					tween = null;
		// Spreads the staggered pops over half a second in total. With 10 levels, each icon starts
		// 0.05 s after the previous one, and pitch rises from 0.8 toward 1.0, so icon 5 plays at
		// 0.9.
		WaitForSeconds			wait = new WaitForSeconds(0.5f / n);

		for (int i = 0; i < n; i++)
		{
			levelIconImages[i].rectTransform.localScale = Vector3.one * 1.5f;
			levelIconImages[i].sprite = completedLevelSprite;
			tween = levelIconImages[i].rectTransform.DOScale( Vector3.one, 0.5f );

			UnitySingleton<SoundManager>.Instance.PlayBurnShort( Mathf.Lerp( 0.8f, 1.0f, (float)i / (float)n ) );
			UnitySingleton<VibrationManager>.Instance.TriggerLightImpact();
			yield return wait;
		}

		// Only the last tween is awaited; the earlier ones have the same duration and started
		// sooner.
		while (tween.IsPlaying())
		{
			yield return null;
		}

		for (int i = 0; i < n; i++)
		{
			levelIconImages[i].rectTransform.localScale	= Vector3.one * 2.0f;
			levelIconImages[i].sprite = completedLevelSprite;
			tween = levelIconImages[i].rectTransform.DOScale( Vector3.one, 0.5f );
		}

		UnitySingleton<SoundManager>.Instance.PlaySuccess();
		UnitySingleton<VibrationManager>.Instance.TriggerSuccess();
		while (tween.IsPlaying())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Marks icons below nCompletedLevels as completed and the rest up to nLevels as locked, and
	/// hides the remainder. The icon at index nCompletedLevels becomes the effect's target; if no
	/// such icon exists, the target is left unchanged.
	/// </summary>
	void SetupLevelIconImages( int nLevels, int nCompletedLevels )
	{
		for (int i = 0; i < levelIconImages.Length; i++)
		{
			if (i == nCompletedLevels)
			{
				completedLevelTransform = levelIconImages[i].rectTransform;
			}

			if (i < nCompletedLevels)
			{
				levelIconImages[i].sprite = completedLevelSprite;
				levelIconImages[i].color = GameThemeManager.Theme.levelMenuLevelButtonColor;
				levelIconImages[i].gameObject.SetActive(true);
			}
			else if (i < nLevels)
			{
				levelIconImages[i].sprite = lockedLevelSprite;
				levelIconImages[i].color = GameThemeManager.Theme.levelMenuLevelButtonColor;
				levelIconImages[i].gameObject.SetActive(true);
			}
			else
			{
				levelIconImages[i].gameObject.SetActive(false);
			}
		}

		int						rowsOfThree, rowsOfTwo;

		rowsOfThree				= nLevels / 3;
		rowsOfTwo				= nLevels / 2;

		// The constraint count follows chapter size: 15 or more levels give 3, 10 to 14 give 2,
		// and fewer than 10 give 1. For 12 levels, rowsOfThree is 4 and rowsOfTwo is 6, so the
		// count is 2.
		gridLayoutGroup.constraintCount		= 3;
		if (rowsOfThree < 5)
		{
			gridLayoutGroup.constraintCount = 2;
		}
		if (rowsOfTwo < 5)
		{
			gridLayoutGroup.constraintCount = 1;
		}

	}

}
