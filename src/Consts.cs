/*
 * Shared settings: the 1920×1080 reference screen size, the dictionary keys passed when starting
 * canvases, the stage range, mouse button indices and other fixed names and counts.
 */
using UnityEngine;

namespace ElnoDex {
	public static class Consts {
		//画面の大きさの定義
		public static readonly Vector2 screenSize = new Vector2(1920, 1080);


		//パラメータの定義
		public static string KEY_PUZZLE_ID = "puzzle_id";
		public static string KEY_STAGE_ID = "stage_id";		
		public static string KEY_IS_NEW_GAME = "is_new_game";		
		public static string KEY_IS_LOAD_DATA = "is_load_data";
		public static string KEY_SCORE_DIALOG_STATUS = "score_dialog_status";
		public static string KEY_FROM_OPTION = "from_option";

		public static int STAGE_MIN = 1;
		public static int STAGE_MAX = 16;


		/// <summary>
		/// These match Unity's mouse button numbering, where 0 is the left button and 1 the right.
		/// </summary>
		public static int CLICK_LEFT = 0;
		public static int CLICK_RIGHT = 1;
		public static string DefaultLanguageAbbrevName = "en";
		public static string PARTICLE_NAME = "ParticleSakura";

		public static string ScriptAttachmentObjectName = "Script";

		public static uint fullVersionAppId = 0;
		public static int AchievementCount = 17;

	} // Consts
} // ElnoDex
