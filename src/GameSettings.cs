/*
 * Slides a settings panel between an off-screen position 2100 units up and the anchored origin.
 * ShowSettingsPanel and HideSettingsPanel only set flags; FixedUpdate then eases the RectTransform
 * toward the target on each physics step and snaps it into place once close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameSettings : MonoBehaviour {
	private bool _showPanel;
	private bool _hidePanel;

	private Vector3 _hidePosition = Vector3.zero;

	private float _panelSpeed = 10;

	private void Start() {
		_hidePosition = new Vector2(0, 2100);
		_hidePosition.x = 0;

		transform.GetComponent<RectTransform>().anchoredPosition = _hidePosition;
		transform.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
	}

	private void FixedUpdate() {
		if (_showPanel)
			ShowPanel();

		if (_hidePanel)
			HidePanel();
	}

	public void ShowSettingsPanel() {
		// A show request is ignored while a hide is running, whereas hiding cancels a show.
		if (!_hidePanel)
			_showPanel = true;
	}

	public void HideSettingsPanel() {
		_showPanel = false;
		_hidePanel = true;
	}

	private void ShowPanel() {
		// Lerp with factor deltaTime * 10 covers that fraction of the remaining distance per step.
		// In FixedUpdate deltaTime is the fixed step, so at 0.02 s each step closes 20%, and from
		// 2100 units the panel comes within 2 after 32 steps.
		transform.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(transform.GetComponent<RectTransform>().anchoredPosition,
		                                                                        Vector3.zero,
		                                                                        Time.deltaTime * _panelSpeed);
		transform.GetComponent<RectTransform>().sizeDelta = Vector3.Lerp(transform.GetComponent<RectTransform>().sizeDelta,
		                                                                 Vector3.zero,
		                                                                 Time.deltaTime * _panelSpeed);

		if (Vector3.Distance(transform.GetComponent<RectTransform>().anchoredPosition, Vector3.zero) < 2) {
			_showPanel = false;

			transform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
			transform.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
		}
	}

	private void HidePanel() {
		transform.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(transform.GetComponent<RectTransform>().anchoredPosition,
		                                                                        _hidePosition,
		                                                                        Time.deltaTime * _panelSpeed);

		transform.GetComponent<RectTransform>().sizeDelta = Vector3.Lerp(transform.GetComponent<RectTransform>().sizeDelta,
                                                                 Vector3.zero,
                                                                 Time.deltaTime * _panelSpeed);

		// This threshold is looser than the one for showing: from the origin, the distance to 2100
		// drops below 10 after 24 steps at 20% per step.
		if (Vector3.Distance(transform.GetComponent<RectTransform>().anchoredPosition, _hidePosition) < 10) {
			_hidePanel = false;

			transform.GetComponent<RectTransform>().anchoredPosition = _hidePosition;
			transform.GetComponent<RectTransform>().sizeDelta = Vector3.zero;
		}
	}
}
