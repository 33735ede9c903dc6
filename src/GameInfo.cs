/*
 * Holds global game settings and the state passed between scenes after a level: version and
 * channel, last pass result, guide flags, star count and click counters. UpdateGameVersion asks
 * the server for the latest version, and Reset clears the click counters.
 */
using UnityEngine;

public class GameInfo
{
		public enum GamePassResult
		{
				none,
				success,
				fail,
				stop
		}

		/// <summary>
		/// 游戏版本号
		/// </summary>
		public static string	GameVersion = "100000";
		/// <summary>
		/// 游戏渠道号
		/// </summary>
		public static string	GameChannelID = "1";
		/// <summary>
		/// 最新游戏版本
		/// </summary>
		public static string	MaxGameVersion = string.Empty;
		/// <summary>
		/// The 游戏更新的地址
		/// </summary>
		public static string	GameUpdateUrl = string.Empty;
		
		

		/*游戏结束后 动作传输*/
		public static GamePassResult passResult = GamePassResult.none;
		/// <summary>
		/// Together with isActivity, this selects which pass table the finished level came from.
		/// </summary>
		public static int passID = 0;
		public static bool isActivity = true;

		public static bool isGuide = false;
		public static bool isGuiding = false;
		public static int guidingID = 0;
		/*该关卡成功获得星数*/

		public static int succeStarCount = 0;
		/*错误点击次数*/
		public static int errorCount = 0;
		/// <summary>
		/// Each counter has a matching last-time field; Reset clears them together.
		/// </summary>
		public static long errorLastTime = 0;
		/*正确点击次数*/
		public static int succeCount = 0;
		public static long succeLastTime = 0;


		/// <summary>
		/// Updates the 游戏版本.游戏更新
		/// </summary>
		public static void UpdateGameVersion ()
		{
				// The channel code is read before the request, so the server is queried for this
				// channel.
				GameChannelID = AndroidSdkManager.Get.GetChannelCode ();
				Server.Get.GetGameVersion (delegate(string version, string updateUrl) {

						// Set asynchronously; until the server answers, MaxGameVersion and
						// GameUpdateUrl stay empty.
						GameInfo.MaxGameVersion = version;
						GameInfo.GameUpdateUrl = updateUrl;
			
				}, GameChannelID);
		}

		

		public static	void Reset ()
		{
				// Only the click counts and times are reset; passResult, stars, pass and guide
				// fields are kept.
				errorCount = succeCount = 0;
				errorLastTime =
			succeLastTime = 0;
		}
}
