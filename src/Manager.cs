/*
 * Runs the level cycle. Start fades in, picks new colours and builds the first level; a win fades
 * the overlay out, waits, resets the exit and builds a larger level. Update animates the alpha of
 * the GUITexture overlay for whichever fade is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager : MonoBehaviour {
	
	public float NumberOfHazards;
	public GameObject Exit;
	public GUITexture GuiFade;
	public int Size = 10;
	public int NumberOfPlatforms = 10;
	public float FadeSpeed = 2.0f;
    private float minFadeColor = 0.2f;
    private float maxFadeColor = 0.8f;

    private bool isFadeIn;
	private bool isFadeOut;

    private LevelGenerator scriptLevelGenerator;
    private ColorManager scriptColorManager;

    void Awake() {
        scriptLevelGenerator = gameObject.GetComponent<LevelGenerator>();
        scriptColorManager = gameObject.GetComponent<ColorManager>();

        Color currentColor = GuiFade.color;
        currentColor.r = Random.Range(minFadeColor, maxFadeColor);
        currentColor.g = Random.Range(minFadeColor, maxFadeColor);
        currentColor.b = Random.Range(minFadeColor, maxFadeColor);
        GuiFade.color = currentColor;
    }

	/// <summary>
	/// Runs after every Awake, so LevelGenerator's offsets and the pool's clones already exist when
	/// CreateLevel is called.
	/// </summary>
	void Start() {        
        FadeIn();
        scriptColorManager.GetNewColors();
        scriptLevelGenerator.CreateLevel(Size, NumberOfPlatforms);
    }

	void Update () {
		if(isFadeIn) {
			Color col = GuiFade.color;
			// Alpha falls by 1/FadeSpeed per second; starting from 0.5 with FadeSpeed 2, it
			// reaches 0 in one second.
			col.a -= Time.deltaTime/FadeSpeed;
			GuiFade.color = col;

			if(GuiFade.color.a <= 0) {
				isFadeIn = false;
			} 
		}else if(isFadeOut) {
			Color col = GuiFade.color;
			col.a += Time.deltaTime/FadeSpeed;
			GuiFade.color = col;

			if(GuiFade.color.a >= 0.5f) {
				isFadeOut = false;
			}
		}
	}

    public void FadeIn() {
        isFadeOut = false;
        Color col = GuiFade.color;
        col.a = 0.5f;
        GuiFade.color = col;
        isFadeIn = true;
    }

    public void FadeOut() {
        isFadeIn = false;
        Color col = GuiFade.color;
        col.r = Random.Range(minFadeColor, maxFadeColor);
        col.g = Random.Range(minFadeColor, maxFadeColor);
        col.b = Random.Range(minFadeColor, maxFadeColor);
        col.a = 0;
        GuiFade.color = col;
        isFadeOut = true;
    }

	/// <summary>
	/// Each level adds one cell per axis and one platform.
	/// </summary>
	public void NextLevel() {   
		Size++;
		NumberOfPlatforms++;
		NumberOfHazards += 0.3f;
        scriptColorManager.GetNewColors();
        FadeIn();
        scriptLevelGenerator.CreateLevel(Size, NumberOfPlatforms);
    }

	public void Win() {
        // Starts the win sequence only when the exit's Platform does not report isWinning.
        if (!Exit.GetComponent<Platform>().isWinning) {
            StartCoroutine(WinCoroutine());
        }
	}

	IEnumerator WinCoroutine () {
        Platform scriptExit = Exit.GetComponent<Platform>();
        scriptExit.ExitWinAnimation();
        FadeOut();

        // Waits FadeSpeed seconds, longer than the fade-out's climb from 0 to 0.5, which takes
        // FadeSpeed/2.
        yield return new WaitForSeconds(FadeSpeed);
        scriptExit.ExitReset();
        NextLevel();
	}
}
