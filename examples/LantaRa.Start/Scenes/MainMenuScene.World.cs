// The main menu's platform part: the licence check (its server refuses; nothing acts on a licence) and
// the debug overlay with its clear-statistics button.
using UnityEngine;

namespace LantaRa.Start
{
	public static partial class MainMenuScene
	{
		#region World
		static partial void BuildWorld(GameObject oRoot)
		{
			GameObject oLicense = SceneKit.Child("License", oRoot);
			TBRAndroidLicense oAndroidLicense = oLicense.AddComponent<TBRAndroidLicense>();
			SceneKit.Set(oAndroidLicense, "m_oLicenseChecker", oLicense.AddComponent<LantaRa.AndroidLicenseChecker>());

			LevelScene.BuildDebugGUI(oRoot);
		}
		#endregion
	}
}
