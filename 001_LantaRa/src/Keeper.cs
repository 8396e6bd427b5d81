/*
 * Holds inspector-assigned references to the scene's managers, camera manager, input and player
 * objects, acting as a single lookup point; BaseComponent reads its manager properties through
 * this. Every property returns its field as assigned, without checks. The exception is
 * JoystickNavigation, which searches the scene when the field is empty and keeps what it finds.
 */
using LantaRa.InputSystem;
using TBR;
using UnityEngine;

public class Keeper : MonoBehaviour
{
    #region Private Member
    [SerializeField]
    GameManager         m_oGameManager;

    [SerializeField]
    RespawnManager      m_oRespawnManager;

    [SerializeField]
    MaskManager         m_oMaskManager;

    [SerializeField]
    SFXManager          m_oSFXManager;

    [SerializeField]
    GPowerManager       m_oGPManager;

    [SerializeField]
    FSMTrampController  m_oTrampController;

    [SerializeField]
    Transform			m_oTrampTransform;

    [SerializeField]
    Camera_Manager      m_oCameraManager;
    
    [SerializeField]
    InputManager        m_oInputSystem;

    [SerializeField]
    JoystickNavigation  m_oJoystickNavigation;
    #endregion

    #region Public Properties
    public GameManager GameManager { get { return m_oGameManager; } }
    public RespawnManager RespawnManager { get { return m_oRespawnManager; } }
    public MaskManager MaskManager { get { return m_oMaskManager; } }
    public SFXManager SFXManager { get { return m_oSFXManager; } }
    public GPowerManager GPManager { get { return m_oGPManager; } }
    public FSMTrampController TrampController { get { return m_oTrampController; } }
    public Transform TrampTransform { get { return m_oTrampTransform; } }
    public Camera_Manager CameraManager { get { return m_oCameraManager; } }
    public InputManager InputSystem { get { return m_oInputSystem; } }
    public JoystickNavigation JoystickNavigation
    {
        get
        {
            //In some cases (i.e. scene load from editor at runtime)
            //the Keeper reference on the JoystickEvents is missing
            if (m_oJoystickNavigation == null)
            {
                // The result is cached in the field; if none exists the field stays null and the
                // search runs again on the next access.
                m_oJoystickNavigation = FindObjectOfType<JoystickNavigation>();
            }
            return m_oJoystickNavigation;
        }
    }
    #endregion
}
