/*
 * Drives enemy waves along preset paths. Init reads checkpoint positions from child objects into
 * nested lists and builds trails. On a saved level it trims and rebases level_loader.enemyLines,
 * then starts the countdown that reveals the coming wave's paths. Once isCreate is set, by the
 * countdown or by StartLine, Update calls creator each played frame. creator keeps per-line timers
 * in parallel lists, spawns enemies through level_factory, and moves to the next wave or shows the
 * win menu once the static enemy counter is zero. Init must run first because it creates those
 * timer lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class road_controller : MonoBehaviour
{
    /// <summary>
    /// Enemies the current wave still counts; creator adds each line's num when it registers the
    /// line and ends the wave only when this reads zero.
    /// </summary>
    public static int currentWaveEnemiesCount;
    /// <summary>
    /// These five lists run parallel to the first entries of enemyLines: index i holds line i's
    /// spawned count, start delay, elapsed start time, spawn interval and interval accumulator.
    /// </summary>
    List<int> currentLineCreateEnemiesCount;
    List<float> timeStart0;
    List<float> deltaTime0;
    List<float> timeStart;
    List<float> deltaTime;

    SpriteRenderer level;

    /// <summary>
    /// Indexed as group, street, checkpoint; each Vector3 is a checkpoint's world position.
    /// </summary>
    public List<List<List<Vector3>>> road = new List<List<List<Vector3>>>();

    public List<List<List<Vector3>>> airRoad = new List<List<List<Vector3>>>();

    public List<List<List<Vector3>>> shipRoad = new List<List<List<Vector3>>>();

    /// <summary>
    /// Trail paths are one level flatter: trail, then point.
    /// </summary>
    public List<List<Vector3>> roadTrail = new List<List<Vector3>>();
    
    public List<List<Vector3>> airRoadTrail = new List<List<Vector3>>();

    public List<List<Vector3>> shipRoadTrail = new List<List<Vector3>>();

    public trail_make roads;

    public GameObject roadTrails;

    /// <summary>
    /// Countdown length in whole seconds, taken from the next wave's first line start; it stays 0
    /// until creator first advances a wave.
    /// </summary>
    int timeWaitNextWave;

    public GameObject timerStartWaveGO_0;
    public GameObject timerStartWaveGO_1;
    public GameObject timerStartWaveGO_2;

    TextMeshProUGUI timeToStartWaveText;

    public bool isDebug;

    public GameObject autosave;

    float originTimeStartLine;

    public Animator timerStartWaveAnimator;

    public GameObject lesson;

    /// <summary>
    /// Latches after a tower is found, so later checks skip the scan.
    /// </summary>
    bool isLessonShow;

    int timeTimerStartWave;

    /// <summary>
    /// One entry per wave, each the count of lines up to and including that wave's last line: last
    /// flags at indices 2 and 5 give 3 and 6.
    /// </summary>
    List<int> numTotalList = new List<int>();

    Transform enemyCreate;

    /// <summary>
    /// Gates creator in Update.
    /// </summary>
    public bool isCreate;

    public void Init()
    {
        level = GameObject.Find("level").transform.GetChild(1).GetComponent<SpriteRenderer>();

        loadRoads();
        // In debug the trails are drawn straight from the three-level checkpoint lists instead of
        // the separate trail points.
        if (!isDebug)
        {
            loadTrails();
            roads.makeTrails(roadTrail, 0);
            roads.makeTrails(airRoadTrail, 1);
            roads.makeTrails(shipRoadTrail, 2);
        }
        else
        {
            roads.makeTrails(road, 0);
            roads.makeTrails(airRoad, 1);
            roads.makeTrails(shipRoad, 2);
        }
        timeStart0 = new List<float>();
        timeStart = new List<float>();
        deltaTime0 = new List<float>();
        deltaTime = new List<float>();
        currentLineCreateEnemiesCount = new List<int>();
        timeToStartWaveText = timerStartWaveGO_1.GetComponent<TextMeshProUGUI>();
        currentWaveEnemiesCount = 0;



        for (int i = 0; i < level_loader.enemyLines.Count; i++)
        {
            if (level_loader.enemyLines[i].last)
            {
                numTotalList.Add(i + 1);
            }
        }

        // A saved level resumes at the stored wave, and the AutoSaveNumWaveTotal lines already
        // played are dropped from the front.
        if (!PrefManager.HasPref(PrefManager.AutoSaveIdLevel))
        {
            interface_controller.setWave(1);
        }
        else
        {
            interface_controller.setWave(PrefManager.GetIntPref(PrefManager.AutoSaveNumWave));
            
            for (int i = 0; i < PrefManager.GetIntPref(PrefManager.AutoSaveNumWaveTotal); i++)
            {
                level_loader.enemyLines.Remove(level_loader.enemyLines[0]);
            }

            // Makes the start times at the head of the list count from the first line. When the
            // first line waits on its predecessor, starts of 30 and 35 turn the second into 5. The
            // loop stops at the first later line that is last or waits, and rebases it first only
            // if it is last.
            for (int i = 0; i < level_loader.enemyLines.Count; i++)
            {
                if (!level_loader.enemyLines[i].last && !level_loader.enemyLines[i].waitPrevious)
                {
                    enemies_line rebasedLine = new enemies_line();
                    rebasedLine.set(level_loader.enemyLines[i].type, level_loader.enemyLines[i].subType, level_loader.enemyLines[i].road, level_loader.enemyLines[i].lives, level_loader.enemyLines[i].speed, level_loader.enemyLines[i].price, level_loader.enemyLines[i].timeStart - level_loader.enemyLines[0].timeStart, level_loader.enemyLines[i].timeDelta, level_loader.enemyLines[i].num, level_loader.enemyLines[i].waitPrevious, level_loader.enemyLines[i].last);
                    level_loader.enemyLines[i] = rebasedLine;

                }
                else if (i != 0)
                {
                    if (level_loader.enemyLines[i].last)
                    {
                        enemies_line rebasedLine = new enemies_line();
                        rebasedLine.set(level_loader.enemyLines[i].type, level_loader.enemyLines[i].subType, level_loader.enemyLines[i].road, level_loader.enemyLines[i].lives, level_loader.enemyLines[i].speed, level_loader.enemyLines[i].price, level_loader.enemyLines[i].timeStart - level_loader.enemyLines[0].timeStart, level_loader.enemyLines[i].timeDelta, level_loader.enemyLines[i].num, level_loader.enemyLines[i].waitPrevious, level_loader.enemyLines[i].last);
                        level_loader.enemyLines[i] = rebasedLine;
                    }

                    break;
                }

            }

            // The first line of the resumed wave then starts at once.
            enemies_line firstLine = new enemies_line();
            firstLine.set(level_loader.enemyLines[0].type, level_loader.enemyLines[0].subType, level_loader.enemyLines[0].road, level_loader.enemyLines[0].lives, level_loader.enemyLines[0].speed, level_loader.enemyLines[0].price, 0, level_loader.enemyLines[0].timeDelta, level_loader.enemyLines[0].num, level_loader.enemyLines[0].waitPrevious, level_loader.enemyLines[0].last);
            level_loader.enemyLines[0] = firstLine;
        }

        // Hides every path; showActualRoads then reveals the coming wave's paths and starts the
        // countdown.
        closeActualRoads();
        StartCoroutine(showActualRoads(false));
    }

    /// <summary>
    /// True if an UnlockLevel pref exists, an earlier call succeeded, or any object three levels
    /// under level_factory.towers is active.
    /// </summary>
    bool isSomeTowerSettup()
    {
        if (PrefManager.HasPref(PrefManager.UnlockLevel))
        {
            isLessonShow = true;
            return true;
        }

        if (isLessonShow)
        {
            return true;
        }

        for (int i = 0; i < level_factory.towers.childCount; i++)
        {
            for (int j = 0; j < level_factory.towers.GetChild(i).childCount; j++)
            {
                for (int k = 0; k < level_factory.towers.GetChild(i).GetChild(j).childCount; k++)
                {
                    if (level_factory.towers.GetChild(i).GetChild(j).GetChild(k).gameObject.activeSelf)
                    {
                        isLessonShow = true;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Starts spawning now. With a lesson object but no tower placed, it only hides the timer and
    /// paths and shows the lesson. Otherwise it stops the countdown, hides the timer and paths and
    /// switches spawning on.
    /// </summary>
    public void StartLine()
    {
        if (lesson != null)
        {
            if (isSomeTowerSettup())
            {
                lesson.SetActive(false);

                // Stopping by name works because showActualRoads started the coroutine by name.
                StopCoroutine("TimerStartWave");
                timerStartWaveAnimator.SetBool("Close", true);
                closeActualRoads();

                if (!isCreate)
                {
                    isCreate = true;
                }
                else
                {
                    if (timeStart0.Count > 0 && timeStart.Count > 0)
                    {
                        originTimeStartLine = timeStart0[0];
                    }
                    else
                    {
                        originTimeStartLine = 0;
                    }

                    for (int i = 0; i < timeStart0.Count; i++)
                    {
                        if (timeStart.Count > i)
                        {
                            timeStart0[i] = timeStart0[i] - (originTimeStartLine - timeStart[i]);
                        }
                        else
                        {
                            timeStart0[i] = 3;
                        }
                    }
                }
            }
            else
            {
                // The countdown is left running on this path.
                timerStartWaveAnimator.SetBool("Close", true);
                closeActualRoads();
                lesson.SetActive(true);
            }
        }
        else
        {
            StopCoroutine("TimerStartWave");
            timerStartWaveAnimator.SetBool("Close", true);
            closeActualRoads();

            if (!isCreate)
            {
                isCreate = true;
            }
            else
            {
                if (timeStart0.Count > 0 && timeStart.Count > 0)
                {
                    originTimeStartLine = timeStart0[0];
                }
                else
                {
                    originTimeStartLine = 0;
                }

                for (int i = 0; i < timeStart0.Count; i++)
                {
                    if (timeStart.Count > i)
                    {
                        timeStart0[i] = timeStart0[i] - (originTimeStartLine - timeStart[i]);
                    }
                    else
                    {
                        timeStart0[i] = 3;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties the static lists of live tanks, planes, ships and flash bullets, then forces a full
    /// garbage collection.
    /// </summary>
    void ClearRubbish()
    {
        tank_controller.currentTanks.Clear();
        plane_controller.currentPlanes.Clear();
        ship_controller.currentShips.Clear();
        flash_bullet.currentFlashBullet.Clear();
        GC.Collect();
    }

    /// <summary>
    /// Shows a countdown of timeWaitNextWave seconds and switches spawning on when it begins, so
    /// the real waiting comes from the line start delays. At the first wave the value is still 0:
    /// only Close is cleared, and spawning waits for StartLine.
    /// </summary>
    IEnumerator TimerStartWave()
    {
        timerStartWaveAnimator.SetBool("Close", false);

        timeTimerStartWave = timeWaitNextWave;
        if (timeTimerStartWave != 0)
        {
            timerStartWaveGO_0.SetActive(true);
            timerStartWaveGO_1.SetActive(true);
            timerStartWaveGO_2.SetActive(false);

            isCreate = true;

            while (timeTimerStartWave > 0)
            {
                // While play is paused the number holds, but each one-second wait still passes; a
                // wait of 3 shows 3, 2, 1.
                if (GameParametrs.ISPLAY)
                {
                    timeToStartWaveText.text = timeTimerStartWave.ToString();
                    timeTimerStartWave--;
                }
                
                yield return new WaitForSeconds(1f);
            }

            timerStartWaveAnimator.SetBool("Close", true);
            closeActualRoads();
        }
    }

    /// <summary>
    /// Runs over the lines of the current wave, stopping at the first later line that waits on its
    /// predecessor. Each line waits out its start delay, then spawns num enemies one interval
    /// apart. When done, it is dropped or it ends the wave.
    /// </summary>
    void creator()
    {
        for (int i = 0; i < level_loader.enemyLines.Count; i++)
        {
            if (!level_loader.enemyLines[i].waitPrevious || i == 0)
            {
                // A line is registered the first time it is reached, and its enemies join the wave
                // total.
                if (i == timeStart.Count)
                {
                    timeStart.Add(0);
                    timeStart0.Add(level_loader.enemyLines[i].timeStart);
                    deltaTime.Add(level_loader.enemyLines[i].timeDelta);
                    // The accumulator starts at the full interval, so the first enemy appears as
                    // soon as the delay ends: interval 2 and num 3 spawn at about 0, 2 and 4 s
                    // after it.
                    deltaTime0.Add(level_loader.enemyLines[i].timeDelta);
                    currentLineCreateEnemiesCount.Add(0);
                    currentWaveEnemiesCount += level_loader.enemyLines[i].num;
                }
                if (timeStart[i] < timeStart0[i])
                {
                    timeStart[i] += Time.deltaTime;
                }
                else if (currentLineCreateEnemiesCount[i] < level_loader.enemyLines[i].num)
                {
                    if (deltaTime[i] < deltaTime0[i])
                    {
                        deltaTime[i] += Time.deltaTime;
                    }
                    else
                    {
                        deltaTime[i] = 0;
                        // On a null result createNewEnemy is called for that type and createEnemy
                        // runs again; the count rises in both cases.
                        enemyCreate = level_factory.createEnemy(level_loader.enemyLines[i].type, level_loader.enemyLines[i].subType, level_loader.enemyLines[i].lives, level_loader.enemyLines[i].speed, level_loader.enemyLines[i].price, level_loader.enemyLines[i].road); ;

                        if (enemyCreate == null)
                        {
                            level_factory.createNewEnemy(level_loader.enemyLines[i].type, level_loader.enemyLines[i].subType);

                            level_factory.createEnemy(level_loader.enemyLines[i].type, level_loader.enemyLines[i].subType, level_loader.enemyLines[i].lives, level_loader.enemyLines[i].speed, level_loader.enemyLines[i].price, level_loader.enemyLines[i].road);
                        }

                        currentLineCreateEnemiesCount[i] += 1;
                    }
                }
                else
                {
                    // A finished non-last line followed by a waiting line is removed with its
                    // timer entries; i steps back so the line that slid into slot i is handled in
                    // this pass.
                    if (!level_loader.enemyLines[i].last)
                    {
                        if (level_loader.enemyLines[i + 1].waitPrevious)
                        {
                            level_loader.enemyLines.RemoveAt(i);
                            currentLineCreateEnemiesCount.RemoveAt(i);
                            timeStart.RemoveAt(i);
                            timeStart0.RemoveAt(i);
                            deltaTime.RemoveAt(i);
                            deltaTime0.RemoveAt(i);
                            i--;
                            continue;
                        }
                    }
                    // A finished line ends the wave only when the wave total is zero.
                    if (currentWaveEnemiesCount == 0)
                    {
                        if (level_loader.enemyLines.Count > i + 1)
                        {
                            // Next wave: the finished line is removed and slot i is reused for the
                            // line that slid in, with fresh timers, its start as the countdown and
                            // its num as the new total.
                            if (level_loader.enemyLines[i + 1].waitPrevious)
                            {
                                level_loader.CountWavePercent(true);
                                interface_controller.setWave(interface_controller.wave + 1);
                                level_loader.enemyLines.RemoveAt(i);
                                currentLineCreateEnemiesCount[i] = 0;
                                timeStart[i] = 0;

                                timeStart0[i] = level_loader.enemyLines[i].timeStart;
                                deltaTime[i] = level_loader.enemyLines[i].timeDelta;
                                deltaTime0[i] = level_loader.enemyLines[i].timeDelta;
                                // The cast drops the fraction: 7.8 s gives a 7 s countdown.
                                timeWaitNextWave = (int)timeStart0[i];
                                // Autosave is offered every fifth wave while wave + 2 is below
                                // maxWave. numTotalList[wave-2] is the line count through the wave
                                // just finished, the count Init removes on resume.
                                if (autosave != null && interface_controller.wave % 5 == 0 && interface_controller.wave + 2 < interface_controller.maxWave)
                                {
                                    for (int j = 0; j < autosave.transform.parent.childCount; j++)
                                    {
                                        autosave.transform.parent.GetChild(j).gameObject.SetActive(false);
                                    }

                                    autosave.gameObject.SetActive(true);
                                    autosave.transform.parent.gameObject.SetActive(true);

                                    autosave.GetComponent<SaveSemiStageProgress>().Activate(interface_controller.wave, numTotalList[interface_controller.wave - 2]);

                                }
                                // Reveals the new wave's paths after 0.4 s and restarts the
                                // countdown.
                                StartCoroutine(showActualRoads(true));
                                currentWaveEnemiesCount = 0;
                                currentWaveEnemiesCount += level_loader.enemyLines[i].num;
                                continue;
                            }
                        }

                        // No line follows this one, so the level is won unless a lose or win menu
                        // is already open.
                        if (level_loader.enemyLines.Count <= i + 1)
                        {
                            if (!GameObject.Find("Interface Camera/Canvas").transform.Find("Lose_menu").gameObject.activeSelf && !GameObject.Find("Interface Camera/Canvas").transform.Find("Win_menu").gameObject.activeSelf)
                            {
                                GameObject.Find("Interface Camera/Canvas").transform.Find("Win_menu").gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Starts the countdown by name, optionally waits 0.4 s, then waits for the end of the frame.
    /// Then, under the roadTrails child at index type, it enables the child at index road for each
    /// line up to and including the first line marked last. Types other than 0, 1 and 2 are
    /// skipped.
    /// </summary>
    IEnumerator showActualRoads(bool wait)
    {
        StartCoroutine("TimerStartWave");
        if (wait)
        {
            yield return new WaitForSeconds(0.4f);
        }

        yield return new WaitForEndOfFrame();

        for (int i = 0; i < level_loader.enemyLines.Count; i++)
        {
            if (level_loader.enemyLines[i].type == 0)
            {
                if (!level_loader.enemyLines[i].last)
                {
                    roadTrails.transform.GetChild(0).GetChild(level_loader.enemyLines[i].road).gameObject.SetActive(true);
                }
                else
                {
                    roadTrails.transform.GetChild(0).GetChild(level_loader.enemyLines[i].road).gameObject.SetActive(true);
                    break;
                }

                continue;
            }
            if (level_loader.enemyLines[i].type == 1)
            {
                if (!level_loader.enemyLines[i].last)
                {

                    roadTrails.transform.GetChild(1).GetChild(level_loader.enemyLines[i].road).gameObject.SetActive(true);
                }
                else
                {
                    roadTrails.transform.GetChild(1).GetChild(level_loader.enemyLines[i].road).gameObject.SetActive(true);
                    break;
                }
                continue;
            }
            if (level_loader.enemyLines[i].type == 2)
            {
                if (!level_loader.enemyLines[i].last)
                {

                    roadTrails.transform.GetChild(2).GetChild(level_loader.enemyLines[i].road).gameObject.SetActive(true);
                }
                else
                {
                    roadTrails.transform.GetChild(2).GetChild(level_loader.enemyLines[i].road).gameObject.SetActive(true);
                    break;
                }
                continue;
            }
        }
    }

    /// <summary>
    /// Hides every path under the first three children of roadTrails, which must exist.
    /// </summary>
    void closeActualRoads()
    {
        for (int i = 0; i < roadTrails.transform.GetChild(0).childCount; i++)
        {
            roadTrails.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < roadTrails.transform.GetChild(1).childCount; i++)
        {
            roadTrails.transform.GetChild(1).GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < roadTrails.transform.GetChild(2).childCount; i++)
        {
            roadTrails.transform.GetChild(2).GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills road, airRoad and shipRoad from the children checkpoints, aircheckpoints and
    /// shipcheckpoints, three levels deep, and hides the markers; a missing child leaves its list
    /// empty.
    /// </summary>
    void loadRoads()
    {
        Transform checkpoints = this.transform.Find("checkpoints");
        if (checkpoints != null)
        {
            for (int i = 0; i < checkpoints.childCount; i++)
            {
                road.Add(new List<List<Vector3>>());

                Transform streets = checkpoints.GetChild(i);

                for (int j = 0; j < streets.childCount; j++)
                {
                    road[i].Add(new List<Vector3>());
                    for (int k = 0; k < streets.GetChild(j).childCount; k++)
                    {
                        road[i][j].Add(streets.GetChild(j).GetChild(k).position);
                        streets.GetChild(j).GetChild(k).gameObject.SetActive(false);
                    }
                }
            }
        }

        Transform aircheckpoints = this.transform.Find("aircheckpoints");
        if (aircheckpoints != null)
        {
            for (int i = 0; i < aircheckpoints.childCount; i++)
            {
                airRoad.Add(new List<List<Vector3>>());

                Transform streets = aircheckpoints.GetChild(i);

                for (int j = 0; j < streets.childCount; j++)
                {
                    airRoad[i].Add(new List<Vector3>());
                    for (int k = 0; k < streets.GetChild(j).childCount; k++)
                    {
                        airRoad[i][j].Add(streets.GetChild(j).GetChild(k).position);
                        streets.GetChild(j).GetChild(k).gameObject.SetActive(false);
                    }
                }
            }
        }

        Transform shipcheckpoints = this.transform.Find("shipcheckpoints");
        if (shipcheckpoints != null)
        {
            for (int i = 0; i < shipcheckpoints.childCount; i++)
            {
                shipRoad.Add(new List<List<Vector3>>());

                Transform streets = shipcheckpoints.GetChild(i);

                for (int j = 0; j < streets.childCount; j++)
                {
                    shipRoad[i].Add(new List<Vector3>());
                    for (int k = 0; k < streets.GetChild(j).childCount; k++)
                    {
                        shipRoad[i][j].Add(streets.GetChild(j).GetChild(k).position);
                        streets.GetChild(j).GetChild(k).gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the trail lists the same way, two levels deep, from the sibling named trail.
    /// </summary>
    void loadTrails()
    {
        Transform checkpoints = this.transform.parent.Find("trail").Find("checkpoints");
        if (checkpoints != null)
        {
            for (int i = 0; i < checkpoints.childCount; i++)
            {
                roadTrail.Add(new List<Vector3>());

                Transform street = checkpoints.GetChild(i);

                for (int j = 0; j < street.childCount; j++)
                {
                    roadTrail[i].Add(street.GetChild(j).position);
                    street.GetChild(j).gameObject.SetActive(false);
                }
            }
        }

        Transform aircheckpoints = this.transform.parent.Find("trail").Find("aircheckpoints");
        if (aircheckpoints != null)
        {
            for (int i = 0; i < aircheckpoints.childCount; i++)
            {
                airRoadTrail.Add(new List<Vector3>());

                Transform street = aircheckpoints.GetChild(i);

                for (int j = 0; j < street.childCount; j++)
                {
                    airRoadTrail[i].Add(street.GetChild(j).position);
                    street.GetChild(j).gameObject.SetActive(false);
                }
            }
        }

        Transform shipcheckpoints = this.transform.parent.Find("trail").Find("shipcheckpoints");
        if (shipcheckpoints != null)
        {
            for (int i = 0; i < shipcheckpoints.childCount; i++)
            {
                shipRoadTrail.Add(new List<Vector3>());

                Transform street = shipcheckpoints.GetChild(i);

                for (int j = 0; j < street.childCount; j++)
                {
                    shipRoadTrail[i].Add(street.GetChild(j).position);
                    street.GetChild(j).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Spawning runs only while play is on and isCreate is set.
    /// </summary>
    void Update()
    {
        if (GameParametrs.ISPLAY)
        {
            if (isCreate)
            {
                creator();
            }
        }
    }
}
