/*
 * Tracks player statistics for achievements: deaths, portal uses, rain, walking, swimming, time
 * under the moon, collectibles, secret areas, final boss kills and total play time. Gameplay code
 * calls the public methods, and Awake hooks the FinalBoss, the Moon, a skate park trigger and the
 * level-load request event. Small amounts are buffered in fields and are only added to the totals
 * in LantaRa.SaveLoad and reported through UnityAchievementManager once they pass an update
 * threshold. The saved total is then compared with its limit. m_abAchievementDone caches finished
 * achievements so that their work is skipped. Awake fills it first and reconciles saved totals
 * with the platform's progress.
 */
using UnityEngine;
using System.Collections;

public class Statistics : GameComponent 
{
	/// <summary>
	/// Prefix of the save keys that hold running totals; the full key is this prefix followed by
	/// the AchievementType name.
	/// </summary>
	private const string mk_sSaveDataPrefix = "Save_";
	/// <summary>
	/// Save key for a second death counter kept beside the prefixed lifetime total;
	/// CheckDieEthernalAchievement compares it with 10 on the first boss kill.
	/// </summary>
	private const string mk_sDeathTimesLocal = "DeathTimesLocal";
	private const float mk_fSecondsInMinute = 60f;
	/// <summary>
	/// Walk seconds that count as one mile: 15 s of walking adds 0.25 to the saved mile total, so
	/// the 10-mile limit needs 600 s in all.
	/// </summary>
	private const float mk_fSecondsForMile = 60f;
	/// <summary>
	/// DIE_BEGIN is granted only for a death in Level_01 while the tramp's x position is below
	/// this.
	/// </summary>
	private const float mk_fMinxPositionForDieBeginAchievement = -31f;
	private const string mk_sTotalPlayMinutes = "TotalPlayMinutes";
	private const float mk_fNumOfDeathFor_DieTimesAchievement = 100f;
	private const float mk_fTotalSecretAreasInGame = 7f;
	private const float mk_fBossTwiceTotal = 2f;
	/// <summary>
	/// GOD_SPEED requires fewer than this many saved play minutes at the first final-boss kill.
	/// </summary>
	private const int mk_iMinMinutesForGodSpeedAchievement = 90;
	private const float mk_fUsePortalTime = 25f;
	private const float mk_fMinDeathForDieEthernalAchievement = 10f;
    
    //Level Limits
    private const float mk_fRainLimitForAchievement = 60f;
	private const float mk_fWalkMileForAchievement = 10f;
	private const float mk_fSwimTimeForAchievement = 5f;
	private const float mk_fMoonShowTimeForAchievement = 20f;
	/// <summary>
	/// Per-level collectible counts appear only in mk_afStatsLimit; progress reports use the totals
	/// passed to SetCollectableCatchedInLevel instead.
	/// </summary>
	private const float mk_fTotalCollLevel1 = 107f;
	private const float mk_fTotalCollLevel2a = 140f;
	private const float mk_fTotalCollLevel3 = 99f;
	private const float mk_fTotalCollLevel4 = 119f;
	private const float mk_fTotalCollLevel2b = 47f;
    
	//Update Limits
	private const float mk_fMoonShowUpdateTime = 10f;
	private const float mk_fMinWalkTimeForUpdate = 15f;
	/// <summary>
	/// This threshold is in minutes, not seconds, and the check is strictly greater, so a little
	/// over 6 s of swimming triggers a flush.
	/// </summary>
	private const float mk_fMinSwimTimeForUpdate = 0.1f;
	private const float mk_fMinRainForUpdate = 7f;
    
	/// <summary>
	/// Delay in seconds of the collectible timer; pickups inside this window produce one report
	/// with the latest counts.
	/// </summary>
	private const float mk_fCollectableUpdateRatio = 4f;
	
	[SerializeField]
	private FinalBoss m_oFinalBoss = null;
	[SerializeField]
	private Moon m_oMoon = null;

	[SerializeField]
	private Collider m_oSkatePArkWalkCollider = null;
	[SerializeField]
	private LayerMask m_lmTrampLayer = 0;

	[SerializeField]
	private bool m_bDebug = false;
	
	private Timer m_oCollectibleTimer = null;

