using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Observer pattern 처럼 작동하는 스크립트.
/// 이 스크립트에 query 하여 각종 값을 가져온다. 필요하다면 Message를 보낸다.
/// 거의 모든 스크립트가 이 스크립트에 접근한다.
/// 즉, 아주아주 중요도가 높은 코드가 있는 스크립트.
/// CharacterController에 주어진 각종 명령은 행동불능으로 상태이상을 직접 관장하고 있다.
/// Awake > OnLevelWasLoaded > Start 의 순서로 첫 로딩이 진행된다.
/// </summary>
public partial class shooterRoot : MonoBehaviour {
	
	string titleSceneName;
	public string VersionNumber;
	internal bool mustCloseCoroutine;

	public Achievements Achievement;
	public UISplashScreen SplashScreen;
	public GameObject OptionMenuObject;
	public GameObject ResetCheck;
	public GameObject CheckBoxObject;
	public GameObject ScreenShotObject;
	public GameObject AskAbyssStart;
	public GameObject LevelUpEffect;
	public GameObject CheatButton;

	internal int MenuDepth;
	internal bool DisplayOptionMenu;
	internal ENUMgameMode GameMode;
	internal bool CheatMenu;
	internal bool OptionMenu;
	internal int doSneakTutorial;
	internal int NowStageLevel;
	internal bool HardMode;

	/// <summary>
	/// Obscured types from Anti-Cheat Toolkit keep their value encoded in memory and convert
	/// implicitly to and from the plain type. The fields below read and write like ordinary ints,
	/// floats, bools and strings.
	/// </summary>
	public ObscuredString RunCode;

	internal int ImHit;
	internal int GrenadeUsed;
	float wi;
	float hei;
	string nowStageName;

	[HideInInspector]internal ObscuredBool StartPatch = false;

	ObscuredBool useAppLicense = true;
	ObscuredBool useGoogleDocsCheck = false;
	
	internal ObscuredInt MAX_STAGE = 46;
	[HideInInspector]internal ObscuredBool Inv = false;

	internal string LanguageName = "Korean"; // English, Korean, Japanese
	internal ObscuredInt LanguageCode = 0; // Korean = 0, English = 1, Japanese = 2
	internal ObscuredInt GraphicOption = 1; // 0 = low, 1 = Medium, 2 = high. iPhone 3G,3GS,4,4S = 0, iPad = 1, iPhone5 = 2, iPhone5S = 3, Android is variable.
	internal ObscuredInt TextureSize = 2; // as above.
	internal ObscuredInt OnlineService = 1; // 0 - local only, 1 - play by persistence sp protocol, 2 - play by exclusive Server
	internal ObscuredBool UseOnlineSave = true;

	public ObscuredBool Valid = false;
	public ObscuredBool LicenseCheck = false;

	// System
	[HideInInspector]internal ObscuredInt SaveIndex = 1;

	// Internal
	[HideInInspector]internal ObscuredInt Damage = 0; // from 0.0 to 1.0 - but if you wish more damage, then... just change here.
	[HideInInspector]internal ObscuredInt Accuracy = 0; // 0.0 ~ 1.0 - closer to 0.0001, always hits center of AimPoint Predication.
	[HideInInspector]internal ObscuredInt Armor = 0; // 0.0 ~ 0.9 - beware that this multiplys to damage.
	[HideInInspector]internal ObscuredInt Speed = 0; // 0.0 ~ - Higher is faster.
	[HideInInspector]internal ObscuredInt DemonHeart = 0; // 0.0 ~ - 0.1 is about okay.
	[HideInInspector]internal ObscuredInt Continue = 1; // 0 = contiue OFF / 1 = continue ON

	[HideInInspector]internal ObscuredInt AbyssStart = 50;
	[HideInInspector]internal ObscuredInt AbyssLevel = 51;
	[HideInInspector]internal ObscuredInt BestAbyssLevel = 50;
	[HideInInspector]internal ObscuredInt SavedAbyssLevel = 50;

