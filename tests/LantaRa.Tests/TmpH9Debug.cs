using System;
using System.Reflection;
using LantaRa.Start;
using TBR;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace LantaRa.Tests
{
	public class TmpH9Debug : GameTest
	{
		private readonly ITestOutputHelper m_oOut;
		public TmpH9Debug(ITestOutputHelper oOut) { m_oOut = oOut; }

		[Fact]
		public void Walk()
		{
			LantaRa.SaveLoad.SetInt("FirstPlayCinematic", 1);
			LoadScene("Level_01");
			Run(0.5f);
			Transform oTramp = Find<Keeper>().TrampTransform;
			var oInput = Find<LantaRa.InputSystem.InputManager>();
			var oSticks = Find<LantaRa.InputSystem.StickManager>();
			m_oOut.WriteLine("active=" + oInput.IsInputActive + " state=" + oInput.InputState + " stickActive=" + typeof(LantaRa.InputSystem.StickManager).GetField("m_bActive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oSticks));
			oSticks.OnStick += delegate(Vector3 a, int b, Vector3 c) { if (c != Vector3.zero) m_oOut.WriteLine("stick " + c); };
			EngineHost.HoldKey(KeyCode.RightArrow);
			Run(0.2f);
			m_oOut.WriteLine("pos=" + oTramp.position + " dir=" + Find<FSMTrampController>().CharData.m_v3VSDirection);
			foreach (string s in m_asLog) m_oOut.WriteLine("LOG " + s);
		}
	}
}