	/// <summary>
	/// Each SetCollectableCatchedInLevel call overwrites these, so only the values present when the
	/// timer fires or the level unloads are reported.
	/// </summary>
	private int m_iNewCollectibleCached = 0;
	private int m_iNewCollectibleTotal = 0;
	
	private TriggeredByLayerNoStay m_oTriggeredByTramp = null;

	
	
	/// <summary>
	/// Set by GameStarted and UnPause, cleared by GameFinished, GameStopped and Pause; play time
	/// accrues only while it is set.
	/// </summary>
	private bool m_bPlaying = false;
	/// <summary>
	/// Set only when the moon shows while PLAY_BY_NIGHT is unfinished; m_fMoonShowTime accrues only
	/// while it is set.
	/// </summary>
	private bool m_bMoonShowed = false;
    
	private bool m_bTrampInSkatePark = false;
    
	private float m_fMoonShowTime = 0f;
    
	/// <summary>
	/// Buffers not yet added to the saved totals; each is reset to zero when it is flushed.
	/// </summary>
	private float m_fPartialWalkTime = 0f;
	private float m_fPartialSwimTime = 0f;
	private float m_fPartialRain = 0f;
	
	/// <summary>
	/// Maps a level scene name to the int value of its collectible AchievementType.
	/// </summary>
	private Hashtable m_oLevelCollectablesTotal = null;
	/// <summary>
	/// Maps a secret-area key (scene name, "_", area name) to 0 or 1, seeded from the save under
	/// the same key.
	/// </summary>
	private Hashtable m_oSecretAreaUnlocked = null;

	/// <summary>
	/// Maps an AchievementType to its limit for LoadProgressionStatus; the values must stay float
	/// because they are unboxed with a float cast.
	/// </summary>
	private Hashtable m_oAchievementsLimit = null;

	/// <summary>
	/// Cached completion per AchievementType, indexed by the enum's int value.
	/// </summary>
	private bool [] m_abAchievementDone = null;

	/// <summary>
	/// Level order used by NextLevel and as the scene names in both lookup tables; renaming an
	/// entry also changes the save keys of its secret areas.
	/// </summary>
	private readonly string [] mk_asLevelsName = new string[] 
	{
		"Level_01",
		"Level_02a",
		"Level_03",
		"Level_04",
		"Level_02b",
		"Level_05"
	};

	/// <summary>
	/// Static, so GetPlayedTimeInSeconds can read them without an instance and they persist across
	/// scene loads; m_fCurrentPlayTime holds the seconds of the unfinished minute.
	/// </summary>
	private static float m_fCurrentPlayTime = 0f;
	private static int m_iTotalPlayMinutes = 0;

	/// <summary>
	/// Read by GetStatsMaxProgress at index (int)AchievementType, so its order and length must
	/// follow the enum's values; -1 marks entries with no numeric limit.
	/// </summary>
	private static readonly float[] mk_afStatsLimit = new float[]
	{
		-1f,
		-1f,
		mk_fTotalCollLevel1,
		mk_fTotalCollLevel2a,
		mk_fTotalCollLevel3,
		mk_fTotalCollLevel4,
		mk_fTotalCollLevel2b,
		-1f,
		mk_fTotalSecretAreasInGame,
		-1f,
		-1f,
		mk_fUsePortalTime,
		mk_fRainLimitForAchievement,
		-1f,
		mk_fMinDeathForDieEthernalAchievement,
		-1f,
		mk_fSwimTimeForAchievement,
		mk_fMoonShowTimeForAchievement,
		mk_fNumOfDeathFor_DieTimesAchievement,
	};

	protected override void Awake()
	{
		base.Awake ();
		
		// Allocated before UpdateAchievementStatus, which writes every element.
		m_abAchievementDone = new bool[19];
		
		// The timer must exist before SetCollectableCatchedInLevel or OnLevelUnload runs.
		m_oCollectibleTimer = gameObject.AddComponent<Timer>();

		UpdateAchievementStatus();
		
		SetupCollectables();
		SetupSecretAreas();

		// Only whole minutes are saved; the seconds of the current minute restart from whatever
		// the static field holds.
		m_iTotalPlayMinutes = LantaRa.SaveLoad.GetInt(mk_sTotalPlayMinutes, 0);
		
		if (m_oFinalBoss != null)
		{
			m_oFinalBoss.OnDeadBoss += BossCompleted;
		}

		if (m_oMoon != null)
		{
			m_oMoon.OnMoonShow += MoonShow;
			m_oMoon.OnMoonHide += MoonHide;
		}

		if (m_oSkatePArkWalkCollider != null)
		{
			// The added trigger helper reports the tramp entering and leaving the skate park,
			// which keeps m_bTrampInSkatePark in step.
			m_oTriggeredByTramp = m_oSkatePArkWalkCollider.gameObject.AddComponent<TriggeredByLayerNoStay>();
			m_oTriggeredByTramp.SetLayer(m_lmTrampLayer);
			m_oTriggeredByTramp.OnTriggerLayerEnter += TriggerTrampEnter;
			m_oTriggeredByTramp.OnTriggerLayerExit += TriggerTrampExit;
		}
	}

