// Stand-in for Unity's WWW download-and-cache call (WWW.LoadFromCacheOrDownload): there is no content server here, so
// only a file:// URL is read, from this machine's folder, a part each frame; any other URL fails. Nothing is kept in a
// cache: every call reads the file again.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW
	{
		#region Fields
		/// <summary>
		/// How much of the file is read each frame.
		/// </summary>
		private const int mk_iBytesPerFrame = 1024;
		private const string mk_sFileScheme = "file://";

		private readonly string m_sPath;
		private readonly int m_iStartFrame;
		private long m_lLength;
		private long m_lRead;
		private string m_sError;
		#endregion

		#region Methods
		private WWW(string sUrl)
		{
			m_iStartFrame = Time.frameCount;
			if (!sUrl.StartsWith(mk_sFileScheme, StringComparison.Ordinal))
			{
				m_sError = "Cannot connect to destination host";
				return;
			}
			m_sPath = sUrl.Substring(mk_sFileScheme.Length);
			if (!File.Exists(m_sPath))
			{
				m_sError = "404 Not Found";
				return;
			}
			m_lLength = new FileInfo(m_sPath).Length;
		}

		/// <summary>
		/// Starts reading the content at the URL (the version is not checked: nothing is cached).
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		/// <summary>
		/// Reads the parts that the frames since the start allow (at least one frame for an empty file).
		/// </summary>
		private void ReadOn()
		{
			if (m_sError != null || m_lRead >= m_lLength)
			{
				return;
			}
			long lAllowed = Math.Min(m_lLength, (long)(Time.frameCount - m_iStartFrame) * mk_iBytesPerFrame);
			if (lAllowed <= m_lRead)
			{
				return;
			}
			using (FileStream oStream = File.OpenRead(m_sPath))
			{
				oStream.Seek(m_lRead, SeekOrigin.Begin);
				byte[] abBuffer = new byte[lAllowed - m_lRead];
				m_lRead += oStream.Read(abBuffer, 0, abBuffer.Length);
			}
		}
		#endregion

		#region Properties
		public bool isDone
		{
			get { return m_sError != null || (progress >= 1f && Time.frameCount > m_iStartFrame); }
		}

		/// <summary>
		/// The share read, from 0 to 1.
		/// </summary>
		public float progress
		{
			get
			{
				ReadOn();
				if (m_sError != null)
				{
					return 1f;
				}
				return m_lLength == 0 ? (Time.frameCount > m_iStartFrame ? 1f : 0f) : (float)m_lRead / m_lLength;
			}
		}

		/// <summary>
		/// Why it failed; null while it reads or once it is done.
		/// </summary>
		public string error
		{
			get { return m_sError; }
		}
		#endregion
	}
}
