/*
 * Input module that reports inactive as soon as it is deactivated, but becomes active again only
 * on the Update after ActivateModule is called.
 */
using UnityEngine.EventSystems;

namespace ElnoDex {
	public class CustomInputModule : StandaloneInputModule {
		bool _didActivateModuleCalled;
		bool _isActive = true;

		public void Update() {
			if (!_didActivateModuleCalled) {
				return;
			}

			_isActive = true;
			_didActivateModuleCalled = false;
		}

		public override void DeactivateModule() {
			_isActive = false;
		}

		public override void ActivateModule() {
			_didActivateModuleCalled = true;
		}

		public bool isActive {
			get {
				return _isActive;
			}
		}
	} // CustomInputModule
} // ElnoDex