	// Dynamic - in game only
	internal ObscuredInt nowStageNumber = 0; // Get stage number! 0 = patch-01 ; 1 = patch-02 ;
	internal ObscuredInt rescueCount = 6;

	internal ObscuredFloat RealDamage = 0f;
	internal ObscuredFloat RealAccuracy = 0f;
	internal ObscuredInt RealMaxHP = 0;
	internal ObscuredFloat RealSpeed = 1.0f;
	internal ObscuredInt ContinueCount = 0;
	internal ObscuredInt AbyssScore = 0;
	internal ObscuredInt AbyssBestScore = 0;

	internal ObscuredFloat StartTime = 0.0f;

	internal bool useVibration = true;
	internal Vector3 FragPosition = new Vector3(0,0,0);

	// Private!!
	internal int latchingFingerL = -1; // Left hand fingerId.
	internal int latchingFingerR = -1; // Right hand fingerId.
	internal int latchingFingerGrenade = -1; // Grenade hand fingerId.
	internal bool canContinue = true; // for emergency.
	internal ObscuredInt MeleeEvent = 0; // for KickReady. if you press up and hold it, KickReady, then MeleeEvent = 1. if you press up and hold it, KickReady, and dash to the enemy, MeleeEvent = 2.

	// Internal
	[HideInInspector]internal Transform myTransform; // transform
	CharacterController charaCon;
	LineRenderer myLineRenderer;
	/// <summary>
	/// Red with zero alpha, so the line starts fully transparent.
	/// </summary>
	Color lineStartColor = new Color(1f, 0f, 0f, 0f);
	int lineStartColorInt = 2;
	
	internal bool GoogleLoggedIn = false;

	// Internal Private
	Vector3 LastMoveDirection = Vector3.forward;
	internal Vector3 moveDirection = Vector3.forward;
	internal string playingActionName = string.Empty;

	// Internal
	[HideInInspector]public SBPC mySBPC; // SweetBread procedural character!
	float MissionPlayTime;

	bool SaveLoaded = false; // warning: saveloaded False instead of True was problem! --> false or true doesn't matters. In Awake, I don't know why but some robots couldn't properly Load. It occurs sometimes.
	internal int DoLatching = 0; // to make sure shoot.
	bool MeleeShoot = false; // to let them know there is more enemy. yet developing...

	Vector2 latchingScreenPointGrenade;

	#region COLLISION_PART
	public LayerMask[] layerMasks;
	#endregion COLLISION_PART

	#region HANDMODE_PART
	internal Transform transform_ShootPivot; // pivot transform, for pivot handling latching part.
	internal AimPoint apH; // Head.
	internal AimPoint apL; // Left.
	internal AimPoint apR; // Right.
	internal RealAimPointPivot rapvH;
	internal RealAimPointPivot rapvL;
	internal RealAimPointPivot rapvR;
	bool nextLockOnIsLeft; // first LockonL, and then LockOnR (Handmode B)
	bool nextLatchIsLeft; // first latchL, and then latchR (Handmode B)
	float timeOfLastLatch;
	#endregion HANDMODE_PART

	#region LOCKON_PART
	float[] timesOfLastNewTouches;
	bool SneakTouched = false;
	#endregion LOCKON_PART

	#region MOVING_PART
	internal bool isMobilePlatform;
	int KeyEvent; // 0 == nothing, 1 == Crouch, 2 == Tumble, 3 == wallMode on, 4 == wallMode off, 5 == weapon change
	internal ObscuredFloat moveSpeed; // in CharacterControllerMove function. affected by moveSpeedForwardParameter, moveSpeedBackwardParameter, moveSpeedSideParameter
	bool moveSpeedIsOutControlled = false;
	bool moveDirectionIsOutControlled = false;
	internal bool lookingRotationIsOutControlled = false;
	internal Vector3 moveDirection_input;
	internal float moveSpeed_input;
	Vector3 moveOtherForce;
	internal Transform DashTarget;
	internal int MobSpawnQueue;
	internal int MobDropQueue;
	float buttonACool = 1f;
	float KickCool = 1f;
	#endregion MOVING_PART

