/*
 * Runs the stage-select screen: 13 stage panels ("backers") spaced along x, each holding six level
 * buttons in two rows of three, moved one panel at a time by swipes or the arrow buttons. The
 * order in Start matters. SetupBackers places the panels so Common.CurrentStage is on screen, and
 * LoadLevels parses the level files (once, cached in Common.levelData) and starts thumbnail
 * drawing. SetupUI then builds the buttons, taking lock and tick state from the "LevelStats"
 * PlayerPrefs string. ShowNextStage and ShowPrevStage tween every panel and clear ButtonsActive,
 * which LevelButtonScript checks, until AnimationComplete sets it again.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class StagesScript : MonoBehaviour {
    /// <summary>
    /// Panel spacing, used both to place the backers and as the distance each stage change tweens
    /// them.
    /// </summary>
    public const float distanceBetweenBackers = 100f;

    private GridBlockData[,,] _levels;
    public GameObject stageBacker;
    public GameObject stageBacker2;
    public GameObject levelButton;
    public GameObject previewWall;
    public GameObject previewGoon;
    public GameObject riflemanText;
    public GameObject riflemanTextShadow;
    public GameObject LevelCompleteTick;
    public GameObject ButtonFore;
    public GameObject ButtonBack;
    public GameObject TotalDollars;    public GameObject TotalDollarsShadow;
    public TextMesh DollarsTextMesh;
    public TextMesh DollarsTextMeshShadow;

    public int StageNum = 1;
    public bool ButtonsActive = true;	
    public int CountAnims = 0;
    /// <summary>
    /// Per-level status from PlayerPrefs, indexed 0..77 by global level: "1" is locked, "2" is
    /// completed with a tick, anything else is playable.
    /// </summary>
    public string[] LevelStats;
    public List<GameObject> stageBackers = new List<GameObject>();
    public List<GameObject> levelButtons = new List<GameObject>();
    public List<GameObject> levelGuides = new List<GameObject>();
    public List<int> stageNums = new List<int>();
    private float _transitionTime = .5f;
    public GameObject SwagBag;
    public GameObject StoreButton;
    public GameObject SoundButtonClick; 
	// Use this for initialization
	void Start () {
        // Opens a fresh, non-challenge session (no in-game EditorButton either: that is for levels
        // played from the editor) and clears any swipe state left from the previous scene.
        MobFox.RequestInterstitial();
		Common.IsChallengeMode = GameButtons.ShowEditorButtons = false;
		TransitionHelper.FadeIn();
		SwipeHandler.Invalidate();		
		// Loads all 78 level files each time the scene starts, only to log duplicates; nothing
		// here uses its result.
		TraceDuplicateLevels();
        tk2dSprite spr = SwagBag.GetComponent<tk2dSprite>();
        if (PlayerPrefs.GetInt("CoinMultiplier") == 2)
        {
            spr.SetSprite("SwagBagX2");
        }
        DollarsTextMesh = TotalDollars.GetComponent<TextMesh>();
        DollarsTextMesh.text = Common.Dollars.ToString();
        DollarsTextMeshShadow = TotalDollarsShadow.GetComponent<TextMesh>();
        DollarsTextMeshShadow.text = Common.Dollars.ToString();
        // Shared by SetupBackers and SetupUI so the buttons line up with their panel.
        float stageBackerY = -15f;
        SetupBackers(stageBackerY);
		LoadLevels ();
		SetupUI (stageBackerY);
		CountAnims = 0;

	}
	
	// Update is called once per frame
	void Update () {
        SwipeHandler.Update();
        // A positive strong swipe goes back a stage and a negative one goes forward. The arrow's
        // visibility gates each direction, so swiping can't pass the first or last stage, and
        // Invalidate then clears the swipe state.
        if (SwipeHandler.ShouldPositiveStrongSwipe)
        {
            if (ButtonBack.activeSelf)
            {
                ShowPrevStage();
                SwipeHandler.Invalidate();
            }
        }
        else if (SwipeHandler.ShouldNegativeStrongSwipe)
        {
            if (ButtonFore.activeSelf)
            {
                ShowNextStage();
                SwipeHandler.Invalidate();
            }
        }
	}

    void SetupBackers(float stageBackerY)
    {
        StageNum = Common.CurrentStage;
        if (StageNum == 1)
        {
            ButtonBack.SetActive(false);
        }
        if (StageNum == 13)
        {
            ButtonFore.SetActive(false);
        }

        float stageBackerX = 35f;
        for (int i = 0; i < 13; i++)
        {
            // Panel i sits at x = 35 + 100·(i − (CurrentStage − 1)); with CurrentStage 3, panel 3
            // (i=2) is at 35 and panel 1 is at −165.
            GameObject temp = (GameObject)Instantiate
                (
                 stageBacker,
                 new Vector3(stageBackerX - (Common.CurrentStage - 1) * distanceBetweenBackers, stageBackerY, -1),
                 Quaternion.identity
                );
            stageBackerX += distanceBetweenBackers;
            stageBackers.Add(temp);
        }
    }

	void LoadLevels ()
	{
		LevelStats = PlayerPrefs.GetString("LevelStats").Split(',');
		if (Common.levelData == null)
		{
			// 78 = 13 stages × 6 levels, indexed [global level, y, x] in the order
			// LoadLevelFromFile writes.
			_levels = new GridBlockData[78,PlayAreaGrid.nGridY,PlayAreaGrid.nGridX];
			for (int i = 0; i < 13; i++) {
				for (int j = 0; j < 6; j++) {
					LoadLevelFromFile(i,j);
				}
            }
            // Cached statically, so returning to this scene skips parsing.
            Common.levelData = _levels;
		}
        else
        {
            _levels = Common.levelData;
        }

        // Called after Common.levelData is set, because the thumbnails read it.
        StageImageHelper.Kick();
    }

    void SetupUI(float stageBackerY)
    {
        int stageNumber = 1;
        GameObject temp_UIElement;
        foreach (GameObject stage in stageBackers)
        {
            tk2dSprite spr = stage.GetComponent<tk2dSprite>();
            spr.SetSprite("Stage" + stageNumber + "Backer");
            int levelNumber = 0;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // 1-based global level: stage 2 with levelNumber 4 gives 6 + 4 + 1 = 11.
                    int actualLevelNumber = (stageNumber - 1)*6 + levelNumber + 1;
                    // Row i=0 holds levelNumber 0–2 at x offsets −28, −2 and 24, at y+12; row i=1
                    // holds 3–5 at −26, 0 and 26, at y−26.
                    Vector3 position = new Vector3
                            (
                                stage.transform.position.x + (levelNumber - 4 * i) * 26f - 28f + 28f * i, 
                                stageBackerY + 12f - 38f * i, 
                                -2f
                            );

                    // Shifts the label left for two-digit numbers, which are wider.
                    float nudge = NudgeFromLevelNumber(actualLevelNumber);

                    Vector3 labelPosition = new Vector3
                            (
                                -6.5f + nudge,
                                14.6f,
                                -2f
                            ) + position;

                    Vector3 tickPosition = new Vector3(-6.0f, -14f, -48f) + position;

                    temp_UIElement = Instantiate
                                    (
                                        levelButton,
                                        position,
                                        Quaternion.identity
                                    ) as GameObject;
                    // LevelButtonScript and LoadLevel parse this name format, for example "S2_L4":
                    // the stage is 1-based and the level is 0-based within the stage.
                    temp_UIElement.name = "S" + stageNumber + "_L" + levelNumber;
                    temp_UIElement.transform.parent = stage.transform;
                    tk2dSprite spr2 = temp_UIElement.GetComponent<tk2dSprite>();



                    bool locked = LevelStats[actualLevelNumber - 1] == "1";
                    bool complete = LevelStats[actualLevelNumber - 1] == "2";

                    temp_UIElement.GetComponent<LevelButtonScript>().Locked = locked;
                    spr2.SetSprite(locked ? "LSButtonLocked" : "Stage" + stageNumber + "Button");
                    // The stage is passed zero-based so that LayoutLevelButton's stage*6+level
                    // equals actualLevelNumber − 1.
                    LayoutLevelButton(temp_UIElement, stageNumber - 1, levelNumber);
                    levelButtons.Add(temp_UIElement);
                    AddLevelLabel(actualLevelNumber.ToString(), labelPosition, riflemanText, riflemanTextShadow, stage);
                    if (complete)
                    {
                        GameObject tick = Instantiate
                                    (
                                        LevelCompleteTick,
                                        tickPosition,
                                        Quaternion.identity
                                    ) as GameObject;
                        tick.transform.parent = temp_UIElement.transform;
                    }
                    levelNumber++;
                }
            }
            stageNumber++;
        }
        ButtonsActive = true;
    }

    void AddLevelLabel(string text, Vector3 position, GameObject template, GameObject templateShadow, GameObject parent)
    {
        GameObject temp = (GameObject)Instantiate(template, position, Quaternion.identity);
        TextMesh mesh = temp.GetComponent<TextMesh>();
        mesh.text = text;
        // The shadow sits 0.3 right, 0.3 down and one unit further back in z.
        GameObject tempShadow = (GameObject)Instantiate(
            templateShadow,
            new Vector3(position.x + 0.3f, position.y - 0.3f, position.z + 1),
            Quaternion.identity);
        mesh = tempShadow.GetComponent<TextMesh>();
        mesh.text = text;
        temp.transform.parent = parent.transform;
        tempShadow.transform.parent = parent.transform;
        levelButtons.Add(temp);
        levelButtons.Add(tempShadow);
    }

    /// <summary>
    /// Examples: level 1 → 0.5, levels 2–9 → 0, levels 10–19 → −0.8, level 20 and above → −1.8.
    /// </summary>
    float NudgeFromLevelNumber(int actualLevelNumber)
    {
        if (actualLevelNumber == 1)
            return 0.5f;
        if (actualLevelNumber > 19)
            return -1.8f;
        if (actualLevelNumber > 9)
            return -0.8f;
        return 0.0f;
    }

    public void OnGUI()
	{
	}
	
	public void LoadLevel (string buttonName)
	{	
		// Parses the name built in SetupUI: "S2_L4" → "2_4" → stage index 1, level 4, then starts
		// the Game scene.
		string[] splits = buttonName.Replace("S", string.Empty).Replace("L", string.Empty).Split('_');
		Common.SetLevelToCommonGridWithStage(System.Convert.ToInt32(splits[0]) - 1, System.Convert.ToInt32(splits[1]));
		TransitionHelper.FadeOutToNewScene ("Game");
	}

public void TraceDuplicateLevels ()
	{
		List<string> levelTexts = new List<string>();
		for (int i = 0; i < 13; i++) {
			DebugHelper.Trace("StagesScript", "Checking stage: " + i);
			for (int j = 0; j < 6; j++) {
				string asset = "LevelData/Group" + i.ToString() + "/level" + j.ToString();
				// Instantiate copies the loaded asset. Whole-file texts are compared, and a repeat
				// only produces a warning.
				TextAsset levelFile = Instantiate(Resources.Load(asset)) as TextAsset;
				string text = levelFile.text;
				if (!levelTexts.Contains(text)) {
					levelTexts.Add(text);
				} else {
					DebugHelper.TraceWarning("This levels exists already: Group: " + i + " > level: " + j);
				}
			}
		}
	}
	
	void LoadLevelFromFile (int stage, int levelNumber)
	{
		int offsetLevelNumber = levelNumber + (stage * 6);
		string asset = "LevelData/Group" + stage.ToString() + "/level" +levelNumber.ToString();
		TextAsset levelFile = Instantiate(Resources.Load(asset)) as TextAsset;
		string text = levelFile.text;
		// The file is one comma-separated list read row by row: row y starts at element y·nGridX
		// (splitCount), and x indexes within that row.
		string[] grid = text.Split(',');
		int splitCount = 0;
		for(int y = 0; y < PlayAreaGrid.nGridY; y++)
		{
			for(int x = 0; x < PlayAreaGrid.nGridX; x++)
			{
				_levels [offsetLevelNumber,y, x] = new GridBlockData(grid[x + splitCount]);
			}
			splitCount += PlayAreaGrid.nGridX;
		}        
    }

    void LayoutLevelButton(GameObject levelButton, int stage, int levelNumber)
    {
		int offsetLevelNumber = levelNumber + (stage * 6);
		GameObject imgThinger = levelButton.transform.FindChild("ImageThinger").gameObject;
		
		// Unlocked and completed levels show the thumbnail child; locked ones hide it.
		if(LevelStats[offsetLevelNumber] != "1")
		{
			imgThinger.SetActive(true);
			MeshRenderer renderer = imgThinger.GetComponent<MeshRenderer>();
			// Copying the material first gives this button its own texture rather than changing
			// the material shared by every button.
			renderer.material = new Material(renderer.material);
			// The texture may still be a 1×1 placeholder here; StageImageHelper draws into this
			// same object later, so the button updates without being reassigned.
			renderer.material.mainTexture = StageImageHelper.Textures[offsetLevelNumber];
		}
		else
		{
			imgThinger.SetActive(false);
		}
    }    
	
	public void ShowNextStage()
	{
		if (ButtonsActive && StageNum <= 13)
		{
            SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);
            // Order: update StageNum and the arrows, store the stage in Common.CurrentStage so
            // SetupBackers opens here on re-entry, lock input, then tween.
            StageNum = StageNum + 1;
            if (StageNum == 13)
            {
                ButtonFore.SetActive(false);
            }
            ButtonBack.SetActive(true);

			Common.CurrentStage = StageNum;
			ButtonsActive = false;
			CountAnims = 0;
            TweenParms parms = new TweenParms();
			foreach (GameObject temp in stageBackers)
			{
				// Every panel moves 100 left, bringing the next stage to where the current one
				// was; each tween calls AnimationComplete when it finishes.
				parms.Prop("position", new Vector3(temp.transform.position.x - distanceBetweenBackers,temp.transform.position.y,-1));
                parms.OnComplete(new TweenDelegate.TweenCallback(AnimationComplete));
				HOTween.To(temp.transform, _transitionTime, parms);
			}
		}
	}
	
	public void ShowPrevStage()
	{
		if (ButtonsActive && StageNum > 1)
		{
            SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);
            ButtonsActive = false;
			CountAnims = 0;
			TweenParms parms = new TweenParms();
            
            StageNum = StageNum - 1;
            if (StageNum == 1)
            {
                ButtonBack.SetActive(false);
            }

            ButtonFore.SetActive(true);
			Common.CurrentStage = StageNum;
			foreach (GameObject temp in stageBackers)
			{
				// Mirror of ShowNextStage: every panel moves 100 right.
				parms.Prop("position", new Vector3(temp.transform.position.x + distanceBetweenBackers,temp.transform.position.y,-1));
                parms.OnComplete(new TweenDelegate.TweenCallback(AnimationComplete));
				HOTween.To(temp.transform, _transitionTime, parms);
			}
		}
	}
	
	/// <summary>
	/// Counts tween completions since the last stage change. On the second one it restores the
	/// arrows to scale 80, undoing LevelButtonScript's shrink to 75, and re-enables input.
	/// </summary>
	public void AnimationComplete()
	{
		CountAnims++;
		if (CountAnims == 2)
		{
		  ButtonFore.transform.localScale = new Vector3 (80f, 80f, 1f);
			ButtonBack.transform.localScale = new Vector3 (80f, 80f, 1f);
			ButtonsActive = true;
		}
	}
}
