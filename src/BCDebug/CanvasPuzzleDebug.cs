/*
 * Debug variant of the puzzle canvas that, after the base start-up, opens puzzle 2 of stage 2 as a
 * new game.
 */
using UnityEngine;
using System.Collections.Generic;
using Libs;
using ElnoDex;

namespace BCDebug {
	class CanvasPuzzleDebug : CanvasPuzzleScript {
		public override void Start() {
			base.Start();

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters[Consts.KEY_PUZZLE_ID] = 2;
            parameters[Consts.KEY_STAGE_ID] = 2;
			parameters[Consts.KEY_IS_NEW_GAME] = true;
			StartCanvas(parameters);
		}
	}
}
