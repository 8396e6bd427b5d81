// Stand-in for Unity's UnityEngine.SystemInfo: the device model.
using System;

namespace UnityEngine
{
	public sealed partial class SystemInfo
	{
		public static string deviceModel
		{
			get { return Environment.MachineName; }
		}
	}
}
