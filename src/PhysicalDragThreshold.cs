using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PhysicalDragThreshold : MonoBehaviour {
    #region Private Serializable Fields

    const float inchToCm = 2.54f;

    [SerializeField]
    private EventSystem eventSystem;

    [SerializeField]
    private float dragThresholdCM = 0.5f;

    #endregion

    #region MonoBehaviour Methods

    private void Start() {
        if(eventSystem == null) {
            eventSystem = GetComponent<EventSystem>();
        }

        SetDragThreshold();
    }

    #endregion

    #region Private Methods

#if UNITY_EDITOR
    private void Update() {
        SetDragThreshold();
    }
#endif

    private void SetDragThreshold() {
        if(eventSystem != null) {
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

    #endregion
}
