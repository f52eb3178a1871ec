/*
 * Holds the three background-track radio toggles. The component is found by the GameObject name
 * "RadioMusic" and cached as a static instance. On enable it shows the saved CurrentBgm, and
 * ChangeToggle plays a chosen track and saves its index.
 */
using ElnoDex.Repository;
using ExtensionMethods;
using UnityEngine;

namespace ElnoDex
{
	public class RadioButtonMusicScript : MonoBehaviour
	{
		[SerializeField] private BCToggle[] toggles;

		private const int TOGGLE_BGM_1 = 0;
		private const int TOGGLE_BGM_2 = 1;
		private const int TOGGLE_BGM_3 = 2;

		private static RadioButtonMusicScript _instance;

		public static RadioButtonMusicScript GetInstance()
		{
			// The first call looks up the "RadioMusic" object and caches its component; later
			// calls return the cached instance.
			return _instance ?? (_instance = GameObject.Find("RadioMusic").GetComponent<RadioButtonMusicScript>());
		}

		private void Awake()
		{
			GetInstance();
		}

		private void OnEnable()
		{
			LoadSetting();
		}

		private void LoadSetting()
		{
			var selectedToggleIndex = GameSettingRepository.GetInstance().Find().CurrentBgm;

			// An index in the range 0 to 2 locks and turns on one toggle. Any other saved value
			// leaves every toggle off and pressable.
			toggles.EachWithIndex((toggle, index) => {
				toggle.interactable = index != selectedToggleIndex;
				toggle.isOn = index == selectedToggleIndex;
			});
		}

		public void ChangeToggle(int toggleId)
		{
			// Only ids 0, 1 and 2 are accepted, and the array needs at least three toggles.
			if (toggleId < TOGGLE_BGM_1 || toggleId > TOGGLE_BGM_3) return;

			// Pressing the track that is already on does nothing, so the track is not restarted.
			if (toggles[toggleId].isOn) return;

			foreach (var toggle in toggles) {
				var isCanSelect = toggles[toggleId] != toggle;
				toggle.interactable = isCanSelect;
			}

			// The toggle index is passed on as the track number and saved as CurrentBgm, which
			// LoadSetting reads back to pick the toggle.
			SoundManager.GetInstance().PlayBgm(toggleId);

			// セーブデータに保存
			GameSettingRepository.GetInstance().Find().CurrentBgm = toggleId;
		}
	}
}
