/*
 * Exposes a read-only static license flag, initially false, and holds an inspector-assigned
 * AndroidLicenseChecker reference.
 */
using UnityEngine;
using LantaRa;

public class TBRAndroidLicense : MonoBehaviour
{
  private static bool m_bLicensed = false;
  public static bool IsLicensed { get { return m_bLicensed; } }

  [SerializeField] protected LantaRa.AndroidLicenseChecker m_oLicenseChecker = null;
}
