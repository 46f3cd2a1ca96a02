/*
 * Holds one visual theme as an asset: its price, preview sprites, colours and sprites grouped by
 * screen, line meshes and widths, and prefabs for particles and the background. Setup builds six
 * line materials from two base materials and three line colours. They are exposed through
 * read-only properties that stay null until Setup has run, and calling Setup again creates a fresh
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

[CreateAssetMenu(menuName = "Burn/GameTheme")]
public class GameTheme : ScriptableObject {

	public string themeName;
	/// <summary>
	/// Tier values are the price in diamonds, read back as an int through PriceInDiamonds; Free
	/// costs 0.
	/// </summary>
	public enum PriceTier {Free = 0, Tier1 = 100, Tier2 = 200, Tier3 = 300, Tier4 = 400}
	public PriceTier price;
	public Sprite previewSprite;
	public Sprite newSprite; 
	
	public Color themeMenuButtonBackgroundColor;
	public Color themeMenuButtonTextColor;
	public Color themeMenuTextColor;
	public Color themeMenuButtonBorderColor; 
	
	
	/// <summary>
	/// Matched by GameThemeList.GetTheme and stored by BackgroundPreview; -1 is the field default
	/// until an asset sets an id.
	/// </summary>
	[Header("THEME")] public int id = -1;
	
	
	[Header("LINE")]
	[SerializeField] private Material lineMaterial;
	[SerializeField] private Material generatorLineMaterial;
	public Color normalLineColor;
	public Color secondaryLineColor;
	/// <summary>
	/// FormerlySerializedAs lets colours saved under the old field name still load into this field.
	/// </summary>
	[FormerlySerializedAs("nonflameableLineColor")] public Color nonFlammableLineColor;
	public Mesh lineMesh;
	public Mesh lineIntersectionMesh;
	public float lineWidth;

	/// <summary>
	/// These are set only in Setup. The normal, secondary and non-flammable variants copy
	/// lineMaterial, and the generator variants copy generatorLineMaterial.
	/// </summary>
	public Material NormalLineMaterial { get; private set; }
	public Material SecondaryLineMaterial { get; private set; }
	public Material NonFlammableLineMaterial { get; private set; }
	public Material GeneratorNormalLineMaterial { get; private set;}
	public Material GeneratorSecondaryLineMaterial { get; private set;}
	public Material GeneratorNonFlammableMaterial { get; private set;}

	public int PriceInDiamonds => (int)price;


	[Header("PARTICLES")]
	public GameObject particleControllerPrefab;
	public GameObject backgroundPrefab;
	
	[Header("BACKGROUND")] 
	public Color backgroundColor;
	
	
	
	[Header("GENERAL")] 
	public Color hintColor;
	public Color hintCircleColor;
	public Color navigationIconColor;
	public Color diamondColor;
	public Color tutorialTextColor;
	public Color buttonBorderColor;
	public Color buttonTextColor;
	
	[Header("MAIN MENU")]
	public Color mainMenuLogoColor;
	public Color mainMenuTitleColor;
	public Color mainMenuButtonColor;
	public Color mainMenuCalenderColor;
	public Color mainMenuCalenderTextColor;
    public Color mainMenuDailyRewardTextColor;

	[Header("LEVEL MENU")]
	public Color levelMenuChapterTitleColor;
	public Color levelMenuChapterIconColor;
	public Color levelMenuChapterProgressColor;
	public Color levelMenuLevelButtonColor;
	public Color levelMenuLevelButtonTextCurrent;
	public Color levelMenuLevelButtonTextCompleted;
	public Color levelMenuBorderColor;
	public Color levelMenuScrollBarHandleColor;
	
	[Header("GAME MENU")]
	public Color gameMenuBorderColor;
	public Color fireIconColor;
	public Vector2 fireIconContainerSize = new Vector2(85.0f, 90.0f);
	
	[Header("SPRITES")]
	public Sprite levelMenuBorder;
	public Sprite gameMenuBorderSprite;
	public Sprite fireIconSprite;
	public Sprite thumbsUpSprite;
	public Sprite giftSprite;
	public Sprite rewardeHintBarBackgroundSprite;

	[Header("REMOVE ADS POPUP")]
	public Color removeAdsIconColor;
	
	
	[Header("RATE US POPUP")]
	public Color thumbsUpColor;
	
	[Header("DAILY FREE HINT POPUP")]
	public Color dailyHintBackgroundColor;
	public Color dailyHintTextColor;
	public Color dailyHintIconColor;
	
	[Header("PACK MENU")] 
	public Color packButtonBackgroundColor;
	public Color packButtonBarColor;
	public Color packMenuIconColor;
	public Color packMenuTextColor;

	public void Setup()
	{
		// Each new Material copies its base material and overrides only the colour. The base
		// assets stay unchanged, and the generator set matches the plain set colour for colour.
		NormalLineMaterial = new Material(lineMaterial) {color = normalLineColor};
		SecondaryLineMaterial = new Material(lineMaterial) {color = secondaryLineColor};
		NonFlammableLineMaterial = new Material(lineMaterial) {color = nonFlammableLineColor};
		
		GeneratorNormalLineMaterial = new Material(generatorLineMaterial) {color = normalLineColor};
		GeneratorSecondaryLineMaterial = new Material(generatorLineMaterial) {color = secondaryLineColor};
		GeneratorNonFlammableMaterial = new Material(generatorLineMaterial) {color = nonFlammableLineColor};
	}
}
