/*
 * Builds the game's scene in code and drives it one frame at a time. Materials, a pool of 100
 * platform clones, the exit and start platforms, the compass and its arrows, the camera rig, the
 * manager object with its four scripts, and the player are created and wired together. Step is
 * static and runs every live object in the host, so only one Scene should be in use at a time.
 * Constructing a Scene clears whatever an earlier one left behind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene that Unity would load, built in code: each object is made inactive, given its components
/// and inspector fields, and only then activated, so that every Awake finds what it needs.
/// </summary>
public class Scene {
	/// <summary>
	/// Step rounds seconds / FrameTime to a whole number of frames. So 1 s gives 60 frames, 1.2 s
	/// gives 72 and FrameTime itself gives one.
	/// </summary>
	public const float FrameTime = 1f / 60;

	public GameObject Exit, StartPlatform, PlayerObject, Bussola;
	public Manager Manager;
	public ColorManager Colors;
	public Player Player;
	public PositionFollow Follow;
	public OPbase Pool;
	public GUITexture Fade;
	public Camera MainCamera, InputCamera;
	public Material MatExit, MatPlayer, MatPlatform;

	/// <summary>
	/// The constructor's last loop activates every object made through Inactive, in the order they
	/// were made. That order is the order in which their Awake methods run.
	/// </summary>
	List<GameObject> made = new List<GameObject>();

	public Scene() {
		// Clearing the host drops the objects and coroutines of any earlier scene and resets
		// Time.time and Quitting. This gives each new Scene, and so each test, a fresh start.
		Host.Clear();
		MatExit = NewMaterial(new Color(0.8f, 0.8f, 0.2f, 1));
		MatPlayer = NewMaterial(new Color(0.9f, 0.3f, 0.3f, 1));
		MatPlatform = NewMaterial(new Color(0.5f, 0.5f, 0.5f, 1));

		GameObject poolObject = Inactive("platformsPool");
		Pool = poolObject.AddComponent<OPbase>();
		Pool.Sample = NewPlatform("platform");
		Pool.Number = 100;
		// The sample is taken out of the activation list, so the constructor never activates it.
		made.Remove(Pool.Sample);

		Exit = NewPlatform("exit");
		// The exit and the start platform are separate objects outside the pool. Only these flags
		// tell their Platform scripts apart from pooled ones.
		Exit.GetComponent<Platform>().Exit = true;
		StartPlatform = NewPlatform("startPlatform");
		StartPlatform.GetComponent<Platform>().Start = true;

		Bussola = Inactive("bussola");
		GameObject arrows = Inactive("arrows");
		arrows.transform.parent = Bussola.transform;

		GameObject follow = Inactive("posFollow");
		// The rig is tilted 30° down about x. The camera sits 40 units back along that tilt, at
		// (0, 20, -34.64), and looks at the rig's origin.
		follow.transform.rotation = Quaternion.Euler(30, 0, 0);
		GameObject cameraObject = Inactive("mainCamera");
		// The parent is set before the position, so the position is stored relative to the rig and
		// the camera moves and turns with it.
		cameraObject.transform.parent = follow.transform;
		cameraObject.transform.position = follow.transform.rotation * new Vector3(0, 0, -40);
		cameraObject.transform.LookAt(follow.transform.position, Vector3.up);
		MainCamera = cameraObject.AddComponent<Camera>();
		// 30 is the field of view the camera returns to after ResetToTargetPos.
		MainCamera.fieldOfView = 30;
		InputCamera = Inactive("inputCamera").AddComponent<Camera>();
		Fade = Inactive("fade").AddComponent<GUITexture>();
		// The fade starts at half alpha, the value the game's fade-in falls from.
		Fade.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		GameObject managerObject = Inactive("manager");
		PlayerObject = Inactive("player");
		Manager = managerObject.AddComponent<Manager>();
		Manager.Exit = Exit;
		Manager.GuiFade = Fade;
		LevelGenerator generator = managerObject.AddComponent<LevelGenerator>();
		generator.Exit = Exit;
		generator.Player = PlayerObject;
		generator.StartPlatform = StartPlatform;
		generator.Bussola = Bussola;
		generator.PosFollow = follow;
		generator.PlatformsPool = Pool;
		Colors = managerObject.AddComponent<ColorManager>();
		Colors.matExit = MatExit;
		Colors.matPlayer = MatPlayer;
		Colors.matPlatform = MatPlatform;
		Colors.mainCamera = MainCamera;
		Colors.inputCamera = InputCamera;
		managerObject.AddComponent<General>();

		Player = PlayerObject.AddComponent<Player>();
		Player.Bussola = Bussola;
		Player.MatTransf = Inactive("mat").transform;
		Player.BlueArrow = Arrow("BlueArrow", arrows, Vector3.forward);
		Player.YellowArrow = Arrow("YellowArrow", arrows, -Vector3.forward);
		Player.GreenArrow = Arrow("GreenArrow", arrows, -Vector3.right);
		Player.RedArrow = Arrow("RedArrow", arrows, Vector3.right);

		Follow = follow.AddComponent<PositionFollow>();
		Follow.Target = PlayerObject.transform;
		Follow.CameraRef = MainCamera;

		// Wakes each object's behaviours now that every inspector field above has been filled in.
		foreach (GameObject o in made) o.SetActive(true);
	}

	/// <summary>
	/// Runs frames of FrameTime for the given seconds, with the keys and mouse axes held for the first
	/// frame only; stops when the game quits.
	/// </summary>
	public static void Step(float seconds, KeyCode[] keys = null, float mouseX = 0, float mouseY = 0, float wheel = 0) {
		// Quitting is checked before every frame. An Escape in the first frame ends the loop after
		// that frame instead of running the rest of the second.
		for (int i = 0; i < Math.Round(seconds / FrameTime) && !Host.Quitting; i++) {
			if (i == 0) Host.Frame(FrameTime, keys, mouseX, mouseY, wheel);
			else Host.Frame(FrameTime);
		}
	}

	GameObject Inactive(string name) {
		GameObject o = new GameObject(name);
		o.SetActive(false);
		made.Add(o);
		return o;
	}

	GameObject NewPlatform(string name) {
		GameObject o = Inactive(name);
		o.AddComponent<Platform>();
		o.AddComponent<BoxCollider>();
		// Physics.Raycast keeps only boxes whose layer bit is set in its mask. These boxes are
		// found only by a mask that includes bit 9.
		o.layer = 9;
		return o;
	}

	Transform Arrow(string name, GameObject arrows, Vector3 offset) {
		Transform arrow = Inactive(name).transform;
		arrow.parent = arrows.transform;
		// Set after the parent, so this is a world offset. It equals the local one while the
		// compass sits at the origin unrotated.
		arrow.position = offset;
		return arrow;
	}

	static Material NewMaterial(Color color) {
		Material material = new Material();
		material.color = color;
		material.SetColor("_SpecColor", new Color(1, 1, 1, 1));
		material.SetFloat("_Shininess", 0.3f);
		return material;
	}
}
