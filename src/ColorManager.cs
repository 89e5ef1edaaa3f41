/*
 * Drives the scene's colours. Each frame it eases the camera background, the ambient light and the
 * player and platform material colours, specular colours and shininess toward random targets, and
 * bounces the exit material's RGB channels between fixed limits. GetNewColors only picks a fresh
 * set of targets; the easing in Update then carries the visible values there over the following
 * seconds. The current values are read from the cameras, RenderSettings and materials in Awake, so
 * the first transition starts from the scene's authored look.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour {

    public Material matExit;
    public Material matPlayer;
    public Material matPlatform;
    public Camera mainCamera;
    public Camera inputCamera;

    private Color currentBackground;
    private Color currentAmbient;
    private Color currentPlayerColor;
    private Color currentPlayerSpecular;
    private float currentPlayerShininess;
    private Color currentPlatformColor;
    private Color currentPlatformSpecular;
    private float currentPlatformShininess;

    /// <summary>
    /// Exit material colour; each channel starts between 0.5 and 1 and is then moved up and down by
    /// CalculateColorExit.
    /// </summary>
    private Color colorExit;

    private Color targetBackground;
    private Color targetAmbient;
    private Color targetPlayer;
    private Color targetPlayerSpecular;
    private float targetPlayerShininess;
    private Color targetPlatform;
    private Color targetPlatformSpecular;
    private float targetPlatformShininess;
    
    /// <summary>
    /// Direction flags for the exit channels: r and b start false (falling) and g starts true
    /// (rising), so the channels move out of step.
    /// </summary>
    private bool rIsGoingUp;
    private float rSpeed;
    private bool gIsGoingUp;
    private float gSpeed;
    private bool bIsGoingUp;
    private float bSpeed;
    /// <summary>
    /// Shininess targets are drawn only from these three values, while the current shininess eases
    /// between them.
    /// </summary>
    private float[] shininessValues;
    private float lerpTime;
    private float minRange;
    private float maxRange;

    void Awake() {
        shininessValues = new float[3];
        shininessValues[0] = 0.1f;
        shininessValues[1] = 0.3f;
        shininessValues[2] = 0.8f;

        colorExit = new Color(Random.Range(0.5f, 1.0f), Random.Range(0.5f, 1.0f), Random.Range(0.5f, 1.0f), 1.0f);
        rSpeed = Random.Range(1.0f, 5.0f);
        gSpeed = Random.Range(1.0f, 5.0f);
        bSpeed = Random.Range(1.0f, 5.0f);
        gIsGoingUp = true;
        lerpTime = 0.5f;
        // After its first reversal, each channel's speed is redrawn from 0.6 to 1 per second,
        // slower than the initial 1 to 5.
        minRange = 0.6f;
        maxRange = 1.0f;

        currentBackground = mainCamera.backgroundColor;
        currentAmbient = RenderSettings.ambientLight;
        currentPlayerColor = matPlayer.GetColor("_Color");
        currentPlayerSpecular = matPlayer.GetColor("_SpecColor");
        currentPlayerShininess = matPlayer.GetFloat("_Shininess");
        currentPlatformColor = matPlatform.GetColor("_Color");
        currentPlatformSpecular = matPlatform.GetColor("_SpecColor");
        currentPlatformShininess = matPlatform.GetFloat("_Shininess");
    }

    void Update() {
        // Used as the Lerp t, so each eased value closes a fixed fraction of its remaining gap
        // every frame. At 60 fps t is 0.5/60 ≈ 0.0083, which closes about 40% of the gap per
        // second; the value approaches the target without ever exactly reaching it.
        float lerpValue = lerpTime * Time.deltaTime;
        CalculateColorExit();
        CalculatePlayerColor(lerpValue);
        CalculatePlatformColor(lerpValue);
        CalculateGeneralsColor(lerpValue);
    }
    
    /// <summary>
    /// Background, ambient, base and specular targets are fully opaque. Each shininess index comes
    /// from an exclusive integer range, so it is 0 to 2.
    /// </summary>
    public void GetNewColors() {
        targetBackground = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
        targetAmbient = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
        targetPlayer = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
        targetPlayerSpecular = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
        targetPlayerShininess = shininessValues[Random.Range(0, shininessValues.Length)];
        targetPlatform = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
        targetPlatformSpecular = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
        targetPlatformShininess = shininessValues[Random.Range(0, shininessValues.Length)];
	}

    /// <summary>
    /// Writes the eased values back to the material every frame, so anything else that sets these
    /// properties is overwritten on the next frame.
    /// </summary>
    void CalculatePlayerColor(float value) {
        currentPlayerColor = Color.Lerp(currentPlayerColor, targetPlayer, value);
        currentPlayerSpecular = Color.Lerp(currentPlayerSpecular, targetPlayerSpecular, value);
        currentPlayerShininess = Mathf.Lerp(currentPlayerShininess, targetPlayerShininess, value);
        matPlayer.SetColor("_Color", currentPlayerColor);
        matPlayer.SetColor("_SpecColor", currentPlayerSpecular);
        matPlayer.SetFloat("_Shininess", currentPlayerShininess);
    }

    void CalculatePlatformColor(float value) {
        currentPlatformColor = Color.Lerp(currentPlatformColor, targetPlatform, value);
        currentPlatformSpecular = Color.Lerp(currentPlatformSpecular, targetPlatformSpecular, value);
        currentPlatformShininess = Mathf.Lerp(currentPlatformShininess, targetPlatformShininess, value);
        matPlatform.SetColor("_Color", currentPlatformColor);
        matPlatform.SetColor("_SpecColor", currentPlatformSpecular);
        matPlatform.SetFloat("_Shininess", currentPlatformShininess);
    }

    /// <summary>
    /// Both cameras get the same background, so the input camera's clear colour matches the main
    /// view.
    /// </summary>
    void CalculateGeneralsColor(float value) {
        currentBackground = Color.Lerp(currentBackground, targetBackground, value);
        mainCamera.backgroundColor = currentBackground;
        inputCamera.backgroundColor = currentBackground;
        currentAmbient = Color.Lerp(currentAmbient, targetAmbient, value);
        RenderSettings.ambientLight = currentAmbient;
    }

    /// <summary>
    /// Mathf.Lerp(0, 1, t) clamps t to 0..1, so each step is deltaTime times the channel speed,
    /// capped at 1. A channel flips direction only after it crosses 0.95 or 0.15, so it can
    /// overshoot by one step. At speed 0.8 and deltaTime 0.02 the step is 0.016, and a full sweep
    /// from 0.15 to 0.95 takes about one second.
    /// </summary>
    void CalculateColorExit() {
        if (rIsGoingUp) {
            colorExit.r += Mathf.Lerp(0, 1.0f, Time.deltaTime * rSpeed);
            if (colorExit.r > 0.95f) {
                rSpeed = Random.Range(minRange, maxRange);
                rIsGoingUp = false;
            }
        } else {
            colorExit.r -= Mathf.Lerp(0, 1.0f, Time.deltaTime * rSpeed);
            if (colorExit.r < 0.15f) {
                rSpeed = Random.Range(minRange, maxRange);
                rIsGoingUp = true;
            }
        }
        
        if (gIsGoingUp) {
            colorExit.g += Mathf.Lerp(0, 1.0f, Time.deltaTime * gSpeed);
            if (colorExit.g > 0.95f) {
                gSpeed = Random.Range(minRange, maxRange);
                gIsGoingUp = false;
            }
        } else {
            colorExit.g -= Mathf.Lerp(0, 1.0f, Time.deltaTime * gSpeed);
            if (colorExit.g < 0.15f) {
                gSpeed = Random.Range(minRange, maxRange);
                gIsGoingUp = true;
            }
        }

        if (bIsGoingUp) {
            colorExit.b += Mathf.Lerp(0, 1.0f, Time.deltaTime * bSpeed);
            if (colorExit.b > 0.95f) {
                bSpeed = Random.Range(minRange, maxRange);
                bIsGoingUp = false;
            }
        } else {
            colorExit.b -= Mathf.Lerp(0, 1.0f, Time.deltaTime * bSpeed);
            if (colorExit.b < 0.15f) {
                bSpeed = Random.Range(minRange, maxRange);
                bIsGoingUp = true;
            }
        }

        matExit.color = colorExit;
    }
}