	protected override void Update()
	{
		base.Update ();

		// Play time counts only while the game runs and is not paused.
		if (m_bPlaying)
		{
			ComputePlayTime();
		}

		// ComputeMoonShowTime does nothing until MoonShow arms tracking.
		if (m_oMoon != null)
		{
			ComputeMoonShowTime();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// OnDisable removes this handler, so the static event holds no handler on a disabled
		// component.
		GameManager.OnLoadLevelRequest += OnLevelUnload;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		GameManager.OnLoadLevelRequest -= OnLevelUnload;
	}
	
	/// <summary>
	/// The game-state hooks only toggle m_bPlaying, which gates ComputePlayTime.
	/// </summary>
	protected override void GameStarted()
	{
		m_bPlaying = true;
	}
	
	protected override void GameFinished()
	{
		m_bPlaying = false;
	}
	
	protected override void GameStopped()
	{
		m_bPlaying = false;
	}
    
	protected override void Pause()
	{
		m_bPlaying = false;
	}
	
    protected override void UnPause()
	{
		m_bPlaying = true;
	}
    
	/// <summary>
	/// The level that follows that one in the game's order (after the last, the first).
	/// </summary>
	public string NextLevel(string sLevel)
	{
		// Example: "Level_02a" is at index 1 and gives "Level_03"; "Level_05" gives (5 + 1) % 6 =
		// 0, so "Level_01"; an unknown name has index -1 and also gives "Level_01".
		return mk_asLevelsName[(System.Array.IndexOf(mk_asLevelsName, sLevel) + 1) % mk_asLevelsName.Length];
	}

	private void OnLevelUnload()
	{
		// A running timer means counts are still pending, so the timer is discarded and they are
		// reported now, before the scene changes.
		if (m_oCollectibleTimer.IsRunning)
		{
			m_oCollectibleTimer.Discard();
			
			UpdateCollectibleRatioAchievement();
		}
	}

	public void Dead()
	{
		// Both counters are incremented and saved even after DIE_MANY_TIMES is done; the prefixed
		// one is the lifetime total, and the other feeds RIDE_ETERNAL.
		float fTimesDead = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.DIE_MANY_TIMES.ToString(), 0) + 1;
		float fDeadTimesLocal = LantaRa.SaveLoad.GetFloat(mk_sDeathTimesLocal, 0) + 1;

		LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + AchievementType.DIE_MANY_TIMES.ToString(), fTimesDead);
		LantaRa.SaveLoad.SetFloat(mk_sDeathTimesLocal, fDeadTimesLocal);
		
