/*
 * Hides offGraphic while the sibling Toggle is on and shows it while off, syncing once at Start
 * and then on each value change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleImage : MonoBehaviour {
    public Graphic offGraphic;

    void Start() {
        var toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener((value) =>
        {
            OnValueChanged(value);
        });

        if(offGraphic != null) {
            offGraphic.enabled = !toggle.isOn;
        }
    }

    void OnValueChanged(bool value) {
        if(offGraphic != null) {
            offGraphic.enabled = !value;
        }
    }
}
