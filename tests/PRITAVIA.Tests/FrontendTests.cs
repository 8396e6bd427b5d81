using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

namespace PRITAVIA.Tests
{
	/// <summary>
	/// The binding's services over the sdkfrontend stand-in. Each test starts the SDK and releases it,
	/// which drops the stand-in's state; the Stub_ exports play the platform's part.
	/// </summary>
	public class FrontendTests : IDisposable
	{
		#region The platform's part (stand-in exports)
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void Stub_RaiseApplicationEvent(int _event);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void Stub_SetDeviceType(int _port, InputDeviceType _type);
		/// <summary>
		/// CharSet.Ansi marshals these strings as single-byte ANSI text, matching how Journal reads
		/// text back.
		/// </summary>
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern void Stub_SetButtonName(int _port, int _button, string _name);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern int Stub_ConnectPlayer(string _nickname, string _uniqueId, string _saveFolder, int _device, ulong _xinputIndex, ref Guid _gamepadId);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern int Stub_DisconnectPlayer(string _uniqueId);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern int Stub_AddProduct(string _token, string _description, string _currency, double _price, string _formattedPrice, IInGameProductType _type, int _active);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern int Stub_MarkPurchasePaid(string _token);
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int Stub_FinishPurchases();
		[DllImport("sdkfrontend.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr Stub_GetJournal();

		/// <summary>
		/// Event codes for Stub_RaiseApplicationEvent. ApplicationEvents_ReachTheHandler raises
		/// them as exit, paused, resumed and expects the recorder to hold them in that same order.
		/// </summary>
		private const int mk_iExitRequested = 0;
		private const int mk_iResumed = 1;
		private const int mk_iPaused = 2;
		#endregion

		#region Helpers
		/// <summary>
		/// Writes down each event that reaches it.
		/// </summary>
		private class Recorder : IApplicationEventHandler, IInputEventHandler, IPlayerEventHandler, IPurchaseResultHandler
		{
			/// <summary>
			/// Entries are kept in arrival order. Tests compare the full list, so an unexpected
			/// extra callback also fails the test.
			/// </summary>
			public readonly List<string> m_oEvents = new List<string>();

			public void OnExitRequested() { m_oEvents.Add("exit requested"); }
			public void OnResumed() { m_oEvents.Add("resumed"); }
			public void OnPaused() { m_oEvents.Add("paused"); }
			public void OnDeviceChanged() { m_oEvents.Add("device changed"); }
			public void OnPlayerConnected(IPlayer _player) { m_oEvents.Add("connected " + _player.GetNickname()); }
			public void OnPlayerDisconnected(IPlayer _player) { m_oEvents.Add("disconnected " + _player.GetNickname()); }
			public void OnPurchaseFinished(IPurchaseResult _result) { m_oEvents.Add("finished " + _result.GetProductToken() + " " + _result.GetResult()); }
		}

		/// <summary>
		/// xUnit builds a new class instance for each test, so every test starts with an empty
		/// recorder.
		/// </summary>
		private readonly Recorder m_oRecorder = new Recorder();

		/// <summary>
		/// A failed start fails every test before its body runs. Initialize_Twice_Throws relies on
		/// the SDK already being started here.
		/// </summary>
		public FrontendTests()
		{
			Assert.True(Frontend.Initialize(Version.Value));
		}

		/// <summary>
		/// Tests that call Frontend.Release themselves, such as the lifecycle and version tests,
		/// get Release called a second time here.
		/// </summary>
		public void Dispose()
		{
			Frontend.Release();
		}

		private static string Journal()
		{
			return Marshal.PtrToStringAnsi(Stub_GetJournal());
		}

		private static IInGameProduct AddSword(IInGameBillingService _billing)
		{
			// The trailing 1 marks the product active. The caller owns the returned product; the
			// tests dispose it with using.
			Stub_AddProduct("sword", "A sword", "EUR", 4.5, "4.50 EUR", IInGameProductType.Durable, 1);
			return _billing.GetProductByToken("sword");
		}
		#endregion

		#region Services
		[Fact]
		public void Lifecycle_QueriesEachServiceUntilRelease()
		{
			Assert.NotNull(Frontend.QueryInterface<IApplicationService>());
			Assert.NotNull(Frontend.QueryInterface<IAsyncCaptureService>());
			Assert.NotNull(Frontend.QueryInterface<IFrameFillerService>());
			Assert.NotNull(Frontend.QueryInterface<IInputService>());
			Assert.NotNull(Frontend.QueryInterface<IPlayerService>());
			Assert.NotNull(Frontend.QueryInterface<IInGameBillingService>());
			Assert.NotNull(Frontend.QueryInterface<ILoggingService>());
			Frontend.Release();
			// After release, a query throws PRITAVIAException instead of returning null.
			Assert.Throws<PRITAVIAException>(() => Frontend.QueryInterface<IApplicationService>());
		}

		[Fact]
		public void ApplicationEvents_ReachTheHandler()
		{
			IApplicationService oApplication = Frontend.QueryInterface<IApplicationService>();
			oApplication.SetEventHandler(m_oRecorder);
			Stub_RaiseApplicationEvent(mk_iExitRequested);
			Stub_RaiseApplicationEvent(mk_iPaused);
			Stub_RaiseApplicationEvent(mk_iResumed);
			// This report does not reach the handler. It only appears in the journal as
			// "intentional exit".
			oApplication.ReportIntentionalGameExit();
			Assert.Equal(new[] { "exit requested", "paused", "resumed" }, m_oRecorder.m_oEvents);
			Assert.Equal("intentional exit\n", Journal());
		}

		[Fact]
		public void CaptureAndFrameFiller_ReachThePlatform()
		{
			IAsyncCaptureService oCapture = Frontend.QueryInterface<IAsyncCaptureService>();
			IFrameFillerService oFrameFiller = Frontend.QueryInterface<IFrameFillerService>();
			oCapture.Enable();
			oCapture.Disable();
			oFrameFiller.Enable();
			oFrameFiller.Disable();
			Assert.Equal("capture on\ncapture off\nframe filler on\nframe filler off\n", Journal());
		}

		[Fact]
		public void Input_ReadsPortsAndHearsDeviceChanges()
		{
			IInputService oInput = Frontend.QueryInterface<IInputService>();
			oInput.SetDeviceChangedHandler(m_oRecorder);
			Assert.Equal(InputDeviceType.Unknown, oInput.GetDeviceType(1));
			Stub_SetDeviceType(1, InputDeviceType.KeyboardAndMouse);
			Stub_SetButtonName(1, 4, "Space");
			// Two stub calls were made, yet only one "device changed" is expected: setting the
			// button name adds no event of its own.
			Assert.Equal(new[] { "device changed" }, m_oRecorder.m_oEvents);
			Assert.Equal(InputDeviceType.KeyboardAndMouse, oInput.GetDeviceType(1));
			Assert.Equal("Space", oInput.GetButtonName(1, 4));
			// Only button 4 was named, so asking for button 5 on the same port gives null.
			Assert.Null(oInput.GetButtonName(1, 5));
		}

		[Fact]
		public void Players_AreFoundAndReachThePlatform()
		{
			IPlayerService oPlayers = Frontend.QueryInterface<IPlayerService>();
			oPlayers.SetUserEventHandler(m_oRecorder);
			Guid oGamepad = Guid.NewGuid();
			// Device 2 and XInput index 7 are read back below. Device id 2 later finds this
			// player, while device id 3 finds none.
			Stub_ConnectPlayer("Ada", "ada-1", "saves/ada", 2, 7, ref oGamepad);
			Assert.Equal(1, oPlayers.GetPlayerCount());
			using (IPlayer oPlayer = oPlayers.GetPlayerByIndex(0))
			{
				Assert.Equal("Ada", oPlayer.GetNickname());
				Assert.Equal("saves/ada", oPlayer.GetSaveFolder());
				Assert.Equal("ada-1", oPlayer.GetUniqueId());
				Assert.Equal(oGamepad, oPlayer.GetDirectInputGamepadId());
				Assert.Equal(7UL, oPlayer.GetXInputUserIndex());
				oPlayer.ShowOnScreenKeyboard();
				oPlayer.ReportHighScore("level-1", 1200.5);
			}
			Assert.Equal("ada-1", oPlayers.GetPlayerByDeviceId(2).GetUniqueId());
			Assert.Null(oPlayers.GetPlayerByDeviceId(3));
			Stub_DisconnectPlayer("ada-1");
			Assert.Equal(0, oPlayers.GetPlayerCount());
			Assert.Equal(new[] { "connected Ada", "disconnected Ada" }, m_oRecorder.m_oEvents);
			// Both calls are journaled under the player's unique id, not the nickname, and the
			// score prints as 1200.5.
			Assert.Equal("keyboard ada-1\nhigh score ada-1 level-1 1200.5\n", Journal());
		}

		[Fact]
		public void Billing_ListsProductsAndAPurchaseFinishesUnpaid()
		{
			IInGameBillingService oBilling = Frontend.QueryInterface<IInGameBillingService>();
			Assert.True(oBilling.IsSupported());
			Stub_AddProduct("gems", "Ten gems", "USD", 0.99, "$0.99", IInGameProductType.Consumable, 0);
			// Gems were added before the sword, so index 0 is gems. Product indexes follow the
			// order in which the stub added them.
			using (IInGameProduct oSword = AddSword(oBilling))
			using (IInGameProduct oGems = oBilling.GetProductByIndex(0))
			{
				Assert.Equal(2, oBilling.GetProductCount());
				Assert.Equal("gems", oGems.GetToken());
				Assert.Equal(IInGameProductType.Consumable, oGems.GetType());
				Assert.False(oGems.IsActive());
				// Packing both sides into object arrays checks all five sword fields in a single
				// assertion.
				Assert.Equal(new object[] { "A sword", "EUR", 4.5, "4.50 EUR", true },
					new object[] { oSword.GetDescription(), oSword.GetCurrency(), oSword.GetPrice(), oSword.GetFormattedPrice(), oSword.IsActive() });
				// Success here only means the purchase started. The handler hears nothing until
				// Stub_FinishPurchases settles it, which returns 1 for the one pending purchase.
				// Because it was never marked paid, it finishes as PurchaseError and leaves
				// nothing unfulfilled.
				Assert.Equal(Errors.Success, oSword.Purchase(m_oRecorder));
				Assert.Equal(1, Stub_FinishPurchases());
				Assert.Equal(new[] { "finished sword PurchaseError" }, m_oRecorder.m_oEvents);
				Assert.False(oSword.IsPurchased());
				Assert.Null(oBilling.GetFirstUnfulfilledPurchase());
			}
		}

		[Fact]
		public void Logging_ReachesThePlatform()
		{
			Frontend.QueryInterface<ILoggingService>().Report(Severity.Error, "disk full");
			Assert.Equal("log Error: disk full\n", Journal());
		}
		#endregion

		#region Rules and error paths
		[Fact]
		public void Initialize_Twice_Throws()
		{
			Assert.Throws<PRITAVIAException>(() => Frontend.Initialize(Version.Value));
		}

		[Fact]
		public void Initialize_OtherVersion_FailsAndQueryThrows()
		{
			Frontend.Release();
			// A mismatched version makes Initialize return false rather than throw. The SDK then
			// stays unusable, so a query still throws.
			Assert.False(Frontend.Initialize(Version.Value + 1));
			Assert.Throws<PRITAVIAException>(() => Frontend.QueryInterface<ILoggingService>());
		}

		[Fact]
		public void EventHandler_OneAtATime_NullClears()
		{
			IApplicationService oApplication = Frontend.QueryInterface<IApplicationService>();
			Recorder oSecond = new Recorder();
			oApplication.SetEventHandler(m_oRecorder);
			// Only one handler may be set at a time. Clearing with null first is what lets oSecond
			// be set. The pause raised while no handler is set reaches nobody, so oSecond sees
			// only the later one.
			Assert.Throws<PRITAVIAException>(() => oApplication.SetEventHandler(oSecond));
			oApplication.SetEventHandler(null);
			Stub_RaiseApplicationEvent(mk_iPaused);
			oApplication.SetEventHandler(oSecond);
			Stub_RaiseApplicationEvent(mk_iPaused);
			Assert.Empty(m_oRecorder.m_oEvents);
			Assert.Equal(new[] { "paused" }, oSecond.m_oEvents);
		}

		[Fact]
		public void Purchase_WithoutHandler_Throws()
		{
			using (IInGameProduct oSword = AddSword(Frontend.QueryInterface<IInGameBillingService>()))
			{
				Assert.Throws<PRITAVIAException>(() => oSword.Purchase(null));
			}
		}

		[Fact]
		public void Purchase_MarkedPaid_StaysUnfulfilledUntilReported()
		{
			IInGameBillingService oBilling = Frontend.QueryInterface<IInGameBillingService>();
			using (IInGameProduct oSword = AddSword(oBilling))
			{
				oSword.Purchase(m_oRecorder);
				// Marking the sword paid returns 1. The next finish then reports Success and the
				// product counts as purchased.
				Assert.Equal(1, Stub_MarkPurchasePaid("sword"));
				Stub_FinishPurchases();
				Assert.Equal(new[] { "finished sword Success" }, m_oRecorder.m_oEvents);
				Assert.True(oSword.IsPurchased());
			}
			using (IPurchaseResult oResult = oBilling.GetFirstUnfulfilledPurchase())
			{
				Assert.Equal("sword", oResult.GetProductToken());
				Assert.Equal(Errors.Success, oResult.GetResult());
				Assert.NotNull(oResult.GetPurchaseTime());
				// Reporting a failure keeps the purchase unfulfilled, so the next
				// GetFirstUnfulfilledPurchase returns it again. Only a success report removes it,
				// after which the lookup gives null.
				oResult.ReportFulfillmentFailure("inventory full");
			}
			using (IPurchaseResult oResult = oBilling.GetFirstUnfulfilledPurchase())
			{
				oResult.ReportFulfillmentSuccess();
			}
			Assert.Null(oBilling.GetFirstUnfulfilledPurchase());
			// Both reports reach the journal in call order. The failure line carries its reason
			// after the token.
			Assert.Equal("fulfilment failed sword: inventory full\nfulfilled sword\n", Journal());
		}
		#endregion
	}
}
