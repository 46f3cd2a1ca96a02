/*
 * Shows a reward card that flips over to reveal a chapter gift, burns its edges with particles and
 * then lets the player claim it. Setup stores the gift, unlocks it and saves at once, so claiming
 * only applies the theme or opens the pack menu. FlipAnimation and the claim handler both read the
 * stored gift, so Setup has to run before the flip's first animated frame. Awake hides the claim
 * button, and the animation's last step shows it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Pelnelin;

public class ChapterGiftPopup : MonoBehaviour
{
    public Image giftCardImage;
    ChapterGift gift;
    public Button claimButton;

    public void Setup(ChapterGift gift)
    {
        this.gift = gift;
        giftCardImage.sprite = giftCardImage.sprite;
        claimButton.onClick.AddListener(OnClaimButtonClicked);

        if (gift.type == ChapterGift.Type.Pack)
            TornevelData.UnlockPack(gift.packId);
        if (gift.type == ChapterGift.Type.Theme)
            TornevelData.UnlockTheme(gift.themeId);

        DalDataManager.Save();
    }

    void Awake()
    {
        Canvas canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        canvas.sortingLayerName = "ParticleUI";

        claimButton.gameObject.SetActive(false);
    }

    private void Start()
    {
        StartCoroutine(FlipAnimation());
    }

    void OnClaimButtonClicked()
    {
        // Disabling the button stops a second click from starting another scene load or theme
        // change.
        claimButton.interactable = false;

        if (gift.type == ChapterGift.Type.Pack)
            StartCoroutine(OpenPackMenu());
        else if (gift.type == ChapterGift.Type.Theme)
        {
            TornevelData.ThemeId = gift.themeId;
            GameThemeManager.SetTheme(gift.themeId);

            GetComponent<Popup>().Remove();
        }
    }

    IEnumerator OpenPackMenu()
    {
        // Keeping the popup alive across the scene load lets this coroutine run on for one frame
        // in PackMenu and then remove the popup there.
        DontDestroyOnLoad(gameObject);

        SceneManager.LoadScene("PackMenu");

        yield return null;

        GetComponent<Popup>().Remove();
    }

    IEnumerator FlipAnimation()
    {

        yield return null;

        RectTransform cardTransform = (RectTransform)giftCardImage.transform;

        DalInterpolation angularInterpolate1 = new DalInterpolation(-180, 0, DalEasing.SmoothStart2);
        DalInterpolationV3 scaleInterpolate1 = new DalInterpolationV3(Vector3.one, Vector3.one * 1.5f, DalEasing.SmoothStop2);

        DalInterpolationV3 posInterpolate = new DalInterpolationV3(cardTransform.anchoredPosition, cardTransform.anchoredPosition + Vector2.left * 100, DalEasing.SmoothStop2);

        // WaitForSecondsRealtime ignores Time.timeScale, so the pause before the flip passes even
        // while the game is paused.
        yield return new WaitForSecondsRealtime(0.25f);

        // Over 0.5 seconds the card turns about Y from -180 to 0 degrees and grows from scale 1 to
        // 1.5. The sprite switches to the gift preview once the angle passes -90, where the card
        // is edge-on, so the back face shows during the first part of the turn.
        yield return DalCoroutines.PlayAnimationLoop(0.5f, delegate (float nTime)
        {
            float rotY = angularInterpolate1.Interpolate(nTime);
            cardTransform.localRotation = Quaternion.Euler(0, rotY, 0);

            if (rotY > -90)
                giftCardImage.sprite = gift.previewSprite;

            cardTransform.localScale = scaleInterpolate1.Interpolate(nTime);

            // One interpolation serves both halves of the slide. nTime 0.25 becomes 0.5 on the way
            // out, 100 units to the left. On the way back, 0.75 becomes (0.75 - 0.5) × 2 = 0.5 and
            // is fed to InterpolateReverse.
            if (nTime < .5f)
            {
                nTime *= 2;
                cardTransform.anchoredPosition = posInterpolate.Interpolate(nTime);
            }
            else
            {
                nTime = (nTime - 0.5f) * 2;
                cardTransform.anchoredPosition = posInterpolate.InterpolateReverse(nTime);
            }

            return true;
        });

        DalInterpolationV3 scaleInterpolate2 = new DalInterpolationV3(Vector3.one * 1.5f, Vector3.one, DalEasing.SmoothStart2);

        yield return DalCoroutines.PlayAnimationLoop(0.1f, delegate (float nTime)
        {
            cardTransform.localScale = scaleInterpolate2.Interpolate(nTime);

            return true;
        });

        VibrationManager.Instance.TriggerSuccess();
        SoundManager.Instance.PlayTransitionOut();

        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right. The loops below
        // put 10 emitters along the top and bottom edges and 50 along the left and right edges,
        // each aimed into the card. Since i / 10 runs from 0 to 0.9, each loop stops one step
        // short of its end corner.
        Vector3[] corners = new Vector3[4];
        cardTransform.GetWorldCorners(corners);

        for (int i = 0; i < 10; i++)
        {
            float perc = i / 10f;

            Vector2 pos = Vector2.Lerp(corners[1], corners[2], perc);
            ParticleController.Instance.EmitBurningParticles(pos, Vector2.down, FireType.Normal);
        }
        for (int i = 0; i < 10; i++)
        {
            float perc = i / 10f;
            Vector2 pos = Vector2.Lerp(corners[0], corners[3], perc);
            ParticleController.Instance.EmitBurningParticles(pos, Vector2.up, FireType.Normal);
        }

        for (int i = 0; i < 50; i++)
        {
            float perc = i / 50f;
            Vector2 pos = Vector2.Lerp(corners[0], corners[1], perc);
            ParticleController.Instance.EmitBurningParticles(pos, Vector2.right, FireType.Normal);
        }
        for (int i = 0; i < 50; i++)
        {
            float perc = i / 50f;
            Vector2 pos = Vector2.Lerp(corners[3], corners[2], perc);
            ParticleController.Instance.EmitBurningParticles(pos, Vector2.left, FireType.Normal);
        }


        // Each corner gets a fan of 6 directions π/10 apart, which spans a quarter turn. With
        // (sin, cos) used as (x, y), the top-left fan runs from π/2, giving (1, 0), to π, giving
        // (0, -1). Every fan spreads between the two edges that meet at its corner.
        float angleStep = Mathf.PI / 10f;

        Vector2 cornerCenter = corners[1];
        for (int i = 0; i < 6; i++)
        {
            float angle = Mathf.PI / 2f + i * angleStep;
            Vector2 dir = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));

            ParticleController.Instance.EmitBurningParticles(cornerCenter, dir, FireType.Normal);
        }

        cornerCenter = corners[0];
        for (int i = 0; i < 6; i++)
        {
            float angle = i * angleStep;
            Vector2 dir = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));

            ParticleController.Instance.EmitBurningParticles(cornerCenter, dir, FireType.Normal);
        }

        cornerCenter = corners[2];
        for (int i = 0; i < 6; i++)
        {
            float angle = Mathf.PI + i * angleStep;
            Vector2 dir = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));

            ParticleController.Instance.EmitBurningParticles(cornerCenter, dir, FireType.Normal);
        }

        cornerCenter = corners[3];
        for (int i = 0; i < 6; i++)
        {
            float angle = 3 * Mathf.PI / 2 + i * angleStep;
            Vector2 dir = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));

            ParticleController.Instance.EmitBurningParticles(cornerCenter, dir, FireType.Normal);
        }

        claimButton.gameObject.SetActive(true);
    }


}
