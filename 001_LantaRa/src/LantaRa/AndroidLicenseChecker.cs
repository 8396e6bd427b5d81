using UnityEngine;

namespace LantaRa
{
    /// <summary>
    /// Asks the store's licence server whether this copy is licensed.
    /// </summary>
    public class AndroidLicenseChecker : MonoBehaviour
    {
    }
}
