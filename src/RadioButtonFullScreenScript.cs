/*
 * Keeps a full-screen/window toggle pair in step with the saved IsFullScreen setting.
 * UseThisInstance is the entry point: it records the instance in a static slot that other code
 * reads through Current, resets both toggles, loads the saved state, and only then attaches the
 * handlers that switch ScreenManager's mode. Current stays empty until some instance calls
 * UseThisInstance.
 */
using ElnoDex.Repository;
using Libs;
using UnityEngine;

namespace ElnoDex
{
	public class RadioButtonFullScreenScript : MonoBehaviour
	{
		[SerializeField] private BCToggle toggleOn;
		[SerializeField] private BCToggle toggleOff;
		private static Option<RadioButtonFullScreenScript> _current = Option.empty<RadioButtonFullScreenScript>();

		public static Option<RadioButtonFullScreenScript> Current()
		{
			return _current;
		}

		public void UseThisInstance()
		{
			_current = Option.some(this);
			// Order matters here: Init blanks the handlers before the states are set, and the real
			// handlers are attached only in the last step.
			Init();
			LoadSetting();
			SetPressedMethod();
		}

		private void Init()
		{
			toggleOn.onValueChangedTrue = () => { };
			toggleOn.interactable = true;
			toggleOn.isOn = false;

			toggleOff.onValueChangedTrue = () => { };
			toggleOff.interactable = true;
			toggleOff.isOn = false;
		}

		private void LoadSetting()
		{
			bool isFullScreen = GameSettingRepository.GetInstance().Find().IsFullScreen;

			toggleOn.interactable = !isFullScreen;
			toggleOn.isOn = isFullScreen;

			toggleOff.interactable = isFullScreen;
			toggleOff.isOn = !isFullScreen;
		}

		private void SetPressedMethod()
		{
			toggleOn.onValueChangedTrue = ToggleOnPressed;
			toggleOff.onValueChangedTrue = ToggleOffPressed;
		}

		/// <summary>
		/// This method calls no ScreenManager method. It only reflects bFullScreen in the toggles
		/// and in the saved setting.
		/// </summary>
		public void UpdateToggleState(bool bFullScreen)
		{
			toggleOn.UpdateToggleState(bFullScreen);
			toggleOff.UpdateToggleState(!bFullScreen);
			GameSettingRepository.GetInstance().Find().IsFullScreen = bFullScreen;
		}

		private void ToggleOnPressed()
		{
			ScreenManager.GetInstance().SetFullScreen();
			GameSettingRepository.GetInstance().Find().IsFullScreen = true;
		}

		private void ToggleOffPressed()
		{
			ScreenManager.GetInstance().SetWindowMode();
			GameSettingRepository.GetInstance().Find().IsFullScreen = false;
		}

		public bool IsFullScreen()
		{
			// This reads the toggles rather than the setting: the selected toggle is on and
			// locked, so on plus non-interactable means full screen is chosen.
			return toggleOn.isOn && !toggleOn.interactable;
		}
	}
}
