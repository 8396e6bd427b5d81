using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The character's gravity: pulls it down and knows the ground below it.
    /// </summary>
    public class CharGravity : BaseCharComponent
    {
        #region Properties
        /// <summary>
        /// The ground object nearest below the character; null when none.
        /// </summary>
        public GameObject NearestGround
        {
            get { return null; }
        }
        #endregion
    }
}
