using System;
using System.Text;
using UnityEngine;
using Steamworks;

[DisallowMultipleComponent]
class SteamManager : MonoBehaviour {
	public System.Action<bool> OnSteamOverlay;

	private Callback<GameOverlayActivated_t> m_GameOverlayActivated;
	
	private static SteamManager s_instance;
	public static SteamManager Instance {
		get {
			return s_instance;
		}
	}
	
	private bool m_bInitialized = false;
	public static bool Initialized {
		get {
			// False when there is no instance or SteamAPI.Init failed.
			return Instance != null && Instance.m_bInitialized;
		}
	}

	/// <summary>
	/// Static, so it outlives scene loads; it is set only after a successful Init.
	/// </summary>
	private static bool s_EverInialized = false;

	private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

	/// <summary>
	/// Starts true, so nothing is requested until RequestStats clears it; after that the request
	/// repeats each Update until RequestCurrentStats returns true.
	/// </summary>
	private bool m_bRequestedStats = true;
	
	/// <summary>
	/// Stays set, and the store is retried each Update, until StoreStats returns true.
	/// </summary>
	private bool m_bStoreStats = false;
	
	static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText) {
		Debug.LogWarning(pchDebugText);
	}
	
	public void RequestStats()
	{
		m_bRequestedStats = false;
	}
	
	public void StoreStats()
	{
		m_bStoreStats = true;
	}

	void Awake() {
		// Only one instance of SteamManager at a time!
		if (s_instance != null) {
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		s_instance = this;

		if (s_EverInialized) {
			// This is almost always an error.
			// The most common case where this happens is when SteamManager gets destroyed because of Application.Quit(),
			// and then some Steamworks code in some other OnDestroy gets called afterwards, creating a new SteamManager.
			// You should never call Steamworks functions in OnDestroy, always prefer OnDisable if possible.
			throw new System.Exception ("Tried to Initialize the SteamAPI twice in one session!");
		}
		
		// We want our SteamManager Instance to persist across scenes.
		UnityEngine.Object.DontDestroyOnLoad (gameObject);
		
		if (!Packsize.Test()) {
			Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
		}
		
		if (!DllCheck.Test()) {
			Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
		}

		try {
			// If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the 
			// Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.
			// Note that this will fail if the game isn't in your Steam library or if there's no steam_appid.txt file.
			// Once you get a Steam AppID assigned by Valve, you need to replace steam_appid.txt with a file that contains
			// just your appID, or remove it for release. In addition, once your Steam AppId is assigned, replace
			// the 480 in Assets/Steamworks.NET/Plugins/Managed/examples/CustomLogo/CustomLogo.cs with your App ID, then uncomment it.
			if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid)) {
				// Steam client's not running. A steam_appid.txt either doesn't exist or your AppID is not properly configured.
				Application.Quit();
				return;
			}
		}
		catch (System.DllNotFoundException e) { // We catch this exception here, as it will be the first occurrence of it.
			Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);
			Application.Quit();
			return;
		}

		// Initializes the Steamworks API.
		// If this returns false then this indicates one of the following conditions:
		// [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
		// [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
		// [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
		// [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
		// [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
		// Valve's documentation for this is located here:
		// https://partner.steamgames.com/documentation/bootstrap_error
		// If you're running your application from the executable or debugger directly then your <game_name>.exe folder 
		// must contain a steam_appid.txt with your 480 assigned AppId in it and nothing else. Steam will look for this file in the current working directory.
		m_bInitialized = SteamAPI.Init();
		// On failure this object stays the instance, but Update, OnEnable and OnDestroy skip every
		// Steam call.
		if (!m_bInitialized) {
			Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
			
			return;
		}

		// The field holds the callback object so it stays registered for the life of this
		// instance.
		m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		
		s_EverInialized = true;
	}

	// This should only ever get called on first load and after an Assembly reload, You should never Disable the Steamworks Manager yourself.
	void OnEnable() {
		if (s_instance == null) {
			s_instance = this;
		}
		
		if (!m_bInitialized) {
			return;
		}
		
		if (m_SteamAPIWarningMessageHook == null) {
			// Set up our callback to receive warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to receive warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}
	}
	
	// OnApplicationQuit gets called too early to shutdown the SteamAPI.
	// Because the SteamManager should be persistent and never disabled or destroyed we can shutdown the SteamAPI here.
	// Thus it is not recommended to perform any Steamworks work in other OnDestroy functions as the order of execution can not be garenteed upon Shutdown. Prefer OnDisable().
	void OnDestroy() {
		// Duplicates destroyed in Awake reach here too and must not clear the instance or shut the
		// API down.
		if (s_instance != this) {
			return;
		}

		s_instance = null;

		if (!m_bInitialized) {
			return;
		}
		
		SteamAPI.Shutdown();
	}

	void Update() {
		if (!m_bInitialized) {
			return;
		}

		// Requests and stores are issued before RunCallbacks so their results can be dispatched in
		// the same frame.
		ComputeRequestStats();

		ComputeStoreStats();
		
		SteamAPI.RunCallbacks ();
	}

	private void ComputeRequestStats()
	{
		if (!m_bRequestedStats)
		{
			bool bSuccess = SteamUserStats.RequestCurrentStats();

			m_bRequestedStats = bSuccess;
		}
	}

	private void ComputeStoreStats()
	{
		if (m_bStoreStats)
		{
			SteamUserStats.StoreStats();
			
			bool bSuccess = SteamUserStats.StoreStats();
			
			m_bStoreStats = !bSuccess;
		}
	}

	private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		if (OnSteamOverlay != null)
		{
			// A nonzero m_bActive means the overlay opened.
			OnSteamOverlay(pCallback.m_bActive != 0);
		}
	}
}