	internal bool isRescueMode = false; // disable analogPad and the Right Stick is camrea pivot.

	#region ANALOG_PART
	internal Vector2 joyLposition;
	internal Vector2 joyRposition;
	internal float joyLSize = 0.14f;
	internal bool isJoyStickPadding = false;
	float joyRPushedTime = 0;
	Vector2 padingScreenPoint = Vector2.zero;
	int joyLFingerId = -1; // Analog pad fingerId.
	Vector2 joyLTouchedPoint = Vector2.zero; // Where the pad finger landed.
	#endregion ANALOG_PART

	#region GRAVITY_PART
	internal bool isRotateAfterAction = false;
	internal Quaternion RotateAfterAction;
	internal bool RotatingCamera;

	#region SP_PART
	internal ObscuredFloat hitPoint = 1f;
	internal ObscuredFloat hitPointMax;
	internal ObscuredFloat addHP; // mobSpawnGate can increase mospMax value.
	internal ObscuredFloat fHitPointMax;
	internal ObscuredFloat fShootAccuracyBase;
	internal ObscuredFloat fHealthRecovery;
	internal ObscuredFloat fMoveSpeedBase;
	internal ObscuredFloat fNoiseReduce;

	internal ObscuredInt KillCounter = 0;

	float timeOf_lastCrime = -10.0f;
	#endregion SP_PART
	#endregion GRAVITY_PART

	#region UI_PART
	internal float holdShootDistanceFactor = 1.0f;
	/// <summary>
	/// -1 means no finger is holding the shoot, using the same convention as the latching fingers.
	/// </summary>
	int holdShootFingerId = -1;
	UISprite myHPUIFilledSprite;
	StringLabel myHPStringLabel;
	internal UISprite hpUIFill;
	internal UILabel hpUILabel;

	#region UI_AEP_PART
	UISprite myAEPUIFilledSprite;
	UISprite myAEPUIFilledSprite2;
	SpotSprite myAEPSpotSprite;
	bool myAEPIsOn = true;
	#endregion UI_AEP_PART

	StringLabel myBulletsStringLabel; // bullets label.
	public StringLabel myCrossLabel; // crosshair label.
	public StringLabel myScoreLabel;
	public UISprite myCrossFill; // crosshair.
	public GameObject DashTargetIcon; // UI Button.
	#endregion UI_PART

	#region VISION_RING_PART
	Transform ring_noiseRange;
	Transform ring_moveDirection;
	Transform ring_shootDirection;
	#endregion VISION_RING_PART

	#region AUDIO_PART
	internal AudioSource myAudio_effect;
	internal AudioSource myAudio_BGM;
	public AudioClip[] audioClips;
	#endregion AUDIO_PART

	#region GUI_PART
	public GUIStyle testGUIStyle;
	public GUIStyle testBGUIStyle;
	#endregion GUI_PART

	#region GRENADE_PART
	internal MobSpawnGate closingSpawnGate;
	GameObject effect_closingSpawnGate;
	internal MvO_Barrel theHidable;
	internal bool isWellHidden;
	internal UIFollowTarget testHidableUIFollowTarget;
	internal bool underTree;
	#endregion GRENADE_PART

	#region BUTTON_M_PART
	sbyte meleeBState;
	sbyte lastMeleeBState = 3;
	Transform meleeBMob;
	Mob lastMeleeBMob;
	float buttonMPressingTime;
	bool buttonMIsPressed;
	Transform target_DashAttack;
	#endregion BUTTON_M_PART

	#region DIE_PART
	internal bool isDead = false;
	bool isQuickNext = false;
	bool isPlayAgain = false;
	bool ClearMenuEnd = false;
	#endregion DIE_PART

