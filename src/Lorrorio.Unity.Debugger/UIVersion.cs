using UnityEngine;

using Lorrorio.Unity.BuildTools;

namespace Lorrorio.Unity.Debugger {
    // Shows the build's version in the lower left corner.
    public class UIVersion : MonoBehaviour {
        private string _label;

        private void Start() {
            _label = BuildInfo.AppVersionId;
        }

        private void OnGUI() {
            GUI.Label(new Rect(0, Screen.height - 20, Screen.width, 20), _label);
        }
    }
}
