/*
 * Shows a pulsing highlight on the map button until the map tutorial for the current input mode is
 * marked seen: a hidden cursor reads the gamepad flag and a visible cursor reads the
 * mouse-and-keyboard flag.
 */
using LantaRa;
using UnityEngine;
using UnityEngine.UI;

public class GUI_MapButtonEffect : GUI_PulseEffect
{
    protected override void OnEnable()
    {
        // The pulse appears on enable only if this mode's tutorial is unseen and the map was
        // already unlocked; otherwise the effect image is hidden.
        if ((Cursor.visible == false && SaveLoad.GetInt(GUI_Map.MapGamePad, 0) == 0) ||
            (Cursor.visible == true && SaveLoad.GetInt(GUI_Map.MapMouseAndKeyboard, 0) == 0))
        {
            if (SaveLoad.GetInt(GUI_Map.MapUnlockedKey, 0) == 1)
            {
                m_imgEffect.gameObject.SetActive(true);
                StartCoroutine(Pulse());
            }
            else
            {
                m_imgEffect.gameObject.SetActive(false);
            }
        }
        else
        {
            m_imgEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Skips the unlock check, because MapTutorialCollider calls it right after saving the unlock
    /// flag.
    /// </summary>
    public void ActivateMapTutorial()
    {
        if ((Cursor.visible == false && SaveLoad.GetInt(GUI_Map.MapGamePad, 0) == 0) ||
            (Cursor.visible == true && SaveLoad.GetInt(GUI_Map.MapMouseAndKeyboard, 0) == 0))
        {
            m_imgEffect.gameObject.SetActive(true);
            StartCoroutine(Pulse());
        }
    }

}