		CheckDeathAchievement();
		CheckDieBeginAchievement();
	}

	public void SetCollectableCatchedInLevel(int iChatched, int iMaxCollectable)
	{
		m_iNewCollectibleCached = iChatched;
		m_iNewCollectibleTotal = iMaxCollectable;
		
		// Only the first call in a window starts the timer; later calls just update the counts
		// that it will report.
		if (!m_oCollectibleTimer.IsRunning)
		{
			m_oCollectibleTimer.Start(mk_fCollectableUpdateRatio, UpdateCollectibleRatioAchievement);
		}
	}

	public void SecredAreaUnlocked(string sSecretArea)
	{
		if(!m_abAchievementDone[(int) AchievementType.ALL_SECRETS_AREAS])
		{
			string sSecretAreaName;
			
			// Example: scene "Level_03" with "SecretArea_2" gives "Level_03_SecretArea_2"; the key
			// must match one built in SetupSecretAreas.
			sSecretAreaName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "_" + sSecretArea;
			
			if (!m_oSecretAreaUnlocked.Contains(sSecretAreaName))
			{
				// Unknown areas are logged and ignored without changing any count.
				Debug.LogError("Secret area sSecretAreaName not exist in statistics!");
				return;
			}
			
			// Each area counts once, and its flag is saved under the same key so it survives
			// restarts.
			if ((int)m_oSecretAreaUnlocked[sSecretAreaName] == 0)
			{
				m_oSecretAreaUnlocked[sSecretAreaName] = 1;
				
				LantaRa.SaveLoad.SetInt(sSecretAreaName, 1);
			}
			
			// Recounted from all entries on every call; e.g. three unlocked areas report progress
			// 3 of 7.
			int iTotalSecrets = 0;
			
			foreach(string sSecret in m_oSecretAreaUnlocked.Keys)
			{
				iTotalSecrets += (int)m_oSecretAreaUnlocked[sSecret];
			}
			
			// The flag is set only when the report succeeds and all seven areas are unlocked, so a
			// failed report is tried again on the next call.
			if (UnityAchievementManager.SetAchievementProgress(AchievementType.ALL_SECRETS_AREAS, iTotalSecrets, mk_fTotalSecretAreasInGame) &&
			    iTotalSecrets >= mk_fTotalSecretAreasInGame)
			{
				m_abAchievementDone[(int) AchievementType.ALL_SECRETS_AREAS] = true;
			}
		}
	}

	public void EnterInPortal()
	{
		if(!m_abAchievementDone[(int) AchievementType.USE_PORTALS])
		{
			float fPortalTraveled;
				
			// Each portal entry adds one to the saved count; the 25th entry reaches the limit.
			fPortalTraveled = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.USE_PORTALS.ToString(), 0) + 1;
			
			LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + AchievementType.USE_PORTALS.ToString(), fPortalTraveled);

			if (UnityAchievementManager.SetAchievementProgress(AchievementType.USE_PORTALS, fPortalTraveled, mk_fUsePortalTime) &&
			  	fPortalTraveled >= mk_fUsePortalTime)
			{
				m_abAchievementDone[(int) AchievementType.USE_PORTALS] = true;
			}
		}
	}

	public void AddRain(float fRainHeight)
	{
		if (!m_abAchievementDone[(int) AchievementType.RAIN_FOREVER])
		{
			m_fPartialRain += fRainHeight;
			
			// Example: heights 3, 3 and 2 buffer to 8, which is at least 7, so 8 is added to the
			// saved total and the buffer resets; the achievement needs a saved total of 60.
			if (m_fPartialRain >= mk_fMinRainForUpdate)
			{
				float fNewValue;
				
				fNewValue = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.RAIN_FOREVER.ToString(), 0);
				
				fNewValue += m_fPartialRain;
				
				LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + AchievementType.RAIN_FOREVER.ToString(), fNewValue);

				if (UnityAchievementManager.SetAchievementProgress(AchievementType.RAIN_FOREVER, fNewValue, mk_fRainLimitForAchievement) &&
				    fNewValue >= mk_fRainLimitForAchievement)
				{
					m_abAchievementDone[(int) AchievementType.RAIN_FOREVER] = true;
				}
				
				m_fPartialRain = 0;
			}
		}
	}

	public void AddWalkTime(float fWalkTime)
	{
		// Checked before the WALK_FOR_MILES done check, so walking with the tramp in the skate
		// park grants WALK_IN_SKATEPARK even after the mile achievement is finished.
		if (m_bTrampInSkatePark &&
		    !m_abAchievementDone[(int)AchievementType.WALK_IN_SKATEPARK] && 
		    UnityAchievementManager.SetAchievementDone(AchievementType.WALK_IN_SKATEPARK, 1))
		{
			m_abAchievementDone[(int) AchievementType.WALK_IN_SKATEPARK] = true;
		}
		
		if(!m_abAchievementDone[(int) AchievementType.WALK_FOR_MILES])
		{
			m_fPartialWalkTime += fWalkTime;
			
			if (m_fPartialWalkTime >= mk_fMinWalkTimeForUpdate)
			{
				// Seconds become miles: 15 s / 60 = 0.25 mile.
				float fMilesWalked = m_fPartialWalkTime / mk_fSecondsForMile;
				
				float fTotalMiles = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.WALK_FOR_MILES.ToString(), 0);
				
				fTotalMiles += fMilesWalked;
				
				LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + AchievementType.WALK_FOR_MILES.ToString(), fTotalMiles);

				if (UnityAchievementManager.SetAchievementProgress(AchievementType.WALK_FOR_MILES, fTotalMiles, mk_fWalkMileForAchievement) &&
				    fTotalMiles >= mk_fWalkMileForAchievement)
				{
					m_abAchievementDone[(int) AchievementType.WALK_FOR_MILES] = true;
				}

				m_fPartialWalkTime = 0f;
			}
		}
	}

	public void AddSwimTime(float fSwimTime)
	{
		if(!m_abAchievementDone[(int) AchievementType.SWIM_FOR_TIME])
		{
			// Converted to minutes as it is buffered: 3 s adds 0.05; the saved total must reach 5
			// minutes.
			m_fPartialSwimTime += (fSwimTime / mk_fSecondsInMinute);
			
			if (m_fPartialSwimTime > mk_fMinSwimTimeForUpdate)
			{
				float fSwimTimeTotal;
				
				fSwimTimeTotal = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.SWIM_FOR_TIME.ToString(), 0);
				
				fSwimTimeTotal += m_fPartialSwimTime;
				
				LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + AchievementType.SWIM_FOR_TIME.ToString(), fSwimTimeTotal);

				if (UnityAchievementManager.SetAchievementProgress(AchievementType.SWIM_FOR_TIME, fSwimTimeTotal, mk_fSwimTimeForAchievement) &&
				    fSwimTimeTotal >= mk_fSwimTimeForAchievement)
				{
					m_abAchievementDone[(int) AchievementType.SWIM_FOR_TIME] = true;
				}

				m_fPartialSwimTime = 0f;
			}
		}
	}

	public void CheckFallFromHeightAchievement()
	{
		// One-shot: the flag is set only when SetAchievementDone succeeds, so a failed call is
		// tried again on the next trigger.
		if (!m_abAchievementDone[(int) AchievementType.FALL_FROM_HIGHT] &&
		    UnityAchievementManager.SetAchievementDone(AchievementType.FALL_FROM_HIGHT, 1))
		{
			m_abAchievementDone[(int) AchievementType.FALL_FROM_HIGHT] = true;
		}
	}
    
	public static int GetPlayedTimeInSeconds()
	{
		// A zero count is read again from the save, so the method still works before any
		// Statistics has run Awake.
		if (m_iTotalPlayMinutes == 0)
		{
			m_iTotalPlayMinutes = LantaRa.SaveLoad.GetInt(mk_sTotalPlayMinutes, 0);
		}

		// Example: 3 minutes and 12.7 s give 3 * 60 + 12 = 192; the fraction of a second is
		// truncated.
		return (m_iTotalPlayMinutes * (int)mk_fSecondsInMinute + (int)m_fCurrentPlayTime);
	}

	public static string PlayedTimeToken
	{
		get
		{
			// Exposes the save key of the total play minutes.
			return mk_sTotalPlayMinutes;
		}
	}
    
	private void UpdateCollectibleRatioAchievement()
	{
		// The active scene must be one of the six in mk_asLevelsName; for any other name the
		// lookup returns null, and unboxing it to int throws.
		if (!m_abAchievementDone[(int) m_oLevelCollectablesTotal[UnityEngine.SceneManagement.SceneManager.GetActiveScene().name]])
		{
			// Reports the caught count out of the level total, e.g. 50 of 107; the flag is set
			// only once the caught count reaches the total.
			if (UnityAchievementManager.SetAchievementProgress((AchievementType) ((int)(m_oLevelCollectablesTotal[UnityEngine.SceneManagement.SceneManager.GetActiveScene().name])),
			                                    				m_iNewCollectibleCached,
			                                    				m_iNewCollectibleTotal) && 
			    m_iNewCollectibleCached >= m_iNewCollectibleTotal)
			{
				m_abAchievementDone[(int) m_oLevelCollectablesTotal[UnityEngine.SceneManagement.SceneManager.GetActiveScene().name]] = true;
			}
		}
	}

	private void TriggerTrampEnter(GameObject oTramp)
	{
		m_bTrampInSkatePark = true;
	}

	private void TriggerTrampExit(GameObject oTramp)
	{
		m_bTrampInSkatePark = false;
	}

	private void MoonShow()
	{
		// Tracking restarts from zero on each show and is skipped once PLAY_BY_NIGHT is finished.
		if (!m_abAchievementDone[(int) AchievementType.PLAY_BY_NIGHT])
		{
			m_bMoonShowed = true;
			m_fMoonShowTime = 0;
		}
	}

	private void MoonHide()
	{
		// When the moon hides, this flushes the seconds gathered since the last periodic flush and
		// then disarms tracking.
		if (m_bMoonShowed)
		{
			UpdatePlayByNightAchievement();
			
			m_bMoonShowed = false;
			m_fMoonShowTime = 0;
		}
	}

	private void UpdatePlayByNightAchievement()
	{
		// Seconds become minutes: 10 s adds about 0.167 to the saved total, which must reach 20.
		float fMoonExtraTime = m_fMoonShowTime / mk_fSecondsInMinute;
		
		float fTotalMoonExtraTime = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.PLAY_BY_NIGHT.ToString(), 0) + fMoonExtraTime;
		
		LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + AchievementType.PLAY_BY_NIGHT.ToString(), fTotalMoonExtraTime);
		
		if (UnityAchievementManager.SetAchievementProgress(AchievementType.PLAY_BY_NIGHT, fTotalMoonExtraTime, mk_fMoonShowTimeForAchievement) &&
		    fTotalMoonExtraTime >= mk_fMoonShowTimeForAchievement)
		{
			m_abAchievementDone[(int) AchievementType.PLAY_BY_NIGHT] = true;
			
			// m_bMoonShowed stays set until MoonHide.
			m_fMoonShowTime = 0;
		}
	}

	private void BossCompleted()
	{
		float fTotalBossCompleted = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.FINAL_BOSS_TWICE.ToString(), 0) + 1;
		
		LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + AchievementType.FINAL_BOSS_TWICE.ToString(), fTotalBossCompleted);
		
		CheckFinalBossAchievement(fTotalBossCompleted);

		// The speed and low-death checks run only on the first saved boss kill, never on later
		// kills.
		if (fTotalBossCompleted == 1)
		{
			CheckGodSpeedAchievement();
			CheckDieEthernalAchievement();
		}
	}

	private void CheckGodSpeedAchievement()
	{
		// Only saved whole minutes count, so 89 minutes and 50 s still counts as under 90.
		if (!m_abAchievementDone[(int) AchievementType.GOD_SPEED] &&
		    m_iTotalPlayMinutes < mk_iMinMinutesForGodSpeedAchievement && 
		    UnityAchievementManager.SetAchievementDone(AchievementType.GOD_SPEED, 1))
		{
			m_abAchievementDone[(int) AchievementType.GOD_SPEED] = true;
		}
	}

	private void CheckDieEthernalAchievement()
	{
		float fDeadTimesLocal = LantaRa.SaveLoad.GetFloat(mk_sDeathTimesLocal, 0);
		
		// Granted only if Dead has counted fewer than 10 deaths under the separate key when the
		// boss first falls.
		if (!m_abAchievementDone[(int) AchievementType.RIDE_ETERNAL] && 
		    fDeadTimesLocal < mk_fMinDeathForDieEthernalAchievement &&
		    UnityAchievementManager.SetAchievementDone(AchievementType.RIDE_ETERNAL, 1))
		{
			m_abAchievementDone[(int) AchievementType.RIDE_ETERNAL] = true;
		}
	}

	private void CheckFinalBossAchievement(float fTotalBossCompleted)
	{
		// Progress is the saved kill count out of 2, so the second kill completes it.
		if (UnityAchievementManager.SetAchievementProgress(AchievementType.FINAL_BOSS_TWICE, fTotalBossCompleted, mk_fBossTwiceTotal) &&
		    fTotalBossCompleted >= mk_fBossTwiceTotal)
		{
			m_abAchievementDone[(int) AchievementType.FINAL_BOSS_TWICE] = true;
		}
	}

	private void ComputePlayTime()
	{
		m_fCurrentPlayTime += Time.deltaTime;
		
		// Carries the remainder: 59.9 s plus a 0.2 s frame gives 60.1, so one minute is added and
		// saved and 0.1 s stays.
		if (m_fCurrentPlayTime >= mk_fSecondsInMinute)
		{
			m_fCurrentPlayTime -= mk_fSecondsInMinute;
			
			++m_iTotalPlayMinutes;
			
			LantaRa.SaveLoad.SetInt(mk_sTotalPlayMinutes, m_iTotalPlayMinutes);
		}
	}
	
	private void ComputeMoonShowTime()
	{
		if (m_bMoonShowed)
		{
			m_fMoonShowTime += Time.deltaTime;
			
			// Strictly greater: a flush happens after just over 10 s of moon time, and the
			// subtraction keeps the excess for the next period.
			if (m_fMoonShowTime > mk_fMoonShowUpdateTime)
			{
				UpdatePlayByNightAchievement();
				
				m_fMoonShowTime -= mk_fMoonShowUpdateTime;
			}
		}
	}

	private void SetupSecretAreas()
	{
		m_oSecretAreaUnlocked = new Hashtable ();

		string sNameSecret;

		// Index 1 is Level_02a, 2 is Level_03, 3 is Level_04 and 5 is Level_05; seven keys in all,
		// matching mk_fTotalSecretAreasInGame.
		sNameSecret = mk_asLevelsName[1] + "_SecretArea_1";
		m_oSecretAreaUnlocked.Add(sNameSecret, LantaRa.SaveLoad.GetInt(sNameSecret, 0));

		sNameSecret = mk_asLevelsName[2] + "_SecretArea_1";
		m_oSecretAreaUnlocked.Add(sNameSecret, LantaRa.SaveLoad.GetInt(sNameSecret, 0));

		sNameSecret = mk_asLevelsName[2] + "_SecretArea_2";
		m_oSecretAreaUnlocked.Add(sNameSecret, LantaRa.SaveLoad.GetInt(sNameSecret, 0));

		sNameSecret = mk_asLevelsName[3] + "_SecretArea_1";
		m_oSecretAreaUnlocked.Add(sNameSecret, LantaRa.SaveLoad.GetInt(sNameSecret, 0));

		sNameSecret = mk_asLevelsName[3] + "_SecretArea_2";
		m_oSecretAreaUnlocked.Add(sNameSecret, LantaRa.SaveLoad.GetInt(sNameSecret, 0));

		sNameSecret = mk_asLevelsName[3] + "_SecretArea_3";
		m_oSecretAreaUnlocked.Add(sNameSecret, LantaRa.SaveLoad.GetInt(sNameSecret, 0));
		
		sNameSecret = mk_asLevelsName[5] + "_SecretArea_1";
		m_oSecretAreaUnlocked.Add(sNameSecret, LantaRa.SaveLoad.GetInt(sNameSecret, 0));
	}

	private void SetupCollectables()
	{
		m_oLevelCollectablesTotal = new Hashtable();
		
		// One entry per name in mk_asLevelsName, each mapped to its collectible achievement.
		m_oLevelCollectablesTotal.Add(mk_asLevelsName[0], (int) AchievementType.CATCH_COLLECTIBLE_LEVEL_1);
		m_oLevelCollectablesTotal.Add(mk_asLevelsName[1], (int) AchievementType.CATCH_COLLECTIBLE_LEVEL_2a);
		m_oLevelCollectablesTotal.Add(mk_asLevelsName[2], (int) AchievementType.CATCH_COLLECTIBLE_LEVEL_3);
		m_oLevelCollectablesTotal.Add(mk_asLevelsName[3], (int) AchievementType.CATCH_COLLECTIBLE_LEVEL_4);
		m_oLevelCollectablesTotal.Add(mk_asLevelsName[4], (int) AchievementType.CATCH_COLLECTIBLE_LEVEL_2b);
		m_oLevelCollectablesTotal.Add(mk_asLevelsName[5], (int) AchievementType.CATCH_COLLECTIBLE_LEVEL_5);

	}

	private void SetupLimitHashTable()
	{
		// Limits for the seven types reconciled in UpdateAchievementStatus; LoadProgressionStatus
		// reads only these keys.
		m_oAchievementsLimit = new Hashtable();
		
		m_oAchievementsLimit.Add(AchievementType.DIE_MANY_TIMES, mk_fNumOfDeathFor_DieTimesAchievement);
		
		m_oAchievementsLimit.Add(AchievementType.FINAL_BOSS_TWICE, mk_fBossTwiceTotal);
		m_oAchievementsLimit.Add(AchievementType.USE_PORTALS, mk_fUsePortalTime);
		m_oAchievementsLimit.Add(AchievementType.RAIN_FOREVER, mk_fRainLimitForAchievement);
		m_oAchievementsLimit.Add(AchievementType.WALK_FOR_MILES, mk_fWalkMileForAchievement);
		m_oAchievementsLimit.Add(AchievementType.SWIM_FOR_TIME, mk_fSwimTimeForAchievement);
		m_oAchievementsLimit.Add(AchievementType.PLAY_BY_NIGHT, mk_fMoonShowTimeForAchievement);
	}

	private void LoadProgressionStatus(AchievementType eAchievement)
	{
		if (!m_abAchievementDone[(int) eAchievement])
		{
			float fUnityAch = UnityAchievementManager.GetAchievementProgress(eAchievement);
			float fLocalValue = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + eAchievement.ToString(), 0);

			// The higher value wins: platform progress at least as high as the save overwrites it,
			// otherwise the saved value is pushed to the platform. E.g. platform 12 and save 15
			// portals reports 15 of 25.
			if (fUnityAch >= fLocalValue)
			{
				LantaRa.SaveLoad.SetFloat(mk_sSaveDataPrefix + eAchievement.ToString(), fUnityAch);
			}
			else if (UnityAchievementManager.SetAchievementProgress(eAchievement, fLocalValue, (float)(m_oAchievementsLimit[eAchievement])) && 
			    fLocalValue >= (float)(m_oAchievementsLimit[eAchievement]))
			{
				m_abAchievementDone[(int) eAchievement] = true;
			}
		}
	}

	private void UpdateAchievementStatus()
	{
		for (int i = 0; i < m_abAchievementDone.Length; ++i)
		{
			// Casts each index 0 to 18 to AchievementType, so the enum's values must cover that
			// range.
			m_abAchievementDone[i] = UnityAchievementManager.IsAchievementDone((AchievementType) i);
		}

		// The limit table must exist before LoadProgressionStatus reads it.
		SetupLimitHashTable();
		
		LoadProgressionStatus(AchievementType.DIE_MANY_TIMES);
		LoadProgressionStatus(AchievementType.FINAL_BOSS_TWICE);
		LoadProgressionStatus(AchievementType.USE_PORTALS);
		LoadProgressionStatus(AchievementType.RAIN_FOREVER);
		LoadProgressionStatus(AchievementType.WALK_FOR_MILES);
		LoadProgressionStatus(AchievementType.SWIM_FOR_TIME);
		LoadProgressionStatus(AchievementType.PLAY_BY_NIGHT);
	}

	private void CheckDeathAchievement()
	{
		if(!m_abAchievementDone[(int) AchievementType.DIE_MANY_TIMES])
		{
			float fTimesDead;
			
			fTimesDead = LantaRa.SaveLoad.GetFloat(mk_sSaveDataPrefix + AchievementType.DIE_MANY_TIMES.ToString(), 0);
			
			// Progress is the saved lifetime death count out of 100.
			if (UnityAchievementManager.SetAchievementProgress(AchievementType.DIE_MANY_TIMES, fTimesDead, mk_fNumOfDeathFor_DieTimesAchievement) &&
			    fTimesDead >= mk_fNumOfDeathFor_DieTimesAchievement)
			{
				m_abAchievementDone[(int) AchievementType.DIE_MANY_TIMES] = true;
			}
		}
	}

	private void CheckDieBeginAchievement()
	{
		if (!m_abAchievementDone[(int) AchievementType.DIE_BEGIN])
		{
			// Only deaths in the first level count.
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(mk_asLevelsName[0]))
			{
				if (TrampTransform.position.x < mk_fMinxPositionForDieBeginAchievement &&
				    UnityAchievementManager.SetAchievementDone(AchievementType.DIE_BEGIN, 1))
				{
					m_abAchievementDone[(int) AchievementType.DIE_BEGIN] = true;
				}
			}
		}
	}

	public static float GetStatsMaxProgress(AchievementType eAchievementType)
	{
		// Returns the limit or -1 stored at the enum's index; an index outside 0 to 18 throws
		// IndexOutOfRangeException.
		return mk_afStatsLimit[(int)eAchievementType];
	}
}
