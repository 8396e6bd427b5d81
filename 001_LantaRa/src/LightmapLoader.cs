/*
 * Switches scene lighting between a human state and a god state. Each state sets its own lightmap
 * set, its own active light group, and its own ambient color and intensity. Awake first builds
 * both LightmapData arrays from the texture arrays, then applies the human state by calling
 * GodModeFinished. After that, MaskManager events drive every switch. An ambient color of exactly
 * black means "leave RenderSettings ambient untouched". Light groups are toggled only when both
 * GameObjects are assigned.
 */
using UnityEngine;

public class LightmapLoader : BaseComponent
{
    [SerializeField]
    private GameObject m_oHumanLights = null;
    [SerializeField]
    private GameObject m_oGodLights = null;
    [SerializeField]
    private Texture2D[] m_atxtGodLightMaps = null;
    [SerializeField]
    private Texture2D[] m_atxtHumanLightMaps = null;
    [SerializeField]
    private Color m_cHumanAmbientColor = Color.black;
    [SerializeField]
    private float m_fHumanAmbientIntesity = 0;
    [SerializeField]
    private Color m_cGodAmbientColor = Color.black;
    [SerializeField]
    private float m_fGodAmbientIntesity = 0;

    /// <summary>
    /// These are built once from the texture arrays by CreateLightMapsData and then reused on every
    /// switch.
    /// </summary>
    private LightmapData[] m_aoGodLightMaps = null;
	private LightmapData[] m_aoHumanLightMaps = null;
	
	protected override void Awake()
    {
        base.Awake();
        CreateLightMapsData();
        // This puts the scene into human lighting at startup, whatever state was baked or left in
        // the scene.
        GodModeFinished();

        if(m_cHumanAmbientColor != Color.black)
        {
            RenderSettings.ambientLight = m_cHumanAmbientColor;
            RenderSettings.ambientIntensity = m_fHumanAmbientIntesity;
        }
    }

    protected override void OnEnable()
    {
        MaskManager.OnGodModeStarted += GodModeStarted;
        MaskManager.OnGodModeFinished += GodModeFinished;
    }

    protected override void OnDisable()
    {
        MaskManager.OnGodModeStarted -= GodModeStarted;
        MaskManager.OnGodModeFinished -= GodModeFinished;
    }
	
	protected override void GodModeStarted()
	{
        base.GodModeStarted();

        if (m_aoGodLightMaps != null)
        { LightmapSettings.lightmaps = m_aoGodLightMaps; }
        // If either group is missing, neither is toggled, so a half-configured setup leaves the
        // lights alone.
        if (m_oGodLights != null && m_oHumanLights != null)
        {
            m_oHumanLights.SetActive(false);
            m_oGodLights.SetActive(true);
        }
        // Black is the "not set" marker. A human or god color that really is black cannot be
        // applied through these fields.
        if (m_cGodAmbientColor != Color.black)
        {
            RenderSettings.ambientLight = m_cGodAmbientColor;
            RenderSettings.ambientIntensity = m_fGodAmbientIntesity;
        }
    }

    protected override void GodModeFinished()
    {
        base.GodModeFinished();

        if (m_aoHumanLightMaps != null)
        { LightmapSettings.lightmaps = m_aoHumanLightMaps; }
        if (m_oGodLights != null && m_oHumanLights != null)
        {
            m_oHumanLights.SetActive(true);
            m_oGodLights.SetActive(false);
        }
        if (m_cHumanAmbientColor != Color.black)
        {
            RenderSettings.ambientLight = m_cHumanAmbientColor;
            RenderSettings.ambientIntensity = m_fHumanAmbientIntesity;
        }
    }

    private void CreateLightMapsData()
	{
		// This guard makes the build run once: if either array already exists, both are left as
		// they are.
		if(m_aoHumanLightMaps != null || m_aoGodLightMaps != null)
			return;
		
		// Both texture arrays must be assigned. An empty one yields an empty but non-null
		// LightmapData array, which a switch would still assign, leaving the scene with no
		// lightmaps.
		m_aoHumanLightMaps = new LightmapData[m_atxtHumanLightMaps.Length];
		m_aoGodLightMaps = new LightmapData[m_atxtGodLightMaps.Length];
		
		for(int i = 0; i < m_atxtHumanLightMaps.Length; i++)
		{
			m_aoHumanLightMaps[i] = new LightmapData();
			// Only lightmapFar is filled. Index i must match the lightmap index the scene's
			// renderers were baked with.
			m_aoHumanLightMaps[i].lightmapFar = m_atxtHumanLightMaps[i];
        }
		
		for(int i = 0; i < m_atxtGodLightMaps.Length; i++)
		{
			m_aoGodLightMaps[i] = new LightmapData();
			m_aoGodLightMaps[i].lightmapFar = m_atxtGodLightMaps[i];
        }
    }
}
