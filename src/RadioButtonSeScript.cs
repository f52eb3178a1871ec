/*
 * Shows the saved sound-effect setting as an on/off toggle pair. OnEnable loads the stored value
 * first, then attaches handlers that mute or unmute sound effects and write the new value back.
 */
using ElnoDex.Repository;
using UnityEngine;

namespace ElnoDex
{
	public class RadioButtonSeScript : MonoBehaviour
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
			bool isPlaySe = GameSettingRepository.GetInstance().Find().IsPlaySe;

			// The toggle that matches the setting is shown as on and locked, so only the other one
			// can be pressed.
			toggleOn.interactable = !isPlaySe;
			toggleOn.isOn = isPlaySe;

			toggleOff.interactable = isPlaySe;
			toggleOff.isOn = !isPlaySe;
		}

		private void ToggleOnPressed()
		{
			SoundManager.GetInstance().MuteSe(false);

			GameSettingRepository.GetInstance().Find().IsPlaySe = true;
		}

		private void ToggleOffPressed()
		{
			SoundManager.GetInstance().MuteSe(true);

			GameSettingRepository.GetInstance().Find().IsPlaySe = false;
		}
	}
}