	#region TUMBLE_PART
	float timeTo_footstep;
	float fallSpeed; // for exceptional falling with no ground.
	float timeTo_stopExceptionalFalling; // for exceptional falling with no ground.
	bool isFalling = false;
	internal bool DisableContinue;
	#endregion TUMBLE_PART

	#region ANIMATOR_PART
	internal int codeNumberOfAnimator;
	internal bool isTumbling = false;
	internal bool isWallMode = false;
	float timeOf_startWallMode; // we don't allow to toggle quickly.
	#endregion ANIMATOR_PART

	#region SNEAK_PART
	internal bool isSneakMode = false;
	internal bool isSneakDisabled = false;
	bool isSneakCheatMode = false;
	#endregion SNEAK_PART

	#region SHOOT_PART
	internal bool isShootDisabled = false;
	internal bool isShootDisabledB = false;
	internal bool isShootDisabledC = false;

	internal bool isShootMode = true;
	bool isShootModeHead = true;
	bool isShootModeLeft = true;
	bool isShootModeRight = true;

	bool isSetShootModeHeading = false;
	bool isSetShootModeLefting = false;
	bool isSetShootModeRighting = false;

	internal bool isMoving;
	#endregion SHOOT_PART

	#region FRAG_PART
	public GameObject grenade_ob1;
	public GameObject fragRing;
	bool isFragMode = false;

	internal ObscuredInt StageLimit;
	internal ObscuredInt kills;
	
	Vector3 fragPoint = Vector3.zero; // 생각해보니까, 굳이 여러 셋을 저장할 필요가 없더라. 하나만 만들어두고 쓰자.
	bool OutOfStage = true;
	#endregion FRAG_PART

	#region SCREEN_PART
	internal UISprite screenCover; // GUI black
	float toAlpha_BlackScreen;
	float speed_BlackScreen;
	#endregion SCREEN_PART

	#region SCREEN_EFFECT_PART
	public GUITexture flashScreen; // flash texture.
	float reverseHandTimer = 0.0f; // for left-hand mode and others.
	float timeDelayToSwapHand = 0.0f; // for left-hand mode and others.
	#endregion SCREEN_EFFECT_PART

	#region STEALTH_PART
	internal ObscuredFloat noiseRange;
	internal ObscuredFloat wannaNoiseRange;
	#endregion STEALTH_PART

	#region CLAYMORE_DRONE_PART
	public GameObject droneBomb_ob0;
	Vector3 position_PlaceClaymore;
	internal int LandMineCount = 0; // to detect antitouch.
	internal int SeenDrone = 0; // to detect antitouch.
	internal int LaserCount = 0; // to detect antitouch.
	internal int OpenDoorCount = 0; // to detect antitouch.
	#endregion DRONE_PART
	
	#region DISTORTION_PART
	internal bool isDistorted = false;
	bool isDistortedPerfectly = false;
	public Material material_distortion;
	Material[,] myDefaultMaterials;
	#endregion DISTORTION_PART
	int modifyBumpAmt = 0;
	float timeTo_resetModifyBumpAmt = 0.0f;
	
	#region MECANIM_PART
	float velocityToMecanim;
	float velocityToMecanim_ing = 0.0f;
	float movingAngleToAnimator = 0; // 0, 90, 180, 270
	float movingAngleToAnimator_ing = 0; // 0, 90, 180, 270
	Quaternion goingRotationOfCharaCon; // for avoiding playing conflict.
	#endregion MECANIM_PART

	#region STAGE_PART
	string[] stagePhaseSet;
	int stagePhaseNumber;
	internal bool isImmortal = false;
	#endregion STAGE_PART
	
	#region PVP_PART
	internal string[] pvpNames;
	internal int[] pvpLevels;
	#endregion PVP_PART
	
	#region RPG_SOME
	bool isDungeon = false; // is dungeon?
	internal ObscuredInt stageLevelLimit;
	internal ObscuredInt theLevel; // we are using 'level' reserved word. avoid using level! regardless where.
	internal ObscuredInt experiencePoint;
	float meleeDamage; // melee attack and dash attack.
	
