// Stand-in for MasterAudio (DarkTonic.MasterAudio): a group's volume, as the game's AudioFade fades it. Not the
// library's code; written from the callers.
namespace DarkTonic.MasterAudio
{
    public partial class MasterAudio
    {
        #region Methods
        /// <summary>
        /// Sets every variation of the group, and its later plays, to its own volume times fVolume (a muted group stays
        /// silent).
        /// </summary>
        public static void SetGroupVolume(string sType, float fVolume)
        {
            AudioGroupInfo oInfo = GetGroupInfo(sType);
            if (oInfo != null)
            {
                oInfo.m_fGroupVolume = fVolume;
                foreach (AudioInfo oAudio in oInfo.Sources)
                {
                    oAudio.m_fVolume = oAudio.m_fBaseVolume * fVolume;
                }
                ApplyVolumes();
            }
        }
        #endregion
    }
}
