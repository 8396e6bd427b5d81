/*
 * Inspector-serializable pair of a language code and its flag sprite, exposed through read-only
 * properties.
 */
using LantaRa;
using UnityEngine;

[System.Serializable]
public struct GUI_Flag
{
	#region Serialized Fields

	[SerializeField]
	private LanguageCode m_eCode;

	[SerializeField]
	private Sprite m_txtFlag;

	#endregion

	#region Properties

	public LanguageCode LanguageCode
	{
		get
		{
			return m_eCode;
		}
	}

	public Sprite Flag 
	{
		get
		{
			return m_txtFlag;
		}
	}

	#endregion
}