	int karmaPoint = 0; // too low -> karmaPenalty
	StringLabel LvStringLabel;
	UISprite LvFilledSprite;
	bool isGuilty = false;
	int karmaPenaltyPoint = 0;
	#endregion RPG_SOME

	/// <summary>
	/// Kept so the running coroutine can be stopped later by its handle.
	/// </summary>
	Coroutine GenerateHP;
	bool TriggeredL;
	bool TriggeredR;
	int previousBGM;
	float previousBGMTime = 0.0f;

	// Tutorial
	bool isUsePickPositionMove;
	internal bool isInputable = false;

	#region CHAT_PART
	int chatCount;
	internal bool isOnStage = false;
	internal bool GameCleared = false;
	#endregion CHAT_PART
	
	internal ObscuredInt bulletsCount; // now
	internal ObscuredInt maxBullet;
	internal ObscuredInt grenadesCount; // now
	internal StringLabel grenadesCountStringLabel;
	internal float timeOf_lastWatched;
	UISprite fragCoolUIFilledSprite;
	SpotSprite fragCoolSpotSprite;
	UISprite sneakCoolUIFilledSprite;
	SpotSprite sneakCoolSpotSprite;
	float fragCool = 1f;
	float sneakCool = 1f;
	UILabel FalseLabel;
	float timeToStopDebuff;
	string effectName_Debuff;
	internal float debuffFlameDamage;
	internal float debuffFlameDestinyDamage;
	internal float BleedingCounter;
	internal float debuffBleedingDamage;
	internal float ParalyzeCounter;
	internal bool isParalized = false;
	internal float debuffGolamFlameDamage;
	internal Mob meleeMob;
	internal int HitExplosion = 0;
	internal bool isHoldShoot = false;
	internal bool isHoldShootDamage;
	internal bool isDebuffed = false;

	internal float holdShootDuration = 0.0f;
	internal float holdShootRate = 0.0f;

	Vector3 pickMoveDirection;
	float pickMoveTime;
	bool isDoOtherForceing;
	Vector3[] forces_DoOtherForce;
	float[] times_DoOtherForce;
	
	Vector3 fragVelocity;
	float fragReachTime;
	Vector3 fragPoint_FragReal;
	Vector3 screenPoint_FragReal;
	public GameObject spotSprite_spotA;
	public GameObject spotSprite_spotB;
	public GameObject spotSprite_fingerA;
	public GameObject[] theSBPCs;
	internal int currentSBPCNumber;
	public GameObject CenterRing;
	internal ChatOnlyEvent thisChatOnlyEvent;
	internal MonoBehaviour externalAutoPlay;
	internal string externalAutoPlayName;
	internal bool DontStopEnding = false;

