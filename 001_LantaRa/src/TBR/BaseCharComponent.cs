using UnityEngine;

// This is the base class you should inherit from to make custom features for the Super Character Controller
// A component must override one or many of its virtual functions.
// UpdateComponent gets called when the main updaet step occurs
// Reset gets called when the character controller is reset 
namespace TBR
{
	/// <summary>
	/// The methods are empty, so a subclass overrides only the hooks it needs.
	/// </summary>
	public class BaseCharComponent : MonoBehaviour 
	{
		public virtual void UpdateComponent (float fDT)
		{
		}

		public virtual void Reset ()
		{
		}
	}
}
