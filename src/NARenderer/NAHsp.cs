using System;
using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// The game's side of the platform SDK: sign-in (whose playable answer tells maintenance), the
	/// age check before buying, and web views.
	/// </summary>
	public static class NAHsp
	{
		/// <summary>
		/// Set when the age check has answered; the caller clears it once it has read the answer.
		/// </summary>
		public static bool IS_CHECKEND_AGE = false;

		private static bool m_loginFlg = false;
		private static bool m_loginSuccess = false;
		private static bool m_mainte = false;
		private static HSPUtil.HSPAgeRequirement m_age;

		private class LoginCB : HSPCore.HSPLoginCB
		{
			public void OnLogin(HSPResult result, bool isPlayable)
			{
				m_loginSuccess = result.IsSuccess();
				m_mainte = m_loginSuccess && !isPlayable;
				m_loginFlg = true;
			}
		}

		private class AgeCB : HSPUtil.HSPAlertViewWithAgeRequirementCB
		{
			public void onAgeRequirement(HSPUtil.HSPAgeRequirement ageRequirement)
			{
				m_age = ageRequirement;
				IS_CHECKEND_AGE = true;
			}
		}

		/// <summary>
		/// Signs in; LoginFlg turns true when the answer has come.
		/// </summary>
		public static void Login()
		{
			m_loginFlg = false;
			m_loginSuccess = false;
			if (HSPCore.GetInstance() == null) HSPCore.CreateInstance();
			HSPCore.GetInstance().Login(false, new LoginCB());
		}

		public static bool LoginFlg()
		{
			return m_loginFlg;
		}

		/// <summary>
		/// Whether the last sign-in worked; reset clears the finished flag for the next sign-in.
		/// </summary>
		public static bool LoginSuccessFlg(bool reset)
		{
			if (reset) m_loginFlg = false;
			return m_loginSuccess;
		}

		public static long GetMemberNo()
		{
			return HSPCore.GetInstance() == null ? 0 : HSPCore.GetInstance().GetMemberNo();
		}

		/// <summary>
		/// True when the last sign-in answered that the game is not playable (maintenance).
		/// </summary>
		public static bool isMainte()
		{
			return m_mainte;
		}

		/// <summary>
		/// Opens the platform's age alert; IS_CHECKEND_AGE turns true with its answer.
		/// </summary>
		public static void AlertView()
		{
			IS_CHECKEND_AGE = false;
			HSPUtil.AlertViewWithAgeRequirement(new AgeCB());
		}

		public static HSPUtil.HSPAgeRequirement AgeReuirement()
		{
			return m_age;
		}

		public static void WebView(string url)
		{
			HSPUiUri uri = HSPUiFactory.GetUiUri("webview");
			uri.SetParameter("weburl", url);
			HSPUiLauncher.GetInstance().Launch(uri);
		}
	}
}