	internal bool usingController = false;
	GameObject PadIcons;
	/// <summary>
	/// Replaces the current character model with theSBPCs[number], spawned at the player's position
	/// and rotation. The steps run in order: remove the old model, spawn and parent the new one,
	/// prepare it, retarget the camera, and apply parameters last.
	/// </summary>
	void SetMySBPC(int number) {
		if (mySBPC != null) {
			RemoveMySBPC();
		}

		// The old model has already been removed by this point, so an index outside theSBPCs
		// throws here and leaves the player with no model, and with the camera and aim pivot
		// following the player and shoot pivot transforms.
		GameObject GOsbpc = Instantiate(theSBPCs[number], myTransform.position, myTransform.rotation) as GameObject;
		GOsbpc.transform.parent = myTransform;
		mySBPC = GOsbpc.GetComponent<SBPC>();
		// Runs straight after the spawn, so whatever it records comes from the new model and not
		// the one just destroyed.
		SaveDefaultMaterials();
		mySBPC.myRagdollControl.MakeMonster();
		// All three shoot-mode slots, 0 to 2, are switched on with zero for both float arguments.
		// A mode left off on the previous model does not carry over.
		SetShootMode(0, true, 0.0f, 0.0f);
		SetShootMode(1, true, 0.0f, 0.0f);
		SetShootMode(2, true, 0.0f, 0.0f);
		// The camera root and the aim pivot's follower both track the new model's chest bone from
		// here. RemoveMySBPC must undo this before the model is destroyed.
		followingCameraRoot.theTarget = mySBPC.chestBoneTransform;
		rapvH.transform.parent.GetComponent<SimpleFollow>().theTarget = mySBPC.chestBoneTransform;
		// Called last, after the model, its shoot modes and the camera targets are all in place.
		SetParameters();
	}
	/// <summary>
	/// Expects mySBPC to be set, because it dereferences it without a check. SetMySBPC only calls
	/// it after a null test.
	/// </summary>
	void RemoveMySBPC() {
		// Both followers are pointed back at player-owned transforms before the model is
		// destroyed. Otherwise they would keep following a chest bone that goes away with the
		// model.
		followingCameraRoot.theTarget = myTransform;
		rapvH.transform.parent.GetComponent<SimpleFollow>().theTarget = transform_ShootPivot;
		Destroy(mySBPC.gameObject);
		// A full collection and an asset unload run on every model swap. Both can take long enough
		// to stall that frame.
		System.GC.Collect();
		mySBPC = null;
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// LicenseCheck is set on the coroutine's first step, before the wait. When Valid is false,
	/// LicenseCheck keeps whatever value it had.
	/// </summary>
	IEnumerator QuitTimer() {
		if (Valid) {
			LicenseCheck = true;
		}
		yield return new WaitForSeconds(1f);
	}

	#region KillMeGun
	internal Gun killMeGun;
    #region SimpleControl_Melee

	float VibStrengthL = 1.0f;
	float VibStrengthR = 1.0f;
	bool isVibrate = false;

	float VibTimer;
	#endregion SimpleControl_Melee

	Vector3 attackerPosition_HitNormal;

	Vector3 centerOfPower_HitKnockBack;
	float power_HitKnockBack;

	Vector3 centerOfPower_KnockDown;
	float power_KnockDown;


	Vector3 pushDirection_HitByBeastRush;

	bool isNoHeal;
	float timeToRegenerateHPAgain;

	internal bool inFaint;
	int myLifeCount;

	#endregion KillMeGun

	#region GroundCheck
	Vector3 centerOfPower_KnockBack;
	float power_KnockBack;
	float biteDuration_BoomUpByBeast;
	Vector3 throwDirection_BoomUpByBeast;
	#endregion GroundCheck

	#region IsDrown
	private bool isDrown;
	#endregion IsDrown

	/// <summary>
	/// A byte holds 0 to 255, and unchecked C# arithmetic wraps past 255 back to 0.
	/// </summary>
	byte count_BGMFadeIn;

	bool isLeviathanShowTime;

	/// <summary>
	/// Key counts are bytes, so each stays within 0 to 255.
	/// </summary>
	internal byte mustHaveKeysCount;
	internal byte haveKeysCount;

	#region THE_ONE
	[SerializeField]
	public theOne one;
	#endregion THE_ONE

	#region SCOUTER
	internal Scouter myScouter;
	#endregion SCOUTER

	float timeTo_SwapCameraRootAnchor;

	#region MENU_PART
	internal StringLabel Quest;
	string getItemIconName;
	string getItemQuantityText;
	string getItemComment;
	int getItemSoundNumber;
	UILabel popupMessage;
	Coroutine popUp;
	internal NGUIPanel panel__Public;
	internal NGUIPanel panel__Play;
	internal NGUIPanel panel_TitleMenuA;
	internal NGUIPanel panel_TitleMenuB;
	internal NGUIPanel panel_GameOverMenu;
	NGUIPanel panel_PauseMenu;
	internal NGUIPanel jtjPanel;
	public UISprite AimRing;
	public UISprite ShootRing;
	public Click_Beat LockOnRing;
	internal SpotSprite currentSubMenuButton;
	SpotSprite currentSubMenuPreview;
	bool isTestButton;
	string playSceneName;
	public GameObject[] testGOs;
	/// <summary>
	/// Menu states and numbers start at -1, which lies outside any array index.
	/// </summary>
	sbyte gameOverMenuState = -1;
	sbyte pauseMenuState = -1;
	int cheatMenuNumber = -1;
	int optionMenuNumber = -1;
	#endregion MENU_PART

	#region TUTORIAL_PART
	int chatterNumber;
	public string[] texts;
	public bool isSkipTutorialMessage;
	TypewriterEffectB talkLabelEffect;
	int RecentChatterNumer;
	StringStore chatData;
	public Color color_agentChatColor;
	public Color color_operaterChatColor;
	bool isTumbleTesting;
	internal bool isLockOnTesting;
	bool isFragTesting;
	internal Transform fragTestTargetTransform;
	bool isHideInObjectTesting;
	bool isSneakTesting;
	bool isKickTesting;
	bool onTutorial;
	public Coroutine checkKills;
	public Coroutine checkKeys;
	public Coroutine checkSwitchs;
	public Coroutine checkGates;
	Coroutine delayRun;
	Coroutine chat;
	string autoPlayCodeB = string.Empty;
	ExternalAutoPlay autoPlayCodeD;
	bool key0MessageIsDone;
	bool key1MessageIsDone;
	public bool isAllSkipping;
	internal bool isAutoPlaying;
	internal bool isAutoPlaySkipping;
	internal bool isAutoPlayAuto;
	internal bool isAutoPlayVerySkipping;
	internal bool mustStopMobs;
	internal Effect_glowSomethingB effect_glowSomething;
	internal GameObject goLeviathan;
	internal GameObject goLeviathanWarningFish;
	public Vector3[] positionsForAutoPlay;
	internal bool isFoundOneOfNiceBoat;
	internal bool isKeepOutControl;
	#endregion TUTORIAL_PART

	// camera
	internal Transform cameraPivot;
	internal bool cameraPivotisOutControlled;
	internal float cameraPivotRotateSpeed;
	bool cameraPivotMustRotateUp;
	bool cameraPivotMustRotateDown;

	internal Transform cameraCenter;
	internal float cameraCenterDistance;
	
	CameraTilt theCameraTilt;
	internal SimpleFollow followingCameraRoot;

	internal bool followingCameraRootIsOutControlled;

	internal string debugMessage;

	// 시간 보정.
	float debug_heapOfDeltaTimes;
	/// <summary>
	/// A short holds at most 32767. Unchecked C# addition wraps past that to a negative value.
	/// </summary>
	short debug_addCountOfDeltaTimes;

	/// <summary>
	/// Caches the camera transforms that SetMySBPC and RemoveMySBPC use. The class summary says
	/// this runs before OnLevelWasLoaded and Start on first load.
	/// </summary>
	void Awake() {

		// Cached here because SetMySBPC reads it for spawn position, rotation and parenting.
		myTransform = transform;

		// GameObject.Find only sees active objects. If no active object is named CameraRoot, or it
		// has no direct child CameraPivot, this line throws and every camera field stays null.
		cameraPivot = GameObject.Find ("CameraRoot").transform.Find("CameraPivot");
		cameraCenter = cameraPivot.transform.Find ("TiltX/TiltY/CameraCenter");

		// CameraPivot was found as a direct child of CameraRoot, so its parent is CameraRoot, and
		// this is CameraRoot's SimpleFollow.
		followingCameraRoot = cameraPivot.parent.GetComponent<SimpleFollow>();
		// GetComponentInChildren also checks cameraPivot itself, returns the first match, and
		// skips inactive children by default.
		theCameraTilt = cameraPivot.GetComponentInChildren<CameraTilt>();
	}
}
