using System;

namespace PRITAVIA
{
	public interface IPlayer : IDisposable
	{
		/**
		 * Get the nickname of the current user.
		 */
		string GetNickname();

		/**
		 * Get save folder path if available
		 */
		string GetSaveFolder();

		/**
		 * Raise on screen keyboard.
		 */
		void ShowOnScreenKeyboard();

		/**
		 * Report high score.
		 */
		void ReportHighScore(string _id, double _value);

		/// <summary>
		/// These three come with no comments of their own, and their meaning depends on the
		/// implementation.
		/// </summary>
		System.Guid GetDirectInputGamepadId();


		string GetUniqueId();

		ulong GetXInputUserIndex();
	}
}
