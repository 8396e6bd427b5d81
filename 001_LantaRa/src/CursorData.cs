/*
 * Maps a CursorType to a sprite by the enum's integer value, returning null for values of 5 or
 * above or past the end of the array.
 */
using UnityEngine;

public class CursorData : MonoBehaviour
{
	#region Private Attributes
	[SerializeField]
	Sprite[] m_aoCursorImages;	
	#endregion
	
	#region Public Methods
	public Sprite GetCursorImage(CursorType eCursorType)
	{
		if((int)eCursorType < 5 && (int)eCursorType < m_aoCursorImages.Length)
			return m_aoCursorImages[(int)eCursorType];
		return null;
	}
	#endregion
}
