/*
 * Drives the binding through one Main: Frontend.Initialize is called before any QueryInterface,
 * and Frontend.Release comes only after the platform's journal is read. Between binding calls, the
 * Stub_ imports from sdkfrontend.dll change the platform's state, which the binding then reads
 * back. One Listener serves as the application, device-change, player and purchase handler, so
 * every callback prints to the same console.
 */
using System;
using System.Runtime.InteropServices;

namespace PRITAVIA.Example
{
	/// <summary>
	/// A short caller of the binding: starts the SDK, queries each service, sets the handlers and
	/// lets the sdkfrontend stand-in play the platform's part (events, a player, a product), turns
	/// capture and frame filling off and on, shows a player's keyboard and reports a high score,
	/// tries a purchase (it finishes unpaid), reports a log line, prints what the platform recorded
	/// and releases.
	/// </summary>
	internal static class Program
	{
		#region The platform's part (stand-in exports)
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void Stub_RaiseApplicationEvent(int _event);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void Stub_SetDeviceType(int _port, InputDeviceType _type);
		/// <summary>
		/// CharSet.Ansi marshals each string parameter as a null-terminated ANSI char pointer for
		/// the native side.
		/// </summary>
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern void Stub_SetButtonName(int _port, int _button, string _name);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern int Stub_ConnectPlayer(string _nickname, string _uniqueId, string _saveFolder, int _device, ulong _xinputIndex, ref Guid _gamepadId);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern int Stub_DisconnectPlayer(string _uniqueId);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern int Stub_AddProduct(string _token, string _description, string _currency, double _price, string _formattedPrice, IInGameProductType _type, int _active);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int Stub_FinishPurchases();
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr Stub_GetJournal();
		#endregion

		#region Handlers
		/// <summary>
		/// Prints each event that the platform raises.
		/// </summary>
		private class Listener : IApplicationEventHandler, IInputEventHandler, IPlayerEventHandler, IPurchaseResultHandler
		{
			public void OnExitRequested() { Console.WriteLine("event: exit requested"); }
			public void OnResumed() { Console.WriteLine("event: resumed"); }
			public void OnPaused() { Console.WriteLine("event: paused"); }
			public void OnDeviceChanged() { Console.WriteLine("event: device changed"); }
			public void OnPlayerConnected(IPlayer _player) { Console.WriteLine("event: player connected: " + _player.GetNickname()); }
			public void OnPlayerDisconnected(IPlayer _player) { Console.WriteLine("event: player disconnected: " + _player.GetNickname()); }

			public void OnPurchaseFinished(IPurchaseResult _result)
			{
				Console.WriteLine("event: purchase of " + _result.GetProductToken() + " finished: " + _result.GetResult());
			}
		}
		#endregion

		#region Run
		/// <summary>
		/// The class constraint lets a missing service come back as null; the console line reports
		/// either case before returning.
		/// </summary>
		private static T Query<T>() where T : class
		{
			T oService = Frontend.QueryInterface<T>();
			Console.WriteLine(typeof(T).Name + ": " + (oService != null ? "found" : "missing"));
			return oService;
		}

		private static void Main()
		{
			Console.WriteLine("Initialize(" + Version.Value + "): " + Frontend.Initialize(Version.Value));
			IApplicationService oApplication = Query<IApplicationService>();
			IAsyncCaptureService oCapture = Query<IAsyncCaptureService>();
			IFrameFillerService oFrameFiller = Query<IFrameFillerService>();
			IInputService oInput = Query<IInputService>();
			IPlayerService oPlayers = Query<IPlayerService>();
			IInGameBillingService oBilling = Query<IInGameBillingService>();
			ILoggingService oLogging = Query<ILoggingService>();

			Listener oListener = new Listener();
			// The three handlers are set before any Stub_RaiseApplicationEvent or
			// Stub_ConnectPlayer, so those raised events can reach the Listener.
			oApplication.SetEventHandler(oListener);
			oInput.SetDeviceChangedHandler(oListener);
			oPlayers.SetUserEventHandler(oListener);
			Stub_RaiseApplicationEvent(2);
			Stub_RaiseApplicationEvent(1);
			oCapture.Enable();
			oCapture.Disable();
			oFrameFiller.Disable();
			oFrameFiller.Enable();

			Stub_SetDeviceType(0, InputDeviceType.Gamepad);
			Stub_SetButtonName(0, 0, "Cross");
			Console.WriteLine("port 0: " + oInput.GetDeviceType(0) + ", button 0 is " + oInput.GetButtonName(0, 0));

			Guid oGamepad = Guid.NewGuid();
			// Device 0 ties this player to port 0, which GetPlayerByDeviceId(0) looks up; the
			// using block disposes the returned IPlayer when it ends.
			Stub_ConnectPlayer("Ada", "player-1", "saves/player-1", 0, 0, ref oGamepad);
			using (IPlayer oPlayer = oPlayers.GetPlayerByDeviceId(0))
			{
				Console.WriteLine("players: " + oPlayers.GetPlayerCount() + "; on port 0: " + oPlayer.GetNickname() + ", saves in " + oPlayer.GetSaveFolder());
				oPlayer.ShowOnScreenKeyboard();
				oPlayer.ReportHighScore("distance", 1250.5);
			}

			// The final 1 is the product's active flag; the token "gems-10" is the key that
			// GetProductByToken uses below.
			Stub_AddProduct("gems-10", "Ten gems", "EUR", 1.99, "1.99 EUR", IInGameProductType.Consumable, 1);
			Console.WriteLine("billing supported: " + oBilling.IsSupported() + "; products: " + oBilling.GetProductCount());
			using (IInGameProduct oProduct = oBilling.GetProductByToken("gems-10"))
			{
				Console.WriteLine("product: " + oProduct.GetDescription() + " for " + oProduct.GetFormattedPrice());
				// The Listener also receives this purchase's result; its OnPurchaseFinished fires
				// only once Stub_FinishPurchases runs, so IsPurchased is read after that call.
				Console.WriteLine("Purchase: " + oProduct.Purchase(oListener));
				Stub_FinishPurchases();
				Console.WriteLine("purchased: " + oProduct.IsPurchased() + "; unfulfilled purchase: " + (oBilling.GetFirstUnfulfilledPurchase() != null));
			}

			oLogging.Report(Severity.Warning, "example done");
			// The player is disconnected only after its IPlayer wrapper was disposed at the end of
			// its using block.
			Stub_DisconnectPlayer("player-1");
			Stub_RaiseApplicationEvent(0);
			oApplication.ReportIntentionalGameExit();
			// Read before Frontend.Release, while the native side still holds the journal.
			Console.Write("platform journal:\n" + Marshal.PtrToStringAnsi(Stub_GetJournal()));
			Frontend.Release();
			Console.WriteLine("released");
		}
		#endregion
	}
}
