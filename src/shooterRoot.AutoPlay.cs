/*
 * Runs the scripted sequences of the shooter: timed chat bubbles, tutorial pauses that wait for
 * the player to do a move, polling coroutines that fire an ExternalAutoPlay once a stage goal is
 * met, the AutoPlay coroutine that takes control from the player for named events, and small
 * tweens for walls, rotation and lights. Most coroutines poll once per frame or once per second,
 * and they end early when mustCloseCoroutine is set. AutoPlay is started and stopped by its string
 * name, and it owns isAutoPlaying, isImmortal and mustStopMobs for as long as it runs. Chat reads
 * isAutoPlayAuto and isAutoPlaySkipping to decide how long each bubble stays open. autoPlayCodeB
 * holds at most one delayed tutorial code, and while it is set new autoplays and tutorials are
 * refused.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SocialPlatforms;
using System;

public partial class shooterRoot : MonoBehaviour
{
    /// <summary>
    /// チャットメッセージ
    /// </summary>
    public IEnumerator Chat(string text, float delay)
    {
        // While autoplay is being skipped, no bubble is shown at all.
        if (isAutoPlaySkipping)
        {
            yield break;
        }
        // The ChatName store is read as pairs: even entries are names to search for and odd
        // entries are the chatter numbers they map to.
        string[] chatNames = GameObject.Find("TextDatas/ChatName").GetComponent<StringStore_Google>().strings();

        // The placeholder is replaced before the bracket test below, so a text whose only bracket
        // was this placeholder keeps its full length.
        text = ReplaceString(text, "[agName]", "KALI");
        if (text.Contains("["))
        {
            // The first pair whose even entry occurs in the text wins. With chatNames [n0, v0, n1,
            // v1] and a text containing n1, chatterNumber becomes 3. It stays 0 when no name
            // matches.
            chatterNumber = 0;
            for (int a = 0; a < chatNames.Length / 2; a++)
            {
                if (text.Contains(chatNames[a * 2]))
                {
                    chatterNumber = (a * 2) + 1;
                    break;
                }
            }
            // Everything from the first "[" on is cut off, so the speaker tag never shows in the
            // bubble.
            text = text.Remove(text.IndexOf("["));
        }

        // PresetTalkBox lays the text out in the hidden FalseLabel first, so its height can size
        // the real box before it opens.
        yield return StartCoroutine(PresetTalkBox(FalseLabel, text));
        // For example, a 60-pixel label gives a box height of 210, and the box grows to it from
        // the closed height of 131.
        int Height = FalseLabel.height + 150;
        panel__Public.wigets[2].SetActive(true);

        if (isAutoPlayAuto)
        {
            // The Auto button sprite shows the current mode: slice 01 while auto is on, slice 02
            // while it is off. If the button object is not found, the coroutine ends here and the
            // box does not open.
            GameObject AutoBtn = GameObject.Find("BackgroundAuto");

            if (AutoBtn != null)
            {
                AutoBtn.GetComponent<UISprite>().spriteName = "Item_Button_01_Slice";
            }
            else
            {
                yield break;
            }
        }
        else
        {
            GameObject AutoBtn = GameObject.Find("BackgroundAuto");

            if (AutoBtn != null)
            {
                AutoBtn.GetComponent<UISprite>().spriteName = "Item_Button_02_Slice";
            }
            else
            {
                yield break;
            }
        }



        SetTweenHeight(panel__Public.wigets[2].transform.Find("Sprite_talkBox").GetComponent<TweenHeight>(), 131, Height, 0.2f);
        SetTweenAlpha(panel__Public.wigets[2].transform.Find("Sprite_talkBox").GetComponent<TweenAlpha>(), 0f, 1f, 0.2f);
        // The wait matches the 0.2 s open tween, so the text and sound start only once the box is
        // fully open.
        yield return new WaitForSeconds(0.2f);

        myAudio_effect.PlayOneShot(audioClips[17]);
        SetTalkBox(text, true);

        // In auto mode a short or negative delay becomes 3 s. Because of this, auto mode always
        // reaches the tap-wait branch below with minDelay at 0.2.
        if (isAutoPlayAuto && delay < 1f)
        {
            delay = 3f;
        }





        // A positive delay outside auto mode keeps the bubble open for exactly that time and
        // ignores taps.
        if (delay > 0f && !isAutoPlayAuto)
        {
            yield return new WaitForSeconds(delay);
        }
        else if (!isAutoPlaySkipping)
        {
            float minDelay = 0.2f;
            // A negative delay sets the minimum time the bubble stays open before a tap can close
            // it. For example, -1.5 gives 1.5 s. Values from -0.2 to 0 keep the 0.2 s floor.
            if (delay < -0.2f)
            {
                minDelay = delay * -1f;
            }
            yield return new WaitForSeconds(minDelay);

            float nowTime = 0f;
            // The loop ends on a tap, when autoplay stops or is skipped, or when
            // mustCloseCoroutine is set. Each frame it also refreshes the Auto button so that a
            // mode switch during the wait shows at once.
            while (!isAutoPlaySkipping && (!IsTapForAutoPlay() && isAutoPlaying))
            {
                nowTime += Time.deltaTime;

                if (isAutoPlayAuto)
                {
                    GameObject AutoBtn = GameObject.Find("BackgroundAuto");

                    if (AutoBtn != null)
                    {
                        AutoBtn.GetComponent<UISprite>().spriteName = "Item_Button_01_Slice";
                    }
                    else
                    {
                        yield break;
                    }
                    // In auto mode the bubble closes by itself about 2 s after the minimum wait,
                    // unless a tap comes first.
                    if (nowTime > 2f)
                    {
                        break;
                    }
                }
                else
                {
                    GameObject AutoBtn = GameObject.Find("BackgroundAuto");

                    if (AutoBtn != null)
                    {
                        AutoBtn.GetComponent<UISprite>().spriteName = "Item_Button_02_Slice";
                    }
                    else
                    {
                        yield break;
                    }
                    // In manual mode the timer is reset every frame, so only a tap or a flag can
                    // end the wait.
                    nowTime = 0f;
                }

                if (mustCloseCoroutine)
                {
                    break;
                }
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(0.01f);
        }

        // The close mirrors the open: the height goes back to 131 and the alpha to 0 over the same
        // 0.2 s.
        SetTweenHeight(panel__Public.wigets[2].transform.Find("Sprite_talkBox").GetComponent<TweenHeight>(), Height, 131, 0.2f);
        SetTweenAlpha(panel__Public.wigets[2].transform.Find("Sprite_talkBox").GetComponent<TweenAlpha>(), 1f, 0f, 0.2f);

        // The speaker of this bubble is recorded before the box is cleared.
        RecentChatterNumer = chatterNumber;
        SetTalkBox(text, false);
        yield return new WaitForSeconds(0.2f);

        panel__Public.wigets[2].SetActive(false);
    }

    public string ReplaceString(string text, string before, string after)
    {
        text = text.Replace(before, after);
        return text;
    }

    /// <summary>
    /// チャットメッセージ用フォントサイズ調整
    /// </summary>
    private int CalculateFontSize(int size)
    {
        // Integer arithmetic scales a size given for a 200-pixel-wide screen. For example, size 10
        // on a 1080-pixel screen gives 10*1080/200 = 54.
        return (size * Screen.width) / 200;
    }

    private bool FragTestIsWellDone()
    {
        // With no target assigned, the test counts as passed.
        if (fragTestTargetTransform == null)
        {
            return true;
        }

        Vector3 NowPosition = fragTestTargetTransform.position;
        // Both heights are zeroed, so only the horizontal distance counts. The test passes while
        // the target is within 2 units of fragPoint on the ground plane.
        NowPosition.y = 0f;
        Vector3 OrigPosition = fragPoint;
        OrigPosition.y = 0f;

        if (Vector3.Distance(NowPosition, OrigPosition) < 2f)
        {
            return true;
        }
        return false;
    }

    internal IEnumerator PauseWhile(byte codeNumber)
    {
        // Once the player has chosen to skip tutorials, none of these pauses blocks the script.
        if (isSkipTutorialMessage)
        {
            yield break;
        }
        // onTutorial stays true for the whole wait and is cleared after the switch, even when
        // mustCloseCoroutine ends the wait early.
        onTutorial = true;

        switch (codeNumber)
        {
            case 1:
                // Code 1 waits until the left joystick leaves its rest position. Codes 2 to 7
                // raise a test flag and wait until something else clears it. Any other code falls
                // through and returns at once.
                while (joyLposition == Vector2.zero)
                {
                    if (mustCloseCoroutine)
                    {
                        break;
                    }
                    yield return null;
                }
                break;
            case 2:
                isTumbleTesting = true;
                while (isTumbleTesting)
                {
                    if (mustCloseCoroutine)
                    {
                        break;
                    }
                    yield return null;
                }
                break;
            case 3:
                isLockOnTesting = true;
                while (isLockOnTesting)
                {
                    if (mustCloseCoroutine)
                    {
                        break;
                    }
                    yield return null;
                }
                break;
            case 4:
                isFragTesting = true;
                while (isFragTesting)
                {
                    if (mustCloseCoroutine)
                    {
                        break;
                    }
                    yield return null;
                }
                break;
            case 5:
                isHideInObjectTesting = true;
                while (isHideInObjectTesting)
                {
                    if (mustCloseCoroutine)
                    {
                        break;
                    }
                    yield return null;
                }
                break;
            case 6:
                isSneakTesting = true;
                while (isSneakTesting)
                {
                    if (mustCloseCoroutine)
                    {
                        break;
                    }
                    yield return null;
                }
                break;
            case 7:
                isKickTesting = true;
                while (isKickTesting)
                {
                    if (mustCloseCoroutine)
                    {
                        break;
                    }
                    yield return null;
                }
                break;
        }
        onTutorial = false;
    }

    private bool IsPausedByTutorial()
    {
        // Skipping is one-way: the skip flag is set and its button hidden before the test flags
        // are checked.
        isSkipTutorialMessage = true;
        panel__Public.wigets[0].transform.Find("ButtonSet_skipTutorial").gameObject.SetActive(false);

        // Clearing every test flag releases whichever PauseWhile loop is waiting. The return value
        // tells the caller whether a tutorial pause was actually active.
        if (isTumbleTesting || isLockOnTesting || isFragTesting || isHideInObjectTesting || isSneakTesting || isKickTesting)
        {
            isTumbleTesting = false;
            isLockOnTesting = false;
            isFragTesting = false;
            isHideInObjectTesting = false;
            isSneakTesting = false;
            isKickTesting = false;
            return true;
        }
        return false;
    }

    public void StopGameCoroutines()
    {
        // Each handle is checked first because a check coroutine may never have been started.
        if (checkKills != null)
        {
            StopCoroutine(checkKills);
        }
        if (checkKeys != null)
        {
            StopCoroutine(checkKeys);
        }
        if (checkSwitchs != null)
        {
            StopCoroutine(checkSwitchs);
        }
        if (checkGates != null)
        {
            StopCoroutine(checkGates);
        }
    }

    /// <summary>
    /// Polls once per second. The follow-up runs when the kill target is reached, or when spawning
    /// finished more than 2 s ago, the stage is at peace and the player is still alive.
    /// </summary>
    public IEnumerator RepeatCheckKills(int killsMax, ExternalAutoPlay thisExternalAutoPlay)
    {
        while (true)
        {
            if (kills >= killsMax)
            {
                thisExternalAutoPlay.Do();
                yield break;
            }

            if (one.oneMobsManager.isFinishedSpawn
                    && Time.time > one.oneMobsManager.FinishedTime + 2f
                    && theOne.oneThis.oneMobsManager.IsPeace()
                    && hitPoint > 0f
                    && !isDead)
            {
                thisExternalAutoPlay.Do();
                yield break;
            }

            // A forced close leaves the loop without running the follow-up.
            if (mustCloseCoroutine)
            {
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Polls once per second until KeyEvent equals KeyNum, then runs the follow-up once.
    /// </summary>
    public IEnumerator RepeatCheckKeys(int KeyNum, ExternalAutoPlay thisExternalAutoPlay)
    {
        while (true)
        {
            if (KeyEvent == KeyNum)
            {
                thisExternalAutoPlay.Do();
                yield break;
            }

            if (mustCloseCoroutine)
            {
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// The first poll comes after WaitSec. Four gates left sets MobSpawnQueue to 1. Two gates left
    /// sets it to 2 and stops the polling. Any other count leaves the queue unchanged.
    /// </summary>
    public IEnumerator RepeatCheckGatesSpawn(float WaitSec)
    {
        yield return new WaitForSeconds(WaitSec);

        while (true)
        {
            MobSpawnGate[] gates = GameObject.Find("Mobs").GetComponentsInChildren<MobSpawnGate>();

            if (gates.Length == 4)
            {
                MobSpawnQueue = 1;
            }
            if (gates.Length == 2)
            {
                MobSpawnQueue = 2;
                yield break;
            }
            if (mustCloseCoroutine)
            {
                yield break;
            }

            yield return new WaitForSeconds(1f);
        }
    }

    public IEnumerator RepeatCheckGatesSpawnAbyss(float WaitSec)
    {
        yield return new WaitForSeconds(WaitSec);
        // prevGateCount starts at 0, so the first poll with any gates already triggers a fog fade.
        int prevGateCount = 0;
        Color OrigColor = RenderSettings.fogColor;
        Color NowColor = OrigColor;
        Color TargetColor = OrigColor;

        while (true)
        {
            MobSpawnGate[] gates = GameObject.Find("Mobs").GetComponentsInChildren<MobSpawnGate>();

            if (gates.Length == 4)
            {
                MobSpawnQueue = 1;
            }
            if (gates.Length == 2)
            {
                MobSpawnQueue = 2;
                yield break;
            }

            if (prevGateCount != gates.Length)
            {
                // The fog moves toward a fixed color as gates are destroyed. t = gates.Length/8,
                // so 8 gates keep the original fog and 4 gates give the halfway mix. The
                // gate-count checks above stop polling at 2 gates, so at the lowest the mix
                // reached here is a quarter of the original.
                TargetColor = Color.Lerp(new Color(0.3607f, 0.2314f, 0.2118f), OrigColor, gates.Length / 8f);
                prevGateCount = gates.Length;
                // The fade starts from the current fog color, so an unfinished earlier fade
                // carries on smoothly. Each fade takes about one second of frames.
                NowColor = RenderSettings.fogColor;
                for (float a = 0f; a < 1f; a += Time.deltaTime)
                {
                    RenderSettings.fogColor = Color.Lerp(NowColor, TargetColor, a);
                    yield return null;
                }
            }


            if (mustCloseCoroutine)
            {
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public IEnumerator RepeatCheckGates(float WaitSec, ExternalAutoPlay thisExternalAutoPlay)
    {
        yield return new WaitForSeconds(WaitSec);

        while (true)
        {
            MobSpawnGate[] gates = GameObject.Find("Mobs").GetComponentsInChildren<MobSpawnGate>();
            // The follow-up needs both conditions: every spawn gate is gone and no mobs are
            // active.
            if (gates.Length == 0 && theOne.oneThis.oneMobsManager.IsPeace())
            {
                thisExternalAutoPlay.Do();
                yield break;
            }

            if (mustCloseCoroutine)
            {
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public IEnumerator RepeatCheckSwitch(int SwitchCount, ExternalAutoPlay thisExternalAutoPlay)
    {
        // checkCount holds the highest number of switches already reported, so the quest text is
        // rewritten only when the count rises.
        int checkCount = 0;
        int nowCount = 0;

        while (true)
        {
            SwitchManager switchManager = GameObject.Find("Switchs").GetComponent<SwitchManager>();
            bool allSwitchesOn = true;
            nowCount = 0;
            // Switch slots 1 to SwitchCount are checked. Slot 0 of EventSwitch is not read.
            for (int a = 1; a < SwitchCount + 1; a++)
            {
                UnityEngine.Debug.Log("SwitchNum = " + a);
                if (switchManager.EventSwitch[a])
                {
                    UnityEngine.Debug.Log("SwitchNum = " + a + " = true");
                    nowCount++;
                }
                else
                {
                    UnityEngine.Debug.Log("SwitchNum = " + a + " = false");
                    allSwitchesOn = false;
                }

                // This check runs inside the loop, so the text can change more than once in one
                // pass. If switches 1 and 3 of 3 are on and none were reported yet, it shows 1/3
                // at slot 1 and then 2/3 at slot 3.
                if (nowCount > checkCount)
                {
                    System.Text.StringBuilder SB = new System.Text.StringBuilder();
                    SB.Append(GameObject.Find("TextDatas/Mission").GetComponent<StringStore_Google>().strings()[21]);
                    SB.Append(" (");
                    SB.Append(nowCount);
                    SB.Append("/");
                    SB.Append(SwitchCount);
                    SB.Append(")");

                    SetQuest(SB.ToString());
                    checkCount = nowCount;
                }
            }

            if (allSwitchesOn)
            {
                thisExternalAutoPlay.Do();
                yield break;
            }

            if (mustCloseCoroutine)
            {
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    internal void StopDelayAutoPlay()
    {
        // Only the last DelayRun started through WaitAndAutoPlay is tracked, so at most one
        // delayed follow-up is pending.
        if (delayRun != null) StopCoroutine(delayRun);
    }

    internal void WaitAndAutoPlay(ExternalAutoPlay thisExternalAutoPlay, float delay)
    {
        StopDelayAutoPlay();
        delayRun = StartCoroutine(DelayRun(thisExternalAutoPlay, delay));
    }

    /// <summary>
    /// The time is checked once per second, so the real wait rounds up to whole seconds. A delay of
    /// 2.5 fires after about 3 s. When mustCloseCoroutine ends the loop, Do still runs afterwards.
    /// </summary>
    private IEnumerator DelayRun(ExternalAutoPlay thisExternalAutoPlay, float delay)
    {
        float targetTime = Time.time + delay;

        while (Time.time < targetTime)
        {
            if (mustCloseCoroutine)
            {
                break;
            }
            yield return new WaitForSeconds(1f);
        }
        thisExternalAutoPlay.Do();
    }

    private void StartAutoPlayInvoke()
    {
        if (autoPlayCodeD != null)
        {
            // The field is cleared before Do runs, so Do can queue a new follow-up without it
            // being wiped.
            ExternalAutoPlay queuedAutoPlay = autoPlayCodeD;
            autoPlayCodeD = null;
            queuedAutoPlay.Do();
        }
    }

    public bool StartTutorial(string code, float delay)
    {
        // A tutorial starts only on a regular stage with no active mobs and no other tutorial
        // waiting.
        if (!isOnStage)
        {
            return false;
        }
        if (isDungeon)
        {
            return false;
        }
        if (one.oneMobsManager != null && !one.oneMobsManager.IsPeace())
        {
            return false;
        }
        if (autoPlayCodeB != string.Empty)
        {
            return false;
        }
        // The ObscuredPrefs key marks the tutorial as seen. It is written before the tutorial
        // runs, so each code starts this way only once until the key is deleted.
        if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(code))
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(code, 0);
            autoPlayCodeB = code;
            // Invoke calls StartAutoPlayB by name after the delay. Until then, autoPlayCodeB
            // blocks StartAutoPlay and further StartTutorial calls.
            Invoke("StartAutoPlayB", delay);
            return true;
        }
        return false;
    }

    private void ClearTutorialLog()
    {
        // The karma points are reset together with the tutorial marks below, so those tutorials
        // can trigger again.
        SetKarmaPoint(0);

        // The loop count must match the number of cases. The keys are deleted exactly as written,
        // with their ampersands.
        for (int a = 0; a < 7; a++)
        {
            string tutorialName = string.Empty;

            switch (a)
            {
                case 0:
                    tutorialName = "tt_hideInObject";
                    break;
                case 1:
                    tutorialName = "tt_karma&tt_melee";
                    break;
                case 2:
                    tutorialName = "tt_karmaGuilty";
                    break;
                case 3:
                    tutorialName = "tt_spawnGate";
                    break;
                case 4:
                    tutorialName = "tt_stage3-1&tt_sneak";
                    break;
                case 5:
                    tutorialName = "tt_stage3-2";
                    break;
                case 6:
                    tutorialName = "tt_stage3-3Clear";
                    break;
            }

            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(tutorialName))
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(tutorialName);
            }
        }
    }

    private IEnumerator WarningExitDoor(Color color, byte number, bool isSound)
    {
        // Lights the door lamp in the given color and pulses it number times: 0.4 s up to
        // intensity 8, then 0.4 s back down. The sound plays at each peak.
        Light thisLight = RandomStage.exitDoor.transform.Find("light").light;
        thisLight.color = color;
        for (int a = 0; a < number; a++)
        {
            float delay = 0.4f;
            for (float b = 0f; b < delay; b += Time.deltaTime)
            {
                thisLight.intensity = (8f * b) / delay;
                yield return null;
            }
            if (isSound)
            {
                myAudio_effect.PlayOneShot(one.audioClips[4]);
            }
            for (float b = 0f; b < delay; b += Time.deltaTime)
            {
                thisLight.intensity = (8f * (delay - b)) / delay;
                yield return null;
            }
            if (mustCloseCoroutine)
            {
                break;
            }
        }
        // The lamp ends dark, even if mustCloseCoroutine stops it mid-pulse.
        thisLight.intensity = 0f;
    }

    private void StopAutoPlay()
    {
        isAutoPlaying = false;
        mustStopMobs = false;
        SetTalkBox(string.Empty, false);
        panel__Public.wigets[2].SetActive(false);
        // Stopping by name works only because StartAutoPlay starts AutoPlay by its string name.
        // When stopped this way, the resets at the end of AutoPlay do not run.
        StopCoroutine("AutoPlay");
    }

    public void StartAutoPlay(string code)
    {
        // A request is dropped while an autoplay runs or a delayed tutorial waits. It is not
        // queued.
        if (isAutoPlaying)
        {
            return;
        }
        if (autoPlayCodeB != string.Empty)
        {
            return;
        }
        StopAllAction();
        CenterRing.SetActive(false);
        isAutoPlayAuto = false;
        // AutoPlay is started by name so that StopAutoPlay can stop it with
        // StopCoroutine("AutoPlay").
        StartCoroutine("AutoPlay", code);
    }

    private void StartAutoPlayB()
    {
        // The pending code is taken and cleared first, because StartAutoPlay refuses to run while
        // autoPlayCodeB is set.
        string code = autoPlayCodeB;
        autoPlayCodeB = string.Empty;
        // A tutorial that another autoplay keeps from starting may run again later.
        if (isAutoPlaying)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(code);
        }
        StartAutoPlay(code);
    }

    private IEnumerator AutoPlay(string code)
    {
        // A collection is forced while the player has no control.
        GC.Collect();


        isImmortal = true;
        isAutoPlaying = true;
        mustStopMobs = true;

        // When everything is being skipped, the Chat calls in this run show no bubbles.
        isAutoPlaySkipping = isAllSkipping;

        UpdateKeyUI();
        OutControl(true);
        // A case sets isKeepOutControl to keep the player locked after the run, as the randomExit
        // clear path does.
        isKeepOutControl = false;

        switch (code)
        {
            case "randomExit":

                // The exit reacts only when no mobs are active. Otherwise the case ends and
                // control returns at once.
                if (one.oneMobsManager.IsPeace())
                {
                    string[] chatTexts = one.transform.Find("TextDatas/RandomStage").GetComponent<StringStore_Google>().strings();

                    lookingRotationIsOutControlled = false;
                    moveSpeed = 0f;

                    bool isClear = false;

                    // There are four outcomes: no keys are required, no key is held, too few keys
                    // are held, or enough keys are held. Only the first and last clear the stage.
                    if (mustHaveKeysCount == 0)
                    {
                        yield return StartCoroutine(Chat(chatTexts[10], 0f));
                        yield return StartCoroutine(Chat(chatTexts[11], 0f));
                        isClear = true;
                    }
                    else if (haveKeysCount == 0)
                    {
                        // The red warning runs beside the chat. The missing-key messages show only
                        // once per flag, and the last one is started without waiting.
                        StartCoroutine(WarningExitDoor(Color.red, 2, true));
                        if (!key0MessageIsDone)
                        {
                            key0MessageIsDone = true;
                            yield return new WaitForSeconds(0.6f);
                            yield return StartCoroutine(Chat(chatTexts[10], 0f));
                            StartCoroutine(Chat(chatTexts[12], 2f));
                        }
                    }
                    else if (haveKeysCount < mustHaveKeysCount)
                    {
                        StartCoroutine(WarningExitDoor(Color.red, 2, true));
                        if (!key1MessageIsDone)
                        {
                            key1MessageIsDone = true;
                            yield return new WaitForSeconds(0.6f);
                            StartCoroutine(Chat(chatTexts[13], 2f));
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(Chat(chatTexts[14], 0f));
                        isClear = true;
                    }

                    if (isClear)
                    {
                        GetExperiencePoint(100 * RandomStage.stageLevel);

                        AbyssLevel++;
                        if (GameMode == ENUMgameMode.Abyss)
                        {
                            // For example, at stageLevel 25 with 100 s since StartTime: 5*10 = 50,
                            // plus (int)((300-100)*0.01*25) = 50, gives 100. The time bonus turns
                            // negative after 300 s, so the floor of (stageLevel-20)*5, which is 25
                            // here, can apply.
                            ObscuredInt AddScore = (RandomStage.stageLevel - 20) * 10;
                            AddScore = AddScore + (int)((300 - Time.time + StartTime) * 0.01f * RandomStage.stageLevel);
                            if (AddScore < (RandomStage.stageLevel - 20) * 5)
                            {
                                AddScore = (RandomStage.stageLevel - 20) * 5;
                            }
                            GetAbyssScore(AddScore);

                            // The best score combines the run score with 10000 per level gained
                            // since AbyssStart. It is submitted only when it beats the stored
                            // best.
                            if (((int)AbyssScore + (((int)AbyssLevel - (int)AbyssStart) * 10000)) > AbyssBestScore)
                            {
                                AbyssBestScore = (int)AbyssScore + (((int)AbyssLevel - (int)AbyssStart) * 10000);
                                SubmitScore(AbyssBestScore);

                            }
                        }

                        SetStageLevel(AbyssLevel);
                        if (AbyssLevel > BestAbyssLevel)
                        {
                            BestAbyssLevel = AbyssLevel;
                        }

                        // The door reference is looked up again if RandomStage does not hold it.
                        if (RandomStage.exitDoor == null)
                        {
                            RandomStage.exitDoor = GameObject.Find("Exit").transform.Find("door").gameObject;
                        }
                        Animation[] exitDoorAnimations = RandomStage.exitDoor.GetComponentsInChildren<Animation>();
                        myAudio_effect.PlayOneShot(audioClips[23]);
                        StartCoroutine(WarningExitDoor(Color.green, 1, false));
                        yield return new WaitForSeconds(1f);
                        for (int a = 0; a < exitDoorAnimations.Length; a++)
                        {
                            exitDoorAnimations[a].Play();
                        }
                        yield return new WaitForSeconds(0.6f);
                        // The door collider is turned off only after the open animations have had
                        // 0.6 s, and then the player walks toward the door's parent.
                        RandomStage.exitDoor.transform.Find("collider").gameObject.SetActive(false);

                        moveDirection = SetDirection((exitDoorAnimations[0].transform.parent.position - myTransform.position), true);

                        moveSpeed = 2.4f;
                        followingCameraRootIsOutControlled = true;
                        followingCameraRoot.smoothFollow = 1f;

                        yield return new WaitForSeconds(0.4f);
                        StartOffScreenOn(0.1f);

                        // The player stays locked after the run while the screen fades out.
                        isKeepOutControl = true;
                    }
                }


                break;
            case "ChatOnly":

                moveSpeed = 0f;
                // Each entry gives a wait before its line in x and the Chat delay in y. The event
                // object is destroyed once every line is done.
                for (int a = 0; a < thisChatOnlyEvent.array.Length; a++)
                {
                    yield return new WaitForSeconds(thisChatOnlyEvent.array[a].x);
                    yield return StartCoroutine(Chat(thisChatOnlyEvent.myStringStore.strings[a], thisChatOnlyEvent.array[a].y));
                }
                Destroy(thisChatOnlyEvent.gameObject);
                break;
            case "BossAzazelStart":

                SetMyTransform(new Vector3(0f, 1f, -4f), 0f);
                Camera.main.backgroundColor = Color.black;
                Camera.main.clearFlags = CameraClearFlags.Skybox;
                SetCameraPivotForBoss("BossAzazelCameraPivot");
                isOnStage = true;
                StartCoroutine(OffScreenOff());

                string[] thisTexts = one.transform.Find("TextDatas/BossName").GetComponent<StringStore_Google>().strings();
                GameObject uiSet_Boss = SetUISet_Boss(thisTexts[41]);
                BossAzazel thisBoss = BossAzazel.oneThis;

                if (thisBoss != null)
                {
                    thisBoss.myHPUIFill = uiSet_Boss.transform.Find("Top/SpriteFill").GetComponent<UISprite>();
                    thisBoss.myHPUILabel = uiSet_Boss.transform.Find("Top/Label_hitPoint").GetComponent<UILabel>();
                    // The boss's HP UI references are set first, and then HitByGun is called with
                    // null.
                    thisBoss.HitByGun(null);
                }

                break;
            case "external":
                // The external coroutine is started on the externalAutoPlay component by name, and
                // this run waits for it to finish.
                yield return externalAutoPlay.StartCoroutine(externalAutoPlayName);
                break;
            case "defaultStart":
                isOnStage = true;
                yield return new WaitForSeconds(2f);
                StartCoroutine(OffScreenOff());
                break;
        }

        // Control is handed back unless a case asked to keep it locked.
        if (!isKeepOutControl)
        {
            OutControl(false);
        }

        if (isOnStage)
        {
            panel__Play.StartFadeNGUIPanel(1f, 2f, false);
        }

        isImmortal = false;
        isAutoPlaying = false;
        mustStopMobs = false;
        UpdateKeyUI();
    }

    internal IEnumerator MoveWall(string name, float x, float y, float z)
    {
        float distance = DistanceToPlayer(GameObject.Find(name).transform.position);
        // The volume falls with distance and is capped at 1. For example, at distance 9 it is 5/10
        // = 0.5, and at distance 4 or less it is 1.
        float volume = 5f / (distance + 1f);
        if (volume > 1f)
        {
            volume = 1f;
        }
        myAudio_effect.PlayOneShot(audioClips[44], volume);

        // Each frame adds (x, y, z) times deltaTime for about one second, so the wall moves by
        // roughly (x, y, z) in local space. The fog-of-war grid is updated once, at the final
        // position.
        for (float a = 0f; a < 1f; a += Time.deltaTime)
        {
            Vector3 dir = new Vector3(Time.deltaTime * x, Time.deltaTime * y, Time.deltaTime * z);
            // The object is found by name every frame, so a name with no matching object throws
            // here.
            GameObject.Find(name).transform.localPosition = GameObject.Find(name).transform.localPosition + dir;
            if (mustCloseCoroutine)
            {
                break;
            }
            yield return null;
        }
        GameObject.Find("FOWSystem").GetComponent<FOWSystem>().UpdateGrid(GameObject.Find(name).transform.position);
    }

    internal IEnumerator MoveWallObject(GameObject wall, float x, float y, float z)
    {
        float distance = DistanceToPlayer(wall.transform.position);
        float volume = 5f / (distance + 1f);
        if (volume > 1f)
        {
            volume = 1f;
        }
        myAudio_effect.PlayOneShot(audioClips[44], volume);

        for (float a = 0f; a < 1f; a += Time.deltaTime)
        {
            Vector3 dir = new Vector3(Time.deltaTime * x, Time.deltaTime * y, Time.deltaTime * z);
            wall.transform.localPosition = wall.transform.localPosition + dir;

            if (mustCloseCoroutine)
            {
                break;
            }
            yield return null;
        }
        GameObject.Find("FOWSystem").GetComponent<FOWSystem>().UpdateGrid(wall.transform.position);
    }

    internal IEnumerator MoveWallObjectDelay(GameObject wall, float x, float y, float z, float Delay)
    {
        // The first sound plays at once. The move and its distance-scaled sound come only after
        // Delay.
        myAudio_effect.PlayOneShot(audioClips[16]);
        if (Delay > 0f)
        {
            yield return new WaitForSeconds(Delay);
        }

        float distance = DistanceToPlayer(wall.transform.position);
        float volume = 5f / (distance + 1f);
        if (volume > 1f)
        {
            volume = 1f;
        }
        myAudio_effect.PlayOneShot(audioClips[44], volume);

        for (float a = 0f; a < 1f; a += Time.deltaTime)
        {
            Vector3 dir = new Vector3(Time.deltaTime * x, Time.deltaTime * y, Time.deltaTime * z);
            wall.transform.localPosition = wall.transform.localPosition + dir;

            if (mustCloseCoroutine)
            {
                break;
            }
            yield return null;
        }
        GameObject.Find("FOWSystem").GetComponent<FOWSystem>().UpdateGrid(wall.transform.position);
    }

    public IEnumerator AutoPlayRotate(Vector3 toDirection, float duration)
    {
        Quaternion fromRotation = myTransform.rotation;
        // The y part is zeroed, so the turn stays around the vertical axis. A zero direction after
        // this gives LookRotation nothing to aim at.
        toDirection.y = 0f;
        Quaternion toRotation = Quaternion.LookRotation(toDirection);

        // A duration of zero or less skips the loop and snaps straight to the target.
        for (float a = 0f; a < duration; a += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(fromRotation, toRotation, a / duration);

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }
        //最後に絶対値を代入（値を厳密にするため）
        myTransform.rotation = toRotation;
    }

    public IEnumerator AutoPlayRotateTo(Vector3 toDirection, float duration)
    {
        Quaternion fromRotation = myTransform.rotation;
        toDirection.y = transform.position.y;
        // Here toDirection is a point to face, so the direction is measured from this object's
        // position, level with it.
        Quaternion toRotation = Quaternion.LookRotation(toDirection - transform.position);

        // As in AutoPlayRotate, a duration of zero or less snaps at once. The target is fixed at
        // the start, so movement during the turn is ignored.
        for (float a = 0f; a < duration; a += Time.deltaTime)
        {
            myTransform.rotation = Quaternion.Lerp(fromRotation, toRotation, a / duration);

            if (mustCloseCoroutine)
            {
                break;
            }

            yield return null;
        }
        //最後に絶対値を代入（値を厳密にするため）
        myTransform.rotation = toRotation;
    }

    /// <summary>
    /// The yAngle sets only the heading. Pitch and roll are reset to 0.
    /// </summary>
    public void SetMyTransform(Vector3 position, float yAngle)
    {
        myTransform.position = position;
        myTransform.rotation = Quaternion.Euler(0f, yAngle, 0f);
    }
    public void SetMyTransform(Vector3 position, Quaternion rotation)
    {
        myTransform.position = position;
        myTransform.rotation = rotation;
    }

    public IEnumerator StageStartComment(string textA, string textB, bool isBoss, float durationIn, float durationStay, float durationOut)
    {
        // Widgets 5 and 6 hold the normal title pair, and 7 and 8 hold the boss pair. Each pair
        // fades in, stays, and fades out, for durationIn + durationStay + durationOut seconds in
        // total.
        int index = 5;
        if (isBoss)
        {
            index = 7;
        }

        panel__Public.wigets[index].SetActive(true);
        panel__Public.wigets[index + 1].SetActive(true);
        panel__Public.wigets[index].GetComponent<UILabel>().text = textA;
        panel__Public.wigets[index + 1].GetComponent<UILabel>().text = textB;
        SetTweenAlpha(panel__Public.wigets[index].GetComponent<TweenAlpha>(), 0f, 1f, durationIn);
        SetTweenAlpha(panel__Public.wigets[index + 1].GetComponent<TweenAlpha>(), 0f, 1f, durationIn);
        yield return new WaitForSeconds(durationIn + durationStay);
        SetTweenAlpha(panel__Public.wigets[index].GetComponent<TweenAlpha>(), 1f, 0f, durationOut);
        SetTweenAlpha(panel__Public.wigets[index + 1].GetComponent<TweenAlpha>(), 1f, 0f, durationOut);
        yield return new WaitForSeconds(durationOut);
        panel__Public.wigets[index].SetActive(false);
        panel__Public.wigets[index + 1].SetActive(false);
    }

    public IEnumerator GetAllItems()
    {
        // Waits up to 2.5 s, in five 0.5 s steps, for any ItemSpawn to appear.
        for (int a = 0; a < 5; a++)
        {
            yield return new WaitForSeconds(0.5f);
            if (FindObjectOfType<ItemSpawn>() != null)
            {
                break;
            }
        }

        // FindObjectOfType returns one instance, which is not necessarily the closest. Only that
        // one is triggered, and only within 15 units. The loop repeats every 0.8 s until none are
        // left or mustCloseCoroutine is set.
        while (FindObjectOfType<ItemSpawn>() != null)
        {
            if (DistanceToPlayer(FindObjectOfType<ItemSpawn>().transform.position) < 15f)
            {
                FindObjectOfType<ItemSpawn>().GetComponent<TriggerDo>().DoDo();
            }
            if (mustCloseCoroutine)
            {
                break;
            }
            yield return new WaitForSeconds(0.8f);
        }
    }
}
