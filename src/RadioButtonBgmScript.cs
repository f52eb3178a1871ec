/*
 * Shows the saved background-music setting as an on/off toggle pair. OnEnable loads the stored
 * value first, then attaches handlers that mute or unmute the music and write the new value back.
 */
using ElnoDex.Repository;
using UnityEngine;

namespace ElnoDex
{
	public class RadioButtonBgmScript : MonoBehaviour
	{
		[SerializeField] private BCToggle toggleOn;
		[SerializeField] private BCToggle toggleOff;

		private void OnEnable()
		{
			LoadSetting();
			toggleOn.onValueChangedTrue = ToggleOnPressed;
			toggleOff.onValueChangedTrue = ToggleOffPressed;
		}

		private void LoadSetting()
		{
			bool isPlayBgm = GameSettingRepository.GetInstance().Find().IsPlayBgm;

			// The toggle that matches the setting is shown as on and locked, so only the other one
			// can be pressed.
			toggleOn.interactable = !isPlayBgm;
			toggleOn.isOn = isPlayBgm;

			toggleOff.interactable = isPlayBgm;
			toggleOff.isOn = !isPlayBgm;
		}

		private void ToggleOnPressed()
		{
			SoundManager.GetInstance().MuteBgm(false);

			GameSettingRepository.GetInstance().Find().IsPlayBgm = true;
		}

		private void ToggleOffPressed()
		{
			SoundManager.GetInstance().MuteBgm(true);

			GameSettingRepository.GetInstance().Find().IsPlayBgm = false;
		}
	}
}
