/*
 * Provides a static license flag that always reports true and holds no state.
 */
using UnityEngine;

public class TBREditorLicense
{
  public static bool IsLicensed { get { return true; } }
}
